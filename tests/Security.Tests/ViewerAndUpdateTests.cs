/*
 * Checks that document viewers made from files on disk give the expected page count, page size and
 * drawn pixels for a text file, a PNG and a generated PDF, and that copying a 32-bit RGB surface
 * to YUY2 keeps each colour. Each test writes its inputs into its own temporary folder, which the
 * constructor makes and Dispose deletes with all it holds; MakePdf also builds the PDF the viewer
 * tests import.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using TELVILIO;
using Xunit;

namespace Security.Tests
{
	public class ViewerAndUpdateTests : IDisposable
	{
		private string mDir = Path.Combine(Path.GetTempPath(), "viewer-" + Guid.NewGuid().ToString("N"));

		public ViewerAndUpdateTests()
		{
			Directory.CreateDirectory(mDir);
		}

		public void Dispose()
		{
			Directory.Delete(mDir, true);
		}

		/// <summary>
		/// Renders a page into a bitmap of the page's own size over a gray background, so a pixel
		/// the page paints can be told from one it leaves untouched.
		/// </summary>
		private static Bitmap DrawPage(DocViewer.Page page)
		{
			Bitmap bitmap = new Bitmap(page.pWidth, page.pHeight);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.Gray);
				page.Draw(g);
			}
			return bitmap;
		}

		[Fact]
		public void TextAndImageFilesGivePagesThatDraw()
		{
			// Under Mono the text is laid out by user32 EM_FORMATRANGE, which draws nothing there:
			// the page comes out blank, but it is made and drawn.
			string text = Path.Combine(mDir, "note.txt");
			File.WriteAllText(text, "Hello from the text viewer.");
			DocViewer viewer = DocViewer.Create(text);
			Assert.IsType<RTFDocViewer>(viewer);
			Assert.Equal(1, viewer.pTotalPages);
			Assert.Equal(new Size(816, 1056), DrawPage(viewer.GetPage(0)).Size);

			string picture = Path.Combine(mDir, "picture.png");
			using (Bitmap source = new Bitmap(40, 30))
			{
				using (Graphics g = Graphics.FromImage(source))
				{
					g.Clear(Color.Red);
				}
				source.Save(picture, ImageFormat.Png);
			}
			viewer = DocViewer.Create(picture);
			// The file is closed once the viewer is made.
			File.Delete(picture);
			Assert.Equal(1, viewer.pTotalPages);
			Bitmap drawn = DrawPage(viewer.GetPage(0));
			Assert.Equal(new Size(40, 30), drawn.Size);
			// A red pixel at the middle of the 40 by 30 image shows that the image itself was
			// drawn, not only the gray background.
			Assert.Equal(Color.Red.ToArgb(), drawn.GetPixel(20, 15).ToArgb());
		}

		/// <summary>
		/// A PDF of the given number of US Letter pages, each with a blue square.
		/// </summary>
		internal static byte[] MakePdf(int pages)
		{
			StringBuilder sb = new StringBuilder("%PDF-1.4\n");
			// The catalog and page tree take objects 1 and 2, then each page adds a page object
			// and a content stream: 3 pages give objects 1 to 8 and 8 offsets.
			int[] offsets = new int[2 + 2 * pages];
			StringBuilder kids = new StringBuilder();
			for (int i = 0; i < pages; i++)
				kids.Append(3 + 2 * i).Append(" 0 R ");
			// Sets the fill colour to blue and fills a 200 by 200 point rectangle whose lower left
			// corner is at 100,100.
			string content = "0 0 1 rg 100 100 200 200 re f";
			// sb.Length serves as a byte offset because the text stays ASCII, one byte per
			// character.
			offsets[0] = sb.Length;
			sb.Append("1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n");
			offsets[1] = sb.Length;
			sb.Append("2 0 obj<</Type/Pages/Kids[" + kids + "]/Count " + pages + ">>endobj\n");
			for (int i = 0; i < pages; i++)
			{
				offsets[2 + 2 * i] = sb.Length;
				sb.Append((3 + 2 * i) + " 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 612 792]/Contents " + (4 + 2 * i) + " 0 R>>endobj\n");
				offsets[3 + 2 * i] = sb.Length;
				sb.Append((4 + 2 * i) + " 0 obj<</Length " + content.Length + ">>stream\n" + content + "\nendstream endobj\n");
			}
			int xref = sb.Length;
			// The table also counts object 0, the free head entry, so its size is offsets.Length +
			// 1; each entry is a ten-digit offset.
			sb.Append("xref\n0 " + (offsets.Length + 1) + "\n0000000000 65535 f \n");
			foreach (int offset in offsets)
				sb.Append(offset.ToString("D10") + " 00000 n \n");
			sb.Append("trailer<</Size " + (offsets.Length + 1) + "/Root 1 0 R>>\nstartxref\n" + xref + "\n%%EOF\n");
			return Encoding.ASCII.GetBytes(sb.ToString());
		}

		[Fact]
		public void PdfFileGivesItsPages()
		{
			string path = Path.Combine(mDir, "letter.pdf");
			File.WriteAllBytes(path, MakePdf(3));
			DocViewer viewer = DocViewer.Create(path);
			Assert.IsType<PDFDocViewer>(viewer);
			Assert.Equal(3, viewer.pTotalPages);
			DocViewer.Page page = viewer.GetPage(2);
			Assert.Equal(612, page.pWidth);
			Assert.Equal(792, page.pHeight);
			// The square stands 100 points in from the left and 100 up from the bottom.
			Assert.Equal(Color.Blue.ToArgb(), DrawPage(page).GetPixel(200, 792 - 200).ToArgb());
		}

		[Fact]
		public void RgbSurfaceConvertsToYuy2AndBack()
		{
			// Two pixels share their chroma in YUY2, so each colour fills a pair.
			Color[] colours = { Color.Red, Color.Red, Color.FromArgb(0, 200, 40), Color.FromArgb(0, 200, 40),
				Color.Blue, Color.Blue, Color.FromArgb(90, 90, 90), Color.FromArgb(90, 90, 90) };
			// The 4 by 2 surface holds 8 pixels: the first row red, red, green, green and the
			// second blue, blue, grey, grey.
			Microsoft.DirectX.DirectDraw.Surface rgb = ZalraRio.OverlayCaps.CreateRGBOverlay(32, 4, 2);
			Microsoft.DirectX.DirectDraw.Surface yuy2 = ZalraRio.OverlayCaps.CreateYUVOverlay(SurfaceConverter.FourCC_YUY2, 4, 2);
			Assert.Equal(SurfaceConverter.ePixelFormat.RGBA32, SurfaceConverter.GetPixelFormatID(rgb));
			Assert.Equal(SurfaceConverter.ePixelFormat.YUY2, SurfaceConverter.GetPixelFormatID(yuy2));
			Stream pixels = rgb.Lock(0).Data;
			foreach (Color c in colours)
				pixels.Write(new byte[] { c.B, c.G, c.R, 255 }, 0, 4);
			rgb.Unlock();

			SurfaceConverter.CopySurface(rgb, yuy2);

			// YUY2 packs two pixels into four bytes, so 8 pixels take 16.
			byte[] yuv = new byte[16];
			yuy2.Lock(0).Data.Read(yuv, 0, 16);
			yuy2.Unlock();
			for (int i = 0; i < colours.Length; i++)
			{
				// Each pair is laid out Y0, U, Y1, V: for pixel 5 the pair starts at byte 8, its
				// luma is byte 10 and the shared chroma bytes are 9 and 11.
				int pair = (i / 2) * 4;
				int y = yuv[pair + (i % 2) * 2] - 16, u = yuv[pair + 1] - 128, v = yuv[pair + 3] - 128;
				// Luma is offset by 16 and chroma by 128; converted back with the integer BT.601
				// formula, each channel must land within 4 of the colour written.
				Assert.InRange((298 * y + 409 * v + 128) >> 8, colours[i].R - 4, colours[i].R + 4);
				Assert.InRange((298 * y - 100 * u - 208 * v + 128) >> 8, colours[i].G - 4, colours[i].G + 4);
				Assert.InRange((298 * y + 516 * u + 128) >> 8, colours[i].B - 4, colours[i].B + 4);
			}
		}
	}
}
