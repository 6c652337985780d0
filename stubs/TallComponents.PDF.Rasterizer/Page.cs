// Stand-in for TallComponents.PDF.Rasterizer.Page: PDFium renders the page to a bitmap that is
// drawn in points (one graphics unit a point), scaled to the graphics' transform.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;

namespace TallComponents.PDF.Rasterizer
{
	public class Page
	{
		private byte[] mDocument;
		private int mIndex;
		private double mWidth;
		private double mHeight;

		internal Page(byte[] document, int index, double width, double height)
		{
			mDocument = document;
			mIndex = index;
			mWidth = width;
			mHeight = height;
		}

		public double Width
		{
			get { return mWidth; }
		}

		public double Height
		{
			get { return mHeight; }
		}

		public void Draw(Graphics graphics)
		{
			float[] m = graphics.Transform.Elements;
			// The resolution is capped at four times the page's points, whereas the library draws
			// at the graphics' own resolution.
			double scale = Math.Min(4.0, Math.Max(1.0, Math.Max(Math.Abs(m[0]), Math.Abs(m[3]))));
			RectangleF target = new RectangleF(0, 0, (float)mWidth, (float)mHeight);
			graphics.FillRectangle(Brushes.White, target);
			using (IDocReader doc = DocLib.Instance.GetDocReader(mDocument, new PageDimensions(scale)))
			using (IPageReader page = doc.GetPageReader(mIndex))
			{
				int w = page.GetPageWidth();
				int h = page.GetPageHeight();
				byte[] bgra = page.GetImage();
				using (Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb))
				{
					BitmapData data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
					for (int y = 0; y < h; y++)
					{
						Marshal.Copy(bgra, y * w * 4, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), w * 4);
					}
					bitmap.UnlockBits(data);
					graphics.DrawImage(bitmap, target);
				}
			}
		}
	}
}
