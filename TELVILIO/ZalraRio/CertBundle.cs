/*
 * Keeps, for each e-mail address, a bundle of CertifiedUser certificates with a nickname and two
 * dates, and saves each bundle as its own .bundle file in the certified address book directory. A
 * static Hashtable keyed by the lowercased address is filled from that directory the first time
 * AllCerts is read and then stays in memory. Every static lookup goes through it. ImportCert and
 * ImportCertBundles merge incoming certificates into bundles obtained from Affirm, save a bundle's
 * file when it changes, and raise CertBundlesUpdated. ExportCertBundles writes chosen bundles as
 * one Hashtable file, which ImportCertBundles reads back.
 */
using System;
using System.IO;
using System.Collections;

using TELVILIO;
using System.Runtime.Serialization;

namespace ZalraRio
{
	[Serializable]
	public class CertBundle : TELVILIO.iSerial, ISerializable
	{

		public	static string			pPath					{ get { return TELVILIO.LicensePath.GetCertifiedAddressBookPath(); } }
		public	static string			pFileExt				{ get { return ".bundle"; } }

		public static event EventHandler		CertBundlesUpdated;				

		private static Hashtable	dontUseMe;

		/// <summary>
		/// Builds the cache once: it creates the directory if missing, then deserializes each
		/// .bundle file. Files that throw ErrEnum are deleted after the scan. Files that yield no
		/// CertBundle, or a bundle without an address, are skipped and kept.
		/// </summary>
		protected static Hashtable	AllCerts 
		{
			get
			{
				if ( dontUseMe == null )
				{
					dontUseMe = new Hashtable();

					if (!Directory.Exists(pPath))
						Directory.CreateDirectory(pPath);

					string[] filenames = Directory.GetFiles(pPath, "*" + pFileExt);
					ArrayList bad_files = new ArrayList();
					foreach (string filename in filenames)
					{
						CertBundle packet = null;
						try
						{
							packet = TELVILIO.SerialMgr.SerialFromFile(filename) as CertBundle;
						}
						catch ( ErrEnum )
						{
							// whack bad certs
							bad_files.Add(filename);
						}
						if (packet != null)
						{
							if (packet.mEmailAddr != null)
							{
								// PruneInvalidCerts returns true only when certificates were
								// dropped, so the file is rewritten only then, at the path derived
								// from its address.
								if ( packet.PruneInvalidCerts() )
								{
									// rewrite non-expired certs
									TELVILIO.SerialMgr.SerialToFile(GetFullPath(packet.mEmailAddr), packet);
								}
								// Lowercased keys let Get, Exists and Affirm match regardless of
								// case; of two addresses differing only by case, the later file
								// wins.
								dontUseMe[packet.mEmailAddr.ToLower()] = packet;
							}
						}
					}

					foreach ( string fi in bad_files )
					{
						try
						{
							File.Delete(fi);
						}
						catch
						{
						}
					}
				}

				return dontUseMe;
			}
		}

		private string mNickName = string.Empty;
		public string pNickName
		{
			get
			{
				return mNickName;
			}
			set
			{
				// Saves whenever the value changes, so the bundle needs a non-null address,
				// because GetFullPath lowercases it.
				if ( mNickName != value )
				{
					mNickName = value;
					TELVILIO.SerialMgr.SerialToFile(GetFullPath(mEmailAddr), this);

				}
			}
		}


		private DateTime mLastSeen = DateTime.Today;
		public DateTime pLastSeen
		{
			get { return mLastSeen; }
		}

		private DateTime mLastUpdated = DateTime.Today;
		public DateTime pLastUpdated
		{
			get { return mLastUpdated; }
		}


		private string			mEmailAddr;
		public string			pEmailAddr				{ get { return mEmailAddr; } }

		private ArrayList		mCertList = new ArrayList();
		public ArrayList		pCertList				{ get { return mCertList; } }

		public string			pFilename				{ get { return pEmailAddr + pFileExt; } }
		public string			pFullPath				{ get { return GetFullPath(pEmailAddr); } }

		public CertBundle() {}

		public CertBundle(string emailAddr)
		{
			mEmailAddr = emailAddr.ToLower();
		}

