// Example host: does the host program's part for one Message line, from the command line
//   [NAME=TEXT ...] MESSAGE LABEL:STATUS [LABEL:STATUS ...]
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Agilent.B1500.DialogboxInterface;
using Agilent.B1500.DialogboxInterface.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Scripting.Program;

namespace ExampleHost
{
	/// <summary>
	/// The user interface's messagebox: prints the message and the numbered captions and reads
	/// the number of the pressed button from standard input.
	/// </summary>
	public class ConsoleMessagebox : MarshalByRefObject, IMessagebox
	{
		public MessageboxAction ActivateMessagebox(MessageboxAction message)
		{
			Console.WriteLine(message.Message);
			for (int i = 0; i < message.Buttons.Length; i++)
			{
				if (message.Buttons[i] != null)
				{
					Console.WriteLine("  {0}: {1}", i + 1, message.Buttons[i].Label);
				}
			}
			while (true)
			{
				Console.Write("Button number: ");
				if (this.pending == null)
				{
					this.pending = Task.Run(() => Console.ReadLine());
				}
				// Cancelled, or standard input closed: no button is pressed.
				if (WaitHandle.WaitAny(new WaitHandle[] { ((IAsyncResult)this.pending).AsyncWaitHandle, this.cancelled }) == 1
					|| this.pending.Result == null)
				{
					return message;
				}
				string line = this.pending.Result;
				this.pending = null;
				int number;
				if (int.TryParse(line, out number) && number >= 1 && number <= message.Buttons.Length
					&& message.Buttons[number - 1] != null)
				{
					message.Buttons[number - 1].Pressed = true;
					return message;
				}
			}
		}

		public void CancelMessagebox()
		{
			this.cancelled.Set();
		}

		private readonly ManualResetEvent cancelled = new ManualResetEvent(false);
		private Task<string> pending;
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			// The script's pool, as the script engine would build it.
			IdentifiableScriptObjectPool pool = new IdentifiableScriptObjectPool();
			List<ButtonInfo> buttons = new List<ButtonInfo>();
			string message = null;
			foreach (string arg in args)
			{
				int equals = arg.IndexOf('=');
				int colon = arg.LastIndexOf(':');
				if (message == null && equals > 0)
				{
					pool.Add(new Variable(arg.Substring(0, equals), new StringType(arg.Substring(equals + 1))));
				}
				else if (message == null)
				{
					message = arg;
				}
				else if (colon > 0)
				{
					ButtonInfo button = new ButtonInfo();
					button.Label = arg.Substring(0, colon);
					button.StatusOutput = arg.Substring(colon + 1);
					buttons.Add(button);
					if (pool.QueryObject(button.StatusOutput) == null)
					{
						pool.Add(new Variable(button.StatusOutput, new NumericType(0)));
					}
				}
				else
				{
					message = null;
					break;
				}
			}
			if (message == null)
			{
				Console.Error.WriteLine("usage: ExampleHost.exe [NAME=TEXT ...] MESSAGE LABEL:STATUS [LABEL:STATUS ...]");
				return 2;
			}

			MessageboxInterfacePluginProvider provider = new MessageboxInterfacePluginProvider();
			Console.WriteLine("{0} (keyword {1}), icon {2}x{3}", provider.Name, provider.Keyword,
				provider.Icon.Image.Width, provider.Icon.Image.Height);
			MessageboxInterfaceModule plugin = (MessageboxInterfaceModule)provider.CreatePlugin();
			try
			{
				plugin.MessageboxInfo = new MessageboxInfo(message, buttons.ToArray());
			}
			catch (NoButtonConfigurationException e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}

			// The user interface holds its messagebox in its own application domain and registers
			// the proxy.
			AppDomain userInterface = AppDomain.CreateDomain("user_interface");
			IMessagebox messagebox = (IMessagebox)userInterface.CreateInstanceAndUnwrap(
				typeof(ConsoleMessagebox).Assembly.FullName, typeof(ConsoleMessagebox).FullName);
			DialogboxServiceProvider services = new DialogboxServiceProvider();
			services.RegisterMessagebox(messagebox);

			// Ctrl+C stands for the host's stop button.
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; plugin.Abort(); };
			try
			{
				plugin.Run(pool);
			}
			catch (PluginAbortedException e)
			{
				Console.WriteLine(e.Message);
			}

			foreach (ButtonInfo button in buttons)
			{
				double value = double.NaN;
				new ScriptVariable(button.StatusOutput, pool).GetValue(ref value);
				Console.WriteLine("{0} = {1}", button.StatusOutput, value);
			}
			services.ReleaseMessagebox();
			return 0;
		}
	}
}
