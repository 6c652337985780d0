/*
 * Copies DirectDraw surfaces while converting between pixel formats: 16-bit R5G6B5 and R5G5B5A1,
 * 32-bit RGB, and packed YUY2 or UYVY. CopySurface identifies both formats with GetPixelFormatID.
 * When they match it draws directly; otherwise it sends the work to one of three converters. Each
 * converter locks both surfaces, streams pixels row by row through each lock's Data stream, skips
 * the pitch padding from GetPitchPad after every row, and unlocks. PackRGB holds the per-format
 * masks and shifts that widen 16-bit pixels to 8 bits per channel and narrow them back.
 * Conversions are asserted to start from an RGB source.
 */
using System;
using Microsoft.DirectX.DirectDraw;

namespace TELVILIO
{
	public class SurfaceConverter
	{
		/// <summary>
		/// Copies an RGB or YUV surface to another RGB or YUV surface of any format.
		/// If the destination surface is RGB, it should have the same format 
		/// (be from the same device) as the source.
		/// If the destination surface is YUV, its format may be different.
		/// The destination surface format defaults to the source surface format.
		/// </summary>
		public static void CopySurface(Surface src, Surface dest)
		{
			ePixelFormat srcFormat = GetPixelFormatID(src);
			ErrEnum.Assert(srcFormat != ePixelFormat.UNKNOWN);
			ePixelFormat destFormat = GetPixelFormatID(dest);
			if (destFormat == ePixelFormat.UNKNOWN) // if dest format is unknown, replace it with the source format
			{ 
				destFormat = srcFormat;
			}	
			// Matching formats need no per-pixel work, so the whole surface is drawn with flags 0.
			if (srcFormat == destFormat)
			{
				// do direct copy because there are no conversions needed
				dest.Draw(src, 0);
			}
			else
			{
				// formats are different, so do conversions
				ErrEnum.Assert(IsRGB(srcFormat));
				// The source is RGB here. A 32-bit source takes the byte-reading path; either
				// 16-bit source takes the mask-and-shift path.
				if (IsYUV(destFormat))
				{
					if (srcFormat == ePixelFormat.RGBA32)
					{
						CopySurfaceRGB32ToYUV(src, dest, destFormat);
					}
					else
					{
						CopySurfaceRGB16ToYUV(src, dest, srcFormat, destFormat);
					}
				}
				else // dest is RGB
				{
					// An RGB destination that differs from the source means one side is 16-bit: 32
					// to 16, 16 to 32, or between the two 16-bit layouts.
					CopySurfaceRGBToRGB(src, dest, srcFormat, destFormat);
				}
			}
		}

