/*
 * Per-file header that lets recipients recover the container's symmetric session key. At authoring
 * time, the constructor builds one key holder per recipient public key, each holding the session
 * key encrypted to that key. It also seals the session-key user list for the key server: encrypted
 * to the server's public key and signed by the author. GetSessionKey later drops invalid holders,
 * imports their certificates and tries the holders locally. Only if none yields a key does it send
 * the sealed list to the key server and decrypt the returned key with the user's own alias key
 * pair. The object is serialized with a class version so that older headers still load.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Windows.Forms;

using ZalraRio;
using TELVILIO.esskeyservice;
using TELVILIO.essfanout;

// RMCHeader - header portion of an RMFile
namespace TELVILIO
{
    [Serializable]
    public class RMCHeader : iSerial, ISerializable
    {
        public IList pKeyHolderList { get { return mKeyHolderList; } }

        public bool pAllowServerKey { get { return mAllowServerKey; } }

        /// <summary>
        /// Returns the existing holder whose certificate has the same public key, so each distinct
        /// key gets only one holder even when it arrives through both an alias and a cert bundle.
        /// Otherwise it creates, initializes and appends a new holder that wraps sessionKey.
        /// </summary>
        private iRMCKeyHolder AffirmUserKeyHolder(CertifiedUser cert, iSymmetricKey sessionKey)
        {
            RMCUserKeyHolder userKeyHolder;

            foreach (iRMCKeyHolder keyHolder in mKeyHolderList)
            {
                userKeyHolder = keyHolder as RMCUserKeyHolder;

                if (userKeyHolder != null && userKeyHolder.mCertifiedUser.pPublicKey.IsMatch(cert.pPublicKey))
                    return keyHolder;
            }

            userKeyHolder = new RMCUserKeyHolder();

            userKeyHolder.Init(cert, sessionKey);

            mKeyHolderList.Add(userKeyHolder);

            return userKeyHolder;
        }

        /// <summary>
        /// Pruning runs first, so holders whose certificate conflicts with the local alias for that
        /// address are never tried.
        /// </summary>
        public iSymmetricKey GetSessionKey()
        {
            DebugLog.BeginMethodEntry("GetSessionKey ()");

            PruneInvalidKeyHolders();

            ImportPublicKeys();

            // Try to find the session key locally, stopping when we find one.
            for (int i = mKeyHolderList.Count - 1; i >= 0; --i)
            {
                // The list is walked from its end, so the most recently added holders are tried
                // first; entries that are not key holders are skipped.
                iRMCKeyHolder holder = mKeyHolderList[i] as iRMCKeyHolder;

                if (holder != null)
                {
                    iSymmetricKey sessionKey = holder.GetSessionKey();

                    if (sessionKey != null)
                        return sessionKey;
                }
            }

            // Create the key server request
            KeyServerRequest keyServerRequest = new KeyServerRequest();

            keyServerRequest.pListAuthor = pListAuthor;
            keyServerRequest.pSessionKeyUserListEnvelope = mSessionKeyUserListEnvelope;
            keyServerRequest.pCertifiedUserList = LicenseClientAPI.pSingle.pCertifiedUserList;

            // Send this request object to the key server
            TELVILIOKeyService keyService = new TELVILIOKeyService();

            keyService.Url = ServerURL.GetKeyServerURL();

            // Both the request and the response travel as serialized byte arrays.
            byte[] keyServerResponseBytes = keyService.GetSessionKey(SerialMgr.SerialToBytes(keyServerRequest));

            ErrEnum.Assert(keyServerResponseBytes != null, ErrEnum.eType.DECRYPT_ERROR);

            // The return value should be a properly formed key server response.
            KeyServerResponse keyServerResponse = SerialMgr.SerialFromBytes(keyServerResponseBytes) as KeyServerResponse;

            // Each failure branch logs and reports through ErrEnum.Assert. A null response and the
            // INVALID state use DECRYPT_ERROR, while NOT_RECIPIENT uses NO_DECRYPT_RIGHTS.
            if (keyServerResponse == null)
            {
                DebugLog.WriteLine("Ach!  There was a problem on the key server.");
                DebugLog.WriteLine("keyServerResponse was null.");

                ErrEnum.Assert(false, ErrEnum.eType.DECRYPT_ERROR);
            }
            
            if (keyServerResponse.pState == KeyServerResponse.eState.INVALID)
            {
                DebugLog.WriteLine("keyServerResponse was INVALID.");

                ErrEnum.Assert(false, ErrEnum.eType.DECRYPT_ERROR);
            }

            if (keyServerResponse.pState == KeyServerResponse.eState.NOT_RECIPIENT)
            {
                DebugLog.WriteLine("keyServerResponse was NOT_RECIPIENT.");

                ErrEnum.Assert(false, ErrEnum.eType.NO_DECRYPT_RIGHTS);
            }

            DebugLog.WriteLine("No problems with the key server.");

            string emailAddr = keyServerResponse.pUserEmailAddress;

            DebugLog.WriteLine("Email alias name: {0}", emailAddr);

            // The response names a user address; the matching local alias supplies the key pair
            // used on the last line to decrypt the returned session key.
            UserEmailAlias userEmailAlias = LicenseClientAPI.pSingle.GetUserEmailAlias(emailAddr);

            if (userEmailAlias == null)
            {
                DebugLog.WriteLine("Email alias could not be deserialized for some reason.");

                ErrEnum.Assert(false, ErrEnum.eType.DECRYPT_ERROR);
            }

            // If it doesn't exist, assign a tracking id and attempt fanout
            if (TaceoPrefs.pSingle.AnonTracking && TaceoPrefs.pSingle.TrackingId == Guid.Empty)
            {
                // The new id is generated only when tracking is enabled and no id exists yet.
                TaceoPrefs.pSingle.TrackingId = Guid.NewGuid();

                TELVILIOFanOut telvilioFanOut = new TELVILIOFanOut();

                telvilioFanOut.Url = ServerURL.GetFanOutURL();

                // Sends the header's stored tracking id together with this user's new id, with
                // IsFanOutTest marking test traffic. The id is saved only on a reply starting with
                // "Success"; otherwise it is reset to Empty so a later call tries again.
                string status = telvilioFanOut.FanOut(mAnonTrackingId, TaceoPrefs.pSingle.TrackingId, IsFanOutTest());

                // Save prefs if successful so we don't send the same thing twice.  Otherwise, roll back tracking id
                if (status != null && status.StartsWith("Success"))
                    PrefMgr.pSingle.SavePrefs();
                else
                    TaceoPrefs.pSingle.TrackingId = Guid.Empty;
            }

            DebugLog.EndMethodEntry();

            return keyServerResponse.pEncryptedSessionKey.GetSessionKey(userEmailAlias.pKeyPair);
        }

        /// <summary>
        /// Passes each user key holder's certificate to CertBundle.ImportCert; other holder kinds
        /// are skipped.
        /// </summary>
        protected void ImportPublicKeys()
        {
            foreach (iRMCKeyHolder keyHolder in mKeyHolderList)
            {
                RMCUserKeyHolder userKeyHolder = keyHolder as RMCUserKeyHolder;

                if (userKeyHolder != null)
                    CertBundle.ImportCert(userKeyHolder.mCertifiedUser);
            }
        }

        /// <summary>
        /// Case-insensitive suffix test on the author's address; otherwise the result depends on
        /// whether this user has a TELVILIO alias.
        /// </summary>
        private bool IsFanOutTest()
        {
            // Token file test
            if (pListAuthor.pEmailAddress.ToLower().EndsWith("@vendor.example"))
                return true;

            // TELVILIO email alias is test
            return LicenseClientAPI.pSingle.HasTELVILIOAlias();
        }

        /// <summary>
        /// Builds a new ArrayList instead of removing in place, so afterwards mKeyHolderList holds
        /// only the holders whose IsValid returned true.
        /// </summary>
        protected void PruneInvalidKeyHolders()
        {
            IList validList = new System.Collections.ArrayList();

            foreach (iRMCKeyHolder keyHolder in mKeyHolderList)
            {
                if (keyHolder.IsValid())
                    validList.Add(keyHolder);
            }

            mKeyHolderList = validList;
        }

        /// <summary>
        /// The field initializer also runs for the deserialization constructor, so a header written
        /// at version 0 loads with the server key allowed.
        /// </summary>
        protected bool mAllowServerKey = true;

        protected IList mKeyHolderList;

        /// <summary>
        /// Empty means the author had no tracking id.
        /// </summary>
        protected Guid mAnonTrackingId = Guid.Empty;

        public CertifiedUser pListAuthor;

        /// <summary>
        /// The session-key user list, encrypted for the key server and signed by the author;
        /// GetSessionKey sends it unchanged in each request.
        /// </summary>
        protected SecureEnvelope mSessionKeyUserListEnvelope;

        public RMCHeader()
        {
        }

        /// <summary>
        /// The caller needs an alias for the container author's address, because that alias's key
        /// pair signs the list.
        /// </summary>
        public RMCHeader(RMContainer container, bool allowServerKey)
        {
            // The RMContainer author is the author for the SKUL.
            string authorEmail = container.pAuthor.pEmailAddress;

            UserEmailAlias myAlias = LicenseClientAPI.pSingle.GetUserEmailAlias(authorEmail);

            // Since we authored it, it should be there.
            ErrEnum.Assert(myAlias != null);

            // Set the author of the RMCHeader.
            pListAuthor = myAlias.pCertifiedUser;

            // Assign the list of recipient key holder lists
            mKeyHolderList = container.pKeyHolderList;

            // First, find out who these folks are
            SessionKeyUserList sessionKeyUserList = container.CreateSessionKeyUserList();

            // For each email address in the SKUL, try to build user key holders.
            IList emailAddrList = sessionKeyUserList.GetEmailAddrList();

            // Here only addresses with a local alias get a holder. The next loop adds one for each
            // certificate in a cert bundle for the address, and AffirmUserKeyHolder collapses
            // duplicates by public key.
            foreach (string emailAddr in emailAddrList)
            {
                if (LicenseClientAPI.pSingle.HasEmailAlias(emailAddr))
                {
                    UserEmailAlias recipientAlias = LicenseClientAPI.pSingle.GetUserEmailAlias(emailAddr);

                    if (recipientAlias != null)
                        AffirmUserKeyHolder(recipientAlias.pCertifiedUser, container.pSymmetricKey);
                }
            }

            // like above, but with cert bundles
            foreach (string emailAddr in emailAddrList)
            {
                if (CertBundle.Exists(emailAddr))
                {
                    CertBundle bundle = CertBundle.Get(emailAddr);

                    foreach (CertifiedUser user in bundle.pCertList)
                        AffirmUserKeyHolder(user, container.pSymmetricKey);
                }
            }

            // Server key use needs both the caller and the container to allow it. When it is not
            // allowed, the sealed envelope carries an empty list instead of the recipients.
            mAllowServerKey = allowServerKey && container.pAllowServerKey;

            // Disallow server key, if necessary
            if (!mAllowServerKey)
                sessionKeyUserList = new SessionKeyUserList();

            // Now encrypt the SKUL for transmission to the key server.
            mSessionKeyUserListEnvelope = new SecureEnvelope();

            // Encrypts first and then signs, using the symmetric cipher and hash species from the
            // current crypto preferences.
            mSessionKeyUserListEnvelope.Encrypt(
                ServerPublicKey.Get(),
                TaceoLibPrefs.pSingle.pCryptoPrefs.pSymmetricKeySpecies,
                SerialMgr.SerialToBytes(sessionKeyUserList));

            mSessionKeyUserListEnvelope.Sign(
                TaceoLibPrefs.pSingle.pCryptoPrefs.pHashSpecies,
                myAlias.pKeyPair);

            // Generate the anonymous id
            if (TaceoPrefs.pSingle.AnonTracking)
            {
                // If it doesn't exist, assign a tracking id
                if (TaceoPrefs.pSingle.TrackingId == Guid.Empty)
                {
                    // Unlike GetSessionKey, the new id is saved right away and no fan-out is sent.
                    TaceoPrefs.pSingle.TrackingId = Guid.NewGuid();
                    PrefMgr.pSingle.SavePrefs();
                }

                mAnonTrackingId = TaceoPrefs.pSingle.TrackingId;
            }
            else
            {
                mAnonTrackingId = Guid.Empty;
            }
        }
        /// <summary>
        /// Also used as FullTypeName and as the key under which the class version is stored.
        /// </summary>
        public string pSerialName { get { return "TELVILIO.RMCHeader"; } }

        // ISerializable
        protected RMCHeader(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            // Version gating: version 1 adds AllowServerKey and version 2 adds AnonTrackingId.
            // Fields that are missing keep their defaults, true and Guid.Empty.
            mKeyHolderList = (IList)serializationInfo.GetValue("KeyHolderList", typeof(IList));
            pListAuthor = (CertifiedUser)serializationInfo.GetValue("ListAuthor", typeof(CertifiedUser));
            mSessionKeyUserListEnvelope = (SecureEnvelope)serializationInfo.GetValue("UserListEnvelope", typeof(SecureEnvelope));

            if (SerialMgr.GetClassVersion(pSerialName, serializationInfo) >= 1)
                mAllowServerKey = serializationInfo.GetBoolean("AllowServerKey");

            if (SerialMgr.GetClassVersion(pSerialName, serializationInfo) >= 2)
                mAnonTrackingId = (Guid)serializationInfo.GetValue("AnonTrackingId", typeof(Guid));
            else
                mAnonTrackingId = Guid.Empty;
        }

        public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
        {
            serializationInfo.FullTypeName = pSerialName;
            // Always writes version 2, which matches the set of fields written below.
            serializationInfo.AddValue(pSerialName, 2);

            serializationInfo.AddValue("AnonTrackingId", mAnonTrackingId);
            serializationInfo.AddValue("AllowServerKey", mAllowServerKey);

            serializationInfo.AddValue("KeyHolderList", mKeyHolderList);
            serializationInfo.AddValue("ListAuthor", pListAuthor);
            serializationInfo.AddValue("UserListEnvelope", mSessionKeyUserListEnvelope);
        } 
    }
}
