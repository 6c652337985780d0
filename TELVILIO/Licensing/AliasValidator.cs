using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using TELVILIO;
using ZalraRio;


/*This class is responsible for validating all of the email aliases on a users machine */
namespace TELVILIO.Licensing
{

	
	/// <summary>
	/// Taceo Basically consists of a few (mostly static) classes that perform commonly used functions.
	/// The Aliasvalidator class's job is to take care of the mundane details of getting, displaying,
	/// and revoking email aliasses.  In order to avoid all the redundancy of checking to see if a user has valid aliases
	/// in multiple places, the user should call one of the AliasValidator.AffirmUsableAliases(); functions before running any
	/// other ZalraRio code.  The affirmation functions show modal windows necessary for the user to resolve any alias
	/// issues as smoothly as possible before returning a boolean.
	/// Also, the alias validator manages call outs to the license server to make sure that no users with revoked licenses are using
	/// taceo (even if they're working offline). It does this both through an internet-lit call out and an offline password
	/// checker.  
	/// </summary>
	public class AliasValidator
	{
		#region Data Members
		

		// parameters for validation
		private static LicenseClientAPI cl;
		/// <summary>
		/// These statics are shared by the single background validation thread and the UI callers,
		/// with no locking.
		/// </summary>
		private static LicenseRegistrationClient lrc;
		private static Thread t;
		/// <summary>
		/// The event is created signalled, so the loop's first wait returns at once and the first
		/// check runs at startup.
		/// </summary>
		private static System.Threading.ManualResetEvent Reset;
		static int ValidationCount = 0;
		static bool running = false;
		/// <summary>
		/// Once set, this flag is never cleared, so later passes still treat all aliases as
		/// revoked.
		/// </summary>
		static bool RevokedAllAliases = false;
		/// <summary>
		/// When true, the next all-revoked result is reported only by the flag, because
		/// AffirmUsableAliases shows its own message instead of the event firing.
		/// </summary>
		static bool ApplicationWaiting = false;

		///<summary>
		///This field holds the <see>Form</see> associated with this thread, and ought to be the default owner
		///for most of <see> MessageManager </see> alert systems that surround the AliasValidator.
		///</summary>
		public static Form DefaultOwner;

		#endregion Data Members
		#region Processes

        #region Event Handlers

		///<summary>
		///A multicast delegate whose methods get called each time the <see> AliasValidator </see> is
		///finished with its second, self-directed validation cycle.
		///</summary>
		public static event AliasesUpdatedEventHandler AliasesUpdated;

		///<summary>
		/// This event will fire if the internet is accessible and an alias validation call
		/// shows that an alias has been revoked.  Users of the objects in this assembly will
		/// have access to this event once a dialog box has finished interacting with the user (when applicable)
		/// </summary>
		public static event AliasRevokedEventHandler AliasRevoked;

		///<summary>
		/// It this applies, This event is called once the AliasValidator has finally revoked all aliases attached to this machine
		/// </summary>
		public static event AllAliasesRevokedEventHndler AllAliasesRevoked;

		#endregion Event Handlers
		
		#region Validation
		
		///<summary> 
		/// This method lets the user find out how many times the <see> AliasValidator </see> has
		/// spun up over the life of the program.
		///</summary>
		/// <value>the number of times the  <see> AliasValidator </see>'s internal loop has been called </value>
		public static int PassCount
		{
			get
			{
				// AffirmUsableAliases polls this until it reaches 1 to learn that the first pass
				// has finished.
				return ValidationCount;
			}
		}

		///<summary>
		/// This method should get called once as soon as possible once the program has finished initializing.
		/// It spawns a background thread that loops on a one hour loop to make sure that all the aliases are valid.
		/// </summary>
		public static void StartValidation(bool waiting)
		{

            ZalraRio.DebugLog.BeginMethodEntry("AliasValidator.StartValidation ()");
			
            // ApplicationWaiting is updated on every call, even when the thread is already
            // running.
            ApplicationWaiting = waiting;
			if(!running)
			{
                DebugLog.WriteLine ("We're not running the thread, start it");
				// The flag is set before the thread is created, so a second call returns without
				// starting another thread.
				running = true;
				cl = LicenseClientAPI.pSingle;
				lrc = new LicenseRegistrationClient();
				Reset = new ManualResetEvent(true);
				ThreadStart ts = new ThreadStart(ValidationLoop);
				t=new Thread(ts);
				// As a background thread it does not keep the process alive on exit.
				t.IsBackground = true;
				t.Priority = ThreadPriority.Lowest;
				t.Start();
			}
			else
			{
                DebugLog.WriteLine("Already running the thread, just quit.");
			}
            DebugLog.EndMethodEntry();
		}

