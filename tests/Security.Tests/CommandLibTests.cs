/*
 * Exercises the command library on a licensed machine, switching which aliases the machine holds
 * so one test can act first as sender and then as recipient. SendWith builds a mail container
 * through a template as the author and saves it to a file. The first two tests reopen that file as
 * a recipient and check the rights, thread HTML and extracted files the template produced. The
 * rest cover address-book completion, the secure-send log's rolling day counts, and the label
 * lookups for rights fields and licence states.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using TELVILIO;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// xUnit never runs tests of one collection in parallel, so these share the machine licence and
	/// alias state with the other licence-client tests one at a time.
	/// </summary>
	[Collection("Licence client")]
	public class CommandLibTests : LicenceClientState
	{
		readonly UserEmailAlias mAuthor, mBob, mCarol;

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from a freshly licensed
		/// machine with new aliases and a fresh library init.
		/// </summary>
		public CommandLibTests()
		{
			LicenseMachine();
			mAuthor = MakeAlias("author@example.com");
			mBob = MakeAlias("bob@example.com");
			mCarol = MakeAlias("carol@example.com");
			TaceoCommandLibInit.Init();
		}

		/// <summary>The add-in's steps on the author's machine: a mail to bob and carol with a body and two attachments.</summary>
		string SendWith(aRMCTemplate template)
		{
			// Only the author's alias is installed while sending; the recipients are known to the
			// sender only through their certificates, imported into the bundles before they are
			// named as recipients.
			UseAliases(mAuthor);
			CertBundle.ImportCert(mBob.pCertifiedUser);
			CertBundle.ImportCert(mCarol.pCertifiedUser);
			template.CreateRMC("author@example.com", "Authors", "Recipients");
			template.AddRecipients(new string[] { "bob@example.com", "carol@example.com" }, new string[0]);
			template.AddMainMessage(WriteFile("body.txt", "Hello"), "<html><body><p>Hello</p></body></html>", new ArrayList());
			// AddAttachments adds to this list; the assertion expects it to stay empty for two
			// plain text files.
			ArrayList unrenderable = new ArrayList();
			template.AddAttachments("Attachments", new string[] { WriteFile("a.txt", "first"), WriteFile("b.txt", "second") }, unrenderable);
			Assert.Empty(unrenderable);
			// The window runs from DateTime.MinValue to DateTime.MaxValue, so timing never limits
			// the mail and only the template's rights decide what recipients may do.
			template.SetTimingRights(DateTime.MinValue, DateTime.MaxValue, "No Rights", template.pName, "No Rights");
			template.SetRights();
			string ecc = Path.Combine(mDir, "mail.ecc");
			// The saved path is what the tests reopen after switching to a recipient's alias.
			template.SaveRMC(ecc, true);
			return ecc;
		}

		[Fact]
		public void ViewOnlyMailLetsEachRecipientViewButNotPrintOrExport()
		{
			string ecc = SendWith(RMCTemplateMgr.pSingle.CreateDefaultTemplate());

			// Carol opens the container too, so each recipient can open it, not only the first one
			// added.
			UseAliases(mCarol);
			Assert.NotNull(aRMCTemplate.GetECCFromString(ecc));
			// Bob is installed last, so the editor opens as Bob and pAuthor carries his rights.
			UseAliases(mBob);
			RMCEditor editor = aRMCTemplate.GetECCFromString(ecc);
			RMCAuthor bob = editor.pContainer.pAuthor;
			RMCFileNode b = editor.pContainer.pFileAPI.GetFile(editor.pContainer.pFileAPI.GetFolder("Attachments"), "b.txt");

			// The expected string ends with a space, as the call returns it.
			Assert.Equal("View Only ", aRMCTemplate.GetRightsStringFromECC(editor));
			Assert.True(bob.IsPermitted(b, RightsFieldID.VIEWABLE, true, false));
			Assert.False(bob.IsPermitted(b, RightsFieldID.PRINT, true, false));
			Assert.False(bob.IsPermitted(b, RightsFieldID.EXPORT, true, false));
			// With view-only rights the thread is withheld: the call gives the deny message's key
			// in place of the body.
			Assert.Equal("OLAddinThreadDenyMessage", aRMCTemplate.GetThreadHTMLFromECC(editor));
		}

		[Fact]
		public void RecipientReadsTheThreadAndExtractsTheAttachmentsOfAnEncryptOnlyMail()
		{
			string ecc = SendWith(RMCTemplateMgr.pSingle.CreateTemplate("Encrypt Only"));

			UseAliases(mBob);
			RMCEditor editor = aRMCTemplate.GetECCFromString(ecc);
			// The body comes back as the inner paragraph only, without the html and body tags
			// written in SendWith.
			Assert.Equal("<p>Hello</p>", aRMCTemplate.GetThreadHTMLFromECC(editor));
			// Under Mono the InternetCache folder is "", so this is /DortalixMails/<container id>.
			string folder = aRMCTemplate.ExtractElementsFromECC(editor);
			// Cleanup sits in finally so the extracted files go even when an assertion fails; the
			// parent is removed only when nothing else is left in it.
			try
			{
				Assert.EndsWith(editor.pContainer.pContainerID.ToString(), folder);
				Assert.Equal("second", File.ReadAllText(Path.Combine(folder, "Attachments", "b.txt")));
			}
			finally
			{
				Directory.Delete(folder, true);
				if (Directory.GetFileSystemEntries(Path.GetDirectoryName(folder)).Length == 0)
					Directory.Delete(Path.GetDirectoryName(folder));
			}
		}

		[Fact]
		public void AddressBookCompletesAddressesAndNicknamesOfTheBundles()
		{
			CertBundle.ImportCert(MakeAlias("dora@example.com").pCertifiedUser);
			CertBundle.ImportCert(MakeAlias("doug@example.com").pCertifiedUser);
			CertBundle.Get("doug@example.com").pNickName = "Dougie";
			// Refresh runs after both imports and the nickname change, so the book reads the
			// current bundles.
			CertAddressBook.pSingle.Refresh();

			ArrayList matches = new ArrayList();
			// "DO" matches both imported addresses that begin with "do", so matching ignores case.
			CertAddressBook.pSingle.AutoComplete("DO", matches);
			Assert.Equal(2, matches.Count);
			// The same list is reused, and Assert.Single passes, so AutoComplete empties it before
			// adding; "dougi" reaches the contact only through its nickname.
			CertAddressBook.pSingle.AutoComplete("dougi", matches);
			Assert.Equal("doug@example.com", Assert.IsType<CertAddressBook.Contact>(Assert.Single(matches)).pEmailAddress);
			Assert.Equal("doug@example.com", CertAddressBook.NickNameToEmail("Dougie"));
			// Unlike AutoComplete, the nickname lookup is case-sensitive: "dougie" finds nothing.
			Assert.Null(CertAddressBook.NickNameToEmail("dougie"));
		}

		[Fact]
		public void SecureSendLogCountsTheDaysItKeeps()
		{
			// a log written on earlier days: 3 days ago, and 40 days ago (past the 30 days kept)
			SecureSendLog log = new SecureSendLog();
			// Reflection reaches the private date-keyed record table to seed days that Update
			// alone cannot write.
			IDictionary days = (IDictionary)typeof(SecureSendLog).GetField("mDateRecords", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(log);
			SecureSendLog.DateRecord earlier = new SecureSendLog.DateRecord(), expired = new SecureSendLog.DateRecord();
			earlier.pSends = 4;
			earlier.pSecureSends = 1;
			expired.pSends = 100;
			days[DateTime.Today.AddDays(-3)] = earlier;
			days[DateTime.Today.AddDays(-40)] = expired;
			// The seeded log is written to the file the class reads, so the next Update loads it.
			SerialMgr.SerialToFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Taceo.secureSend"), log);

			SecureSendLog.Update(2, 2);
			SecureSendLog.Update(1, 0);

			SecureSendLog.SecurityRating rating = SecureSendLog.GetSecurityRating();
			Assert.True(rating.pIsValid);
			// Today gets 2+1=3 sends and 2+0=2 secure; adding the 3-day-old record gives 3+4=7 and
			// 2+1=3, while the 40-day-old 100 sends drop out.
			Assert.Equal(7, rating.pSends);
			Assert.Equal(3, rating.pSecureSends);
		}

		[Fact]
		public void LabelMoTronNamesAFieldAndTheFieldsOfASchema()
		{
			// Blather holds no text for these keys, so each reads as its key.
			Assert.Equal("RightsFieldIDPRINT", LabelMoTron.GetLabel(RightsFieldID.PRINT));
			// A tooltip key is the label key with "Tip" in front.
			Assert.Equal("TipRightsFieldIDPRINT", LabelMoTron.GetToolTip(RightsFieldID.PRINT));
			Assert.Contains((object)RightsFieldID.PRINT, LabelMoTron.GetFields(RightsSchemaID.FILE));
			Assert.Equal("StateIDFULL", LabelMoTron.GetLicenseType(HWLicense.StateID.FULL));
		}
	}
}
