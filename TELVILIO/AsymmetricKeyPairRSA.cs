/*
 * Holds one RSA key pair as XML text and rebuilds a non-persisted RSACryptoServiceProvider from
 * that text for each decrypt, sign or public-key export. The constructor's first provider creation
 * generates a fresh random pair and stores both the private and the public XML. Importing or
 * deserializing replaces the pair and re-derives the public XML from it. Matching, serialization
 * and hash data all use the full private XML string.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for AsymmetricKeyPair.
	/// </summary>
	[Serializable]
	public class AsymmetricKeyPairRSA : iSerial, iAsymmetricKeyPair
	{
		/// <summary>
		/// XML of the whole pair including private parameters; filled by the constructor, replaced
		/// by ImportXMLParamString or deserialization.
		/// </summary>
		private string mXMLKeyPair;
		/// <summary>
		/// Public-only XML, kept in step with mXMLKeyPair by CreateRSACryptoServiceProvider and
		/// RefreshXMLPublicKey.
		/// </summary>
		private string mXMLPublicKey;
		
		///////////////////////////
		// Implement iCryptAlgoTypeId
		/////////////////////////////
	
		public string pOID
		{
			// CryptoConfig maps the simple name "RSA" to its dotted OID string.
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
		
		
		
		public AsymmetricKeyPairRSA()
		{
			// Called only for its side effect: mXMLKeyPair is still null, so a new random key is
			// generated and both XML fields are filled; the provider itself is discarded.
			CreateRSACryptoServiceProvider();
		}

		public iPublicKey CreatePublicKey() 
		{
			PublicKeyRSA pubKey = new PublicKeyRSA();
			// Init keeps only the public XML of this provider, so the returned key carries no
			// private parameters.
			pubKey.Init(CreateRSACryptoServiceProvider());
			return pubKey;
		}
		
		//
		//Creates A RSACryptoServiceProvider. Either with a new XML key-pair or 
		// from a currently established XML key-pair.
		//
		private RSACryptoServiceProvider CreateRSACryptoServiceProvider()
		{
	    	CspParameters csp = new CspParameters();

			RSACryptoServiceProvider keyPairGen = new RSACryptoServiceProvider(csp);
		
			// Keeps the key out of any machine key container, so the XML fields are the only place
			// the key lives.
			keyPairGen.PersistKeyInCsp = false;
			// With a stored pair the provider is loaded from it; without one, the provider's
			// freshly generated key becomes the stored pair.
			if(mXMLKeyPair != null) 
			{
				keyPairGen.FromXmlString(mXMLKeyPair);
			}
			else 
			{
				mXMLKeyPair = keyPairGen.ToXmlString(true);
				mXMLPublicKey = keyPairGen.ToXmlString(false);
			}

			return keyPairGen;
		}
		

		public void DeleteKeyContainer()
		{
			// Key containers are not used; this only asserts on false.
			ErrEnum.Assert(false);
		}

		public byte[] Decrypt(byte[] cipherBytes)
		{
			RSACryptoServiceProvider rsa = CreateRSACryptoServiceProvider();
			// false selects PKCS#1 v1.5 padding, matching PublicKeyRSA.Encrypt.
			return rsa.Decrypt(cipherBytes, false);
		}
    

		public string ExportXMLParamString( 
			bool includePrivate)
		{
			if(includePrivate) 
			{
				return mXMLKeyPair;
			}
			return mXMLPublicKey;
		}

		public void ImportXMLParamString(
			string xmlParamString) 
		{
			// The string is not checked here; RefreshXMLPublicKey parses it, so malformed XML
			// fails inside that call.
			mXMLKeyPair = xmlParamString;
			RefreshXMLPublicKey();
		}
    
		public bool IsMatch(
			iAsymmetricKeyPair keyPair) 
		{
			AsymmetricKeyPairRSA rsa = keyPair as AsymmetricKeyPairRSA;
			if(rsa == null) 
			{
				return false;
			}
			// Two pairs match only when their private XML text is identical.
			return String.Compare(mXMLKeyPair, rsa.mXMLKeyPair) == 0;
		}

		public bool IsMatch(
			iPublicKey publicKey) 
		{
			iPublicKey pk = CreatePublicKey();
			// Delegates to the given key's IsMatch, which for PublicKeyRSA compares public XML
			// text.
			return publicKey.IsMatch(pk);        
		}


		//
		// Whenever the XMLKeyPair is given or changed
		// we need to refresh our public key value
		//
		private void RefreshXMLPublicKey() 
		{
			// Requires mXMLKeyPair to be set before the call.
			ErrEnum.Assert(mXMLKeyPair != null);
			CspParameters csp = new CspParameters();

			RSACryptoServiceProvider keyPairGen = new RSACryptoServiceProvider(csp);
		
			keyPairGen.PersistKeyInCsp = false;
			keyPairGen.FromXmlString(mXMLKeyPair);
			mXMLPublicKey = keyPairGen.ToXmlString(false);
		}
		    

		public void SetKeyContainerName(
			string keyContainer)
		{
			ErrEnum.Assert(false);
		}


		public byte[] SignHash(
			iHasher hasher, 
			byte[] hash)
		{
			RSACryptoServiceProvider rsa = CreateRSACryptoServiceProvider();
			// The hasher's OID tells the provider which hash algorithm produced hash, so its
			// length must fit that algorithm.
			return rsa.SignHash(hash, hasher.pOID);
		}
		
		/////////////////////////
		// iSerializable stuff:
		///////////////////////

		string pLocalSerialName
		{
			get { return "TELVILIO.AsymmetricKeyPairRSA";}
		}

		public  string pSerialName
		{
			get { return pLocalSerialName;}
		}


		protected AsymmetricKeyPairRSA(
			   SerializationInfo serializationInfo, 
			   StreamingContext streamingContext) 
		{
			mXMLKeyPair = serializationInfo.GetString("XMLKeyPair");
			// Only the pair is serialized; the public XML is rebuilt here.
			RefreshXMLPublicKey();
		}
			
			
			
		public virtual void GetObjectData(
			SerializationInfo serializationInfo, 
			StreamingContext streamingContext) 
		{
			serializationInfo.FullTypeName = pSerialName;
			// Adds a marker entry named after the class with value 0.
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("XMLKeyPair", mXMLKeyPair);
		}

		public void WriteHashData(System.IO.BinaryWriter binWriter)
		{
			// Hash data is the private XML text.
			binWriter.Write(mXMLKeyPair);
		}
	}
}
