using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;
using TELVILIO.Interop.Win32;

namespace TELVILIO.Interop.Wrappers.Printing{
	/// <summary>
	/// Managed wrapper for the default system printer
	/// </summary>
	public class DefaultPrinter{
		#region Members
		private static int _bufferSize;
		#endregion

		#region Constructors
    //static initializer  
    static DefaultPrinter(){
      _bufferSize = 1024; 
    }
		#endregion

		#region Properties
    public static int BufferSize{
      set{
        if(value < 0)
          _bufferSize = 0;
        else
          _bufferSize = value;  
      }
      get{
        return _bufferSize;  
      }
    }

		/// <summary>
		/// Gets or sets the default printer by name.
		/// </summary>
		public static string Name
		{
			get			
			{
				//creates a StringBuilder based on the _BufferSize
				StringBuilder builder = new StringBuilder(BufferSize);
				//win32 api.
				bool success = (WinSpool.GetDefaultPrinter(builder,ref _bufferSize));
				if(!success){
					//gets the last win32 error.
					int err = Marshal.GetLastWin32Error();
					//checks the error and tries to resolve it automatically
					switch(err){
						case (int)WinError.Constants.ERROR_FILE_NOT_FOUND:
							return null;
						case (int)WinError.Constants.ERROR_INSUFFICIENT_BUFFER:
							return Name;
						default:
							throw new Win32Exception(err);
					}
				}else{
					return builder.ToString();
				}
			}
			set
			{
				//Sets the default printer.
				bool success = WinSpool.SetDefaultPrinter(value);
				if(!success){	//gets the last win32 error.
					int err = Marshal.GetLastWin32Error();
					//throws a new Win32Exception with the right error code
					throw new Win32Exception(err);
				}
			}    
		}
		#endregion
	}
}
