using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace TELVILIO
{
	/// <summary>
	/// Shows pictures: one page an image, one page a frame of a multi-page image (TIFF). Also
	/// holds the page images that the RTF viewer and the renderer make.
	/// </summary>
	public class NativeDocViewer : DocViewer
	{
		protected static string[] mNativeDocViewerExt = ZalraRio.Blather.StringArray("ConfigDocViewerNativeExt");

		public static bool IsSupported(string extension)
		{
			string ext = extension.ToLower();
			foreach (string s in mNativeDocViewerExt)
			{
				if (ext.EndsWith(s))
					return true;
			}
			return false;
		}

		protected NativePage[] mPages;
		public override int pTotalPages {get{return mPages.Length;}}

		public override Page GetPage(int pageNo)
		{
			if(pageNo < 0 || pageNo >= mPages.Length)
			{
				return null;
			}
			return mPages[pageNo];
		}

		public NativeDocViewer(Stream stream)
		{
			ArrayList al = new ArrayList();
			AddPages(stream, al);
			mPages = (NativePage[])al.ToArray(typeof(NativePage));
		}

		/// <summary>
		/// One image a stream, in order, such as the rendered pages of a file.
		/// </summary>
		public NativeDocViewer(Stream[] streams)
		{
			ArrayList al = new ArrayList();
			foreach (Stream stream in streams)
			{
				AddPages(stream, al);
			}
			mPages = (NativePage[])al.ToArray(typeof(NativePage));
		}

		/// <summary>
		/// The pages are copies of the image, so the stream may be closed once they are made.
		/// </summary>
		protected static void AddPages(Stream stream, ArrayList pages)
		{
			using (Image image = Image.FromStream(stream))
			{
				int frames = 1;
				if (Array.IndexOf(image.FrameDimensionsList, FrameDimension.Page.Guid) >= 0)
				{
					frames = image.GetFrameCount(FrameDimension.Page);
				}
				for (int i = 0; i < frames; i++)
				{
					if (frames > 1)
					{
						image.SelectActiveFrame(FrameDimension.Page, i);
					}
					pages.Add(new NativePage(new Bitmap(image)));
				}
			}
		}

		public class NativePage : DocViewer.Page
		{
			private Image mImage;

			public NativePage(Image image)
			{
				mImage = image;
			}

			public override int pWidth
			{
				get
				{
					lock(this)
					{
						return mImage.Width;
					}
				}
			}

			public override int pHeight
			{
				get
				{
					lock(this)
					{
						return mImage.Height;
					}
				}
			}

			/// <summary>
			/// Draws the image at its size in pixels from the origin of the graphics.
			/// </summary>
			public override void Draw(Graphics graphics)
			{
				lock(this)
				{
					graphics.DrawImage(mImage, 0, 0, mImage.Width, mImage.Height);
				}
			}
		}
	}
}
