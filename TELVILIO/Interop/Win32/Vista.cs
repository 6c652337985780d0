/*
 * Declares an internal, empty class with only a parameterless constructor.
 */
namespace TELVILIO.Interop.Win32
{
	class Vista
	{
		public Vista(){}
	}
}
