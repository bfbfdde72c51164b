using System;
using System.Diagnostics.CodeAnalysis;
using Agilent.B1500.DialogboxInterface.ServiceInterface;
using Agilent.B1500.Scripting;
namespace Agilent.B1500.DialogboxInterface
{
	/// <summary>
	/// This class is used to provide the dialogbox services for a remote client.
	/// In order to do so, this class instance needs to be registered to the <see cref="DialogboxServiceProvider"/>.
	/// </summary>
    public class DialogboxServiceProvider : MarshalByRefObject, IDialogboxServiceProvider, IMessagebox
    {
		/// <summary>
		/// Constructor of the class
		/// </summary>
		public DialogboxServiceProvider()
		{
			// Nothing special to be done here.
		}
		#region Public Methods
		/// <summary>
		/// Registers an object implementing the business logic of the dialogbox interface.
		/// </summary>
		/// <param name="messagebox">a messagebox dialog</param>
		public void RegisterMessagebox(IMessagebox messagebox)
		{
			// Registration is process-wide through the static RemoteMessagebox, so a second,
			// different messagebox throws until the first is released.
			RemoteMessagebox.RegisterMessagebox(messagebox);
		}

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification="Empty catch clause.")]
		public void ReleaseMessagebox()
		{
			// Clears the static registration even if unregistering the lease sponsor fails.
			RemoteMessagebox.ReleaseMessagebox();
		}

		/// <summary>
		/// Show messagebox dialog.
		/// </summary>
		/// <param name="message">Input value to <see cref="MessageboxAction"/> instance.</param>
		/// <returns></returns>
		public MessageboxAction ActivateMessagebox(MessageboxAction message)
		{
			// Blocks until the registered messagebox returns, and throws if none is registered.
			return RemoteMessagebox.ActivateMessagebox(message);
		}

		public void CancelMessagebox()
		{
			// Does nothing when no messagebox is registered.
			RemoteMessagebox.CancelMessagebox();
		}
		#endregion
	}
}
