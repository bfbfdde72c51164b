using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Agilent.B1500.DialogboxInterface.ServiceInterface;
using Agilent.B1500.Library;
using Agilent.B1500.Library.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Scripting.Program;
using Agilent.B1500.Scripting.Program.ServiceInterface;
using Agilent.B1500.Scripting.ServiceInterface;
using Agilent.B1500.Transport;
namespace Agilent.B1500.DialogboxInterface
{
	/// <summary>
	/// This class defines the plugin to call messagebox dialog in SCUI script.
	/// </summary>
	[Guid("8BDBFA59-BDF9-4041-985F-77100616255E")]
	[FunctionModule(typeof(MessageboxInterfaceModule.MessageboxInterfaceCode),
		typeof(MessageboxInterfaceModule.MessageboxInterfaceData),
		typeof(PrivateProfile), ModificationControl=false)]
	public class MessageboxInterfaceModule : FunctionModule, IMessageboxInterfaceModule, IPluginExecutable
	{
		#region Constructors
		/// <summary>
		/// Creates an instance of <see cref="MessageboxInterfaceModule"/> initialized
		/// with <see cref="MessageboxInfo"/> instance that has no button configurations.
		/// </summary>
		public MessageboxInterfaceModule()
			: this(createDefaultMessageboxInfo())
		{ }

		/// <summary>
		/// Creates an instance of <see cref="MessageboxInterfaceModule"/> initialized
		/// by given <see cref="MessageboxInfo"/> object.
		/// </summary>
		/// <param name="messageboxInfo">Initializer of this instance.</param>
		public MessageboxInterfaceModule(MessageboxInfo messageboxInfo)
		{
			if (messageboxInfo != null)
			{
				this.running = false;
				this.aborting = false;
				this.disposed = false;
				this.scriptPool = null;
				this.getScriptPool = null;
				// Stores a copy, so later changes to the caller's object do not reach this module;
				// throws if there are no buttons.
				this.setMessageboxInfo(messageboxInfo);
			}
			else
			{
				throw new ArgumentNullException();
			}
		}

		/// <summary>
		/// Creates a replication of supplied <see cref="MessageboxInterfaceModule"/> instance.
		/// </summary>
		/// <param name="module">Source of replication.</param>
		protected MessageboxInterfaceModule(MessageboxInterfaceModule module)
		{
			if (module != null)
			{
				this.running = false;
				this.aborting = false;
				this.disposed = false;
				this.scriptPool = null;
				// The pool callback is shared with the source, but the settings are copied and the
				// running and aborting state starts fresh.
				this.getScriptPool = module.getScriptPool;
				this.messageboxInfo = (module.messageboxInfo != null) ? module.messageboxInfo.Copy() : null;
			}
			else
			{
				throw new ArgumentNullException();
			}
		}

		private static MessageboxInfo createDefaultMessageboxInfo()
		{
			string message = string.Empty;
			// One unconfigured button, because a messagebox with no buttons is rejected.
			ButtonInfo[] buttons = { new ButtonInfo() };
			return new MessageboxInfo(message, buttons);
		}
		#endregion


		#region Public Properties
		/// <summary>
		/// Gets or sets <see cref="MessageboxInfo"/> instance.
		/// </summary>
		public MessageboxInfo MessageboxInfo
		{
			get
			{
				// Returns a copy, so changing the result does not change this module's settings.
				return this.getMessageboxInfo();
			}
			set
			{
				this.setMessageboxInfo(value);
			}
		}
		#endregion


		#region Private Properties For Internal Use
		/// <summary>
		/// Gets or sets data of <see cref="MessageboxInfo"/> instance.
		/// </summary>
		/// <returns>a copy of <see cref="MessageboxInfo"/></returns>
		private MessageboxInfo getMessageboxInfo()
		{
			this.verifyInstance();
			return (this.messageboxInfo == null) ? null : this.messageboxInfo.Copy();
		}

		/// <summary>
		/// Gets or sets data of <see cref="MessageboxInfo"/> instance.
		/// </summary>
		/// <param name="messageboxInfo">supplied object that stores setting of application interface</param>
		private void setMessageboxInfo(MessageboxInfo messageboxInfo)
		{
			this.verifyInstance();
			if (messageboxInfo != null)
			{
				// Checked before storing, so a rejected value leaves the previous settings in
				// place.
				this.verifyMessageboxInfo(messageboxInfo);
				this.messageboxInfo = messageboxInfo.Copy();
			}
			else
			{
				throw new ArgumentNullException();
			}
		}

