using System;
using System.Collections;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for SessionKeyUserList.
	/// </summary>
	[Serializable]
	public class SessionKeyUserList : iSerial
	{

		#region Data

		/// <summary>
		/// The session key
		/// </summary>
		protected iSymmetricKey mSessionKey;

		/// <summary>
		/// List of qualifiers
		/// </summary>
		protected IList mQualifierList;

		#endregion

		#region Constructors

		/// <summary>
		/// Deserialization
		/// </summary>
		public SessionKeyUserList()
		{
			// create a list
			mQualifierList = new ArrayList();
		}

		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="sessionKey"></param>
		public SessionKeyUserList( iSymmetricKey sessionKey)
		{
			// One session key is shared by every user who matches any qualifier in the list.
			mSessionKey = sessionKey;

			// create a list
			mQualifierList = new ArrayList();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Duplicates are not checked, so the same address can be added more than once.
		/// </summary>
		public void AddQualifier( UserQualifier qual )
		{
			mQualifierList.Add( qual );
		}

		/// <summary>
		/// Returns a new list in insertion order, including any duplicate addresses; changing it
		/// does not affect the qualifiers.
		/// </summary>
		public IList GetEmailAddrList()
		{
			IList addrList = new ArrayList();

			// loop through each qualifier
			foreach (UserQualifier qual in mQualifierList)
			{
				// Only the address is collected; the matching rules of each qualifier are not
				// reflected.
				addrList.Add( qual.pEmailAddress );
			}

			return addrList;
		}

		/// <summary>
		/// Get the session key for the certified user
		/// </summary>
		/// <param name="certifiedUser">the certified user</param>
		/// <returns></returns>
		public iSymmetricKey GetSessionKey( CertifiedUser certifiedUser )
		{
			// The certified user's signature must be valid before any matching; a failed assertion
			// is handled by ErrEnum.
			ErrEnum.Assert( certifiedUser.IsValid() );

			// loop through each qualifier
			foreach (UserQualifier qual in mQualifierList)
			{
				// check if the qualifier qualifies the user
				if (qual.Qualify( certifiedUser ))
				// return the session key if the user qualifies
					return mSessionKey;	
			}

			// otherwise, return null
			return null;
		}
		#endregion

		#region iSerial Interface

		/// <summary>
		/// Get the serialization class's name identifier.
		/// </summary>
		public string pSerialName { get { return "TELVILIO.SessionKeyUserList"; } }

		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected SessionKeyUserList(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{

			//Get the actual session key
			mSessionKey = (iSymmetricKey)serializationInfo.GetValue("SessionKey", typeof(iSymmetricKey));

			// Get the qualifier list
			mQualifierList = (IList)serializationInfo.GetValue("QualifierList", typeof(IList));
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

			// Add the symmetric key
			serializationInfo.AddValue("SessionKey", mSessionKey);

			// Add the qualifier list
			serializationInfo.AddValue("QualifierList", mQualifierList);
		}

		#endregion
	}
}
