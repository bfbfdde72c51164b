using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using Agilent.B1500.DialogboxInterface.ServiceInterface;
namespace Agilent.B1500.DialogboxInterface
{
	/// <summary>
	/// Class provides utility methods for the DialogboxInterface.
	/// </summary>
	public class RemoteMessagebox
	{
		#region Public Methods
		/// <summary>
		/// Registers an object implementing the business logic of the dialogbox interface.
		/// </summary>
		/// <param name="messagebox"><see cref="IMessagebox"/> instance to register as messagebox.</param>
		public static void RegisterMessagebox(IMessagebox messagebox)
		{
			if (messagebox != null)
			{
				// Registering the same object again does nothing; a different one throws until
				// ReleaseMessagebox is called.
				if (RemoteMessagebox.remoteMessagebox == null)
				{
					// The sponsor keeps a remote messagebox's lease alive while it is registered.
					RemoteMessagebox.sponsor = createSponsor(messagebox);
					RemoteMessagebox.remoteMessagebox = messagebox;
				}
				else if (RemoteMessagebox.remoteMessagebox != messagebox)
				{
					throw new MessageboxAlreadyRegisteredException();
				}
			}
			else
			{
				throw new ArgumentNullException();
			}
		}

		/// <summary>
		/// Unregisters the object implementing the business logic of the dialgo interface.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification="Empty catch clause.")]
		public static void ReleaseMessagebox()
		{
			// Safe to call when nothing is registered; it then only clears the fields.
			discardSponsor(RemoteMessagebox.remoteMessagebox, RemoteMessagebox.sponsor);
			RemoteMessagebox.remoteMessagebox = null;
			RemoteMessagebox.sponsor = null;
		}

		/// <summary>
		/// Activates a messagebox dialog.
		/// </summary>
		/// <remarks>
		/// Caller of this method will be blocked until an operator interacts to a button of messagebox.
		/// </remarks>
		/// <param name="message"><see cref="MessageboxAction"/> to be shown on the dialog.</param>
		/// <returns>user responses of the dialog.</returns>
		public static MessageboxAction ActivateMessagebox(MessageboxAction message)
		{
			MessageboxAction returns = null;
			if (message != null)
			{
				IMessagebox remote = RemoteMessagebox.remoteMessagebox;

				if (remote != null)
				{
					// Ensure that only one thread can access this method at a time.
					// so that two dialog cannot be called in case that user issues
					// QVS command from ADS with more than 2 threads.
					// note) 2 threads are needed to issue QVS command since one thread
					// should be blocked to wait operator's action on current dialog.
					try
					{
						// Only one dialog is shown at a time; a second caller waits here until the
						// first dialog is closed.
						lock (RemoteMessagebox.syncOperation)
						{
							returns = remote.ActivateMessagebox(message);
						}
					}
					catch (System.SystemException ex)
					{
						// Remoting and other system failures are wrapped so callers handle one
						// exception type.
						throw new MessageboxActivationFailureException(ex);
					}
				}
				else
				{
					throw new MessageboxNotAvailableException();
				}
			}
			else
			{
				throw new ArgumentNullException();
			}

			return returns;
		}

		public static void CancelMessagebox()
		{
			// Not taken under the lock, because the lock is held by the thread waiting on the open
			// dialog.
			IMessagebox remote = RemoteMessagebox.remoteMessagebox;
			if (remote != null)
			{
				try
				{
					remote.CancelMessagebox();
				}
				catch (SystemException ex)
				{
					throw new MessageboxActivationFailureException(ex);
				}				
			}
		}

		// If the messagebox object is a MarshalByRefObject in a attached service, retrieves its
		// LeaseManager and registers a sponsor to control messagebox's lease time.
		private static Sponsor createSponsor(IMessagebox messagebox)
		{
			Sponsor sponsor = null;
			if (messagebox is MarshalByRefObject)
			{
				// Objects that are not remote, or that have no lease, get no sponsor, and null is
				// returned.
				ILease lease = RemotingServices.GetLifetimeService(messagebox as MarshalByRefObject) as ILease;
				if (lease != null)
				{
					sponsor = new Sponsor();
					lease.Register(sponsor);
				}
			}
			return sponsor;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private static void discardSponsor(IMessagebox messagebox, Sponsor sponsor)
		{
			if (messagebox is MarshalByRefObject)
			{
				try
				{
					// Unregistering a null sponsor reaches the lease as well; any system exception
					// here is swallowed.
					ILease lease = RemotingServices.GetLifetimeService(messagebox as MarshalByRefObject) as ILease;
					if (lease != null)
					{
						lease.Unregister(sponsor);
					}
				}
				catch (System.SystemException)
				{
					// exception will be thrown if the object is already disconnected.
				}
			}
		}
		#endregion


		#region Constructors
		private RemoteMessagebox()
		{}
		#endregion


		#region private object management tools
		private class Sponsor : MarshalByRefObject, ISponsor
		{
			// return the new timespan for self.
			[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification="This means initialization only not used actually.")]
			public TimeSpan Renewal(ILease lease)
			{
				// Each time the lease asks, it is extended by 60 seconds while this sponsor is
				// registered.
				return TimeSpan.FromSeconds(renewalTime);
			}

			// lease sponsor is created.
			[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification="This means initialization only not used actually.")]
			public override object InitializeLifetimeService()
			{
				ILease lease = (ILease)base.InitializeLifetimeService();
				if (lease.CurrentState == LeaseState.Initial)
				{
					// A zero initial lease time makes the sponsor's own lease never expire, so the
					// remote side can always call Renewal.
					lease.InitialLeaseTime = TimeSpan.Zero;
				}
				return lease;
			}

			private const int renewalTime = 60;
		}
		#endregion

		#region Static members
		static RemoteMessagebox()
		{
			RemoteMessagebox.remoteMessagebox = null;
			RemoteMessagebox.sponsor = null;
		}

		// object pointing business logic through named .NET MarshalbyRefObject in 'user_interface'
		// application domain
		private static IMessagebox remoteMessagebox;
		private static Sponsor sponsor;

		private static readonly object syncOperation = new object();
		#endregion
	}
}
