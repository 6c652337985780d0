/*
 * Lays out three panes in nested split containers: the outer one stacks the thumbnails/page-view
 * pair above the documents pane, and the inner one puts thumbnails beside the page view. Pane
 * visibility lives in a flag array of current and saved states, which double-clicks use to
 * maximize one pane and later restore the others. Splitter moves started by the user are written
 * back into the top-level Taceo form. Selection events chain downward: choosing a document reloads
 * thumbnails, choosing a thumbnail redraws the page view, and each refreshes the command bars.
 */
using System;
using System.Windows.Forms;
using TELVILIO.Taceo.Components.Viewer.Components;

namespace TELVILIO.Taceo.Components.Viewer
{
    public partial class TaceoViewer : UserControl
    {
        /// <summary>
        /// Indexes into m_bFlags. Each CURRENT slot says whether a pane is shown now, and each
        /// RESTORE slot keeps that value from before a pane was maximized.
        /// </summary>
        internal const Int32 MAXIMIZED = 0;

        internal const Int32 DOCUMENTS_CURRENT = 1;
        internal const Int32 DOCUMENTS_RESTORE = 2;

        internal const Int32 THUMBNAILS_CURRENT = 3;
        internal const Int32 THUMBNAILS_RESTORE = 4;

        internal const Int32 PAGEVIEW_CURRENT = 5;
        internal const Int32 PAGEVIEW_RESTORE = 6;

        internal const Int32 MAX_FLAGS = 7;

        private Boolean[] m_bFlags = new Boolean[MAX_FLAGS];
        /// <summary>
        /// Stays true except between a user-started drag or arrow-key move and the next
        /// SplitterMoved. This keeps moves raised by layout changes from overwriting the saved
        /// distances.
        /// </summary>
        private Boolean m_bIgnoreSplitterMoving = true;

        private SplitContainer m_scContainer1;
        private SplitContainer m_scContainer2;
        private ThumbnailsPane m_ThumbnailsPane;
        private PageViewPane m_PageViewPane;
        private DocumentsPane m_DocumentsPane;
        private Boolean m_bReturnToWizard;
        private Boolean m_bInWizard;
        /// <summary>
        /// Written by the thumbnails selection handler; the PageNumber property reads the
        /// thumbnails pane instead.
        /// </summary>
        private Int32 m_nPageNumber;

        public TaceoViewer()
        {
            this.InitializeComponent();

            this.InitializeResources();
            this.InitializeEvents();

            this.DoubleBuffered = true;

            // Runs after InitializeComponent so the panes exist. The documents pane keeps at least
            // its optimal height, the thumbnails pane at least its optimal width, and the other
            // panels 150 pixels.
            this.m_scContainer1.Panel1MinSize = 150;
            this.m_scContainer1.Panel2MinSize = this.OptimalDocumentsPaneHeight;

            this.m_scContainer2.Panel1MinSize = this.OptimalThumbnailsPaneWidth;
            this.m_scContainer2.Panel2MinSize = 150;

            // Starts un-maximized with every pane shown and each saved state equal to its current
            // one.
            this.m_bFlags[MAXIMIZED] = false;

            this.m_bFlags[DOCUMENTS_CURRENT] = true;
            this.m_bFlags[DOCUMENTS_RESTORE] = true;

            this.m_bFlags[THUMBNAILS_CURRENT] = true;
            this.m_bFlags[THUMBNAILS_RESTORE] = true;

            this.m_bFlags[PAGEVIEW_CURRENT] = true;
            this.m_bFlags[PAGEVIEW_RESTORE] = true;

            // Both splitters share one set of handlers, so a move on either one saves both
            // distances.
            this.ThumbnailsSplitter.SplitterMoved += new SplitterEventHandler(this.Viewer_SplitterMoved);
            this.ThumbnailsSplitter.SplitterMoving += new SplitterCancelEventHandler(this.Viewer_SplitterMoving);
            this.ThumbnailsSplitter.KeyDown += new KeyEventHandler(this.Viewer_SplitterKeyDown);

            this.DocumentsSplitter.SplitterMoved += new SplitterEventHandler(this.Viewer_SplitterMoved);
            this.DocumentsSplitter.SplitterMoving += new SplitterCancelEventHandler(this.Viewer_SplitterMoving);
            this.DocumentsSplitter.KeyDown += new KeyEventHandler(this.Viewer_SplitterKeyDown);
        }

        private void Viewer_SplitterKeyDown(Object sender, KeyEventArgs e)
        {
            // Arrow keys move a focused splitter, so they count as a user move just like a
            // left-button drag.
            if (e.KeyCode.Equals(Keys.Down) || e.KeyCode.Equals(Keys.Up) ||
                e.KeyCode.Equals(Keys.Left) || e.KeyCode.Equals(Keys.Right))
            {
                this.m_bIgnoreSplitterMoving = false;
            }
        }

        private void Viewer_SplitterMoving(Object sender, SplitterCancelEventArgs e)
        {
            if (Control.MouseButtons.Equals(MouseButtons.Left))
            {
                this.m_bIgnoreSplitterMoving = false;
            }
        }

