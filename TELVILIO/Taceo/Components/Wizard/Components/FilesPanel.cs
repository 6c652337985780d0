/*
 * SetCommand ties the page to a command and subscribes to its ContainerUpdated event, so any
 * change to the container rebuilds the list; CleanUp passes null to let go of it. AddFiles imports
 * through the files API while the wizard shows its AddFiles page, marks the container dirty only
 * when something went in, and then reports each failed file. Remove deletes the element tree of
 * each selected item. Both buttons work only while a command is held and not closed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TELVILIO.Taceo.Core;
using ZalraRio;

namespace TELVILIO.Taceo.Components.Wizard.Components
{
	/// <summary>
	/// Wizard page that puts files into the container of the wizard's command, through the
	/// container's files API. The list shows the top-level files and folders of the container.
	/// </summary>
	public class FilesPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Private variables
		/// <summary>
		/// Null when the default constructor is used; each use checks for that.
		/// </summary>
		private TaceoWizard m_objWizard;
		/// <summary>
		/// Set and released only through SetCommand, which also moves the ContainerUpdated
		/// subscription.
		/// </summary>
		private CryptoCommand m_objCommand;
		private System.Windows.Forms.Label m_lblPageLabel;
		private System.Windows.Forms.Label m_lblInstructions;
		private System.Windows.Forms.ListView m_lvFiles;
		private System.Windows.Forms.ImageList m_lstImages;
		private System.Windows.Forms.Button m_btnAddFiles;
		private System.Windows.Forms.Button m_btnRemoveFiles;
		#endregion //End Private Variables.

		#region Constructor
		//Default Constructor of the Panel
		public FilesPanel()
		{
			InitializeComponent();
			InitializeResources();
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// Used by the wizard, which then hands over its command through SetCommand.
		/// </summary>
		public FilesPanel(TaceoWizard wizard)
		{
			// Stored before InitializeComponent; without a wizard, AddFiles skips the page
			// switches and SetCommand skips the licence check.
			m_objWizard = wizard;
			InitializeComponent();
			InitializeResources();
			this.DoubleBuffered = true;
		}

		private void InitializeResources()
		{
			// The key matches the image key RefreshView gives each list item, folders included.
			m_lstImages.Images.Add("File", TELVILIO.Taceo.Properties.Resources.File);

			m_lblPageLabel.Text = Blather.String("Wizard_SelectFilesPage_Label");
			m_lblInstructions.AccessibleName = Blather.String("Wizard_SelectFilesPage_Instructions_AccessibleName");
			m_lblInstructions.Text = Blather.String("Wizard_SelectFilesPage_Instructions");
			m_lvFiles.AccessibleName = Blather.String("Wizard_SelectFilesPage_FileList_AccessibleName");
			m_btnAddFiles.AccessibleName = Blather.String("Wizard_SelectFilesPage_AddFiles_AccessibleName");
			m_btnAddFiles.Text = Blather.String("Wizard_SelectFilesPage_AddFiles");
			m_btnRemoveFiles.AccessibleName = Blather.String("Wizard_SelectFilesPage_RemoveFiles_AccessibleName");
			m_btnRemoveFiles.Text = Blather.String("Wizard_SelectFilesPage_RemoveFiles");
			this.AccessibleName = Blather.String("Wizard_SelectFilesPage_Name");
		}
		#endregion //End Constructor

		/// <summary>
		/// Takes the wizard's command (null lets go of the old one) and shows its files.
		/// </summary>
		internal void SetCommand(CryptoCommand command)
		{
			// The handler comes off the old command first, so a replaced or released command no
			// longer rebuilds this list.
			if (m_objCommand != null)
				m_objCommand.ContainerUpdated -= new EventHandler(Command_OnContainerUpdated);

			m_objCommand = command;

			if (m_objCommand != null)
			{
				m_objCommand.ContainerUpdated += new EventHandler(Command_OnContainerUpdated);
				// Buy Now follows the licence of the session the wizard now works for.
				if (m_objWizard != null)
					m_objWizard.VerifyLicense();
			}

			// Runs for null too, which empties the list and disables both buttons.
			RefreshView();
		}

		/// <summary>
		/// Called by the wizard when it closes: lets go of the command and its container.
		/// </summary>
		internal void CleanUp()
		{
			SetCommand(null);
		}

		/// <summary>
		/// Imports each file or folder into the root of the files partition, showing the wizard's
		/// AddFiles page meanwhile. Files that cannot be imported are listed to the user
		/// afterwards; the others stay imported.
		/// </summary>
		internal void AddFiles(string[] fileNames)
		{
			// Without an open command there is no container to import into, so nothing happens,
			// not even the page switch.
			if (m_objCommand == null || m_objCommand.IsClosed)
				return;

			// Filled by the files API with one ImportException for each file it could not import.
			ArrayList errors = new ArrayList();
			bool added = false;

			if (m_objWizard != null)
				m_objWizard.MoveToAddFiles();
			try
			{
				// added becomes true once any Import returns non-null and stays true through later
				// failures: with two files where only the first imports, it goes true and stays
				// true.
				foreach (string fileName in fileNames)
					added |= null != m_objCommand.Container.pAPIs.pFileAPI.Import(fileName, CryptoCommand.ImportFlags, errors, null, null);
			}
			finally
			{
				// In finally, so the wizard returns to the files page even when Import throws.
				if (m_objWizard != null)
					m_objWizard.MoveToFiles();
			}

			// An import in which every file failed leaves the container unmarked.
			if (added)
				m_objCommand.DirtyContainer();
			RefreshView();

			if (errors.Count > 0)
			{
				// Each failure's file name is taken from its ImportException for the error list.
				string[] failed = new string[errors.Count];
				for (int i = 0; i < errors.Count; i++)
					failed[i] = ((RMCFilesAPI.ImportException)errors[i]).pFileName;
				MessageManager.LargeError(TopLevelControl, Blather.String("Wizard_SelectFilesPage_ImportError_Caption"),
					Blather.String("Wizard_SelectFilesPage_ImportError"), failed);
			}
		}

		private void RefreshView()
		{
			m_lvFiles.BeginUpdate();
			m_lvFiles.Items.Clear();

			// A closed command counts as none: the list stays empty and the buttons are disabled.
			bool open = (m_objCommand != null && !m_objCommand.IsClosed);

			if (open)
			{
				foreach (RMCElement element in m_objCommand.Container.pAPIs.pFileAPI.GetRoot())
				{
					// Only file, multi-file and folder nodes are listed; any other element under
					// the root is skipped.
					if (element is RMCFileNode || element is RMCMultiFileNode || element is RMCFolderNode)
					{
						ListViewItem item = new ListViewItem(element.pName, "File");
						item.Tag = element;
						m_lvFiles.Items.Add(item);
					}
				}
			}

			m_lvFiles.EndUpdate();
			m_btnAddFiles.Enabled = open;
			// Clear dropped the selection, so Remove stays disabled until the user picks an item.
			m_btnRemoveFiles.Enabled = open && m_lvFiles.SelectedItems.Count > 0;
		}

		private void Command_OnContainerUpdated(object sender, EventArgs e)
		{
			RefreshView();
		}

		private void m_lvFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The command is not checked here; the Remove click handler checks it.
			m_btnRemoveFiles.Enabled = m_lvFiles.SelectedItems.Count > 0;
		}

		private void m_btnAddFiles_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Title = Blather.String("Wizard_SelectFilesPage_AddFilesDialog_Title");
				dlg.Multiselect = true;

				// Cancel imports nothing.
				if (dlg.ShowDialog(this) == DialogResult.OK)
					AddFiles(dlg.FileNames);
			}
		}

		private void m_btnRemoveFiles_Click(object sender, EventArgs e)
		{
			if (m_objCommand == null || m_objCommand.IsClosed || m_lvFiles.SelectedItems.Count == 0)
				return;

			// Each Tag holds the RMCElement that RefreshView stored, and its whole tree is
			// removed.
			foreach (ListViewItem item in m_lvFiles.SelectedItems)
				m_objCommand.RemoveElementTree((RMCElement)item.Tag);

			// Marked dirty once after all removals, then the list is rebuilt from the container.
			m_objCommand.DirtyContainer();
			RefreshView();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_lblPageLabel = new System.Windows.Forms.Label();
			this.m_lblInstructions = new System.Windows.Forms.Label();
			this.m_lvFiles = new System.Windows.Forms.ListView();
			this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
			this.m_btnAddFiles = new System.Windows.Forms.Button();
			this.m_btnRemoveFiles = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// m_lblPageLabel
			//
			this.m_lblPageLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_lblPageLabel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblPageLabel.Location = new System.Drawing.Point(220, 55);
			this.m_lblPageLabel.Name = "m_lblPageLabel";
			this.m_lblPageLabel.Size = new System.Drawing.Size(388, 39);
			this.m_lblPageLabel.TabIndex = 4;
			this.m_lblPageLabel.Text = "Select Files";
			this.m_lblPageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// m_lblInstructions
			//
			this.m_lblInstructions.AccessibleName = "Page Instructions Label";
			this.m_lblInstructions.BackColor = System.Drawing.Color.Transparent;
			this.m_lblInstructions.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.m_lblInstructions.Location = new System.Drawing.Point(37, 184);
			this.m_lblInstructions.Name = "m_lblInstructions";
			this.m_lblInstructions.Size = new System.Drawing.Size(138, 205);
			this.m_lblInstructions.TabIndex = 3;
			this.m_lblInstructions.Text = "Add the files to secure.";
			//
			// m_lstImages
			//
			this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
			this.m_lstImages.TransparentColor = System.Drawing.Color.Transparent;
			//
			// m_lvFiles
			//
			this.m_lvFiles.AccessibleName = "Files";
			this.m_lvFiles.HideSelection = false;
			this.m_lvFiles.Location = new System.Drawing.Point(238, 110);
			this.m_lvFiles.Name = "m_lvFiles";
			this.m_lvFiles.Size = new System.Drawing.Size(362, 250);
			this.m_lvFiles.SmallImageList = this.m_lstImages;
			this.m_lvFiles.TabIndex = 0;
			this.m_lvFiles.UseCompatibleStateImageBehavior = false;
			this.m_lvFiles.View = System.Windows.Forms.View.List;
			this.m_lvFiles.SelectedIndexChanged += new System.EventHandler(this.m_lvFiles_SelectedIndexChanged);
			//
			// m_btnAddFiles
			//
			this.m_btnAddFiles.AccessibleName = "Add Files";
			this.m_btnAddFiles.Location = new System.Drawing.Point(238, 370);
			this.m_btnAddFiles.Name = "m_btnAddFiles";
			this.m_btnAddFiles.Size = new System.Drawing.Size(100, 26);
			this.m_btnAddFiles.TabIndex = 1;
			this.m_btnAddFiles.Text = "&Add Files...";
			this.m_btnAddFiles.Click += new System.EventHandler(this.m_btnAddFiles_Click);
			//
			// m_btnRemoveFiles
			//
			this.m_btnRemoveFiles.AccessibleName = "Remove Files";
			this.m_btnRemoveFiles.Enabled = false;
			this.m_btnRemoveFiles.Location = new System.Drawing.Point(344, 370);
			this.m_btnRemoveFiles.Name = "m_btnRemoveFiles";
			this.m_btnRemoveFiles.Size = new System.Drawing.Size(100, 26);
			this.m_btnRemoveFiles.TabIndex = 2;
			this.m_btnRemoveFiles.Text = "&Remove";
			this.m_btnRemoveFiles.Click += new System.EventHandler(this.m_btnRemoveFiles_Click);
			//
			// FilesPanel
			//
			this.AccessibleName = "Select Files Page";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.WizardThree;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Controls.Add(this.m_lblPageLabel);
			this.Controls.Add(this.m_lblInstructions);
			this.Controls.Add(this.m_lvFiles);
			this.Controls.Add(this.m_btnAddFiles);
			this.Controls.Add(this.m_btnRemoveFiles);
			this.Name = "FilesPanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
