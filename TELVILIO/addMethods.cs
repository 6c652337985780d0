/*
 * Builds and serializes the fixed tree of elements that every new container starts with, and
 * defines RMCRootNode, the element at its top. The Partitions constructor creates the root,
 * registers it with the container, then attaches the files, rights, signatures, siglines and trash
 * nodes as the root's children. The deserialization constructor restores the six node references
 * by key, using the same keys GetObjectData writes. RMCRootNode adds only its serial name and
 * rights schema to RMCElement.
 */
#region Using Directives
using System;

using TELVILIO;
#endregion
namespace TELVILIO
{
	public partial class RMContainer
	{
		//------------------------
		// Partitions
		//------------------------
		#region Partitions
		[Serializable]
		public class Partitions : iSerial, System.Runtime.Serialization.ISerializable
		{
			//-------------------
			// Partition members
			//-------------------
			private RMCRootNode mRoot;
			private RMCFilesPartition mFiles;
			private RMCRightsGroupNode mRights;
			private RMCSignaturesPartition mSignatures;
			private RMCSiglinesPartition mSiglines;
			private RMCTrashPartition mTrash;

			//-------------------
			// Partition props
			//-------------------
			public RMCRootNode pRoot { get { return mRoot; } set { mRoot = value; } }
			public RMCFilesPartition pFiles { get { return mFiles; } set { mFiles = value; } }
			public RMCRightsGroupNode pRights { get { return mRights; } set { mRights = value; } }
			public RMCSignaturesPartition pSignatures { get { return mSignatures; } set { mSignatures = value; } }
			public RMCSiglinesPartition pSiglines { get { return mSiglines; } set { mSiglines = value; } }
			public RMCTrashPartition pTrash { get { return mTrash; } set { mTrash = value; } }

			public Partitions() {}
			/// <summary>
			/// OpenNewContainer calls this after building mAPIs, and assigns the result to
			/// mPartitions only once it returns, so nothing run from here can reach
			/// container.pPartitions yet.
			/// </summary>
			public Partitions(RMContainer container)
			{
				this.mRoot = new RMCRootNode();
				// Only the root goes straight into the container's element list; the other nodes
				// are linked in through AddChild on the root.
				container.AddElement(this.mRoot);	// required

				this.mFiles = new RMCFilesPartition();
				this.mRoot.AddChild(this.mFiles);

				// The rights node is given the container's live element list itself.
				this.mRights = new RMCRightsGroupNode(container.pRMCElements);
				this.mRoot.AddChild(this.mRights);
				// the rights node is not added to the container, because that adds all the filters for all the users
				// for the thing they added


				this.mSignatures = new RMCSignaturesPartition();
				this.mRoot.AddChild(this.mSignatures);

				this.mSiglines = new RMCSiglinesPartition();
				this.mRoot.AddChild(this.mSiglines);

				this.mTrash = new RMCTrashPartition();
				this.mRoot.AddChild(this.mTrash);
			}

			#region RequiredSerialization

			public string pSerialName
			{
				get { return "TELVILIO.RMContainer+Partitions"; }
			}

			/// <summary>
			/// Each key must match one written in GetObjectData; renaming a key on one side only
			/// stops files that were saved with the old key from loading.
			/// </summary>
			protected Partitions(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
			{
				this.mRoot = (RMCRootNode)serializationInfo.GetValue("Root", typeof(RMCRootNode));
				this.mFiles = (RMCFilesPartition)serializationInfo.GetValue("Files", typeof(RMCFilesPartition));
				this.mRights = (RMCRightsGroupNode)serializationInfo.GetValue("Rights", typeof(RMCRightsGroupNode));
				this.mSignatures = (RMCSignaturesPartition)serializationInfo.GetValue("Signatures", typeof(RMCSignaturesPartition));
				this.mSiglines = (RMCSiglinesPartition)serializationInfo.GetValue("Siglines", typeof(RMCSiglinesPartition));
				this.mTrash = (RMCTrashPartition)serializationInfo.GetValue("Trash", typeof(RMCTrashPartition));
			}

			public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
			{
				// The name uses the "+" form for a nested type, so a stored container names this
				// class the same way wherever the code lives.
				serializationInfo.FullTypeName = pSerialName;

				serializationInfo.AddValue("Root", this.mRoot);
				serializationInfo.AddValue("Files", this.mFiles);
				serializationInfo.AddValue("Rights", this.mRights);
				serializationInfo.AddValue("Signatures", this.mSignatures);
				serializationInfo.AddValue("Siglines", this.mSiglines);
				serializationInfo.AddValue("Trash", this.mTrash);
			}

			#endregion //RequiredSerialization
		}
		#endregion //Partitions
	}

	#region RMCRootNode
	[Serializable]
	public class RMCRootNode : RMCElement
	{
		//-------------------
		// RMCElement impls
		//-------------------
		public override string pSerialName { get { return "TELVILIO.RMCRootNode"; } }

		public override RightsSchemaID pRightsSchemaID { get { return RightsSchemaID.RMC; } }

		//-------------------
		// Serialization
		//-------------------
		public RMCRootNode() {}

		protected RMCRootNode(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext) {}
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
		{
			base.GetObjectData(serializationInfo, streamingContext);
			// Set after the base call, so it replaces any type name the base class wrote.
			serializationInfo.FullTypeName = pSerialName;
		}
	}
	#endregion // RMCRootNode
}
