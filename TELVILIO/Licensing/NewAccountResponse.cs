/*
 * Reports whether a new-account request succeeded, using a single boolean that is serialized with
 * a version entry.
 */
namespace TELVILIO.Licensing
{
	using System;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Summary description for NewAccountResponse.
	/// </summary>
	[Serializable()]	
	public class NewAccountResponse : iSerial
		, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// False by default, so a response made with the parameterless constructor reads as a
		/// failure.
		/// </summary>
		public bool Successful;

		public NewAccountResponse()
		{
		}

		public NewAccountResponse(bool successful)
		{
			Successful = successful;
		}

		#region iSerial Members

		private string pLocalSerialName { get { return "TELVILIO.NewAccountResponse"; } }
		public string pSerialName { get { return pLocalSerialName; } }

		#endregion

		#region ISerializable Members
		
		protected NewAccountResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			Successful = serializationInfo.GetBoolean("Successful");
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);	//	Version Number
			serializationInfo.AddValue("Successful", Successful);
		}
		#endregion
	}
}
