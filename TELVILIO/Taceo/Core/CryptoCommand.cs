namespace TELVILIO.Taceo.Core
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	using ZalraRio;

	/// <summary>
	/// The command layer over the container open in one Taceo window: the panes and the wizard
	/// change the container through it, and its events tell them what changed. It outlives the
	/// containers it opens: IsClosed is true between them.
	/// </summary>
	public class CryptoCommand
	{
		private Taceo m_objTaceo;
		/// <summary>
		/// The container session; a closed command holds a session without a container.
		/// </summary>
		private RMCEditor m_objEditor = new RMCEditor();
		private bool m_bDirty = false;
		private RMCRightsGroupNode m_objSelectedRightsGroup = null;
		private IElementSelectionNode m_objSelectedSignatureElement = null;
		/// <summary>
		/// The author of the container opened last, to tell when the default user changes.
		/// </summary>
		private string m_strAuthor = null;

		/// <summary>
		/// Raised with ContainerChangeArgs: OTHER for a container opened or created, CLOSE, SAVE,
		/// and NONE when the container was only marked changed or unchanged.
		/// </summary>
		public event EventHandler ContainerUpdated;
		public event EventHandler DefaultUserChanged;
		public event EventHandler TimeMarkerChanged;
		public event SignatureUpdatedEventHandler SiglineUpdated;
		public event SignatureUpdatedEventHandler Signature;
		public event RightsGroupUpdatedEventHandler RightsGroupUpdated;
		public event EventHandler SelectedRightsGroupChanged;

		public CryptoCommand(Taceo taceo)
		{
			m_objTaceo = taceo;
		}

		#region Properties

		public Taceo Taceo
		{
			get { return m_objTaceo; }
		}

		public RMContainer Container
		{
			get { return m_objEditor.pContainer; }
		}

		public bool IsClosed
		{
			get { return Container == null; }
		}

		public bool IsDirty
		{
			get { return !IsClosed && m_bDirty; }
		}

		public RMCRightsGroupNode RootRightsGroup
		{
			get { return IsClosed ? null : Container.pPartitions.pRights; }
		}

		public RMCRightsGroupNode SelectedRightsGroup
		{
			get { return m_objSelectedRightsGroup; }
		}

		public IElementSelectionNode SelectedSignatureElement
		{
			get { return m_objSelectedSignatureElement; }
			set { m_objSelectedSignatureElement = value; }
		}

		/// <summary>
		/// The signature requests, then the signatures made without a request; those made for a
		/// request are the request's children. Null while closed.
		/// </summary>
		public IList SigLines
		{
			get
			{
				if (IsClosed)
					return null;

				ArrayList list = new ArrayList();
				foreach (RMCElement element in Container.pPartitions.pSiglines)
					list.Add(element);
				foreach (RMCElement element in Container.pPartitions.pSignatures)
					list.Add(element);
				return list;
			}
		}

		/// <summary>
		/// The addresses of this machine that may act as the container's author.
		/// </summary>
		public IList EmailAliases
		{
			get { return IsClosed ? new ArrayList() : Container.pAuthorAliasList; }
		}

		public string DefaultAuthor
		{
			get { return IsClosed ? null : Container.pAuthor.pEmailAddress; }
		}

		/// <summary>
		/// What a file imported in the editor or the wizard keeps, as the Files preferences say:
		/// original and rendered pages (rendering when it can), rendered pages only (a file that
		/// cannot be rendered is refused), or the original only.
		/// </summary>
		internal static RMCFilesAPI.eFileFlags ImportFlags
		{
			get
			{
				if (!TaceoPrefs.pSingle.KeepRendered)
					return RMCFilesAPI.eFileFlags.ORIGINAL;
				if (!TaceoPrefs.pSingle.KeepOriginal)
					return RMCFilesAPI.eFileFlags.FORCE_RENDERED;
				return RMCFilesAPI.eFileFlags.DEFAULT;
			}
		}

		#endregion

		#region Container

		public void NewContainer(string author)
		{
			m_objEditor.NewContainer(author);
			OnOpened();
		}

		public void OpenContainer(string fileName)
		{
			m_objEditor.OpenContainer(fileName);
			OnOpened();
		}

		public void CloseContainer()
		{
			m_objEditor = new RMCEditor();
			m_bDirty = false;
			m_objSelectedSignatureElement = null;
			SelectRightsGroup(null);
			OnContainerUpdated(ContainerChanges.CLOSE);
		}

		private void OnOpened()
		{
			string previousAuthor = m_strAuthor;
			m_strAuthor = DefaultAuthor;
			m_bDirty = false;
			m_objSelectedSignatureElement = null;
			SelectRightsGroup(RootRightsGroup);
			OnContainerUpdated(ContainerChanges.OTHER);
			if (previousAuthor != m_strAuthor && DefaultUserChanged != null)
				DefaultUserChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Saves under the container's file name, asking for one when it has none. Yes when saved,
		/// Cancel when no file name was given, No when writing failed.
		/// </summary>
		public DialogResult SaveContainer(bool allowServerKey)
		{
			if (IsClosed)
				return DialogResult.Cancel;
			if (Container.pOriginalFileName == null)
				return SaveContainerAs(allowServerKey);
			return WriteContainer(Container.pOriginalFileName, allowServerKey);
		}

		public DialogResult SaveContainerAs(bool allowServerKey)
		{
			if (IsClosed)
				return DialogResult.Cancel;
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = "Taceo (*.ecc)|*.ecc|All Files (*.*)|*.*";
				dlg.DefaultExt = "ecc";
				if (Container.pOriginalFileName != null)
					dlg.FileName = Container.pOriginalFileName;
				if (dlg.ShowDialog(Taceo) != DialogResult.OK)
					return DialogResult.Cancel;
				return WriteContainer(dlg.FileName, allowServerKey);
			}
		}

		private DialogResult WriteContainer(string fileName, bool allowServerKey)
		{
			try
			{
				m_objEditor.SaveContainerAs(fileName, allowServerKey);
			}
			catch (Exception ex)
			{
				DebugLog.WriteLine("Saving the container failed: {0}", ex.Message);
				return DialogResult.No;
			}
			m_bDirty = false;
			OnContainerUpdated(ContainerChanges.SAVE);
			return DialogResult.Yes;
		}

		public void DirtyContainer()
		{
			m_bDirty = true;
			OnContainerUpdated(ContainerChanges.NONE);
		}

		/// <summary>
		/// Drops the unsaved changes from consideration: the file keeps its last saved state.
		/// </summary>
		public void CleanContainer()
		{
			m_bDirty = false;
			OnContainerUpdated(ContainerChanges.NONE);
		}

		private void OnContainerUpdated(ContainerChanges change)
		{
			if (ContainerUpdated != null)
				ContainerUpdated(this, new ContainerChangeArgs(change));
		}

		internal void OnTimeMarkerChanged()
		{
			if (TimeMarkerChanged != null)
				TimeMarkerChanged(this, EventArgs.Empty);
		}

		#endregion

		#region Rights groups

		public void SelectRightsGroup(RMCRightsGroupNode rightsGroup)
		{
			if (m_objSelectedRightsGroup == rightsGroup)
				return;
			m_objSelectedRightsGroup = rightsGroup;
			if (SelectedRightsGroupChanged != null)
				SelectedRightsGroupChanged(this, EventArgs.Empty);
		}

		public RMCRightsGroupNode AddRightsGroup(RMCRightsGroupNode parent, string name)
		{
			RMCRightsGroupNode child = parent.AffirmRightsGroup(name);
			DirtyContainer();
			OnRightsGroupUpdated(new RightsGroupUpdatedEventArgs(new RMCRightsGroupNode[] { child }, null));
			return child;
		}

		/// <summary>
		/// Removes the group with its recipients and sub-groups. A selected group removed this way
		/// leaves its parent selected.
		/// </summary>
		public void RemoveRightsGroup(RMCRightsGroupNode rightsGroup)
		{
			if (rightsGroup == null || rightsGroup == RootRightsGroup)
				return;

			RMCRightsGroupNode parent = rightsGroup.pParent as RMCRightsGroupNode;
			bool selected = m_objSelectedRightsGroup == rightsGroup
				|| (m_objSelectedRightsGroup != null && rightsGroup.IsAncestor(m_objSelectedRightsGroup));

			RemoveElementTree(rightsGroup);
			Container.pAuthor.RebuildGroupMembership();
			Container.RefreshAuthorNameMatchList();

			if (selected)
				SelectRightsGroup(parent);
			DirtyContainer();
			OnRightsGroupUpdated(new RightsGroupUpdatedEventArgs(null, new RMCRightsGroupNode[] { rightsGroup }));
		}

		public void RenameRightsGroup(RMCRightsGroupNode rightsGroup, string name)
		{
			rightsGroup.ChangeName(name);
			DirtyContainer();
			OnRightsGroupUpdated(new RightsGroupUpdatedEventArgs(rightsGroup));
		}

		private void OnRightsGroupUpdated(RightsGroupUpdatedEventArgs e)
		{
			if (RightsGroupUpdated != null)
				RightsGroupUpdated(this, e);
		}

		/// <summary>
		/// Removes the element and everything beneath it from the container, deepest first.
		/// </summary>
		internal void RemoveElementTree(RMCElement element)
		{
			ArrayList children = new ArrayList();
			foreach (RMCElement child in element)
				children.Add(child);
			foreach (RMCElement child in children)
				RemoveElementTree(child);
			Container.RemoveElement(element);
		}

		/// <summary>
		/// The recipients of the rights groups below the root (the root holds the author), in
		/// the groups the author may see, that are not blind copies.
		/// </summary>
		public RMCRecipientNode[] GetAllVisibleRecipients()
		{
			return GetRecipients(false);
		}

		/// <summary>
		/// As GetAllVisibleRecipients, for the blind copies the author may see.
		/// </summary>
		public RMCRecipientNode[] GetAllVisibleBCCRecipients()
		{
			return GetRecipients(true);
		}

		private RMCRecipientNode[] GetRecipients(bool bcc)
		{
			ArrayList list = new ArrayList();
			if (!IsClosed)
				AddRecipients(RootRightsGroup, bcc, list);
			return (RMCRecipientNode[])list.ToArray(typeof(RMCRecipientNode));
		}

		private void AddRecipients(RMCRightsGroupNode parent, bool bcc, IList list)
		{
			foreach (RMCElement child in parent)
			{
				RMCRightsGroupNode group = child as RMCRightsGroupNode;
				if (group == null || !Container.pAuthor.IsPermitted(group, RightsFieldID.VISIBLE, true, true))
					continue;
				foreach (RMCRecipientNode recipient in group.GetRecipients())
				{
					if (recipient.pIsBCC == bcc && (!bcc || recipient.IsBCCVisible()))
						list.Add(recipient);
				}
				AddRecipients(group, bcc, list);
			}
		}

		#endregion

		#region Signatures

		public void AddSignatureLine(string name, RMCElement[] elements, string qualification)
		{
			RMCSiglineNode line = new RMCSiglineNode(name);
			line.pQualification = qualification;
			foreach (RMCElement element in elements)
				line.pRMCElementSelection.Add(element);
			Container.pPartitions.pSiglines.AddChild(line);
			DirtyContainer();
			OnSignature(SiglineUpdated, new SignatureUpdatedEventArgs(line, null, SignatureUpdatedAction.ADD));
		}

		public void RemoveSignatureLine(RMCSiglineNode line)
		{
			RemoveElementTree(line);
			if (m_objSelectedSignatureElement == line)
				m_objSelectedSignatureElement = null;
			DirtyContainer();
			OnSignature(SiglineUpdated, new SignatureUpdatedEventArgs(line, null, SignatureUpdatedAction.REMOVE));
		}

		/// <summary>
		/// Signs the elements as signer, with a signature of its own (no request).
		/// </summary>
		public void Sign(string name, RMCElement[] elements, string qualification, string signer)
		{
			Sign(null, name, elements, qualification, signer);
		}

		/// <summary>
		/// Signs the elements as signer in answer to the request line (null: no request).
		/// </summary>
		public void Sign(RMCSiglineNode line, string name, RMCElement[] elements, string qualification, string signer)
		{
			RMCSignatureNode signature = new RMCSignatureNode();
			signature.Sign(signer, name, elements, qualification);
			if (line == null)
				Container.pPartitions.pSignatures.AddChild(signature);
			else
				line.AddChild(signature);
			DirtyContainer();
			OnSignature(Signature, new SignatureUpdatedEventArgs(line, signature, SignatureUpdatedAction.ADD));
		}

		public void RemoveSignature(RMCSignatureNode signature)
		{
			Container.RemoveElement(signature);
			if (m_objSelectedSignatureElement == signature)
				m_objSelectedSignatureElement = null;
			DirtyContainer();
			OnSignature(Signature, new SignatureUpdatedEventArgs(null, signature, SignatureUpdatedAction.REMOVE));
		}

		private void OnSignature(SignatureUpdatedEventHandler handler, SignatureUpdatedEventArgs e)
		{
			if (handler != null)
				handler(this, e);
		}

		#endregion
	}
}
