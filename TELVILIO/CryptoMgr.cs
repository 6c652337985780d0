/*
 * Singleton factory turning a species ID into a concrete crypto object. Several IDs share one
 * implementation: RSA, RSA_1024 and ECDsa all give AsymmetricKeyPairRSA; SHA1, SHA1160 and
 * RSA_PKCS1_SHA1 give HasherSHA1; AES and AESRijndael256 give SymmetricKeyAES. Any other species
 * hits ErrEnum.Assert(false), and null is returned only if that assertion returns.
 */
namespace TELVILIO
{
	/// <summary>
	/// Summary description for CryptoMgr.
	/// </summary>
	public class CryptoMgr
	{
		/// <summary>
		/// Created once when the type initializes.
		/// </summary>
		private static CryptoMgr mSingle = new CryptoMgr();

		public static CryptoMgr pSingle
		{
			get { return mSingle;}
		}

		
		public  iAsymmetricKeyPair CreateAsymmetricKeyPair
			(CryptTypeID.eSpecies speciesID)
		{
			switch(speciesID)
			{
				case(CryptTypeID.eSpecies.RSA):
				case(CryptTypeID.eSpecies.RSA_1024):
				// ECDsa also yields an RSA key pair.
				case(CryptTypeID.eSpecies.ECDsa):
					return new AsymmetricKeyPairRSA();
			}
			ErrEnum.Assert(false); // not possible 
			return null;
		}

		public iHasher CreateHasher
			(CryptTypeID.eSpecies speciesID)
		{
			switch (speciesID) 
			{
				case (CryptTypeID.eSpecies.MD5):
					return new HasherMD5();
				case (CryptTypeID.eSpecies.SHA1):
				case (CryptTypeID.eSpecies.SHA1160):
				// A signature species maps to the SHA-1 hasher it uses.
				case (CryptTypeID.eSpecies.RSA_PKCS1_SHA1):
					return new HasherSHA1();
				case (CryptTypeID.eSpecies.SHA256):
					return new HasherSHA256();
			}
			ErrEnum.Assert(false);
			return null;
		}

		public iSymmetricKey CreateSymmetricKey
			(CryptTypeID.eSpecies speciesID)
		{
			switch(speciesID)
			{
				case(CryptTypeID.eSpecies.TRIPLEDES):
					return new SymmetricKeyTripleDES();

				case (CryptTypeID.eSpecies.AES):
				case (CryptTypeID.eSpecies.AESRijndael256):
					return new SymmetricKeyAES();

				case (CryptTypeID.eSpecies.PBE_SHA1_RC2_40):
					return new SymmetricKeyRC2();
			}
			ErrEnum.Assert(false); // not possible 
			return null;
		}
	}
}
