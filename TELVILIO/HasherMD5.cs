/*
 * Computes an MD5 digest incrementally, always holding back the last byte fed so that GetHash can
 * finish with it in TransformFinalBlock. Only the pending-byte flag and the pending byte are
 * serialized. The MD5 object comes from its field initializer, which runs in both constructors.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

using TELVILIO;

namespace TELVILIO
{
    [Serializable]
	public class HasherMD5 : iHasher, iSerial
	{
		private bool mFull;
		private byte[] mSingleByteBuffer;

		#region	iSerial
		private string pLocalSerialName{ get{ return "TELVILIO.HasherMD5"; }}
		public string pSerialName{ get{ return pLocalSerialName; }}
		protected HasherMD5( SerializationInfo serializationInfo,StreamingContext streamingContext )
		{
			mFull = serializationInfo.GetBoolean( "Full" );
			mSingleByteBuffer = (byte[])serializationInfo.GetValue( "Byte", typeof(byte[]) );
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo,StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue( pLocalSerialName, 0 );
			serializationInfo.AddValue( "Full", mFull );
			serializationInfo.AddValue( "Byte", mSingleByteBuffer );
		}
		#endregion
		private MD5 mMD5 = new MD5CryptoServiceProvider();

		public HasherMD5()
		{
			mFull = false;
			mSingleByteBuffer = new byte[1];
		}
		#region iCryptAlgoTypeID implmentation
		public string pOID { get{ return CryptoConfig.MapNameToOID(pSimpleName); }}
		public string pSimpleName{ get{ return "MD5"; }}
		public CryptTypeID.eGenus pGenus{ get{ return CryptTypeID.eGenus.HASH; }}
		public CryptTypeID.eSpecies pSpecies{ get{ return CryptTypeID.eSpecies.MD5; }}
		#endregion
		#region ICryptoHasher implementation
		public HashAlgorithm pHashAlgorithm{ get{ return mMD5; }}
		/// <summary>
		/// Hashes byte by byte, always keeping one byte pending. It reads cbSize bytes from
		/// array[ibStart]; a cbSize of 0 does nothing.
		/// </summary>
		public void FeedHash( byte[] array, int ibStart, int cbSize )
		{
			if( cbSize <= 0 )	return;
			// The byte held from the previous call is hashed only now that more input has arrived.
			if( mFull )	mMD5.TransformBlock( mSingleByteBuffer, 0, 1, mSingleByteBuffer, 0 );
			else		mFull = true;

			mSingleByteBuffer[ 0 ] = array[ ibStart ];
			// Example: feeding a, b, c hashes a and b and keeps c; a later call with d hashes c
			// and keeps d, and GetHash then finishes with d.
			for( int i = 1; i < cbSize; i++ )
			{
				mMD5.TransformBlock( mSingleByteBuffer, 0, 1, mSingleByteBuffer, 0 );
				mSingleByteBuffer[ 0 ] = array[ ibStart + i ];
			}
		}
		public byte[] GetHash()
		{
			// The held byte becomes the final block, after which the Hash property returns the
			// digest.
			mMD5.TransformFinalBlock( mSingleByteBuffer, 0, 1 );
			return mMD5.Hash;
		}
		#endregion

	}
}
