// Stand-in for DirectDraw's Surface: a bitmap in main memory, in the format asked for (RGB of
// 16 or 32 bits, or YUY2 / UYVY) or else the display's. The primary surface stands for the
// screen: an overlay shown on it is drawn there and into the window under that place on the
// screen (the whole target rectangle; the destination colour key, the window's background colour,
// is taken as matched everywhere).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.DirectX;

namespace Microsoft.DirectX.DirectDraw
{
	public class Surface : IDisposable
	{
		private static readonly int FourCC_YUY2 = 'Y' | ('U' << 8) | ('Y' << 16) | ('2' << 24);
		private static readonly int FourCC_UYVY = 'U' | ('Y' << 8) | ('V' << 16) | ('Y' << 24);

		private SurfaceDescription mDescription = new SurfaceDescription();
		private byte[] mBuffer;
		private GCHandle mPin;
		private bool mPrimary;
		private bool mDisposed;
		private Graphics mDcGraphics;
		private Bitmap mDcBitmap;

		public Surface(SurfaceDescription description, Device device)
		{
			mPrimary = description.SurfaceCaps.PrimarySurface;
			PixelFormat format = description.PixelFormatStructure;
			if (format == null || mPrimary)
			{
				format = device.DisplayMode.PixelFormatStructure;
			}
			int width = mPrimary ? device.DisplayMode.Width : description.Width;
			int height = mPrimary ? device.DisplayMode.Height : description.Height;
			if (width <= 0 || height <= 0)
			{
				throw new DirectXException("A surface needs a width and a height.");
			}
			if (format.Rgb ? (format.RgbBitCount != 16 && format.RgbBitCount != 32)
				: !(format.Yuv && (format.FourCC == FourCC_YUY2 || format.FourCC == FourCC_UYVY)))
			{
				throw new DirectXException("The pixel format is not supported.");
			}
			SurfaceCaps caps = mDescription.SurfaceCaps;
			caps.PrimarySurface = mPrimary;
			caps.Overlay = description.SurfaceCaps.Overlay;
			caps.SystemMemory = description.SurfaceCaps.SystemMemory;
			caps.VideoMemory = description.SurfaceCaps.VideoMemory;
			caps.LocalVideoMemory = description.SurfaceCaps.LocalVideoMemory;
			mDescription.Width = width;
			mDescription.Height = height;
			mDescription.Pitch = (width * BytesPerPixel(format) + 3) & ~3;
			mDescription.PixelFormatStructure = format;
			mBuffer = new byte[mDescription.Pitch * height];
			mPin = GCHandle.Alloc(mBuffer, GCHandleType.Pinned);
		}

		internal static PixelFormat RgbFormat(int bitsPerPixel)
		{
			PixelFormat format = new PixelFormat();
			format.Rgb = true;
			format.RgbBitCount = bitsPerPixel;
			if (bitsPerPixel == 16)
			{
				format.RBitMask = 0xF800;
				format.GBitMask = 0x07E0;
				format.BBitMask = 0x001F;
			}
			else
			{
				format.RBitMask = 0xFF0000;
				format.GBitMask = 0x00FF00;
				format.BBitMask = 0x0000FF;
			}
			return format;
		}

		private static int BytesPerPixel(PixelFormat format)
		{
			return format.Rgb ? format.RgbBitCount / 8 : 2;
		}

		public SurfaceDescription SurfaceDescription
		{
			get { return mDescription; }
		}

		public PixelFormat PixelFormat
		{
			get { return mDescription.PixelFormatStructure; }
		}

		public bool Disposed
		{
			get { return mDisposed; }
		}

		private bool Is32
		{
			get { return PixelFormat.Rgb && PixelFormat.RgbBitCount == 32; }
		}

		public LockedData Lock(LockFlags flags)
		{
			LockedData data = new LockedData();
			data.Data = new MemoryStream(mBuffer, true);
			data.Width = mDescription.Width;
			data.Height = mDescription.Height;
			data.Pitch = mDescription.Pitch;
			return data;
		}

		/// <summary>
		/// A lock hands out the surface's own memory, so there is nothing to write back.
		/// </summary>
		public void Unlock()
		{
		}

		/// <summary>
		/// The stand-in's surfaces are never lost.
		/// </summary>
		public void Restore()
		{
		}

