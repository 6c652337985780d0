/*
 * Wraps a RijndaelManaged instance set up for AES as an iSymmetricKey, holding key, IV and mode in
 * fields that the property setters mirror into the algorithm. Keys come from GenerateParams or
 * from setting pKey and pIV. Encryption and decryption then run through SymStreamWriter and
 * SymStreamReader, for whole arrays or streams. Because of zero padding, cipher text is the plain
 * length rounded up to whole 16-byte blocks, which GetPaddedLength reports.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;

using TELVILIO;

namespace TELVILIO
{
    [Serializable]
	public class SymmetricKeyAES : iSymmetricKey ,iSerial
	{
		private byte[] mKey;
		private byte[] mIV;

		#region	iSerial
		private string pLocalSerialName{ get{ return "TELVILIO.SymmetricKeyAES"; }}
		public virtual string pSerialName{ get{ return pLocalSerialName; }}
		protected SymmetricKeyAES( SerializationInfo serializationInfo,StreamingContext streamingContext )
		{
			// Init must run first because it replaces the algorithm; a key or IV set before it
			// would be lost.
			Init();
			pKey = (byte[])serializationInfo.GetValue( "Key", typeof(byte[]) );
			pIV = (byte[])serializationInfo.GetValue( "IV", typeof(byte[]) );
			pMode = (CipherMode)SerialMgr.GetField( serializationInfo, "Mode", CipherMode.CBC );
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo,StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue( pLocalSerialName, 0 );
			serializationInfo.AddValue( "Key", mKey );
			serializationInfo.AddValue( "IV", mIV );
			serializationInfo.AddValue( "Mode", (int) mMode );		
		}
		#endregion

		public SymmetricKeyAES()
		{
			Init();
		}
		protected virtual void	Init()
		{
			mSymAlgo = new RijndaelManaged();
			// Rijndael's legal ranges give a 256-bit key and a 128-bit block, the AES block size.
			// The mode comes from mMode, whose field initializer has already set it to CBC.
			mSymAlgo.KeySize = mSymAlgo.LegalKeySizes[0].MaxSize;
			mSymAlgo.BlockSize = mSymAlgo.LegalBlockSizes[0].MinSize;
			// Zero padding adds no length marker, so decrypted data keeps its trailing zeros and
			// callers need the plain length separately.
			mSymAlgo.Padding = PaddingMode.Zeros;
			mSymAlgo.Mode = mMode;
		}
		#region iCryptAlgoTypeID implmentation
		public string pOID{ get{ return CryptoConfig.MapNameToOID(pSimpleName); }}
		public virtual string pSimpleName{ get{ return "AES"; }}
		public CryptTypeID.eGenus pGenus{ get{ return CryptTypeID.eGenus.SYMMETRIC; }}
		public virtual CryptTypeID.eSpecies pSpecies{ get{ return CryptTypeID.eSpecies.AES; }}
		#endregion
		#region ICryptoSymmetricKey Members
		public byte[] pKey
		{
			get{ return mKey; }
			set
			{ 
				mKey = value; 
				mSymAlgo.Key = mKey;
			}
		}
		public byte[] pIV
		{
			get{ return mIV; }
			set
			{
				mIV = value;
				mSymAlgo.IV = mIV;
			}
		}
		public CipherMode pMode
		{
			get{ return mMode; }
			set
			{
				mMode = value;
				mSymAlgo.Mode = value;
			}
		}
		public void Clear()
		{
			if( mKey != null )
			{
				// The bytes are zeroed before the references are dropped.
				for( int i = 0; i < mKey.Length; i++ )
				{
					mKey[i] = 0;
				}
				mKey = null;
			}
			if( mIV != null )
			{
				for( int i = 0; i < mIV.Length; i++ )
				{
					mIV[i] = 0;
				}
				mIV = null;
			}
		}
		public ICryptoTransform CreateDecryptor()
		{
			return mSymAlgo.CreateDecryptor();
		}
		public ICryptoTransform CreateEncryptor()
		{
			return mSymAlgo.CreateEncryptor();
		}
		public SymStreamReader CreateSymStreamReader( Stream stream )
		{
			SymStreamReader symReader = new SymStreamReader( stream, mSymAlgo );
			return symReader;
		}
		public SymStreamWriter CreateSymStreamWriter( Stream stream )
		{
			SymStreamWriter symWriter = new SymStreamWriter( stream, mSymAlgo );
			return symWriter;
		}
		public byte[] Decrypt( byte[] cipherBytes )
		{
			MemoryStream inMemoryStream = new MemoryStream( cipherBytes );
			Stream inStream = CreateSymStreamReader( inMemoryStream );
			// The result is as long as the cipher text, padding included.
			byte[] plainBytes = new byte[ cipherBytes.Length ];
			inStream.Read( plainBytes, 0, (int)plainBytes.Length );
			return plainBytes;
		}
		public byte[] Encrypt( byte[] plainBytes )
		{
			MemoryStream outMemoryStream = new MemoryStream( plainBytes.Length );
			SymStreamWriter outStream = CreateSymStreamWriter( outMemoryStream );
			outStream.Write( plainBytes, 0, plainBytes.Length );
			outStream.Close();
			// Shrinking the capacity to the written length makes GetBuffer return an array holding
			// exactly the cipher bytes.
			outMemoryStream.Capacity = (int)outMemoryStream.Length;
			return outMemoryStream.GetBuffer();
		}
		public void GenerateParams()
		{
			mSymAlgo.GenerateIV();
			mIV = mSymAlgo.IV;
			mSymAlgo.GenerateKey();
			mKey = mSymAlgo.Key;
		}
		public long GetPaddedLength( long length )
		{
			// BlockSize is in bits. With 16-byte blocks, 20 rounds up to 32, 32 stays 32, and 0
			// gives 0.
			int blockSize = mSymAlgo.BlockSize >> 3;
			long blockCount = length / blockSize;
			if( (length % blockSize) > 0 ) blockCount++;
			return blockCount * blockSize;
		}
		#endregion
		private CipherMode					mMode = CipherMode.CBC;
		protected SymmetricAlgorithm			mSymAlgo = new RijndaelManaged();
	}
}
