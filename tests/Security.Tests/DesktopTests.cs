using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TELVILIO;
using TELVILIO.Licensing;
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
			AliasValidator.EndValidation();	// started by the alias check of New, Open or Main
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
		/// Runs the desktop program's Main, without arguments, with the update check at the rate given;
		/// the window, if it opens, opens in the editor, which a test closes without a question.
		/// </summary>
		protected static void RunMain(AutoUpdater.UpdateRate rate)
		{
			TaceoPrefs.pSingle.UpdateRate = rate;
			TaceoPrefs.pSingle.WizardMode = TaceoPrefs.pSingle.ViewerMode = false;
			Type.GetType("TaceoProgram.Program, Taceo").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
			// what Main subscribed and the log it wrote are the run's, not the next test's
			SetStaticField(typeof(AutoUpdater), "UpdateFound", null);
			SetStaticField(typeof(AutoUpdater), "InstallDownloaded", null);
			foreach (FileInfo log in new DirectoryInfo(DebugLog.pLogFilePath).GetFiles("taceo*(" + Process.GetCurrentProcess().Id + ")" + DebugLog.pLogFileExt))
				log.Delete();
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
		public void StartWithoutAnAliasAsksToRegisterOneAndCancelledEndsWithoutTheWindow()
		{
			UseAliases();
			bool[] asked = Answer<CreateAliasForm>(DialogResult.Cancel);
			bool[] opened = Answer<Taceo>(delegate(Taceo taceo) { taceo.Close(); });

			RunMain(AutoUpdater.UpdateRate.Never);

			Assert.True(asked[0]);
			Assert.False(opened[0]);
		}

		[Fact]
		public void StartWithAnAliasTheServerDoesNotActivateOffersOneAndQuitEndsWithoutTheWindow()
		{
			UseAliases();
			Api.pUnactivatedAliases.Add(new UserEmailAlias(1, "bob@example.com", HWFingerprint.pSingle.pStr));
			bool[] offered = Answer<YesNoConfirmation>(DialogResult.No);
			bool[] opened = Answer<Taceo>(delegate(Taceo taceo) { taceo.Close(); });

			using (new StandIn(mDir))	// the licensing service refuses the activation
				RunMain(AutoUpdater.UpdateRate.Never);

			Assert.True(offered[0]);
			Assert.False(opened[0]);
		}

		[Fact]
		public void StartWithAValidAliasOpensTheWindowWhileTheAliasesAreValidated()
		{
			File.WriteAllText(AutoUpdater.TempBootstrapperLocation, "left by an update");
			System.Threading.Thread validation = null;
			bool validating = false;
			bool[] opened = Answer<Taceo>(delegate(Taceo taceo)
			{
				validation = (System.Threading.Thread)typeof(AliasValidator).GetField("t", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
				validating = validation != null && validation.IsAlive;
				taceo.Close();
			});

			RunMain(AutoUpdater.UpdateRate.Never);

			Assert.True(opened[0]);
			Assert.True(validating);
			Assert.True(validation.Join(5000));	// ended at exit
			Assert.False(File.Exists(AutoUpdater.TempBootstrapperLocation));
		}

		[Fact]
		public void StartWithTheLicensingServerOutOfReachAsksForTheLicencePasswordAndCancelledClosesTheWindow()
		{
			// read by the start from their files: a licence with a password (Mono's machine-wide folder
			// is /usr/share), the author's alias verified and Bob's left unvalidated
			SerialMgr.SerialToFile(HWLicense.GetLicenseFileName(), new ServerSignedLicence("secret"));
			MakeVerifiedAlias("author@example.com");
			bool[] asked = { false };
			bool lingered = false;
			Timer late = new Timer();	// closes a window the validation leaves open
			late.Interval = 10000;
			// The validation thread waits on the licence client until the window is up: under Mono a
			// dialog that a second thread shows while the main window maps deadlocks the X11 driver.
			System.Threading.Monitor.Enter(LicenseClientAPI.pSingle);
			bool[] opened = Answer<Taceo>(delegate(Taceo taceo)
			{
				System.Threading.Monitor.Exit(LicenseClientAPI.pSingle);
				// answered on the validation thread that shows it
				asked = Answer<AliasPasswordForm>(delegate(AliasPasswordForm form) { form.BeginInvoke((MethodInvoker)delegate { form.DialogResult = DialogResult.Cancel; }); });
				late.Tick += delegate { late.Stop(); lingered = true; taceo.Close(); };
				late.Start();
			});
			try
			{
				using (new StandIn(mDir))	// the licensing service refuses the test call, as one out of reach
					RunMain(AutoUpdater.UpdateRate.Never);
			}
			finally
			{
				if (System.Threading.Monitor.IsEntered(LicenseClientAPI.pSingle))
					System.Threading.Monitor.Exit(LicenseClientAPI.pSingle);
				late.Dispose();
				HWLicense.Delete();
			}

			Assert.True(opened[0] && asked[0]);
			Assert.False(lingered);
		}

		[Fact]
		public void StartWithANewerUpdateOnTheServerDownloadsItsInstallerAndHandsItToTheBootstrapper()
		{
			string installer = WriteFile("setup.msi", new string('x', 200000));
			string log = Path.Combine(mDir, "tools.log");
			Environment.SetEnvironmentVariable("WINDOWS_TOOLS_LOG", log);
			Answer<Taceo>(delegate(Taceo taceo)
			{
				for (int i = 0; i < 200 && !File.Exists(log); i++)
					System.Threading.Thread.Sleep(100);
				taceo.Close();
			});

			// The program's folder (Application.StartupPath) is the test host's here: the bootstrapper
			// is the one the build put beside Taceo.exe.
			FieldInfo bootstrapper = typeof(AutoUpdater).GetField("BootstrapLocation");
			object shipped = bootstrapper.GetValue(null);
			bootstrapper.SetValue(null, Path.Combine(Path.GetDirectoryName(System.Type.GetType("TaceoProgram.Program, Taceo").Assembly.Location), "TaceoHelper.exe"));
			try
			{
				using (StandIn servers = new StandIn(mDir))
				{
					WriteFile("manifest.xml", "<Update V=\"1\"><Version>99.0.0.0</Version><Url>" + servers.Server.pBaseUrl + "Update/setup.msi" +
						"</Url><Message>m</Message><JobTitle>Update</JobTitle><JobDescription>d</JobDescription></Update>");
					RunMain(AutoUpdater.UpdateRate.Now);
				}
			}
			finally
			{
				bootstrapper.SetValue(null, shipped);
				Environment.SetEnvironmentVariable("WINDOWS_TOOLS_LOG", null);
			}

			Assert.Equal(File.ReadAllBytes(installer), File.ReadAllBytes(AutoUpdater.LocalInstallerLocation));
			Assert.Equal("TaceoHelper.exe " + Process.GetCurrentProcess().Id + " " + AutoUpdater.LocalInstallerLocation + " " + Application.StartupPath + "\n", File.ReadAllText(log));
			File.Delete(AutoUpdater.LocalInstallerLocation);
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
