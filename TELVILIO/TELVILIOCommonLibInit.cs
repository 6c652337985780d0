/*
 * Registers the core library's types with SerialMgr's binder and ErrEnum.eType with EnumMgr, at
 * most once while pIsInitialized stays true. Each registration is given a freshly built instance,
 * so every listed type needs a public parameterless constructor. RenroDexInit calls this before
 * the licence client's own init.
 */
namespace TELVILIO
{
	/// <summary>
	/// Registers the core library's serial names and enums with the serializer.
	/// </summary>
	public class TELVILIOCommonLibInit
	{
		/// <summary>
		/// Set only after every registration succeeds, so an exception midway leaves it false and
		/// the next call starts again from the top. No lock guards it.
		/// </summary>
		static public bool pIsInitialized = false;

		static public void Init()
		{
			if ( ! pIsInitialized )
			{
				SerialMgr.pBinder.RegisterTypeRemap( new AsymmetricKeyPairRSA() );
				SerialMgr.pBinder.RegisterTypeRemap( new PublicKeyRSA() );
				SerialMgr.pBinder.RegisterTypeRemap( new SymmetricKeyAES() );
				SerialMgr.pBinder.RegisterTypeRemap( new SymmetricKeyRC2() );
				SerialMgr.pBinder.RegisterTypeRemap( new SymmetricKeyTripleDES() );
				SerialMgr.pBinder.RegisterTypeRemap( new HasherMD5() );
				SerialMgr.pBinder.RegisterTypeRemap( new Signature() );
				SerialMgr.pBinder.RegisterTypeRemap( new SignedEnvelope() );
				SerialMgr.pBinder.RegisterTypeRemap( new SecureEnvelope() );
				SerialMgr.pBinder.RegisterTypeRemap( new EncryptedSessionKey() );
				SerialMgr.pBinder.RegisterTypeRemap( new LinkedList() );
				SerialMgr.pBinder.RegisterTypeRemap( new LinkedList.Node() );
				SerialMgr.pBinder.RegisterTypeRemap( new IntKeyDictionary() );
				SerialMgr.pBinder.RegisterTypeRemap( new EnumDescriptor() );
				SerialMgr.pBinder.RegisterTypeRemap( new EnumRemappingContext() );

				// ErrEnum.eType is registered under ErrEnum.eTypeEnumName with UNCLASSIFIED as its
				// third argument.
				EnumMgr.RegisterEnum( ErrEnum.eTypeEnumName, typeof(ErrEnum.eType), ErrEnum.eType.UNCLASSIFIED );

				pIsInitialized = true;
			}
		}
	}
}
