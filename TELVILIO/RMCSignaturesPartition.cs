using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	/// <summary>
	/// Holds the container's signatures (RMCSignatureNode). Keeps the UNKNOWN rights schema, so rights
	/// filters skip it.
	/// </summary>
	[Serializable]
	public class RMCSignaturesPartition : RMCElement
	{
		public override string	pSerialName
		{
			get
			{
				return "TELVILIO.RMCSignaturesPartition";
			}
		}

		public RMCSignaturesPartition()
		{
		}

		#region Serialization

		protected RMCSignaturesPartition(SerializationInfo	serializationInfo,
								   StreamingContext	streamingContext)
		:	base(serializationInfo, streamingContext)
		{
		}

		public override void GetObjectData(SerializationInfo	serializationInfo,
										   StreamingContext		streamingContext)
		{
			base.GetObjectData (serializationInfo,streamingContext);
			serializationInfo.FullTypeName	= pSerialName;
		}

		#endregion Serialization

	}
}
