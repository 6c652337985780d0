/*
 * Holds a symmetric session key whose key and IV are encrypted under an asymmetric public key,
 * along with the algorithm identifiers and cipher mode needed to rebuild it. Init encrypts from a
 * live key. GetSessionKey decrypts with the matching key pair into a fresh symmetric key created
 * through CryptoMgr. The wrapped form can be serialized and written into signature hashing.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;

using TELVILIO;

namespace TELVILIO
{
	[Serializable]
	public class EncryptedSessionKey : iSerial, iHashable
	{
		private CryptTypeID.eSpecies	mAsymmetricAlgoID;
		private CryptTypeID.eSpecies	mSymmetricAlgoID;
		private byte[]					mKeyCipher;
		private byte[]					mIVCipher;
		private CipherMode				mMode;
		public EncryptedSessionKey(){}
		public EncryptedSessionKey( iSymmetricKey sessionKey, iPublicKey publicKey )
		{
			Init( sessionKey, publicKey );
		}
		public void Init( iSymmetricKey sessionKey, iPublicKey publicKey )
		{
			mAsymmetricAlgoID = publicKey.pSpecies;
			mSymmetricAlgoID = sessionKey.pSpecies;
			mKeyCipher = publicKey.Encrypt( sessionKey.pKey );
			mIVCipher = publicKey.Encrypt( sessionKey.pIV );
			mMode = sessionKey.pMode;
		}
		public iSymmetricKey GetSessionKey( iAsymmetricKeyPair keyPair )
		{
			// Fails with an ASSERT error if the pair uses a different asymmetric algorithm from
			// the one that encrypted the key.
			ErrEnum.Assert( keyPair.pSpecies == mAsymmetricAlgoID );
			iSymmetricKey sessionKey = CryptoMgr.pSingle.CreateSymmetricKey( mSymmetricAlgoID );
			ErrEnum.Assert( sessionKey != null );
			sessionKey.pMode = mMode;
			sessionKey.pKey = keyPair.Decrypt( mKeyCipher );
			sessionKey.pIV = keyPair.Decrypt( mIVCipher );
			return sessionKey;
		}

		#region	iSerial
		private string pLocalSerialName{ get{ return "TELVILIO.EncryptedSessionKey"; }}
		public string pSerialName{ get{ return pLocalSerialName; }}
		protected EncryptedSessionKey( SerializationInfo serializationInfo,StreamingContext streamingContext )
		{
			mAsymmetricAlgoID = (CryptTypeID.eSpecies)(serializationInfo.GetInt32( "AsymAlgoID" ));
			mSymmetricAlgoID = (CryptTypeID.eSpecies)(serializationInfo.GetInt32( "SymAlgoID" ));
			mKeyCipher = (byte[])serializationInfo.GetValue( "Key", typeof(byte[]) );
			mIVCipher = (byte[])serializationInfo.GetValue( "IV", typeof(byte[]) );
			mMode = (CipherMode)SerialMgr.GetField( serializationInfo, "Mode", CipherMode.CBC );
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo,StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// Besides the fields, a marker entry named by the serial name is stored with the value
			// 0.
			serializationInfo.AddValue( pLocalSerialName, 0 );
			serializationInfo.AddValue( "AsymAlgoID", (int)mAsymmetricAlgoID );
			serializationInfo.AddValue( "SymAlgoID", (int)mSymmetricAlgoID );
			serializationInfo.AddValue( "Key", mKeyCipher );
			serializationInfo.AddValue( "IV", mIVCipher );
			serializationInfo.AddValue( "Mode", (int)mMode );		
		}
		#endregion

		#region	iHashable
		public void WriteHashData( BinaryWriter binWriter )
		{
			binWriter.Write( (int)mAsymmetricAlgoID );
			binWriter.Write( (int)mSymmetricAlgoID );
			// BinaryWriter writes the arrays as raw bytes with no length prefix, and the cipher
			// mode is not part of the hashed data.
			binWriter.Write( mKeyCipher );
			binWriter.Write( mIVCipher );
		}
		#endregion
	}
}
