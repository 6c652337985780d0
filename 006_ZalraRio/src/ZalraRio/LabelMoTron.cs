using System;
using System.Collections;
using TELVILIO;

namespace ZalraRio
{
	// The MoTron equivalent of LabelBNR. LabelBNR is a giant switch statement
	// with names used for the custom MessageBox and the right permission labels
	// for the RightsUI. MoTron uses localized components to hold the names
	// so that we can easily set localized strings and tooltips for RightsUI
	public class LabelMoTron 
	{
		/// <summary>
		/// Every table is filled once by the static constructor and only read afterwards. Keys are
		/// boxed enum values, so a lookup matches only when the key is the same enum type and
		/// value.
		/// </summary>
		protected static Hashtable schema;
		protected static Hashtable field;
		protected static Hashtable tip;
		protected static Hashtable visibleRights;
		
		/// <summary>
		/// Runs once, before the first member of this class is used. Every Blather.String result is
		/// captured at that moment, so the labels and tips keep whatever language was active then.
		/// </summary>
		static LabelMoTron()
		{
            // A schema id with no entry here, such as RightsSchemaIDNONE or RightsSchemaIDRMFILE,
            // makes GetFields return null rather than an empty array.
            visibleRights = new Hashtable();
			//The keys in this hash table are schema ids.  The values are arrays of the rights
			//field ids that must be visible for that schema id.
            visibleRights[RightsSchemaID.RightsSchemaIDFILE] = new object[] {
			                                                       	RightsFieldID.RightsFieldIDVIEWABLE,
			                                                       	RightsFieldID.RightsFieldIDPRINT,
			                                                       	RightsFieldID.RightsFieldIDEXPORT,
			                                                       	RightsFieldID.RightsFieldIDDELETE,
			                                                       	RightsFieldID.RightsFieldIDVISIBLE,
			                                                       	RightsFieldID.RightsFieldIDSHOW_THUMBNAILS,
			                                                       	RightsFieldID.RightsFieldIDRENAME,
			                                                       	RightsFieldID.RightsFieldIDMOVE
			                                                       };
            visibleRights[RightsSchemaID.RightsSchemaIDFOLDER] = new object[]
			                                                         { 
			                                                         	RightsFieldID.RightsFieldIDADD_FILES,
			                                                         	RightsFieldID.RightsFieldIDDELETE,
			                                                         	RightsFieldID.RightsFieldIDEXPORT,
			                                                         	RightsFieldID.RightsFieldIDRENAME,
			                                                         	RightsFieldID.RightsFieldIDVISIBLE
			                                                         };
            visibleRights[RightsSchemaID.RightsSchemaIDRIGHTS_GROUP] = new object[]
			                                                               { 
			                                                               	RightsFieldID.RightsFieldIDADD_RECIPIENTS,
			                                                               	RightsFieldID.RightsFieldIDDELETE_RECIPIENTS,
			                                                               	RightsFieldID.RightsFieldIDADD_RIGHTS_GROUPS,
			                                                               	RightsFieldID.RightsFieldIDADD_KEYFRAMES,
			                                                               	RightsFieldID.RightsFieldIDDELETE_KEYFRAMES,
			                                                               	RightsFieldID.RightsFieldIDVISIBLE,
			                                                               	RightsFieldID.RightsFieldIDRENAME
			                                                               };
            visibleRights[RightsSchemaID.RightsSchemaIDSIGLINE] = new object[]
			                                                          { 
			                                                          	RightsFieldID.RightsFieldIDSIGN,
			                                                          	RightsFieldID.RightsFieldIDEDIT,
			                                                          	RightsFieldID.RightsFieldIDQUALIFY,
			                                                          	RightsFieldID.RightsFieldIDDELETE,
			                                                          	RightsFieldID.RightsFieldIDVISIBLE
			                                                          };
            visibleRights[RightsSchemaID.RightsSchemaIDRMC] = new object[]
			                                                      { 
			                                                      	RightsFieldID.RightsFieldIDADD_FILES,
			                                                      	RightsFieldID.RightsFieldIDADD_SIGLINES,
			                                                      	RightsFieldID.RightsFieldIDRMC_ACCESSIBLE
			                                                      }; 
			
			
			schema = new Hashtable();
			// The only unlocalized schema text, shown if a NONE id is ever looked up.
			schema[RightsSchemaID.RightsSchemaIDNONE] = "WTF is this?";    // this should never happen
            schema[RightsSchemaID.RightsSchemaIDFILE] = Blather.String("RightsSchemaIDFILE");
            schema[RightsSchemaID.RightsSchemaIDFOLDER] = Blather.String("RightsSchemaIDFOLDER");
            schema[RightsSchemaID.RightsSchemaIDRIGHTS_GROUP] = Blather.String("RightsSchemaIDRIGHTS_GROUP");
            schema[RightsSchemaID.RightsSchemaIDRMC] = Blather.String("RightsSchemaIDRMC");
            schema[RightsSchemaID.RightsSchemaIDRMFILE] = Blather.String("RightsSchemaIDRMFILE");
            schema[RightsSchemaID.RightsSchemaIDSIGLINE] = Blather.String("RightsSchemaIDSIGLINE");
			
			//These are the user-visible names used in the Rights UI's grid.
			field = new Hashtable();
			//adding files to a secure folder
            field[RightsFieldID.RightsFieldIDADD_FILES] = Blather.String("RightsFieldIDADD_FILES");
			//adding key frames to a video file (not supported in Motron)
            field[RightsFieldID.RightsFieldIDADD_KEYFRAMES] = Blather.String("RightsFieldIDADD_KEYFRAMES");
			//adding file recipients
            field[RightsFieldID.RightsFieldIDADD_RECIPIENTS] = Blather.String("RightsFieldIDADD_RECIPIENTS");
			//for File Copy, having permission to assign ADD_FILES, EXPORT and DELETE only;  for rights
			//groups having permission to assign permissions in addition to what he already has
            field[RightsFieldID.RightsFieldIDADD_RIGHTS_GROUPS] = Blather.String("RightsFieldIDADD_RIGHTS_GROUPS");
			//for File Copy, having permission to add RMC signature;  for rights groups having permission
			//to add to signer list
            field[RightsFieldID.RightsFieldIDADD_SIGLINES] = Blather.String("RightsFieldIDADD_SIGLINES");
			//having higher level of authentication if a user requires this rights group
            field[RightsFieldID.RightsFieldIDCERTIFICATE_AUTH_LEVEL] = Blather.String("RightsFieldIDCERTIFICATE_AUTH_LEVEL");
			//deleting a file
            field[RightsFieldID.RightsFieldIDDELETE] = Blather.String("RightsFieldIDDELETE");
			//deleting key frames from a video file (not allowed in Motron)
            field[RightsFieldID.RightsFieldIDDELETE_KEYFRAMES] = Blather.String("RightsFieldIDDELETE_KEYFRAMES");
			//deleting file recipients
            field[RightsFieldID.RightsFieldIDDELETE_RECIPIENTS] = Blather.String("RightsFieldIDDELETE_RECIPIENTS");
			//disabling any of the rights specified
            field[RightsFieldID.RightsFieldIDDISABLE_RIGHTS] = Blather.String("RightsFieldIDDISABLE_RIGHTS");
			//editing the file
            field[RightsFieldID.RightsFieldIDEDIT] = Blather.String("RightsFieldIDEDIT");
			//enabling any of the rights specified
            field[RightsFieldID.RightsFieldIDENABLE_RIGHTS] = Blather.String("RightsFieldIDENABLE_RIGHTS");
			//writing the file out as clear file type
            field[RightsFieldID.RightsFieldIDEXPORT] = Blather.String("RightsFieldIDEXPORT");
			//moving files outside the folder structure
            field[RightsFieldID.RightsFieldIDMOVE] = Blather.String("RightsFieldIDMOVE");
			//printing a file
            field[RightsFieldID.RightsFieldIDPRINT] = Blather.String("RightsFieldIDPRINT");
			//qualifying a RMFILE to become a sigline, and a sigline to become an RMC (opening the
			//NewMessageUI for adding text to the existing one.
            field[RightsFieldID.RightsFieldIDQUALIFY] = Blather.String("RightsFieldIDQUALIFY");
			//unused field for debugging
            field[RightsFieldID.RightsFieldIDRECIPIENT_NAMES] = Blather.String("RightsFieldIDRECIPIENT_NAMES");
			//renaming a file
            field[RightsFieldID.RightsFieldIDRENAME] = Blather.String("RightsFieldIDRENAME");
			//showing thumbnails
            field[RightsFieldID.RightsFieldIDSHOW_THUMBNAILS] = Blather.String("RightsFieldIDSHOW_THUMBNAILS");
			//signing for a file (enables a signline where it would otherwise have been authorized/ignored).
            field[RightsFieldID.RightsFieldIDSIGN] = Blather.String("RightsFieldIDSIGN");
			//special "user-visible" right which determines what items are displayed in the UI
            field[RightsFieldID.RightsFieldIDVISIBLE] = Blather.String("RightsFieldIDVISIBLE");
			//viewing the file contents (printScreen/screenCapture are allowed to defeat this)
            field[RightsFieldID.RightsFieldIDVIEWABLE] = Blather.String("RightsFieldIDVIEWABLE");
			
			//unused version requirements field (only for debugging)
            field[RightsFieldID.RightsFieldIDREQUIRES_VERSION_X] = Blather.String("RightsFieldIDREQUIRES_VERSION_X");
			//redundant field for adding sigLines
            field[RightsFieldID.RightsFieldIDADD_SIGLINES] = Blather.String("RightsFieldIDADD_SIGLINES");
			//field for right mailtron cache
            field[RightsFieldID.RightsFieldIDRMC_ACCESSIBLE] = Blather.String("RightsFieldIDRMC_ACCESSIBLE");
			
			//for sizing the array of field IDs
            field[RightsFieldID.MAX_RIGHTS_FIELD_ID] = "Total number of Rights field IDs. This text should never be seen at runtime";
			
			//These are the tooltips
			tip = new Hashtable();
            tip[RightsFieldID.RightsFieldIDADD_FILES] = Blather.String("TipRightsFieldIDADD_FILES");
            tip[RightsFieldID.RightsFieldIDADD_KEYFRAMES] = Blather.String("TipRightsFieldIDADD_KEYFRAMES");
            tip[RightsFieldID.RightsFieldIDADD_RECIPIENTS] = Blather.String("TipRightsFieldIDADD_RECIPIENTS");
            tip[RightsFieldID.RightsFieldIDADD_RIGHTS_GROUPS] = Blather.String("TipRightsFieldIDADD_RIGHTS_GROUPS");
            tip[RightsFieldID.RightsFieldIDADD_SIGLINES] = Blather.String("TipRightsFieldIDADD_SIGLINES");
            tip[RightsFieldID.RightsFieldIDCERTIFICATE_AUTH_LEVEL] = Blather.String("TipRightsFieldIDCERTIFICATE_AUTH_LEVEL");
            tip[RightsFieldID.RightsFieldIDDELETE] = Blather.String("TipRightsFieldIDDELETE");
            tip[RightsFieldID.RightsFieldIDDELETE_KEYFRAMES] = Blather.String("TipRightsFieldIDDELETE_KEYFRAMES");
            tip[RightsFieldID.RightsFieldIDDELETE_RECIPIENTS] = Blather.String("TipRightsFieldIDDELETE_RECIPIENTS");
            tip[RightsFieldID.RightsFieldIDDISABLE_RIGHTS] = Blather.String("TipRightsFieldIDDISABLE_RIGHTS");
            tip[RightsFieldID.RightsFieldIDEDIT] = Blather.String("TipRightsFieldIDEDIT");
            tip[RightsFieldID.RightsFieldIDENABLE_RIGHTS] = Blather.String("TipRightsFieldIDENABLE_RIGHTS");
            tip[RightsFieldID.RightsFieldIDEXPORT] = Blather.String("TipRightsFieldIDEXPORT");
            tip[RightsFieldID.RightsFieldIDMOVE] = Blather.String("TipRightsFieldIDMOVE");
            tip[RightsFieldID.RightsFieldIDPRINT] = Blather.String("TipRightsFieldIDPRINT");
            tip[RightsFieldID.RightsFieldIDQUALIFY] = Blather.String("TipRightsFieldIDQUALIFY");
            tip[RightsFieldID.RightsFieldIDRECIPIENT_NAMES] = Blather.String("TipRightsFieldIDRECIPIENT_NAMES");
            tip[RightsFieldID.RightsFieldIDRENAME] = Blather.String("TipRightsFieldIDRENAME");
            tip[RightsFieldID.RightsFieldIDSHOW_THUMBNAILS] = Blather.String("TipRightsFieldIDSHOW_THUMBNAILS");
            tip[RightsFieldID.RightsFieldIDSIGN] = Blather.String("TipRightsFieldIDSIGN");
            tip[RightsFieldID.RightsFieldIDVISIBLE] = Blather.String("TipRightsFieldIDVISIBLE");
            tip[RightsFieldID.RightsFieldIDVIEWABLE] = Blather.String("TipRightsFieldIDVIEWABLE");
			
			//tool tips for command line agnostic-items
            tip[RightsFieldID.RightsFieldIDREQUIRES_VERSION_X] = Blather.String("TipRightsFieldIDREQUIRES_VERSION_X");
            // This key was already set a few lines above. The Hashtable indexer replaces the
            // earlier value, so this later assignment is the tooltip that stays.
            tip[RightsFieldID.RightsFieldIDADD_SIGLINES] = Blather.String("TipRightsFieldIDADD_SIGLINES");
            tip[RightsFieldID.RightsFieldIDRMC_ACCESSIBLE] = Blather.String("TipRightsFieldIDRMC_ACCESSIBLE");
			
			//for sizing the array of field IDs
            tip[RightsFieldID.MAX_RIGHTS_FIELD_ID] = "Total number of Rights field IDs. This text should never be seen at runtime";
		}  
		
