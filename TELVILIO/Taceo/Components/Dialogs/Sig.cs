/*
 * Runs a Windows Forms dialog in which the user ticks visible file-tree elements, enters a title
 * and a rich-text qualification, and then either signs those elements or saves a signature line
 * through the CryptoCommand. The constructor fills the title list, the author list and the tree,
 * and one of the DoSigLine or DoSignature entry points then hides controls, pre-checks nodes and
 * shows the form. IsSignature and IsSigLine read Modal, so the window title, the closing prompt
 * and the action taken on "Yes" all depend on whether the form is modal. The nodes table maps
 * elements to tree nodes, and both Sign and SaveSigLine read their checked elements from it. The
 * cascade flag stays false while nodes are pre-checked and turns true just before showing, so only
 * checks made after that spread to child nodes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ZalraRio;

namespace TELVILIO.Taceo.Components.Dialogs
{
	public class Sig : System.Windows.Forms.Form
	{
        /// <summary>
        /// ProcessCmdKey compares the message's WParam with this code so that Escape closes the
        /// form.
        /// </summary>
        public const int VK_ESCAPE = 0x1B; // Virtual Key-Code for ESCAPE Key
		/// <summary>
		/// Parent of the tree built from the file API root; only its children are added to
		/// treeView, yet its element is still a key in nodes.
		/// </summary>
		protected System.Windows.Forms.TreeNode rootNode = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.RichTextBox readOnlyBox;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.RichTextBox textBox;
		private System.Windows.Forms.ComboBox comboBox1;
		/// <summary>
		/// True while the form is modal; titleBox_Leave and the Yes branch of Sig_Closing use this
		/// to choose signature behaviour.
		/// </summary>
		public bool IsSignature
		{
			get { return Modal; }
		}
		public bool IsSigLine
		{
			get { return !Modal; }
		}
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The title and qualification boxes start with these placeholders, and a box still holding
		/// one counts as left blank.
		/// </summary>
		public string EmptyTitleString = Blather.String("EmptySignatureString");
		public string EmptyQualString = Blather.String("EmptyQualifierString");
		/// <summary>
		/// Appended to the title to build the window caption, and titleBox_Leave compares against
		/// title plus this suffix.
		/// </summary>
		public string CreateASig = " - " + Blather.String("CreateASignature");
		public string CreateASigLine = " - " + Blather.String("CreateASigLine");
		/// <summary>
		/// Maps each visible RMCElement, the root included, to its TreeNode; Sign and SaveSigLine
		/// collect the keys whose node is checked.
		/// </summary>
		protected Hashtable nodes = new Hashtable();
		private TELVILIO.Taceo.Core.CryptoCommand m_objCryptoCommand;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		private System.Windows.Forms.ToolBarButton toolBarButton7;
		private System.Windows.Forms.ToolBarButton toolBarButton8;
		private System.Windows.Forms.ToolBarButton toolBarButton9;
		private System.Windows.Forms.ToolBarButton toolBarButton10;
		private System.Windows.Forms.ToolBarButton toolBarButton11;
		private System.Windows.Forms.ToolBarButton toolBarButton12;
		private System.Windows.Forms.ComboBox titleBox;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem7;
		public TELVILIO.Taceo.Core.CryptoCommand Command
		{
			get { return m_objCryptoCommand; }
			// Replacing an existing command disables the form first, and only a non-null value
			// enables it again, so setting null after a command leaves the form disabled.
			set
			{
				if(m_objCryptoCommand != null)
					this.Enabled = false;
				m_objCryptoCommand = value;
				if(m_objCryptoCommand != null)
					this.Enabled = true;
			}
		}
		/// <summary>
		/// Set only by the editing overload of DoSignature; a non-null value makes Sign call the
		/// overload that updates this node.
		/// </summary>
		protected RMCSiglineNode originalNode = null;
		/// <summary>
		/// Set before any intended close so Sig_Closing does not ask again whether to save.
		/// </summary>
		private bool doClose = false;
		/// <summary>
		/// While false, treeView_AfterCheck does nothing, so pre-checking selected nodes does not
		/// also check their children.
		/// </summary>
		private bool cascade = false;
		public Sig(TELVILIO.Taceo.Core.CryptoCommand command)
		{
			InitializeComponent();

			// blather the strings that we need
			BlatherStrings();

			// add the default signature titles to the drop-down list
			string defSigLines = Blather.String("DefaultSignatureLines");
			// The localized list is '|' separated; for example "Approved | Reviewed" becomes the
			// two trimmed entries "Approved" and "Reviewed".
			string [] parts = defSigLines.Split('|');
			for(int i = 0; i < parts.Length; i++)
			{
				parts[i] = parts[i].Trim();
			}
			titleBox.Items.AddRange(parts);

			titleBox.Text = EmptyTitleString;
			textBox.Text = EmptyQualString;
			
			Command = command;
			// Without a command, the author list and the tree are not filled, and treeView keeps
			// its designer placeholder node.
			if(Command == null)
				return;

			foreach(string email in Command.EmailAliases)
			{
				comboBox1.Items.Add(email);
			}

			string author = Command.DefaultAuthor;

			// Selects the default author when it is among the aliases, otherwise the first alias.
			if(comboBox1.Items.Contains(author))
				comboBox1.SelectedItem = author;
			else
				comboBox1.SelectedIndex = 0;

			treeView.Nodes.Clear();
			RMCElement root = Command.Container.pAPIs.pFileAPI.GetRoot();
			rootNode = new TreeNode("Files");
			TreeNodesFromRMCNodes(rootNode, root);
	
			// The top-level children are collected first and then added to treeView, so the
			// "Files" node itself never appears.
			ArrayList rootArray = new ArrayList();
			foreach(TreeNode node in rootNode.Nodes)
				rootArray.Add(node);

			foreach(TreeNode node in rootArray)
				treeView.Nodes.Add(node);
			treeView.ExpandAll();
		}

		/// <summary>
		/// Uses button positions fixed by InitializeComponent; positions 3 and 7 of toolBar1 are
		/// separators and get no tooltip.
		/// </summary>
		protected void BlatherStrings()
		{
			toolBar.Buttons[0].ToolTipText = Blather.String("ToolTipSignAs");
			toolBar.Buttons[0].Text = Blather.String("ToolTipSignAs");
			toolBar.Buttons[1].ToolTipText = Blather.String("ToolTipSaveAndClose");
			toolBar.Buttons[1].Text = Blather.String("ToolTipSaveAndClose");
			toolBar1.Buttons[0].ToolTipText = Blather.String("ToolTipBold");
			toolBar1.Buttons[1].ToolTipText = Blather.String("ToolTipItalics");
			toolBar1.Buttons[2].ToolTipText = Blather.String("ToolTipUnderline");
			toolBar1.Buttons[4].ToolTipText = Blather.String("ToolTipLeftJustify");
			toolBar1.Buttons[5].ToolTipText = Blather.String("ToolTipCenterJustify");
			toolBar1.Buttons[6].ToolTipText = Blather.String("ToolTipRightJustify");
			toolBar1.Buttons[8].ToolTipText = Blather.String("ToolTipChangeFont");
			toolBar1.Buttons[9].ToolTipText = Blather.String("ToolTipChangeColor");
			menuItem1.Text = Blather.String("MenuSigHelp");
		}

		/// <summary>
		/// Visibility is the VISIBLE right from the author permission check; with no command or
		/// container nothing counts as visible.
		/// </summary>
		protected bool CanSeeNode(RMCElement node)
		{
			if(Command == null || Command.Container == null)
				return false;
			return Command.Container.pAuthor.IsPermitted(node, RightsFieldID.VISIBLE, true, true);
		}
		/// <summary>
		/// Tags each TreeNode with its element and registers it in nodes, adding folders before
		/// other elements; an element that can't be seen is skipped together with its whole
		/// subtree.
		/// </summary>
		private void TreeNodesFromRMCNodes(TreeNode tNode, RMCElement rNode)
		{
			tNode.Tag = rNode;
			nodes[rNode] = tNode;

			// check the folders first
			foreach(RMCElement child in rNode)
			{
				if(!CanSeeNode(child))
					continue;
				if(!(child is RMCFolderNode))
					continue;	// only Folder Nodes
				TreeNode newNode = new TreeNode();
				newNode.Text = child.pName;
				TreeNodesFromRMCNodes(newNode, child);
				tNode.Nodes.Add(newNode);
			}

			// check the documents next
			foreach(RMCElement child in rNode)
			{
				if(!CanSeeNode(child))
					continue;
				if(child is RMCFolderNode)
					continue;	// no Folder Nodes
				TreeNode newNode = new TreeNode();
				newNode.Text = child.pName;
				TreeNodesFromRMCNodes(newNode, child);
				tNode.Nodes.Add(newNode);
			}
		}
		
		/// <summary>
		/// Sig-line mode: the sign button, author list and read-only box are hidden, and every node
		/// starts checked.
		/// </summary>
		public void DoSigLine(Form owner)
		{
			readOnlyBox.Visible = splitter2.Visible = false;
			toolBar.Buttons[0].Visible = false;
			comboBox1.Visible = false;
			toolBar.TextAlign = ToolBarTextAlign.Right;

			TreeNode tNode;
			foreach(DictionaryEntry entry in nodes)
			{
				tNode = (TreeNode) entry.Value;
				tNode.Checked = true;
			}

			// Pending messages are processed while cascade is still false, and only then is
			// propagation switched on.
			Application.DoEvents();
			cascade = true;
			this.Text = Blather.String("UntitledSigline") + CreateASigLine;
			WindowMoTron.ShowDialog(this, owner);
		}

		/// <summary>
		/// Signs new elements: the save-only button is hidden, and with no selection every node is
		/// checked, otherwise only the given elements that have a tree node.
		/// </summary>
		public void DoSignature(IWin32Window owner, RMCElement[] selectedNodes)
		{
			splitter2.Visible = readOnlyBox.Visible = false;

			titleBox.Text = EmptyTitleString;
			toolBar.Buttons[1].Visible = false;

			TreeNode tNode;
			if(selectedNodes == null || selectedNodes.Length == 0)
			{
				foreach(DictionaryEntry entry in nodes)
				{
					tNode = (TreeNode) entry.Value;
					tNode.Checked = true;
				}
			}
			else
			{
				foreach(RMCElement rNode in selectedNodes)
				{
					tNode = nodes[rNode] as TreeNode;
					if(tNode != null)
						tNode.Checked = true;
				}
			}

			Application.DoEvents();
			cascade = true;
			this.Text = Blather.String("UntitledSignature") + CreateASig;
			ShowDialog(owner);
		}

		/// <summary>
		/// Edits an existing signature: the title panel is hidden, the tree accepts changes only
		/// when selectionEdit is true, and an existing qualification is shown read-only when it is
		/// non-empty.
		/// </summary>
		public void DoSignature(IWin32Window owner, RMCSiglineNode original, bool selectionEdit)
		{
			treeView.Enabled = selectionEdit;
			originalNode = original;
			panel.Visible = false;

			splitter2.Visible = readOnlyBox.Visible = original.pQualification != null && original.pQualification.Length != 0;
			readOnlyBox.Rtf = original.pQualification;
			titleBox.Text = original.pName;

			toolBar.Buttons[1].Visible = false;

			TreeNode tNode;
			if(original.SelectedElements == null || original.SelectedElements.Count == 0)
			{
				foreach(DictionaryEntry entry in nodes)
				{
					tNode = (TreeNode) entry.Value;
					tNode.Checked = true;
				}
			}
			else
			{
				foreach(object obj in original.SelectedElements)
				{
					// Selected entries may be RMCElemSig wrappers or bare elements; anything else
					// yields null and is ignored.
					RMCElement rNode = (obj is RMCElemSig) ? ((RMCElemSig)obj).pRMCElement : obj as RMCElement;
					if(rNode != null)
					{
						tNode = nodes[rNode] as TreeNode;
						if(tNode != null)
							tNode.Checked = true;
					}
				}
			}

			this.Text = original.pName + CreateASig;
			Application.DoEvents();
			cascade = true;
			ShowDialog(owner);
		}

		/// <summary>
		/// Passes the checked elements, the typed title or the localized untitled name, and the
		/// qualification RTF unless the qualification box still shows its placeholder.
		/// </summary>
		protected void SaveSigLine()
		{	
			ArrayList al = new ArrayList();
			foreach(DictionaryEntry entry in nodes)
			{
				TreeNode tNode = (TreeNode) entry.Value;
				RMCElement rNode = (RMCElement) entry.Key;
				if(tNode.Checked)
					al.Add(rNode);
			}

			string name = Blather.String("UntitledSigline");
			string qualification = "";
			if(titleBox.Text != EmptyTitleString && titleBox.Text != "")
				name = titleBox.Text;
			if(textBox.Text != EmptyQualString)
				qualification = textBox.Rtf;
			Command.AddSignatureLine(name, (RMCElement[]) al.ToArray(typeof(RMCElement)), qualification);
		}

		/// <summary>
		/// Builds the qualification RTF, collects the checked elements and hands both to the
		/// command; nothing happens without a command.
		/// </summary>
		protected void Sign()
		{
			if(Command == null)
				return;

			// If nothing new is typed, the existing read-only qualification is passed on
			// unchanged.
			string oldSigRtf = readOnlyBox.Rtf;
			if(textBox.Text != string.Empty && textBox.Text != EmptyQualString)
			{
				string strPre = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033";
				string strInsert = "\\pard\\qc\\ul\\par\r\nQualified with:\\par\r\n\\par\r\n\\ulnone";
				string strPost = "}\r\n\0";
				if(oldSigRtf != null)
				{
					// Drops the last four characters of the existing RTF, appends the centered
					// "Qualified with:" heading and then part of the new RTF: for a 100-character
					// textBox.Rtf the substring starts at index 40 and takes 59 characters, ending
					// before its last character.
					oldSigRtf = oldSigRtf.Substring(0, oldSigRtf.Length - strPost.Length) + strInsert + textBox.Rtf.Substring(strPre.Length - 1, textBox.Rtf.Length - strPre.Length);
				}
				else
				{
					oldSigRtf = textBox.Rtf;
				}
			}

			ArrayList al = new ArrayList();
			foreach(DictionaryEntry entry in nodes)
			{
				TreeNode tNode = (TreeNode) entry.Value;
				RMCElement rNode = (RMCElement) entry.Key;
				if(tNode.Checked)
					al.Add(rNode);
			}

			string name = Blather.String("UntitledSignature");
			if(titleBox.Text != "" && titleBox.Text != EmptyTitleString)
				name = titleBox.Text;

			// Which Command.Sign overload runs depends on whether an existing signature is being
			// edited.
			try
			{
				if(originalNode == null)
				{
					Command.Sign(name, (RMCElement[]) al.ToArray(typeof(RMCElement)), oldSigRtf, (string) comboBox1.SelectedItem);
				}
				else
				{
					Command.Sign(originalNode, name, (RMCElement[]) al.ToArray(typeof(RMCElement)), oldSigRtf, (string) comboBox1.SelectedItem);
				}
			}
			catch (System.IO.IOException ioe)
			{
				// Cuts a file path out of the message: for `Cannot open "C:\a\b.doc" now`, i lands
				// on 'C' and j on the closing quote, giving C:\a\b.doc; with no ":\" found, i is
				// -2 and the whole message is kept.
				string filename = ioe.Message;
				int i = filename.IndexOf(":\\", 0, filename.Length) - 1;
				if(i >= 0)
					filename = filename.Substring(i, filename.Length - i);
				int j = filename.IndexOf("\"", 0, filename.Length);
				if(j >= 0)
					filename = filename.Substring(0, j);
				MessageManager.Error(this, Blather.String("SigCannotSignErrorCaption"),
					Blather.String("SigCannotSignErrorMessageBefore") + " \"" + filename + "\" " + Blather.String("SigCannotSignErrorMessageAfter"));
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The order of buttons added here fixes the indexes used by BlatherStrings, both click
		/// handlers and textBox_SelectionChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sig));
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("");
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel = new System.Windows.Forms.Panel();
			this.titleBox = new System.Windows.Forms.ComboBox();
			this.treeView = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.readOnlyBox = new System.Windows.Forms.RichTextBox();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.textBox = new System.Windows.Forms.RichTextBox();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton9 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton10 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton11 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton12 = new System.Windows.Forms.ToolBarButton();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Help";
			this.menuItem1.Visible = false;
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem3,
																					  this.menuItem4,
																					  this.menuItem5,
																					  this.menuItem7});
			this.menuItem2.Text = "&Edit";
			this.menuItem2.Popup += new System.EventHandler(this.MenuEditPopup);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuItem3.Text = "Cu&t";
			this.menuItem3.Click += new System.EventHandler(this.MenuCut);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuItem4.Text = "&Copy";
			this.menuItem4.Click += new System.EventHandler(this.MenuCopy);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuItem5.Text = "&Paste";
			this.menuItem5.Click += new System.EventHandler(this.MenuPaste);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 3;
			this.menuItem7.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.menuItem7.Text = "&Delete";
			this.menuItem7.Click += new System.EventHandler(this.MenuDelete);
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButton1,
																					   this.toolBarButton3});
			this.toolBar.ButtonSize = new System.Drawing.Size(23, 22);
			this.toolBar.Divider = false;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList1;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(479, 26);
			this.toolBar.TabIndex = 7;
			this.toolBar.TabStop = true;
			this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 8;
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Text = "Sign as";
			this.toolBarButton1.ToolTipText = "Sign";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 9;
			this.toolBarButton3.Name = "toolBarButton3";
			this.toolBarButton3.ToolTipText = "Save and Close";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			this.imageList1.Images.SetKeyName(6, "");
			this.imageList1.Images.SetKeyName(7, "");
			this.imageList1.Images.SetKeyName(8, "");
			this.imageList1.Images.SetKeyName(9, "");
			this.imageList1.Images.SetKeyName(10, "");
			this.imageList1.Images.SetKeyName(11, "");
			// 
			// panel
			// 
			this.panel.Controls.Add(this.titleBox);
			this.panel.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel.Location = new System.Drawing.Point(0, 26);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(479, 30);
			this.panel.TabIndex = 1;
			// 
			// titleBox
			// 
			this.titleBox.Location = new System.Drawing.Point(8, 4);
			this.titleBox.Name = "titleBox";
			this.titleBox.Size = new System.Drawing.Size(464, 21);
			this.titleBox.TabIndex = 0;
			this.titleBox.Leave += new System.EventHandler(this.titleBox_Leave);
			this.titleBox.SelectedIndexChanged += new System.EventHandler(this.titleBox_Leave);
			// 
			// treeView
			// 
			this.treeView.CheckBoxes = true;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.treeView.Location = new System.Drawing.Point(0, 56);
			this.treeView.Name = "treeView";
			treeNode1.Name = "";
			treeNode1.Text = "";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				 treeNode1});
			this.treeView.Size = new System.Drawing.Size(160, 356);
			this.treeView.TabIndex = 2;
			this.treeView.TabStop = false;
			this.treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCheck);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(160, 56);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 356);
			this.splitter1.TabIndex = 3;
			this.splitter1.TabStop = false;
			// 
			// readOnlyBox
			// 
			this.readOnlyBox.BackColor = System.Drawing.SystemColors.Control;
			this.readOnlyBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.readOnlyBox.Location = new System.Drawing.Point(163, 56);
			this.readOnlyBox.Name = "readOnlyBox";
			this.readOnlyBox.ReadOnly = true;
			this.readOnlyBox.Size = new System.Drawing.Size(316, 167);
			this.readOnlyBox.TabIndex = 4;
			this.readOnlyBox.Text = "";
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter2.Location = new System.Drawing.Point(163, 223);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(316, 4);
			this.splitter2.TabIndex = 5;
			this.splitter2.TabStop = false;
			// 
			// textBox
			// 
			this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox.Location = new System.Drawing.Point(163, 253);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(316, 159);
			this.textBox.TabIndex = 6;
			this.textBox.Text = "";
			this.textBox.SelectionChanged += new System.EventHandler(this.textBox_SelectionChanged);
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(64, 0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(192, 21);
			this.comboBox1.TabIndex = 7;
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButton2,
																						this.toolBarButton4,
																						this.toolBarButton5,
																						this.toolBarButton6,
																						this.toolBarButton7,
																						this.toolBarButton8,
																						this.toolBarButton9,
																						this.toolBarButton10,
																						this.toolBarButton11,
																						this.toolBarButton12});
			this.toolBar1.Divider = false;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(163, 227);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(316, 26);
			this.toolBar1.TabIndex = 8;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 0;
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.ToolTipText = "Bold";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 1;
			this.toolBarButton4.Name = "toolBarButton4";
			this.toolBarButton4.ToolTipText = "Italics";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.ImageIndex = 2;
			this.toolBarButton5.Name = "toolBarButton5";
			this.toolBarButton5.ToolTipText = "Underline";
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.Name = "toolBarButton6";
			this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton7
			// 
			this.toolBarButton7.ImageIndex = 3;
			this.toolBarButton7.Name = "toolBarButton7";
			this.toolBarButton7.Pushed = true;
			this.toolBarButton7.ToolTipText = "Left Justify";
			// 
			// toolBarButton8
			// 
			this.toolBarButton8.ImageIndex = 4;
			this.toolBarButton8.Name = "toolBarButton8";
			this.toolBarButton8.ToolTipText = "Center Justify";
			// 
			// toolBarButton9
			// 
			this.toolBarButton9.ImageIndex = 5;
			this.toolBarButton9.Name = "toolBarButton9";
			this.toolBarButton9.ToolTipText = "Right Justify";
			// 
			// toolBarButton10
			// 
			this.toolBarButton10.Name = "toolBarButton10";
			this.toolBarButton10.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButton11
			// 
			this.toolBarButton11.ImageIndex = 6;
			this.toolBarButton11.Name = "toolBarButton11";
			this.toolBarButton11.ToolTipText = "Change Font";
			// 
			// toolBarButton12
			// 
			this.toolBarButton12.ImageIndex = 7;
			this.toolBarButton12.Name = "toolBarButton12";
			this.toolBarButton12.ToolTipText = "Change Color";
			// 
			// Sig
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(479, 412);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.readOnlyBox);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.toolBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Sig";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Sig_Closing);
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Runs on leaving titleBox and on choosing a list entry, keeping the window caption in
		/// step with the title; a blank title is reset to the placeholder and the caption falls
		/// back to the untitled name.
		/// </summary>
		private void titleBox_Leave(object sender, System.EventArgs e)
		{
			if(IsSignature && titleBox.Text + CreateASig == this.Text)
				return;
			if(IsSigLine && titleBox.Text + CreateASigLine == this.Text)
				return;
			if(titleBox.Text == "" || titleBox.Text == EmptyTitleString)
			{
				if(titleBox.Text == "")
					titleBox.Text = EmptyTitleString;
				if(IsSignature)
					this.Text = Blather.String("UntitledSignature") + CreateASig;
				else
					this.Text = Blather.String("UntitledSigline") + CreateASigLine;
			}		
			else
			{
				if(IsSignature)
					this.Text = titleBox.Text + CreateASig;
				else
					this.Text = titleBox.Text + CreateASigLine;
			}
		}

		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Moving focus to the toolbar first makes titleBox raise its Leave handler before the
			// action runs.
			toolBar.Focus();
			switch(toolBar.Buttons.IndexOf(e.Button))
			{
			// Signs, then closes without the save prompt; an IOException inside Sign shows an
			// error, and the form still closes.
			case 0:
				Sign();
				doClose = true;
				Close();
				break;
			// Button 1 is visible only in sig-line mode, since both DoSignature overloads hide it.
			case 1:
				// only for sigline
				doClose = true;
				SaveSigLine();
				Close();
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Unless a close was already approved, asks whether to save; Yes saves or signs by mode,
		/// No closes, Cancel keeps the form open, and any other result leaves e.Cancel as it was.
		/// </summary>
		private void Sig_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(doClose)
				return;
			DialogResult result;
			if(!Modal)
				result = MessageManager.ExtendedConfirm(this, Blather.String("DialogSave"), Blather.String("DialogSiglineSave"));
			else
				result = MessageManager.ExtendedConfirm(this, Blather.String("DialogSave"), Blather.String("DialogSignatureSave"));
			switch (result) 
			{
				case DialogResult.Yes:
					if(!Modal)
						SaveSigLine();
					else
						Sign();
					doClose = true;
					e.Cancel = false;
					break;
				case DialogResult.No:
					doClose = true;
					e.Cancel = false;
					break;
				case DialogResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		/// <summary>
		/// Buttons 0–2 toggle bold, italic and underline, 4–6 act as a radio group for alignment, 8
		/// and 9 open font and color dialogs.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{            
			int index = toolBar1.Buttons.IndexOf(e.Button);
			// Style buttons do nothing while the selection spans several fonts.
			if(index >= 0 && index <= 2 && this.textBox.SelectionFont == null)
				return;
			switch(index)
			{
				#region RTF Alignment
				case 0:	// Bold
					// Turning a style off uses XOR only when that style is present, so it clears
					// just that bit: Bold|Italic ^ Bold gives Italic.
					e.Button.Pushed = !e.Button.Pushed;
					if(e.Button.Pushed)
						this.textBox.SelectionFont = new Font(
							this.textBox.SelectionFont, 
							this.textBox.SelectionFont.Style | System.Drawing.FontStyle.Bold);
					else
						if(this.textBox.SelectionFont.Bold)
						this.textBox.SelectionFont = new Font(
							this.textBox.SelectionFont, 
							this.textBox.SelectionFont.Style ^ System.Drawing.FontStyle.Bold);
					break;
				case 1:	// Italic
					e.Button.Pushed = !e.Button.Pushed;
					if(e.Button.Pushed)
						this.textBox.SelectionFont = new Font(
							this.textBox.SelectionFont, 
							this.textBox.SelectionFont.Style | System.Drawing.FontStyle.Italic);
					else
						if(this.textBox.SelectionFont.Italic)
						this.textBox.SelectionFont = new Font(
							this.textBox.SelectionFont, 
							this.textBox.SelectionFont.Style ^ System.Drawing.FontStyle.Italic);
					break;
				case 2:	// Underline
					e.Button.Pushed = !e.Button.Pushed;
					if(e.Button.Pushed)
						this.textBox.SelectionFont = new Font(
							this.textBox.SelectionFont, 
							this.textBox.SelectionFont.Style | System.Drawing.FontStyle.Underline);
					else
						if(this.textBox.SelectionFont.Underline)
						this.textBox.SelectionFont = new Font(
							this.textBox.SelectionFont, 
							this.textBox.SelectionFont.Style ^ System.Drawing.FontStyle.Underline);
					break;
					#endregion
				// Pushing one alignment button releases the other two, so exactly one stays
				// pushed.
				case 4:	// Left Justify
					e.Button.Pushed = true;
					toolBar1.Buttons[5].Pushed = toolBar1.Buttons[6].Pushed = false;
					this.textBox.SelectionAlignment = HorizontalAlignment.Left;
					break;
				case 5:	// Center Justify
					e.Button.Pushed = true;
					toolBar1.Buttons[4].Pushed = toolBar1.Buttons[6].Pushed = false;
					this.textBox.SelectionAlignment = HorizontalAlignment.Center;
					break;
				case 6:	// Right Justify
					e.Button.Pushed = true;
					toolBar1.Buttons[4].Pushed = toolBar1.Buttons[5].Pushed = false;
					this.textBox.SelectionAlignment = HorizontalAlignment.Right;
					break;
				case 8:	// Change Text Font
					FontDialog fDlg = new FontDialog();
					fDlg.Font = textBox.SelectionFont;
					if(DialogResult.OK != fDlg.ShowDialog(this))
						break;
					textBox.SelectionFont = fDlg.Font;
					// Re-syncs the style buttons with the newly chosen font.
					textBox_SelectionChanged(null, System.EventArgs.Empty);
					break;
				case 9: // Change Color
					ColorDialog cDlg = new ColorDialog();
					cDlg.Color = textBox.SelectionColor;
					if(DialogResult.OK == cDlg.ShowDialog(this))
						this.textBox.SelectionColor = cDlg.Color;
					break;
				case 3:
				case 7:
				default:
					break;
			}
		}

		/// <summary>
		/// Mirrors the selection's style and alignment in the button states; style buttons keep
		/// their state when the selection has mixed fonts and SelectionFont is null.
		/// </summary>
		private void textBox_SelectionChanged(object sender, System.EventArgs e)
		{
			if(textBox.SelectionFont != null)
			{
				toolBar1.Buttons[0].Pushed = textBox.SelectionFont.Bold;
				toolBar1.Buttons[1].Pushed = textBox.SelectionFont.Italic;
				toolBar1.Buttons[2].Pushed = textBox.SelectionFont.Underline;
			}
			toolBar1.Buttons[4].Pushed = textBox.SelectionAlignment == HorizontalAlignment.Left;
			toolBar1.Buttons[5].Pushed = textBox.SelectionAlignment == HorizontalAlignment.Center;
			toolBar1.Buttons[6].Pushed = textBox.SelectionAlignment == HorizontalAlignment.Right;
		}

		/// <summary>
		/// Copies a node's checked state to its direct children; each child change raises
		/// AfterCheck again, so the change spreads through the whole subtree.
		/// </summary>
		private void treeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(!cascade)
				return;
			foreach(TreeNode node in e.Node.Nodes)
				node.Checked = e.Node.Checked;
		}

		/// <summary>
		/// Enables the edit items by focused control: the read-only box allows only cut and copy,
		/// and a null SelectedText or SelectedRtf counts as having a selection.
		/// </summary>
		private void MenuEditPopup(object sender, System.EventArgs e)
		{
			bool canPaste = Clipboard.GetDataObject().GetDataPresent(DataFormats.Text, true);
			if(titleBox.Focused)
			{
				menuItem3.Enabled = menuItem4.Enabled = menuItem7.Enabled = titleBox.SelectedText == null || titleBox.SelectedText.Length > 0;
				menuItem5.Enabled = canPaste;
			}
			else if(readOnlyBox.Focused && readOnlyBox.Visible)
			{
				menuItem3.Enabled = menuItem4.Enabled = readOnlyBox.SelectedRtf == null || readOnlyBox.SelectedRtf.Length > 0;
				menuItem5.Enabled = menuItem7.Enabled = false;
			}
			else if(textBox.Focused)
			{
				menuItem3.Enabled = menuItem4.Enabled = menuItem7.Enabled = textBox.SelectedRtf == null || textBox.SelectedRtf.Length > 0;
				menuItem5.Enabled = canPaste;
			}
			else
				menuItem3.Enabled = menuItem4.Enabled = menuItem5.Enabled = menuItem7.Enabled = false;
		}

		/// <summary>
		/// The read-only box only copies, so its text stays intact; the title combo uses the
		/// clipboard directly.
		/// </summary>
		private void MenuCut(object sender, System.EventArgs e)
		{
			if(titleBox.Focused)
			{
				Clipboard.SetDataObject(titleBox.SelectedText, true);
				titleBox.SelectedText = string.Empty;
			}				
			else if(readOnlyBox.Focused && readOnlyBox.Visible)
			{
				readOnlyBox.Copy();
			}				
			else if(textBox.Focused)
			{
				textBox.Cut();
			}				
		}

		private void MenuCopy(object sender, System.EventArgs e)
		{
			if(titleBox.Focused)
			{
				Clipboard.SetDataObject(titleBox.SelectedText, true);
			}				
			else if(readOnlyBox.Focused && readOnlyBox.Visible)
			{
				readOnlyBox.Copy();
			}				
			else if(textBox.Focused)
			{
				textBox.Copy();
			}				
		}

		/// <summary>
		/// Only plain text is pasted into the title; the read-only box never receives a paste.
		/// </summary>
		private void MenuPaste(object sender, System.EventArgs e)
		{
			if(titleBox.Focused)
			{
				if(Clipboard.GetDataObject().GetDataPresent(DataFormats.Text, true))
					titleBox.SelectedText = (string) Clipboard.GetDataObject().GetData(DataFormats.Text, true);
			}				
			else if(textBox.Focused)
			{
				textBox.Paste();
			}				
		}

		/// <summary>
		/// Replacing the selected RTF with an empty string removes the selection together with its
		/// formatting.
		/// </summary>
		private void MenuDelete(object sender, System.EventArgs e)
		{
			if(titleBox.Focused)
			{
				titleBox.SelectedText = string.Empty;
			}				
			else if(textBox.Focused)
			{
				textBox.SelectedRtf = string.Empty;
			}				
		}

        /// <summary>
        /// Escape goes through Close, so Sig_Closing still asks whether to save unless doClose is
        /// already set.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (m.WParam.ToInt32().Equals(VK_ESCAPE))
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref m, keyData);
        }
	}
}
