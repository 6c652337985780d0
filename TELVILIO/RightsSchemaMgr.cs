/*
 * A single shared manager that stamps a schema ID onto a rights schema. For that kind of object it
 * calls AffirmField for a fixed set of rights fields, all at the given relative position. FILE
 * gets 8 fields, FOLDER 6, RIGHTS_GROUP 11, RMC 4 and SIGLINE 5, while RMFILE gets none.
 */
using ZalraRio;

namespace TELVILIO
{
	public class RightsSchemaMgr
	{
		public static RightsSchemaMgr pSingle { get { return mSingle; } }

		/// <summary>
		/// The ID is assigned before the switch, so an unknown ID that reaches the default assert
		/// has already been stored on the schema.
		/// </summary>
		public void InitRightsSchema(iRightsSchema rightsSchema, RightsSchemaID schemaID, eRightsTreeRelativePos relativePosition)
		{
			rightsSchema.pRightsSchemaID = schemaID;

			switch(schemaID)
			{
				// Files carry PRINT, SHOW_THUMBNAILS and VIEWABLE, which folders lack; folders
				// carry ADD_FILES instead.
				case RightsSchemaID.FILE:
					rightsSchema.AffirmField(RightsFieldID.DELETE, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.EXPORT, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.MOVE, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.PRINT, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.RENAME, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.SHOW_THUMBNAILS, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.VIEWABLE, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.VISIBLE, relativePosition);
					break;
				case RightsSchemaID.FOLDER:
					rightsSchema.AffirmField(RightsFieldID.ADD_FILES, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.DELETE, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.EXPORT, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.MOVE, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.RENAME, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.VISIBLE, relativePosition);
					break;
				case RightsSchemaID.RIGHTS_GROUP:
					rightsSchema.AffirmField(RightsFieldID.ADD_KEYFRAMES, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.ADD_RECIPIENTS, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.ADD_RIGHTS_GROUPS, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.DELETE, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.DELETE_KEYFRAMES, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.DELETE_RECIPIENTS, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.DISABLE_RIGHTS, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.EDIT_RIGHTS_GROUP, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.ENABLE_RIGHTS, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.RENAME, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.VISIBLE, relativePosition);
					break;
				case RightsSchemaID.RMC:
					rightsSchema.AffirmField(RightsFieldID.ADD_FILES, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.ADD_SIGLINES, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.LOCAL_TIME, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.RMC_ACCESSIBLE, relativePosition);
					break;
				case RightsSchemaID.SIGLINE:
					rightsSchema.AffirmField(RightsFieldID.EDIT, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.DELETE, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.QUALIFY, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.SIGN, relativePosition);
					rightsSchema.AffirmField(RightsFieldID.VISIBLE, relativePosition);
					break;
				// RMFILE is an accepted ID with no fields, unlike the default case, which asserts.
				case RightsSchemaID.RMFILE:
					break;
				default:
					ErrEnum.Assert(false);
					break;
			}
		}

		/// <summary>
		/// Created once, when the type is initialized, and exposed through pSingle.
		/// </summary>
		private static RightsSchemaMgr mSingle = new RightsSchemaMgr();
	}
}
