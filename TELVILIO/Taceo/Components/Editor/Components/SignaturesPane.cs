/*
 * A WinForms pane that lists a CryptoCommand's signature lines and signatures in a tree, with a
 * toolbar, a context menu and two mirrored items in the host's Edit menu. Assigning Command
 * subscribes to its events, and they either patch the tree one node at a time through
 * Command_OnSiglineUpdated or rebuild it in full through Command_OnDefaultUserChanged. m_htNodes
 * links each model element to its TreeNode so that later add and remove events can find it. After
 * each change, RefreshCommands recomputes which actions are enabled, using the Taceo permission
 * checks. InitializeCommands must run only once the pane is hosted, because it reaches into
 * Taceo.TaceoMenuBar.
 */
namespace TELVILIO.Taceo.Components.Editor.Components {
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  using TELVILIO.Taceo.Components.Dialogs;
  using TELVILIO.Taceo.Core;

  using ZalraRio;

  public class SignaturesPane: System.Windows.Forms.UserControl {
    /// <summary>
    /// Maps each RMC element (a signature line or a signature) to the TreeNode that shows it. The
    /// Hashtable indexer returns null for an unknown key, and the add and remove paths test for
    /// that null. Every full rebuild and every CLEAR event empties this map together with the tree.
    /// </summary>
    private System.Collections.Hashtable m_htNodes = new System.Collections.Hashtable();

    /// <summary>
    /// These stay null until InitializeCommands creates them, and RefreshCommands checks for that
    /// null before setting them.
    /// </summary>
    private ToolStripMenuItem m_miTaceoMenuBar_AddRequest;
    private ToolStripMenuItem m_miTaceoMenuBar_AddSignature;
    
    private TELVILIO.Taceo.Core.CryptoCommand m_objCommand;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TreeView m_tvView;
    private System.Windows.Forms.ToolStrip m_tsToolBar;
    private System.Windows.Forms.ToolStripButton m_tiAddRequest;
    private System.Windows.Forms.ToolStripButton m_tiSignRequest;
    private System.Windows.Forms.ToolStripButton m_tiAddSignature;
    private System.Windows.Forms.ToolStripButton m_tiRemove;
    private TELVILIO.Taceo.Controls.PaneLabel m_msMenuBar;
    private System.Windows.Forms.ContextMenuStrip m_cmMenu;
    private System.Windows.Forms.ToolStripMenuItem m_miAddRequest;
    private System.Windows.Forms.ToolStripMenuItem m_miSignRequest;
    private System.Windows.Forms.ToolStripMenuItem m_miAddSignature;
    private System.Windows.Forms.ToolStripSeparator m_miSeparator;
    private System.Windows.Forms.ToolStripMenuItem m_miRemove;
    private System.Windows.Forms.ImageList m_lstImages;

    /// <summary>
    /// helper
    /// </summary>
    internal Taceo Taceo {
      // Uses the command's own Taceo when a command is set. Otherwise it casts the top-level form,
      // which gives null while the pane is not parented yet.
      get {
        if(Command != null) {
          return Command.Taceo;
        }
        else {
          return (Taceo) this.TopLevelControl;
        }
      }
    }
 
    /// <summary>
    /// The Crypto Command
    /// </summary>
    public TELVILIO.Taceo.Core.CryptoCommand Command {
      get {
        return m_objCommand;
      }

      // Detaches every handler from the old command before attaching to the new one, so the pane
      // never reacts to two commands at once. Assigning null leaves the pane disabled.
      set {
        if(m_objCommand != null) {
          m_objCommand.ContainerUpdated -= new EventHandler(Command_OnContainerUpdated);
          m_objCommand.DefaultUserChanged -= new EventHandler(Command_OnDefaultUserChanged);
          m_objCommand.TimeMarkerChanged -= new EventHandler(Command_OnTimeMarkerChanged);
          m_objCommand.SiglineUpdated -= new TELVILIO.Taceo.Core.SignatureUpdatedEventHandler(Command_OnSiglineUpdated);
          m_objCommand.Signature -= new TELVILIO.Taceo.Core.SignatureUpdatedEventHandler(Command_OnSignature);
          this.Enabled = false;
        }

        m_objCommand = value;

        if (m_objCommand != null) {
          m_objCommand.ContainerUpdated += new EventHandler(Command_OnContainerUpdated);
          m_objCommand.DefaultUserChanged += new EventHandler(Command_OnDefaultUserChanged);
          m_objCommand.TimeMarkerChanged += new EventHandler(Command_OnTimeMarkerChanged);
          m_objCommand.SiglineUpdated += new TELVILIO.Taceo.Core.SignatureUpdatedEventHandler(Command_OnSiglineUpdated);
          m_objCommand.Signature += new TELVILIO.Taceo.Core.SignatureUpdatedEventHandler(Command_OnSignature);
          this.Enabled = true;
        }

        // A synthetic REFRESH event matches none of the explicit cases in
        // Command_OnSiglineUpdated, so it falls to the default branch and rebuilds the whole tree
        // from the new command. When the command is null, the rebuild returns early and
        // RefreshCommands disables the toolbar and the menu.
        Command_OnSignature(null, new TELVILIO.Taceo.Core.SignatureUpdatedEventArgs(null, null, TELVILIO.Taceo.Core.SignatureUpdatedAction.REFRESH));
      }
    }

