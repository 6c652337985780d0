/*
 * Holds one DirectDraw device, created lazily through pSingle with a normal cooperative level and
 * no owner window, and lets callers read the display's colour depth or switch it between 16 and 32
 * bits while keeping the current resolution and refresh rate.
 */
using Microsoft.DirectX.DirectDraw;


namespace TELVILIO
{
	public class DirectXDeviceMgr
	{
		private static DirectXDeviceMgr mSingle = null;
		public static DirectXDeviceMgr pSingle
		{
			get
			{
				if (mSingle == null)
				{
					mSingle = new DirectXDeviceMgr();
				}
				return mSingle;
			}
		}

		private Microsoft.DirectX.DirectDraw.Device mDevice = new Microsoft.DirectX.DirectDraw.Device();
		public Microsoft.DirectX.DirectDraw.Device pDevice
		{
			get{return mDevice;}
		}

		public DirectXDeviceMgr()
		{
			mDevice.SetCooperativeLevel((System.Windows.Forms.Control)null, CooperativeLevelFlags.Normal);
		}

		public void Dispose()
		{
			mDevice.Dispose();
		}
	
		public int GetScreenDepth()
		{
			// Reads the bits per pixel of the current display mode; any depth other than 16 or 32
			// trips the assert.
			int screenDepth = mDevice.DisplayMode.PixelFormatStructure.RgbBitCount;
			ErrEnum.Assert(screenDepth == 16 || screenDepth == 32);
			return screenDepth;
		}

		public void SetScreenDepth(int depth)
		{
			ErrEnum.Assert(depth == 16 || depth == 32);
			if (mDevice.DisplayMode.PixelFormatStructure.RgbBitCount != depth)
			{
				mDevice.SetDisplayMode(mDevice.DisplayMode.Width, mDevice.DisplayMode.Height, depth, mDevice.DisplayMode.RefreshRate, false);
			}
		}

	}
}