		/// <summary>
		/// Matches certificates by public key. On a hit it moves the stored certificate's ExpiresOn
		/// to the later of the two dates (for example, stored day 10 and incoming day 40 gives day
		/// 40) and returns true, so no duplicate is added. That date change reaches disk only if
		/// the caller saves for another reason.
		/// </summary>
		private bool ContainsCert(TELVILIO.CertifiedUser cert)
		{
			foreach ( TELVILIO.CertifiedUser c in mCertList )
			{
				if ( c.pPublicKey.IsMatch(cert.pPublicKey) )
				{
					// updating the date is a convenience
					c.ExpiresOn = ( c.ExpiresOn > cert.ExpiresOn ? c.ExpiresOn : cert.ExpiresOn );
					return true;
				}
			}

			return false;
		}


		/// <summary>
		/// Keeps non-null certificates that have not expired and that pass IsValid. If none
		/// qualify, it keeps the non-null certificate with the latest ExpiresOn. The kept list is
		/// an in-order subset, so equal counts mean nothing changed. For example, two expired
		/// certificates leave the later one and return true, while a single expired certificate
		/// stays and returns false.
		/// </summary>
		public bool PruneInvalidCerts()
		{
			ArrayList goodlist = new ArrayList();
			TELVILIO.CertifiedUser youngest = null;

			foreach ( TELVILIO.CertifiedUser c in mCertList )
			{
				if ( c != null )
				{
					if ( c.ExpiresOn > DateTime.Now && c.IsValid() )
					{
						goodlist.Add(c);
					}

					if ( youngest == null || youngest.ExpiresOn < c.ExpiresOn )
						youngest = c;
				}
			}

			if ( goodlist.Count == 0 && youngest != null )
				goodlist.Add(youngest);

			if ( mCertList.Count != goodlist.Count )
			{
				mCertList = goodlist;
				return true;
			}

			return false;
		}


		public override string ToString()
		{
			if ( mNickName != string.Empty )
				return mNickName + " ( " + mEmailAddr + " )";
			else return mEmailAddr;
		}

		public string pSerialName
		{
			get { return "ZalraRio.CertBundle"; }
		}

		protected CertBundle(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			mEmailAddr = serializationInfo.GetString("EmailAddr");
			mCertList = (ArrayList) serializationInfo.GetValue("CertList", typeof(System.Collections.ArrayList));

			// Version 1 data carries the nickname and the dates; otherwise they default to empty
			// and today.
			if ( SerialMgr.GetClassVersion(pSerialName, serializationInfo) == 1 )
			{
				mNickName = serializationInfo.GetString("NickName");
				mLastSeen = serializationInfo.GetDateTime("LastSeen");
				mLastUpdated = serializationInfo.GetDateTime("LastUpdated");
			}
			else
			{
				mNickName = string.Empty;
				mLastSeen = DateTime.Today;
				mLastUpdated = DateTime.Today;
			}
		}

		public void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("EmailAddr", mEmailAddr);
			serializationInfo.AddValue("CertList", mCertList);
			
			// since we are going to be adding things to the serialized form
			// first thing we do is go ahead and add this guy at version 1
			serializationInfo.AddValue(pSerialName, 1);
			serializationInfo.AddValue("LastSeen", mLastSeen);
			serializationInfo.AddValue("LastUpdated", mLastUpdated);
			serializationInfo.AddValue("NickName", mNickName);
		}

		/// <summary>
		/// Returns the cached bundle, or creates one and adds it to the cache without writing a
		/// file. A new bundle reaches disk only when a caller saves it, as ImportCert does.
		/// </summary>
		public static CertBundle Affirm(string emailAddr)
		{
			CertBundle bundle = Get(emailAddr);

			if ( bundle == null )
			{
				bundle = new CertBundle(emailAddr);					
				AllCerts[emailAddr.ToLower()] = bundle;
			}

			return bundle;
		}

		public static void AffirmAlias(TELVILIO.UserEmailAlias alias )
		{
			ImportCert( alias.pCertifiedUser );
		}

		public static CertBundle[] AllCertBundlesAvailable()
		{
			ArrayList ret = new ArrayList();

			foreach ( DictionaryEntry e in AllCerts )
			{
				ret.Add(e.Value);
			}

			return (CertBundle[]) ret.ToArray(typeof(CertBundle));
		}

		public static bool ContainsCertsForAll( IList emailAddresses )
		{
			if ( emailAddresses == null || emailAddresses.Count == 0 )
				return true;

			foreach ( string u in emailAddresses )
			{
				if ( ! Exists(u) )
					return false;
			}

			return true;
		}


