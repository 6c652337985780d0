/*
 * Holds a hash of the lowercased username, a password hash and a licensing request envelope. It
 * can check a username and password against them, or serialize itself into a signed envelope.
 * GetObjectData writes the fields under fixed keys, and the protected constructor reads the same
 * keys back, so the two must change together.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELVILIO
{
	[Serializable]
	public class LicenseActivation : iSerial, ISerializable
	{
		private string pUsernameHash;
		private string pPasswordHash;
		public SecureEnvelope pLicensingRequestEnvelope;

		/// <summary>
		/// Hashes the lowercased username and the raw password, then compares each with the stored
		/// value. The check passes only if the constructor was given a password hash made by the
		/// same HashUtil.StringToHashString call.
		/// </summary>
		public bool CheckUserInfo(string username, string password)
		{
			if (string.Compare(pUsernameHash, HashUtil.StringToHashString(username.ToLower())) != 0) return false;
			if (string.Compare(pPasswordHash, HashUtil.StringToHashString(password)) != 0) return false;
			return true;
		}

		public SignedEnvelope	CreateSignedEnvelope(iAsymmetricKeyPair signatureKey)
		{
			SignedEnvelope sEnvelope = new SignedEnvelope();
			// The object is serialized before Sign runs, so later changes to it do not reach the
			// returned envelope.
			sEnvelope.pContents = SerialMgr.SerialToBytes(this);
			sEnvelope.Sign(CryptTypeID.eSpecies.SYMMETRIC_PSUEDO_ASYM_KEY,signatureKey);
			return sEnvelope;
		}

		public	LicenseActivation() {}
		public	LicenseActivation(string username, string passwordHash, SecureEnvelope requestEnvelope)
		{
			/**
			Housing the enforcement of lowercase e-mail occurrences here.
			**/
			pUsernameHash = HashUtil.StringToHashString(username.ToLower());
			pPasswordHash = passwordHash;
			pLicensingRequestEnvelope = requestEnvelope;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.LicenseActivation"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected LicenseActivation(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			pUsernameHash = serializationInfo.GetString("UsernameHash");
			pPasswordHash = serializationInfo.GetString("PasswordHash");
			pLicensingRequestEnvelope = (SecureEnvelope)				serializationInfo.GetValue("RequestEnvelope", typeof(SecureEnvelope));
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("UsernameHash", pUsernameHash);
			serializationInfo.AddValue("PasswordHash", pPasswordHash);
			serializationInfo.AddValue("RequestEnvelope", pLicensingRequestEnvelope);
		}
	}
}