    /// <summary>
    /// The main constructor
    /// </summary>
    public SignaturesPane() {
      // InitializeResources must follow InitializeComponent, since it fills the image list and
      // sets texts on controls that the designer code creates. The pane then stays disabled until
      // a Command is assigned.
      InitializeComponent();
      InitializeResources();

      this.DoubleBuffered = true;
      this.Visible = true;
      this.Enabled = false;
      m_tsToolBar.Enabled = false;
    }

    /// <summary>
    /// Inserts Add Request right after the Edit menu's SignaturesPlaceholder, then inserts Add
    /// Signature after it. If the placeholder is missing, IndexOf gives -1 and the item goes to
    /// position 0. Each Tag holds the matching toolbar button for Command_Click to forward to.
    /// Calling this twice would add the items again.
    /// </summary>
    internal void InitializeCommands() {
      m_miTaceoMenuBar_AddRequest = new ToolStripMenuItem(m_miAddRequest.Text, m_miAddRequest.Image, new EventHandler(Command_Click), "m_miTaceoMenuBar_AddRequest");
      m_miTaceoMenuBar_AddRequest.Tag = m_tiAddRequest;
      this.Taceo.TaceoMenuBar.Edit.DropDownItems.Insert(this.Taceo.TaceoMenuBar.Edit.DropDownItems.IndexOf(this.Taceo.TaceoMenuBar.SignaturesPlaceholder) + 1, m_miTaceoMenuBar_AddRequest);

      m_miTaceoMenuBar_AddSignature = new ToolStripMenuItem(m_miAddSignature.Text, m_miAddSignature.Image, new EventHandler(Command_Click), "m_miTaceoMenuBar_AddSignature");
      m_miTaceoMenuBar_AddSignature.Tag = m_tiAddSignature;
      this.Taceo.TaceoMenuBar.Edit.DropDownItems.Insert(this.Taceo.TaceoMenuBar.Edit.DropDownItems.IndexOf(m_miTaceoMenuBar_AddRequest) + 1, m_miTaceoMenuBar_AddSignature);
      this.Taceo.TaceoMenuBar.Edit.DropDownOpening += new EventHandler(Command_DropDownOpening);
    }

    /// <summary>
    /// Images get indices in the order they are added: SignFile is 0, SignatureRequest is 1 and
    /// AddSignature is 2. The tree uses 0 for signature nodes and 1 for signature-line nodes.
    /// </summary>
    private void InitializeResources() {
      m_lstImages.Images.Add("SignFile", TELVILIO.Taceo.Properties.Resources.SignFile);
      m_lstImages.Images.Add("SignatureRequest", TELVILIO.Taceo.Properties.Resources.SignatureRequest);
      m_lstImages.Images.Add("AddSignature", TELVILIO.Taceo.Properties.Resources.AddSignature);

      // Localized strings replace the designer's English defaults.
      m_miAddRequest.Text = ZalraRio.Blather.String("Editor_SignaturesPane_AddRequest_MenuItem");
      m_miSignRequest.Text = ZalraRio.Blather.String("Editor_SignaturesPane_SignRequest_MenuItem");
      m_miAddSignature.Text = ZalraRio.Blather.String("Editor_SignaturesPane_AddSignature_MenuItem");
      m_miRemove.Text = ZalraRio.Blather.String("Editor_SignaturesPane_Remove_MenuItem");

      m_tiAddRequest.AccessibleName = ZalraRio.Blather.String("Editor_SignaturesPane_AddRequest_ToolItem_AccessibleName");
      m_tiAddRequest.Text = ZalraRio.Blather.String("Editor_SignaturesPane_AddRequest_ToolItem");
      m_tiAddRequest.ToolTipText = ZalraRio.Blather.String("Editor_SignaturesPane_AddRequest_ToolItem_ToolTipText");

      m_tiSignRequest.AccessibleName = ZalraRio.Blather.String("Editor_SignaturesPane_SignRequest_ToolItem_AccessibleName");
      m_tiSignRequest.Text = ZalraRio.Blather.String("Editor_SignaturesPane_SignRequest_ToolItem");
      m_tiSignRequest.ToolTipText = ZalraRio.Blather.String("Editor_SignaturesPane_SignRequest_ToolItem_ToolTipText");

      m_tiAddSignature.AccessibleName = ZalraRio.Blather.String("Editor_SignaturesPane_AddSignature_ToolItem_AccessibleName");
      m_tiAddSignature.Text = ZalraRio.Blather.String("Editor_SignaturesPane_AddSignature_ToolItem");
      m_tiAddSignature.ToolTipText = ZalraRio.Blather.String("Editor_SignaturesPane_AddSignature_ToolItem_ToolTipText");

      m_tiRemove.AccessibleName = ZalraRio.Blather.String("Editor_SignaturesPane_Remove_ToolItem_AccessibleName");
      m_tiRemove.Text = ZalraRio.Blather.String("Editor_SignaturesPane_Remove_ToolItem");
      m_tiRemove.ToolTipText = ZalraRio.Blather.String("Editor_SignaturesPane_Remove_ToolItem_ToolTipText");

      m_tvView.AccessibleName = ZalraRio.Blather.String("Editor_SignaturesPane_TreeView_AccessibleName");
      m_tsToolBar.AccessibleName = ZalraRio.Blather.String("Editor_SignaturesPane_ToolBar_AccessibleName");
      m_msMenuBar.LabelText = ZalraRio.Blather.String("Editor_SignaturesPane_Label");

      this.AccessibleName = ZalraRio.Blather.String("Editor_SignaturesPane_AccessibleName");
    }
 
