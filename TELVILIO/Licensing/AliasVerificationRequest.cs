/*
 * Bundles an AliasVerification, the computer name and a public key into one serializable request.
 * GetObjectData writes the three fields under fixed keys and the protected constructor reads them
 * back under the same keys, so a renamed or added field must change in both places. The stream
 * names the type by its serial name, not its CLR name.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// Sends an alias verification to the server to be renewed.
	/// </summary>
	[Serializable]
	public class AliasVerificationRequest : iSerial, ISerializable
	{
		public AliasVerification Verification;
		public string ComputerName;
		public iPublicKey ResponseKey;
		public AliasVerificationRequest() {}
		public AliasVerificationRequest(AliasVerification verification, string computername, iPublicKey responsekey)
		{
			Verification = verification; ComputerName = computername; ResponseKey = responsekey;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.AliasVerificationRequest"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected AliasVerificationRequest(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Verification = serializationInfo.GetValue("Verification", typeof(AliasVerification)) as AliasVerification;
			ComputerName = serializationInfo.GetString("ComputerName");
			// The as-cast yields null for a stored object that does not implement iPublicKey,
			// instead of throwing.
			ResponseKey = serializationInfo.GetValue("ResponseKey", typeof(iPublicKey)) as iPublicKey;
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// FullTypeName is set first, so the serial name, not the CLR name, is recorded for
			// this object.
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Verification", Verification);
			serializationInfo.AddValue("ComputerName", ComputerName);
			serializationInfo.AddValue("ResponseKey", ResponseKey);
		}
	}
}
