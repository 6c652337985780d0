using System;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for TimeServer.
	/// </summary>
	[Serializable]
	public class TimeServerResponse : iSerial
	{
		// in the local time zone!!!!
		public DateTime pCurrentTime;
		/// <summary>
		/// Unlike pCurrentTime, this is stored and restored as is, with no time zone conversion.
		/// </summary>
		public DateTime pServerTime;

		/// <summary>
		/// Parameterless constructor needed for deserialization; both times start as
		/// DateTime.MinValue.
		/// </summary>
		public TimeServerResponse()
		{}
		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's name identifier.
		/// </summary>
		public string pSerialName { get { return "TELVILIO.TimeServerResponse"; } }

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected TimeServerResponse(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{

			//Get the current time in the local time zone.
			pCurrentTime = serializationInfo.GetDateTime("CurrentTime").ToLocalTime();

			//Get the server time.
			pServerTime = serializationInfo.GetDateTime("ServerTime");

		}

		/// <summary>
		/// Serialize this object into the stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, 
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			//Specify the actual (non-base) type that we are serializing.
			serializationInfo.FullTypeName = this.pSerialName;

			// Written as UTC and turned back to local time on read, so the value survives a trip
			// between machines in different time zones.
			serializationInfo.AddValue("CurrentTime", pCurrentTime.ToUniversalTime());

			// Written without conversion, so its Kind and zone are whatever the sender set.
			serializationInfo.AddValue("ServerTime", pServerTime);

		}

		#endregion
	}
}
