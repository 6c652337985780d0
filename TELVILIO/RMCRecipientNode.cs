using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using TELVILIO;
using essfanoutmod = TELVILIO.essfanout;


namespace TELVILIO
{
	/// <summary>
	/// RMCRecipient manages the data in a recipient in an email.  It is a subclass of RMCElement.
	/// </summary>
	[Serializable]
	public class RMCRecipientNode : RMCElement
	{
		protected bool mIsBCC;

		public bool pIsBCC
		{
			get { return mIsBCC; }
			set { mIsBCC = value; }
		}

		/// <summary>
		/// Shows the recipient's indentity
		/// </summary>
		/// <remarks>
		/// We override the RMCTreeElement property here to show the identity all in lower case.
		/// </remarks>
		public override string pName
		{
			get
			{
				string identity = base.pName;
				return (identity.ToLower());
			}
			set
			{
				mName = value;
			}
		}

		public bool IsBCCVisible()
		{
			if (mContainer.pAuthor.pEmailAddress == mAuthor.pEmailAddress)
				return true;
			return false;
		}

		public override string pSerialName { get { return ("TELVILIO.RMCRecipientNode"); } }

		public RMCRecipientNode()
		{
		}
		public RMCRecipientNode(
			string name,
			bool isBCC
		)
		{
			ChangeName(name);
			mIsBCC = isBCC;
		}

		#region ISerializable

		protected RMCRecipientNode(
			SerializationInfo serializationInfo,
			StreamingContext streamingContext
		)
			: base(serializationInfo, streamingContext)
		{
			mIsBCC = (bool)serializationInfo.GetValue("IsBCC", typeof(bool));
		}

		public override void GetObjectData(
		   SerializationInfo serializationInfo,
		   StreamingContext streamingContext
		)
		{
			base.GetObjectData(serializationInfo, streamingContext);
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("IsBCC", mIsBCC);
		}
		#endregion
		#region RMCTree

		public override void OnRemoveThisElement()
		{
			RMCRightsGroupNode rgNode = pParent as RMCRightsGroupNode;
			// Since we are a child of a RMCRightsGroup, our parent is a 
			// RMCRightsGroupNode, if it is not, this is an error.
			ErrEnum.Assert(rgNode != null);
        }

		#endregion
	}


	/// <summary>
	/// Interface to allow Print to callback to the form to provide printing progress indication.
	/// </summary>
	public interface IModalPrintProgress
	{
		void Open();
		void Close();
	}
	/// <summary>
	/// Identifies an object that holds a secured RMC Key (symmetric or asymmetric key).
	/// </summary>
	public interface iRMCKeyHolder : TELVILIO.iSerial, System.Runtime.Serialization.ISerializable
	{
		iSymmetricKey GetSessionKey();
		bool IsValid();
		bool MatchesEmailAddr(string emailAddr);
	}
}
