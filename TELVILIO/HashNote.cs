using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	/// <summary>
	/// Closes the encrypted part of a container: read back whole, it shows that the session key
	/// decrypted the stream to its end.
	/// </summary>
	[Serializable]
	public class HashNote : iSerial, ISerializable
	{
		public HashNote()
		{
		}

		public string pSerialName
		{
			get { return "TELVILIO.HashNote"; }
		}

		protected HashNote(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
		}

		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
		}
	}
}
