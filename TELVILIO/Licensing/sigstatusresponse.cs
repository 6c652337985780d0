/*
 * Reports whether a signature is valid, plus an error message, written and read by key through
 * ISerializable.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TELVILIO.Licensing
{
	[Serializable]
	public class SigStatusResponse : iSerial, ISerializable
	{
		public bool Valid;
		public string ErrorMessage;
		/// <summary>
		/// Leaves Valid false and ErrorMessage null.
		/// </summary>
		public SigStatusResponse() {}
		public SigStatusResponse(bool valid, string errormessage)
		{
			Valid = valid; ErrorMessage = errormessage;
		}
		private string pLocalSerialName
		{
			get { return "TELVILIO.SigStatusResponse"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		protected SigStatusResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Valid = serializationInfo.GetBoolean("Valid");
			ErrorMessage = serializationInfo.GetString("ErrorMessage");
		}
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			// Writes 0 under the serial name as a version entry before the fields, the pattern
			// CertBundle uses with version 1 to decide which keys to read.
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Valid", Valid);
			serializationInfo.AddValue("ErrorMessage", ErrorMessage);
		}
	}
}