		/// <summary>
		/// Converts through an intermediate 0x00RRGGBB value: p unpacks the source format and q
		/// packs into the destination format. Both surfaces are walked using the source lock's
		/// width and height.
		/// </summary>
		private static void CopySurfaceRGBToRGB(Surface src, Surface dest, ePixelFormat srcFormat, ePixelFormat destFormat)
		{
			// Create src and dest pixel packers
			PackRGB p = new PackRGB();
			p.Init(srcFormat);
			PackRGB q = new PackRGB();
			q.Init(destFormat);

			// Lock both surfaces
			int srcPad = GetPitchPad(src);
			int destPad = GetPitchPad(dest);

			LockedData srcLock = src.Lock(0);
			LockedData destLock = dest.Lock(0);

			// Create the src and dest conversion loops
			int destHeight = srcLock.Height;
			int destWidth = srcLock.Width;

			byte[] srcBytes = new byte[4];
			byte[] destBytes = new byte[4];
			if (srcFormat == ePixelFormat.RGBA32)
			{
				for (int y = 0; y < destHeight; y++)
				{
					for (int x = 0; x < destWidth; x++)
					{
						srcLock.Data.Read(srcBytes,0,4);
						// Bytes are read little-endian as blue, green, red, with the fourth byte
						// ignored, giving 0x00RRGGBB.
						int src32 = (srcBytes[2]<<16) + (srcBytes[1]<<8) + srcBytes[0];
						// Same expression as PackRGB.Pack, using the destination masks; e.g. white
						// 0x00FFFFFF packs to 0xFFFF for R5G6B5.
						int pix32 = ((src32 >> q.pPackRedShiftRight & q.pRedMask) +
							(src32 >> q.pPackGreenShiftRight & q.pGreenMask) +
							(src32 >> q.pPackBlueShiftRight  & q.pBlueMask));
						destBytes[0] = (byte) (pix32 & 0xff);
						destBytes[1] = (byte) ((pix32 >> 8) & 0xff);
						// Only two bytes are written because, with a 32-bit source, the
						// destination can only be one of the two 16-bit formats.
						destLock.Data.Write(destBytes,0,2);
					}
					// Skipping each lock's padding moves both streams to the start of the next
					// row, since pitch can exceed width times bytes per pixel.
					srcLock.Data.Seek(srcPad,System.IO.SeekOrigin.Current);
					destLock.Data.Seek(destPad,System.IO.SeekOrigin.Current);
				}
			}
			else
			{
				for (int y = 0; y < destHeight; y++)
				{
					for (int x = 0; x < destWidth; x++)
					{
						srcLock.Data.Read(srcBytes,0,2);
						int pix16 = (srcBytes[1]<<8) + srcBytes[0];
						// The unpack shifts move each channel to the top of an 8-bit range and
						// then place them in the red, green and blue bytes of a single value.
						int pix32 = ((((pix16&p.pRedMask) >> p.pUnpackRedShiftRight) << 16) +
							(((pix16&p.pGreenMask) >> p.pUnpackGreenShiftRight) << 8) +
							((pix16&p.pBlueMask) << p.pUnpackBlueShiftLeft));

						// With an RGBA32 destination the shifts are 0 and the masks pick whole
						// bytes, so dest16 equals pix32. For R5G6B5 white 0xFFFF into R5G5B5A1,
						// unpacking gives 0xF8FCF8 and packing gives 0x7C00 + 0x3E0 + 0x1F =
						// 0x7FFF.
						int dest16 = ((pix32 >> q.pPackRedShiftRight & q.pRedMask) +
							(pix32 >> q.pPackGreenShiftRight & q.pGreenMask) +
							(pix32 >> q.pPackBlueShiftRight  & q.pBlueMask));

						destBytes[0] = (byte) (dest16 & 0xff);
						destBytes[1] = (byte) ((dest16 >> 8) & 0xff);
						destBytes[2] = (byte) ((dest16 >> 16) & 0xff);
						destBytes[3] = (byte) ((dest16 >> 24) & 0xff);
						// Writes pByteSize bytes of the little-endian value: 2 for a 16-bit
						// destination, or 4 (top byte zero) for RGBA32.
						destLock.Data.Write(destBytes,0,q.pByteSize);
					}
					srcLock.Data.Seek(srcPad,System.IO.SeekOrigin.Current);
					destLock.Data.Seek(destPad,System.IO.SeekOrigin.Current);
				}
			}
		
			// Unlock both surfaces
			src.Unlock();
			dest.Unlock();
		}

