using System.Drawing;
using Agilent.B1500.InterOpModels;
using Agilent.B1500.Scripting.Program.ServiceInterface;
namespace Agilent.B1500.DialogboxInterface
{
	/// <summary>
	/// This class defines the identity of the plugin.
	/// </summary>
	public class MessageboxInterfacePluginProvider : IPluginProvider
	{
		#region Public Constructors
		/// <summary>
		/// Creates an instance of <see cref="MessageboxInterfacePluginProvider"/>.
		/// </summary>
		public MessageboxInterfacePluginProvider()
		{}
		#endregion
		

		#region IPluginProvider Members
		// Plugin name to be shown on GUI.
		public string Name
		{
			get { return title; }
		}


		// The name that appears in SCUI script.
		public string Keyword
		{
			get { return title; }
		}


		/// <summary>
		/// Gets a raster image object representing the icon of the plugin.
		/// </summary>
		public RasterImageBearer Icon
		{
			get
			{
				return new RasterImageBearer(icon);
			}
		}

		// After SCUI script loading, this method is called to create plugin that is attatched to particular line
		// in SCUI script
		public IPlugin CreatePlugin()
		{
			return new MessageboxInterfaceModule();
		}

		// To verify given plugin instance.
		public bool IsPluginProvider(IPlugin plugin)
		{
			// Only instances of MessageboxInterfaceModule are recognised; other plugins return
			// false.
			return (plugin is MessageboxInterfaceModule);
		}
		#endregion
		
		#region Static members
		static MessageboxInterfacePluginProvider()
		{
            // Loads the bitmap from a resource embedded next to this type; it is loaded once and
            // shared by all providers.
            icon = new Bitmap(typeof(MessageboxInterfacePluginProvider), "Message.bmp");
		}
		#endregion
		
		#region Private static members
		/// <summary>
		/// Title of the plugin
		/// </summary>
		private const string title = "Message";

		/// <summary>
		/// Graphical presentation of the plugin
		/// </summary>
		private static readonly Image icon;
		#endregion
	}
}