		/// <summary>
		/// A device context on an RGB surface for GDI; ReleaseDc ends it.
		/// </summary>
		public IntPtr GetDc()
		{
			if (!PixelFormat.Rgb)
			{
				throw new DirectXException("A YUV surface has no device context.");
			}
			mDcBitmap = ToBitmap();
			mDcGraphics = Graphics.FromImage(mDcBitmap);
			return mDcGraphics.GetHdc();
		}

		public void ReleaseDc(IntPtr hdc)
		{
			mDcGraphics.ReleaseHdc(hdc);
			mDcGraphics.Dispose();
			if (!Is32)
			{
				FromBitmap(mDcBitmap);
			}
			mDcBitmap.Dispose();
			mDcGraphics = null;
			mDcBitmap = null;
		}

		/// <summary>
		/// Copies the source over this whole surface; 32-bit surfaces stretch, others take the
		/// part that fits and must have the same format.
		/// </summary>
		public void Draw(Surface sourceSurface, DrawFlags flags)
		{
			if (Is32 && sourceSurface.Is32)
			{
				using (Bitmap source = sourceSurface.ToBitmap())
				using (Bitmap target = ToBitmap())
				using (Graphics g = Graphics.FromImage(target))
				{
					g.CompositingMode = CompositingMode.SourceCopy;
					g.InterpolationMode = InterpolationMode.NearestNeighbor;
					g.DrawImage(source, new Rectangle(0, 0, target.Width, target.Height));
				}
				return;
			}
			if (PixelFormat.Rgb != sourceSurface.PixelFormat.Rgb || PixelFormat.RgbBitCount != sourceSurface.PixelFormat.RgbBitCount
				|| PixelFormat.FourCC != sourceSurface.PixelFormat.FourCC)
			{
				throw new DirectXException("The surfaces differ in format.");
			}
			int rowBytes = Math.Min(mDescription.Pitch, sourceSurface.mDescription.Pitch);
			int rows = Math.Min(mDescription.Height, sourceSurface.mDescription.Height);
			for (int y = 0; y < rows; y++)
			{
				Buffer.BlockCopy(sourceSurface.mBuffer, y * sourceSurface.mDescription.Pitch, mBuffer, y * mDescription.Pitch, rowBytes);
			}
		}

		public void UpdateOverlay(Surface destination, OverlayFlags flags)
		{
			UpdateOverlay(Rectangle.Empty, destination, Rectangle.Empty, flags, null);
		}

		public void UpdateOverlay(Rectangle sourceRectangle, Surface destination, Rectangle destinationRectangle, OverlayFlags flags)
		{
			UpdateOverlay(sourceRectangle, destination, destinationRectangle, flags, null);
		}

