/*
 * Signs an iHashable by streaming its WriteHashData output through a HasherStream, signing the
 * resulting hash with a key pair and storing the hash species. Verify recreates a hasher from that
 * species, rehashes the object's current data and checks it against the stored signed hash with a
 * public key. Any change to what WriteHashData writes after signing makes Verify return false.
 * Serialization stores the signed hash and the species as an int.
 */
using System;
using System.Runtime.Serialization;
using ZalraRio;

namespace TELVILIO
{
	
	/// <summary>
	/// Summary description for Signature.
	/// </summary>
	[Serializable]
	public class Signature : iSerial
	{
		// Serializable
	    private CryptTypeID.eSpecies mHashSpecies;
		/// <summary>
		/// Null before Sign and after Unsign.
		/// </summary>
		private byte[] mSignedHash;

		public byte[] pSignedHash
		{
			get { return mSignedHash;}
		}

		
		/// <summary>
		// Helper
		/// </summary>
		private byte[] GetSignableHash(
			iHashable hashable, 
			iHasher hasher) 
		{
			// Every byte written through the BinaryWriter is fed to the hasher.
			HasherStream hStream = new HasherStream(hasher);
			System.IO.BinaryWriter hBinWriter = new System.IO.BinaryWriter((System.IO.Stream)hStream);

			// Computes a hash by delays the hashing computation untill every 
			// session of data is written via hBinWriter. Only at the end 
			// of the session is it proper to request the computed hash via 
			// hStream.GetHash();
			
			
			hashable.WriteHashData(hBinWriter);
			// Valid only after WriteHashData has finished writing.
			return hStream.GetHash();
		}

		public void Sign(
			iHashable hashable,
			CryptTypeID.eSpecies hashSpecies,
			iAsymmetricKeyPair keyPair) 
		{
            // The factory maps the species to a hasher, such as SHA1160 to the SHA-1 hasher.
            iHasher hasher = CryptoMgr.pSingle.CreateHasher(hashSpecies);
			ErrEnum.Assert(hasher != null);

			byte[] hash = GetSignableHash(hashable, hasher);

			mSignedHash = keyPair.SignHash(hasher, hash);
			// Stores the species the hasher reports, which Verify hands back to CreateHasher.
			mHashSpecies = hasher.pSpecies;

		}

		public void Unsign() 
		{
			// Only the signed hash is cleared; mHashSpecies stays.
			mSignedHash = null;
		}


		public bool Verify(
			iHashable hashable,
			iPublicKey publicKey) 
		{
            iHasher hasher = null;

			DebugLog.BeginMethodEntry("Signature.Verify (iPublicKey)");
			DebugLog.WriteLine("Creating a hash");
			try
			{ 
				// need to catch if hasher is null (bug 2480) 
				hasher = CryptoMgr.pSingle.CreateHasher(mHashSpecies);
			} 
			catch 
			{ 
				// An exception from CreateHasher, such as for an unsupported species, counts as a
				// failed verification.
				DebugLog.WriteLine("Error creating hasher, return false;");
				DebugLog.EndMethodEntry();
				return false;
			}
			DebugLog.WriteLine("Asserting hasher != null");
			ErrEnum.Assert(hasher != null);

			DebugLog.WriteLine("Hasher is there, get the hash");
			byte[] hash = GetSignableHash(hashable, hasher);

			DebugLog.WriteLine("Got the hash, compare the hashes");
			// The public key checks mSignedHash against the freshly computed hash.
			bool result = publicKey.VerifyHash(hasher, hash, mSignedHash);
			if(result) 
			{
				DebugLog.WriteLine("Hashes match, return true");
				DebugLog.EndMethodEntry();
				return true;
			}
			DebugLog.WriteLine("Hashes do not match, return false");
			DebugLog.EndMethodEntry();
			return false;
		}

		//
		////////////////////////////////////
		// Serialization stuff
		//////////////////////////////////


		public Signature()
		{
		}

		string pLocalSerialName
		{
			get { return "TELVILIO.Signature";}
		}

		public  string pSerialName
		{
			get { return pLocalSerialName;}
		}
    

		protected Signature(
            SerializationInfo serializationInfo, 
            StreamingContext streamingContext) 
        {
            // Reads this class's version entry before the fields.
            SerialMgr.GetClassVersion(pSerialName, serializationInfo);
			mSignedHash = (byte[])serializationInfo.GetValue("Hash", typeof( byte[])); 
		    // The species was stored as an int and is cast back to the enum.
		    mHashSpecies = (CryptTypeID.eSpecies) serializationInfo.GetInt32("Species");				
		}

		public virtual void GetObjectData(
            SerializationInfo serializationInfo, 
            StreamingContext streamingContext) 
        {
            serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Hash", mSignedHash);
			// Stored as Int32 so the constructor can read it with GetInt32.
			serializationInfo.AddValue("Species", (Int32)mHashSpecies);
		}
	}
}
