using System.IO;

namespace TELVILIO
{
	/// <summary>
	/// An output stream decorator for the printing of hex.
	/// </summary>
	public class HexStream : Stream
	{
		//
		// Instance members
		///////////////////
	
		//
		// Set this property to change to hex bytes are output.
		// the default is "0x"
		///////////////////////////////////////////////////////
		private string mPrefix = "0x";
		public string pPrefix 
		{
			get { return mPrefix;}
			set { mPrefix = value;}
		}

		//
		// Set this property to specify what goes between each
		// hex byte. The default is ", "
		///////////////////////////////////////////////////////
		private string mSeperator = ", ";
		public string pSeperator 
		{
			get { return mSeperator;}
			set { mSeperator = value;}
		}

		//
		// Set this property to specify how many bytes are printed
		// on each line. The default is 16.
		///////////////////////////////////////////////////////////
		private int mBytesPerLine = 16;
		public int pBytesPerLine 
		{
			get { return mBytesPerLine;}
			set { mBytesPerLine = value;}
		}
		

		private Stream mStream;
		private StreamWriter mStreamWriter;
		private int mByteCounter;


		private HexStream() // intentionally empty and private
		{
		}

		//
		// Create an instance with a stream instance that 
		// takes the output.
	/////////////////////////////////////////////////////
		public HexStream(Stream stream)
		{
			mStream = stream;
			mStreamWriter = new StreamWriter(stream);
		}

		//
		// Override of the Stream methods.
		//
		public void ReadStream(
			Stream outStream, 
			long total)
		{
			ErrEnum.Assert(false); // Origonally part of bug #1465; temporarily
									// just think of us as a magic WriteStream filter
		}

		public void WriteStream(
			Stream inStream, 
			long total)
		{
			for(long i=0; i < total; i++) 
			{
				int val = inStream.ReadByte();
				if(val < 0)
				{
					return;
				}
				WriteByte((byte) val);
			}
		}


		public override bool CanRead   	{ get { return mStream.CanRead;} }
		public override bool CanSeek  	{ get { return mStream.CanSeek;} }
		public override bool CanWrite  	{ get { return mStream.CanWrite;} }
		public override long Length  	{ get { return mStream.Length;} }
		
		public override long Position 
		{ 
			get 
			{ 
				return mStream.Position;
			}
			set 
			{ 
				mStream.Position = value;
			}
		}


		public override void Flush()
		{
			mStream.Flush();
		}

		public override  int Read (byte[] buffer, int offset, int count)
		{
	        ErrEnum.Assert(false);
			return 0;
		}

		public override int ReadByte()
		{
			ErrEnum.Assert(false);
			return 0;
		}

		public override long Seek (long offset, SeekOrigin origin)
		{
			return mStream.Seek(offset, origin);
		}

		public override void SetLength (long len)
		{
			mStream.SetLength(len);
		}

		public override void Write (byte[] buffer, int offset, int count)
		{
			for(int i = 0; i < count; i++) 
			{
				mByteCounter++;
				mStreamWriter.Write("{0}{1:X2}{2}", mPrefix, buffer[offset+i], mSeperator);
				if(mByteCounter % mBytesPerLine == 0) 
				{  
					mStreamWriter.WriteLine();  
				}
			}
			mStreamWriter.Flush();
		}

		public override void WriteByte(byte val)
		{
			mByteCounter++;
			mStreamWriter.Write("{0}{1:X2}{2}", mPrefix, val, mSeperator);
			if(mByteCounter % mBytesPerLine == 0) 
			{  
				mStreamWriter.WriteLine();  
			}
			mStreamWriter.Flush();
		}
	}
}
