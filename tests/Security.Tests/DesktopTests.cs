using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using TELVILIO;
using TELVILIO.Taceo;
using TELVILIO.Taceo.Components.Dialogs;
using TELVILIO.Taceo.Components.Editor.Components;
using TELVILIO.Taceo.Components.Editor.Controls;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The desktop program's main window as Main creates it (after the same inits), shared by the
	/// desktop and viewer tests. Containers are made behind the licence check, with aliases the
	/// tests make.
	/// </summary>
	public abstract class DesktopState : LicenceClientState, IDisposable
	{
		protected readonly UserEmailAlias mAuthor, mBob;
		Taceo mTaceo;

		protected DesktopState()
		{
			TaceoInit.Init();
			TaceoCommandLibInit.Init();
			LicenseMachine();
			mAuthor = MakeAlias("author@example.com");
			mBob = MakeAlias("bob@example.com");
			UseAliases(mAuthor);
		}

		public void Dispose()
		{
			if (mTaceo != null && !mTaceo.IsDisposed)
			{
				mTaceo.Command.CleanContainer();
				mTaceo.Dispose();
			}
		}

		protected Taceo Start(TaceoDisplayMode mode)
		{
			TaceoPrefs.pSingle.WizardMode = mode == TaceoDisplayMode.Wizard;
			TaceoPrefs.pSingle.ViewerMode = mode == TaceoDisplayMode.Viewer;
			mTaceo = new Taceo();
			mTaceo.Show();
			Application.DoEvents();
			return mTaceo;
		}

		/// <summary>
		/// A container made on the author's machine outside the window, holding the named files.
		/// </summary>
		protected RMContainer NewContainer(params string[] files)
		{
			return Import(RMContainer.CreateNewContainer("author@example.com"), files);
		}

		/// <summary>
		/// File > New in the window (the author's alias is the machine's only one), then the named
		/// files put in the new container.
		/// </summary>
		protected RMContainer New(Taceo taceo, params string[] files)
		{
			taceo.TaceoMenuBar.File_New.PerformClick();
			return Import(taceo.Command.Container, files);
		}

		RMContainer Import(RMContainer container, string[] files)
		{
			foreach (string name in files)
				container.pFileAPI.Import(WriteFile(name, name), RMCFilesAPI.eFileFlags.ORIGINAL, null, null);
			return container;
		}

		/// <summary>
		/// A new container in the editor, with a "Readers" group selected in the groups pane.
		/// </summary>
		protected RMCRightsGroupNode SelectNewReadersGroup(Taceo taceo)
		{
			New(taceo);
			RMCRightsGroupNode readers = taceo.Command.AddRightsGroup(taceo.Command.RootRightsGroup, "Readers");
			taceo.Command.SelectRightsGroup(readers);
			return readers;
		}
	}

	/// <summary>
	/// The main window, and the editor panes as the window joins them over its command.
	/// </summary>
	[Collection("Licence client")]
	public class DesktopTests : DesktopState
	{
		[Fact]
		public void OpensInThePreferredModeWithMenuToolAndStatusBars()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);

			Assert.Equal(TaceoDisplayMode.Editor, taceo.DisplayMode);
			Assert.True(taceo.Editor.Visible);
			Assert.False(taceo.Viewer.Visible);
			Assert.True(taceo.TaceoMenuBar.Visible);
			Assert.True(taceo.TaceoMenuBar.File.Visible && taceo.TaceoMenuBar.Edit.Visible && taceo.TaceoMenuBar.Tools.Visible);
			Assert.True(taceo.TaceoToolBar.Visible);
			Assert.False(taceo.ViewerToolBar.Visible);
			Assert.True(taceo.ShowStatusBar);
		}

		[Fact]
		public void NewWithoutAnAliasAsksForOneAndCancelledOpensNothing()
		{
			UseAliases();
			Taceo taceo = Start(TaceoDisplayMode.Editor);

			bool[] asked = Answer<CreateAliasForm>(DialogResult.Cancel);
			taceo.TaceoMenuBar.File_New.PerformClick();

			Assert.True(asked[0]);
			Assert.True(taceo.Command.IsClosed);
		}

		[Fact]
		public void SwitchingEditorToViewerAndBackKeepsTheOpenContainer()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			RMContainer container = New(taceo);
			Assert.NotNull(container);

			taceo.TaceoMenuBar.SwitchMode.PerformClick();
			Assert.Equal(TaceoDisplayMode.Viewer, taceo.DisplayMode);
			Assert.True(taceo.Viewer.Visible && taceo.ViewerToolBar.Visible);
			taceo.TaceoMenuBar.SwitchMode.PerformClick();

			Assert.Equal(TaceoDisplayMode.Editor, taceo.DisplayMode);
			Assert.Same(container, taceo.Command.Container);
			Assert.Equal(1, taceo.Editor.GroupsPane.View.Nodes.Count);
		}

		[Fact]
		public void SavedContainerOpensWithItsDocumentsInTheViewer()
		{
			// made in the editor: the viewer has no New
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			RMContainer container = New(taceo, "a.txt", "b.txt");
			string ecc = Path.Combine(mDir, "saved.ecc");
			container.pOriginalFileName = ecc;
			taceo.Command.DirtyContainer();

			taceo.TaceoMenuBar.File_Save.PerformClick();
			Assert.False(taceo.Command.IsDirty);
			taceo.TaceoMenuBar.File_Close.PerformClick();
			Assert.True(taceo.Command.IsClosed);
			taceo.TaceoMenuBar.SwitchMode.PerformClick();
			Assert.Equal(0, taceo.Viewer.DocumentsPane.View.Items.Count);
			taceo.OpenEnvelope(ecc);

			Assert.NotSame(container, taceo.Command.Container);
			ListView documents = taceo.Viewer.DocumentsPane.View;
			Assert.Equal(2, documents.Items.Count);
			Assert.Equal("a.txt", documents.Items[0].Text);
			Assert.Equal("b.txt", documents.Items[1].Text);
		}

		[Fact]
		public void ExitWithUnsavedChangesAsksToSave()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			SelectNewReadersGroup(taceo);

			bool[] asked = Answer<YesNoCancel>(DialogResult.Cancel);
			taceo.TaceoMenuBar.File_Exit.PerformClick();
			Assert.True(asked[0]);
			Assert.False(taceo.IsDisposed);

			asked = Answer<YesNoCancel>(DialogResult.No);
			taceo.TaceoMenuBar.File_Exit.PerformClick();
			Assert.True(asked[0]);
			Assert.True(taceo.IsDisposed);
		}

		[Fact]
		public void GroupsPaneAddsRenamesAndRemovesARightsGroup()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			RMContainer container = New(taceo);
			GroupsPane groups = taceo.Editor.GroupsPane;
			groups.View.SelectedNode = groups.View.Nodes[0];

			bool[] asked = Answer<NewNameDialog>(DialogResult.OK);
			groups.AddRightsGroup.PerformClick();
			Assert.True(asked[0]);
			RMCRightsGroupNode added = container.pPartitions.pRights.FindRightsGroup("New Rights Group");
			Assert.NotNull(added);
			Assert.Same(added, taceo.Command.SelectedRightsGroup);

			TreeNode node = groups.View.SelectedNode;
			Assert.Same(added, node.Tag);
			typeof(TreeView).GetMethod("OnAfterLabelEdit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(groups.View, new object[] { new NodeLabelEditEventArgs(node, "Readers") });
			Assert.Equal("Readers", added.pName);

			asked = Answer<YesNoConfirmation>(DialogResult.Yes);
			groups.RemoveRightsGroup.PerformClick();
			Assert.True(asked[0]);
			Assert.Null(container.pPartitions.pRights.FindRightsGroup("Readers"));
			Assert.Same(container.pPartitions.pRights, taceo.Command.SelectedRightsGroup);
			Assert.True(taceo.Command.IsDirty);
		}

		/// <summary>
		/// Types into the members pane's edit box, opened for a new member, and presses Enter.
		/// (The panes' menu items are clicked: Mono's PerformClick does not raise a tool bar's
		/// ItemClicked.)
		/// </summary>
		static void Type(MembersPane members, string text)
		{
			members.EditText.Text = text;
			typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(members.EditText, new object[] { new KeyPressEventArgs('\r') });
		}

		[Fact]
		public void MembersPaneAddsRecipientsAndABlindCopyAndRefusesWhatIsNotAnAddress()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			RMCRightsGroupNode readers = SelectNewReadersGroup(taceo);
			MembersPane members = taceo.Editor.SettingsPane.MembersPane;
			Assert.Same(readers, members.ECommand.RightsGroup);

			members.NewMember.PerformClick();
			Type(members, "bob@example.com");
			Type(members, "dave@example.com");
			members.NewBCCMember.PerformClick();
			Type(members, "carol@example.com");
			members.NewMember.PerformClick();
			Type(members, "not an address");

			RMCRecipientNode[] recipients = readers.GetRecipients();
			Assert.Equal(3, recipients.Length);
			Assert.Equal(new string[] { "bob@example.com", "dave@example.com", "carol@example.com" }, Array.ConvertAll(recipients, r => r.pName));
			Assert.Equal(new bool[] { false, false, true }, Array.ConvertAll(recipients, r => r.pIsBCC));
			Assert.True(taceo.Command.IsDirty);
		}

		[Fact]
		public void PermissionsPaneSetAllForPrintChangesWhatTheAuthorIsPermitted()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			RMContainer container = New(taceo, "a.txt");
			RMCElement file = container.pFileAPI.GetFile("a.txt");
			RMCRightsGroupNode printers = container.pPartitions.pRights.AffirmRightsGroup("Printers");
			printers.AddRecipient("bob@example.com", false);
			taceo.Command.SelectRightsGroup(printers);
			UseAliases(mAuthor, mBob);
			RMCAuthor bob = new RMCAuthor(container, mBob.pCertifiedUser);
			bob.RebuildGroupMembership();
			Assert.False(bob.IsPermitted(file, RightsFieldID.PRINT, true, false));

			PermissionsPane permissions = taceo.Editor.SettingsPane.PermissionsPane;
			foreach (RightsTab tab in permissions.Panels.TabPages)
			{
				if (tab.Compositor.pRightsSchemaID == RightsSchemaID.FILE)
					permissions.Panels.SelectedTab = tab;
			}
			RightsTab files = (RightsTab)permissions.Panels.SelectedTab;
			DataTable table = (DataTable)files.FreezePane.DataSource;
			Assert.Equal("Set All", table.Rows[0][0]);
			table.Rows[0][LabelMoTron.GetLabel(RightsFieldID.PRINT)] = true;

			Assert.True(bob.IsPermitted(file, RightsFieldID.PRINT, true, false));
			Assert.True(taceo.Command.IsDirty);
		}
	}
}
