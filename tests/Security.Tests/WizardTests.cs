/*
 * Drives the Basic-mode wizard through reflection on its private fields and click handlers, then
 * checks what it saves. The constructor creates a third alias, imports bob's and carol's
 * certificates and starts the main window in Wizard mode. Each test then moves through the pages
 * with Next, which resets the click gate before invoking the private handler. One test reads the
 * saved container back as bob. The others check the no-recipient confirmation, relaunching from
 * the editor, and the rights panel's date check.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TELVILIO;
using TELVILIO.Taceo;
using TELVILIO.Taceo.Components.Editor.Components;
using TELVILIO.Taceo.Components.Wizard;
using TELVILIO.Taceo.Components.Wizard.Components;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The Basic-mode wizard as the main window starts it (preferred mode Wizard): a new container
	/// for the author's alias with a "Recipients" group, walked Start -> Files -> Recipients ->
	/// Rights -> Finish with the wizard's own Next.
	/// </summary>
	[Collection("Licence client")]
	public class WizardTests : DesktopState
	{
		readonly UserEmailAlias mCarol;
		readonly Taceo mTaceo;
		readonly TaceoWizard mWizard;

		public WizardTests()
		{
			mCarol = MakeAlias("carol@example.com");
			CertBundle.ImportCert(mBob.pCertifiedUser);
			CertBundle.ImportCert(mCarol.pCertifiedUser);
			mTaceo = Start(TaceoDisplayMode.Wizard);
			mWizard = mTaceo.Wizard;
		}

		/// <summary>
		/// Reads the wizard's current page from its private m_eStep field, which the tests assert
		/// on after each click.
		/// </summary>
		TaceoWizard.WizardStep Step { get { return GetField<TaceoWizard.WizardStep>(mWizard, "m_eStep"); } }

		/// <summary>Clicks a wizard button, past the gate that drops a click within double-click time of the last.</summary>
		void Click(string button)
		{
			// Clearing the gate first lets back-to-back calls, such as the looped Next calls, each
			// take effect. The handler is found as the button field name plus "_Click" and is
			// called with a null sender.
			SetField(mWizard, "m_bIgnoreClick", false);
			typeof(TaceoWizard).GetMethod(button + "_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mWizard, new object[] { null, EventArgs.Empty });
		}

		void Next()
		{
			Click("m_btnNext");
		}

		[Fact]
		public void FinishGivesTheRecipientsTheChosenRightsUntilTheEndDateAndSaves()
		{
			Assert.Equal(TaceoDisplayMode.Wizard, mTaceo.DisplayMode);
			string ecc = Path.Combine(mDir, "wizard.ecc");
			// This is the path the test reads back once Finish has saved.
			mTaceo.Command.Container.pOriginalFileName = ecc;
			Assert.Equal(TaceoWizard.WizardStep.Start, Step);

			Next();
			Assert.Equal(TaceoWizard.WizardStep.Files, Step);
			GetField<FilesPanel>(mWizard, "m_FilesPanel").AddFiles(new string[] { WriteFile("a.txt", "a.txt"), WriteFile("b.txt", "b.txt") });
			Assert.NotNull(GetField<AddFilesPanel>(mWizard, "m_AddFilesPanel"));
			Assert.Equal(TaceoWizard.WizardStep.Files, Step);

			Next();
			Assert.Equal(TaceoWizard.WizardStep.Recipients, Step);
			MembersPane members = GetField<MembersPane>(GetField<RecipientsPanel>(mWizard, "m_RecipientsPanel"), "m_MembersPane");
			members.ECommand.RightsGroup.AddRecipient("bob@example.com", false);
			members.ECommand.RightsGroup.AddRecipient("carol@example.com", false);
			// The recipients are added on the rights group directly rather than through the pane's
			// controls, so the container is marked dirty here.
			mTaceo.Command.DirtyContainer();

			Next();
			Assert.Equal(TaceoWizard.WizardStep.Rights, Step);
			RightsPanel rights = GetField<RightsPanel>(mWizard, "m_RightsPanel");
			GetField<CheckBox>(rights, "m_cbPrintRights").Checked = true;
			GetField<CheckBox>(rights, "m_cbAccessEnds").Checked = true;
			DateTime end = DateTime.Today.AddDays(10);
			GetField<DateTimePicker>(rights, "m_dtEndDate").Value = end;
			Assert.True(rights.ValidateAccess());

			Next();
			Assert.Equal(TaceoWizard.WizardStep.Finish, Step);
			// Next on the Finish page completes the wizard, and the window is disposed afterwards.
			Next();

			Assert.True(mTaceo.IsDisposed);
			// The container is reopened under bob's aliases, so the checks below run as a
			// recipient.
			UseAliases(mBob);	// bob's machine
			RMContainer read = RMContainer.ReadFromFile(ecc);
			RMCRightsGroupNode recipients = read.pPartitions.pRights.FindRightsGroup("Recipients", true);
			Assert.True(recipients.ContainsRecipient("bob@example.com") && recipients.ContainsRecipient("carol@example.com"));
			RMCFileNode b = read.pFileAPI.GetFile("b.txt");
			Assert.NotNull(read.pFileAPI.GetFile("a.txt"));
			Assert.True(read.pAuthor.IsPermitted(b, RightsFieldID.VIEWABLE, true, false));
			Assert.True(read.pAuthor.IsPermitted(b, RightsFieldID.PRINT, true, false));
			Assert.False(read.pAuthor.IsPermitted(b, RightsFieldID.EXPORT, true, false));
			RightsTimeline.TimeMarker last = recipients.GetFinalTimeMarker();
			// The final marker's time is an offset from creation. If the container was created now
			// and end is today plus 10 days, then creation plus the offset must land exactly on
			// end.
			Assert.Equal(end, read.pTimeCreated.Add(last.pTime));
			Assert.Equal("No Rights", last.pName);
			// From that offset on, the group's filter over the files no longer grants
			// RMC_ACCESSIBLE.
			Assert.False(recipients.GetRightsFilter(read.pPartitions.pFiles, last.pTime).IsPermitted(RightsFieldID.RMC_ACCESSIBLE, true));
		}

		[Fact]
		public void FinishWithNoRecipientAsksAndGoesBackToRecipientsWithoutSaving()
		{
			string ecc = Path.Combine(mDir, "none.ecc");
			mTaceo.Command.Container.pOriginalFileName = ecc;
			// Four clicks go Start, Files, Recipients, Rights, Finish without adding any file or
			// recipient.
			for (int i = 0; i < 4; i++)
				Next();
			Assert.Equal(TaceoWizard.WizardStep.Finish, Step);

			// The confirmation is answered Yes, and asked[0] is checked below to show it appeared.
			bool[] asked = Answer<YesNoConfirmation>(DialogResult.Yes);
			Next();

			Assert.True(asked[0]);
			Assert.Equal(TaceoWizard.WizardStep.Recipients, Step);
			Assert.Equal(TaceoWizard.WizardState.Running, mWizard.State);
			Assert.False(mTaceo.IsDisposed);
			Assert.False(File.Exists(ecc));
		}

		[Fact]
		public void WizardLaunchedAgainFromAdvancedModeAddsFilesToTheOpenContainer()
		{
			Next();
			// One Next leaves the Start page before switching, and the menu item then reopens the
			// wizard over the same container.
			Click("m_btnSwitchMode");
			Assert.Equal(TaceoDisplayMode.Editor, mTaceo.DisplayMode);

			mTaceo.TaceoMenuBar.File.DropDownItems["m_miFile_LaunchWizard"].PerformClick();
			Assert.Equal(TaceoDisplayMode.Wizard, mTaceo.DisplayMode);
			Next();
			GetField<FilesPanel>(mWizard, "m_FilesPanel").AddFiles(new string[] { WriteFile("a.txt", "a.txt") });

			Assert.NotNull(mTaceo.Command.Container.pFileAPI.GetFile("a.txt"));
		}

		[Fact]
		public void RightsPanelRefusesAnEndBeforeTheBegin()
		{
			for (int i = 0; i < 3; i++)
				Next();
			RightsPanel rights = GetField<RightsPanel>(mWizard, "m_RightsPanel");
			GetField<CheckBox>(rights, "m_cbAccessBegins").Checked = true;
			GetField<CheckBox>(rights, "m_cbAccessEnds").Checked = true;
			DateTimePicker begin = GetField<DateTimePicker>(rights, "m_dtBeginDate");
			begin.Value = DateTime.Today.AddDays(1);
			Assert.True(rights.ValidateAccess());

			// past the pickers' own guard (end MinDate and pull-forward), as a begin set directly
			begin.ValueChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), rights, "m_dtBeginDate_ValueChanged");
			begin.Value = GetField<DateTimePicker>(rights, "m_dtEndDate").Value.AddDays(1);
			// asked through told[0] proves the error dialog was shown when validation fails.
			bool[] told = Answer<UserError>(DialogResult.OK);

			Assert.False(rights.ValidateAccess());
			Assert.True(told[0]);
		}
	}
}