		/// <summary>
		/// Verify given parameter.
		/// </summary>
		/// <param name="messageboxInfo">given parameter</param>
		private void verifyMessageboxInfo(MessageboxInfo messageboxInfo)
		{
			// At least 1 button should exist in one messagebox.
			if (messageboxInfo.Buttons.Count <= 0)
			{
				throw new NoButtonConfigurationException();
			}
		}
		#endregion
		
		
		#region IPluginExecutable Members
		// This method is called in SCUI script execution.
		public void Run(IdentifiableScriptObjectPool pool)
		{
			this.verifyInstance();
			
			if (this.running == false)
			{
				// Read once into a local so the whole run uses the same settings even if they are
				// replaced meanwhile.
				MessageboxInfo messageboxInfo = this.messageboxInfo;
				if(messageboxInfo != null)
				{
					// With no pool from the script, an empty pool is used, so variable lookups
					// fail and message and labels keep their literal text.
					this.scriptPool = (pool != null) ? pool : new IdentifiableScriptObjectPool();

					try
					{
						if (this.running == false)
						{
							this.running = true;
							// Reset before showing the dialog, so an abort from an earlier run
							// does not cancel this one.
							this.aborting = false;
							try
							{
								MessageboxAction message = this.createMessageboxAction(messageboxInfo);
								MessageboxAction result = RemoteMessagebox.ActivateMessagebox(message);

								// An abort cancels the dialog from another thread; it is reported
								// here as an exception, and no status variables are written.
								if (this.aborting)
								{
									throw new PluginAbortedException();
								}
								
								if (result != null)
								{
									this.retrieveResult(messageboxInfo, result);
								}
							}
							finally
							{
								// Cleared in finally so a failed or aborted run does not block
								// later runs.
								this.running = false;
							}
						}
					}
					finally
					{
						// The pool is kept only for the length of a run; outside a run,
						// createScriptPool falls back to the callback.
						this.scriptPool = null;
					}
				}
			}
		}
		
		// This method is called in case that user abort the script execution.
		public void Abort()
		{
			this.verifyInstance();

			// Outside a run there is no dialog to cancel, so Abort does nothing.
			if (this.running)
			{
				this.aborting = true;
				RemoteMessagebox.CancelMessagebox();
			}
		}

		private MessageboxAction createMessageboxAction(MessageboxInfo messageboxInfo)
		{
			string message = messageboxInfo.Message;
			ButtonAction[] buttons = new ButtonAction[messageboxInfo.Buttons.Count];

			// Replace message variable with value of script object pool if message has variable.
			try
			{
				// A message that is not a string expression stays as literal text.
				message = this.getStringValueFromPool(message);
			}
			catch (ArgumentException)
			{
				// Through it.
			}

			for (int i = 0; i < buttons.Length; i++)
			{
				ButtonInfo buttonInfo = messageboxInfo.Buttons[i];
				ButtonAction action = null;
				if (buttonInfo != null)
				{
					string label = buttonInfo.Label;

					// Replace label variable with value of script object pool if label has variable.
					try
					{
						label = this.getStringValueFromPool(label);
					}
					catch (ArgumentException)
					{
						// Through it.
					}

					action = new ButtonAction(label);
				}
				// A null button entry stays null in the action array, at the same index.
				buttons[i] = action;
			}

			return new MessageboxAction(message, buttons);
		}

		private void retrieveResult(MessageboxInfo messageboxInfo, MessageboxAction message)
		{
			ButtonAction[] buttons = message.Buttons;
			// Buttons are matched by index, so the returned action must keep the order and count
			// of the configured buttons.
			for (int i=0; i < buttons.Length; i++)
			{
				ButtonInfo info = messageboxInfo.Buttons[i];
				if (info != null)
				{
					// Update status output variable value.
					this.setValueToPool(info.StatusOutput, Convert.ToInt32(buttons[i].Pressed));
				}
			}
		}

