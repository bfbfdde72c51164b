/*
 * Tests of the messagebox plug-in module. Run is tested end to end: a test messagebox is
 * registered, the message text is resolved from a string variable, and a status variable is
 * written for each button. The tests also cover aborting a run while the dialog waits, copying
 * settings in and out, the Export/Import round trip, Clone, the sorted variable lists offered to a
 * setup editor, and the module's behaviour after Dispose.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Agilent.B1500.DataModels;
using Agilent.B1500.DialogboxInterface;
using Agilent.B1500.DialogboxInterface.ServiceInterface;
using Agilent.B1500.Library.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Scripting.Program;
using Agilent.B1500.Transport;
using Xunit;

namespace DialogboxInterface.Tests
{
	public class ModuleTests : IDisposable
	{
		public void Dispose()
		{
			RemoteMessagebox.ReleaseMessagebox();
		}

		private static ButtonInfo Button(string label, string status)
		{
			ButtonInfo button = new ButtonInfo();
			button.Label = label;
			button.StatusOutput = status;
			return button;
		}

		/// <summary>
		/// Flattens the settings into the message and one "label:status" entry per button, with
		/// null for a null button, so a comparison also checks where the null entries sit. For
		/// example: "Who", "OK:ok", null, "Cancel:cancel".
		/// </summary>
		private static string[] Describe(MessageboxInfo info)
		{
			return new[] { info.Message }.Concat(info.Buttons.Select(b => b == null ? null : b.Label + ":" + b.StatusOutput)).ToArray();
		}

		private static double Number(IdentifiableScriptObjectPool pool, string name)
		{
			// Starts at NaN, so the result stays NaN unless GetValue assigns the ref argument.
			double value = double.NaN;
			new ScriptVariable(name, pool).GetValue(ref value);
			return value;
		}

		private static IdentifiableScriptObjectPool LinePool()
		{
			IdentifiableScriptObjectPool pool = new IdentifiableScriptObjectPool();
			pool.Add(new Variable("Who", new StringType("World")));
			pool.Add(new Variable("n", new NumericType(7)));
			// The status variables start at 5, so a test can tell an untouched status (5) from a
			// written one (0 or 1).
			pool.Add(new Variable("ok", new NumericType(5)));
			pool.Add(new Variable("cancel", new NumericType(5)));
			// K is a Constant, used as a status target that Run is not expected to overwrite.
			pool.Add(new Constant("K", new NumericType(5)));
			return pool;
		}

		private static MessageboxInterfaceModule LineModule()
		{
			// "Who" is the name of a string variable, not literal text. The second button's label
			// "n" matches a numeric variable's name, and the third button writes its status to the
			// constant K.
			return new MessageboxInterfaceModule(new MessageboxInfo("Who",
				new[] { Button("OK", "ok"), Button("n", "cancel"), Button("Keep", "K") }));
		}

		[Fact]
		public void RunShowsVariablesAndWritesTheStatusOfEachButton()
		{
			// The messagebox lives in a separate application domain, as the host's user interface
			// does, so each call crosses the domain boundary and the serializable MessageboxAction
			// travels by value.
			AppDomain userInterface = AppDomain.CreateDomain("user_interface", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				TestMessagebox messagebox = (TestMessagebox)userInterface.CreateInstanceAndUnwrap(
					typeof(TestMessagebox).Assembly.FullName, typeof(TestMessagebox).FullName);
				// Pressing index 1 selects the second button. The expected statuses are ok = 0 and
				// cancel = 1, while K keeps 5. The expected message "World" shows the variable was
				// resolved, but the label "n" is shown as written, not as 7.
				messagebox.Press = 1;
				new DialogboxServiceProvider().RegisterMessagebox(messagebox);
				IdentifiableScriptObjectPool pool = LinePool();

				LineModule().Run(pool);

				Assert.Equal("World", messagebox.Shown.Message);
				Assert.Equal(new[] { "OK", "n", "Keep" }, messagebox.Shown.Buttons.Select(b => b.Label));
				Assert.Equal(new[] { 0.0, 1.0, 5.0 }, new[] { "ok", "cancel", "K" }.Select(name => Number(pool, name)));
				// Released before the domain is unloaded. Afterwards, a Run is expected to throw
				// MessageboxNotAvailableException.
				RemoteMessagebox.ReleaseMessagebox();
			}
			finally
			{
				AppDomain.Unload(userInterface);
			}
			Assert.Throws<MessageboxNotAvailableException>(() => LineModule().Run(LinePool()));
		}

		[Fact]
		public void AbortWhileTheDialogWaitsEndsTheRunAndLeavesTheStatusAlone()
		{
			TestMessagebox messagebox = new TestMessagebox();
			new DialogboxServiceProvider().RegisterMessagebox(messagebox);
			MessageboxInterfaceModule module = LineModule();
			IdentifiableScriptObjectPool pool = LinePool();

			// Run blocks while the dialog waits, so it runs on another task. The test waits up to
			// 5 s for the dialog to be waiting before it aborts.
			Task run = Task.Run(() => module.Run(pool));
			Assert.True(messagebox.Waiting.WaitOne(5000));
			module.Abort();
			// The task surfaces the PluginAbortedException wrapped in an AggregateException.
			AggregateException failure = Assert.Throws<AggregateException>(() => run.Wait(5000));
			Assert.IsType<PluginAbortedException>(failure.InnerException);
			Assert.Equal(5.0, Number(pool, "ok"));
			Assert.Equal(5.0, Number(pool, "cancel"));

			// An Abort with no run in progress must not spoil the next Run. That Run presses index
			// 0, so ok becomes 1.
			module.Abort();
			messagebox.Press = 0;
			module.Run(pool);
			Assert.Equal(1.0, Number(pool, "ok"));
		}

		[Fact]
		public void MessageboxInfoIsCopiedBothWaysAndNeedsAButton()
		{
			MessageboxInterfaceModule module = new MessageboxInterfaceModule();
			MessageboxInfo info = new MessageboxInfo("m", new[] { Button("OK", "ok") });
			module.MessageboxInfo = info;
			// Neither changing the passed-in info nor changing the returned info reaches the
			// module's settings.
			info.Buttons[0].Label = "changed";
			module.MessageboxInfo.Buttons[0].Label = "changed too";
			Assert.Equal("OK", module.MessageboxInfo.Buttons[0].Label);

			// Settings with no buttons are rejected, and the earlier settings stay in place.
			Assert.Throws<NoButtonConfigurationException>(() => module.MessageboxInfo = new MessageboxInfo());
			Assert.Equal(new[] { "m", "OK:ok" }, Describe(module.MessageboxInfo));
		}

		[Fact]
		public void ExportThenImportRestoresTheSettingsAndIgnoresOtherSetups()
		{
			MessageboxInterfaceModule module = new MessageboxInterfaceModule(new MessageboxInfo("Who",
				new[] { Button("OK", "ok"), null, Button("Cancel", "cancel") }));
			MessageboxInterfaceModule restored = new MessageboxInterfaceModule();

			restored.Import(module.Export());
			Assert.Equal(new[] { "Who", "OK:ok", null, "Cancel:cancel" }, Describe(restored.MessageboxInfo));

			GenericSetup other = new GenericSetup("Other");
			other.CreateParameterPack().AddParameter("Message", 0, "foreign");
			// This setup is named "Other", so the import is expected to ignore it, even though it
			// carries a Message parameter.
			restored.Import(new PluginData("Messagebox Interface", other));
			Assert.Equal("Who", restored.MessageboxInfo.Message);
		}

		[Fact]
		public void CloneHasTheSameSettingsAndChangesApart()
		{
			MessageboxInterfaceModule module = LineModule();
			MessageboxInterfaceModule clone = (MessageboxInterfaceModule)module.Clone();
			Assert.Equal(Describe(module.MessageboxInfo), Describe(clone.MessageboxInfo));

			// Replacing the clone's settings must leave the original's settings unchanged.
			clone.MessageboxInfo = new MessageboxInfo("other", new[] { Button("X", "x") });
			Assert.Equal("Who", module.MessageboxInfo.Message);
		}

		[Fact]
		public void VariableListsAreSortedWithoutReservedNamesAndIncludeParentPools()
		{
			IdentifiableScriptObjectPool outer = new IdentifiableScriptObjectPool();
			outer.Add(new Variable("m", new NumericType(0)));
			outer.Add(new Variable("outerText", new StringType("")));
			IdentifiableScriptObjectPool inner = new IdentifiableScriptObjectPool(outer);
			inner.Add(new Variable("b", new NumericType(0)));
			inner.Add(new Variable("a", new NumericType(0)));
			inner.Add(new Variable("@system", new NumericType(0)));
			inner.Add(new Constant("c", new NumericType(0)));
			inner.Add(new Variable("s", new StringType("")));
			inner.Add(new Variable("v", new VectorDataType(new QualifiedDoubleVectorCollection(new IQualifiedDouble[0][]))));
			MessageboxInterfaceModule module = new MessageboxInterfaceModule();
			// Without a pool callback, every list is empty.
			Assert.Empty(module.GetNumericVariables());

			module.SetGetExternalScriptObjectPoolCallBack(() => inner);
			// The lists are sorted and merged with the outer pool. They leave out the "@system"
			// name and the constant c, and each list keeps only its own data type.
			Assert.Equal(new[] { "a", "b", "m" }, module.GetNumericVariables());
			Assert.Equal(new[] { "outerText", "s" }, module.GetStringVariables());
			Assert.Equal(new[] { "v" }, module.GetVectorVariables());
		}

		[Fact]
		public void LineTextSavingAndDispose()
		{
			MessageboxInterfaceModule module = new MessageboxInterfaceModule();
			Assert.Equal("Message", module.GetLineString());
			module.Save();
			// Save is expected to set the Modified flag.
			Assert.Equal(ModuleProperties.Modified, module.Properties & ModuleProperties.Modified);

			module.Dispose();
			Action[] calls =
			{
				() => module.GetLineString(), () => module.MessageboxInfo.Copy(),
				() => module.MessageboxInfo = new MessageboxInfo(), () => module.Run(null), () => module.Abort(),
				() => module.Export(), () => module.Import(null), () => module.Clone(),
				() => module.SetGetExternalScriptObjectPoolCallBack(null), () => module.GetNumericVariables(),
				() => module.GetStringVariables(), () => module.GetVectorVariables()
			};
			// After Dispose, every listed member, including the property setter and Abort, is
			// expected to throw ObjectDisposedException.
			foreach (Action call in calls)
			{
				Assert.Throws<ObjectDisposedException>(call);
			}
		}
	}
}