        private void Viewer_SplitterMoved(Object sender, SplitterEventArgs e)
        {
            // Taceo is null until the viewer sits in a top-level control. The form may also ask to
            // ignore moves while it resizes.
            if (this.Taceo == null || this.Taceo.IgnoreResizeEvents)
            {
                return;
            }

            if (!this.m_bIgnoreSplitterMoving)
            {
                this.Taceo.m_nThumbnailsSplitterDistance = this.ThumbnailsSplitter.SplitterDistance;
                // Stored as distance from the bottom edge: a height of 550 with a distance of 340
                // saves 210, the documents pane's share.
                this.Taceo.m_nDocumentsSplitterDistance = this.DocumentsSplitter.Height - this.DocumentsSplitter.SplitterDistance;
            }
            // Reset after every move, so the next one is saved only if a drag or key arms it
            // again.
            this.m_bIgnoreSplitterMoving = true;
        }

        private void InitializeResources()
        {
        }

        private void InitializeEvents()
        {
            // Double-clicking a pane's menu bar, or the page view itself, toggles maximizing that
            // pane.
            this.ThumbnailsPane.MenuBar.DoubleClick += new EventHandler(this.Pane_DoubleClick);
            this.DocumentsPane.MenuBar.DoubleClick += new EventHandler(this.Pane_DoubleClick);
            this.PageViewPane.DoubleClick += new EventHandler(this.Pane_DoubleClick);
        }

        private void Pane_DoubleClick(object sender, EventArgs e)
        {
            Control control = null;
            // A menu bar is identified by its parent. Any parent other than DocumentsPane is
            // treated as the thumbnails pane.
            if (sender is TELVILIO.Taceo.Controls.PaneLabel)
            {
                control = ((TELVILIO.Taceo.Controls.PaneLabel)sender).Parent;
                if (control is DocumentsPane)
                {
                    control = this.DocumentsPane;
                }
                else
                {
                    control = this.ThumbnailsPane;
                }
            }
            else if (sender is PageViewPane)
            {
                control = this.PageViewPane;
            }

            if (control == null)
            {
                return;
            }

            // When maximized, any double-click restores the saved flags no matter which pane was
            // clicked. Otherwise the current flags are saved and only the clicked pane stays
            // shown. For example, with all panes shown, double-clicking the thumbnails header
            // hides documents and page view, and a second double-click brings both back.
            if (this.m_bFlags[MAXIMIZED])
            {
                this.m_bFlags[DOCUMENTS_CURRENT] = this.m_bFlags[DOCUMENTS_RESTORE];
                this.m_bFlags[THUMBNAILS_CURRENT] = this.m_bFlags[THUMBNAILS_RESTORE];
                this.m_bFlags[PAGEVIEW_CURRENT] = this.m_bFlags[PAGEVIEW_RESTORE];
            }
            else
            {
                this.m_bFlags[DOCUMENTS_RESTORE] = this.m_bFlags[DOCUMENTS_CURRENT];
                this.m_bFlags[THUMBNAILS_RESTORE] = this.m_bFlags[THUMBNAILS_CURRENT];
                this.m_bFlags[PAGEVIEW_RESTORE] = this.m_bFlags[PAGEVIEW_CURRENT];

                this.m_bFlags[DOCUMENTS_CURRENT] = control is DocumentsPane;
                this.m_bFlags[THUMBNAILS_CURRENT] = control is ThumbnailsPane;
                this.m_bFlags[PAGEVIEW_CURRENT] = control is PageViewPane;
            }
            this.RefreshPaneView();

            // Toggled only after the layout is applied, so the branch above saw the state from
            // before the click.
            this.m_bFlags[MAXIMIZED] = !this.m_bFlags[MAXIMIZED];
        }

        internal void InitializeView()
        {
            this.DocumentsPane.InitializeView();
            this.ThumbnailsPane.InitializeView();
        }

        internal void RefreshView()
        {
            this.DocumentsPane.RefreshView();
            this.ThumbnailsPane.RefreshView();
            this.PageViewPane.RefreshView();
        }

        public void RefreshAll()
        {
            this.RefreshView();

            this.DocumentsPane.Refresh();
            this.ThumbnailsPane.Refresh();
            this.PageViewPane.Refresh();
        }

        internal void RefreshPaneView()
        {
            this.SuspendLayout();
            // With no pane shown, the whole outer container is hidden and its collapse states are
            // left alone. This matters because a SplitContainer cannot collapse both panels at
            // once.
            this.m_scContainer1.Visible = this.m_bFlags[DOCUMENTS_CURRENT] || this.m_bFlags[THUMBNAILS_CURRENT] || this.m_bFlags[PAGEVIEW_CURRENT];
            if (this.m_scContainer1.Visible)
            {
                this.m_scContainer1.Panel1Collapsed = !this.m_bFlags[THUMBNAILS_CURRENT] && !this.m_bFlags[PAGEVIEW_CURRENT];
                this.m_scContainer1.Panel2Collapsed = !this.m_bFlags[DOCUMENTS_CURRENT];
            }

            // The inner container follows the same rule for the thumbnails and page-view pair.
            this.m_scContainer2.Visible = this.m_bFlags[THUMBNAILS_CURRENT] || this.m_bFlags[PAGEVIEW_CURRENT];
            if (this.m_scContainer2.Visible)
            {
                this.m_scContainer2.Panel1Collapsed = !this.m_bFlags[THUMBNAILS_CURRENT];
                this.m_scContainer2.Panel2Collapsed = !this.m_bFlags[PAGEVIEW_CURRENT];
            }
            this.ResumeLayout();
            // ResumeLayout batches the visibility changes, and PerformLayout then forces one
            // layout pass.
            this.PerformLayout();
        }

