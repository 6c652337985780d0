// Stand-in for DirectDraw's Device: a display of the primary screen's size at 32 bits a pixel
// (SetDisplayMode changes the format later surfaces take, not the real screen), with one
// stretching, colour-keyed overlay.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectDraw
{
	public class Device : IDisposable
	{
		private SurfaceDescription mDisplayMode;

		public Device()
		{
			RestoreDisplayMode();
		}

		public void SetCooperativeLevel(Control control, CooperativeLevelFlags flags)
		{
		}

		public SurfaceDescription DisplayMode
		{
			get { return mDisplayMode; }
		}

		public void SetDisplayMode(int width, int height, int bitsPerPixel, int refreshRate, bool standardVgaMode)
		{
			SurfaceDescription mode = new SurfaceDescription();
			mode.Width = width;
			mode.Height = height;
			mode.RefreshRate = refreshRate;
			mode.PixelFormatStructure = Surface.RgbFormat(bitsPerPixel);
			mDisplayMode = mode;
		}

		public void RestoreDisplayMode()
		{
			Rectangle screen = Screen.PrimaryScreen.Bounds;
			SetDisplayMode(screen.Width, screen.Height, 32, 60, false);
		}

		public Caps HardwareCaps
		{
			get
			{
				Caps caps = new Caps();
				caps.Overlay = true;
				caps.OverlayStretch = true;
				caps.ColorKeyCapable = true;
				caps.ColorKeyCaps.DestinationOverlayColorSpace = true;
				caps.ColorKeyCaps.DestinationDraw = true;
				caps.MaxVisibleOverlays = 1;
				return caps;
			}
		}

		/// <summary>
		/// The stand-in's surfaces live in main memory and are never lost.
		/// </summary>
		public void RestoreAllSurfaces()
		{
		}

		public void Dispose()
		{
		}
	}
}
