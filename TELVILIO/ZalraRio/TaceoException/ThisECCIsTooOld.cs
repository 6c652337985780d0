/*
 * Exception with an optional version; pValidVersion turns true only when the version constructor
 * runs, null included.
 */
using System;

namespace ZalraRio.TaceoException
{
	public class ThisECCIsTooOld : System.Exception
	{
    public bool pValidVersion = false;
    public System.Version pVersion = null;

		public ThisECCIsTooOld() : base()
		{
		}

    public ThisECCIsTooOld(System.Version version) : base()
    {
      pValidVersion = true;
      pVersion = version;
    }
  }
}
