namespace Agilent.B1500.DialogboxInterface.ServiceInterface
{
	/// <summary>
	/// The messagebox dialog that the user interface registers to the <see cref="IDialogboxServiceProvider"/>.
	/// </summary>
	public interface IMessagebox
	{
		/// <summary>
		/// Shows the dialog and blocks until a button is pressed or the dialog is cancelled.
		/// </summary>
		/// <param name="message">message and buttons to be shown.</param>
		/// <returns>the shown action, with <see cref="ButtonAction.Pressed"/> set on the pressed button.</returns>
		MessageboxAction ActivateMessagebox(MessageboxAction message);

		/// <summary>
		/// Makes a waiting <see cref="ActivateMessagebox"/> return with no button pressed.
		/// </summary>
		void CancelMessagebox();
	}

	/// <summary>
	/// The services that the user interface calls to hand in and take back its dialogs.
	/// </summary>
	public interface IDialogboxServiceProvider
	{
		void RegisterMessagebox(IMessagebox messagebox);

		void ReleaseMessagebox();
	}

	/// <summary>
	/// The calls a setup editor makes to offer script variable names.
	/// </summary>
	public interface IMessageboxInterfaceModule
	{
		string[] GetNumericVariables();

		string[] GetStringVariables();

		string[] GetVectorVariables();
	}
}
