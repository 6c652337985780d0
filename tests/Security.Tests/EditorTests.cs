using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TELVILIO;
using TELVILIO.Taceo;
using TELVILIO.Taceo.Components.Dialogs;
using TELVILIO.Taceo.Components.Dialogs.Controls;
using TELVILIO.Taceo.Components.Editor.Components;
using TELVILIO.Taceo.Components.Editor.Controls;
using TELVILIO.Taceo.Dialogs;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The editor's timeline and signatures panes and the Options dialog, as the main window
	/// joins them.
	/// </summary>
	[Collection("Licence client")]
	public class EditorTests : DesktopState
	{
		[Fact]
		public void TimelinePaneAddsAMarkerThatStartsASecondPeriod()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			RMCRightsGroupNode readers = SelectNewReadersGroup(taceo);
			LODTimelinePanel timeline = taceo.Editor.SettingsPane.TimelinePane;
			Assert.Same(readers, timeline.pEditorCmd.RightsGroup);
			Assert.Single(readers.pTimeMarkers);

			// a left click in the span band, right of the origin, while adding a marker
			timeline.pState = LODTimelinePanel.eState.ADD_TIME;
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(timeline, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 50, 10, 0) });

			Assert.Equal(2, readers.pTimeMarkers.Count);
			Assert.True(taceo.Command.IsDirty);
		}

		/// <summary>Clicks a button of the signature dialog's Sign As / Save and Close tool bar.</summary>
		static void Click(Sig sig, int button)
		{
			ToolBar bar = (ToolBar)sig.Controls.Find("toolBar", true)[0];
			typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.Buttons[button]) });
		}

		/// <summary>The status and the first signed item's state that SignatureValidator shows.</summary>
		static string[] Validate(RMCSignatureNode signature)
		{
			using (SignatureValidator validator = new SignatureValidator(signature))
			{
				ListView items = (ListView)validator.Controls.Find("m_lvElements", false)[0];
				return new string[] { validator.Controls.Find("m_lblStatus", false)[0].Text, items.Items[0].SubItems[1].Text };
			}
		}

		[Fact]
		public void SignaturesPaneRequestSignedByTheAuthorVerifiesUntilTheFileChanges()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			// a type no document viewer shows: the viewer keeps the stream of a shown file open
			RMCElement file = New(taceo, "a.dat").pFileAPI.GetFile("a.dat");
			SignaturesPane signatures = taceo.Editor.SignaturesPane;

			bool[] asked = Answer<Sig>(delegate(Sig sig) { Click(sig, 1); });
			signatures.AddRequest.PerformClick();
			Assert.True(asked[0]);
			RMCSiglineNode line = (RMCSiglineNode)signatures.View.Nodes[0].Tag;
			Assert.True(line.pRMCElementSelection.Contains(file));
			Assert.True(taceo.Command.IsDirty);

			// Sign As signs with the author's alias, reloaded from its file and checked against the
			// (test) server's key
			signatures.View.SelectedNode = signatures.View.Nodes[0];
			asked = Answer<Sig>(delegate(Sig sig) { Click(sig, 0); });
			signatures.SignRequest.PerformClick();
			Assert.True(asked[0]);
			RMCSignatureNode signature = (RMCSignatureNode)signatures.View.Nodes[0].Nodes[0].Tag;

			Assert.Equal(new string[] { Blather.String("SignatureValidatorValid"), Blather.String("SignatureValidatorElementValid") }, Validate(signature));
			File.WriteAllText(Path.Combine(mDir, "a.dat"), "changed after signing");
			Assert.Equal(new string[] { Blather.String("SignatureValidatorInvalid"), Blather.String("SignatureValidatorElementChanged") }, Validate(signature));
		}

		[Fact]
		public void OptionsDialogSavesTheKeyServerChoice()
		{
			Taceo taceo = Start(TaceoDisplayMode.Editor);
			bool before = TaceoPrefs.pSingle.AllowServerKey;
			try
			{
				bool[] asked = Answer<OptionsDialog>(delegate(OptionsDialog options)
				{
					Control advanced = Array.Find(options.Controls.Find("AdvancedPreferencePanel", true), c => c is AdvancedPreferencePanel);
					CheckBox keyServer = (CheckBox)advanced.Controls.Find("chkKeyServer", false)[0];
					keyServer.Checked = !keyServer.Checked;
					((Button)options.AcceptButton).PerformClick();
				});
				taceo.TaceoMenuBar.Tools.DropDownItems["m_miTools_Options"].PerformClick();
				Assert.True(asked[0]);

				PrefMgr.ReloadPrefs();
				TaceoPrefs.Reset();
				Assert.Equal(!before, TaceoPrefs.pSingle.AllowServerKey);
			}
			finally
			{
				// other tests send with the default key-server choice
				TaceoPrefs.pSingle.AllowServerKey = before;
				PrefMgr.pSingle.SavePrefs();
			}
		}
	}
}