		private string getStringValueFromPool(string var)
		{
			string val = null;
			// Variables can be defined as string type or property type.
			// In case of string type, GetVale() returns value of string type.
			// But in case of property type, GetValue() returns 1 with double type, not value of string type.
			try
			{
				// An empty or null text throws ArgumentNullException here; it is not caught in
				// this method.
				ScriptExpression expression = new ScriptExpression(var, this.scriptPool);
				if (expression.GetValue() is string)
				{
					val = (string)expression.GetValue();
				}
				else
				{
					// A non-string result, such as the 1 returned for a property type, counts as
					// "not a variable" so the caller keeps the literal text.
					throw new ArgumentException();
				}
			}
			catch (ScriptingException)
			{
				throw new ArgumentException();
			}

			return val;
		}

		private void setValueToPool(string var,  double val)
		{
			// Don't update on exception.
			try
			{
				ScriptVariable scriptVariable = new ScriptVariable(var, this.scriptPool);
				// Constants are found but are not written.
				if (scriptVariable.CanChange)
				{
					scriptVariable.SetValue(val);
				}
			}
			catch (ScriptingException)
			{
				// Do nothing
			}
			catch (ArgumentException)
			{
				// Do nothing
			}
		}
		#endregion


		#region IPlugin Members
		public string GetLineString()
		{
			this.verifyInstance();

			// The line text shown in the script is always the fixed message tag, not the
			// configured message.
			return messageTag;
		}

		// Script object callback
		public void SetGetExternalScriptObjectPoolCallBack(GetExternalScriptObjectPoolCallBack callback)
		{
			this.verifyInstance();
			
			this.getScriptPool = callback;
		}

		public PluginData Export()
		{
			this.verifyInstance();

			GenericSetup genericSetup = new GenericSetup(setupName);
            IParameterPack pack = genericSetup.CreateParameterPack();

			// Button entries are saved at their own index, so null buttons leave gaps that Import
			// restores as null.
			this.packMessageboxInfo(pack);

			return new PluginData(pluginName, genericSetup);
		}

		public void Import(PluginData data)
		{
			this.verifyInstance();
			
			if (data != null)
			{
				GenericSetup genericSetup = null;
				data.GetData(ref genericSetup);

				// Data saved under another setup name is ignored, and the current settings are
				// kept.
				if ((genericSetup != null) && (genericSetup.Name == setupName))
				{
                    IParameterPack pack = genericSetup.CreateParameterPack();
					this.unpackMessageboxInfo(pack);
				}
			}
		}

		private void packMessageboxInfo(IParameterPack pack)
		{
			MessageboxInfo messageboxInfo = this.messageboxInfo;
			if (messageboxInfo != null)
			{
				MessageboxInfo.MessageboxInformationSet infoSet = messageboxInfo.MessageboxInfoSet;
				// message
				pack.AddParameter(messageTag, 0, infoSet.Message);

				// buttons
				for (int i = 0; (i < infoSet.Buttons.Length); i++)
				{
					ButtonInfo buttonInfo = infoSet.Buttons[i];
					if (buttonInfo != null)
					{
						ButtonInfo.ButtonInformationSet buttonInfoSet = buttonInfo.ButtonInfoSet;

						// caption of button
						pack.AddParameter(labelTag, i, buttonInfoSet.Label);

						// variable assigned to the execution result of the button
						pack.AddParameter(statusOutputTag, i, buttonInfoSet.StatusOutput);
					}
				}
			}
		}

		private void unpackMessageboxInfo(IParameterPack pack)
		{
			MessageboxInfo.MessageboxInformationSet infoSet = new MessageboxInfo.MessageboxInformationSet();

			// message
			Parameter parameter = pack.Parameters[messageTag];
			if (parameter != null)
			{
				parameter.GetValue(ref infoSet.Message);
			}

			// buttons
			int[] indices = pack.Parameters.IndicesOf(labelTag);
			// With no labels saved, the buttons keep whatever the new information set starts with,
			// and the button check is not applied here.
			if (indices.Length > 0)
			{
				int highestIndex = 0;
				foreach (int index in indices)
				{
					// The array is sized by the highest saved index; for indices 0 and 3 it has 4
					// slots, with 1 and 2 left null.
					highestIndex = System.Math.Max(highestIndex, pack.Parameters[index].Index);
				}

				ButtonInfo[] buttons = new ButtonInfo[highestIndex + 1];
				foreach (int index in indices)
				{
					ButtonInfo.ButtonInformationSet buttonInfoSet = new ButtonInfo.ButtonInformationSet();

					// caption of button
					parameter = pack.Parameters[index];
					parameter.GetValue(ref buttonInfoSet.Label);

					int position = parameter.Index;

					// variable assigned to the execution result of the button
					parameter = pack.Parameters[statusOutputTag, position];
					// A button saved without a status output keeps the default status output.
					if (parameter != null)
					{
						parameter.GetValue(ref buttonInfoSet.StatusOutput);
					}
					
					ButtonInfo button = new ButtonInfo();
					button.ButtonInfoSet = buttonInfoSet;
					buttons[position] = button;
				}

				infoSet.Buttons = buttons;
			}

			MessageboxInfo messageboxInfo = new MessageboxInfo();
			messageboxInfo.MessageboxInfoSet = infoSet;
			// Assigned directly, without verifyMessageboxInfo and without a copy.
			this.messageboxInfo = messageboxInfo;
		}
		#endregion


