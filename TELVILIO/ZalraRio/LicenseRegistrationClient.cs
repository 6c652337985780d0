/*
 * Wraps every call the client makes to the licensing web service and, for aliases, also writes the
 * result to local alias files. Apart from Test, each public network method runs the same round
 * trip. It builds a typed request that carries a client public key, serializes it and encrypts it
 * to ServerPublicKey. It signs the envelope with the client key pair and sends the bytes through a
 * new TELVILIOLicensingService proxy at ServerURL.GetLicensingServerURL(). It then verifies the
 * reply with the server key, decrypts it with the same key pair and casts it to the expected
 * response type. Instances hold no fields, so a single client can be reused.
 */
using System;
using System.IO;

using ZalraRio;
using TELVILIO;
using TELVILIO.Licensing;


namespace ZalraRio
{
    /// <summary>
    /// The registration server client.  All licensing-related functions are performed here
    /// through methods of this class.  The client will communicate with the registration server for
    /// all requsts done.
    /// </summary>
    public class LicenseRegistrationClient
    {
        /// <summary>
        /// The client constructor
        /// </summary>
        public LicenseRegistrationClient()
        {
        }

        /// <summary>
        /// Creates an alias under an existing user, attempting to transmit the request to the server
        /// for verification if it does not already exist
        /// </summary>
        /// <param name="email">The email address of the user to create the alias under</param>
        /// <param name="password">The password of the existing user</param>
        /// <param name="hwid">The hardware ID of the alias to create</param>
        /// <param name="forceCreateAlias">Whether to create the alias even if it already exists</param>
        /// <returns>True on success, false on failure</returns>
        public bool CreateNewAlias(string email, string password, string hwid, bool forceCreateAlias)
        {
            // Returns true only when the server replies with a certified user and both Activate
            // and Install succeed. It returns false when the alias file already exists and
            // forceCreateAlias is false, or when the reply has no user. Every failure in building
            // the alias, calling the server, or activating and installing it is rethrown as a new
            // Exception whose inner exception is the original one.
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.CreateNewAlias");

            bool bRes = false;
            UserEmailAlias alias = null;

            try
            {
                // The first UserEmailAlias constructor argument is fixed at 0 for every alias
                // created here; only email and hwid come from the caller.
                DebugLog.WriteLine("Creating the alias (in memory only)");
                // Create our new alias (in memory only)
                alias = new UserEmailAlias(0 ,email, hwid);
                DebugLog.WriteLine("Alias created successfully");

            }
            catch (Exception e)
            {
                DebugLog.WriteLine("Error creating the alias.  abort");
                if (alias != null)
                    alias = null;
                DebugLog.EndMethodEntry();
                // The message names the alias file, but this catch only wraps failures from the
                // in-memory constructor; the original error is kept as the inner exception.
                throw new Exception("Error creating the alias file.", e);
            }

            // Check if we should even attempt creation
            if (forceCreateAlias == false && File.Exists(alias.GetLicenseFileName()) == true)
            {
                // The check compares against alias.GetLicenseFileName() on disk, so an alias
                // already installed on this machine stops creation here before any server traffic,
                // unless forceCreateAlias is true.
                DebugLog.WriteLine("Alias already exists, and we're not forcing alias creation.  abort");
                DebugLog.EndMethodEntry();

                return false;
            }

            DebugLog.WriteLine("Send creation notification to the server");
            AliasCreationResponse reply;
            // Attempt to register with the server
            try
            {
                // A new RSA key pair is created on every call; its public key goes inside the
                // notification, and the helper must decrypt the reply with this same object.
                AsymmetricKeyPairRSA newKeys = new AsymmetricKeyPairRSA();
                // The password is hashed with HashUtil.StringToHashString before it leaves this
                // method. forceCreateAlias is passed as the helper's sendEmail argument, so a
                // forced creation also sets that flag in the notification.
                reply = SendAliasCreationNotification(alias.pCertifiedUser,
                            HashUtil.StringToHashString(password), forceCreateAlias, newKeys);

                DebugLog.WriteLine("Creation notification sent successfully");

            }
            catch (Exception re)
            {
                DebugLog.WriteLine("Error in process, abort");
                if (alias != null)
                    alias = null;

                DebugLog.EndMethodEntry();
                // Besides network errors, this also wraps the helper's own exceptions: a missing
                // or unverifiable envelope, Registered == false, and HWIDExists == false (which
                // has already called HWLicense.Delete).
                throw new Exception("Error contacting the licensing server.", re);
            }

            DebugLog.WriteLine("We got a response fron the server.  Let's see what's inside");
            // If there is a certified user and other information
            if (reply.User != null)
            {
                // A non-null reply.User is the only path that sets the result to true.
                DebugLog.WriteLine("There was a certified user inside! use it.");
                try
                {
                    DebugLog.WriteLine("Trying to activate the alias");
                    // Activate receives the server's certified user before Install is called, so
                    // the installed alias already carries it.
                    alias.Activate(reply.User);
                    alias.Install();

                    // bRes becomes true only after both Activate and Install have returned.
                    bRes = true;

                    // UpdateAliases runs after bRes is set. If it throws, the catch below resets
                    // bRes to false and rethrows, although the alias has already been installed.
                    DebugLog.WriteLine("Alias activated successfully");
                    // Cause the client to refresh their installed aliases
                    LicenseClientAPI.pSingle.UpdateAliases();
                }
                catch (Exception ae)
                {
                    DebugLog.WriteLine("There was an error activating the alias. abort");
                    if (alias != null)
                        alias = null;

                    // The reset has no visible effect, because the exception leaves the method
                    // before bRes is returned.
                    bRes = false;

                    DebugLog.EndMethodEntry();
                    throw new Exception("Error activating the alias.", ae);
                }

            }
            else if (forceCreateAlias == true)
            {
                // Example: forceCreateAlias = true with reply.User == null installs the alias
                // without calling Activate, and the method still returns false, because bRes is
                // never set on this branch.
                DebugLog.WriteLine("Nothing was inside, but were forcing creation, so install the unsigned alias anyway");
                try
                {
                    alias.Install();

                    DebugLog.WriteLine("Alias installed successfully");
                }
                catch (Exception ae)
                {
                    DebugLog.WriteLine("There was an error installing the alias. abort");
                    if (alias != null)
                        alias = null;

                    DebugLog.EndMethodEntry();
                    // Install failures on the forced path reuse the activation message, so callers
                    // cannot tell the two cases apart from the message text.
                    throw new Exception("Error activating the alias.", ae);
                }
            }

            // Every path that reaches this point without throwing logs and returns here: true
            // after a successful activation, false when the reply had no user.
            DebugLog.WriteLine("Nothing was inside the reply. return " + bRes);
            DebugLog.EndMethodEntry();
            return bRes;
        }