    // refresh view
    private void RefreshView() {
      RefreshCommands();
    }

    // refresh commands
    private void RefreshCommands() {
      // With no host form, no command, or a closed command, only the two containers are disabled
      // and the method returns. The individual items and the Edit-menu entries keep their last
      // states.
      if(this.Taceo == null || Command == null || Command.IsClosed) {
        m_tsToolBar.Enabled = false;
        m_cmMenu.Enabled = false;
        return;
      }

      // the true value of the 4 commands
      bool fAdd = false, fSign = false, fRemove = false, fAddSignature = false;

      // test if we can add request
      fAdd = this.Taceo.CanAddSignatureRequest(Command.Container.pAPIs.pFileAPI.GetRoot());
      // Add Signature is enabled whenever an open command exists, while Add Request depends on the
      // right to add a request at the file root.
      fAddSignature = true;
      // only test conditional on items
      if (m_tvView.SelectedNode != null) {
        RMCElement element = m_tvView.SelectedNode.Tag as RMCElement;

        // A selected signature can always be removed from here. A selected signature line needs
        // CanDeleteElement.
        fRemove = element is RMCSignatureNode || this.Taceo.CanDeleteElement(element);
        // Signing applies only to a signature line that the user has the right to sign.
        fSign = (element is RMCSiglineNode) && this.Taceo.CanSignSignatureRequest(element);
      }
 
      // now enable/disable all commands
      m_tsToolBar.Enabled = true;
      m_cmMenu.Enabled = true;

      // enable/disable commands
      m_miAddRequest.Enabled = fAdd;
      m_miAddSignature.Enabled = fAddSignature;
      m_miRemove.Enabled = fRemove;
      m_miSignRequest.Enabled = fSign;

      // Both Edit-menu items are created together, so testing one of them covers both.
      if (m_miTaceoMenuBar_AddRequest != null) {
        this.m_miTaceoMenuBar_AddRequest.Enabled = fAdd;
        this.m_miTaceoMenuBar_AddSignature.Enabled = fAddSignature;
      }

      m_tiAddRequest.Enabled = fAdd;
      m_tiAddSignature.Enabled = fAddSignature;
      m_tiSignRequest.Enabled = fSign;
      m_tiRemove.Enabled = fRemove;

    }

    /// <summary>
    /// Attempt to add a signature line
    /// </summary>
    protected void TryAddSignatureLine() {
      // Checks the right again when the action runs, because the enabled state could be stale.
      // Without the right, a rights-denial message is shown instead of the dialog.
      if (this.Taceo.CanAddSignatureRequest(Command.Container.pAPIs.pFileAPI.GetRoot())) {
        Sig dlg = new Sig(Command);
        dlg.DoSigLine(this.Taceo);
      }
      else {
        MessageManager.RightsDenial(this.Taceo, ZalraRio.Blather.String("MessageRightsFail"));
      }
    }
    
    /// <summary>
    /// Attempt to delete a signature
    /// </summary>
    protected void TryDeleteSignature(RMCSignatureNode node) {
      // Unlike line deletion, signature removal makes no permission check here.
      this.Command.RemoveSignature(node);
    } 

    /// <summary>
    /// Attempt to delete a signature line
    /// </summary>
    protected void TryDeleteSignatureLine(RMCSiglineNode node) {
      // Without the delete right, the user sees the rights-denial message and nothing is removed.
      if(this.Taceo.CanDeleteElement(node)) {
        Command.RemoveSignatureLine(node);
      }
      else {
        MessageManager.RightsDenial(this.Taceo, ZalraRio.Blather.String("MessageRightsFail"));
      }
    }

    /// <summary>
    /// The dialog also gets CanEditElement, so it learns whether the line itself may be edited
    /// while it is being signed.
    /// </summary>
    protected void TrySign(RMCSiglineNode node) {
      if(this.Taceo.CanSignSignatureRequest(node)) {
        Sig dlg = new Sig(Command);
        dlg.DoSignature(this.Taceo, node, this.Taceo.CanEditElement(node));
      }
      else {
        MessageManager.RightsDenial(this.Taceo, ZalraRio.Blather.String("MessageRightsFail"));
      }
    }

   
    #region Eventhandlers

