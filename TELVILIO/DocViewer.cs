/*
 * Abstract base for document viewers that expose a document as numbered pages, each drawable onto
 * a Graphics, plus static factories that pick a concrete viewer by testing native, RTF and PDF
 * support in that order. The first viewer whose IsSupported accepts the path or extension is
 * built, and exceptions during construction are swallowed, so callers get null rather than an
 * error. The same ordered checks back IsSupported and DontRender, and DontRender also accepts
 * extensions from the configured binary-only list.
 */
using System;
using System.IO;
using TallComponents.PDF.Rasterizer;

namespace TELVILIO
{
	public abstract class DocViewer
	{
		public abstract class Page
		{
			public abstract int pWidth { get; }
			public abstract int pHeight { get; }

			public abstract void Draw(System.Drawing.Graphics graphics);
			
			protected Page()
			{}
		}

		// Base factory and index function for repository
		public static DocViewer Create(string filepath)
		{
			// The file is opened for shared reading; native and RTF viewers close it once built,
			// the PDF viewer is given it still open, and it is closed below whenever no viewer
			// results.
			FileStream fs = System.IO.File.Open(filepath, FileMode.Open, FileAccess.Read, FileShare.Read);
			DocViewer df = null;
				try
				{
					if(NativeDocViewer.IsSupported(filepath))
					{
						df = new NativeDocViewer(fs);
						fs.Close();
					}
					else if(RTFDocViewer.IsSupported(filepath))
					{
						df = new RTFDocViewer(fs);
						fs.Close();
					}
					// Generally using the PDFDocViewer as a catch-all def for stream rendering will result in
					// many exceptions being thrown until we exhaust the list of known document handlers.
					else if (PDFDocViewer.IsSupported(filepath))
					{
						df = new PDFDocViewer(fs);
					}
				}
			catch(Exception){}
			if(df == null)
			{
				fs.Close();
			}
			return df;
		}

		public static DocViewer Create(Stream stream, string extension)
		{
			if (stream == null)
			{
				return null;
			}

			DocViewer df = null;
			try
			{
				if(NativeDocViewer.IsSupported(extension))
				{
					df = new NativeDocViewer(stream);
				}
				else if(RTFDocViewer.IsSupported(extension))
				{
					df = new RTFDocViewer(stream);
				}
				// Generally using the PDFDocViewer as a catch-all def for stream rendering will result in
				// many exceptions being thrown until we exhaust the list of known document handlers.
				else
				{
					// An extension no other viewer claims still gets a PDF attempt, and a failure
					// there returns null.
					try 
					{ 
						df = new PDFDocViewer(stream); 
					}
					catch
					{
						return null;
					}
				}
			}
			catch(Exception){}
			return df;
		}

		public static DocViewer Create(Stream[] streams, string extension)
		{
			// Null or empty arrays return null; unlike the single-stream overload, an unsupported
			// extension yields null instead of a PDF attempt.
			if(streams == null || streams.Length == 0)
			{
				return null;
			}
			DocViewer df = null;
			try
			{
				if(NativeDocViewer.IsSupported(extension))
				{
					df = new NativeDocViewer(streams);
				}
				else if(RTFDocViewer.IsSupported(extension))
				{
					df = new RTFDocViewer(streams);
				}
				else if(PDFDocViewer.IsSupported(extension))
				{
					df = new PDFDocViewer(streams);
				}
			}
			catch(Exception){}
			
			return df;
		}

		public static bool IsSupported(string extension)
		{
			if(NativeDocViewer.IsSupported(extension))
			{
				return true;
			}
			else if(RTFDocViewer.IsSupported(extension))
			{
				return true;
			}
			else if(PDFDocViewer.IsSupported(extension))
			{
				return true;
			}
			return false;
		}

		public static bool DontRender(string extension)
		{
			if(NativeDocViewer.IsSupported(extension))
			{
				return true;
			}
			else if(RTFDocViewer.IsSupported(extension))
			{
				return true;
			}
			else if(PDFDocViewer.IsSupported(extension))
			{
				return true;
			}
			else if(DocViewer.BinaryOnly(extension))
			{
				return true;
			}
			return false;
		}

		public static bool BinaryOnly(string extension)
		{
			// Only the input is lowercased and it is matched as a suffix, so a full file name
			// works as well as a bare extension, and list entries match only if stored in lower
			// case.
			string ext = extension.ToLower();
			foreach(string s in BinaryOnlyList) 
			{
				if (ext.EndsWith(s))
					return true;
			}
			return false;
		}

		protected static string[] BinaryOnlyList = ZalraRio.Blather.StringArray("ConfigDocViewerBinaryExt");

		/////////////////////////////////////////////////////////////////////////
		protected DocViewer(){}
		public abstract int pTotalPages { get;}
		public virtual float pZoomModifier{get{return 1.0f;}}
		public abstract Page GetPage(int pageNo);
		/////////////////////////////////////////////////////////////////////////
	}
}
