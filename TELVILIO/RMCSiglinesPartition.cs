using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	/// <summary>
	/// Holds the container's signature lines (RMCSiglineNode). Keeps the UNKNOWN rights schema, so rights
	/// filters skip it.
	/// </summary>
	[Serializable]
	public class RMCSiglinesPartition : RMCElement
	{
		public override string	pSerialName
		{
			get
			{
				return "TELVILIO.RMCSiglinesPartition";
			}
		}

		public RMCSiglinesPartition()
		{
		}

		#region Serialization

		protected RMCSiglinesPartition(SerializationInfo	serializationInfo,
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
