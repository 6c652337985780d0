// Stand-in for the OLE automation interop assembly (stdole.dll): a picture as Office takes it
// from an add-in (ribbon images).
namespace stdole
{
	public interface IPictureDisp
	{
	}
}
