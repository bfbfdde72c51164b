using System;
using System.Collections.ObjectModel;
namespace Agilent.B1500.DialogboxInterface.ServiceInterface
{
	/// <summary>
	/// Settings of a messagebox: its message and its configured buttons.
	/// </summary>
	public class MessageboxInfo
	{
		#region Constructors
		/// <summary>
		/// Creates an instance of <see cref="MessageboxInfo"/> with an empty message and no buttons.
		/// </summary>
		public MessageboxInfo()
			: this(string.Empty, new ButtonInfo[0])
		{ }

		/// <summary>
		/// Creates an instance of <see cref="MessageboxInfo"/> holding copies of the given buttons.
		/// </summary>
		/// <param name="message">message text, or the name of a string variable</param>
		/// <param name="buttons">configured buttons; an entry may be null</param>
		public MessageboxInfo(string message, ButtonInfo[] buttons)
		{
			if (buttons != null)
			{
				this.message = message;
				this.buttons = copyButtons(buttons);
			}
			else
			{
				throw new ArgumentNullException();
			}
		}
		#endregion

		#region Public Properties and Methods
		public string Message
		{
			get { return this.message; }
		}

		public ReadOnlyCollection<ButtonInfo> Buttons
		{
			get { return Array.AsReadOnly(this.buttons); }
		}

		/// <summary>
		/// Gets or sets a copy of the plain data of this instance.
		/// </summary>
		public MessageboxInformationSet MessageboxInfoSet
		{
			get
			{
				MessageboxInformationSet infoSet = new MessageboxInformationSet();
				infoSet.Message = this.message;
				infoSet.Buttons = copyButtons(this.buttons);
				return infoSet;
			}
			set
			{
				this.message = value.Message;
				this.buttons = copyButtons(value.Buttons);
			}
		}

		/// <summary>
		/// Creates a deep copy; null buttons stay null at their index.
		/// </summary>
		public MessageboxInfo Copy()
		{
			return new MessageboxInfo(this.message, this.buttons);
		}
		#endregion

		private static ButtonInfo[] copyButtons(ButtonInfo[] buttons)
		{
			ButtonInfo[] copies = new ButtonInfo[buttons.Length];
			for (int i = 0; i < buttons.Length; i++)
			{
				if (buttons[i] != null)
				{
					copies[i] = new ButtonInfo();
					copies[i].ButtonInfoSet = buttons[i].ButtonInfoSet;
				}
			}
			return copies;
		}

		private string message;
		private ButtonInfo[] buttons;

		/// <summary>
		/// Plain data of a <see cref="MessageboxInfo"/>.
		/// </summary>
		public class MessageboxInformationSet
		{
			public string Message = string.Empty;
			public ButtonInfo[] Buttons = new ButtonInfo[0];
		}
	}

	/// <summary>
	/// One configured button: its caption and the numeric script variable that receives
	/// 1 when the button is pressed and 0 otherwise.
	/// </summary>
	public class ButtonInfo
	{
		public ButtonInfo()
		{
			this.infoSet = new ButtonInformationSet();
		}

		public string Label
		{
			get { return this.infoSet.Label; }
			set { this.infoSet.Label = value; }
		}

		public string StatusOutput
		{
			get { return this.infoSet.StatusOutput; }
			set { this.infoSet.StatusOutput = value; }
		}

		/// <summary>
		/// Gets or sets a copy of the plain data of this instance.
		/// </summary>
		public ButtonInformationSet ButtonInfoSet
		{
			get
			{
				ButtonInformationSet copy = new ButtonInformationSet();
				copy.Label = this.infoSet.Label;
				copy.StatusOutput = this.infoSet.StatusOutput;
				return copy;
			}
			set
			{
				this.Label = value.Label;
				this.StatusOutput = value.StatusOutput;
			}
		}

		private ButtonInformationSet infoSet;

		/// <summary>
		/// Plain data of a <see cref="ButtonInfo"/>.
		/// </summary>
		public class ButtonInformationSet
		{
			public string Label = string.Empty;
			public string StatusOutput = string.Empty;
		}
	}
}
