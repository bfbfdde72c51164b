using System;
namespace Agilent.B1500.DialogboxInterface.ServiceInterface
{
	/// <summary>
	/// What the messagebox dialog shows and answers; it crosses application domains by value.
	/// </summary>
	[Serializable]
	public class MessageboxAction
	{
		/// <summary>
		/// Creates an instance of <see cref="MessageboxAction"/>.
		/// </summary>
		/// <param name="message">text of the dialog</param>
		/// <param name="buttons">buttons of the dialog; an entry may be null</param>
		public MessageboxAction(string message, ButtonAction[] buttons)
		{
			this.message = message;
			this.buttons = buttons;
		}

		public string Message
		{
			get { return this.message; }
		}

		public ButtonAction[] Buttons
		{
			get { return this.buttons; }
		}

		private string message;
		private ButtonAction[] buttons;
	}

	/// <summary>
	/// One button of the shown dialog; the dialog sets <see cref="Pressed"/>.
	/// </summary>
	[Serializable]
	public class ButtonAction
	{
		/// <summary>
		/// Creates an instance of <see cref="ButtonAction"/> that is not pressed.
		/// </summary>
		/// <param name="label">caption of the button</param>
		public ButtonAction(string label)
		{
			this.label = label;
			this.pressed = false;
		}

		public string Label
		{
			get { return this.label; }
		}

		public bool Pressed
		{
			get { return this.pressed; }
			set { this.pressed = value; }
		}

		private string label;
		private bool pressed;
	}
}
