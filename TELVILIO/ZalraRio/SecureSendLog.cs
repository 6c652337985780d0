using System;
using System.IO;
using System.Collections;

using TELVILIO;

namespace ZalraRio
{
	[Serializable]
	/// <summary>
	/// Stores the securemark log for this machine.
	/// </summary>
	public class SecureSendLog : TELVILIO.iSerial, System.Runtime.Serialization.ISerializable
	{
		#region Construction
		public SecureSendLog()
		{
		}
		#endregion

		#region SecureSendLog File Path
		private static string pFilePath
		{
			get
			{
				return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + System.IO.Path.DirectorySeparatorChar + "Taceo.secureSend";
			}
		}
		#endregion

		#region Security Rating
		private SecurityRating ComputeSecurityRating()
		{
			SecurityRating rating = new SecurityRating();
			{
				DateRecord r;

				// For each record in the log.
				foreach (DictionaryEntry datum in mDateRecords)
				{
					r = datum.Value as DateRecord;
					rating.pSends += r.pSends;
					rating.pSecureSends += r.pSecureSends;
				}
			}
			// Marked valid even when the log is empty, in which case both totals are zero.
			rating.pIsValid = true;
			return rating;

		}
		/// <summary>
		/// Obtain a security rating for this machine.
		/// </summary>
		public static SecurityRating GetSecurityRating()
		{
			// Rating failures return a default rating whose pIsValid is false, letting callers
			// tell an unavailable rating from a computed one.
			try
			{
				SecureSendLog self = Load();
				return self.ComputeSecurityRating();
			}
			catch (System.Exception)
			{
				// unexpected error, ignore this operation
			}
			return new SecurityRating();
		}
		#endregion

		#region Updating the Log
		private void PruneExpiredDays()
		{
			// Keys are day-floored dates, so the cutoff is floored the same way to compare whole
			// days.
			DateTime expirationDate = TimeMgr.Floor(DateTime.Now, TimeMgr.ePrecision.day);
			expirationDate = expirationDate.AddDays(-TaceoCommandLibPrefs.pSingle.pSecureSendLogLength);

			// Expired keys are gathered first because removing entries from the Hashtable while
			// enumerating it would invalidate the enumerator.
			ArrayList pruneList = new ArrayList(mDateRecords.Count);
			DateTime day;
			foreach (DictionaryEntry de in mDateRecords)
			{
				day = (DateTime)de.Key;
				// Days on or before the cutoff are dropped, so with a length of 7 and today the
				// 10th, the 3rd goes and the 4th through 10th stay, giving eight days including
				// today.
				if (day <= expirationDate)
				{
					// add day to the prune list
					pruneList.Add(day);
				}
			}

			foreach (object expiredDay in pruneList)
			{
				// prune
				mDateRecords.Remove(expiredDay);
			}
		}

		private static SecureSendLog Load()
		{
			FileInfo fileInfo = new FileInfo(pFilePath);
			SecureSendLog self = null;
			if (fileInfo.Exists)
			{
				try
				{
					self = TELVILIO.SerialMgr.SerialFromFile(pFilePath) as SecureSendLog;
				}
				catch (System.Exception)
				{
					// file is missing, incompatible or corrupt, will construct a new one
				}
			}

			// A missing, unreadable or wrong-typed file all end here as an empty log, so a bad
			// file is silently replaced on the next save.
			if (self == null)
			{
				// file doesn't already exist, construct a new log
				self = new SecureSendLog();
			}
			return self;
		}

		private static void Save(SecureSendLog log)
		{
			TELVILIO.SerialMgr.SerialToFile(pFilePath, log);
		}

		// Data stores.
		private IDictionary mDateRecords = new Hashtable();