		///<summary>End the validation thread.</summary>
		public static void EndValidation()
		{
			// Aborting ends the loop through its ThreadAbortException handler; the thread object
			// is kept, and running is false, so StartValidation will create a new thread.
			if (t!=null)
			{
				running = false;
				t.Abort();
			}
		}

		/// <summary>
		/// This is the main loop for the thread that does validation.  It starts once a
		/// client calls StartValidation().  Each pass looks up the aliases and
		/// validates the unvalidated ones.
		/// </summary>
		public static void ValidationLoop()
		{
			try
			{
				while (true)
				{
					//check for license updates
					//every hour
                    Reset.WaitOne(new TimeSpan(1, 0, 0), true);
						
					// The alias lists are refreshed before each pass, so the unvalidated count
					// reflects the current state on disk.
					cl.UpdateAliases();

					if (cl.pUnvalidatedAliases.Count > 0)
					{
						Validate(cl.pUnvalidatedAliases);
						// Listeners only hear about passes that had aliases to check; a pass with
						// none fires nothing and does not raise PassCount.
						if (AliasesUpdated != null)
							AliasesUpdated();
					} // if there are aliases

					//Note: we set the reset event after we do the first check just so that this guy will go immediately
					//on startup and fire off a check.  
					Reset.Reset();
                   
				} // end while 0

			}
			catch (System.Threading.ThreadAbortException )
			{
				// ResetAbort stops the abort from being raised again at the end of the catch, so
				// the thread exits quietly.
				System.Threading.Thread.ResetAbort();
			}
		}

		/// <summary>
		/// This method does the bread-and-butter for the validation process, calling out to the 
		/// Registration server to validate aliases if it can, and checking passwords if it can't.
		/// </summary>
		/// <param name="aliases">A non-empty list of <see>UserEmailAlias</see>'s that need to be checked.</param>
		private static void Validate(IList aliases)
		{
            // A Test result of 1 is the only value taken to mean the server is reachable; anything
            // else falls back to the password check.
            if (lrc.Test() == 1)
			{
                DebugLog.WriteLine ( "AV - We have internet access, validate the aliases.");

                WebValidateAliases(aliases);
				
				//if we can talk to the outside world, we should check to see if there are
				//new cert users, and make sure that they're actually signed
				cl.UpdateAliases();

                
			}
			else
			{
                PasswordValidateAliases(aliases);
			}


			//after doing the validations (either over the web or through password),
			// if there are no valid aliases, note that all the aliases are revoked
            if (cl.pValidEmailAliases.Count < 1)
			{
                // set this flag that we revoked all of the aliases, just so we can pop up
                // a message telling the users this
                RevokedAllAliases = true;
            }

            // The count is raised before the revoked event fires, so a poller waiting on PassCount
            // is released even when nothing was valid.
            ValidationCount++;


            if ((RevokedAllAliases == true) && (AllAliasesRevoked != null))
            {
                // if we're in our startup validation pass, and we revoked all
                // aliases, pop up the message and fire the RevokedAll event
                if( ApplicationWaiting == false)
                {
                    AllAliasesRevoked();
                }
                else
                {
                    ApplicationWaiting = false;
                }
            }
        }

