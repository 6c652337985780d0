/*
 * Declares rights schema identifiers, positions relative to a rights tree, and a contract for
 * schemas that hold field IDs and field values and can affirm or test fields.
 */
using System.Collections;

using ZalraRio;

namespace TELVILIO {
	public enum RightsSchemaID {
		UNKNOWN, FILE, FILE_BINARY, FILE_RENDERED, FOLDER, RIGHTS_GROUP,
		RMC, RMFILE, SIGLINE
	}

	public enum eRightsTreeRelativePos { 
		EXTERNAL, 
		CHILD, 
		SELF, 
		ANCESTOR, 
		/// <summary>
		/// TOTAL is the last member, so its value, 4, equals the number of positions declared
		/// before it.
		/// </summary>
		TOTAL 
	};

	public interface iRightsSchema {
		RightsSchemaID pRightsSchemaID {
			get;
			set;
		}
	
		ICollection pFieldIDs {
			get;
		}
			
		ICollection pFieldValues {
			get;
		}
		
		void AffirmField(RightsFieldID fieldID,
			eRightsTreeRelativePos relativePosition);

		bool ContainsField(RightsFieldID fieldID);
	}
}