		/// <summary>
		/// Reads a Hashtable like the one ExportCertBundles writes; a read error or other contents
		/// returns false. Each CertBundle is merged into the local bundle for its address. The
		/// nickname is copied only into an empty one. Certificates are added only if they are
		/// valid, carry that address and are not already present by key. The event fires once, even
		/// when nothing changed.
		/// </summary>
		public static bool ImportCertBundles(string path)
		{
			Hashtable	bundles = null;
			
			try { bundles = TELVILIO.SerialMgr.SerialFromFile(path) as Hashtable; }
			catch {}

			if ( bundles == null )
				return false;

			foreach ( DictionaryEntry e in bundles )
			{
				CertBundle candidate = e.Value as CertBundle;

				if ( candidate != null )
				{
					CertBundle catchall = CertBundle.Affirm(candidate.mEmailAddr);
					bool modified = false;

					if ( catchall.mNickName == string.Empty )
					{
						catchall.mNickName = candidate.mNickName;
						modified = true;
					}


					foreach ( TELVILIO.CertifiedUser c in candidate.mCertList )
					{
						// The address check keeps a bundle from collecting certificates issued to
						// another address.
						if ( c.IsValid() && string.Compare(c.pEmailAddress, candidate.mEmailAddr, true) == 0 )
						{
							if ( ! catchall.ContainsCert(c) )
							{
								catchall.mCertList.Add(c);
								catchall.mLastUpdated = DateTime.Today;
								modified = true;
							}

							if ( catchall.mLastSeen != DateTime.Today )
							{
								catchall.mLastSeen = DateTime.Today;
								modified = true;
							}
						}
					}

					if ( modified )
					{
						TELVILIO.SerialMgr.SerialToFile(GetFullPath(catchall.mEmailAddr), catchall);
					}
				}
			}

			OnCertBundlesUpdated();
			return true;
		}

		public static bool Exists(string emailAddr)
		{
			return AllCerts[emailAddr.ToLower()] != null;
		}

		public static bool ExportCertBundles( string path, CertBundle[] exportedBundles )
		{
			if ( exportedBundles == null )
				return false;

			Hashtable exportThese = new Hashtable(exportedBundles.Length);	

			foreach ( CertBundle b in exportedBundles )
			{
				exportThese[b.mEmailAddr] = b;
			}

			try { TELVILIO.SerialMgr.SerialToFile(path,exportThese); }
			catch { return false; }
			
			return true;
		}

		public static CertBundle Get(string emailAddr)
		{
			return AllCerts[emailAddr.ToLower()] as CertBundle;
		}

		/// <summary>
		/// Lowercases the address and keeps only its last path segment, so directory parts are
		/// dropped; for example, AB gives pPath, a separator, then ab.bundle.
		/// </summary>
		private static string GetFullPath(string emailAddr)
		{
			return pPath + "" + Path.DirectorySeparatorChar + Path.GetFileName(emailAddr.ToLower()) + pFileExt;
		}

		/// <summary>
		/// Ignores a certificate that fails IsValid, without raising the event. Otherwise it merges
		/// the certificate into the bundle for its address, saves the bundle if anything changed,
		/// and raises the event either way.
		/// </summary>
		public static void ImportCert( TELVILIO.CertifiedUser cert )
		{
			if ( ! cert.IsValid() )
				return;

			bool modified = false;
			CertBundle catchall	= CertBundle.Affirm(cert.pEmailAddress);

			if ( ! catchall.ContainsCert(cert) )
			{
				catchall.mCertList.Add(cert);
				catchall.mLastUpdated = DateTime.Today;
				modified = true;
			}

			if ( catchall.mEmailAddr == null )
			{
				catchall.mEmailAddr = cert.pEmailAddress;
				modified = true;
			}
			

			if ( catchall.mLastSeen != DateTime.Today )
			{
				catchall.mLastSeen = DateTime.Today;
				modified = true;
			}


			if ( modified )
			{
				TELVILIO.SerialMgr.SerialToFile(GetFullPath(cert.pEmailAddress), catchall);
			}

			OnCertBundlesUpdated();
		}

		public static void OnCertBundlesUpdated()
		{
			if ( CertBundlesUpdated != null )
				CertBundlesUpdated(null, EventArgs.Empty);
		}

		/// <summary>
		/// Returns true without touching the disk when no bundle is cached for the address.
		/// Otherwise the cache entry is removed before the file is deleted, so a delete error
		/// returns false with the entry already gone from memory.
		/// </summary>
		public static bool RemoveCertBundle(string emailAddr)
		{
			string filename = GetFullPath(emailAddr);

			if ( AllCerts[emailAddr.ToLower()] != null )
			{
				try
				{
					AllCerts.Remove(emailAddr.ToLower());	File.Delete(filename);
				}
				catch
				{
					return false;
				}

				OnCertBundlesUpdated();
			}

			return true;
		}
	}

}
