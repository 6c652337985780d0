/*
 * Tests RMContainer end to end on one machine, whose held aliases are switched with UseAliases so
 * that it plays the author or a recipient. The tests cover writing and reading a container file,
 * rights that lapse at a time marker, a failed save, and a file that demands a newer library. The
 * constructor licenses the machine and makes the three aliases again for each test, because xUnit
 * builds a new instance per test. The Licence client collection keeps these tests from running in
 * parallel with the others in it.
 */
using System;
using System.IO;
using TELVILIO;
using ZalraRio;
using ZalraRio.TaceoException;
using Xunit;

namespace Security.Tests
{
	[Collection("Licence client")]
	public class ContainerTests : LicenceClientState
	{
		readonly UserEmailAlias mAuthor, mBob, mCarol;

		public ContainerTests()
		{
			LicenseMachine();
			mAuthor = MakeAlias("author@example.com");
			mBob = MakeAlias("bob@example.com");
			mCarol = MakeAlias("carol@example.com");
		}

		static string ReadAll(Stream stream)
		{
			// Disposing the reader also disposes the stream handed in.
			using (StreamReader reader = new StreamReader(stream))
				return reader.ReadToEnd();
		}

		/// <summary>The author's machine: its own alias, and the recipients' certificates in its address book.</summary>
		RMContainer NewContainer()
		{
			UseAliases(mAuthor);
			CertBundle.ImportCert(mBob.pCertifiedUser);
			CertBundle.ImportCert(mCarol.pCertifiedUser);
			return RMContainer.CreateNewContainer("author@example.com");
		}

		[Fact]
		public void ContainerWrittenForTwoRecipientsReadsBackWithARecipientsKey()
		{
			RMContainer container = NewContainer();
			RMCRightsGroupNode viewers = container.pPartitions.pRights.AffirmRightsGroup("Viewers");
			viewers.AddRecipient("bob@example.com", false);
			RMCRightsGroupNode printers = container.pPartitions.pRights.AffirmRightsGroup("Printers");
			printers.AddRecipient("carol@example.com", false);
			container.pFileAPI.Import(WriteFile("a.txt", "first file"), RMCFilesAPI.eFileFlags.ORIGINAL, null, null);
			RMCElement second = container.pFileAPI.Import(WriteFile("b.txt", "second file"), RMCFilesAPI.eFileFlags.ORIGINAL, null, null);
			// Only Printers may print the second file, from the start of its timeline.
			printers.SetFieldValue(second, TimeSpan.Zero, RightsFieldID.PRINT, true);
			string ecc = Path.Combine(mDir, "out.ecc");
			container.WriteToFile(ecc, true);

			UseAliases(mBob);	// bob's machine
			RMContainer read = RMContainer.ReadFromFile(ecc);

			// Only Bob's alias is held, so the test expects pAuthor to be the reader, Bob.
			Assert.Equal("bob@example.com", read.pAuthor.pEmailAddress);
			Assert.Equal(CryptTypeID.eSpecies.AES, read.pSymmetricKey.pSpecies);
			RMCFileNode a = read.pFileAPI.GetFile("a.txt"), b = read.pFileAPI.GetFile("b.txt");
			Assert.Equal("first file", ReadAll(a.GetStream(false)));
			Assert.Equal("second file", ReadAll(b.GetStream(false)));
			RMCRightsGroupNode readPrinters = read.pPartitions.pRights.FindRightsGroup("Printers");
			Assert.True(readPrinters.ContainsRecipient("carol@example.com"));
			Assert.True(read.pPartitions.pRights.FindRightsGroup("Viewers").ContainsRecipient("bob@example.com"));
			Assert.Equal(true, readPrinters.GetRightsFilter(b, TimeSpan.Zero).GetFieldValue(RightsFieldID.PRINT));
			// Bob, who is in Viewers, may view b even though VIEWABLE was never set for it. He may
			// not print it, because PRINT was granted to Printers only.
			Assert.True(read.pAuthor.IsPermitted(b, RightsFieldID.VIEWABLE, true, false));
			Assert.False(read.pAuthor.IsPermitted(b, RightsFieldID.PRINT, true, false));
		}

