/*
 * Checks that the messagebox plugin provider reports "Message" as name and keyword, has a
 * 16-pixel-wide icon, makes a new MessageboxInterfaceModule on each CreatePlugin call, and claims
 * only its own modules.
 */
using System;
using Agilent.B1500.DialogboxInterface;
using Agilent.B1500.Scripting.Program;
using Agilent.B1500.Scripting.Program.ServiceInterface;
using Xunit;

// RemoteMessagebox holds process-wide registration: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DialogboxInterface.Tests
{
	public class ProviderTests
	{
		/// <summary>
		/// A plugin that only returns fixed values and is not a MessageboxInterfaceModule, so
		/// IsPluginProvider has a foreign plugin to reject.
		/// </summary>
		private class OtherPlugin : IPlugin
		{
			public string GetLineString() { return "Other"; }
			public void SetGetExternalScriptObjectPoolCallBack(GetExternalScriptObjectPoolCallBack callback) { }
			public PluginData Export() { return null; }
			public void Import(PluginData data) { }
			public object Clone() { return new OtherPlugin(); }
			public void Dispose() { }
		}

		[Fact]
		public void ProviderNamesLoadsIconAndCreatesItsOwnModules()
		{
			MessageboxInterfacePluginProvider provider = new MessageboxInterfacePluginProvider();
			Assert.Equal("Message", provider.Name);
			Assert.Equal("Message", provider.Keyword);
			Assert.Equal(16, provider.Icon.Image.Width);

			IPlugin plugin = provider.CreatePlugin();
			Assert.IsType<MessageboxInterfaceModule>(plugin);
			// Two calls must return distinct instances, which shows the provider does not reuse
			// one module.
			Assert.NotSame(plugin, provider.CreatePlugin());
			Assert.True(provider.IsPluginProvider(plugin));
			Assert.False(provider.IsPluginProvider(new OtherPlugin()));
		}
	}
}