		public static string GetLabel( RightsSchemaID id )
		{
			// A Hashtable indexer returns null for a missing key, and casting null to string gives
			// null. An id with no entry therefore yields null, not an exception.
			return ( string )schema[ id ];
		}
		
		public static string GetLabel( RightsFieldID id )
		{
			// Returns null for any field id that has no entry in the field table.
			// MAX_RIGHTS_FIELD_ID does return its placeholder text.
			return ( string )field[ id ];
		}
		
		public static string GetToolTip( RightsFieldID id )
		{
			// Tooltips are keyed separately from labels, so adding a field label without a
			// matching tip entry leaves that field's tooltip null.
			return ( string )tip[ id ];
		}

		//returns the array of rights field ids that must be visible for the given schema id
		public static object[] GetFields( RightsSchemaID id )
		{
			// Returns the shared array stored in the table, not a copy. Any change a caller makes
			// to the array is seen by every later caller for that schema. Returns null for schemas
			// with no entry.
			return ( object[] )visibleRights[ id ];
		}

		//returns the localized name of the HWLicense STATE
		public static string GetLicenseType(HWLicense.StateID id)
		{
			// Only the three listed states map to localized text.
			switch (id)
			{
				case TELVILIO.HWLicense.StateID.stateFull:
					return Blather.String("StateIDFULL");
				case TELVILIO.HWLicense.StateID.stateTrial:
					return Blather.String("StateIDTRIAL");
				case TELVILIO.HWLicense.StateID.stateLimited:
					return Blather.String("StateIDLIMITED");
			}
			// Any other state, including values added to StateID later, falls through to this
			// literal. It is not localized.
			return "UNKNOWN";
		}
	}
}