        /// <summary>
        /// Checks to see if the SIG file already exists
        /// </summary>
        /// <returns>True if the SIG file exists, false if it does not</returns>
        public bool SigFileExists()
        {
            // Reads only the local file at SigFile.SigFilePath; the server is not contacted.
            return (File.Exists(SigFile.SigFilePath));
        }

        /// <summary>
        /// Checks to see Sig Status
        /// </summary>
        /// <returns>Returns true if there are accounts left, false if there are no more accounts</returns>
        public bool CheckSigStatus(SecureEnvelope sig)
        {
            // Forwards to GetSigStatus, which makes a full server round trip with a newly
            // generated key pair on each call.
            return GetSigStatus(sig);
        }

        /// <summary>
        /// Lets the client create new accounts under a SIG file by passing in the SIG file.
        /// </summary>
        /// <param name="sig">Secure Envelope containing the SIG file.</param>
        /// <param name="firstname">First name for the child account</param>
        /// <param name="lastname">Last name for the child account</param>
        /// <param name="email">The email for the child account</param>
        /// <param name="hwid">Hardware ID for the child account</param>
        /// <param name="computername">Computer name for the child account</param>
        /// <returns>The ChildAccount response from the server.</returns>
        public ChildAccountResponse CreateSigAccount(SecureEnvelope sig, string firstname, string lastname,
                                                     string email, string password, string hwid, string computername)
        {
            // The arguments are reordered: password moves from before hwid to the last position,
            // matching RequestChildAccount's passhash parameter.
            return RequestChildAccount(sig, firstname, lastname, email, hwid, computername, password);
        }