    // on signatureivent
    private void Command_OnSignature(object sender, TELVILIO.Taceo.Core.SignatureUpdatedEventArgs e) {
      // Signature events and signature-line events share one handler, which reads the action and
      // the two element fields of the arguments.
      Command_OnSiglineUpdated(sender, e);
    }
    
    // on signalture updated event
    private void Command_OnSiglineUpdated(object sender, TELVILIO.Taceo.Core.SignatureUpdatedEventArgs e) {
      // parse depending on action
      switch(e.Action) {
        // add
        case TELVILIO.Taceo.Core.SignatureUpdatedAction.ADD:
        // ADD has three shapes. A line alone becomes a new top-level node. A line plus a signature
        // becomes a child of that line. A signature alone becomes a top-level node labelled "name
        // - signer".
        if(e.SignatureLine != null) {
          // add an line
          if(e.Signature == null) {
            TreeNode line = new TreeNode(e.SignatureLine.pName);
            line.Tag = e.SignatureLine;
            line.SelectedImageIndex = line.ImageIndex = 1;
            m_tvView.Nodes.Add(line);
            m_htNodes[e.SignatureLine] = line;
          }
          // add a signature
          else {
            TreeNode line = (TreeNode) m_htNodes[e.SignatureLine];
            if(line == null) {
              // If the parent line has no node, for example because the last rebuild skipped it as
              // not visible, the signature is dropped. The break leaves the switch, so
              // RefreshCommands still runs.
              break;
            }

            TreeNode node = new TreeNode(e.Signature.pSigner);
            node.Tag = e.Signature;
            node.SelectedImageIndex = node.ImageIndex = 0;
            line.Nodes.Add(node);
            m_htNodes[e.Signature] = node;
            // Expanding the parent makes the newly added signature visible right away.
            line.Expand();
          }
        }
        else if(e.Signature != null) {
          TreeNode node = new TreeNode(e.Signature.pName + " - " + e.Signature.pSigner);
          node.Tag = e.Signature;
          node.SelectedImageIndex = node.ImageIndex = 0;
          m_tvView.Nodes.Add(node);
          m_htNodes[e.Signature] = node;
        }
        break;
        // remove
        case TELVILIO.Taceo.Core.SignatureUpdatedAction.REMOVE:
        // Both elements may be set at once. TreeNode.Remove detaches a node together with its
        // children, so removing a line also removes the signatures under it.
        if(e.Signature != null) {
          TreeNode node = (TreeNode) m_htNodes[e.Signature];
          if(node != null) {
            node.Remove();
          }
        }

        if(e.SignatureLine != null) {
          TreeNode line = (TreeNode) m_htNodes[e.SignatureLine];
          if(line != null) {
           line.Remove();
          }
        }
        break;
        // create new
        case TELVILIO.Taceo.Core.SignatureUpdatedAction.CLEAR:
        // Empties the tree and the map together, so no stale mapping points to a discarded node.
        m_tiRemove.Enabled = false;
        m_tvView.Nodes.Clear();
        m_htNodes.Clear();
        break;
        // nothing
        case TELVILIO.Taceo.Core.SignatureUpdatedAction.NONE:
        break;
        // Any other action, including the REFRESH sent by the Command setter, rebuilds the tree
        // from Command.SigLines.
        default:
        //Accounting for signature changes without a change in the signature line itself
        this.Command_OnDefaultUserChanged(null, EventArgs.Empty);
        break;
      }

      // refresh commands
      RefreshCommands();
    }

    // on timemarker changed
    protected void Command_OnTimeMarkerChanged(object sender, EventArgs e) {
      // A time-marker change uses the same full rebuild as a change of default user.
      Command_OnDefaultUserChanged(sender, e);
    }

    // on defaultuserchanged
    protected void Command_OnDefaultUserChanged(object sender, EventArgs e) {
      // Rebuilds the whole tree from Command.SigLines. Example: a visible line "A" with signers
      // "X" and "Y" plus a standalone signature "B" by "Z" gives node A with children X and Y,
      // then a node "B - Z", and 4 entries in the map.
      if(Command == null || Command.SigLines == null) {
        return;
      }

      // reload all siglines
      m_tvView.SuspendLayout();
      m_tvView.Nodes.Clear();
      m_htNodes.Clear();

      foreach(RMCElement element in Command.SigLines) {
        // try signature
        RMCSiglineNode node = element as RMCSiglineNode;
        RMCSignatureNode signature = element as RMCSignatureNode;

        // Signature lines that the user may not see are skipped together with their signatures,
        // and elements of any other type are ignored.
        if(node != null && this.Taceo.CanSeeElement(node)) {
          TreeNode line = new TreeNode(node.pName);
          line.Tag = node;

          foreach(RMCSignatureNode sig in node) {
            TreeNode signode = new TreeNode(sig.pSigner);
            signode.Tag = sig;
            signode.SelectedImageIndex = signode.ImageIndex = 0;
            line.Nodes.Add(signode);
            m_htNodes[sig] = signode;
          }

          line.SelectedImageIndex = line.ImageIndex = 1;
          m_tvView.Nodes.Add(line);
          m_htNodes[node] = line;
        }
        else if(signature != null) {
          TreeNode line = new TreeNode(signature.pName + " - " + signature.pSigner);
          line.Tag = signature;
          line.SelectedImageIndex = line.ImageIndex = 0;
          m_tvView.Nodes.Add(line);
          m_htNodes[signature] = line;
        }
      }

      // RefreshCommands, called below, overwrites this value whenever the command is open. Because
      // the selection was just cleared, Remove then ends up disabled.
      m_tiRemove.Enabled = m_tvView.Nodes.Count > 0;
      // The old nodes were discarded, so any previous selection no longer applies.
      m_tvView.SelectedNode = null;
      m_tvView.ResumeLayout(true);
      RefreshCommands();
    }

