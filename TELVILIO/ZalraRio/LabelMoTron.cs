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
            // A schema id with no entry here, such as UNKNOWN or RMFILE,
            // makes GetFields return null rather than an empty array.
            visibleRights = new Hashtable();
			//The keys in this hash table are schema ids.  The values are arrays of the rights
			//field ids that must be visible for that schema id.
            visibleRights[RightsSchemaID.FILE] = new object[] {
			                                                       	RightsFieldID.VIEWABLE,
			                                                       	RightsFieldID.PRINT,
			                                                       	RightsFieldID.EXPORT,
			                                                       	RightsFieldID.DELETE,
			                                                       	RightsFieldID.VISIBLE,
			                                                       	RightsFieldID.SHOW_THUMBNAILS,
			                                                       	RightsFieldID.RENAME,
			                                                       	RightsFieldID.MOVE
			                                                       };
            visibleRights[RightsSchemaID.FOLDER] = new object[]
			                                                         { 
			                                                         	RightsFieldID.ADD_FILES,
			                                                         	RightsFieldID.DELETE,
			                                                         	RightsFieldID.EXPORT,
			                                                         	RightsFieldID.RENAME,
			                                                         	RightsFieldID.VISIBLE
			                                                         };
            visibleRights[RightsSchemaID.RIGHTS_GROUP] = new object[]
			                                                               { 
			                                                               	RightsFieldID.ADD_RECIPIENTS,
			                                                               	RightsFieldID.DELETE_RECIPIENTS,
			                                                               	RightsFieldID.ADD_RIGHTS_GROUPS,
			                                                               	RightsFieldID.ADD_KEYFRAMES,
			                                                               	RightsFieldID.DELETE_KEYFRAMES,
			                                                               	RightsFieldID.VISIBLE,
			                                                               	RightsFieldID.RENAME
			                                                               };
            visibleRights[RightsSchemaID.SIGLINE] = new object[]
			                                                          { 
			                                                          	RightsFieldID.SIGN,
			                                                          	RightsFieldID.EDIT,
			                                                          	RightsFieldID.QUALIFY,
			                                                          	RightsFieldID.DELETE,
			                                                          	RightsFieldID.VISIBLE
			                                                          };
            visibleRights[RightsSchemaID.RMC] = new object[]
			                                                      { 
			                                                      	RightsFieldID.ADD_FILES,
			                                                      	RightsFieldID.ADD_SIGLINES,
			                                                      	RightsFieldID.RMC_ACCESSIBLE
			                                                      }; 
			
			
			schema = new Hashtable();
			// The only unlocalized schema text, shown if an UNKNOWN id is ever looked up.
			schema[RightsSchemaID.UNKNOWN] = "WTF is this?";    // this should never happen
            schema[RightsSchemaID.FILE] = Blather.String("RightsSchemaIDFILE");
            schema[RightsSchemaID.FOLDER] = Blather.String("RightsSchemaIDFOLDER");
            schema[RightsSchemaID.RIGHTS_GROUP] = Blather.String("RightsSchemaIDRIGHTS_GROUP");
            schema[RightsSchemaID.RMC] = Blather.String("RightsSchemaIDRMC");
            schema[RightsSchemaID.RMFILE] = Blather.String("RightsSchemaIDRMFILE");
            schema[RightsSchemaID.SIGLINE] = Blather.String("RightsSchemaIDSIGLINE");
			
			//These are the user-visible names used in the Rights UI's grid.
			field = new Hashtable();
			//adding files to a secure folder
            field[RightsFieldID.ADD_FILES] = Blather.String("RightsFieldIDADD_FILES");
			//adding key frames to a video file (not supported in Motron)
            field[RightsFieldID.ADD_KEYFRAMES] = Blather.String("RightsFieldIDADD_KEYFRAMES");
			//adding file recipients
            field[RightsFieldID.ADD_RECIPIENTS] = Blather.String("RightsFieldIDADD_RECIPIENTS");
			//for File Copy, having permission to assign ADD_FILES, EXPORT and DELETE only;  for rights
			//groups having permission to assign permissions in addition to what he already has
            field[RightsFieldID.ADD_RIGHTS_GROUPS] = Blather.String("RightsFieldIDADD_RIGHTS_GROUPS");
			//for File Copy, having permission to add RMC signature;  for rights groups having permission
			//to add to signer list
            field[RightsFieldID.ADD_SIGLINES] = Blather.String("RightsFieldIDADD_SIGLINES");
			//having higher level of authentication if a user requires this rights group
            field[RightsFieldID.CERTIFICATE_AUTH_LEVEL] = Blather.String("RightsFieldIDCERTIFICATE_AUTH_LEVEL");
			//deleting a file
            field[RightsFieldID.DELETE] = Blather.String("RightsFieldIDDELETE");
			//deleting key frames from a video file (not allowed in Motron)
            field[RightsFieldID.DELETE_KEYFRAMES] = Blather.String("RightsFieldIDDELETE_KEYFRAMES");
			//deleting file recipients
            field[RightsFieldID.DELETE_RECIPIENTS] = Blather.String("RightsFieldIDDELETE_RECIPIENTS");
			//disabling any of the rights specified
            field[RightsFieldID.DISABLE_RIGHTS] = Blather.String("RightsFieldIDDISABLE_RIGHTS");
			//editing the file
            field[RightsFieldID.EDIT] = Blather.String("RightsFieldIDEDIT");
			//enabling any of the rights specified
            field[RightsFieldID.ENABLE_RIGHTS] = Blather.String("RightsFieldIDENABLE_RIGHTS");
			//writing the file out as clear file type
            field[RightsFieldID.EXPORT] = Blather.String("RightsFieldIDEXPORT");
			//moving files outside the folder structure
            field[RightsFieldID.MOVE] = Blather.String("RightsFieldIDMOVE");
			//printing a file
            field[RightsFieldID.PRINT] = Blather.String("RightsFieldIDPRINT");
			//qualifying a RMFILE to become a sigline, and a sigline to become an RMC (opening the
			//NewMessageUI for adding text to the existing one.
            field[RightsFieldID.QUALIFY] = Blather.String("RightsFieldIDQUALIFY");
			//unused field for debugging
            field[RightsFieldID.RECIPIENT_NAMES] = Blather.String("RightsFieldIDRECIPIENT_NAMES");
			//renaming a file
            field[RightsFieldID.RENAME] = Blather.String("RightsFieldIDRENAME");
			//showing thumbnails
            field[RightsFieldID.SHOW_THUMBNAILS] = Blather.String("RightsFieldIDSHOW_THUMBNAILS");
			//signing for a file (enables a signline where it would otherwise have been authorized/ignored).
            field[RightsFieldID.SIGN] = Blather.String("RightsFieldIDSIGN");
			//special "user-visible" right which determines what items are displayed in the UI
            field[RightsFieldID.VISIBLE] = Blather.String("RightsFieldIDVISIBLE");
			//viewing the file contents (printScreen/screenCapture are allowed to defeat this)
            field[RightsFieldID.VIEWABLE] = Blather.String("RightsFieldIDVIEWABLE");
			
			//unused version requirements field (only for debugging)
            field[RightsFieldID.REQUIRES_VERSION_X] = Blather.String("RightsFieldIDREQUIRES_VERSION_X");
			//redundant field for adding sigLines
            field[RightsFieldID.ADD_SIGLINES] = Blather.String("RightsFieldIDADD_SIGLINES");
			//field for right mailtron cache
            field[RightsFieldID.RMC_ACCESSIBLE] = Blather.String("RightsFieldIDRMC_ACCESSIBLE");
			
			//for sizing the array of field IDs
            field[RightsFieldID.ENUM_TOTAL] = "Total number of Rights field IDs. This text should never be seen at runtime";
			
			//These are the tooltips
			tip = new Hashtable();
            tip[RightsFieldID.ADD_FILES] = Blather.String("TipRightsFieldIDADD_FILES");
            tip[RightsFieldID.ADD_KEYFRAMES] = Blather.String("TipRightsFieldIDADD_KEYFRAMES");
            tip[RightsFieldID.ADD_RECIPIENTS] = Blather.String("TipRightsFieldIDADD_RECIPIENTS");
            tip[RightsFieldID.ADD_RIGHTS_GROUPS] = Blather.String("TipRightsFieldIDADD_RIGHTS_GROUPS");
            tip[RightsFieldID.ADD_SIGLINES] = Blather.String("TipRightsFieldIDADD_SIGLINES");
            tip[RightsFieldID.CERTIFICATE_AUTH_LEVEL] = Blather.String("TipRightsFieldIDCERTIFICATE_AUTH_LEVEL");
            tip[RightsFieldID.DELETE] = Blather.String("TipRightsFieldIDDELETE");
            tip[RightsFieldID.DELETE_KEYFRAMES] = Blather.String("TipRightsFieldIDDELETE_KEYFRAMES");
            tip[RightsFieldID.DELETE_RECIPIENTS] = Blather.String("TipRightsFieldIDDELETE_RECIPIENTS");
            tip[RightsFieldID.DISABLE_RIGHTS] = Blather.String("TipRightsFieldIDDISABLE_RIGHTS");
            tip[RightsFieldID.EDIT] = Blather.String("TipRightsFieldIDEDIT");
            tip[RightsFieldID.ENABLE_RIGHTS] = Blather.String("TipRightsFieldIDENABLE_RIGHTS");
            tip[RightsFieldID.EXPORT] = Blather.String("TipRightsFieldIDEXPORT");
            tip[RightsFieldID.MOVE] = Blather.String("TipRightsFieldIDMOVE");
            tip[RightsFieldID.PRINT] = Blather.String("TipRightsFieldIDPRINT");
            tip[RightsFieldID.QUALIFY] = Blather.String("TipRightsFieldIDQUALIFY");
            tip[RightsFieldID.RECIPIENT_NAMES] = Blather.String("TipRightsFieldIDRECIPIENT_NAMES");
            tip[RightsFieldID.RENAME] = Blather.String("TipRightsFieldIDRENAME");
            tip[RightsFieldID.SHOW_THUMBNAILS] = Blather.String("TipRightsFieldIDSHOW_THUMBNAILS");
            tip[RightsFieldID.SIGN] = Blather.String("TipRightsFieldIDSIGN");
            tip[RightsFieldID.VISIBLE] = Blather.String("TipRightsFieldIDVISIBLE");
            tip[RightsFieldID.VIEWABLE] = Blather.String("TipRightsFieldIDVIEWABLE");
			
			//tool tips for command line agnostic-items
            tip[RightsFieldID.REQUIRES_VERSION_X] = Blather.String("TipRightsFieldIDREQUIRES_VERSION_X");
            // This key was already set a few lines above. The Hashtable indexer replaces the
            // earlier value, so this later assignment is the tooltip that stays.
            tip[RightsFieldID.ADD_SIGLINES] = Blather.String("TipRightsFieldIDADD_SIGLINES");
            tip[RightsFieldID.RMC_ACCESSIBLE] = Blather.String("TipRightsFieldIDRMC_ACCESSIBLE");
			
			//for sizing the array of field IDs
            tip[RightsFieldID.ENUM_TOTAL] = "Total number of Rights field IDs. This text should never be seen at runtime";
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
			// ENUM_TOTAL does return its placeholder text.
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
				case TELVILIO.HWLicense.StateID.FULL:
					return Blather.String("StateIDFULL");
				case TELVILIO.HWLicense.StateID.TRIAL:
					return Blather.String("StateIDTRIAL");
				case TELVILIO.HWLicense.StateID.LIMITED:
					return Blather.String("StateIDLIMITED");
			}
			// Any other state, including values added to StateID later, falls through to this
			// literal. It is not localized.
			return "UNKNOWN";
		}
	}
}
