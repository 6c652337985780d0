/*
 * Checks whether the DirectDraw device can show hardware overlays, and creates overlay surfaces by
 * falling back through formats until one succeeds. The constructor reads the hardware caps into
 * pCapable and pColorKey. OverlayIsSupported combines that check with creating, then disposing, a
 * real 256 by 256 test overlay.
 */
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectDraw;

using TELVILIO;

namespace ZalraRio
{
	public class OverlayCaps
	{
		public OverlayCaps()
		{
			Device device = DirectXDeviceMgr.pSingle.pDevice;

			pCapable = true;

			// Each line can only keep or clear the flag, so pCapable ends true only when all four
			// caps are present.
			pCapable = pCapable && !device.HardwareCaps.NoHardware;
			pCapable = pCapable && device.HardwareCaps.Overlay;
			pCapable = pCapable && device.HardwareCaps.OverlayStretch;
			pCapable = pCapable && device.HardwareCaps.ColorKeyCapable;

			// Either destination color key capability is enough for pColorKey, which does not
			// affect pCapable.
			pColorKey = (	device.HardwareCaps.ColorKeyCaps.DestinationOverlayColorSpace ||
				device.HardwareCaps.ColorKeyCaps.DestinationDraw ); 
		}

		public string GetOverlayFailureReason()
		{
			// Every missing cap is appended, including the two color key caps that only feed
			// pColorKey, so the text can list more causes than those that cleared pCapable.
			string message = "Overlay failure: ";
			Device device = DirectXDeviceMgr.pSingle.pDevice;

			if( device.HardwareCaps.NoHardware )
				message += "No Hardware, ";
			if( device.HardwareCaps.Overlay == false )
				message += "No Overlay, ";
			if( device.HardwareCaps.OverlayStretch == false )
				message += "No Overlay Stretch, ";
			if( device.HardwareCaps.ColorKeyCapable == false )
				message += "Not Color Key Capable, ";
			if( device.HardwareCaps.ColorKeyCaps.DestinationOverlayColorSpace == false )
				message += "No Dest Color Space, ";
			if( device.HardwareCaps.ColorKeyCaps.DestinationDraw == false )
				message += "No Dest Draw";
			return message;
		}

		public static Surface CreateBestFitOverlay( int width, int height )
		{
			Surface surface;
			int screenDepth = DirectXDeviceMgr.pSingle.GetScreenDepth();
			// Only 16- and 32-bit screens are tried; any other depth, or a zero width or height,
			// returns null.
			switch( screenDepth )
			{
				case 16:
				case 32:
				{
					if( width == 0 || height == 0 ) return null;

					int rgbDepth = screenDepth;
					surface = CreateRGBOverlay( rgbDepth, width, height );
					if( surface == null )
					{
						// The second try uses the other depth (32 becomes 16, 16 becomes 32),
						// followed by the YUY2 and then the UYVY packed YUV formats.
						rgbDepth = (screenDepth == 32) ? 16 : 32;
						surface = CreateRGBOverlay( rgbDepth, width, height );
					}
					if( surface == null )
					{
						surface = CreateYUVOverlay( SurfaceConverter.FourCC_YUY2, width, height );
					}
					if( surface == null )
					{
						surface = CreateYUVOverlay( SurfaceConverter.FourCC_UYVY, width, height );
					}
					return surface;
				}
			}
			return null;
		}
		public static Surface CreateRGBOverlay( int bitDepth, int width, int height )
		{
			ErrEnum.Assert( bitDepth == 16 || bitDepth == 32 );
			Surface surface = null;
			SurfaceDescription desc = new SurfaceDescription();
			desc.SurfaceCaps.Overlay = true;
			desc.SurfaceCaps.VideoMemory = true;
			desc.SurfaceCaps.LocalVideoMemory = true;
			desc.Width = width;
			desc.Height = height;
			try
			{
				// Any exception from surface creation leaves surface null, which is how callers
				// detect an unsupported format.
				surface = new Surface( desc, DirectXDeviceMgr.pSingle.pDevice );
			}
			catch
			{
			}
			return surface;
		}

		public static Surface CreateYUVOverlay( int fourCC, int width, int height )
		{
			Surface surface = null;
			SurfaceDescription desc = new SurfaceDescription();
			desc.SurfaceCaps.Overlay = true;
			desc.SurfaceCaps.VideoMemory = true;
			desc.SurfaceCaps.LocalVideoMemory = true;
			desc.Width = width;
			desc.Height = height;
			PixelFormat pixelFormat = new PixelFormat();
			pixelFormat.Rgb = false;
			pixelFormat.Yuv = true;
			pixelFormat.FourCC = fourCC;
			pixelFormat.FourCcIsValid = true;
			// Both FourCC formats tried here use 16 bits per pixel.
			pixelFormat.YuvBitCount = 16;
			desc.PixelFormatStructure = pixelFormat;
			try
			{
				surface = new Surface( desc, DirectXDeviceMgr.pSingle.pDevice );
			}
			catch
			{
			}
			return surface;
		}
		public static bool OverlayIsSupported()
		{
			bool result = false;

			OverlayCaps overlayCaps = new OverlayCaps();
			if( overlayCaps.pCapable )
			{
				result = CreateTestOverlay( 256 );
			}

			return result;
		}
		public static bool CreateTestOverlay( int dimensions )
		{
			Surface overlaySurface = CreateBestFitOverlay( dimensions, dimensions );
			bool result = overlaySurface != null;
			// The test surface is only a probe and is disposed at once.
			if( result ) overlaySurface.Dispose();
			return result;
		}
		public bool pCapable;
		public bool pColorKey;
	}
}
