/*
 * Provides byte-size constants from kilobyte to zettabyte, each 1024 times the one before.
 */
using System;
using ZalraRio;

/************************************************************************************************************
  Static utility classes - miscellaneous
***********************************************************************************************************/
namespace TELVILIO
{
  /// <summary>
  /// Easy Memory Operations
  /// </summary>
  public class MemOps
  {
    public static int KBYTE = 1024;
    public static int MBYTE = KBYTE * 1024;
    public static int GBYTE = MBYTE * 1024;
    /// <summary>
    /// GBYTE is an int, so the long literal forces long arithmetic; 2^40 would overflow int. ZBYTE
    /// needs double because 2^70 exceeds long.
    /// </summary>
    public static long TBYTE = GBYTE * 1024L;
    public static long PBYTE = TBYTE * 1024;
    public static long EBYTE = PBYTE * 1024;
    public static double ZBYTE = EBYTE * 1024.0;
  }
}
