/*
 * A partition element whose rights schema is RMC, so pHasRights is true for it. It adds no state
 * and serializes only the base fields, under its own type name.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	[Serializable]
	public class RMCFilesPartition : RMCElement
	{
		public override string	pSerialName
		{
			get
			{
				return "TELVILIO.RMCFilesPartition";
			}
		}

		public override RightsSchemaID	pRightsSchemaID
		{
			get
			{
				return RightsSchemaID.RMC;
			}
		}

		public RMCFilesPartition()
		{
		}

		#region Serialization

		protected RMCFilesPartition(SerializationInfo	serializationInfo,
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