		/// <summary>
		/// Update this machine's log at the current time.
		/// </summary>
		/// <param name="sends">Number of send incidents.</param>
		/// <param name="secureSends">Number of these attempted sends that were secure.</param>
		public static void Update(int sends, int secureSends)
		{
			// Every failure is swallowed so that logging can never interrupt a send; a lost update
			// is accepted.
			try
			{
				// Nothing to record.
				if (sends == 0 && secureSends == 0) return;

				SecureSendLog self = Load();

				// Clean up old days to save space.
				self.PruneExpiredDays();

				// Set up record for this date.
				DateTime date = TimeMgr.Floor(DateTime.Now, TimeMgr.ePrecision.day);

				// Add the current record.
				DateRecord result;
				// All updates on one day share a single record keyed by the floored date, and
				// counts accumulate into it.
				if (self.mDateRecords.Contains(date))
				{
					result = (DateRecord)self.mDateRecords[date];
				}
				else
				{
					result = new DateRecord();
					self.mDateRecords.Add(date, result);
				}

				// Record given data by adding to running totals.
				result.pSends += sends;
				result.pSecureSends += secureSends;

				// Pruning only reaches the file through this save, so a rating read without an
				// intervening update can still include expired days.
				Save(self);
			}
			catch (System.Exception)
			{
				// unexpected error, ignore this operation
			}
		}
		#endregion

		#region iSerial Members
		private string pLocalSerialName
		{
			get { return "ZalraRio.SecureSendLog"; }
		}
		public string pSerialName
		{
			get { return pLocalSerialName; }
		}
		#endregion
		#region Serializable constructor
		/// <summary>
		/// Deserializes the SecureSendLog.
		/// </summary>
		protected SecureSendLog(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
		{
			// The key "Log" must match the one written in GetObjectData or existing files stop
			// loading.
			mDateRecords = (System.Collections.IDictionary)serializationInfo.GetValue("Log", typeof(System.Collections.IDictionary));
		}
		/// <summary>
		/// Serializes the SecureSendLog.
		/// </summary>
		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
		{
			// The written type name and the marker value come from pSerialName, so changing that
			// string can stop existing log files from loading.
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Log", mDateRecords);
		}
		#endregion

		#region SecurityRating Class
		/// <summary>
		/// Information about security rating of this machine.
		/// </summary>
		public class SecurityRating
		{
			/// <summary>
			/// It indicated whether this data is to be trusted.  E.g. is the client
			/// tracking PC date?
			/// </summary>
            public bool pIsValid = false;
			public float pRating
			{
				// With no sends recorded pSends is 0, so this float division yields NaN (0/0) or
				// Infinity rather than throwing; check pSends before using the rating.
				get { return (float)pSecureSends / (float)pSends; }
			}
			public int pSends = 0;
			public int pSecureSends = 0;
		}
		#endregion
		#region DateRecord Class
		[Serializable]
		/// <summary>
		/// Data over a single day.
		/// </summary>
		public class DateRecord : TELVILIO.iSerial, System.Runtime.Serialization.ISerializable
		{
			public DateRecord()
			{
			}
			#region Data Attributes
			/// <summary>Total number of send incidents.</summary>
			public int pSends = 0;
			/// <summary>Number of these attempted sends that were secure.</summary>
			public int pSecureSends = 0;
			#endregion

			#region iSerial Members
			private string pLocalSerialName
			{
				get { return "ZalraRio.SecureSendLog+DateRecord"; }
			}
			public string pSerialName
			{
				get { return pLocalSerialName; }
			}
			#endregion
			#region Serializable constructor
			/// <summary>
			/// Deserializes the DateRecord.
			/// </summary>
			protected DateRecord(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
			{
				// These key names must stay in step with GetObjectData below.
				pSends = serializationInfo.GetInt32("Sends");
				pSecureSends = serializationInfo.GetInt32("SecureSends");
			}
			/// <summary>
			/// Serializes the DateRecord.
			/// </summary>
			public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext)
			{
				serializationInfo.FullTypeName = pSerialName;
				serializationInfo.AddValue(pLocalSerialName, 0);
				serializationInfo.AddValue("Sends", pSends);
				serializationInfo.AddValue("SecureSends", pSecureSends);
			}
			#endregion
		}
		#endregion
	}
}
