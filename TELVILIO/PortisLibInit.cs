/*
 * Performs one-time startup for the library. It first initializes the license client, then passes
 * a fresh instance of each serializable container, rights, preference and node type to the shared
 * serialization binder's type remapping, and finally registers the RightsFieldID enum for
 * indexing. A static flag makes every call after the first successful one do nothing.
 */
using TELVILIO;
using ZalraRio;
using TaceoAddin;

namespace TELVILIO
{
	public class PortisLibInit
	{
		/// <summary>
		/// Set to true only after every registration below has finished. If any call throws first,
		/// the flag stays false and the next Init starts over from the license step.
		/// </summary>
		static public bool pIsInitialized = false;

		static public void Init()
		{
			if ( ! pIsInitialized )
			{
                // The license client is initialized before any type is registered with the binder.
                TELVILIOLicenseClientInit.Init();

				// Each registration is given a newly constructed instance rather than a Type
				// object, so every registered class needs a usable parameterless constructor.
				SerialMgr.pBinder.RegisterTypeRemap( new RightsFilter() );
				SerialMgr.pBinder.RegisterTypeRemap( new RightsFilter.FieldValuePair() );
				SerialMgr.pBinder.RegisterTypeRemap( new RightsProfileMask() );
				SerialMgr.pBinder.RegisterTypeRemap( new RightsTimeline() );
				SerialMgr.pBinder.RegisterTypeRemap( new RightsTimeline.TimeMarker() );

				SerialMgr.pBinder.RegisterTypeRemap( new RMCAuthor() );
				SerialMgr.pBinder.RegisterTypeRemap( new RMCUserKeyHolder() );
				SerialMgr.pBinder.RegisterTypeRemap( new RMCHeader() );
				SerialMgr.pBinder.RegisterTypeRemap( new RMCElemSig() );
				SerialMgr.pBinder.RegisterTypeRemap( new RMContainer() );
                SerialMgr.pBinder.RegisterTypeRemap(new RMContainer.Partitions());

				SerialMgr.pBinder.RegisterTypeRemap( new PrefTable() );
				SerialMgr.pBinder.RegisterTypeRemap( new PrefMgr() );
				SerialMgr.pBinder.RegisterTypeRemap( new PrefMgr.ModuleEntry() );
				SerialMgr.pBinder.RegisterTypeRemap( new CryptoPrefs() );
				SerialMgr.pBinder.RegisterTypeRemap( new TaceoPrefs() );
				SerialMgr.pBinder.RegisterTypeRemap( new AddinPrefs() );
				SerialMgr.pBinder.RegisterTypeRemap( new TaceoLibPrefs() );
				SerialMgr.pBinder.RegisterTypeRemap( new TaceoCommandLibPrefs() );

                SerialMgr.pBinder.RegisterTypeRemap(new RMCFormatInfo.SerialInfo());
                SerialMgr.pBinder.RegisterTypeRemap(new RMCFileBinary());
                SerialMgr.pBinder.RegisterTypeRemap(new RMCMultiFileBinary());
                SerialMgr.pBinder.RegisterTypeRemap(new RMCThreadingNode());
				SerialMgr.pBinder.RegisterTypeRemap( new RMCFileNode() );
                SerialMgr.pBinder.RegisterTypeRemap(new RMCMultiFileNode());
                
                SerialMgr.pBinder.RegisterTypeRemap( new RMCFilesPartition() );
				
                SerialMgr.pBinder.RegisterTypeRemap( new RMCFolderNode() );
                SerialMgr.pBinder.RegisterTypeRemap(new RMCRecipientNode());
                SerialMgr.pBinder.RegisterTypeRemap(new RMCRightsGroupNode());
                SerialMgr.pBinder.RegisterTypeRemap(new RMCRightsPartition());
                
                SerialMgr.pBinder.RegisterTypeRemap( new RMCRootNode() );

                SerialMgr.pBinder.RegisterTypeRemap(new RMCSiglineNode());            
                SerialMgr.pBinder.RegisterTypeRemap(new RMCSiglinesPartition());            
                SerialMgr.pBinder.RegisterTypeRemap(new RMCSignatureNode());            
                SerialMgr.pBinder.RegisterTypeRemap(new RMCSignaturesPartition());

				SerialMgr.pBinder.RegisterTypeRemap(new RMCTrashPartition());

				// enums that shall be indexed have to be [explicitly] registered here
				EnumMgr.RegisterEnum(RightsFieldMgr.RightsFieldIDEnumName, typeof(RightsFieldID), -1);

				// The flag is set last, so the registrations above run again on a retry if an
				// earlier attempt threw.
				pIsInitialized = true;
			}
		}

        static public void TestWebServices()
        {
        }
	}
}
