// Stand-in for the host program that loads the plug-in: its module framework and the image
// type it shows plug-in icons with. Only the members that the plug-in and the tests call.
using System;
using System.Drawing;
using Agilent.B1500.Library.ServiceInterface;

namespace Agilent.B1500.Library.ServiceInterface
{
	[Flags]
	public enum ModuleProperties
	{
		Modified = 1
	}
}

namespace Agilent.B1500.Library
{
	/// <summary>Names the code, data and profile types of a function module.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class FunctionModuleAttribute : Attribute
	{
		public FunctionModuleAttribute(Type code, Type data, Type profile)
		{ }

		public bool ModificationControl { get; set; }
	}

	public class CodeModule
	{ }

	public class DataModule
	{ }

	public class PrivateProfile
	{ }

	/// <summary>A module the host saves and disposes.</summary>
	public class FunctionModule : IDisposable
	{
		public ModuleProperties Properties
		{
			get { return this.properties; }
		}

		/// <summary>What the host calls to save the module.</summary>
		public void Save()
		{
			this.OnSave();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{ }

		protected virtual void OnSave()
		{ }

		protected void SetProperty(ModuleProperties property)
		{
			this.properties |= property;
		}

		private ModuleProperties properties;
	}
}

namespace Agilent.B1500.InterOpModels
{
	public class RasterImageBearer
	{
		public RasterImageBearer(Image image)
		{
			this.Image = image;
		}

		public readonly Image Image;
	}
}