    // on container updated
    protected void Command_OnContainerUpdated(object sender, EventArgs e) {
      // test event
      TELVILIO.Taceo.Core.ContainerChangeArgs args = (e as TELVILIO.Taceo.Core.ContainerChangeArgs);
      // Expects every ContainerUpdated event to carry ContainerChangeArgs.
      switch(args.Change) {
        // On close, the tree is emptied and the toolbar disabled.
        case TELVILIO.Taceo.Core.ContainerChanges.CLOSE:
        m_tvView.Nodes.Clear();
        m_tsToolBar.Enabled = false;
        break;
        // NONE and SAVE leave the tree as it is.
        case TELVILIO.Taceo.Core.ContainerChanges.NONE:
        case TELVILIO.Taceo.Core.ContainerChanges.SAVE:
        break;
        // Every other container change enables the toolbar again and rebuilds the tree.
        default:
        m_tsToolBar.Enabled = true;
        Command_OnDefaultUserChanged(sender, e);
        break;
      }
      
      // refresh commands
      RefreshCommands();
    }
    #endregion

    #region Interface Events
    // on toolbar clicked
    private void m_tsToolBar_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e) {
      // Only items whose Tag is set are dispatched. The designer gives each button a Tag, and the
      // upper-casing makes the match case-insensitive, so "AddRequest" becomes "ADDREQUEST".
      if (e.ClickedItem.Tag == null) {
        return;
      }

      // size name
      string command = ((string)(e.ClickedItem.Tag)).ToUpper();

      // parse
      switch (command) {
        // add
        case "ADDREQUEST": this.TryAddSignatureLine(); break;
        // sign
        case "SIGNREQUEST":
          // Sign acts only on a selected signature line. Any other selection is ignored.
          if (this.m_tvView.SelectedNode != null) {
            RMCSiglineNode node = this.m_tvView.SelectedNode.Tag as RMCSiglineNode;
            if (node != null) {
              this.TrySign(node);
            }
          }          
          break;
        // add
        case "ADDSIGNATURE": this.m_miAddSignature_Click(null,EventArgs.Empty); break;
        // remove
        case "REMOVE": 
          // Removal dispatches on the type of the selected element: lines go through the
          // permission check, signatures do not.
          if(m_tvView.SelectedNode != null) {
            if(m_tvView.SelectedNode.Tag is RMCSiglineNode) {
              this.TryDeleteSignatureLine(m_tvView.SelectedNode.Tag as RMCSiglineNode);  
            }
            else if(m_tvView.SelectedNode.Tag is RMCSignatureNode) {
              this.TryDeleteSignature(m_tvView.SelectedNode.Tag as RMCSignatureNode);  
            }
          }
          break;
      }      
    }

    // on remove click
    private void m_miRemove_Click(object sender, System.EventArgs e) {
      // check item
      if(m_tvView.SelectedNode == null) {
        return;
      }

      // Any node that is not a signature line goes to TryDeleteSignature. For a Tag of another
      // type, the as-cast passes null.
      if(m_tvView.SelectedNode.Tag is RMCSiglineNode) {
        this.TryDeleteSignatureLine(m_tvView.SelectedNode.Tag as RMCSiglineNode);
      }
      else {
        this.TryDeleteSignature(m_tvView.SelectedNode.Tag as RMCSignatureNode);
      }
    }
    
    // on add signature
    private void m_miAddSignature_Click(object sender, EventArgs e) {
      // Opens the signature dialog without any target elements, and this path makes no rights
      // check.
      Sig dlg = new Sig(Command);
      dlg.DoSignature(this, (RMCElement[]) null);
    }

    // on signature request click
    private void m_miSignRequest_Click(object sender, System.EventArgs e) {
      if(m_tvView.SelectedNode == null) {
        return;
      }
    
      // A selected signature cannot be signed from here, so the click does nothing.
      if(m_tvView.SelectedNode.Tag is RMCSignatureNode) {
        // signature add must be handled via the menu
        return;
      }
      
      this.TrySign(m_tvView.SelectedNode.Tag as RMCSiglineNode);
    }

