/*
 * Adapts the managed SHA-256 implementation to the program's hashing and algorithm-identity
 * interfaces: FeedHash passes byte ranges straight to HashCore and GetHash finishes with
 * HashFinal, so all feeding must come first.
 */
using System;
using System.Security.Cryptography;


namespace TELVILIO
{
	[Serializable]
	public class HasherSHA256 : SHA256Managed, iHasher, iCryptAlgoTypeID
	{
		public string pOID { get{ return CryptoConfig.MapNameToOID(pSimpleName); } }
		public string pSimpleName { get { return "SHA256"; } }
		public CryptTypeID.eGenus pGenus { get{return CryptTypeID.eGenus.HASH;} }
		public CryptTypeID.eSpecies pSpecies { get{return CryptTypeID.eSpecies.SHA256;} } 

		public HashAlgorithm pHashAlgorithm {get{return this;}}

		public void FeedHash(byte[] array, int ibStart, int cbSize)
		{
			HashCore(array, ibStart, cbSize);
		}

		public byte[] GetHash()
		{
			return HashFinal();
		}
	}
}
