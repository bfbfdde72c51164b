using System;
using System.Threading;
using Agilent.B1500.DialogboxInterface.ServiceInterface;

namespace DialogboxInterface.Tests
{
	/// <summary>
	/// The messagebox that the host's user interface would register: presses the button at
	/// <see cref="Press"/>, or waits for a cancel when it is negative.
	/// </summary>
	public class TestMessagebox : MarshalByRefObject, IMessagebox
	{
		public int Press { get; set; } = -1;

		public Exception Failure { get; set; }

		public MessageboxAction Shown { get; private set; }

		public ManualResetEvent Waiting { get; } = new ManualResetEvent(false);

		public MessageboxAction ActivateMessagebox(MessageboxAction message)
		{
			if (this.Failure != null)
			{
				throw this.Failure;
			}
			this.Shown = message;
			if (this.Press < 0)
			{
				this.Waiting.Set();
				this.cancelled.WaitOne();
			}
			else
			{
				message.Buttons[this.Press].Pressed = true;
			}
			return message;
		}

		public void CancelMessagebox()
		{
			this.cancelled.Set();
		}

		private readonly ManualResetEvent cancelled = new ManualResetEvent(false);
	}
}
