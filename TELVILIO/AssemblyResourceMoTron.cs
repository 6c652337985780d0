using System.Reflection;
using System.Drawing;
using System.IO;

namespace TELVILIO
{
	public class AssemblyResourceMoTron
	{
		public static Image GetImageResource( string resourceName )
		{
			// The resource is looked up in the assembly that called this method, not in this
			// library, so resource names must be those of the caller.
			Assembly assembly = Assembly.GetCallingAssembly();
			Stream stream = assembly.GetManifestResourceStream( resourceName );
			// GDI+ reads the image lazily, so it is loaded from a copy that stays open with it.
			MemoryStream memory = new MemoryStream();
			stream.CopyTo( memory );
			memory.Position = 0;
			Image image = Image.FromStream( memory );
			stream.Close();
			return image;
		}
		public static Icon GetIconResource( string resourceName )
		{
			Assembly assembly = Assembly.GetCallingAssembly();
			Stream stream = assembly.GetManifestResourceStream( resourceName );
			Icon icon = new Icon( stream );
			stream.Close();
			return icon;
		}
	}
}
