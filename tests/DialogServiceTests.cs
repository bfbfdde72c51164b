/*
 * Tests of the dialog service's registration rules: only one messagebox can be registered at a
 * time, registering the same one twice is accepted, a failure thrown by the messagebox reaches the
 * caller wrapped, and a cancel with nothing registered does nothing.
 */
using System;
using Agilent.B1500.DialogboxInterface;
using Agilent.B1500.DialogboxInterface.ServiceInterface;
using Xunit;

namespace DialogboxInterface.Tests
{
	public class DialogServiceTests : IDisposable
	{
		/// <summary>
		/// The registration outlives each provider object, so it is released after every test to
		/// keep one test's messagebox from leaking into the next.
		/// </summary>
		public void Dispose()
		{
			RemoteMessagebox.ReleaseMessagebox();
		}

		[Fact]
		public void OneMessageboxAtATimeUntilReleased()
		{
			DialogboxServiceProvider services = new DialogboxServiceProvider();
			TestMessagebox first = new TestMessagebox();
			TestMessagebox second = new TestMessagebox();
			// The final assert expects button index 0 to be pressed once this messagebox answers.
			second.Press = 0;
			Assert.Throws<ArgumentNullException>(() => services.RegisterMessagebox(null));

			services.RegisterMessagebox(first);
			// The same instance may be registered again; only a different one throws, until
			// ReleaseMessagebox frees the slot.
			services.RegisterMessagebox(first);
			Assert.Throws<MessageboxAlreadyRegisteredException>(() => services.RegisterMessagebox(second));

			services.ReleaseMessagebox();
			services.RegisterMessagebox(second);
			MessageboxAction answer = services.ActivateMessagebox(new MessageboxAction("m", new[] { new ButtonAction("OK") }));
			Assert.True(answer.Buttons[0].Pressed);
		}

		[Fact]
		public void FailingMessageboxIsWrappedAndCancelWithoutOneDoesNothing()
		{
			DialogboxServiceProvider services = new DialogboxServiceProvider();
			// Expected not to throw even though no messagebox is registered.
			services.CancelMessagebox();

			TestMessagebox messagebox = new TestMessagebox();
			messagebox.Failure = new InvalidOperationException();
			services.RegisterMessagebox(messagebox);
			MessageboxActivationFailureException failure = Assert.Throws<MessageboxActivationFailureException>(
				() => services.ActivateMessagebox(new MessageboxAction("m", new ButtonAction[0])));
			// The wrapper keeps the original failure as its InnerException.
			Assert.IsType<InvalidOperationException>(failure.InnerException);
		}
	}
}
