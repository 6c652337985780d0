/*
 * Keeps one shared list of address-book contacts, each wrapping a certificate bundle, and answers
 * lookups against it. Refresh rebuilds the list from CertBundle.AllCertBundlesAvailable(), and
 * Init and Affirm simply call it, so the list is empty until one of them has run. AutoComplete,
 * IsValidNickName and NickNameToEmail all read that same list through the singleton. Contact reads
 * nickname and email live from its bundle and supplies both prefix matching and ordering by email
 * address.
 */
using System;
using System.Collections;
using TELVILIO;

namespace ZalraRio
{
	public class CertAddressBook
	{
		//////////////////////////////////////
		//
		// singleton instance
		//
		//////////////////////////////////////

		private static CertAddressBook mSingle = new CertAddressBook();
		/// <summary>
		/// Built once by the static field initializer, so every caller shares the same contact
		/// list.
		/// </summary>
		public static CertAddressBook pSingle
		{
			get
			{
				return mSingle;
			}
		}

		//////////////////////////////////////
		//
		// Private members
		//
		//////////////////////////////////////
		private ArrayList mContactList = new ArrayList();

		//////////////////////////////////////
		//
		// Properties
		//
		//////////////////////////////////////
		public ArrayList pContactList
		{
			get
			{
				return mContactList;
			}
		}

		/// <summary>
		/// True once Refresh has found at least one bundle.
		/// </summary>
		public bool pIsAvailable
		{
			get
			{
				return (0 < mContactList.Count);
			}
		}

		//////////////////////////////////////
		//
		// public methods
		//
		//////////////////////////////////////

		public void AutoComplete(string key, IList matches)
		{
			DebugLog.BeginMethodEntry("CertAddressBook.AutoComplete ( " + key + " )");

			// A null list is swapped for a new local one so the loop below can still run.
			if (matches == null)
			{
				DebugLog.WriteLine("The list we were passed is null!");
				matches = new ArrayList();
			}
			else
			{
				matches.Clear();
			}

			// An exception thrown while matching ends the scan quietly, and matches keeps whatever
			// was added before it.
			try
			{
				foreach (CertAddressBook.Contact contact in mContactList)
				{
					if (contact.IsAutoCompleteMatch(key))
					{
						matches.Add(contact);
					}
				}
			}
			catch{}

			DebugLog.EndMethodEntry();
		}

		public void Init()
		{
			Refresh();
		}

		public void Affirm()
		{
			Refresh();
		}

		/// <summary>
		/// Clears and rebuilds in place, so callers holding the pContactList reference see the new
		/// contents. Unlike the certificate dialog, it adds bundles whose certificate list is
		/// empty.
		/// </summary>
		public void Refresh()
		{
			DebugLog.BeginMethodEntry("CertAddressBook.Refresh ()");

			if (mContactList == null)
			{
				mContactList = new ArrayList();
			}
			else
			{
				mContactList.Clear();
			}

			CertBundle[] bundles = CertBundle.AllCertBundlesAvailable();

			foreach (CertBundle bundle in bundles) 
			{
				Contact contact = new Contact(bundle);
				mContactList.Add(contact);
			}

			DebugLog.EndMethodEntry();
		}

		/// <summary>
		/// Case-sensitive exact match; contacts without a nickname never match, so an empty
		/// nickName returns false.
		/// </summary>
		public static bool IsValidNickName(string nickName)
		{
			foreach (CertAddressBook.Contact contact in pSingle.mContactList)
			{
				if (contact.pNickName != string.Empty && contact.pNickName == nickName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the email of the first contact in list order whose nickname matches, or null
		/// when none does.
		/// </summary>
		public static string NickNameToEmail(string nickName)
		{
			foreach (CertAddressBook.Contact contact in pSingle.mContactList)
			{
				if (contact.pNickName != string.Empty && contact.pNickName == nickName)
				{
					return contact.pEmailAddress;
				}
			}
			return null;
		}

		//////////////////////////////////////
		//
		// Contact - nested class
		//
		//////////////////////////////////////

		public class Contact : IComparable
		{
			//////////////////////////////////////
			//
			// protected members
			//
			//////////////////////////////////////
			protected CertBundle bundle;

			//////////////////////////////////////
			//
			// public properties
			//
			//////////////////////////////////////
			public string pNickName
			{
				get
				{
					if (bundle != null)
					{
						return bundle.pNickName;
					}
					else
					{
						return string.Empty;
					}
				}
			}

			public string pEmailAddress
			{
				get
				{
					if (bundle != null)
					{
						return bundle.pEmailAddr;
					}
					else
					{
						return string.Empty;
					}
				}
			}

			//////////////////////////////////////
			//
			// public methods
			//
			//////////////////////////////////////

			/// <summary>
			/// Initializes a new instance of a Contact.
			/// </summary>
			/// <param name="cb">Certificate bundle of the contact.</param>
			public Contact(CertBundle cb)
			{
				bundle = cb;
			}

			/// <summary>
			/// Accepts either a string key or another Contact and compares this contact's email to
			/// it with string.CompareTo. Any other type throws ArgumentException.
			/// </summary>
			public int CompareTo(Object obj)
			{
				string key = (obj as string);
				if (key == null)
				{
					Contact contact = (obj as Contact);
					if (contact == null)
					{
						throw new ArgumentException("object is not a Contact");
					}

					key = contact.pEmailAddress;
					if (key == null)
					{
						throw new ArgumentException("object has no pEmailAddress");
					}
				}

				if (pEmailAddress == null)
				{
					throw new ArgumentException("I have no pEmailAddress");
				}

				return pEmailAddress.CompareTo(key);
			}

			public bool IsAutoCompleteMatch(string key)
			{
				bool result = false;
				if (!key.Equals(string.Empty))
				{
					if (pEmailAddress.ToLower().StartsWith(key.ToLower()) ||
						!pNickName.Equals(string.Empty) && pNickName.ToLower().StartsWith(key.ToLower()))
					{
						result = true;
					}
				}
				return result;
			}
		} // end Contact class
	} // end CertAddressBook class
}
