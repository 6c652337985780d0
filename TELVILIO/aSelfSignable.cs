/*
 * Abstract base pairing an object with a Signature over its own hash data. Subclasses define
 * WriteHashData, and Sign and Verify pass this object to the Signature, which calls back into
 * WriteHashData. Verify returns false at once when no signed hash exists, whether never signed or
 * unsigned. Serialization stores only the signature; subclasses chain through the protected
 * constructor and GetObjectData to add their fields.
 */
using System;
using System.Runtime.Serialization;
using ZalraRio;

namespace TELVILIO
{
	/// <summary>
	/// Base class for objects that carry a signature over their own hash data.
	/// </summary>
	[Serializable]
	public abstract class aSelfSignable : iSerial, ISerializable, iHashable
	{
		public abstract void WriteHashData(System.IO.BinaryWriter binWriter);

		/// <summary>
		/// Created empty, so pSignature is never null on a new object; deserialization replaces it.
		/// </summary>
		private Signature mSignature = new Signature();
		public Signature pSignature
		{
			get { return mSignature;}
		}

		public aSelfSignable()
		{
		}

		public virtual void Sign(
			CryptTypeID.eSpecies hashSpecies,
			iAsymmetricKeyPair keyPair)
		{
			// Passes this object, so its current WriteHashData output is what gets signed.
			mSignature.Sign(this, hashSpecies, keyPair);
		}

		public virtual void Unsign()
		{
			mSignature.Unsign();
		}

		public virtual bool Verify(
			iPublicKey publicKey)
		{
			DebugLog.BeginMethodEntry("aSelfSignable.Verify ( iPublicKey )");
			// Avoids handing a null signed hash to the public key.
			if(mSignature.pSignedHash == null)
			{
				DebugLog.WriteLine("Sig's signed hash is null, return false");
				DebugLog.EndMethodEntry();
				return false;
			}
			DebugLog.WriteLine("Verifying sig...");
			bool result = mSignature.Verify(this, publicKey);
			if(result)
			{
				DebugLog.WriteLine("Verified, return true");
				DebugLog.EndMethodEntry();
				return true;
			}
			DebugLog.WriteLine("Verify failed! Return false");
			DebugLog.EndMethodEntry();
			return false;
		}

		/////////////////////////
		// iSerializable stuff:
		///////////////////////

		private string pLocalSerialName
		{
			get { return "TELVILIO.SignedEnvelope";}
		}

		public virtual string pSerialName
		{
			get { return pLocalSerialName;}
		}

		protected aSelfSignable(
			SerializationInfo serializationInfo, 
			StreamingContext streamingContext)
		{
			// Only the signature is restored here; subclasses restore their own fields.
			mSignature = (Signature)serializationInfo.GetValue("Signature", typeof(Signature));
		}

		public virtual void GetObjectData(
			SerializationInfo serializationInfo, 
			StreamingContext streamingContext) 
		{
			// Adds a marker entry but sets no FullTypeName; overriding subclasses set it after
			// calling this.
			serializationInfo.AddValue("TELVILIO.aSelfSignable", 0);
			serializationInfo.AddValue("Signature", mSignature);
		}
	}
}
