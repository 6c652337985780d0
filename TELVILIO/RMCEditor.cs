/*
 * Holds the open rights-management container alongside a RightsEditor and keeps the two in step.
 * Each method that creates or opens a container also hands it to the editor and clears the
 * selection list and the editor's state, so elements from a previous container do not linger.
 * Element selection changes are recorded locally and forwarded to the editor. A current rights
 * group and time span are stored for later queries, and HasAccessToContainer needs a rights group
 * to have been set first.
 */
using System;
using System.IO;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using ZalraRio;

namespace TELVILIO
{
	public class RMCEditor
	{	
		/// <summary>
		/// Null until NewContainer or OpenContainer runs, and the save and print methods
		/// dereference it without a check.
		/// </summary>
		protected RMContainer				mContainer = null;
		protected RightsEditor				mRightsEditor = new RightsEditor();
		/// <summary>
		/// Null until ChangeCurrentRightsGroup is called, and HasAccessToContainer dereferences it.
		/// </summary>
		protected RMCRightsGroupNode		mCurrentRightsGroup = null;
		protected TimeSpan					mCurrentTimeSpan = TimeSpan.Zero;
		protected IList						mElementSelection = new ArrayList();


        //##################################################################
        #region Properties

		public RMContainer					pContainer { get{ return mContainer; } }
		public RightsEditor					pRightsEditor { get{ return mRightsEditor; } }
		public IList						pElementSelection { get{ return mElementSelection; } }

        #endregion //Properties
        //##################################################################

		//##################################################################
		#region Methods


		// Methods for RMContainer handling
		//#################################
        public void			NewContainer				( string authorName )
		{
			mContainer = RMContainer.CreateNewContainer(authorName);
			mRightsEditor.SelectContainer(mContainer);
			ClearSelection();
		}

		public void			OpenContainer				( string filename )
		{
			// Clearing happens before the read, so if ReadFromFile throws, the old container stays
			// loaded but with an empty selection.
			ClearSelection();
			mContainer = RMContainer.ReadFromFile(filename);
			mRightsEditor.SelectContainer(mContainer);
		}

		public void			OpenContainer				( RMContainer container )
		{
			ClearSelection();
			mContainer = container;
			mRightsEditor.SelectContainer(mContainer);
		}

		public void			SaveContainer				( bool allowServerKey )
		{
			// Writes back to the file name the container itself carries rather than taking one
			// from the caller.
			mContainer.WriteToFile(mContainer.pOriginalFileName, allowServerKey);
		}

		public void			SaveContainerAs				( string name, bool allowServerKey)
		{
			mContainer.WriteToFile(name, allowServerKey);
		}

		//#################################
        // END: Methods for RMContainer handling

        //##################################################################
        #region Println Methods

		public void			PrintDebugInfo				( TextWriter textWriter )
		{
			mContainer.PrintDebugInfo(textWriter);
		}

        #endregion //Println Methods
        //##################################################################


		//#####################################
		// Methods for selection handling
		//#####################################
		public bool			HasAccessToContainer		()
		{
			RMCRecipientNode[] recipients = mCurrentRightsGroup.GetRecipients();

			// Recipient names are lowercased and trimmed, so " Sales " in the container becomes
			// "sales", while the license aliases are compared unchanged and match only if already
			// lower case and trimmed.
			ArrayList aliasNamesFromContainer = new ArrayList();
			foreach(RMCRecipientNode node in recipients)
				aliasNamesFromContainer.Add(node.pName.ToLower().Trim());

			foreach(string curAliasName in LicenseClientAPI.pSingle.pValidAliasNames)
				if(aliasNamesFromContainer.Contains(curAliasName))
					return true;
			// Reached when the group has no recipients or none of the valid aliases matches, since
			// the loop returns true on the first match.
			return false;
		}

		//#####################################
		#region RightsEditor relevant

		public void			ChangeCurrentRightsGroup( RMCRightsGroupNode rightsGroup )
		{
			if(mCurrentRightsGroup != rightsGroup)
			{
				mCurrentRightsGroup = rightsGroup;
			}
		}

		#endregion //RightsEditor relevant
		//#####################################

		#region Time relevant

		public void			ChangeCurrentTimeSpan	( TimeSpan timeSpan )
		{
			if(mCurrentTimeSpan != timeSpan)
			{
				mCurrentTimeSpan = timeSpan;
			}
		}

		#endregion //Time relevant

		public void			SelectElement			( RMCElement element )
		{
			// The guard keeps each element in the list once and notifies the editor only on the
			// first selection.
			if(!mElementSelection.Contains(element))
			{
				mElementSelection.Add(element);
				mRightsEditor.SelectElement(element);
			}
		}

		public void			DeselectElement			( RMCElement element )
		{
			// Runs even for an element that was never selected; ArrayList.Remove leaves the list
			// unchanged then, but the editor is still told to deselect it.
			mElementSelection.Remove(element);
			mRightsEditor.DeselectElement(element);
		}

		public void			ClearSelection			()
		{
			mElementSelection.Clear();
			mRightsEditor.Clear();
		}

		//Rights selection end
        //#####################################
        #endregion //Methods
        //##################################################################
	}
}
