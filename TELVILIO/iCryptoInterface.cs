using System.IO;
using System.Security.Cryptography;

namespace TELVILIO
{
	/// <summary>
	/// iCryptAlgoTypeID interface is meant to define the type of crytographic algorithm involved.
	/// </summary>
	public interface iCryptAlgoTypeID
	{
		string pOID{ get; }
		string pSimpleName{ get; }
		CryptTypeID.eGenus pGenus{ get; }
		CryptTypeID.eSpecies pSpecies{ get; }
	}

	/// <summary>
	/// iPostSerial interface is meant to facilitate post-serialization set-up.
	/// </summary>
	public interface iPostSerial
	{
		void PostSerial( bool deserialize );
	}

	/// <summary>
	/// iCryptoSerial interface is meant to facilitate crypto node serialization.
	/// </summary>
	public interface iSerial : System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Name written as FullTypeName during serialization.
		/// </summary>
		string pSerialName{ get; }
	}

	/// <summary>
	/// iHasher interface is meant to be implemented by ICryptoHasher concrete classes.
	/// </summary>
	public interface iHasher : iCryptAlgoTypeID
	{
		HashAlgorithm pHashAlgorithm{ get; }
		/// <summary>
		/// ibStart and cbSize describe the slice of array to hash; implementations may differ in
		/// how they use them.
		/// </summary>
		void FeedHash( byte[] array, int ibStart, int cbSize );
		byte[] GetHash();
	}
	/// <summary>
	/// iSymmetricKey interface is meant to allow SymmetricKeyX classes to abstract those classes as iSymmetricKeys.
	/// </summary>
	public interface iSymmetricKey : iCryptAlgoTypeID
	{
		byte[] pIV 					{ get; set; }
		byte[] pKey					{ get; set; }
		CipherMode pMode 			{ get; set; }
		void Clear();
		ICryptoTransform CreateDecryptor();
		ICryptoTransform CreateEncryptor();
		SymStreamReader CreateSymStreamReader( Stream stream );
		SymStreamWriter CreateSymStreamWriter( Stream stream );
		byte[] Decrypt( byte[] cipherBytes );
		byte[] Encrypt( byte[] plainBytes );
		void GenerateParams();
		/// <summary>
		/// Ciphertext size for a given plaintext length; FileCryptoMgr relies on this matching the
		/// bytes actually written.
		/// </summary>
		long GetPaddedLength( long length );
	}
	/// <summary>
	/// iPublicKey interface is meant to allow PublicKeyX classes to abstract those classes as iPublicKeys.
	/// </summary>
	public interface iPublicKey : iCryptAlgoTypeID, iHashable
	{
		byte[] Encrypt( byte[] plainBytes );
		string ExportXMLParamString();
		void ImportXMLParamString( string xmlParamString );
		bool IsMatch( iPublicKey publicKey );
		bool VerifyHash( iHasher hasher, byte[] hash, byte[] signedHash );
	}

	/// <summary>
	/// iAsymmetricKeyPair interface is meant to allow AsymmetricKeyXs classes to abstract those classes as iAsymmetricKeyPairs.
	/// </summary>
	public interface iAsymmetricKeyPair : iCryptAlgoTypeID, iHashable
	{
		iPublicKey CreatePublicKey();
		byte[] Decrypt( byte[] cipherBytes );
		void DeleteKeyContainer();
		string ExportXMLParamString( bool includePrivate );
		void ImportXMLParamString( string xmlParamString );
		bool IsMatch( iAsymmetricKeyPair keyPair );
		bool IsMatch( iPublicKey publicKey );
		void SetKeyContainerName( string keyContainer );
		byte[] SignHash( iHasher hasher, byte[] hash );
	}

	/// <summary>
	/// iHashable interface allows crypto classes to participate in keying signatures.
	/// </summary>
	public interface iHashable
	{
		/// <summary>
		/// Writes the fields that identify the object into a hash, for use in signatures.
		/// </summary>
		void WriteHashData( BinaryWriter binWriter );
	}
}
