// Stand-in for the host program that loads the plug-in: the plug-in interfaces of its script
// engine. Only the members that the plug-in, the example host and the tests call.
using System;
using Agilent.B1500.InterOpModels;
using Agilent.B1500.Scripting.Program;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Scripting.Program
{
	public delegate IdentifiableScriptObjectPool GetExternalScriptObjectPoolCallBack();

	/// <summary>The saved settings of one plug-in line.</summary>
	public class PluginData
	{
		public PluginData(string name, GenericSetup setup)
		{
			this.name = name;
			this.setup = setup;
		}

		public string Name
		{
			get { return this.name; }
		}

		public void GetData(ref GenericSetup setup)
		{
			setup = this.setup;
		}

		private readonly string name;
		private readonly GenericSetup setup;
	}

	public class PluginAbortedException : Exception
	{
		public PluginAbortedException()
			: base("The plug-in was aborted.")
		{ }
	}
}

namespace Agilent.B1500.Scripting.Program.ServiceInterface
{
	public interface IPluginProvider
	{
		string Name { get; }

		string Keyword { get; }

		RasterImageBearer Icon { get; }

		IPlugin CreatePlugin();

		bool IsPluginProvider(IPlugin plugin);
	}

	public interface IPlugin : ICloneable, IDisposable
	{
		string GetLineString();

		void SetGetExternalScriptObjectPoolCallBack(GetExternalScriptObjectPoolCallBack callback);

		PluginData Export();

		void Import(PluginData data);
	}

	public interface IPluginExecutable : IPlugin
	{
		void Run(IdentifiableScriptObjectPool pool);

		void Abort();
	}
}
