using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;



namespace TELVILIO
{
	/// <summary>
	/// Renders RTF or plain text into fixed-size page bitmaps using a RichTextBox.
	/// </summary>
	public class RTFDocViewer : DocViewer
	{
		protected static string[] mRTFDocViewerExt = ZalraRio.Blather.StringArray("ConfigDocViewerRTFExt");
		protected static string[] mTXTDocViewerExt = ZalraRio.Blather.StringArray("ConfigDocViewerTXTExt");

		//========================================================================///
		/// Test for RTF
		//========================================================================///
		public static bool IsSupported(string extension)
		{
			return (IsTXTExtension(extension) || IsRTFExtension(extension));
		}

		//========================================================================///
		/// Test for TXT
		//========================================================================///
		public static bool IsTXTExtension(string extension)
		{
			string ext = extension.ToLower();
			foreach (string s in mTXTDocViewerExt)
			{
				if (ext.EndsWith(s))
					return true;
			}
			return false;
		}

		//========================================================================///
		/// Test for RTF
		//========================================================================///
		public static bool IsRTFExtension(string extension)
		{
			string ext = extension.ToLower();
			foreach (string s in mRTFDocViewerExt)
			{
				if (ext.EndsWith(s))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Stays null if the Stream[] or default constructor is used, so pTotalPages then throws.
		/// </summary>
		protected NativeDocViewer.NativePage[] mPages;
		public override int pTotalPages {get{return mPages.Length;}}
		/// <summary>
		/// Returns null for an out-of-range page number instead of throwing.
		/// </summary>
		public override Page GetPage(int pageNo)
		{
			if(pageNo < 0 || pageNo >= mPages.Length)
			{
				return null;
			}
			return mPages[pageNo];
		}

		public RTFDocViewer()
		{
		}

		public RTFDocViewer(System.IO.Stream[] streams)
		{
		}
		
		/// <summary>
		/// The stream is read as RTF first. On ArgumentException it is rewound and loaded as plain
		/// text, so it must be seekable.
		/// </summary>
		public RTFDocViewer(Stream stream)
		{
			// First, try RTF
			try
			{
				MakeImagesFromStream(stream, RichTextBoxStreamType.RichText);
			}
			catch(ArgumentException)
			{
				// Second, try an appropriate opening of the RichTextBox control
				// by passing handling the TXT/RTF (PlainText/RichText) control
				// distinctions
				stream.Seek(0, SeekOrigin.Begin);								
				MakeImagesFromStream(stream, RichTextBoxStreamType.PlainText);
			}
		}

		public RTFDocViewer(Stream stream, string extension)
		{
			if(IsRTFExtension(extension))
			{
				MakeImagesFromStream(stream, RichTextBoxStreamType.RichText);
			}
			else if(IsTXTExtension(extension))
			{
				MakeImagesFromStream(stream, RichTextBoxStreamType.PlainText);
			}
			else
			{
				throw new ArgumentException("This is not a supported document");
			}
		}

		protected void MakeImagesFromStream(Stream stream, RichTextBoxStreamType streamType)
		{
			RichTextBoxEx c = new RichTextBoxEx();
			Image[] images = c.ImagesFromStream(stream, streamType);
			
			ArrayList al = new ArrayList();

			foreach (Image image in images)
			{
				NativeDocViewer.NativePage page = new NativeDocViewer.NativePage(image);
				al.Add(page);
			}
			mPages = (NativeDocViewer.NativePage[])al.ToArray(typeof(NativeDocViewer.NativePage));
		}

		/// <summary>
		/// RichTextBox that paints its content onto bitmaps page by page via EM_FORMATRANGE.
		/// </summary>
		protected class RichTextBoxEx : RichTextBox
		{
			#region Constants & Dll imports

			const int WM_USER = 0x0400;
			const int EM_FORMATRANGE = WM_USER + 57;

			[DllImport("user32.dll", CharSet=CharSet.Auto)]
			static extern IntPtr SendMessage( 
				IntPtr hWnd, 
				int msg, 
				IntPtr wParam, 
				IntPtr lParam);


			struct CHARRANGE
			{
				public int cpMin;         // First character of range (0 for start of doc)
				public int cpMax;         //Last character of range (-1 for end of doc)
			}

			struct FORMATRANGE
			{
				public IntPtr hdc;             //Actual DC to draw on
				public IntPtr hdcTarget;       //Target DC for determining text formatting
				public RECT rc;              // Region of the DC to draw to (in twips)
				public RECT rcPage;          // Region of the entire DC (page size) (in twips)
				public CHARRANGE chrg;        // Range of text to draw (see earlier declaration)
			}

			struct RECT
			{
				public int left;
				public int top;
				public int right;
				public int bottom;
			}
			#endregion
			#region Methods

			public Image[] ImagesFromStream(Stream stream, RichTextBoxStreamType streamType)
			{
				LoadFile(stream, streamType);
				int charsPrinted = -1;
				ArrayList al = new ArrayList();
				int nPages = 0; // The number of pages we have generated thus far

				// charsPrinted starts at -1 so that the loop runs at least once, even for empty
				// text. Note that it measures against Rtf.Length, the markup length, not
				// Text.Length.
				while(charsPrinted < Rtf.Length)
				{
					// Create a new image and measure its size for chars thus far printed
					Image image = new Bitmap(816, 1056);
					int len = FormatRange(false, image, charsPrinted, Rtf.Length);
					// Stops once a pass makes no progress, which also guards against an endless
					// loop.
					if(len <= charsPrinted)
					{
						break;
					}
					charsPrinted = len;
					al.Add(image);
					nPages++;
					// Output is capped at 20 pages, so any longer text is cut off.
					if(nPages >= 20)
					{
						// no generating beyond 20 pages
						break;
					}
				}
				// Frees the control's cached formatting data. This must follow the FormatRange
				// calls.
				FormatRangeDone();
				return (Image[])al.ToArray(typeof(Image));
			}

			public int FormatRange(bool measureOnly, Image i, int charFrom, int charTo)
			{
				// Specify which characters to print
				CHARRANGE cr;
				cr.cpMin = charFrom;
				cr.cpMax = charTo;

				// Specify the area inside page margins
				RECT rc;
				// Twip margins of 1440 twips per inch: 0.75 inch top and bottom, 1.25 inch left
				// and right.
				rc.top = 1080;
				rc.bottom = 14760;
				rc.left = 1800;
				rc.right = 10440;

				//Specify the page area
				RECT rcPage;
				rcPage.top = 0;
				rcPage.bottom = 15840;
				rcPage.left = 0;
				rcPage.right = 12240;

				Graphics g = Graphics.FromImage(i);
				g.FillRectangle(Brushes.White, g.ClipBounds);
				
				IntPtr hdc = g.GetHdc(); 
				FORMATRANGE fmtRange;
				fmtRange.chrg = cr;
				fmtRange.hdc = hdc;
				fmtRange.hdcTarget = hdc;
				fmtRange.rc = rc;
				fmtRange.rcPage = rcPage;

				IntPtr wParam;

				// With wParam 0 the text is only measured. With nonzero it is drawn onto hdc.
				if(measureOnly)
				{
					wParam = new IntPtr(0);
				}
				else
				{
					wParam = new IntPtr(1); // copy mode
				}
				
				//Allocate memory for the FORMATRANGE struct and
				//Place the FORMATRANGE struct in the allocated memory.
				IntPtr lParam = Marshal.AllocCoTaskMem( Marshal.SizeOf(fmtRange) ); 
				Marshal.StructureToPtr(fmtRange, lParam, false);

				IntPtr res = SendMessage(Handle, EM_FORMATRANGE, wParam, lParam);
				Marshal.FreeCoTaskMem(lParam);
				// The HDC must be released before the Graphics can draw again.
				g.ReleaseHdc(hdc);

				//Return last + 1 character printed
				return res.ToInt32();
			}

			//Call this when finished with FormatRange()
			public void FormatRangeDone()
			{
				IntPtr wParam = new IntPtr(0); 
				IntPtr lParam = new IntPtr(0);
				SendMessage(this.Handle, EM_FORMATRANGE, wParam, lParam);
			}

			#endregion
		}
	}
}
