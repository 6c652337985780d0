/*
 * Holds which species of asymmetric key pair, hash and symmetric key to use, and makes a new
 * object of each through CryptoMgr.pSingle. The three choices travel by ISerializable:
 * GetObjectData writes each as an integer under a fixed key, and the protected constructor reads
 * the same keys back.
 */
using System.Runtime.Serialization;
using System;
using System.Dynamic;
using TELVILIO;

namespace ZalraRio
{
	[Serializable]
	public class CryptoPrefs : iSerial, System.Runtime.Serialization.ISerializable
	{
		public CryptTypeID.eSpecies pAsymmetricKeyPairSpecies { get => mAsymmetricKeyPairSpecies; set => mAsymmetricKeyPairSpecies = value; }
		public CryptTypeID.eSpecies pHashSpecies { get => mHashSpecies; set => mHashSpecies = value; }
		public CryptTypeID.eSpecies pSymmetricKeySpecies { get => mSymmetricKeySpecies; set => mSymmetricKeySpecies = value; }

		/// <summary>
		/// Each Create call passes CryptoMgr.pSingle the species stored at the moment of the call,
		/// so a change through a setter affects only later calls.
		/// </summary>
		public iAsymmetricKeyPair CreateAsymmetricKeyPair()
		{
			return (CryptoMgr.pSingle.CreateAsymmetricKeyPair(mAsymmetricKeyPairSpecies));
		}
		public iHasher CreateHasher()
		{
			return (CryptoMgr.pSingle.CreateHasher(mHashSpecies));
		}
		public iSymmetricKey CreateSymmetricKey()
		{
			return (CryptoMgr.pSingle.CreateSymmetricKey(mSymmetricKeySpecies));
		}


		CryptTypeID.eSpecies mAsymmetricKeyPairSpecies = CryptTypeID.eSpecies.RSA_1024;
		CryptTypeID.eSpecies mHashSpecies = CryptTypeID.eSpecies.SHA1160;
		CryptTypeID.eSpecies mSymmetricKeySpecies = CryptTypeID.eSpecies.AES;

		public CryptoPrefs()
		{

		}
		public string pSerialName { get { return ("TELVILIO.CryptoPrefs"); } }

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The stored type name is the serial name, TELVILIO.CryptoPrefs, not the class's
			// ZalraRio name. The three keys here must match those the constructor reads, since
			// GetInt32 throws on a key it cannot find.
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("AsymSpecies", (int)mAsymmetricKeyPairSpecies);
			serializationInfo.AddValue("HashSpecies", (int)mHashSpecies);
			serializationInfo.AddValue("SymSpecies", (int)mSymmetricKeySpecies);
		}
		protected CryptoPrefs(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The cast does not check the integer, so a stored value outside eSpecies comes back
			// as an undefined species rather than an error.
			mAsymmetricKeyPairSpecies = (CryptTypeID.eSpecies)serializationInfo.GetInt32("AsymSpecies");
			mHashSpecies = (CryptTypeID.eSpecies)serializationInfo.GetInt32("HashSpecies");
			mSymmetricKeySpecies = (CryptTypeID.eSpecies)serializationInfo.GetInt32("SymSpecies");
		}
	}
}