		/// <summary>
		/// Works two pixels at a time: 4 source bytes (two 16-bit pixels) produce one 4-byte
		/// macropixel, which is why the loop runs over half the width.
		/// </summary>
		private static void CopySurfaceRGB16ToYUV(Surface src, Surface dest, ePixelFormat srcFormat, ePixelFormat destFormat)
		{
			// Create RGB to YUV pixel packers
			PackRGB medc = new PackRGB();
			medc.Init(srcFormat);

			// Lock src and dest surfaces
			int srcPad = GetPitchPad(src);
			int destPad = GetPitchPad(dest);

			LockedData medSrcLock = src.Lock(0);
			LockedData medDestLock = dest.Lock(0);
    
			// Create the YUV conversion loop
			int destHeight = medSrcLock.Height;
			int destWidth = medSrcLock.Width >> 1;

			if (destFormat == ePixelFormat.YUY2)
			{
				byte[] the16bytes = new byte[4];
				byte[] the16bytes2 = new byte[4];
				for (int y = 0; y < destHeight; y++)
				{
					for (int x = 0; x < destWidth; x++)
					{
						medSrcLock.Data.Read(the16bytes, 0, 4);
						int src16_1 = the16bytes[0] + (the16bytes[1] << 8);
						int src16_2 = the16bytes[2] + (the16bytes[3] << 8);

						// Channels are widened to 8-bit positions with the same shifts as
						// PackRGB.Unpack, so for R5G6B5 red tops out at 0xF8 and green at 0xFC.
						int r = (src16_1 & medc.pRedMask) >> medc.pUnpackRedShiftRight;
						int g = (src16_1 & medc.pGreenMask) >> medc.pUnpackGreenShiftRight;
						int b = (src16_1 & medc.pBlueMask) << medc.pUnpackBlueShiftLeft;
						// Fixed-point Y and U: the weighted sum plus 128 is shifted right by 8,
						// then offset by 16 for Y or 128 for chroma. Black gives Y 16 and U 128;
						// 255 in every channel gives Y ((220 × 255 + 128) >> 8) + 16 = 235.
						the16bytes2[0] = (byte) ((( 66 * r + 129 * g +  25 * b + 128) >> 8) + 16);
						// Negative sums are shifted arithmetically before the offset. E.g. r =
						// 255, g = b = 0 gives (-9690 + 128) >> 8 = -38, and -38 + 128 = 90.
						the16bytes2[1] = (byte) ((( -38 * r -  74 * g + 112 * b + 128) >> 8) + 128);

						r = (src16_2 & medc.pRedMask) >> medc.pUnpackRedShiftRight;
						g = (src16_2 & medc.pGreenMask) >> medc.pUnpackGreenShiftRight;
						b = (src16_2 & medc.pBlueMask) << medc.pUnpackBlueShiftLeft;
						the16bytes2[2] = (byte) ((( 66 * r + 129 * g +  25 * b + 128) >> 8) + 16);
						// YUY2 byte order is Y0 U Y1 V; U comes from the first pixel and V from
						// the second.
						the16bytes2[3] = (byte) ((( 112 * r -  94 * g -  18 * b + 128) >> 8) + 128);

						medDestLock.Data.Write(the16bytes2, 0, 4);
					}
					medSrcLock.Data.Seek(srcPad, System.IO.SeekOrigin.Current);
					medDestLock.Data.Seek(destPad, System.IO.SeekOrigin.Current);
				}
			}
			else if (destFormat == ePixelFormat.UYVY)
			{
				byte[] the16bytes = new byte[4];
				byte[] the16bytes2 = new byte[4];
				for (int y = 0; y < destHeight; y++)
				{
					for (int x = 0; x < destWidth; x++)
					{
						medSrcLock.Data.Read(the16bytes, 0, 4);
						int src16_1 = the16bytes[0] + (the16bytes[1] << 8);
						int src16_2 = the16bytes[2] + (the16bytes[3] << 8);

						int r = (src16_1 & medc.pRedMask) >> medc.pUnpackRedShiftRight;
						int g = (src16_1 & medc.pGreenMask) >> medc.pUnpackGreenShiftRight;
						int b = (src16_1 & medc.pBlueMask) << medc.pUnpackBlueShiftLeft;
						// UYVY byte order is U Y0 V Y1; both U and V come from the first pixel,
						// and only Y1 from the second.
						the16bytes2[0] = (byte) ((( -38*r -  74*g + 112*b + 128) >> 8) + 128);
						the16bytes2[1] = (byte) ((( 66*r + 129*g +  25*b + 128) >> 8) + 16);
						the16bytes2[2] = (byte) ((( 112*r -  94*g -  18*b + 128) >> 8) + 128);

						r = (src16_2 & medc.pRedMask) >> medc.pUnpackRedShiftRight;
						g = (src16_2 & medc.pGreenMask) >> medc.pUnpackGreenShiftRight;
						b = (src16_2 & medc.pBlueMask) << medc.pUnpackBlueShiftLeft;
						the16bytes2[3] = (byte) ((( 66*r + 129*g +  25*b + 128) >> 8) + 16);

						medDestLock.Data.Write(the16bytes2, 0, 4);
					}
					medSrcLock.Data.Seek(srcPad, System.IO.SeekOrigin.Current);
					medDestLock.Data.Seek(destPad, System.IO.SeekOrigin.Current);
				}
			}
			else
			{
				// unknown dest format
				ErrEnum.Assert(false); // unknown dest format
			}

			// Unlock both surfaces
			src.Unlock();
			dest.Unlock();
		}