		/// <summary>
		/// if we have Internet access, call out to check on the aliases by contacting the
		/// Registration server.
		/// If a call comes back telling us that the alias is unashamedly and completely revoked,
		/// the AliasRevoked event fires.
		/// </summary>
		/// <param name="aliases">A list of aliases to check that have unverified signatures or are unactivated.</param>
		private static void WebValidateAliases(IList aliases)
		{
			// A new, default key pair is passed to VerifyAlias for each batch.
			AsymmetricKeyPairRSA validPublicKey = new AsymmetricKeyPairRSA();
			bool wasSigned;

            foreach (UserEmailAlias alias in aliases)
            {
                DebugLog.WriteLine ( "AV - Now Validating: " + alias.pEmailAddress);
				DebugLog.WriteLine( "AV - HWID: " + alias.pCertifiedUser.pHardwareID);

				// determine if the signature of this alias was set or not
				wasSigned = false;
				// The signed state is recorded before the call, because the new verification
				// replaces it.
				if ((alias.pVerified != null) && (alias.pVerified.IsSigned() == true))
				{
					wasSigned = true;
				}

				// Create a new verification for this alias
				DebugLog.WriteLine ( "AV - Calling out now");
				AliasVerification aliasVerification = new AliasVerification(
					alias.pEmailAddress, 
					alias.pCertifiedUser.pHardwareID, 
					alias.pCertifiedUser.pPublicKey,
					System.DateTime.Now, 
					cl.pHWLicense.PasswordHash);

				// use this alias verification object to verify against the Registration
				// Servers' cert user
				AliasVerification newAliasVerification;
				try
				{
					// Any failure in the call leaves this alias unchanged and moves on to the next
					// one; it is neither revoked nor counted.
					newAliasVerification = lrc.VerifyAlias(aliasVerification, validPublicKey);
					DebugLog.WriteLine ( "AV - Got a response, trying to use new verification");
					DebugLog.WriteLine ( "AV - verificationHWID: " + newAliasVerification.pHardwareID);
					DebugLog.WriteLine ( "AV - verification Time: " + newAliasVerification.pLastVerified.ToShortDateString() + "  " + newAliasVerification.pLastVerified.ToShortTimeString());
					DebugLog.WriteLine ( "AV - verification is signed = " + newAliasVerification.IsSigned().ToString());

					// replace the verification and the cert user in this alias with the updated 'new' ones
					alias.Verify(newAliasVerification);
					DebugLog.WriteLine ( "AV - New verification insalled successfully");


				}
				catch
				{
					DebugLog.WriteLine ( "AV -Error! Just try the next alias");
					// if here, some error occured in the call out
					// since this one apparently didn't work, just skip
					// to the next one
					continue;
				} // try catch for making the call out


				// if this alias was previously OK, but the new verification isn't signed,
				// then the alias has just been revoked - fire the event so the
				// user can be told
				if ((wasSigned == true) && (alias.pVerified.IsSigned() == false))
				{
					DebugLog.WriteLine ( "AV - Alias Revoked!!!");
					if (AliasRevoked != null)
					{
						AliasRevoked();
					}
				}
				
			} //foreach alias in aliases

		}

		/// <summary>
		/// If we cannot call outside to validate our aliases over the web, we have to take measures
		/// to see that the person using Taceo doesn't have a revoked license, or has had it
		/// hacked in order to get around license restrictions.
		/// The form pops up and ostensibly takes the user's password.  If the user fails 3 times
		/// we conclude that they probably don't have a valid license. (Or, at least, that's OUR intention.)
		/// The validation will revoke licenses, and then closes the <see>DefaultOwner</see> so that the UI
		/// performs any necessary cleanup before the user is asked to restart the application.
		/// </summary>
		/// <param name="aliases">A non-empty list of <see>UserEmailAlias</see>'s that need to be checked.</param>
		private static void PasswordValidateAliases(IList aliases)
		{
			// update the hardware license on disk before doing this, just in case
			cl.UpdateHWLicense();
				
			//make sure that there IS a license up there before doing any of this.
			HWLicense hwlic = cl.pHWLicense;
			// Without a stored password there is nothing to check against; the aliases are left as
			// they were and the owner form is not closed.
			if (!hwlic.PasswordExists())
			{
				MessageManager.Error((IWin32Window)null, 
					Blather.String("AliasValidationNoInternetNoPassword"));
				return;
			}

			//ask the user for the license password
			AliasPasswordForm apf = new AliasPasswordForm();
			apf.Message = Blather.String("AliasPasswordCheckPasswordInstructions");
			DialogResult result = apf.ShowDialog(DefaultOwner);
			// Three tries in all. Cancelling the dialog at any point leaves the loop with the
			// aliases unchanged.
			int PassAttempts = 3;
				
			//keep doing this until we succeed or we revoke all the aliases
			while ((result.Equals(DialogResult.OK)) && (!PassAttempts.Equals(0)))
			{
                PassAttempts--;
				// One correct password keeps every unvalidated alias and returns at once, without
				// closing the owner.
				if (hwlic.IsPasswordMatch(apf.Password))
				{
					//the password matches, keep the aliases
					foreach (UserEmailAlias alias in cl.pUnvalidatedAliases)
					{
						cl.AddAlias (alias);
					} // foreach alias
					
					return;
				} // if right password
					
				//if it fails a third time, revoke the aliases off the view, and make the trouble-doer
				//restart the application
				if (PassAttempts.Equals(0))
				{
					foreach (UserEmailAlias alias in cl.pUnvalidatedAliases)
					{
						cl.RemoveAlias (alias);
					} // foreach alias

                    RevokedAllAliases = true;
						
					MessageManager.Error(DefaultOwner,
						"Essential Taceo has detected an attempt to gain unauthorized access to your information, and has revoked your credentials for your protection.  To access content secured for you again, you will have to re-validate your aliases online through TELVILIO’s license services.");
					break;
				}

				result = apf.ShowDialog(DefaultOwner);
			}//end while
				
			// Reached after three failures or a cancel; DefaultOwner must already be set or this
			// throws.
			DefaultOwner.Close();
		}

