/*
 * An exception that carries an eType category. When their condition is false, the Assert helpers
 * log a line and throw it with ASSERT or with a category the caller chooses.
 */
using System;
using ZalraRio;

namespace TELVILIO
{
	public class ErrEnum : Exception
	{
		public enum eType 
		{
			ASSERT,
			UNCLASSIFIED,
			BOUNDS_VIOLATION, INVALID_ARGUMENT, INVALID_OBJECT, INVALID_OPERATION,
			NOT_SUPPORTED, NULL_REFERENCE, OPERATION_FAILED, PERMISSION_FAILED,
			SINISTER_POULTRY,
			SERVER_DOWN, DECRYPT_ERROR, NO_DECRYPT_RIGHTS, DATA_INTEGRITY_ERROR
		};
		private eType mType;
		public static string eTypeEnumName = "TELVILIO.ErrEnum.eType";
		public eType pType{ get{ return mType; }}
		public static void Assert( bool expression )
		{
			if( !expression ) 
			{
				DebugLog.WriteLine( "ERROR IN ASSERT!!!" );
				throw new ErrEnum( eType.ASSERT );
			}
		}
		public static void Assert( bool expression, eType type )
		{
			if( !expression ) 
			{
				DebugLog.WriteLine( "ERROR IN ASSERT!!!" );
				throw new ErrEnum( type );
			}
		}
		/// <summary>
		/// Without a category the error is UNCLASSIFIED.
		/// </summary>
		public ErrEnum()
		{
			mType = eType.UNCLASSIFIED;
		}
		public ErrEnum( eType type )
		{
			mType = type;
		}
	}
}
