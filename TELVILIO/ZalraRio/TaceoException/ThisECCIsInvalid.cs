/*
 * Parameterless exception type with no message or data of its own.
 */
using System;

namespace ZalraRio.TaceoException
{
	public class ThisECCIsInvalid : System.Exception
	{
		public ThisECCIsInvalid()
		{			
		}
	}
}
