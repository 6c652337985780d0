using System;
using System.Drawing;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Viewer.Components
{
	/// <summary>
	/// The viewer's list of the envelope's documents, the files of every folder the user can
	/// see, with the rights pane of the active document beside it. Picking a document makes it
	/// the active one and raises SelectionChanged.
	/// </summary>
	public class DocumentsPane : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Key for this event in the control's Events list.
		/// </summary>
		private static readonly object SelectionChangedEvent = new object();

		private const string DOCUMENT_IMAGE_KEY = "Document";

		private System.ComponentModel.IContainer components = null;
		private TELVILIO.Taceo.Controls.PaneLabel m_msMenuBar;
		private System.Windows.Forms.ListView m_lvView;
		private System.Windows.Forms.ImageList m_lstImages;
		private RightsPane m_RightsPane;

		private RMCElement m_objActiveDocument;
		private Image m_imgDocument;
		/// <summary>
		/// Set while the list is rebuilt, so the selection changes made by code raise nothing.
		/// </summary>
		private bool m_bUpdating = false;

		public DocumentsPane()
		{
			InitializeComponent();
			InitializeResources();
			this.DoubleBuffered = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
			this.m_lvView = new System.Windows.Forms.ListView();
			this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
			this.m_RightsPane = new TELVILIO.Taceo.Components.Viewer.Components.RightsPane();
			this.SuspendLayout();
			// 
			// m_msMenuBar
			// 
			this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_msMenuBar.LabelText = "Documents";
			this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
			this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
			this.m_msMenuBar.Name = "m_msMenuBar";
			this.m_msMenuBar.Size = new System.Drawing.Size(796, 20);
			this.m_msMenuBar.TabIndex = 0;
			this.m_msMenuBar.TabStop = false;
			// 
			// m_lvView
			// 
			this.m_lvView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_lvView.HideSelection = false;
			this.m_lvView.Location = new System.Drawing.Point(0, 20);
			this.m_lvView.MultiSelect = false;
			this.m_lvView.Name = "m_lvView";
			this.m_lvView.Size = new System.Drawing.Size(516, 172);
			this.m_lvView.SmallImageList = this.m_lstImages;
			this.m_lvView.TabIndex = 1;
			this.m_lvView.UseCompatibleStateImageBehavior = false;
			this.m_lvView.View = System.Windows.Forms.View.List;
			this.m_lvView.SelectedIndexChanged += new System.EventHandler(this.m_lvView_SelectedIndexChanged);
			// 
			// m_lstImages
			// 
			this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
			this.m_lstImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_RightsPane
			// 
			this.m_RightsPane.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_RightsPane.Location = new System.Drawing.Point(516, 20);
			this.m_RightsPane.Name = "m_RightsPane";
			this.m_RightsPane.Size = new System.Drawing.Size(280, 172);
			this.m_RightsPane.TabIndex = 2;
			// 
			// DocumentsPane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			// The title strip is added last so it docks first, across the whole width; it stays a
			// direct child, which the viewer's double-click handling relies on.
			this.Controls.Add(this.m_lvView);
			this.Controls.Add(this.m_RightsPane);
			this.Controls.Add(this.m_msMenuBar);
			this.Name = "DocumentsPane";
			this.Size = new System.Drawing.Size(800, 196);
			this.ResumeLayout(false);
		}
		#endregion

		private void InitializeResources()
		{
			m_msMenuBar.Icon = TELVILIO.Taceo.Properties.Resources.Documents;
			m_imgDocument = TELVILIO.Taceo.Properties.Resources.File;
			m_lstImages.Images.Add(DOCUMENT_IMAGE_KEY, m_imgDocument);
		}

		#region Properties

		internal Taceo Taceo
		{
			get
			{
				// The pane must be hosted in a Taceo form, or the cast fails.
				return (Taceo)this.TopLevelControl;
			}
		}

		/// <summary>
		/// The document picked last, or null when the list is empty.
		/// </summary>
		internal RMCElement ActiveDocument
		{
			get { return m_objActiveDocument; }
		}

		internal TELVILIO.Taceo.Controls.PaneLabel MenuBar
		{
			get { return m_msMenuBar; }
		}

		internal System.Windows.Forms.ListView View
		{
			get { return m_lvView; }
		}

		internal RightsPane RightsPane
		{
			get { return m_RightsPane; }
		}
		#endregion

		/// <summary>
		/// Empties the list and the rights pane.
		/// </summary>
		internal void InitializeView()
		{
			m_bUpdating = true;
			try
			{
				View.Items.Clear();
			}
			finally
			{
				m_bUpdating = false;
			}
			m_objActiveDocument = null;
			RightsPane.InitializeView();
			RightsPane.RefreshView(null, null);
		}

		/// <summary>
		/// Lists the documents of the open envelope again. The active document stays active while
		/// it is still listed; otherwise the first document becomes active. SelectionChanged is
		/// raised when that changes the active document, also to null for an empty list.
		/// </summary>
		internal void RefreshView()
		{
			RMCElement previous = m_objActiveDocument;
			m_bUpdating = true;
			try
			{
				View.BeginUpdate();
				View.Items.Clear();
				if (this.Taceo != null && this.Taceo.Command != null && this.Taceo.Command.Container != null)
				{
					AddDocuments(this.Taceo.Command.Container.pFileAPI.GetRoot());
				}

				ListViewItem active = FindItem(m_objActiveDocument);
				if (active == null && View.Items.Count > 0) { active = View.Items[0]; }
				m_objActiveDocument = (active == null) ? null : (RMCElement)active.Tag;
				if (active != null) { active.Selected = true; }
			}
			finally
			{
				View.EndUpdate();
				m_bUpdating = false;
			}

			RightsPane.RefreshView(m_objActiveDocument, (m_objActiveDocument == null) ? null : m_imgDocument);
			if (!object.ReferenceEquals(previous, m_objActiveDocument))
			{
				OnSelectionChanged(new DocumentSelectionChangedEventArgs(m_objActiveDocument));
			}
		}

		/// <summary>
		/// Adds the documents under a folder, then those of its subfolders. A folder the user
		/// cannot see is skipped with everything in it.
		/// </summary>
		private void AddDocuments(RMCElement folder)
		{
			if (folder == null) { return; }
			foreach (RMCElement child in folder)
			{
				if (child is RMCFolderNode) { continue; }
				if (!this.Taceo.CanSeeElement(child)) { continue; }
				ListViewItem lvi = new ListViewItem(child.pName);
				lvi.Tag = child;
				lvi.ImageKey = DOCUMENT_IMAGE_KEY;
				View.Items.Add(lvi);
			}
			foreach (RMCElement child in folder)
			{
				if (!(child is RMCFolderNode)) { continue; }
				if (!this.Taceo.CanSeeElement(child)) { continue; }
				AddDocuments(child);
			}
		}

		private ListViewItem FindItem(RMCElement document)
		{
			if (document == null) { return null; }
			foreach (ListViewItem lvi in View.Items)
			{
				if (object.ReferenceEquals(lvi.Tag, document)) { return lvi; }
			}
			return null;
		}

		private void m_lvView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// With nothing selected, the active document stays as it was.
			if (m_bUpdating || View.SelectedItems.Count.Equals(0)) { return; }
			RMCElement document = View.SelectedItems[0].Tag as RMCElement;
			if (object.ReferenceEquals(document, m_objActiveDocument)) { return; }
			m_objActiveDocument = document;
			RightsPane.RefreshView(document, m_imgDocument);
			OnSelectionChanged(new DocumentSelectionChangedEventArgs(document));
		}

		public event DocumentSelectionChangedEventHandler SelectionChanged
		{
			add { Events.AddHandler(DocumentsPane.SelectionChangedEvent, value); }
			remove { Events.RemoveHandler(DocumentsPane.SelectionChangedEvent, value); }
		}

		protected virtual void OnSelectionChanged(DocumentSelectionChangedEventArgs e)
		{
			DocumentSelectionChangedEventHandler handler = (DocumentSelectionChangedEventHandler)Events[DocumentsPane.SelectionChangedEvent];
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}
}
