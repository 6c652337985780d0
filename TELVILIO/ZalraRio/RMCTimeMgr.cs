/*
 * Keeps one shared clock that reads local time plus a stored offset. RefreshTime sets that offset
 * from the internet time server, or to zero for local time. A failed fetch marks the clock
 * invalid, and pCurrentTime then asserts.
 */
using System;

namespace ZalraRio
{
	/// <summary>
	/// Provides the current time, optionally corrected by an internet time server.
	/// </summary>
	public class RMCTimeMgr
	{
		/// <summary>
		/// Added to DateTime.Now on every read of pCurrentTime.
		/// </summary>
		private System.TimeSpan mLocalOffset = System.TimeSpan.Zero;
		private bool mUseInternetTime;
		/// <summary>
		/// Starts true, so pCurrentTime works before any refresh.
		/// </summary>
		private bool mIsValid = true;
		
		private static RMCTimeMgr mSingle = new RMCTimeMgr();

		public static RMCTimeMgr pSingle
		{
			get
			{
				return mSingle;
			}
		}

		public bool pUseInternetTime
		{
			get
			{
				return mUseInternetTime;
			}
		}

		public bool pIsValid
		{
			get
			{
				return mIsValid;
			}
		}

		public bool UseInternetTime(bool flag)
		{
			// If the flag is unchanged, this returns true without refreshing, even when an earlier
			// refresh left the clock invalid.
			if (mUseInternetTime != flag)
			{
				mUseInternetTime = flag;
				return RefreshTime();
			}

			return true;
		}

		public System.DateTime pCurrentTime
		{
			get
			{
				TELVILIO.ErrEnum.Assert(mIsValid);
				return System.DateTime.Now.Add(mLocalOffset);
			}
		}
		public System.DateTime GetInternetTime()
		{
			TELVILIO.esstimeservice.TELVILIOTimeService timeService = new TELVILIO.esstimeservice.TELVILIOTimeService();
			timeService.Url = TELVILIO.ServerURL.GetTimeServerURL();
			byte[] resp = timeService.GetCurrentTime();
			TELVILIO.ErrEnum.Assert(resp != null, TELVILIO.ErrEnum.eType.SERVER_DOWN);
			
			TELVILIO.TimeServerResponse timeServerResponse = TELVILIO.SerialMgr.SerialFromBytes(resp) as TELVILIO.TimeServerResponse;
			TELVILIO.ErrEnum.Assert(timeServerResponse != null);
			return timeServerResponse.pCurrentTime;
		}
		public bool RefreshTime()
		{
			DebugLog.BeginMethodEntry("RefreshTime ()");

			// Validity is reset first, and only a failed fetch clears it. A failure keeps the
			// previous offset.
			mIsValid = true;
			if (pUseInternetTime)
			{
				DebugLog.WriteLine("Use internet time.");
				try
				{
					System.DateTime time = this.GetInternetTime();
					DebugLog.WriteLine("Internet time is: {0}",
						time.ToString("MM/dd/yy hh:mm:ss tt"));
					// For example, server time 10:05 and local time 10:00 give an offset of +5
					// minutes.
					mLocalOffset = time.Subtract(System.DateTime.Now);
				}
				catch (System.Exception ex)
				{
					DebugLog.WriteLine("Couldn't get internet time.  Time is not valid.");
					DebugLog.WriteLine(ex.Message);
					mIsValid = false;
				}
			}
			else
			{
				DebugLog.WriteLine("Use local time.");
				mLocalOffset = System.TimeSpan.Zero;
			}
			DebugLog.EndMethodEntry();
			return mIsValid;
		}
	}
}
