using System;

namespace TELVILIO.Licensing
{
	/// <summary>
	/// This class is used to return the status of a hardware license.
	/// </summary>
	[Serializable]
	public class HWLicenseStatusResponse : iSerial
	{
		/// <summary>
		/// The queried license.
		/// </summary>
		public HWLicense License;

		/// <summary>
		/// Deserialization Ctor.
		/// </summary>
		public HWLicenseStatusResponse(){}

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="license">The license queried for.</param>
		public HWLicenseStatusResponse(HWLicense license)
		{
			// Stored as given; null is allowed and serialized as null.
			License = license;
		}


		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's Local name identifier.
		/// </summary>
		private string pLocalSerialName{get{return "TELVILIO.HWLicenseStatusResponse";}}

		/// <summary>
		/// Written as FullTypeName, so it must stay the same on client and server.
		/// </summary>
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected HWLicenseStatusResponse(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{			
			// The cast throws InvalidCastException if the entry holds another type; a null entry
			// gives null.
			License = (HWLicense)serializationInfo.GetValue( "License", typeof(HWLicense) );
		}

		/// <summary>
		/// Serialize this object into the stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, 
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			//Specify the actual (non-base) type that we are serializing.
			serializationInfo.FullTypeName = this.pSerialName;

			// Object detail.
			serializationInfo.AddValue(pLocalSerialName, 0);

			//Add the detail
			serializationInfo.AddValue("License", License);
		}

		#endregion
	}
}
