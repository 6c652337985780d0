/*
 * Wraps a PDF loaded by the rasterizer library as a DocViewer: the stream constructor reads the
 * document and builds one PDFPage per page, and GetPage hands them out by zero-based index. Each
 * PDFPage locks itself around size reads and drawing, so two threads cannot use the same page at
 * once.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using TallComponents.PDF.Rasterizer;

namespace TELVILIO
{
	public class PDFDocViewer : DocViewer
	{
		public override float pZoomModifier {get{ return 1.25f;}}

		protected PDFPage[] mPages;
		private Document mPDFDocument;

		public override int pTotalPages
		{
			get
			{
				return mPDFDocument.Pages.Count;
			}
		}

			
		public override Page GetPage(int pageNo)
		{
			// An out-of-range index gives null, not an exception; for a 3-page file, indexes 0 to
			// 2 return pages and 3 returns null.
			if(pageNo < 0 || pageNo >= mPages.Length)
				return null;
			else
				return mPages[pageNo];
		}
		public PDFDocViewer()
		{
		}

		public PDFDocViewer(Stream[] streams)
		{
		}

		public PDFDocViewer(Stream stream)
		{
			mPDFDocument = new Document(new BinaryReader(stream));
			mPages = new PDFPage[mPDFDocument.Pages.Count];
			for(int i = 0; i < mPDFDocument.Pages.Count; i++)
			{
				mPages[i] = new PDFPage(mPDFDocument.Pages[i]);
			}
		}

		/// <summary>
		/// Only the input is lowercased before the suffix test, so "report.PDF" matches a
		/// configured ".pdf" entry.
		/// </summary>
		public static bool IsSupported(string extension)
		{
			string extLower = extension.ToLower();
			foreach (string docViewerExtension in mPDFDocViewerExt)
			{
				if (extLower.EndsWith(docViewerExtension))
				{
					return true;
				}
			}
			return false;
		}
		
		#region "PDFPage Class"

		protected static string[] mPDFDocViewerExt = ZalraRio.Blather.StringArray("ConfigDocViewerPDFExt");
		
		public class PDFPage : DocViewer.Page
		{
			public override int pWidth
			{
				get
				{
					lock(this)
					{
						return (int) mPDFPage.Width;
					}
				}
			}

			public override int pHeight
			{
				get
				{
					lock(this)
					{
						return (int) mPDFPage.Height;
					}
				}
			}

			private TallComponents.PDF.Rasterizer.Page mPDFPage;

			public override void Draw(Graphics graphics)
			{
				lock(this)
				{
					mPDFPage.Draw(graphics);
				}
			}

			public PDFPage()
			{
			}

			public PDFPage(TallComponents.PDF.Rasterizer.Page page)
			{
				mPDFPage = page;
			}
		}

		#endregion
	}
}