		#endregion Validation

		#region Check For Validity Methods

		/// <summary>
		/// As far as we can tell, this static function tells us whether this hardware has a useable all-user
		/// license file or not, activated or otherwise.  It's currently only used for the
		/// 'HardwareLicenseChecking' that Taceo Everywhere does when it starts up and tries to figure
		/// out whether or not to show its splash screen.
		/// </summary>
		/// <returns> An indicator as to wheter or not there is a valid hardware license. This includes 'no-password' licenses</returns>
		public static bool AffirmHardwareLicense()
		{
            ZalraRio.DebugLog.BeginMethodEntry("AffirmHardwareLicense ()");
            // A null owner leaves the dialogs without a parent window.
            bool result = AffirmHardwareLicense(null);
            DebugLog.WriteLine("return {0}", result.ToString());
            DebugLog.EndMethodEntry();
            return result;
		}


		
		/* Build Dependency. These two routines are dependent on each other, because they call each other. */
   	
		/// <summary>
		/// same as the first instance, but allows the user to place a specific IWin32Window as the owner of the
		/// dialog box that will appear to ask the user waht the heck they're doing.
		/// </summary>
		/// <param name="owner">The feasibly <see>DefaultOwner</see> that the dialog assumes</param>
		/// <returns>As for the first instance</returns>
		public static bool AffirmHardwareLicense(IWin32Window owner)
		{
			ZalraRio.DebugLog.BeginMethodEntry("AffirmHardwareLicense (IWin32Window owner)");
            LicenseClientAPI LCLAPI = LicenseClientAPI.pSingle;

			// A licence with a password counts as valid right away; one without a password and no
			// licence at all both go on to the login dialog.
			if (LCLAPI.LicenseExists())
			{
				ZalraRio.DebugLog.WriteLine("There is a hardware license.  Does it have a password?");
				if (LCLAPI.pHWLicense.PasswordExists())
				{
					ZalraRio.DebugLog.WriteLine("There is a password, we're done with this check");
					ZalraRio.DebugLog.WriteLine("Return true");
					ZalraRio.DebugLog.EndMethodEntry();
					return true;
				}
										
				ZalraRio.DebugLog.WriteLine("There is no password, the user must login.  Don't return anything, just let the function keep going.");
				
                
                ZalraRio.MessageManager.Notify(owner, ZalraRio.Blather.String("LoginFormMustGetNewLicense"));

			}

			// The splash screen is hidden first, so it cannot cover the modal login dialog.
			ZalraRio.SplashScreen.HideNow();
			ZalraRio.DebugLog.WriteLine("About to make the user login.");
			NewLogin login = new NewLogin();
			DialogResult result = login.ShowDialog(owner);
			// Abort means the login itself failed; Cancel just returns false with no message.
			if (result.Equals(DialogResult.Abort))
			{
				ZalraRio.MessageManager.Error(owner, "There was an error logging you in. Please check your internet connection and proxy settings, restart the application, and try again.");
			}
			// Only an OK from the login dialog counts as a valid licence.
			return result.Equals(DialogResult.OK);

		} // AffirmHardwareLicense

