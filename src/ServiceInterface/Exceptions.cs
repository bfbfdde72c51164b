using System;
using System.Runtime.Serialization;
namespace Agilent.B1500.DialogboxInterface.ServiceInterface
{
	/// <summary>
	/// Thrown when a messagebox is registered while a different one is registered.
	/// </summary>
	[Serializable]
	public class MessageboxAlreadyRegisteredException : Exception
	{
		public MessageboxAlreadyRegisteredException()
		{ }

		protected MessageboxAlreadyRegisteredException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// Thrown when a messagebox is to be shown while none is registered.
	/// </summary>
	[Serializable]
	public class MessageboxNotAvailableException : Exception
	{
		public MessageboxNotAvailableException()
		{ }

		protected MessageboxNotAvailableException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// Thrown when a messagebox is configured with no buttons.
	/// </summary>
	[Serializable]
	public class NoButtonConfigurationException : Exception
	{
		public NoButtonConfigurationException()
		{ }

		protected NoButtonConfigurationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}

	/// <summary>
	/// Wraps a remoting or system failure of the registered messagebox.
	/// </summary>
	[Serializable]
	public class MessageboxActivationFailureException : Exception
	{
		public MessageboxActivationFailureException(Exception inner)
			: base(inner.Message, inner)
		{ }

		protected MessageboxActivationFailureException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