        private void m_DocumentsPane_SelectionChanged(object sender,
                                                      DocumentSelectionChangedEventArgs e)
        {
            // The chosen document becomes the form's active document before the thumbnails reload,
            // so they show its pages.
            this.Taceo.ActiveDocument = e.Document;
            this.ThumbnailsPane.RefreshView();
            this.Taceo.RefreshCommandBars();
        }

        private void m_ThumbnailsPane_SelectionChanged(object sender,
                                                       PageSelectionChangedEventArgs e)
        {
            // The page number is stored first, then the page view redraws for the newly chosen
            // page.
            this.m_nPageNumber = e.PageNumber;
            this.PageViewPane.RefreshView();
            this.Taceo.RefreshCommandBars();
        }

        private void m_PageViewPane_PageViewChanged(object sender,
                                                    PageViewChangedEventArgs e)
        {
            this.Taceo.RefreshCommandBars();
        }

        public void CloseEnvelope()
        {
            // Empties the page view and reloads the thumbnails.
            this.PageViewPane.ClearViewport();
            this.ThumbnailsPane.RefreshView();
        }

        #region Properties

        /// <summary>
        /// Reads and writes the thumbnails pane's page, not m_nPageNumber.
        /// </summary>
        internal Int32 PageNumber
        {
            get { return this.ThumbnailsPane.PageNumber; }
            set { this.ThumbnailsPane.PageNumber = value; }
        }

        public Int32 TotalPages
        {
          get { return this.ThumbnailsPane.TotalPages; }
        }

        /// <summary>
        /// Setting this updates only the current flag and re-lays out at once. While a pane is
        /// maximized, the next restore overwrites the value.
        /// </summary>
        internal Boolean DocumentsPaneVisible
        {
          get { return this.m_bFlags[DOCUMENTS_CURRENT]; }
          set
          {
            this.m_bFlags[DOCUMENTS_CURRENT] = value;
            this.RefreshPaneView();
          }
        }

        /// <summary>
        /// Used as the inner splitter's minimum left panel size in the constructor.
        /// </summary>
        internal Int32 OptimalThumbnailsPaneWidth
        {
            get { return this.ThumbnailsPane.OptimalWidth; }
        }

        /// <summary>
        /// Taken from the documents pane's rights pane and used as the outer splitter's minimum
        /// bottom panel size.
        /// </summary>
        internal Int32 OptimalDocumentsPaneHeight
        {
            get { return this.DocumentsPane.RightsPane.OptimalHeight; }
        }

        internal Boolean ThumbnailsPaneVisible
        {
            get { return this.m_bFlags[THUMBNAILS_CURRENT]; }
            set
            {
                this.m_bFlags[THUMBNAILS_CURRENT] = value;
                this.RefreshPaneView();
            }
        }

        internal Boolean PageViewPaneVisible
        {
            get { return this.m_bFlags[PAGEVIEW_CURRENT]; }
            set
            {
                this.m_bFlags[PAGEVIEW_CURRENT] = value;
                this.RefreshPaneView();
            }
        }

        internal Boolean InWizard
        {
            get { return this.m_bInWizard; }
            set { this.m_bInWizard = value; }
        }

        internal ThumbnailsPane ThumbnailsPane
        {
            get { return this.m_ThumbnailsPane; }
        }

        internal PageViewPane PageViewPane
        {
            get { return this.m_PageViewPane; }
        }

        internal DocumentsPane DocumentsPane
        {
            get { return this.m_DocumentsPane; }
        }

        /// <summary>
        /// Casts the top-level control, so it is null when there is none and throws if that control
        /// is not a Taceo.
        /// </summary>
        internal Taceo Taceo
        {
            get { return (Taceo)this.TopLevelControl; }
        }
        /// <summary>
        /// The inner container, dividing thumbnails from the page view.
        /// </summary>
        internal SplitContainer ThumbnailsSplitter
        {
            get { return this.m_scContainer2; }
        }

        /// <summary>
        /// The outer container, dividing the upper panes from the documents pane.
        /// </summary>
        internal SplitContainer DocumentsSplitter
        {
            get { return this.m_scContainer1; }
        }

        /// <summary>
        /// Returns the live array, so callers editing entries change state without triggering
        /// RefreshPaneView.
        /// </summary>
        internal Boolean[] Flags
        {
            get { return this.m_bFlags; }
        }
        #endregion
    }
}