		#region ICloneable Members
		// cloning is permitted only attaching to same scripting plugin.
		public object Clone()
		{
			this.verifyInstance();
			// The copy shares the pool callback, so it must be used with the same scripting host.
			return new MessageboxInterfaceModule(this);
		}

		#endregion
		
		#region IMessageboxInterfaceModule Members

		public string[] GetNumericVariables()
		{
			this.verifyInstance();

			ScriptObject sobj = new ScriptObject(this.createScriptPool());
			return sobj.GetObjectNamesByNumericVariable();
		}

		public string[] GetStringVariables()
		{
			this.verifyInstance();

			ScriptObject sobj = new ScriptObject(this.createScriptPool());
			return sobj.GetObjectNamesByStringVariable();
		}

		public string[] GetVectorVariables()
		{
			this.verifyInstance();

			ScriptObject sobj = new ScriptObject(this.createScriptPool());
			return sobj.GetObjectNamesByVectorVariable();
		}
		
		private IdentifiableScriptObjectPool createScriptPool()
		{
			// During a run the run's pool is used; otherwise the callback's pool, and as a last
			// resort an empty pool, so the lists are never null.
			IdentifiableScriptObjectPool pool = this.scriptPool;
			if (pool == null)
			{
				GetExternalScriptObjectPoolCallBack callback = this.getScriptPool;
				if (callback != null)
				{
					pool = callback();
				}
			}
				
			if (pool == null)
			{
				pool = new IdentifiableScriptObjectPool();
			}

			return pool;
		}
		#endregion
		
		#region Dispose Methods
		protected override void Dispose(bool disposing)
		{
			if (this.disposed == false)
			{
				// This must be set because object dosposed must happen only once
				this.disposed = true;

				base.Dispose(disposing);

				this.messageboxInfo = null;
				this.scriptPool = null;
				this.getScriptPool = null;
			}
		}
		#endregion
		
		#region Events
		// Overridden function module standard event
		protected override void OnSave()
		{
			// Force to modified
			base.SetProperty(ModuleProperties.Modified);

			// Base method call
			base.OnSave();
		}
		#endregion
		
		#region Private methods

		private void verifyInstance()
		{
			if (this.disposed)
			{
				throw new ObjectDisposedException(this.ToString());
			}
		}
		#endregion
		
		#region Private variables
        /// <summary>
        /// Name of the plugin.
        /// </summary>
		private const string pluginName = "Messagebox Interface";

        /// <summary>
        /// Name to save profile setting.
        /// </summary>
		private const string setupName = "Messagebox";

		private const string messageTag = "Message";
		private const string labelTag = "Buttons (Label)";
		private const string statusOutputTag = "Buttons (Status output)";

		// indicator to specify whether this instance is operating
		private bool running;
		
		// indicator to specify whether this instance is aborting
		private bool aborting;

		// object that stores the configuration data relevant to messagebox
		private MessageboxInfo messageboxInfo;
		
		// indicator to specify whether this instancehas disposed.
		private bool disposed;

		// script object pool
		private IdentifiableScriptObjectPool scriptPool;
		    
		// callback to retrieve script object pool
		private GetExternalScriptObjectPoolCallBack getScriptPool;
		#endregion
		
		#region Nested types
		/// <summary>
		/// The class that allows modules to access the hardware resources.
		/// </summary>
		public class MessageboxInterfaceCode : CodeModule
		{
		}
		
		/// <summary>
		/// The class that allows modules to access the internal data resources.
		/// </summary>
		public class MessageboxInterfaceData : DataModule
		{
		}
		#endregion
	}
}
