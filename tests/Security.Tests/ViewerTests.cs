/*
 * Opens a saved container in the main window in viewer mode and checks that page, zoom and
 * rotation clicks on the tool bar keep the tool bar, the page view, its overlay and the thumbnails
 * in step, and that the rights pane shows a recipient's view-only rights and when they end. Most
 * tests share OpenTwoPages, which imports a generated two-page PDF into a new container and saves
 * it before the viewer opens it, so each test goes through writing and reading back the container
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TELVILIO;
using TELVILIO.Taceo;
using TELVILIO.Taceo.Components.CommandBars;
using TELVILIO.Taceo.Components.Viewer.Components;
using ZalraRio;
using Xunit;

namespace Security.Tests
{
	/// <summary>
	/// The viewer, its tool bar and its panes as the main window's content panel joins them, in
	/// viewer mode.
	/// </summary>
	[Collection("Licence client")]
	public class ViewerTests : DesktopState
	{
		/// <summary>The viewer showing a saved container that holds a two-page PDF.</summary>
		Taceo OpenTwoPages()
		{
			RMContainer container = NewContainer();
			string pdf = Path.Combine(mDir, "two.pdf");
			File.WriteAllBytes(pdf, ViewerAndUpdateTests.MakePdf(2));
			container.pFileAPI.Import(pdf, RMCFilesAPI.eFileFlags.ORIGINAL, null, null);
			string ecc = Path.Combine(mDir, "two.ecc");
			// Saved before Start, so the viewer opens the written file rather than the container
			// in memory.
			container.WriteToFile(ecc, true);

			Taceo taceo = Start(TaceoDisplayMode.Viewer);
			taceo.OpenEnvelope(ecc);
			return taceo;
		}

		[Fact]
		public void PageButtonsMoveThePageBoxAndTheViewersPage()
		{
			Taceo taceo = OpenTwoPages();
			ViewerToolBar bar = taceo.ViewerToolBar;
			Assert.Equal("1 of 2", bar.PageNumber.Text);
			List<int> raised = new List<int>();
			// Subscribed after the document is open, so only the three clicks below are recorded:
			// next to page 2, previous to 1, last to 2.
			taceo.Viewer.ThumbnailsPane.SelectionChanged += (sender, e) => raised.Add(e.PageNumber);

			bar.NextPage.PerformClick();
			Assert.Equal(2, bar.PageNumber.CurrentPage);
			Assert.Equal(2, taceo.Viewer.PageNumber);
			Assert.NotNull(taceo.Viewer.PageViewPane.SelectedPage);
			Assert.Same(taceo.Viewer.ThumbnailsPane.SelectedPage, taceo.Viewer.PageViewPane.SelectedPage);
			bar.PreviousPage.PerformClick();
			Assert.Equal(1, bar.PageNumber.CurrentPage);
			bar.LastPage.PerformClick();

			Assert.Equal(2, taceo.Viewer.PageNumber);
			Assert.Equal("2 of 2", bar.PageNumber.Text);
			Assert.Equal(new int[] { 2, 1, 2 }, raised);
		}

		[Fact]
		public void ZoomInFromActualSizeGives125Percent()
		{
			Taceo taceo = OpenTwoPages();
			Assert.Equal(100, taceo.Viewer.PageViewPane.Percent);

			taceo.ViewerToolBar.ZoomIn.PerformClick();

			Assert.Equal(125, taceo.Viewer.PageViewPane.Percent);
			Assert.Equal(125, taceo.ViewerToolBar.PageZoom.Percent);
			Assert.Equal(TaceoSizeMode.Custom, taceo.Viewer.PageViewPane.SizeMode);
			// PDF pages are drawn at 1.25 times their actual size (the viewer's zoom modifier).
			Assert.Equal(1.25f * 1.25f, taceo.Viewer.PageViewPane.Overlay.ZoomFactor);
		}

		[Fact]
		public void RotatingClockwiseTwiceGives180Degrees()
		{
			Taceo taceo = OpenTwoPages();

			taceo.ViewerToolBar.RotateCW.PerformClick();
			taceo.ViewerToolBar.RotateCW.PerformClick();

			// Two clicks give 180 only if each click turns the page 90 degrees; the pane, the tool
			// bar box and the overlay must all agree.
			Assert.Equal(180, taceo.Viewer.PageViewPane.Degree);
			Assert.Equal(180, taceo.ViewerToolBar.PageRotate.Degree);
			Assert.Equal(180, taceo.Viewer.PageViewPane.Overlay.CurrentRotationAngle);
		}

		[Fact]
		public void ThumbnailsPaneListsOneThumbnailAPage()
		{
			Taceo taceo = OpenTwoPages();

			ThumbnailsPane thumbnails = taceo.Viewer.ThumbnailsPane;
			// There is one item per page, numbered from 1.
			Assert.Equal(2, thumbnails.View.Items.Count);
			Assert.Equal("Page 1", thumbnails.View.Items[0].Text);
			Assert.Equal("Page 2", thumbnails.View.Items[1].Text);
			Assert.Equal(2, thumbnails.TotalPages);
		}

		[Fact]
		public void RightsPaneShowsViewOnlyRightsAndWhenAccessEnds()
		{
			// The author's machine writes the container for bob, who may view a.txt for 30 days.
			RMContainer container = NewContainer("a.txt");
			CertBundle.ImportCert(mBob.pCertifiedUser);
			RMCRightsGroupNode viewers = container.pPartitions.pRights.AffirmRightsGroup("Viewers");
			viewers.AddRecipient("bob@example.com", false);
			RightsTimeline.TimeMarker end = viewers.AffirmTimeMarker(TimeSpan.FromDays(30));
			end.pName = "No Rights";
			// Viewing is switched off at the 30-day marker, so before it bob's group may view but,
			// as the pane is expected to show, not print or export.
			viewers.SetFieldValue(container.pFileAPI.GetFile("a.txt"), end.pTime, RightsFieldID.VIEWABLE, false);
			string ecc = Path.Combine(mDir, "for-bob.ecc");
			container.WriteToFile(ecc, true);

			// Bob's machine opens it in the viewer, with his rights group selected.
			UseAliases(mBob);
			// The UseAliases call just above makes this machine bob's, the recipient's, so the
			// container opens with his rights.
			Taceo taceo = Start(TaceoDisplayMode.Viewer);
			taceo.OpenEnvelope(ecc);
			taceo.Command.SelectRightsGroup(taceo.Command.RootRightsGroup.FindRightsGroup("Viewers", true));

			RightsPane rights = taceo.Viewer.DocumentsPane.RightsPane;
			Assert.Equal("a.txt", taceo.Viewer.DocumentsPane.ActiveDocument.pName);
			// Reads the pane's private view, print and export flags in that order.
			Assert.Equal(new bool[] { true, false, false }, Array.ConvertAll(new string[] { "m_bPermitView", "m_bPermitPrint", "m_bPermitExport" }, name => GetField<bool>(rights, name)));
			// The period end is the container's creation time plus the marker's 30 days, written
			// as the short date, a space and the short time.
			DateTime ends = taceo.Command.Container.pTimeCreated + TimeSpan.FromDays(30);
			Assert.Equal(ends.ToShortDateString() + " " + ends.ToShortTimeString(), rights.GetPeriodEndString());
		}
	}
}