		/// <summary>
		/// Follows the 16-bit converter but reads two 32-bit pixels (8 bytes) per 4-byte
		/// macropixel. Blue, green and red are taken directly from bytes 0 to 2 and 4 to 6.
		/// </summary>
		private static void CopySurfaceRGB32ToYUV(Surface src, Surface dest, ePixelFormat destFormat)
		{
			// Lock src and dest surfaces
			int srcPad = GetPitchPad(src);
			int destPad = GetPitchPad(dest);

			LockedData medSrcLock = src.Lock(0);
			LockedData medDestLock = dest.Lock(0);
    
			// Create the YUV conversion loop
			int destHeight = medSrcLock.Height;
			int destWidth = medSrcLock.Width >> 1;

			if (destFormat == ePixelFormat.YUY2)
			{
				byte[] src32 = new byte[8];
				byte[] dest16 = new byte[4];
				for (int y = 0; y < destHeight; y++)
				{
					for (int x = 0; x < destWidth; x++)
					{
						medSrcLock.Data.Read(src32, 0, 8);

						dest16[0] = (byte) ((( 66*src32[2] + 129*src32[1] +  25*src32[0] + 128) >> 8) + 16);
						dest16[1] = (byte) ((( -38*src32[2] -  74*src32[1] + 112*src32[0] + 128) >> 8) + 128);
						dest16[2] = (byte) ((( 66*src32[6] + 129*src32[5] +  25*src32[4] + 128) >> 8) + 16);
						// As in the 16-bit path, YUY2 takes U from the first pixel and V from the
						// second, while the UYVY branch below takes both from the first.
						dest16[3] = (byte) ((( 112*src32[6] -  94*src32[5] -  18*src32[4] + 128) >> 8) + 128);

						medDestLock.Data.Write(dest16, 0, 4);
					}
					medSrcLock.Data.Seek(srcPad, System.IO.SeekOrigin.Current);
					medDestLock.Data.Seek(destPad,System.IO.SeekOrigin.Current);
				}
			}
			else if (destFormat == ePixelFormat.UYVY)
			{
                byte[] src32 = new byte[8];
                byte[] dest16 = new byte[4];
                for(int y=0; y < destHeight; y++)
				{
                    for(int x=0; x < destWidth; x++)
					{
                        medSrcLock.Data.Read(src32,0,8);
                        dest16[0] = (byte) ((( -38*src32[2] -  74*src32[1] + 112*src32[0] + 128) >> 8) + 128);
                        dest16[1] = (byte) ((( 66*src32[2]  + 129*src32[1] +  25*src32[0] + 128) >> 8) + 16);
                        dest16[2] = (byte) ((( 112*src32[2] -  94*src32[1] -  18*src32[0] + 128) >> 8) + 128);
                        dest16[3] = (byte) ((( 66*src32[6] + 129*src32[5] +  25*src32[4] + 128) >> 8) + 16);
                        medDestLock.Data.Write(dest16,0,4);
					}
                    medSrcLock.Data.Seek(srcPad,System.IO.SeekOrigin.Current);
                    medDestLock.Data.Seek(destPad,System.IO.SeekOrigin.Current);
				}
			}
			else
			{
				// unknown dest format
				ErrEnum.Assert(false); // unknown dest format
			}

			// Unlock both surfaces
			src.Unlock();
			dest.Unlock();
		}

