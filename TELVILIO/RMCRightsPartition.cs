/*
 * Marks the top rights group of a container's rights tree. It adds no state to RMCRightsGroupNode
 * and only gives the stream its own serial name.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	/// <summary>
	/// The rights group at the top of the container's rights tree.
	/// </summary>
	[Serializable]
	public class RMCRightsPartition : RMCRightsGroupNode
	{
		public override string	pSerialName
		{
			get
			{
				return "TELVILIO.RMCRightsPartition";
			}
		}

		public RMCRightsPartition()
		{
		}

		#region Serialization

		/// <summary>
		/// Reads nothing of its own; all state comes from the base.
		/// </summary>
		protected RMCRightsPartition(SerializationInfo	serializationInfo,
									 StreamingContext	streamingContext)
		:	base(serializationInfo, streamingContext)
		{
		}

		public override void GetObjectData(SerializationInfo	serializationInfo,
										   StreamingContext		streamingContext)
		{
			// The base writes first, and the name is set after it, so this serial name is recorded
			// whatever the base sets.
			base.GetObjectData (serializationInfo,streamingContext);
			serializationInfo.FullTypeName	= pSerialName;
		}

		#endregion Serialization

	}
}
