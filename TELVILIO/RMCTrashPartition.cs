/*
 * A partition element that keeps the base UNKNOWN rights schema, so pHasRights is false for it. It
 * adds no state and serializes only the base fields, under its own type name.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	[Serializable]
	public class RMCTrashPartition : RMCElement
	{
		public override string	pSerialName
		{
			get
			{
				return "TELVILIO.RMCTrashPartition";
			}
		}

		public RMCTrashPartition()
		{
		}

		#region Serialization

		protected RMCTrashPartition(SerializationInfo	serializationInfo,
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