		/// <summary>
		/// Show draws the source rectangle of the overlay, stretched, over the destination
		/// rectangle of the primary surface and of the window there. Hide leaves the window to
		/// paint itself.
		/// </summary>
		public void UpdateOverlay(Rectangle sourceRectangle, Surface destination, Rectangle destinationRectangle, OverlayFlags flags, OverlayEffects effects)
		{
			if ((flags & OverlayFlags.Show) == 0 || destinationRectangle.Width <= 0 || destinationRectangle.Height <= 0)
			{
				return;
			}
			using (Bitmap overlay = ToBitmap())
			using (Bitmap screen = destination.ToBitmap())
			{
				using (Graphics g = Graphics.FromImage(screen))
				{
					g.DrawImage(overlay, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
				}
				if (!destination.FromBitmapIfNeeded(screen) && destination.mPrimary)
				{
					Control window = WindowAt(new Point(destinationRectangle.X + destinationRectangle.Width / 2, destinationRectangle.Y + destinationRectangle.Height / 2));
					if (window != null)
					{
						using (Graphics g = window.CreateGraphics())
						{
							g.DrawImage(screen, window.RectangleToClient(destinationRectangle), destinationRectangle, GraphicsUnit.Pixel);
						}
					}
				}
			}
		}

		/// <summary>
		/// The innermost visible control of the last open form that holds the point on the screen.
		/// </summary>
		private static Control WindowAt(Point point)
		{
			Control found = null;
			foreach (Form form in Application.OpenForms)
			{
				if (form.Visible && form.RectangleToScreen(form.ClientRectangle).Contains(point))
				{
					found = form;
				}
			}
			while (found != null)
			{
				Control child = found.GetChildAtPoint(found.PointToClient(point), GetChildAtPointSkip.Invisible);
				if (child == null)
				{
					break;
				}
				found = child;
			}
			return found;
		}

		/// <summary>
		/// A 32-bit surface as a bitmap over its own memory; any other as a 32-bit copy.
		/// </summary>
		private Bitmap ToBitmap()
		{
			int width = mDescription.Width;
			int height = mDescription.Height;
			int pitch = mDescription.Pitch;
			if (Is32)
			{
				return new Bitmap(width, height, pitch, System.Drawing.Imaging.PixelFormat.Format32bppRgb, mPin.AddrOfPinnedObject());
			}
			byte[] bgrx = new byte[width * height * 4];
			PixelFormat f = PixelFormat;
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int i = y * pitch + x * 2;
					int o = (y * width + x) * 4;
					int r, g, b;
					if (f.Rgb)
					{
						int v = mBuffer[i] | (mBuffer[i + 1] << 8);
						r = Expand(v, f.RBitMask);
						g = Expand(v, f.GBitMask);
						b = Expand(v, f.BBitMask);
					}
					else
					{
						// A pair of pixels shares its chroma: Y0 U Y1 V (YUY2) or U Y0 V Y1 (UYVY).
						int pair = y * pitch + (x & ~1) * 2;
						bool yuy2 = f.FourCC == FourCC_YUY2;
						int luma = mBuffer[pair + (yuy2 ? 0 : 1) + (x & 1) * 2] - 16;
						int u = mBuffer[pair + (yuy2 ? 1 : 0)] - 128;
						int v = mBuffer[pair + (yuy2 ? 3 : 2)] - 128;
						r = Clip((298 * luma + 409 * v + 128) >> 8);
						g = Clip((298 * luma - 100 * u - 208 * v + 128) >> 8);
						b = Clip((298 * luma + 516 * u + 128) >> 8);
					}
					bgrx[o] = (byte)b;
					bgrx[o + 1] = (byte)g;
					bgrx[o + 2] = (byte)r;
					bgrx[o + 3] = 255;
				}
			}
			Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			for (int y = 0; y < height; y++)
			{
				Marshal.Copy(bgrx, y * width * 4, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), width * 4);
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}

		/// <summary>
		/// Writes a 32-bit copy made by ToBitmap back into a 16-bit RGB surface. False for a
		/// 32-bit surface, whose bitmap is its memory.
		/// </summary>
		private bool FromBitmapIfNeeded(Bitmap bitmap)
		{
			if (Is32)
			{
				return false;
			}
			FromBitmap(bitmap);
			return true;
		}

		private void FromBitmap(Bitmap bitmap)
		{
			PixelFormat f = PixelFormat;
			if (!f.Rgb)
			{
				return;
			}
			for (int y = 0; y < mDescription.Height; y++)
			{
				for (int x = 0; x < mDescription.Width; x++)
				{
					Color c = bitmap.GetPixel(x, y);
					int v = Pack(c.R, f.RBitMask) | Pack(c.G, f.GBitMask) | Pack(c.B, f.BBitMask);
					int i = y * mDescription.Pitch + x * 2;
					mBuffer[i] = (byte)v;
					mBuffer[i + 1] = (byte)(v >> 8);
				}
			}
		}

		private static int Shift(int mask)
		{
			int shift = 0;
			while (((mask >> shift) & 1) == 0)
			{
				shift++;
			}
			return shift;
		}

		private static int Expand(int value, int mask)
		{
			int shift = Shift(mask);
			return ((value & mask) >> shift) * 255 / (mask >> shift);
		}

		private static int Pack(int channel, int mask)
		{
			int shift = Shift(mask);
			int max = mask >> shift;
			return ((channel * max + 127) / 255) << shift;
		}

		private static int Clip(int value)
		{
			return value < 0 ? 0 : (value > 255 ? 255 : value);
		}

		public void Dispose()
		{
			if (!mDisposed)
			{
				mDisposed = true;
				mPin.Free();
			}
		}
	}
}