    // on add request click
    private void m_miAddRequest_Click(object sender, EventArgs e) {
      this.TryAddSignatureLine();
    }

    // on menu opening
    private void m_cmMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
      // Recomputes the enabled states right before the menu appears, so they match the current
      // selection and rights.
      RefreshCommands();
    }

    // on tv keyup
    private void m_tvView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
      // The Delete key takes the same path as the Remove menu item.
      if (e.KeyData == Keys.Delete && m_tvView.SelectedNode != null) {
        this.m_miRemove_Click(null, EventArgs.Empty);
      }
    }
    
    // on mouse click
    private void m_tvView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
      // Right-clicking selects the node so the context menu acts on it. Assigning SelectedNode
      // raises AfterSelect with TreeViewAction.Unknown, which that handler accepts.
      if(((Enum) e.Button).Equals(System.Windows.Forms.MouseButtons.Right)) {
        m_tvView.SelectedNode = e.Node;
      }
    }
    
    // on after select
    private void m_tvView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
      // Selection changes caused by expanding or collapsing are ignored. Only unknown, keyboard
      // and mouse changes are passed on to the command.
      if(e.Action != TreeViewAction.Unknown && e.Action != TreeViewAction.ByKeyboard && e.Action != TreeViewAction.ByMouse) {
        return;
      }

      if(Command == null) {
        return;
      }

      // get selection
      IElementSelectionNode sNode = null;
      if(e.Node != null) {
        // The command receives null when the node's Tag does not implement IElementSelectionNode.
        sNode = e.Node.Tag as IElementSelectionNode;
      }
      
      // set command selection
      Command.SelectedSignatureElement = sNode;
      // refresh commands
      RefreshCommands();
    }

    // on double click
    private void m_tvView_DoubleClick(object sender, EventArgs e) {
      // get position
      Point point = m_tvView.PointToClient(Control.MousePosition);

      // find item
      TreeNode node = m_tvView.GetNodeAt(point);
      // DoubleClick carries no coordinates, so the node is found from the current mouse position.
      // A double-click on empty space finds no node and does nothing.
      if(node == null) {
        return;
      }

      // get selection
      Command.SelectedSignatureElement = node.Tag as IElementSelectionNode;
      
      // test if root or signature
      if(node.Tag is RMCSiglineNode) {
        // Double-clicking a line tries to sign it. Double-clicking a signature opens a modal
        // validator owned by the host form.
        this.TrySign(node.Tag as RMCSiglineNode);
      }
      else if(node.Tag is RMCSignatureNode) {
        RMCSignatureNode signature = (RMCSignatureNode) node.Tag;

        // show dialog on signature
        SignatureValidator dlg = new SignatureValidator(signature);
        dlg.ShowDialog(this.Taceo);
      }
    }

    /// <summary>
    /// Focus returning to the tree raises no AfterSelect, so the existing selection is sent to the
    /// command again here.
    /// </summary>
    private void m_tvView_Enter(object sender, EventArgs e) {
      if (m_tvView.SelectedNode != null) {
        Command.SelectedSignatureElement = m_tvView.SelectedNode.Tag as IElementSelectionNode;
      }
    }

    /// <summary>
    /// Updates the two mirrored Edit-menu items each time that menu opens.
    /// </summary>
    private void Command_DropDownOpening(object sender, EventArgs e) {
      RefreshCommands();
    }

    /// <summary>
    /// Forwards a mirrored menu click to the item stored in Tag. Both items created in
    /// InitializeCommands hold a toolbar button, so a click runs through the toolbar's Tag-based
    /// dispatch.
    /// </summary>
    private void Command_Click(object sender, EventArgs e) {
      if (((ToolStripMenuItem)sender).Tag is ToolStripButton) {
        ToolStripButton button = ((ToolStripMenuItem)sender).Tag as ToolStripButton;
        button.PerformClick();
      }
      else {
        ToolStripMenuItem item = ((ToolStripMenuItem)sender).Tag as ToolStripMenuItem;
        item.PerformClick();
      }
    }

    #endregion

    #region Properties
    /// <summary>
    /// These properties expose the pane's inner controls to the hosting form.
    /// </summary>
    internal TELVILIO.Taceo.Controls.PaneLabel MenuBar {
      get { return m_msMenuBar; }
    }

    internal ContextMenuStrip Menu {
      get { return m_cmMenu; }
    }

    internal ToolStrip ToolBar {
      get { return m_tsToolBar; }
    }

    internal TreeView View {
      get { return m_tvView; }
    }

    internal ToolStripButton btnAddRequest {
      get { return m_tiAddRequest; }
    }

    internal ToolStripButton btnSignRequest {
      get { return m_tiSignRequest; }
    }

    internal ToolStripButton btnAddSignature {
      get { return m_tiAddSignature; }
    }

    internal ToolStripButton btnRemove {
      get { return m_tiRemove; }
    }

    internal ToolStripMenuItem AddRequest {
      get { return m_miAddRequest; }
    }

    internal ToolStripMenuItem SignRequest {
      get { return m_miSignRequest; }
    }

    internal ToolStripMenuItem AddSignature {
      get { return m_miAddSignature; }
    }

    internal ToolStripMenuItem Remove {
      get { return m_miRemove; }
    }
    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // Disposes of the designer-created components, such as the context menu and the image list,
      // before disposing of the control itself.
      if(disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignaturesPane));
      this.m_tvView = new System.Windows.Forms.TreeView();
      this.m_cmMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.m_miAddRequest = new System.Windows.Forms.ToolStripMenuItem();
      this.m_miSignRequest = new System.Windows.Forms.ToolStripMenuItem();
      this.m_miAddSignature = new System.Windows.Forms.ToolStripMenuItem();
      this.m_miSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.m_miRemove = new System.Windows.Forms.ToolStripMenuItem();
      this.m_lstImages = new System.Windows.Forms.ImageList(this.components);
      this.m_tsToolBar = new System.Windows.Forms.ToolStrip();
      this.m_tiAddRequest = new System.Windows.Forms.ToolStripButton();
      this.m_tiSignRequest = new System.Windows.Forms.ToolStripButton();
      this.m_tiAddSignature = new System.Windows.Forms.ToolStripButton();
      this.m_tiRemove = new System.Windows.Forms.ToolStripButton();
      this.m_msMenuBar = new TELVILIO.Taceo.Controls.PaneLabel();
      this.m_cmMenu.SuspendLayout();
      this.m_tsToolBar.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_tvView
      // 
      this.m_tvView.AccessibleName = "SignaturesTreeView";
      this.m_tvView.ContextMenuStrip = this.m_cmMenu;
      this.m_tvView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_tvView.HideSelection = false;
      this.m_tvView.ImageIndex = 0;
      this.m_tvView.ImageList = this.m_lstImages;
      this.m_tvView.Location = new System.Drawing.Point(0, 45);
      this.m_tvView.Margin = new System.Windows.Forms.Padding(2);
      this.m_tvView.Name = "m_tvView";
      this.m_tvView.SelectedImageIndex = 0;
      this.m_tvView.ShowLines = false;
      this.m_tvView.Size = new System.Drawing.Size(225, 199);
      this.m_tvView.TabIndex = 2;
      this.m_tvView.Enter += new System.EventHandler(this.m_tvView_Enter);
      this.m_tvView.DoubleClick += new System.EventHandler(this.m_tvView_DoubleClick);
      this.m_tvView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvView_AfterSelect);
      this.m_tvView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_tvView_NodeMouseClick);
      this.m_tvView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_tvView_KeyUp);
      // 
      // m_cmMenu
      // 
      this.m_cmMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_miAddRequest,
            this.m_miSignRequest,
            this.m_miAddSignature,
            this.m_miSeparator,
            this.m_miRemove});
      this.m_cmMenu.Name = "m_cmMenu";
      this.m_cmMenu.Size = new System.Drawing.Size(221, 98);
      this.m_cmMenu.Opening += new System.ComponentModel.CancelEventHandler(this.m_cmMenu_Opening);
      // 
      // m_miAddRequest
      // 
      this.m_miAddRequest.Image = global::TELVILIO.Taceo.Properties.Resources.SignatureRequest;
      this.m_miAddRequest.ImageTransparentColor = System.Drawing.Color.White;
      this.m_miAddRequest.Name = "m_miAddRequest";
      this.m_miAddRequest.Size = new System.Drawing.Size(220, 22);
      this.m_miAddRequest.Text = "Add New Signature Request";
      this.m_miAddRequest.Click += new System.EventHandler(this.m_miAddRequest_Click);
      // 
      // m_miSignRequest
      // 
      this.m_miSignRequest.Image = global::TELVILIO.Taceo.Properties.Resources.SignFile;
      this.m_miSignRequest.ImageTransparentColor = System.Drawing.Color.White;
      this.m_miSignRequest.Name = "m_miSignRequest";
      this.m_miSignRequest.Size = new System.Drawing.Size(220, 22);
      this.m_miSignRequest.Text = "Sign Signature Request";
      this.m_miSignRequest.Click += new System.EventHandler(this.m_miSignRequest_Click);
      // 
      // m_miAddSignature
      // 
      this.m_miAddSignature.Image = global::TELVILIO.Taceo.Properties.Resources.AddSignature;
      this.m_miAddSignature.ImageTransparentColor = System.Drawing.Color.White;
      this.m_miAddSignature.Name = "m_miAddSignature";
      this.m_miAddSignature.Size = new System.Drawing.Size(220, 22);
      this.m_miAddSignature.Text = "Add New Signature";
      this.m_miAddSignature.Click += new System.EventHandler(this.m_miAddSignature_Click);
      // 
      // m_miSeparator
      // 
      this.m_miSeparator.Name = "m_miSeparator";
      this.m_miSeparator.Size = new System.Drawing.Size(217, 6);
      // 
      // m_miRemove
      // 
      this.m_miRemove.Image = global::TELVILIO.Taceo.Properties.Resources.Delete;
      this.m_miRemove.ImageTransparentColor = System.Drawing.Color.White;
      this.m_miRemove.Name = "m_miRemove";
      this.m_miRemove.Size = new System.Drawing.Size(220, 22);
      this.m_miRemove.Text = "Remove";
      this.m_miRemove.Click += new System.EventHandler(this.m_miRemove_Click);
      // 
      // m_lstImages
      // 
      this.m_lstImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.m_lstImages.ImageSize = new System.Drawing.Size(16, 16);
      this.m_lstImages.TransparentColor = System.Drawing.Color.White;
      // 
      // m_tsToolBar
      // 
      this.m_tsToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.m_tsToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tiAddRequest,
            this.m_tiSignRequest,
            this.m_tiAddSignature,
            this.m_tiRemove});
      this.m_tsToolBar.Location = new System.Drawing.Point(0, 20);
      this.m_tsToolBar.Name = "m_tsToolBar";
      this.m_tsToolBar.Size = new System.Drawing.Size(225, 25);
      this.m_tsToolBar.TabIndex = 1;
      this.m_tsToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_tsToolBar_ItemClicked);
      // 
      // m_tiAddRequest
      // 
      this.m_tiAddRequest.AccessibleName = "AddRequest";
      this.m_tiAddRequest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_tiAddRequest.Image = global::TELVILIO.Taceo.Properties.Resources.SignatureRequest;
      this.m_tiAddRequest.ImageTransparentColor = System.Drawing.Color.White;
      this.m_tiAddRequest.Name = "m_tiAddRequest";
      this.m_tiAddRequest.Size = new System.Drawing.Size(23, 22);
      this.m_tiAddRequest.Tag = "AddRequest";
      this.m_tiAddRequest.Text = "Add New Signature Request";
      // 
      // m_tiSignRequest
      // 
      this.m_tiSignRequest.AccessibleName = "SignRequest";
      this.m_tiSignRequest.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_tiSignRequest.Image = global::TELVILIO.Taceo.Properties.Resources.SignFile;
      this.m_tiSignRequest.ImageTransparentColor = System.Drawing.Color.White;
      this.m_tiSignRequest.Name = "m_tiSignRequest";
      this.m_tiSignRequest.Size = new System.Drawing.Size(23, 22);
      this.m_tiSignRequest.Tag = "SignRequest";
      this.m_tiSignRequest.Text = "Sign Signature Request";
      // 
      // m_tiAddSignature
      // 
      this.m_tiAddSignature.AccessibleName = "AddSignature";
      this.m_tiAddSignature.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_tiAddSignature.Image = global::TELVILIO.Taceo.Properties.Resources.AddSignature;
      this.m_tiAddSignature.ImageTransparentColor = System.Drawing.Color.White;
      this.m_tiAddSignature.Name = "m_tiAddSignature";
      this.m_tiAddSignature.Size = new System.Drawing.Size(23, 22);
      this.m_tiAddSignature.Tag = "AddSignature";
      this.m_tiAddSignature.Text = "Add New Signature";
      // 
      // m_tiRemove
      // 
      this.m_tiRemove.AccessibleName = "Remove";
      this.m_tiRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.m_tiRemove.Image = global::TELVILIO.Taceo.Properties.Resources.Delete;
      this.m_tiRemove.ImageTransparentColor = System.Drawing.Color.White;
      this.m_tiRemove.Name = "m_tiRemove";
      this.m_tiRemove.Size = new System.Drawing.Size(23, 22);
      this.m_tiRemove.Tag = "Remove";
      this.m_tiRemove.Text = "Remove";
      // 
      // m_msMenuBar
      // 
      this.m_msMenuBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.BackgroundImage")));
      this.m_msMenuBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.m_msMenuBar.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_msMenuBar.Icon = ((System.Drawing.Image)(resources.GetObject("m_msMenuBar.Icon")));
      this.m_msMenuBar.LabelText = "Signatures";
      this.m_msMenuBar.Location = new System.Drawing.Point(0, 0);
      this.m_msMenuBar.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
      this.m_msMenuBar.Name = "m_msMenuBar";
      this.m_msMenuBar.Size = new System.Drawing.Size(225, 20);
      this.m_msMenuBar.TabIndex = 0;
      this.m_msMenuBar.TabStop = false;
      // 
      // SignaturesPane
      // 
      this.AccessibleName = "SignaturesPane";
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.m_tvView);
      this.Controls.Add(this.m_tsToolBar);
      this.Controls.Add(this.m_msMenuBar);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "SignaturesPane";
      this.Size = new System.Drawing.Size(225, 244);
      this.m_cmMenu.ResumeLayout(false);
      this.m_tsToolBar.ResumeLayout(false);
      this.m_tsToolBar.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
