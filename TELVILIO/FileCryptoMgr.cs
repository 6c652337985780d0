/*
 * Reads and writes encrypted records through one shared instance. Each record is an Int64 plain
 * length, then an Int64 cipher length equal to the key's padded length, then the cipher bytes from
 * the key's stream writer. A zero-length record has no body. WriteCryptoFile writes records,
 * ReadCryptoFile and the validating ExtractFileToMemStream decrypt them, and CopyCryptoFile and
 * SkipCryptoFile pass over a record without decrypting it.
 */
using System;
using System.IO;

using TELVILIO;

namespace TELVILIO
{
	/// <summary>
	/// FileCryptoMgr handles saving and retrieving files encrypted using a (possibly session) key.
	/// </summary>
	public class FileCryptoMgr
	{
		public static FileCryptoMgr pSingle{ get{ return mSingle; }}
		private static FileCryptoMgr mSingle = new FileCryptoMgr();
		public class FileInUseException : Exception 
		{
			public string pFilename;
			public FileInUseException(){}
			public FileInUseException(string filename){ pFilename = filename; }
		};
		public void CopyCryptoFile( Stream inStream, Stream outStream )
		{
			BinaryReader binReader = new BinaryReader( inStream );
			long plainSize = binReader.ReadInt64();
			long cipherSize = binReader.ReadInt64();

			BinaryWriter binWriter = new BinaryWriter( outStream );
			binWriter.Write( plainSize );
			binWriter.Write( cipherSize );
			
			// The body is copied still encrypted, so no key is needed.
			SerialMgr.CopyStream( inStream, outStream, cipherSize );
		}
		public void ExtractFile( iSymmetricKey symCryptor, Stream inStream, string absPath )
		{
			Stream outStream = File.Create( absPath );
			ReadCryptoFile( symCryptor, inStream, outStream );
			outStream.Close();
		}
		public Stream ExtractFileToMemStream( iSymmetricKey symCryptor, Stream inStream )
		{
			BinaryReader binReader = new BinaryReader( inStream );
			long plainSize = binReader.ReadInt64();
			long cipherSize = binReader.ReadInt64();
			
			// Header values are checked before they size the buffer. With a 16-byte block, a plain
			// length of 20 must pair with a cipher length of 32, and that length must also fit in
			// an int and, on a seekable stream, in the bytes left.
			ErrEnum.Assert( plainSize >= 0 && cipherSize >= plainSize, ErrEnum.eType.INVALID_OBJECT );
			ErrEnum.Assert( cipherSize == symCryptor.GetPaddedLength( plainSize ), ErrEnum.eType.INVALID_OBJECT );
			ErrEnum.Assert( cipherSize <= int.MaxValue, ErrEnum.eType.BOUNDS_VIOLATION );
			if( inStream.CanSeek )
			{
				ErrEnum.Assert( cipherSize <= inStream.Length - inStream.Position, ErrEnum.eType.BOUNDS_VIOLATION );
			}
			// The buffer holds the full padded length; SetLength then trims the stream to the
			// plain length, so 32 bytes become 20.
			byte[] buffer = new byte[ cipherSize ];
			Stream outStream = new MemoryStream( buffer );
			if( plainSize > 0 )
			{
				SymStreamReader symReader = symCryptor.CreateSymStreamReader( inStream );
				symReader.Read( outStream, plainSize );
			}
			outStream.SetLength( plainSize );
			outStream.Seek( 0, SeekOrigin.Begin );
			return outStream;
		}
		public long GetTransformedLength( iSymmetricKey symCryptor, long originalLength )
		{
			long overallLength = 0;
			// Two 8-byte Int64 header fields come before the body, so 20 bytes with a 16-byte
			// block give 16 + 32 = 48.
			overallLength += sizeof( long );
			overallLength += sizeof( long );
			overallLength += symCryptor.GetPaddedLength( originalLength );
			return overallLength;
		}
		public void InlineFile( iSymmetricKey symCryptor, Stream outStream, string absPath )
		{
			FileInfo fi = new FileInfo( absPath );
			ErrEnum.Assert( fi.Exists );
			Stream inStream = null;
			try
			{
				inStream = fi.Open( FileMode.Open, FileAccess.Read, FileShare.Read );
			}
			catch
			{
				// Any failure to open, such as another process holding the file without read
				// sharing, is reported as FileInUseException with the path.
				FileInUseException ex = new FileInUseException( absPath );
				throw ex;
			}
			WriteCryptoFile( symCryptor, inStream, outStream, fi.Length );
			inStream.Close();
		}
		public void ReadCryptoFile( iSymmetricKey symCryptor, Stream inStream, Stream outStream )
		{
			BinaryReader binReader = new BinaryReader( inStream );
			long plainSize = binReader.ReadInt64();
			long cipherSize = binReader.ReadInt64();
			
			if( plainSize > 0 )
			{
				SymStreamReader symReader = symCryptor.CreateSymStreamReader( inStream );
				symReader.Read( outStream, plainSize );
			}
		}
		public void SkipCryptoFile( iSymmetricKey symCryptor, Stream stream )
		{
			BinaryReader binReader = new BinaryReader( stream );
			long plainSize = binReader.ReadInt64();
			long cipherSize = binReader.ReadInt64();
			
			// Only non-empty records have a body to skip, and the seek needs a seekable stream.
			if( plainSize > 0 )
			{
				stream.Seek( cipherSize, SeekOrigin.Current );
			}
		}
		public void WriteCryptoFile( iSymmetricKey symCryptor, Stream inStream, Stream outStream, long length )
		{
			BinaryWriter binWriter = new BinaryWriter( outStream );
			binWriter.Write( length );
			long cipherLength = symCryptor.GetPaddedLength( length );
			binWriter.Write( cipherLength );
			if( length > 0 )
			{
				SymStreamWriter symWriter = null;
				try
				{
					symWriter = symCryptor.CreateSymStreamWriter( outStream );
					symWriter.Write( inStream );
				}
				finally 
				{
					// The writer is closed even if Write throws.
					if( symWriter != null ) symWriter.Close();
				}
			}
		}
		private FileCryptoMgr(){}
	};
}
