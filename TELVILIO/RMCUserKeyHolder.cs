/*
 * Stores one recipient's certificate together with the container session key encrypted to that
 * certificate's public key. GetSessionKey can decrypt only on a client holding a valid alias whose
 * public key matches. IsValid lets RMCHeader drop holders that conflict with the local alias for
 * the same address.
 */
using System;
using System.Runtime.Serialization;

using ZalraRio;

namespace TELVILIO
{
    [Serializable]
    public class RMCUserKeyHolder : iRMCKeyHolder, iSerial, ISerializable
    {
        public CertifiedUser mCertifiedUser;
        public EncryptedSessionKey mEncryptedSessionKey;

		public iSymmetricKey GetSessionKey()
		{
            // After the address check, the alias is matched by public key rather than by address;
            // if no valid alias matches, null is returned.
            if (LicenseClientAPI.pSingle.HasEmailAlias(mCertifiedUser.pEmailAddress))
			{
				String  emailAddr = mCertifiedUser.pEmailAddress;

				UserEmailAlias hisAlias = null;

				foreach(UserEmailAlias alias in LicenseClientAPI.pSingle.pValidEmailAliases)
				{
					if(alias.pCertifiedUser.pPublicKey.IsMatch(mCertifiedUser.pPublicKey))
					{
						hisAlias = alias;
						break;
					}
				}

				if(hisAlias != null)
				{
					return mEncryptedSessionKey.GetSessionKey(hisAlias.pKeyPair);
				}
			}

			// no session key found
			return null;
		}

		public void Init(CertifiedUser certifiedUser, iSymmetricKey sessionKey)
		{
			mCertifiedUser = certifiedUser;
			// Overwrites the expiry on the certificate object passed in, setting it to one month
			// from today.
			mCertifiedUser.ExpiresOn = DateTime.Today.AddMonths(1);

			mEncryptedSessionKey = new EncryptedSessionKey(sessionKey, certifiedUser.pPublicKey);
		}

		public bool IsValid()
		{
			// An unsigned certificate is invalid. With no local alias for the address, the holder
			// is kept; with one, the public keys must match.
			if(!mCertifiedUser.IsSigned())
				return false;

            if (LicenseClientAPI.pSingle.HasEmailAlias(mCertifiedUser.pEmailAddress))
            {
                UserEmailAlias hisAlias = LicenseClientAPI.pSingle.GetUserEmailAlias(mCertifiedUser.pEmailAddress);

                return mCertifiedUser.pPublicKey.IsMatch(hisAlias.pCertifiedUser.pPublicKey);
            }

			return true;
		}

		public bool MatchesEmailAddr(string emailAddr)
		{
			// Case-sensitive, culture-sensitive comparison; only a result of 0 counts as a match.
			return string.Compare(mCertifiedUser.pEmailAddress, emailAddr) == 0;
		}

        #region Serializable
        public RMCUserKeyHolder()
		{
		}

        /// <summary>
        /// Reads the "Cert" and "Key" entries written by GetObjectData; no class version is stored
        /// for this type.
        /// </summary>
        protected RMCUserKeyHolder(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			mCertifiedUser = (CertifiedUser)serializationInfo.GetValue("Cert", typeof(CertifiedUser));
			mEncryptedSessionKey = (EncryptedSessionKey)serializationInfo.GetValue("Key", typeof(EncryptedSessionKey));
		}

        // iSerial
        public string pSerialName { get { return "TELVILIO.RMCUserKeyHolder"; } }

        // ISerializable
        public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            serializationInfo.FullTypeName = pSerialName;
            serializationInfo.AddValue("Cert", mCertifiedUser);
            serializationInfo.AddValue("Key", mEncryptedSessionKey);
        } 
        #endregion
    }
}
