/*
 * Extends SignedEnvelope with hybrid encryption: the contents are encrypted with a symmetric
 * session key, and that key is stored encrypted to a recipient's public key. The holder of the
 * matching key pair recovers the session key and decrypts. CreateResponse reuses the recovered
 * session key to encrypt a reply that carries no key, so the reply is opened with
 * Decrypt(iSymmetricKey) by whoever already holds that key. Signing is inherited, and the hash
 * data covers both the contents and the encrypted key.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for SecureEnvelope.
	/// </summary>
	[Serializable]
	public class SecureEnvelope : SignedEnvelope
	{
		/// <summary>
		/// Null on a new envelope until Encrypt, and always null on a response.
		/// </summary>
		EncryptedSessionKey mEncryptedSessionKey;

		public SecureEnvelope CreateResponse(
			iAsymmetricKeyPair keyPair,  // the key pair of the sender of the initial message
			byte[] plainBytes)
		{
			SecureEnvelope response = new SecureEnvelope();
			// A response carries no key; both sides already share the session key.
			response.mEncryptedSessionKey = null; // not needed. We've already 
																// established the key pair

			iSymmetricKey sessionKey = GetSessionKey(keyPair);
			// The reply is encrypted with the same session key as this envelope.
			response.pContents = sessionKey.Encrypt(plainBytes);
			// Clears the recovered key once used.
			sessionKey.Clear();
			return response;
		}

		public byte[] Decrypt(
			iAsymmetricKeyPair keyPair)
		{
			iSymmetricKey sessionKey = GetSessionKey(keyPair);
			byte[] plainBytes = sessionKey.Decrypt(pContents);
			sessionKey.Clear();
			return plainBytes;
		}

		public byte[] Decrypt(
			iSymmetricKey sessionKey)
		{
			// The caller owns sessionKey; it is not cleared here.
			return sessionKey.Decrypt(pContents);
		}


		public void Encrypt(
			iPublicKey publicKey,
			CryptTypeID.eSpecies symmetricAlgoID,
			byte[] plainBytes)
		{
			iSymmetricKey sessionKey = 
				CryptoMgr.pSingle.CreateSymmetricKey(symmetricAlgoID);

			// Fresh random key parameters for this message.
			sessionKey.GenerateParams();
			Encrypt(publicKey, sessionKey, plainBytes);
			// The encrypted copy in mEncryptedSessionKey stays, so the plain key can be cleared.
			sessionKey.Clear();
		}

		public void Encrypt(
			iPublicKey publicKey,
			iSymmetricKey sessionKey,
			byte[] plainBytes)
		{   
			// Wraps the session key for the recipient before encrypting the contents with it.
			mEncryptedSessionKey = new EncryptedSessionKey(sessionKey, publicKey);
			pContents = sessionKey.Encrypt(plainBytes);
		}


		public iSymmetricKey GetSessionKey(
			iAsymmetricKeyPair keyPair)
		{
			// Fails for responses, which carry no encrypted key.
			ErrEnum.Assert(mEncryptedSessionKey != null);
			iSymmetricKey symKey = mEncryptedSessionKey.GetSessionKey(keyPair);
			ErrEnum.Assert(symKey != null);
			return symKey;
		}

		public SecureEnvelope()
		{
		}
		
		
		/////////////////////////
		// iSerializable stuff:
		///////////////////////


		private string pLocalSerialName
		{
			get { return "TELVILIO.SecureEnvelope";}
		}

		public override string pSerialName
		{
			get { return pLocalSerialName;}
		}
	
		protected SecureEnvelope(
			SerializationInfo serializationInfo, 
			StreamingContext streamingContext) :
			base(serializationInfo, streamingContext)
		{
			mEncryptedSessionKey = (EncryptedSessionKey)serializationInfo.GetValue("CryptKey", typeof(EncryptedSessionKey));
		}

    
		public override void GetObjectData(
			SerializationInfo serializationInfo, 
			StreamingContext streamingContext) 
		{
			base.GetObjectData(serializationInfo, streamingContext);
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			// May store null for a response.
			serializationInfo.AddValue("CryptKey", mEncryptedSessionKey);
		}


		public override void WriteHashData(System.IO.BinaryWriter binWriter)
		{
			// Base writes the raw contents; then either the key's hash data or the class name is
			// appended, so the hash differs from a SignedEnvelope with the same contents.
			base.WriteHashData(binWriter);
			
			// Make sure SecureEnvelope produces a hash that 
			// differs from that of SignedEnvelope with the same contents
			if (mEncryptedSessionKey != null)
				mEncryptedSessionKey.WriteHashData(binWriter);
			else
				binWriter.Write(pLocalSerialName);
		}
    
	}
}
