using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using TaceoAddin12;
using TELVILIO;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The Outlook add-in as Outlook drives it (the stand-in Outlook, Connect loaded as the host
	/// example loads it).
	/// </summary>
	[Collection("Licence client")]
	public class AddinTests : LicenceClientState, IDisposable
	{
		/// <summary>
		/// The ribbon XML attributes whose values name Connect methods. The connection test gathers
		/// every value of these attributes and compares them with Connect's callback-shaped
		/// methods, so a ribbon that uses a callback attribute missing from this list makes that
		/// method look unnamed and fails the test.
		/// </summary>
		static readonly string[] RibbonCallbackAttributes = { "onLoad", "loadImage", "getLabel", "getSupertip", "getDescription", "getVisible", "getEnabled", "getPressed", "onAction" };

		readonly Application mOutlook = new Application("Author", "author@example.com");
		readonly Connect mAddin = new Connect();
		/// <summary>
		/// The empty custom array that every connection call takes by ref, shared by the
		/// constructor and Dispose.
		/// </summary>
		Array mCustom = new object[0];
		/// <summary>
		/// Where a container's files are extracted; Dispose clears what the test added under it.
		/// </summary>
		readonly string mExtracted = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + Path.DirectorySeparatorChar + "DortalixMails";
		/// <summary>
		/// Subfolders of mExtracted taken just after connecting, or null when the folder did not
		/// yet exist. Dispose deletes only subfolders missing from this list, or the whole folder
		/// when it is null.
		/// </summary>
		readonly string[] mExtractedBefore;

		/// <summary>
		/// Connects in Outlook's startup order, OnConnection first and then OnStartupComplete, with
		/// the same arguments the host example passes.
		/// </summary>
		public AddinTests()
		{
			mAddin.OnConnection(mOutlook, ext_ConnectMode.ext_cm_Startup, new COMAddIn("TaceoAddin12.Connect"), ref mCustom);
			mAddin.OnStartupComplete(ref mCustom);
			mExtractedBefore = Directory.Exists(mExtracted) ? Directory.GetDirectories(mExtracted) : null;
		}

		/// <summary>
		/// Unloads the add-in before quitting Outlook, the host example's order. For example, with
		/// subfolders x and y before the test and x, y and z after it, only z is deleted.
		/// </summary>
		public void Dispose()
		{
			mAddin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref mCustom);
			mOutlook.Quit();
			// a container's files are extracted under the Internet cache, which Mono puts at the root
			if (Directory.Exists(mExtracted))
				foreach (string extracted in mExtractedBefore == null ? new[] { mExtracted } : Directory.GetDirectories(mExtracted).Except(mExtractedBefore))
					Directory.Delete(extracted, true);
		}

		/// <summary>
		/// Reaches the add-in's window table by reflection: the static Singleton property of
		/// TaceoAddin12.OutlookState, then its InspectorDictionary field. Tests index it with the
		/// active Inspector and invoke AddinMailItem's non-public ProcessSendSecure on the value,
		/// so that value must be an AddinMailItem or Invoke throws.
		/// </summary>
		static IDictionary Inspectors()
		{
			Type state = typeof(Connect).Assembly.GetType("TaceoAddin12.OutlookState");
			object single = state.GetProperty("Singleton").GetValue(null);
			return (IDictionary)state.GetField("InspectorDictionary").GetValue(single);
		}

		/// <summary>
		/// Creates the mail without opening it; a test calls Display so the mail becomes the window
		/// in front that Control binds to.
		/// </summary>
		MailItem Compose(string to, string subject, string body)
		{
			MailItem mail = (MailItem)mOutlook.CreateItem(OlItemType.olMailItem);
			mail.To = to;
			mail.Subject = subject;
			mail.Body = body;
			return mail;
		}

		/// <summary>
		/// The mail Send Secure makes of a body and two attachments for bob, with print denied and
		/// export allowed, as bob's Outlook receives it. It is made here behind the licence check:
		/// the container is built as ProcessSendSecure builds it, from a text copy of the body (the
		/// saved HTML body is printed into pages through the virtual printer).
		/// </summary>
		MailItem ReceivedProtectedMail()
		{
			LicenseMachine();
			// Both aliases are made, but only the author's is in use while the container is built;
			// bob's certificate is imported so that he can be named as its recipient.
			UserEmailAlias author = MakeAlias("author@example.com"), bob = MakeAlias("bob@example.com");
			UseAliases(author);
			CertBundle.ImportCert(bob.pCertifiedUser);
			RMCCustomTemplate template = new RMCCustomTemplate();
			template.CreateRMC("author@example.com", "Authors", "Recipients");
			template.AddRecipients(new ArrayList { "bob@example.com" }, new ArrayList());
			template.AddMainMessage(WriteFile("Message.txt", "Secret body"), "<html><body><p>Secret body</p></body></html>", new ArrayList());
			template.AddAttachments("Attachments", new ArrayList { WriteFile("a.txt", "first"), WriteFile("b.txt", "second") }, null);
			template.SetTimingRights(DateTime.MinValue, DateTime.MaxValue, "No Rights", "View, Export", "No Rights");
			template.SetRights(true, false, true);
			string ecc = Path.Combine(mDir, "Mail.ecc");
			// The saved container becomes the sent mail's only attachment, named Mail.ecc.
			template.SaveRMC(ecc, true);

			MailItem mail = Compose("Bob <bob@example.com>", "Plans", "notice");
			mail.Attachments.Add(ecc, Missing.Value, Missing.Value, Missing.Value);
			mail.Send();
			// Every caller therefore starts out as bob, unless it switches aliases again as the
			// carol test does.
			UseAliases(bob);	// bob's machine
			return mail;
		}

		static string[] AttachmentNames(MailItem mail)
		{
			// Sorted ordinally so the order of attachments in the mail does not matter. Ordinal
			// order puts capitals first, so Mail.ecc ('M' is 77) comes before a.txt ('a' is 97).
			return mail.Attachments.Cast<Attachment>().Select(a => a.FileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
		}

		[Fact]
		public void ConnectionSharesOutlookAndTheRibbonNamesConnectsCallbacks()
		{
			// Connect must keep the very objects it was given: Same checks reference identity, so
			// a wrapper or copy fails.
			Assert.Same(mOutlook, GetField<object>(mAddin, "Application"));
			Assert.Same(mOutlook.Session, GetField<object>(mAddin, "Session"));

			XDocument ribbon = XDocument.Parse(mAddin.GetCustomUI("Microsoft.Outlook.Mail.Compose"));
			// Every callback name in the compose ribbon must be a Connect method of callback
			// shape, and each such method must be named. A name without a method, or a method no
			// ribbon names, makes the two sets differ.
			HashSet<string> named = new HashSet<string>(ribbon.Descendants().SelectMany(e => e.Attributes())
				.Where(a => RibbonCallbackAttributes.Contains(a.Name.LocalName)).Select(a => a.Value));
			HashSet<string> implemented = new HashSet<string>(typeof(Connect).GetMethods()
				.Where(m => m.GetParameters().Length > 0 && (m.GetParameters()[0].ParameterType == typeof(IRibbonControl)
					|| m.GetParameters()[0].ParameterType == typeof(IRibbonUI) || m.ReturnType == typeof(stdole.IPictureDisp)))
				.Select(m => m.Name));
			Assert.Equal(implemented.OrderBy(n => n), named.OrderBy(n => n));
			// Each image the ribbon names must load through GetImage.
			foreach (XAttribute image in ribbon.Descendants().Attributes("image"))
				Assert.NotNull(mAddin.GetImage(image.Value));
			// The read window gets empty ribbon XML: the add-in adds controls only to the compose
			// window.
			Assert.Equal(string.Empty, mAddin.GetCustomUI("Microsoft.Outlook.Mail.Read"));
		}

		/// <summary>The ribbon control with the id in the window in front, as Office hands it to the callbacks.</summary>
		RibbonControl Control(string id)
		{
			// A new control on every call, bound to whichever inspector is in front at that
			// moment, so it must be built after the mail is displayed.
			return new RibbonControl(id, mOutlook.ActiveInspector(), string.Empty);
		}

		[Fact]
		public void SendSecureTogglesItsLabel()
		{
			Compose("bob@example.com", "Hi", "text").Display(false);

			mAddin.ToolbarComponentAction(Control("SendSecure"), true);
			// Both labels are 17 characters: the ON label ends in a space, and the test pins that
			// exact text.
			Assert.Equal("Send Secure - ON ", mAddin.ToolbarComponentLabel(Control("SendSecure")));
			mAddin.ToolbarComponentAction(Control("SendSecure"), false);
			Assert.Equal("Send Secure - OFF", mAddin.ToolbarComponentLabel(Control("SendSecure")));
		}

		[Fact]
		public void SendSecureWithoutALicenceShowsTheLoginAndCancelledLeavesTheMailUnsent()
		{
			MailItem mail = Compose("bob@example.com", "Hi", "text");
			mail.Display(false);
			mAddin.ToolbarComponentAction(Control("SendSecure"), true);
			// The Cancel answer is set up before Send, the step expected to raise the login.
			// login[0] is asserted afterwards, together with the mail staying unsent.
			bool[] login = Answer<NewLogin>(System.Windows.Forms.DialogResult.Cancel);

			mail.Send();

			Assert.True(login[0]);
			Assert.False(mail.Sent);
		}

		[Fact]
		public void TimingRightsShowTheChosenEndDateInTheirLabel()
		{
			Compose("bob@example.com", "Hi", "text").Display(false);
			DateTime end = DateTime.Today.AddDays(30);
			// The dialog picks an end date 30 days ahead and confirms. The expected label uses
			// ToShortDateString, so it follows the culture the tests run in.
			Answer<TaceoAddin.TemplateDialog>(delegate(TaceoAddin.TemplateDialog dialog)
			{
				dialog.Update(false, DateTime.Now, true, end);
				dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
			});

			mAddin.ToolbarButtonAction(Control("TimingRights"));

			Assert.Equal("End: " + end.ToShortDateString(), mAddin.ToolbarComponentLabel(Control("TimingRights")));
		}

		[Fact]
		public void HelpLinkReachesTheCommandShell()
		{
			string log = Path.Combine(mDir, "tools.log");
			// COMSPEC points at the tools folder's cmd.exe, and WINDOWS_TOOLS_LOG names the log it
			// is expected to write. Both are cleared in finally so they do not reach later tests.
			Environment.SetEnvironmentVariable("COMSPEC", Path.Combine(CustomActionTests.WindowsTools, "cmd.exe"));
			Environment.SetEnvironmentVariable("WINDOWS_TOOLS_LOG", log);
			Compose("bob@example.com", "Hi", "text").Display(false);

			try
			{
				mAddin.ToolbarButtonAction(Control("ContactUs"));
				// Polls up to 100 times at 50 ms, about five seconds, until the log ends in a
				// newline, because the shell may still be running after ToolbarButtonAction
				// returns.
				for (int i = 0; i < 100 && (!File.Exists(log) || !File.ReadAllText(log).EndsWith("\n")); i++)
					System.Threading.Thread.Sleep(50);
				Assert.Equal("cmd.exe /C START  " + Blather.String("TELVILIOContactURL") + "\n", File.ReadAllText(log));
			}
			finally
			{
				Environment.SetEnvironmentVariable("COMSPEC", null);
				Environment.SetEnvironmentVariable("WINDOWS_TOOLS_LOG", null);
			}
		}

		[Fact]
		public void DisconnectionSavesThePreferences()
		{
			TaceoPrefs.pSingle.ViewerZoom = "75%";

			// Disconnects as a user close, then reloads the stored preferences and resets the
			// in-memory singleton. The value read back must therefore come from what the
			// disconnection saved, not from the one set above.
			mAddin.OnDisconnection(ext_DisconnectMode.ext_dm_UserClosed, ref mCustom);
			PrefMgr.ReloadPrefs();
			TaceoPrefs.Reset();

			Assert.Equal("75%", TaceoPrefs.pSingle.ViewerZoom);
		}

		[Fact]
		public void ReceivedProtectedMailOpensToItsBodyAndAttachments()
		{
			MailItem mail = ReceivedProtectedMail();

			// Displaying it as bob opens the container: its body text must reach HTMLBody, and its
			// two files must join Mail.ecc as attachments.
			mail.Display(false);

			Assert.Contains("Secret body", mail.HTMLBody);
			Assert.Equal(new[] { "Mail.ecc", "a.txt", "b.txt" }, AttachmentNames(mail));
			string saved = Path.Combine(mDir, "saved.txt");
			// Saving b.txt and reading it back checks the extracted content, not only the name.
			mail.Attachments.Cast<Attachment>().Single(a => a.FileName == "b.txt").SaveAsFile(saved);
			Assert.Equal("second", File.ReadAllText(saved));
		}

		[Fact]
		public void ProtectedMailOpenedByOtherThanARecipientShowsNothingOfIt()
		{
			MailItem mail = ReceivedProtectedMail();
			// Carol was not among the recipients, so opening must fail: no body text, the
			// OLAddinThreadFailMessage text instead, and only the container attached.
			UseAliases(MakeAlias("carol@example.com"));	// carol's machine

			mail.Display(false);

			Assert.DoesNotContain("Secret body", mail.HTMLBody);
			Assert.Contains("OLAddinThreadFailMessage", mail.HTMLBody);
			Assert.Equal(new[] { "Mail.ecc" }, AttachmentNames(mail));
		}

		[Fact]
		public void ReplyAndForwardOfAProtectedMailCarryItsThread()
		{
			MailItem mail = ReceivedProtectedMail();
			mail.Display(false);

			MailItem reply = mail.Reply();
			reply.Display(false);
			mail.Display(false);	// the mail's window comes to the front again
			MailItem forward = mail.Forward();
			forward.Display(false);

			// The reply takes RE: before the subject and quotes the opened body under an Original
			// Taceo Mail header naming the sender.
			Assert.Equal("RE: Plans", reply.Subject);
			Assert.Contains("Original Taceo Mail", reply.HTMLBody);
			Assert.Contains("<b>From:</b> Author", reply.HTMLBody);
			Assert.Contains("Secret body", reply.HTMLBody);
			Assert.Contains("Secret body", forward.HTMLBody);
			// a forward passes on the files it may export, not the container
			Assert.Equal(new[] { "a.txt", "b.txt" }, AttachmentNames(forward));
		}

		/// <summary>
		/// The protect-and-send job of a compose window, behind BeginSendSecure's licence checks
		/// (it reloads the licence from disk). The options are set through the window's ribbon.
		/// </summary>
		[Fact]
		public void SendSecureOfAttachmentsOnlyPacksTheAttachmentsWithPrintDenied()
		{
			LicenseMachine();
			UserEmailAlias bob = MakeAlias("bob@example.com"), carol = MakeAlias("carol@example.com");
			// Here the author's alias is a verified one, and both recipients' certificates are
			// imported, so the container can be addressed to each of them.
			UseAliases(MakeVerifiedAlias("author@example.com"));
			CertBundle.ImportCert(bob.pCertifiedUser);
			CertBundle.ImportCert(carol.pCertifiedUser);
			MailItem mail = Compose("Bob <bob@example.com>; Carol <carol@example.com>", "Plans", "Plain body");
			// names of this run's own: the send copies each attachment into the shared temp folder
			string a = Guid.NewGuid().ToString("N") + "-a.txt", b = a.Replace("-a.txt", "-b.txt");
			mail.Attachments.Add(WriteFile(a, "first"), Missing.Value, Missing.Value, Missing.Value);
			mail.Attachments.Add(WriteFile(b, "second"), Missing.Value, Missing.Value, Missing.Value);
			mail.Display(false);
			// The options are set through ribbon callbacks on the displayed window: Send Secure
			// on, attachments only on, and print rights off.
			mAddin.ToolbarComponentAction(Control("SendSecure"), true);
			mAddin.ToolbarComponentAction(Control("AttachmentsOnly"), true);
			mAddin.ToolbarComponentAction(Control("PrintRights"), false);
			mail.BCC = "dave@nowhere";	// not an address: sent with it removed, which leaves To as it is
			// The Yes answer is set up before the send job and asserted through removed[0] once
			// the job has run.
			bool[] removed = Answer<YesNoConfirmation>(System.Windows.Forms.DialogResult.Yes);
			string temp = Path.GetTempPath(), eccFolder = temp + "TELVILIO\\";
			// Remembered so that cleanup removes the TELVILIO folder only when this test created
			// it and it is left empty.
			bool hadEccFolder = Directory.Exists(eccFolder);
			// The temp folder's files before the send; cleanup looks only at files that appear
			// after it.
			string[] before = Directory.GetFiles(temp);
			string saved = Path.Combine(mDir, "sent.ecc");

			try
			{
				// Runs the send job directly on the AddinMailItem the add-in keeps for the window
				// in front.
				typeof(TaceoAddin.AddinMailItem).GetMethod("ProcessSendSecure", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Inspectors()[mOutlook.ActiveInspector()], null);

				Assert.True(removed[0]);
				// After the send, To holds display names only, and the BCC holding an address that
				// is not one is emptied.
				Assert.Equal("Bob; Carol", mail.To);
				Assert.Equal(string.Empty, mail.BCC);
				Attachment ecc = Assert.Single(mail.Attachments.Cast<Attachment>());
				Assert.EndsWith(".ecc", ecc.FileName);
				// The plain body is kept and followed by a blank line and the OLAddinGetTaceoHere
				// OLAddinGetTaceoLink text.
				Assert.Equal("Plain body" + Environment.NewLine + Environment.NewLine + "OLAddinGetTaceoHere OLAddinGetTaceoLink", mail.Body);
				ecc.SaveAsFile(saved);
				// The saved container is reopened as carol, a recipient. Its attachments folder
				// must list exactly a and b, and b must be viewable but not printable, because
				// print rights were switched off on the ribbon.
				UseAliases(carol);	// carol's machine
				RMCEditor editor = aRMCTemplate.GetECCFromString(saved);
				RMCFolderNode attachments = editor.pContainer.pFileAPI.GetFolder("OLAddinAttachmentsFolder");
				Assert.Equal(new[] { a, b }, attachments.Cast<RMCElement>().Select(f => f.pName).OrderBy(n => n, StringComparer.Ordinal));
				RMCFileNode second = editor.pContainer.pFileAPI.GetFile(attachments, b);
				Assert.True(editor.pContainer.pAuthor.IsPermitted(second, RightsFieldID.VIEWABLE, true, false));
				Assert.False(editor.pContainer.pAuthor.IsPermitted(second, RightsFieldID.PRINT, true, false));
			}
			finally
			{
				// what the send left in the temp folder: the attachments' copies, and the container
				// it attached (its name there begins with the folder's, backslash and all)
				File.Delete(temp + a);
				File.Delete(temp + b);
				// Deletes only new files with the TELVILIO prefix whose bytes equal the saved
				// container, so other files in the shared temp folder are left alone.
				foreach (string left in Directory.GetFiles(temp).Except(before))
					if (left.StartsWith(eccFolder) && File.Exists(saved) && File.ReadAllBytes(left).SequenceEqual(File.ReadAllBytes(saved)))
						File.Delete(left);
				if (!hadEccFolder && Directory.Exists(eccFolder) && Directory.GetFileSystemEntries(eccFolder).Length == 0)
					Directory.Delete(eccFolder);
			}
		}

		[Fact]
		public void SendSecureWithoutServerKeysAsksBeforeSendingToARecipientWithoutACertificate()
		{
			LicenseMachine();
			UseAliases(MakeVerifiedAlias("author@example.com"));
			MailItem mail = Compose(Guid.NewGuid().ToString("N") + "@example.com", "Plans", "Plain body");	// no certificate kept for it
			string attached = WriteFile(Guid.NewGuid().ToString("N") + ".txt", "first");
			mail.Attachments.Add(attached, Missing.Value, Missing.Value, Missing.Value);
			mail.Display(false);
			mAddin.ToolbarComponentAction(Control("SendSecure"), true);
			mAddin.ToolbarComponentAction(Control("AttachmentsOnly"), true);
			// Server keys are turned off, so a recipient without a certificate leads to a question
			// for the author. pSingle is shared state, so finally restores the setting.
			TaceoPrefs.pSingle.AllowServerKey = false;
			// The question is answered Cancel, and asked[0] is checked once the job has run.
			bool[] asked = Answer<YesNoCancel>(System.Windows.Forms.DialogResult.Cancel);
			try
			{
				typeof(TaceoAddin.AddinMailItem).GetMethod("ProcessSendSecure", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Inspectors()[mOutlook.ActiveInspector()], null);
			}
			finally
			{
				TaceoPrefs.pSingle.AllowServerKey = true;
				// The send copies the attachment into the temp folder under its own file name;
				// that copy is removed here.
				File.Delete(Path.GetTempPath() + Path.GetFileName(attached));
			}

			Assert.True(asked[0]);
			// After Cancel the mail still carries only its one plain attachment and no container.
			Assert.Equal(Path.GetFileName(attached), Assert.Single(mail.Attachments.Cast<Attachment>()).FileName);
		}

		[Fact]
		public void ReplyFromTheExplorerCarriesTheThread()
		{
			MailItem mail = ReceivedProtectedMail();
			// The received mail is selected in the explorer, and the command bar control with the
			// id 354 found there is executed.
			Explorer explorer = mOutlook.ActiveExplorer();
			explorer.AddToSelection(mail);

			((CommandBarButton)explorer.CommandBars.FindControl(Missing.Value, 354, Missing.Value, Missing.Value)).Execute();

			// The reply is read from the inspector in front, the window that the command opened.
			MailItem reply = (MailItem)mOutlook.ActiveInspector().CurrentItem;
			Assert.Equal("RE: Plans", reply.Subject);
			Assert.Contains("Secret body", reply.HTMLBody);
		}
	}
}
