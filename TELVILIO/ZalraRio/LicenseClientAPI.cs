namespace ZalraRio
{
	using System;
	using System.IO;

	using TELVILIO;

	/// <summary>
	/// Process-wide singleton holding the licenses and email alias lists read from disk.
	/// UpdateAliases builds fresh lists and swaps them in under lock(pSingle).
	/// </summary>
	public class LicenseClientAPI 
	{
		private TELVILIO.TELVILIODevLicense mTELVILIODevLicense;
		private TELVILIO.HWLicense mHWLicense;

		public System.Collections.IList pValidEmailAliases
		{
			get
			{
				// The lock covers only the read of the reference. Callers receive the live list
				// itself, which AddAlias and RemoveAlias also edit.
				lock(pSingle)
				{
					return mValidEmailAliases;
				}
			}
		}

		public System.Collections.IList pUnvalidatedAliases
		{
			get
			{
				lock(pSingle)
				{
					return mUnvalidatedAliases;
				}
			}
		}

		public System.Collections.IList pUnactivatedAliases
		{
			get
			{
				lock(pSingle)
				{
					return mUnactivatedAliases;
				}
			}
		}

		public System.Collections.IList pCertifiedUserList
		{
			get
			{
				lock(pSingle)
				{
					return mCertifiedUserList;
				}
			}
		}

		public System.Collections.Specialized.HybridDictionary pAliasDictionary
		{
			get { return mAliasDictionary; }
		}
		
		/// <summary>
		/// Created on first use of the class. The constructor only logs, so no license is loaded
		/// until Init or Update runs.
		/// </summary>
		static private LicenseClientAPI mSingle = new LicenseClientAPI();

		protected System.Collections.IList mValidAliasNames = null;
		protected System.Collections.IList mUnactivatedAliasNames = null;
		protected System.Collections.IList mAllAliasNames = null;

		//	Return all valid email aliases as strings
		public System.Collections.IList pValidAliasNames
		{
			get
			{
				lock(pSingle)
				{
					// Built lazily from the valid aliases as trimmed, lowercase addresses. The
					// list stays cached until UpdateAliases clears it, and AddAlias and
					// RemoveAlias edit the cached list in place.
					if(mValidAliasNames == null)
					{
						System.Collections.ArrayList list = new System.Collections.ArrayList();
						foreach(UserEmailAlias alias in pValidEmailAliases)
							list.Add(alias.pEmailAddress.Trim().ToLower());
						mValidAliasNames = list;
					}
					return mValidAliasNames;
				}
			}
		}

		//	Return all unactivated aliases as strings
		public System.Collections.IList pUnactivatedAliasNames
		{
			get
			{
				lock(pSingle)
				{
					if(mUnactivatedAliasNames == null)
					{
						System.Collections.ArrayList list = new System.Collections.ArrayList();
						foreach(UserEmailAlias alias in pUnactivatedAliases)
							list.Add(alias.pEmailAddress.Trim().ToLower());
						mUnactivatedAliasNames = list;
					}
					return mUnactivatedAliasNames;
				}
			}
		}

		//	Return all aliases as strings
		public System.Collections.IList pAllAliasNames
		{
			get
			{
				lock(pSingle)
				{
					// An alias verified long ago is placed in both the valid and unvalidated lists
					// by UpdateAliases, so the second loop skips names already listed. Unactivated
					// aliases come from the other branch there and never share an entry with the
					// first two lists.
					if(mAllAliasNames == null)
					{
						//	We want both the valid and unvalidated aliases.
						System.Collections.ArrayList list = new System.Collections.ArrayList();

						foreach(UserEmailAlias alias in pValidEmailAliases)
							list.Add(alias.pEmailAddress.Trim().ToLower());

						foreach(UserEmailAlias alias in pUnvalidatedAliases)
							if(!list.Contains(alias.pEmailAddress))
								list.Add(alias.pEmailAddress.Trim().ToLower());

						foreach(UserEmailAlias alias in pUnactivatedAliases)
							list.Add(alias.pEmailAddress.Trim().ToLower());

						mAllAliasNames = list;
					}
					return mAllAliasNames;
				}
			}
		}

		public static LicenseClientAPI pSingle
		{
			get
			{
				return mSingle;
			}
		}
		// End Singleton stuff

		public TELVILIO.TELVILIODevLicense pTELVILIODevLicense
		{
			get { return mTELVILIODevLicense; }
		}

		public TELVILIO.HWLicense pHWLicense
		{
			get { return mHWLicense; }
		}

		public long GetFileSizeLimitInBytes()
		{
			// -1 means no cap applies. Only a LIMITED hardware license carries a file size limit.
			if(!IsLimited())
				return -1;

			return mHWLicense.pFileSizeLimitInBytes;
		}

		public long GetFileSizeLimitInKilobytes()
		{
			if(!IsLimited())
				return -1;

			return mHWLicense.pFileSizeLimitInKilobytes;
		}

		public TELVILIO.UserEmailAlias GetUserEmailAlias(string name)
		{
			return GetUserEmailAlias(name, false);
		}

		public TELVILIO.UserEmailAlias GetUserEmailAlias(string name, bool includeInvalidAliases)
		{
			// UpdateAliases stores dictionary keys trimmed and lowercased, so the lookup
			// normalizes name the same way. name must not be null.
			TELVILIO.UserEmailAlias alias = mAliasDictionary[name.Trim().ToLower()] as 
				TELVILIO.UserEmailAlias;
			
			//	If we didn't find it, leave
			if(alias == null)
				return alias;

			//  If they want invalid aliases, or the alias is valid, or it has been
			//  verified, let them have it.
			if(includeInvalidAliases || alias.IsValid() || alias.WasVerified())
				return alias;
			
			// An alias that is found but neither valid nor ever verified is hidden unless
			// includeInvalidAliases is set.
			return null;
		}

		public bool HasEmailAlias(string emailAddr)
		{
			return HasEmailAlias(emailAddr, false);
		}
		
		public bool HasEmailAlias(string emailAddr, bool includeInvalidAliases)
		{

			// includeInvalidAliases widens the search to unvalidated and unactivated names. Both
			// branches compare trimmed, lowercase addresses.
			if(includeInvalidAliases)
				return pAllAliasNames.Contains(emailAddr.Trim().ToLower());
			else
				return pValidAliasNames.Contains(emailAddr.Trim().ToLower());
		}
		

		public bool HasTELVILIOAlias()
		{
			foreach(UserEmailAlias alias in pValidEmailAliases)
			{
				// The address is lowercased before the suffix test, so the domain match ignores
				// case.
				if(alias.pEmailAddress.Trim().ToLower().EndsWith("@vendor.example"))
					return true;
			}
			
			return false;
		}

		//  Refresh and import the licensing information
		public void Init()
		{
			DebugLog.BeginMethodEntry("LicenseClientAPI.Init ()");

			TELVILIO.RenroDexInit.Init();
			
			Update();

			DebugLog.EndMethodEntry();

		}
	
		//   Reads licence files, etc.
		public void Update()
		{
			DebugLog.BeginMethodEntry("LicenseClientAPI.Update()");

			// The dev license and the aliases both require a valid hardware license. The hardware
			// license is therefore read first, and the rest is skipped when it did not load.
			UpdateHWLicense();

			//	it it has a valid HW license, then try to get the dev license and the email aliases
			if(mHWLicense != null)
			{
				UpdateDevLicense();
				UpdateAliases();
			}

			DebugLog.EndMethodEntry();
		}
		
		//   Reads hwlicence gle
		public void UpdateHWLicense()
		{
			DebugLog.BeginMethodEntry("LicenseClientAPI.UpdateHWLicense");

			// Cleared first, so a missing file or any failure below leaves no license rather than
			// a stale one.
			mHWLicense = null;

			//	load the license file if there is one
			FileInfo fileInfo = new FileInfo( TELVILIO.HWLicense.GetLicenseFileName() );
			
			if(fileInfo.Exists)
			{
				DebugLog.WriteLine("Reading hardware license");
				
				try
				{
					//  Thank heavens for serializing
					mHWLicense = SerialMgr.SerialFromFile(TELVILIO.HWLicense.GetLicenseFileName()) as TELVILIO.HWLicense;

					// A file of another type deserializes to null. The assert and the throws below
					// land in the catch, which only logs.
					ErrEnum.Assert(mHWLicense != null);
					if(mHWLicense.pKeyPair == null)
						mHWLicense.RefreshKeypair();
					
					// Checked before IsValid, which trims mHardwareID and would fail on null.
					if(mHWLicense.pHardwareID == null)
					{
						mHWLicense = null;
						throw new Exception("Hardware license had no hardware fingerprint!");
					}

					//	make sure the hardware license validates
					if(!mHWLicense.IsValid())
					{
						mHWLicense = null;
						throw new Exception("Signatures do not match!");
					}
				}
				catch
				{
					DebugLog.WriteLine("Serialization error; license will be ignored.");
					
				}
			}
			else
			{
				DebugLog.WriteLine("No hardware license found");
				return;
			}
			
			DebugLog.EndMethodEntry();
		}
		
		//  Reads in and validates the email aliases from disk to the lists in this class
		public void UpdateAliases()
		{
			DebugLog.BeginMethodEntry("LicenseCleintAPI.UpdateAliases");
			
			// New lists are filled locally and swapped in at the end, so readers never see a
			// half-built set.
			System.Collections.ArrayList VEA = new System.Collections.ArrayList();
			System.Collections.ArrayList CAUL = new System.Collections.ArrayList();
			System.Collections.ArrayList IEA = new System.Collections.ArrayList();
			System.Collections.ArrayList NAUL = new System.Collections.ArrayList();
			System.Collections.Specialized.HybridDictionary aliasDict = new System.Collections.Specialized.HybridDictionary();

			//  Make sure the hardware license is good to go
			if(mHWLicense == null || !mHWLicense.IsValid())
			{
				DebugLog.WriteLine("Hardeware license isn't valid.  Flee!");
				DebugLog.EndMethodEntry();
				return;
			}
			
			//  Get the alias file path
			string fileName = UserEmailAlias.pLicensePath;

			DirectoryInfo directoryInfo = new DirectoryInfo(fileName);

			if(directoryInfo.Exists)
			{
				//	get all the alias files
				FileInfo[] fileInfoArray = directoryInfo.GetFiles("*" + UserEmailAlias.pAliasFileExt);

				foreach(FileInfo fileInfo in fileInfoArray)
				{
					//  Thank you serialization
					UserEmailAlias alias = null;

					DebugLog.WriteLine("Attempting to serialize {0}", fileInfo.Name);
					try
					{
						alias = SerialMgr.SerialFromFile(fileInfo.FullName) as TELVILIO.UserEmailAlias;
					}
					catch
					{
						// The failed file is skipped before alias is used.
						DebugLog.WriteLine("The alias {0} could not be serialized. Just move on", fileInfo.Name);
						continue;
					}


					DebugLog.WriteLine("See if the alias ({0}) has a signed cert user", alias.pEmailAddress);
					// Valid and verified recently: valid list only. Valid and verified before:
					// both the valid and unvalidated lists, so it is used but checked again. Valid
					// and never verified: unvalidated only. Every valid alias contributes its
					// certified user and is affirmed.
					if(alias.IsValid())	//	if IsVerified we don't care.
					{
						DebugLog.WriteLine("It does, see if it has passed a revocation check lately");

						if(alias.IsVerified())
						{
							DebugLog.WriteLine("It did within the last 12 hours, use it.");
							VEA.Add(alias);		//	add to the Valid Email Aliases list
						}
						else
						{
							if(alias.WasVerified())
							{
								DebugLog.WriteLine("It did a long time ago, use it, but make sure we check on it ASAP.");
								VEA.Add(alias);	//	add to the valid email aliases
								IEA.Add(alias);	//	Add to the invalidated aliases list (because they're really not invalidated, just too long ago)
							}
							else
							{
								DebugLog.WriteLine("It hasn't ever passed, don't use it, and make sure we check it.");
								IEA.Add(alias);	//	add to the list of invalidated items
							}
						}
						
						DebugLog.WriteLine("Either way, we can use the certUser parts.");
						CAUL.Add(alias.pCertifiedUser);	//	add it to the list of userCerts and authorizations
						CertBundle.AffirmAlias(alias);
					}
					
					//	it isn't valid (they might've purchased new licenses, so it's no longer a proper cert user)
					else
					{
						//	if it it has a cert user, but it's signature check fails, it's not valid
						//	so move it to .old to disable it.
						if(alias.pCertifiedUser.pHardwareID != HWFingerprint.pSingle.pStr )
						{
							SerialMgr.SerialToFile( alias.GetLicenseFileName() + ".old", alias);
							File.Delete( alias.GetLicenseFileName() );
							continue;
						}
						
						DebugLog.WriteLine("It doesn't, so don't use it. Put it in the list of things to check.");
						// An invalid alias bound to this machine stays in the unactivated list and
						// the dictionary, to be checked again.
						NAUL.Add(alias);	//	add to Newly Activated Users List
					}

					//  Road on!
					aliasDict[alias.pEmailAddress.Trim().ToLower()] = alias;
					DebugLog.WriteLine("OK, check the next one");

				}
				
				//	Fill in the respective alias lists
				DebugLog.WriteLine("Done reading in the aliases, replace the lists.");

				//  Do this on the class level. Wouldn't mess up with the singleton if it wasn't a small program. Oh well, mess
				//  up your own comp.
				lock(pSingle)
				{
					// All five references are swapped together under the same lock the list
					// getters take.
					mValidEmailAliases = VEA;
					mUnvalidatedAliases = IEA;
					mUnactivatedAliases = NAUL;
					mCertifiedUserList = CAUL;
					mAliasDictionary = aliasDict;
				}
				DebugLog.WriteLine("Lists replaced, clear the name lists (but don't refill them becausae we're lazy");
				// Clearing the name caches makes the next read rebuild them from the new lists.
				mValidAliasNames = null;
				mUnactivatedAliasNames = null;
				mAllAliasNames = null;

			}
			else
				DebugLog.WriteLine("There were no email aliases in the directory:  " + directoryInfo.FullName);

			DebugLog.EndMethodEntry();
		}

		//	add an email alias to the valid aliases list
		//	this is mostly to allow users to stick aliases in without
		//	restarting the app
		public void AddAlias(UserEmailAlias alias)
		{
			//	make sure it's a valid alias
			if(!alias.IsValid())
				return;

			//	make sure it was verified
			if(!alias.WasVerified())
				return;

			//	remove it from the invalid aliases list if it's in there.
			if(pUnvalidatedAliases.Contains(alias))
				pUnvalidatedAliases.Remove(alias);

			//	add it to the list of valid alias names if we have generated that list already,
			//	otherwise we're fine.
			if(mValidAliasNames != null && !mValidAliasNames.Contains(alias.pEmailAddress.Trim().ToLower()))
				mValidAliasNames.Add(alias.pEmailAddress.Trim().ToLower());

			//	add it to the list of valid aliases
			if(!pValidEmailAliases.Contains(alias))
				pValidEmailAliases.Add(alias);
		}

		//	remove an email alias from the valid aliases list
		public void RemoveAlias(UserEmailAlias alias)
		{
			//	remove it from the valid aliases list if it's in there.
			if(pValidEmailAliases.Contains(alias))
				pValidEmailAliases.Remove(alias);

			//	remove it from the list of valid alias names if we have generated that list already,
			//	otherwise we're fine.
			if(	mValidAliasNames != null &&
				mValidAliasNames.Contains(alias.pEmailAddress.Trim().ToLower()))
				mValidAliasNames.Remove(alias.pEmailAddress.Trim().ToLower());

			alias.Verify(null);
		}

		//   Validates and reads in the dev license if we have one
		public void UpdateDevLicense()
		{
			DebugLog.BeginMethodEntry("LicenseClientAPI.UpdateDevLicense");

			//  Make sure the hardware license is valid, they can't have a developer license 
			//  without it.
			if(mHWLicense == null || !mHWLicense.IsValid())
			{
				DebugLog.WriteLine("Hardware license isn't valid.  Flee!");
				DebugLog.EndMethodEntry();
				return;
			}

			// Cleared only after the hardware check passes, so a failed check keeps any previously
			// loaded dev license. A failure while loading leaves it null.
			mTELVILIODevLicense = null;	//	it's initialized null

			try
			{
				FileInfo fileInfo = new FileInfo(TELVILIO.TELVILIODevLicense.GetLicenseFileName());

				//	if it has a dev license
				if(fileInfo.Exists)
				{
					DebugLog.WriteLine("Reading developer license");
					
					try
					{
						TELVILIO.TELVILIODevLicense devLicense = SerialMgr.SerialFromFile(
							TELVILIO.TELVILIODevLicense.GetLicenseFileName()) as TELVILIO.TELVILIODevLicense;

							//	attempt to validate the license
						if(devLicense.IsValid())
						{
							DebugLog.WriteLine("Developer license is valid");
							mTELVILIODevLicense = devLicense;
						}
					}
					catch
					{
						DebugLog.WriteLine("Serialization error; license will be ignored.");
						
					}
				}
				else
					DebugLog.WriteLine("No developer license found");
			}
			catch (System.Exception)
			{ mTELVILIODevLicense = null; }

			DebugLog.EndMethodEntry();
		}

		public bool IsTELVILIODeveloper()
		{
			// Revalidates on each call, since IsValid compares against the current hardware
			// fingerprint.
			return pTELVILIODevLicense != null && pTELVILIODevLicense.IsValid();
		}

		//	LicenseClientAPI.IsLicensed returns true if this instance has a
		//	valid license of any kind.  This doesn't imply that the license is
		//	fully applicable to the app it's running under, just that it is
		//	valid in some way.
		public bool IsLicensed()
		{
			// Only the hardware license counts here. The license's state (limited, trial or full)
			// is not considered.
			DebugLog.BeginMethodEntry("IsLicensed ()");

			if(mHWLicense != null && mHWLicense.IsValid())
			{
				DebugLog.WriteLine("...Yep");
				DebugLog.EndMethodEntry();
				return true;
			}
			else
			{
				DebugLog.WriteLine("...Nope");
				DebugLog.EndMethodEntry();
				return false;
			}
		}

		//	Limited means -- there is a license, there are file size limitations, all the
		//	file handling functionality works, not just the stuff under trial.
		public bool IsLimited()
		{
			DebugLog.BeginMethodEntry("IsLimited ()");
			
			// The state is read without re-checking the signature. mHWLicense is kept only after
			// passing IsValid in UpdateHWLicense. Since pState holds one value, at most one of
			// IsLimited, IsTrial and IsFull is true.
			if(mHWLicense != null && mHWLicense.pState == HWLicense.StateID.LIMITED)
				return true;
			
			DebugLog.EndMethodEntry();
			return false;
		}

		public bool IsTrial()
		{
			DebugLog.BeginMethodEntry("IsTrial ()");

			if(mHWLicense != null && mHWLicense.pState == HWLicense.StateID.TRIAL)
				return true;
			
			DebugLog.EndMethodEntry();
			return false;
		}
		//	Full means -- there is a license, there are no file size limitations, all the
		//	file handling functionality works for the application.
		public bool IsFull()
		{
			DebugLog.BeginMethodEntry("IsFull ()");

			if(mHWLicense != null && mHWLicense.pState == HWLicense.StateID.FULL)
				return true;
			
			DebugLog.EndMethodEntry();
			return false;
		}

		//
		//	Lists for aliases
		//
		#region Lists for Email Aliases
		protected System.Collections.IList mValidEmailAliases = new System.Collections.ArrayList();
		protected System.Collections.IList mUnvalidatedAliases = new System.Collections.ArrayList();
		protected System.Collections.IList mUnactivatedAliases = new System.Collections.ArrayList();
		
		protected System.Collections.IList	mCertifiedUserList = new System.Collections.ArrayList();
		protected System.Collections.Specialized.HybridDictionary mAliasDictionary
			= new System.Collections.Specialized.HybridDictionary();
		#endregion

		#region License Validation API
		#region Constructor
		/// <summary>
		/// Protected so that pSingle stays the only instance outside subclasses.
		/// </summary>
		protected LicenseClientAPI()
		{
			DebugLog.BeginMethodEntry("LicenseClientAPI.LicenseClientAPI ()");

			DebugLog.EndMethodEntry();
		}
		#endregion

		public bool LicenseExists()
		{
			// Loads from disk only when nothing is loaded yet. A license already held is neither
			// re-read nor revalidated here.
			if(mHWLicense == null)
			{
				UpdateHWLicense();
				return mHWLicense != null;
			}
			else
				return true;
		}

		#endregion
	}
}
