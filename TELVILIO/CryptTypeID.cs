namespace TELVILIO
{
	/// <summary>
	/// Identifies a cryptographic algorithm by its genus (kind) and species (algorithm).
	/// </summary>
	public class CryptTypeID
	{
		public enum eGenus
		{
			ASYMMETRIC,
			SYMMETRIC,
			HASH
		};

		public enum eSpecies
		{
			RSA,
			TRIPLEDES,
			AES,
			MD5,
			SHA1,
			SHA256,
			AESRijndael256,
			ECDsa,
			PBE_SHA1_RC2_40,
			RSA_1024,
			RSA_PKCS1_SHA1,
			SHA1160,
			SYMMETRIC_PSUEDO_ASYM_KEY
		};
	}
}
