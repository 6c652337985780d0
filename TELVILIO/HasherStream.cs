using System.IO;

namespace TELVILIO
{
	/// <summary>
	///  HasherStream is a wrapper that lets a stream calculate it's own hash
	/// </summary>
	public class HasherStream : System.IO.Stream
	{
		private iHasher mHasher ;
		public iHasher pHasher
		{
			get { return mHasher ; }
		}
    
		/// <summary>
		/// <para> Get the hash for the stream </para>
		/// </summary>
		/// <returns></returns>
		public byte[] GetHash()
		{
			return mHasher.GetHash () ;
		}
    
		/// <summary>
		/// Default constructor uses SHa1
		/// </summary>
		public HasherStream () 
		{
			mHasher = new HasherSHA1 () ;
		}
    
		/// <summary>
		/// Use any hashing algorithm you need 
		/// <para> e.g.: HasherCRC32.Create () </para>
		/// </summary>
		/// <param name="hasher"></param>
		public HasherStream (iHasher hasher) 
		{
			ErrEnum.Assert (hasher != null);
			mHasher = hasher ;
		}
    
		/// single byte buffer
		private byte [] mSingleByteBuffer = new byte [1] ;

		#region "MUST IMPLEMENT bool METHODS (required to be)"

		// we cannot read from this stream 
		public override bool CanRead { get { return false ; } }
		/// <summary>
		/// Not seekable, so Length and Position always report 0; the stream only feeds the hasher.
		/// </summary>
		public override bool CanSeek { get { return false ; } }
		// do not allow read/seek     
		public override bool CanWrite { get { return true ; } }
		#endregion

		#region "MUST IMPLEMENT DATA MEMBERS METHODS (required to be)"
		public override long Length { get { return (long)0 ; } }
		public override long Position 
		{
			get { return (long)0 ; }
			// Setting the position, reading, seeking and resizing are not supported and fail the
			// assert.
			set { ErrEnum.Assert(false) ; }
		}
		#endregion

		#region "MUST IMPLEMENT METHODS (required to be)"
		/// <summary>
		/// <para> only writeByte and Write are supported, The rest are not </para>
		/// </summary>
		public override void Flush()
		{
		}

		public override int Read(byte[] buffer, int offset, int count)
		{ 
			ErrEnum.Assert (false) ;
			return (int)0 ;
		}
    
		public override int ReadByte()
		{ 
			ErrEnum.Assert (false) ;
			return (int)0 ;
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{ 
			ErrEnum.Assert (false) ;
			return (long)0L ;
		}

		public override void SetLength(long len)
		{ 
			ErrEnum.Assert (false) ;
		}


		/// <summary>
		/// Bytes go straight to the hasher in write order; GetHash covers everything written so
		/// far.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			mHasher.FeedHash (buffer, offset, count) ;
		}
    
		public override void WriteByte(byte val)
		{
			// Reuses one shared buffer, so WriteByte must not be called from two threads at once.
			mSingleByteBuffer [0] = val ;
			mHasher.FeedHash (mSingleByteBuffer, (int) 0, 1) ;
		}
		#endregion
	}
}