		/// <summary>
		/// This method is the most useful tool in the arsenal of the <see>AliasValidator</see>.  It
		/// prompts the user to create any usable aliases and run through another check before letting 
		/// the system return 'true' to say - yes, your aliases are okay.
		/// </summary>
		/// <returns></returns>
		public static bool AffirmUsableAliases()
		{
            ZalraRio.DebugLog.BeginMethodEntry("AffirmUsableAliases ()");
            bool result = AffirmUsableAliases(null);
            DebugLog.WriteLine("return: {0}", result.ToString());
            DebugLog.EndMethodEntry();
            return result;
		}
		/* Build Dependency. These two routines are dependent on each other, because they call each other. */

		/// <summary>
		/// The same process as decribed by the first instance, but allows users to specify the <see>DefaultOwner</see>
		/// of any of the spawned Dialog boxes that hope to make the user aware of the issues surrounding their email aliases.
		/// </summary>
		/// <param name="owner">The feasibly <see>DefaultOwner</see> that the dialog assumes</param>
		/// <returns>As for the first instance</returns>
		public static bool AffirmUsableAliases(IWin32Window owner)
		{
			ZalraRio.DebugLog.BeginMethodEntry("AffirmUsableAliases ( IWin32Window )");

			ZalraRio.DebugLog.WriteLine("Ok, everything should already have been read in by now. Just start checking");
			LicenseClientAPI cl = LicenseClientAPI.pSingle;
			LicenseRegistrationClient lrc = new LicenseRegistrationClient();

			ZalraRio.DebugLog.WriteLine("First check: do they have any readable aliases at all (activated, unactivated, valid, whatever)");
			// This branch runs only when all three lists are empty.
			if (cl.pUnvalidatedAliases.Count <= 0 && cl.pValidEmailAliases.Count <= 0 && cl.pUnactivatedAliases.Count <= 0)
			{
				ZalraRio.DebugLog.WriteLine("They don't! We're still good though.  Give them an opportunity to make one.");
				
				ZalraRio.SplashScreen.HideNow();
				ZalraRio.DebugLog.WriteLine("Showing Alias Form");
				ShowAliasForm(owner);
				ZalraRio.DebugLog.WriteLine("Alias Form Completed...");

				// After the form, only the unvalidated list is checked; an alias created here has
				// to land there to continue.
				if (cl.pUnvalidatedAliases.Count <= 0)
				{
					ZalraRio.DebugLog.WriteLine("... and they still don't have an alias! Return false.");
					ZalraRio.DebugLog.EndMethodEntry();
					return false;
				}
				else
				{
					ZalraRio.DebugLog.WriteLine("... and they have an alias now!. Keep going.");
				}

			}

            // Counted before activation, because activation moves aliases between the lists; each
            // activation below adds one to this count.
            int usableAliasCount = cl.pValidEmailAliases.Count + cl.pUnvalidatedAliases.Count;
			ZalraRio.DebugLog.WriteLine("We'll use this later, but we do the count now before stuff gets messed up.  They have {0} aliases with a signed cert user",
				usableAliasCount.ToString());

            ZalraRio.DebugLog.WriteLine("Checking to see if there any aliases that have unsigned cert users");

			//Look for unactivated aliases, and activate them if we can.
			if ((cl.pUnactivatedAliases != null) && (cl.pUnactivatedAliases.Count > 0 ))
			{
				ZalraRio.DebugLog.WriteLine("There are! Let's check them");
				
				ZalraRio.SplashScreen.HideNow();
				ZalraRio.StatusWindow.Start( ZalraRio.Blather.String("AliasValidationCallingServerCaption"), ZalraRio.Blather.String("AliasValidationNowCallingServer"));
				
				AsymmetricKeyPairRSA RegistrationServerKey = new AsymmetricKeyPairRSA();
                foreach (UserEmailAlias UEMAs in cl.pUnactivatedAliases)
				{
					ZalraRio.DebugLog.WriteLine("Now checking: " + UEMAs.pEmailAddress);
					ZalraRio.DebugLog.WriteLine("HWID: " + UEMAs.pCertifiedUser.pHardwareID);
					ZalraRio.DebugLog.WriteLine("Public Key; " + UEMAs.pCertifiedUser.pPublicKey.ExportXMLParamString());

					try
					{
                        ZalraRio.DebugLog.WriteLine("Sending Web Call");
                        CertifiedUser newCU = lrc.CheckAliasStatus(UEMAs.pCertifiedUser, RegistrationServerKey);

                        ZalraRio.DebugLog.WriteLine("Web Call returned, let's see whats inside");
                        // The returned cert user is installed only if its address matches this
                        // alias; otherwise the alias stays unactivated and is not counted.
                        if (UEMAs.pEmailAddress == newCU.pEmailAddress)
                        {
                            ZalraRio.DebugLog.WriteLine("Got a good response, and the addresses match.  Let's install the new cert user");
                            usableAliasCount++;
                            UEMAs.Activate(newCU);
                        }

					}
					catch (Exception e)
					{
						ZalraRio.DebugLog.WriteLine("Error! Keep going anyway, no worries");
						ZalraRio.DebugLog.WriteLine(e.Message);
						continue;
					} // try catch
				} // foreach of the unactivated aliases
				ZalraRio.StatusWindow.Stop();
				
			} //if there are unactivated aliases

			
			ZalraRio.DebugLog.WriteLine("Now that wew've called out for all the unsigned cert users, if there aren't any signed ones, we need to quit.");
			// The method returns false even if the user creates an alias here, so the caller has
			// to run the check again, for example after a restart.
			if (usableAliasCount <= 0)
			{
				ZalraRio.DebugLog.WriteLine("There aren't any. Give them a chance to make one, then quit");
				DialogResult result = ZalraRio.MessageManager.Confirm(owner, "No aliases",
					"There are no valid email aliases on your computer.  You must have at least one alias to use Taceo.  You may either create a new alias now, or quit.",
					"Create Alias", "Quit", null, false);

				if (result == DialogResult.Yes)
				{
					ZalraRio.DebugLog.WriteLine("User wants to make an alias, show the form");
					//Hide splash screen
					ZalraRio.SplashScreen.HideNow();
					ShowAliasForm(owner);

					ZalraRio.DebugLog.WriteLine("Alias creation process completed, time to exit");
				}
				else
				{
					ZalraRio.DebugLog.WriteLine("User does not want to make an alias, so just quit");
				}
				ZalraRio.DebugLog.WriteLine("return false");
				ZalraRio.DebugLog.EndMethodEntry();
				return false;		

			} // if the user has no usable aliases
			else  // if the user has usable aliases, we have to go through the whole routine of looking for revoked ones.
			{

				ZalraRio.DebugLog.WriteLine("Ok, there are activated licenses.  Start revocation checking stuff");
				ZalraRio.DebugLog.WriteLine("Does the user have at least one valid alias?");
				if (cl.pValidEmailAliases.Count <= 0)
				{
					
					
					ZalraRio.DebugLog.WriteLine("No.  They have to wait for a complete cycle of the validation checker.");
					// Passing true means an all-revoked result during this first pass does not
					// fire AllAliasesRevoked, because this method shows its own message below.
					StartValidation(true);

					ZalraRio.SplashScreen.HideNow();
					ZalraRio.StatusWindow.Start(ZalraRio.Blather.String("AliasValidationNorCeckingRevocationCaption"), ZalraRio.Blather.String("AliasValidationNowCheckingRevocation"));
					// Blocks the UI until the first pass ends, pumping messages so the status
					// window stays responsive. If the thread was already running and its first
					// pass is over, the wait returns at once.
					while ( AliasValidator.PassCount < 1)
					{
                        Thread.Sleep(100);
                        Application.DoEvents();
					}
					ZalraRio.StatusWindow.Stop();

					ZalraRio.DebugLog.WriteLine("Validation Check complete. Let's see if they have any usable aliases");
					// The background pass may have verified unvalidated aliases and moved them
					// into the valid list.
					if (cl.pValidEmailAliases.Count > 0)
					{
						ZalraRio.DebugLog.WriteLine("They have {0} usable aliases. Return true.", cl.pValidEmailAliases.Count);
						ZalraRio.DebugLog.EndMethodEntry();
						return true;
					}
					else
					{
						ZalraRio.DebugLog.WriteLine("They don't have any usable aliases.  Give them the chance to create one, then quit.");
                        // The create-or-quit prompt appears only if the pass marked all aliases
                        // revoked; either way the method returns false.
                        if (RevokedAllAliases == true)
                        {
                            DialogResult result = ZalraRio.MessageManager.Confirm(owner, "No aliases",
                                "All your email aliases were revoked. You must have at least one alias to use Taceo.  You may either create a new alias now, or quit.",
                                "Create Alias", "Quit", null, false);

                            if (result == DialogResult.Yes)
                            {
                                ZalraRio.DebugLog.WriteLine("User wants to make an alias, show the form");
                                ZalraRio.SplashScreen.HideNow();
                                ShowAliasForm(owner);
                                ZalraRio.DebugLog.WriteLine("Alias creation process completed, time to exit");
                            }
                            else
                            {
                                ZalraRio.DebugLog.WriteLine("User does not want to make an alias, so just quit");
                            }
                        }
						ZalraRio.DebugLog.WriteLine("Ok, time to quit.  return false");
						ZalraRio.DebugLog.EndMethodEntry();
						return false;

					}
				}
				else
				{
                    // Valid aliases are already present, so the background check starts without
                    // waiting, and a later all-revoked result will fire the event.
                    StartValidation(false);

					ZalraRio.DebugLog.WriteLine("User has {0} usable aliases. Return true.", cl.pValidEmailAliases.Count);
					ZalraRio.DebugLog.EndMethodEntry();
					return true;
				} // The user has valid aliases on the first try

			} // if the user has usable aliases

		}  // function AffirmUsableAliases (loaded with side-effects)


   