		[Fact]
		public void RightsEndAtANoRightsMarkerOnceItsTimeHasCome()
		{
			RMContainer container = NewContainer();
			RMCElement file = container.pFileAPI.Import(WriteFile("a.txt", "text"), RMCFilesAPI.eFileFlags.ORIGINAL, null, null);
			RMCRightsGroupNode lapsed = container.pPartitions.pRights.AffirmRightsGroup("Lapsed");
			lapsed.AddRecipient("bob@example.com", false);
			RMCRightsGroupNode open = container.pPartitions.pRights.AffirmRightsGroup("Open");
			open.AddRecipient("carol@example.com", false);
			// Each pair is a group and the time its No Rights marker falls. Lapsed's marker is at
			// one tick, a time the test expects to have passed already, and Open's is at thirty
			// days.
			foreach (object[] end in new object[][] { new object[] { lapsed, TimeSpan.FromTicks(1) }, new object[] { open, TimeSpan.FromDays(30) } })
			{
				RMCRightsGroupNode group = (RMCRightsGroupNode)end[0];
				RightsTimeline.TimeMarker marker = group.AffirmTimeMarker((TimeSpan)end[1]);
				marker.pName = "No Rights";
				group.SetFieldValue(file, marker.pTime, RightsFieldID.VIEWABLE, false);
			}
			// With all three aliases held, Bob and Carol are built as readers of the unsaved
			// container. Their group membership is rebuilt only after every group is set up, and
			// before any permission is asked.
			UseAliases(mAuthor, mBob, mCarol);
			RMCAuthor bob = new RMCAuthor(container, mBob.pCertifiedUser), carol = new RMCAuthor(container, mCarol.pCertifiedUser);
			bob.RebuildGroupMembership();
			carol.RebuildGroupMembership();

			Assert.False(bob.IsPermitted(file, RightsFieldID.VIEWABLE, true, false));
			// Bob is refused by the marker that has passed, and the failure text speaks of expiry.
			// Carol's marker is still thirty days ahead.
			Assert.StartsWith("The ECC expired", bob.GetPermissionsFailureString(file, RightsFieldID.VIEWABLE, true, false));
			Assert.True(carol.IsPermitted(file, RightsFieldID.VIEWABLE, true, false));
		}

		[Fact]
		public void FailedSaveLeavesTheSavedContainerAsItWas()
		{
			RMContainer container = NewContainer();
			string ecc = Path.Combine(mDir, "out.ecc");
			container.WriteToFile(ecc, true);
			// The bytes of the first save are kept to compare against after the failed one.
			byte[] saved = File.ReadAllBytes(ecc);

			UseAliases();	// the author's alias is gone: the header cannot be made
			Assert.Throws<ErrEnum>(() => container.WriteToFile(ecc, true));

			// The failed save must leave the file byte for byte as it was.
			Assert.Equal(saved, File.ReadAllBytes(ecc));
		}

		[Fact]
		public void ContainerNeedingANewerLibraryIsRefused()
		{
			string ecc = Path.Combine(mDir, "new.ecc");
			using (Stream stream = File.Create(ecc))
			{
				// The file starts with the integer 1, which BinaryWriter writes as four
				// little-endian bytes, followed by the serialized format info.
				new BinaryWriter(stream).Write(1);	// format info version
				RMCFormatInfo.SerialInfo info = new RMCFormatInfo.SerialInfo();
				// The minimum library version is 99.0, which the test expects to be above that of
				// any library reading it.
				info.pMinLibVersion = new Version(99, 0);
				SerialMgr.SerialToStream(info, stream);
			}

			Assert.Throws<ThisECCIsTooNew>(() => RMContainer.ReadFromFile(ecc));
		}
	}
}
