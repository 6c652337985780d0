// Stand-in for the OLE automation interop assembly (stdole.dll): a picture as Office takes it
// from an add-in (ribbon images). Width and Height are in HIMETRIC units (0.01 mm), as in OLE.
namespace stdole
{
	public interface IPictureDisp
	{
		short Type { get; }
		int Width { get; }
		int Height { get; }
	}
}