		/// <summary>
		/// Shows the (possibly named) login form
		/// </summary>
		/// <param name="owner"></param>
		private static void ShowLoginForm(IWin32Window owner)
		{
		}
   

		/// <summary>
		/// Opens up the alias form and offers the opportunity for users to create
		/// a new alias.
		/// </summary>
		/// <param name="owner">The owner of the alias creation dialog</param>
		private static void ShowAliasForm(IWin32Window owner)
		{
			ZalraRio.DebugLog.BeginMethodEntry("AliasValidator.ShowAliasForm ()");
			CreateAliasForm caf = new CreateAliasForm();
			// Only dialog results other than OK and Cancel count as errors; the third one ends the
			// loop with a final error message.
			int errorCount = 1;
					
			while (true)
			{
				ZalraRio.DebugLog.WriteLine("Showing Alias Creation Dialog");
				DialogResult result = caf.ShowDialog(owner);

				// Cancel ends the loop at once without counting as an error.
				if (result == DialogResult.Cancel)
				{
					ZalraRio.DebugLog.WriteLine("User canceled, return");
					break;
				}
				else if (result != DialogResult.OK)
				{
					if (errorCount >= 3)
					{
						ZalraRio.DebugLog.WriteLine("The user errored 3 times.  quit trying");
						ZalraRio.MessageManager.Error(owner, 
							ZalraRio.Blather.String("CreateAliasErrorCaption"),
							ZalraRio.Blather.String("CreateAliasErrorThreeTimes"));
						break;
					}

					ZalraRio.DebugLog.WriteLine("User errored, try again");
					ZalraRio.MessageManager.Error(owner, 
						ZalraRio.Blather.String("CreateAliasErrorCaption"),
						ZalraRio.Blather.String("CreateAliasError"));
				}
				else
				{
					ZalraRio.DebugLog.WriteLine("Everything should have worked just fine.  If there was an error in the alias creation process, it should be above here");
					break;
				}
						
				errorCount++;
			}
					
			ZalraRio.DebugLog.EndMethodEntry();
		}
			
		#endregion Check For Validity Methods
	}
	#endregion Processes
}