		/// <summary>
		/// Per-format masks and shifts for moving between a 16-bit layout and an 8-bit-per-channel
		/// 0x00RRGGBB value.
		/// </summary>
		public struct PackRGB
		{
			public ePixelFormat pFormat;

			public int pByteSize; // = 4, 2, 2, 2

			// e.g. 32->16
			public int pPackRedShiftRight;
			public int pPackGreenShiftRight;
			public int pPackBlueShiftRight;

			// e.g. 16->32
			public int pUnpackRedShiftRight;
			public int pUnpackGreenShiftRight;
			public int pUnpackBlueShiftLeft;

			// masks for 16 bit pixel formats
			public int pRedMask;
			public int pGreenMask;
			public int pBlueMask;

			/// <summary>
			/// Shifts and masks depend on the format; the pack shifts start from shared defaults
			/// that each case may replace.
			/// </summary>
			public void Init(ePixelFormat packFormat)
			{
				pFormat = packFormat;

				// Shared default pack shifts; each case below may replace them.
				pPackRedShiftRight     = 16;
				pPackGreenShiftRight   = 8;
				pPackBlueShiftRight    = 0;

				switch (packFormat)
				{
					// The pack shifts turn 0x00FFFFFF into 0xF800 + 0x07E0 + 0x001F = 0xFFFF. The
					// unpack shifts turn 0xFFFF into channel values 0xF8, 0xFC and 0xF8.
					case ePixelFormat.R5G6B5:
						pPackRedShiftRight     = 8;
						pPackGreenShiftRight   = 5;
						pPackBlueShiftRight    = 3;

						pUnpackRedShiftRight   = 8;
						pUnpackGreenShiftRight = 3;
						pUnpackBlueShiftLeft   = 3;
						pRedMask			= 0xF800;
						pGreenMask			= 0x07E0;
						pBlueMask			= 0x001F;
						pByteSize			= 2;
						break;
					// 0x00FFFFFF packs to 0x7C00 + 0x03E0 + 0x001F = 0x7FFF, and every channel
					// unpacks to at most 0xF8.
					case ePixelFormat.R5G5B5A1:
						pPackRedShiftRight     = 9;
						pPackGreenShiftRight   = 6;
						pPackBlueShiftRight    = 3;

						pUnpackRedShiftRight   = 7;
						pUnpackGreenShiftRight = 2;
						pUnpackBlueShiftLeft   = 3;
						pRedMask			= 0x7c00;
						pGreenMask			= 0x03E0;
						pBlueMask			= 0x001F;
						pByteSize			= 2;
						break;
					case ePixelFormat.RGBA32:
						pPackRedShiftRight     = 0;
						pPackGreenShiftRight   = 0;
						pPackBlueShiftRight    = 0;
						pUnpackRedShiftRight   = 0;
						pUnpackGreenShiftRight = 0;
						pUnpackBlueShiftLeft   = 0;
						pRedMask			= 0x00FF0000;
						pGreenMask			= 0x0000FF00;
						pBlueMask			= 0x000000FF;
						pByteSize			= 4;
						break;
					// An unknown format keeps the default pack shifts and leaves masks and unpack
					// shifts unset before the assertion.
					default:
						ErrEnum.Assert(false); // pack format is unknown
						break;
				}
			}

			public int Pack(int rgba)
			{
				return ((rgba >> pPackRedShiftRight & pRedMask) +
					(rgba >> pPackGreenShiftRight & pGreenMask) +
					(rgba >> pPackBlueShiftRight  & pBlueMask));
			}

			public int Unpack(int rgba)
			{
				return (((rgba&pRedMask) >> pUnpackRedShiftRight) +
					((rgba&pGreenMask) >> pUnpackGreenShiftRight) +
					((rgba&pBlueMask) << pUnpackBlueShiftLeft));
			}
		}

