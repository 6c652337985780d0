/*
 * Holds an RSA public key as XML text, set from a provider by Init or from a string by import or
 * deserialization. Encrypt builds a fresh non-persisted provider each call, while VerifyHash
 * caches one in Provider. Init and ImportXMLParamString reset that cache to null, so the next
 * VerifyHash loads the new key. Matching, serialization and hash data all use the XML string.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for PublicKey.
	/// </summary>
	[Serializable]
	public class PublicKeyRSA : iSerial, iPublicKey
	{
		/// <summary>
		/// Public-only XML; null until Init, import or deserialization.
		/// </summary>
		private string mXMLRSAParamString;
		/// <summary>
		/// Cached provider for VerifyHash; the deserialization constructor leaves it null, so it is
		/// rebuilt on first use.
		/// </summary>
		private RSACryptoServiceProvider Provider;

		///////////////////////////
		// Implement iCryptAlgoTypeId
		/////////////////////////////
	

		public string pOID
		{
			get{ return CryptoConfig.MapNameToOID(pSimpleName);}
		}

		public string pSimpleName
		{
			get{ return "RSA";}
		}

		public CryptTypeID.eGenus pGenus
		{
			get{ return CryptTypeID.eGenus.ASYMMETRIC;}
		}

		public CryptTypeID.eSpecies pSpecies
		{
			get{ return CryptTypeID.eSpecies.RSA;}
		}
		
		

		private RSACryptoServiceProvider CreateRSACryptoServiceProvider()
		{
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.FromXmlString(mXMLRSAParamString);
			rsa.PersistKeyInCsp = false;
			return rsa;
		}


		public byte[] Encrypt(byte[] plainBytes)
		{
			RSACryptoServiceProvider rsa = CreateRSACryptoServiceProvider();
			// false selects PKCS#1 v1.5 padding, matching AsymmetricKeyPairRSA.Decrypt.
			return rsa.Encrypt(plainBytes, false);
		}

		public string ExportXMLParamString()
		{
			return mXMLRSAParamString;
		}

	    public void ImportXMLParamString(
			string xmlParamString) 
		{
			mXMLRSAParamString = xmlParamString;
			// Drops the cached provider so VerifyHash does not keep using the old key.
			Provider = null;
		}
    

		public bool IsMatch(
			iPublicKey publicKey) 
		{
			PublicKeyRSA rsa = publicKey as PublicKeyRSA;
			if(rsa == null) 
			{
				return false;
			}
			// Keys match only when their public XML text is identical.
			return String.Compare(mXMLRSAParamString, rsa.mXMLRSAParamString) == 0;
		}

		public void Init(RSACryptoServiceProvider rsa) 
		{
			// false exports only the public modulus and exponent.
			mXMLRSAParamString = rsa.ToXmlString(false);
			Provider = null;
		}

		public PublicKeyRSA()
		{
		}

		public bool VerifyHash(iHasher hasher, byte[] hash, byte[] signedHash)
		{
			if(Provider == null) 
			{
				Provider = CreateRSACryptoServiceProvider();
			}
			// The hasher's OID names the hash algorithm that the signature must have been made
			// with.
			return Provider.VerifyHash(hash, hasher.pOID, signedHash);
		}
		

		/////////////////////////
		// iSerializable stuff:
		///////////////////////

		string pLocalSerialName
		{
			get { return "TELVILIO.PublicKeyRSA";}
		}

		public  string pSerialName
		{
			get { return pLocalSerialName;}
		}


		protected PublicKeyRSA(
		   SerializationInfo serializationInfo, 
		   StreamingContext streamingContext) 
		{
			mXMLRSAParamString = serializationInfo.GetString("XMLParam");
		}


		public virtual void GetObjectData(
			SerializationInfo serializationInfo, 
			StreamingContext streamingContext) 
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			// Only the XML string is serialized.
			serializationInfo.AddValue("XMLParam", mXMLRSAParamString);
		}

		public void WriteHashData(System.IO.BinaryWriter binWriter)
		{
			binWriter.Write(mXMLRSAParamString);
		}
	}
}