        /// <summary>
        /// Logs an existing user into their main account on the server. Returns information about that account, as well as creates a SIG file
        /// that can be used to create sub accounts off of the main account.
        /// </summary>
        /// <param name="email">The email address of the user to login with</param>
        /// <param name="password">The password of the existing user</param>
        /// <returns>The login response from the server</returns>
        public LoginResponse Login(string email, string password, TELVILIO.iAsymmetricKeyPair keypair)
        {
            // The caller supplies the key pair. Its private half signs the request and decrypts
            // the reply, while only its public half goes into the LoginRequest.
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.Login");

            // The password is put into the request exactly as passed; no hashing happens in this
            // method.
            LoginRequest reg = new LoginRequest(email, password, keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a new login request");
            SecureEnvelope sendEnvelope = new SecureEnvelope();

            DebugLog.WriteLine("Serializing Login Request");
            byte[] serialReg = SerialMgr.SerialToBytes(reg);

            DebugLog.WriteLine("Encrypting serialized login request in a secure envelope");
            // The serialized request is encrypted to the server's public key using the
            // AESRijndael256 species, so only the holder of the matching server key can read it.
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            // Signing comes after encryption, so the signature covers the envelope as it is sent,
            // made with the caller's key pair.
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);


            DebugLog.WriteLine("Serializing secure envelope");
            // The whole envelope is serialized again, because the web service method takes and
            // returns raw byte arrays.
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            // A new proxy is created and its Url read on every call; nothing is cached between
            // requests.
            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            // The call is synchronous; transport exceptions from the proxy are not caught here and
            // reach the caller directly.
            byte[] regbsenv = regserver.Login(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            // The "as" cast yields null if the bytes deserialize to some other type; the next
            // check turns that into an exception.
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            // This exception carries no message, so callers see only the generic text for a
            // missing or mistyped envelope.
            if (resultenv == null) throw new Exception();

            DebugLog.WriteLine("Verifying envelope signature.");
            // The signature is checked against the server key before anything is decrypted, so a
            // reply not signed by the server is rejected without reading its payload.
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();

            DebugLog.WriteLine("Decrypting envelope.");
            // Decryption uses the same key pair whose public key was embedded in the request,
            // which is why the caller must pass one object through the whole exchange.
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            LoginResponse resultregi = SerialMgr.SerialFromBytes(resultreg) as LoginResponse;

            DebugLog.WriteLine("Checking Result");
            // A login the server rejects is reported only by this exception. When it returns, the
            // method gives back the whole response, Successful == true included.
            if (resultregi.Successful == false)
            {
                DebugLog.WriteLine("Uh oh!");

                DebugLog.EndMethodEntry();
                throw new Exception("Login Failed");
            }

            DebugLog.EndMethodEntry();
            return resultregi;
        }


        /// <summary>
        /// Registers a new user on the server.  Throws if the registration was not successful.
        /// </summary>
        /// <param name="email">Email of the user that's being sent</param>
        /// <param name="password">Password of the user to be sent</param>
        public void CreateNewAccount(string fName, string lName, string email, string password,
                                     string company, string phone, bool newsletter, TELVILIO.iAsymmetricKeyPair keypair)
        {
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.CreateNewAccount");

            // Every profile field plus the newsletter flag and the public key travel in one
            // request, under the same envelope scheme as Login.
            NewAccountRequest reg = new NewAccountRequest(fName, lName, email, password, company, phone, newsletter, keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a new account request");
            SecureEnvelope sendEnvelope = new SecureEnvelope();

            DebugLog.WriteLine("Serializing NewAccountRequest");
            byte[] serialReg = SerialMgr.SerialToBytes(reg);

            DebugLog.WriteLine("Encrypting serialized registration request in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);


            DebugLog.WriteLine("Serializing secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            // Only the service method differs from Login; the envelope handling on both sides is
            // identical.
            byte[] regbsenv = regserver.CreateNewAccount(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();

            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();

            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            NewAccountResponse resultregi = SerialMgr.SerialFromBytes(resultreg) as NewAccountResponse;

            DebugLog.WriteLine("Checking Result");
            // The method returns nothing, so success is signalled only by the absence of an
            // exception.
            if (resultregi.Successful == false)
            {
                DebugLog.WriteLine("Uh oh!");

                DebugLog.EndMethodEntry();
                throw new Exception("New Account Registration Failed");
            }

            DebugLog.EndMethodEntry();
        }


        public HWLicenseStatusResponse SendHWLicenseStatusRequest(string email, string password, string hwid, string computerName, TELVILIO.iAsymmetricKeyPair keypair)
        {
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.ActivateHWLicense");

            DebugLog.WriteLine("Checking status of existing License");
            LicenseClientAPI client = LicenseClientAPI.pSingle;


            // DateTime.MinValue.ToLongDateString() fills the date position. Its text depends on
            // the current culture, so the string sent can differ between machines.
            HWLicenseStatusRequest reg = new HWLicenseStatusRequest(email, password, hwid, computerName, DateTime.MinValue.ToLongDateString(), keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a registration request");
            SecureEnvelope sendEnvelope = new SecureEnvelope();


            DebugLog.WriteLine("Serializing HW License Status request");
            byte[] serialReg = SerialMgr.SerialToBytes(reg);

            DebugLog.WriteLine("Encrypting serialized registration request in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);


            DebugLog.WriteLine("Serializing secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            // The reply goes through the same null and signature checks as the other requests
            // before it is decrypted.
            byte[] regbsenv = regserver.GetHardwareLicenseStatus(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();


            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();


            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            HWLicenseStatusResponse resultregi = SerialMgr.SerialFromBytes(resultreg) as HWLicenseStatusResponse;

            // Success is judged only by a non-null License; when it is non-null, the full response
            // is returned without checking its other fields.
            if (resultregi.License != null)
            {
                return resultregi;

            }
            else
                throw new Exception("There was an error contacting the licensing server");
        }




        /// <summary>
        /// Helper method to send a notification to the server regarding the installation of an alias (expected) request
        /// </summary>
        /// <param name="user">The certified user of the alias being created</param>
        /// <returns>The alias creation response returned from the server</returns>
        private AliasCreationResponse SendAliasCreationNotification(CertifiedUser user, string password, bool sendEmail, TELVILIO.iAsymmetricKeyPair keypair)
        {
            // Private helper called only by CreateNewAlias. It throws instead of returning a
            // failed response, so any response it returns has Registered and HWIDExists both true.
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.ValidateAlias");

            // The password argument is expected to be hashed already; CreateNewAlias passes the
            // output of HashUtil.StringToHashString.
            AliasCreationNotification request = new AliasCreationNotification(user, password, keypair.CreatePublicKey(), sendEmail);


            DebugLog.WriteLine("Creating a creation notification");
            SecureEnvelope sendEnvelope = new SecureEnvelope();

            DebugLog.WriteLine("Serializing creation notification");
            byte[] serialReg = SerialMgr.SerialToBytes(request);

            DebugLog.WriteLine("Encrypting serialized creation notification in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);

            DebugLog.WriteLine("Serializing signed secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();


            DebugLog.WriteLine("Sending the request");
            byte[] regbsenv = regserver.RegisterNewAlias(regsenv);


            DebugLog.WriteLine("Attempting to deserialize envelope...");
            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();


            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();


            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);


            DebugLog.WriteLine("Deserializing the response");
            TELVILIO.Licensing.AliasCreationResponse response = SerialMgr.SerialFromBytes(resultreg) as TELVILIO.Licensing.AliasCreationResponse;

            DebugLog.WriteLine("Checking the response");
            // Registered == false is checked first, so a response that fails both checks reports
            // the registration error.
            if (response.Registered == false)
            {
                DebugLog.WriteLine("Uh oh");
                DebugLog.EndMethodEntry();
                throw new Exception("There was an error notifying the server of your new alias");
            }

            DebugLog.WriteLine("Checking to be sure the hardware license exists");
            if (response.HWIDExists == false)
            {
                DebugLog.WriteLine("The hardware ID for this computer does not exist in the database");
                // HWLicense.Delete runs before the exception is thrown, so its effect stays in
                // place even though the caller only sees a failure.
                HWLicense.Delete();

                DebugLog.EndMethodEntry();
                throw new Exception("The hardware ID for this computer does not exist in the database");
            }



            DebugLog.EndMethodEntry();
            return response;
        }


        /// <summary>
        /// Checks the status of  an alias by sending it to the server for validation.
        /// If the alias is marked as valid, it is returned as being valid (along with
        /// other account information)
        /// </summary>
        /// <param name="user">The certified user of the alias to be inspected</param>
        /// <returns>The certified user returned from the server, with all fields updated</returns>
        public CertifiedUser CheckAliasStatus(CertifiedUser user, TELVILIO.iAsymmetricKeyPair keypair)
        {
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.CheckAliasStatus");


            // Only the email address and hardware ID of the given user are sent. The value
            // returned is the server's CertifiedUser, not the object passed in.
            AliasStatusRequest request = new AliasStatusRequest(user.pEmailAddress, user.pHardwareID, keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a creation notification");
            SecureEnvelope sendEnvelope = new SecureEnvelope();

            DebugLog.WriteLine("Serializing creation notification");
            byte[] serialReg = SerialMgr.SerialToBytes(request);

            DebugLog.WriteLine("Encrypting serialized creation notification in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);

            DebugLog.WriteLine("Serializing signed secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            byte[] regbsenv = regserver.GetAliasStatus(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();

            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();

            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            AliasStatusResponse response = SerialMgr.SerialFromBytes(resultreg) as AliasStatusResponse;

            DebugLog.WriteLine("Checking the response");
            // A null CertUser is the only server-side failure signal checked; it becomes an
            // exception rather than a null return.
            if (response.CertUser == null)
            {
                DebugLog.WriteLine("Uh oh");
                DebugLog.EndMethodEntry();
                throw new Exception("There was an error getting the status of your aliases");
            }


            DebugLog.EndMethodEntry();
            return response.CertUser;
        }

        public AliasVerification VerifyAlias(AliasVerification verify, TELVILIO.iAsymmetricKeyPair keypair)
        {
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.CheckAliasStatus");

            // The local machine name from ComputerName.GetComputerName() is added to the request
            // next to the caller's AliasVerification.
            AliasVerificationRequest request = new AliasVerificationRequest(verify, ComputerName.GetComputerName(), keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a creation notification");
            SecureEnvelope sendEnvelope = new SecureEnvelope();

            DebugLog.WriteLine("Serializing creation notification");
            byte[] serialReg = SerialMgr.SerialToBytes(request);

            DebugLog.WriteLine("Encrypting serialized creation notification in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);

            DebugLog.WriteLine("Serializing signed secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            byte[] regbsenv = regserver.VerifyAilias(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();

            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();

            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            AliasVerificationResponse response = SerialMgr.SerialFromBytes(resultreg) as AliasVerificationResponse;

            DebugLog.WriteLine("Checking the response");
            // When Verified is non-null, the server's AliasVerification object is returned instead
            // of the one passed in.
            if (response.Verified == null)
            {
                DebugLog.WriteLine("Uh oh");
                DebugLog.EndMethodEntry();
                throw new Exception("There was an error getting the status of your aliases");
            }


            DebugLog.EndMethodEntry();
            return response.Verified;
        }




        /// <summary>
        /// Acquire a new SIG file containing the first account. Once this method has been called, the client
        /// can create new accounts under the already existing account.  This action may only be taken ONCE per main account.
        /// </summary>
        /// <param name="email">Email of the account owner acquiring the SIG</param>
        /// <param name="passhash">Password of the account owner acquiring the SIG</param>
        /// <returns>Returns the specified SIG file.</returns>
        public SecureEnvelope GetSigFile(string email, string passhash)
        {
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.GetSigFile");

            // Unlike Login, this method generates its own key pair, so callers need none. The pair
            // exists only for this exchange and is dropped afterwards.
            TELVILIO.iAsymmetricKeyPair keypair = new TELVILIO.AsymmetricKeyPairRSA();

            DebugLog.WriteLine("Checking status of existing License");
            LicenseClientAPI client = LicenseClientAPI.pSingle;


            // passhash is sent as given; this method does not hash it.
            SigFileRequest reg = new SigFileRequest(email, passhash, keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a registration request");
            SecureEnvelope sendEnvelope = new SecureEnvelope();


            DebugLog.WriteLine("Serializing HW License Status request");
            byte[] serialReg = SerialMgr.SerialToBytes(reg);

            DebugLog.WriteLine("Encrypting serialized sig request in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);


            DebugLog.WriteLine("Serializing secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            byte[] regbsenv = regserver.RequestSigFile(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();


            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();


            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            SigFileResponse resultregi = SerialMgr.SerialFromBytes(resultreg) as SigFileResponse;

            // Only the nested SigEnvelope is returned; a null envelope is treated as failure and
            // thrown.
            if (resultregi.SigEnvelope != null)
            {
                return resultregi.SigEnvelope;

            }
            else
                throw new Exception("There was an error contacting the licensing server");
        }



        /// <summary>
        /// Sends the sig file to the server to determine if the specified Sig file
        /// can be used to create more accounts.
        /// </summary>
        /// <returns>True if user is able to create more accounts, false if they can't
        /// or if an error has occured.</returns>
        public bool GetSigStatus(SecureEnvelope sigfile)
        {

            // A fresh key pair is made per call, as in GetSigFile.
            TELVILIO.iAsymmetricKeyPair keypair = new TELVILIO.AsymmetricKeyPairRSA();

            DebugLog.BeginMethodEntry("LicenseRegistrationClient.ActivateHWLicense");

            DebugLog.WriteLine("Checking status of existing License");
            LicenseClientAPI client = LicenseClientAPI.pSingle;


            // The SIG envelope is placed inside the request, so it is encrypted again within the
            // outer envelope for the trip.
            SigStatusRequest reg = new SigStatusRequest(sigfile, keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a registration request");
            SecureEnvelope sendEnvelope = new SecureEnvelope();


            DebugLog.WriteLine("Serializing HW License Status request");
            byte[] serialReg = SerialMgr.SerialToBytes(reg);

            DebugLog.WriteLine("Encrypting serialized registration request in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);


            DebugLog.WriteLine("Serializing secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            byte[] regbsenv = regserver.RequestSigStatus(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();


            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();


            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            SigStatusResponse resultregi = SerialMgr.SerialFromBytes(resultreg) as SigStatusResponse;
            // Valid is returned as is. There is no separate success check, and a false from the
            // server looks the same as an exhausted SIG.
            return resultregi.Valid;

        }


        /// <summary>
        /// Requests the creation of a child account under the specified sig.
        /// </summary>
        /// <returns>The child account response from the server.</returns>
        public ChildAccountResponse RequestChildAccount(SecureEnvelope sig, string fname, string lname, string email, string hwid, string computername, string passhash)
        {
            DebugLog.BeginMethodEntry("LicenseRegistrationClient.ActivateHWLicense");

            TELVILIO.iAsymmetricKeyPair keypair = new TELVILIO.AsymmetricKeyPairRSA();

            DebugLog.WriteLine("Checking status of existing License");
            LicenseClientAPI client = LicenseClientAPI.pSingle;


            // The two positions between lname and email are filled with String.Empty. passhash is
            // placed after email, and the SIG envelope is nested as in GetSigStatus.
            ChildAccountRequest reg = new ChildAccountRequest(sig, fname, lname, String.Empty, String.Empty, email, passhash, hwid, computername, keypair.CreatePublicKey());

            DebugLog.WriteLine("Creating a registration request");
            SecureEnvelope sendEnvelope = new SecureEnvelope();


            DebugLog.WriteLine("Serializing HW License Status request");
            byte[] serialReg = SerialMgr.SerialToBytes(reg);

            DebugLog.WriteLine("Encrypting serialized registration request in a secure envelope");
            sendEnvelope.Encrypt(ServerPublicKey.Get(), CryptTypeID.eSpecies.AESRijndael256, serialReg);

            DebugLog.WriteLine("Signing secure envelope");
            sendEnvelope.Sign(CryptTypeID.eSpecies.RSA_PKCS1_SHA1, keypair);


            DebugLog.WriteLine("Serializing secure envelope");
            byte[] regsenv = SerialMgr.SerialToBytes(sendEnvelope);

            DebugLog.WriteLine("Preparing Registration Server Request");

            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            DebugLog.WriteLine("Sending the request");
            byte[] regbsenv = regserver.CreateChildAccount(regsenv);
            DebugLog.WriteLine("Attempting to deserialize envelope...");

            SecureEnvelope resultenv = null;
            resultenv = SerialMgr.SerialFromBytes(regbsenv) as SecureEnvelope;

            DebugLog.WriteLine("Checking to see if envelope exists...");
            if (resultenv == null) throw new Exception();


            DebugLog.WriteLine("Verifying envelope signature.");
            if (!resultenv.Verify(ServerPublicKey.Get())) throw new Exception();


            DebugLog.WriteLine("Decrypting envelope.");
            byte[] resultreg = resultenv.Decrypt(keypair);

            DebugLog.WriteLine("Deserializing the response");
            ChildAccountResponse resultregi = SerialMgr.SerialFromBytes(resultreg) as ChildAccountResponse;
            // The response is returned without inspection, so callers must check its contents
            // themselves.
            return resultregi;

        }






        /// <summary>
        /// Tests connectivity to the Web service
        /// </summary>
        /// <returns>The value returned by the service, or -1 on failure</returns>
        public int Test()
        {

            // This is the only call made without a secure envelope; it uses the proxy directly at
            // the same configured URL.
            TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService regserver = new TaceoCommandLib.TELVILIOLicensingService.TELVILIOLicensingService();
            regserver.Url = ServerURL.GetLicensingServerURL();

            try
            {
                return regserver.TestA();
            }
            catch
            {
                // Every exception, including a bad URL or a timeout, maps to -1, so a failure
                // cannot be told apart from a service that returns -1 itself.
                return -1;
            }
        }

    }
}