		/// <summary>
		/// Returns the unused bytes at the end of each row: pitch minus width × bytes per pixel.
		/// E.g. 640 pixels of 16 bits use 1280 bytes, so a pitch of 1536 gives a pad of 256.
		/// </summary>
		public static int GetPitchPad(Surface surface)
		{
			int bits = 0;
			if (surface.PixelFormat.Rgb)
			{
				bits = surface.PixelFormat.RgbBitCount;
			}
			else if (surface.PixelFormat.Yuv)
			{
				bits = surface.PixelFormat.YuvBitCount;
			}
			else
			{
				// A surface that is neither RGB nor YUV is asserted and leaves bits at 0, which
				// makes the pad the whole pitch.
				ErrEnum.Assert(false);
			}
			int actual = (bits >> 3) * surface.SurfaceDescription.Width;
			return surface.SurfaceDescription.Pitch - actual;
		}

		//These constants define the Four Character Codes to be used in the YUV to RGB conversion
		public static readonly int FourCC_YUY2 = MakeFourCC('Y','U','Y','2'); // = (UInt32) (((byte)(ch0) | ((UInt32)(ch1))<<8) |  ((UInt32)(ch2))<<16) |  ((UInt32)(ch3))<<24
		public static readonly int FourCC_UYVY = MakeFourCC('U','Y','V','Y');


		/// <summary>
		/// Returns the surface format for the specified surface.
		/// </summary>
		public static ePixelFormat GetPixelFormatID(Surface surface)
		{
			// YUV surfaces are identified only by FourCC, and 16-bit RGB only by its exact masks.
			// Any 32-bit RGB surface counts as RGBA32 whatever its masks, and anything else, such
			// as 24-bit RGB, is UNKNOWN.
			if (surface.PixelFormat.Yuv)
			{
				if (surface.PixelFormat.FourCC == SurfaceConverter.FourCC_YUY2)
				{
					return ePixelFormat.YUY2;
				}
				else if (surface.PixelFormat.FourCC == SurfaceConverter.FourCC_UYVY)
				{
					return ePixelFormat.UYVY;
				}
			}
			else if (surface.PixelFormat.Rgb)
			{
				if (surface.PixelFormat.RgbBitCount == 16)
				{
					if (surface.PixelFormat.RBitMask == 0xF800 &&
						surface.PixelFormat.GBitMask == 0x07E0 &&
						surface.PixelFormat.BBitMask == 0x001F)
					{
						return ePixelFormat.R5G6B5;
					}
					else if (surface.PixelFormat.RBitMask == 0x7C00 &&
						surface.PixelFormat.GBitMask == 0x03E0 &&
						surface.PixelFormat.BBitMask == 0x001F)
					{
						return ePixelFormat.R5G5B5A1;
					}
				}
				else if (surface.PixelFormat.RgbBitCount == 32)
				{
					return ePixelFormat.RGBA32;
				}
			}
			return ePixelFormat.UNKNOWN;
		}

		public static bool IsRGB(ePixelFormat pixelFormat)
		{
			return pixelFormat == ePixelFormat.R5G6B5  ||
				pixelFormat == ePixelFormat.R5G5B5A1 ||
				pixelFormat == ePixelFormat.RGBA32;
		}

		public static bool IsYUV(ePixelFormat pixelFormat)
		{
			return pixelFormat == ePixelFormat.YUY2 ||
				pixelFormat == ePixelFormat.UYVY;
		}

		/// <summary>
		/// Packs four characters little-endian, ch0 in the lowest byte, each cut to 8 bits by the
		/// byte casts.
		/// </summary>
		public static int MakeFourCC(int ch0, int ch1, int ch2, int ch3)
		{
			return (((byte)(ch0)) | ((byte)(ch1) << 8) | ((byte)(ch2) << 16) | ((byte)(ch3) << 24 ));
		}

		public enum ePixelFormat
		{
			R5G6B5,
			R5G5B5A1,
			RGBA32,
			YUY2,
			UYVY,
			UNKNOWN
		}
	}
}
