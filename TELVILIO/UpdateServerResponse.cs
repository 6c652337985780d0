namespace TELVILIO
{
	using System;
	using System.Text;
	using System.Runtime.Serialization;
	
	/// <summary>
	/// Summary description for UpdateServerResponse.
	/// </summary>
	[Serializable()] public class UpdateServerResponse : iSerial, ISerializable
	{
		public		bool		mInvalidVersionInfo;	//	it's invalid.
		public		bool		mNeedsUpdate;			//	Does this instance need to update?
		/// <summary>
		/// Starts empty rather than null, so a default response serializes an empty URL.
		/// </summary>
		public		string		pURL = String.Empty;	//	The URL for the update.
		public		bool		pAutoUpdate;			//	Should the client app try to install the update?

		public UpdateServerResponse()
		{
		}

		#region iSerial Members

		public string pSerialName
		{
			get { return "TELVILIO.UpdateServerResponse"; }
		}

		#endregion

		#region ISerializable Members

		protected UpdateServerResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			mInvalidVersionInfo = serializationInfo.GetBoolean("InvalidVersionInfo");
			mNeedsUpdate = serializationInfo.GetBoolean("NeedsUpdate");
			pURL = serializationInfo.GetString("URL");
			pAutoUpdate = serializationInfo.GetBoolean("AutoUpdate");
		}

		/// <summary>
		/// The constructor reads all four keys unconditionally, so data missing any of them fails
		/// to load. The keys must match exactly.
		/// </summary>
		public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName	=	pSerialName;
			serializationInfo.AddValue("InvalidVersionInfo", mInvalidVersionInfo);
			serializationInfo.AddValue("NeedsUpdate", mNeedsUpdate);
			serializationInfo.AddValue("URL", pURL);
			serializationInfo.AddValue("AutoUpdate", pAutoUpdate);
		}
		#endregion
	}
}
