using System;

namespace ZalraRio
{
	/// <summary>
	/// Rounds times down to a whole unit, so that times in one unit compare equal.
	/// </summary>
	public class TimeMgr
	{
		public enum ePrecision
		{
			day
		}

		/// <summary>
		/// The start of the unit that holds the time: for a day, its midnight.
		/// </summary>
		public static DateTime Floor( DateTime time, ePrecision precision )
		{
			switch( precision )
			{
			case ePrecision.day:
				return time.Date;
			default:
				throw new ArgumentOutOfRangeException( "precision" );
			}
		}
	}
}
