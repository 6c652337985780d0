/*
 * Shows one thumbnail per page of the active document in a ListView and keeps that list's
 * selection in step with the page shown elsewhere in the viewer. RefreshView rebuilds the list
 * only when the active document is a different object. A rebuild clears the list, sizes the
 * thumbnails from the first page, then renders each page into an ImageList bitmap keyed "Page N"
 * and adds an item whose Name is N and whose Tag is the page. SelectPage maps a page number or
 * page object to that item. When the user's selection changes, the handler records the active
 * page, refreshes the page view pane and raises SelectionChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Viewer.Components
{
    public partial class ThumbnailsPane : UserControl
    {
        /// <summary>
        /// Key into the control's Events list under which SelectionChanged handlers are stored.
        /// </summary>
        private static readonly object SelectionChangedEvent = new object();

        private enum ThumbnailSizeMode : int
        {
            Small = 0,
            Large = 1,
        }
        
        private const ThumbnailSizeMode m_smThumbnailSizeMode = ThumbnailSizeMode.Large;

        /// <summary>
        /// Document the thumbnails were last built for. RefreshView compares it by reference with
        /// ActiveDocument to decide whether to rebuild, and InitializeView resets it to null so the
        /// next refresh rebuilds.
        /// </summary>
        private RMCElement m_objCurrentDocument;
        /// <summary>
        /// Item last clicked by the mouse. PageNumber falls back to it when the ListView has no
        /// selection, and RefreshView points it at the first item after a rebuild.
        /// </summary>
        private ListViewItem m_lviSelected;

        /// <summary>
        /// Fixed width that InitializeThumbnailSize first fits the first page to.
        /// </summary>
        internal int ThumbnailMaxWidth
        {
            get
            {
                int t = 128;
                return t;
            }
        }

        // Determine the thumbnail max height
        internal int ThumbnailMaxHeight
        {
            // Height cap: when fitting to the width gives a taller thumbnail, the size is refit to
            // this height.
            get
            {
                int t = 256;
                return t;
            }
        }
        
        /// <summary>
        /// Read through the top-level Taceo form on each access, so it reflects whatever the
        /// documents pane has active now, not the document the thumbnails were built from.
        /// </summary>
        internal RMCElement ActiveDocument
        {
            get
            {
                return Taceo.Viewer.DocumentsPane.ActiveDocument;
            }
        }

        /// <summary>
        /// Zero when there is no viewer, that is, no active document or one that is neither an
        /// RMCFileNode nor an RMCMultiFileNode.
        /// </summary>
        internal int TotalPages
        {
            get
            {
                if ((DocumentViewer == null) || (DocumentViewer.pTotalPages.Equals(0)))
                { return 0; }
                return DocumentViewer.pTotalPages;
            }
        }

        /// <summary>
        /// One-based page number of the selected thumbnail, parsed from the item's Name; zero means
        /// none.
        /// </summary>
        internal int PageNumber
        {
            get
            {
                int page;
                // With an empty selection, the last clicked item is used, accepted only if its
                // number still lies between 1 and the item count.
                if (View.SelectedItems.Count.Equals(0))
                {
                    if (m_lviSelected == null) { return 0; }
                    page = int.Parse(m_lviSelected.Name);
                    if (1 <= page && page <= View.Items.Count) { return page; }
                    else { return 0; }
                }
                
                ListViewItem lvi = this.SelectedListViewItem;
                if (lvi == null) { return 0; }
                return int.Parse(lvi.Name);
            }
            set
            {
                // Clamps into 0..TotalPages: with 10 pages, 12 becomes 10 and -3 becomes 0, which
                // SelectPage(int) treats as clearing the selection.
                value = Math.Max(0, value);
                value = Math.Min(value, TotalPages);
                // Skipping an unchanged value avoids clearing and reselecting, which would fire
                // SelectedIndexChanged again.
                if (this.PageNumber.Equals(value)) { return; }
                SelectPage(value);
            }
        }

        private DocViewer.Page m_objActivePage;
        /// <summary>
        /// Page shown in the page view. When unset, it defaults to the first page (index 0) once a
        /// viewer with pages exists, and RefreshView clears it when the document changes.
        /// </summary>
        internal DocViewer.Page ActivePage
        {
            get
            {
                if ((m_objActivePage == null)&&(DocumentViewer != null))
                {
                    if (!TotalPages.Equals(0))
                    {
                        m_objActivePage = DocumentViewer.GetPage(0);
                    }
                }
                return m_objActivePage;                
            }
        }

        internal ListViewItem SelectedListViewItem
        {
            get
            {
                // Only the first selected item is returned; MultiSelect is off in the designer, so
                // at most one is expected.
                foreach (ListViewItem tn in View.SelectedItems)
                {
                    if (tn.Selected) { return tn; }
                }
                return null;
            }
        }

        /// <summary>
        /// The page object stored in the selected item's Tag, or null when nothing is selected or
        /// the Tag is not a page.
        /// </summary>
        internal DocViewer.Page SelectedPage
        {
            get
            {
                if (View.SelectedItems.Count.Equals(0)) { return null; }
                ListViewItem lvi = this.SelectedListViewItem;
                if (lvi != null)
                {
                    return lvi.Tag as DocViewer.Page;
                }
                else
                {
                    return View.SelectedItems[0].Tag as DocViewer.Page;
                }
            }
        }

        /// <summary>
        /// Cast of the top-level form: null while the pane is not inside a form, and an
        /// InvalidCastException if the top-level control is another type.
        /// </summary>
        internal Taceo Taceo
        {
            get
            {
                return (Taceo)(this.TopLevelControl);
            }
        }

        private DocViewer m_objDocumentViewer;
        /// <summary>
        /// Created lazily from the active document and cached. The cache is not tied to a document,
        /// so RefreshView and InitializeView set it to null before a different document is read.
        /// </summary>
        internal DocViewer DocumentViewer
        {
            get
            {
                if (ActiveDocument == null) { return null; }
                if (m_objDocumentViewer == null)
                {
                    if (ActiveDocument is RMCFileNode)
                    {
                        m_objDocumentViewer = ((RMCFileNode)ActiveDocument).GetDocViewer();
                    }
                    else if (ActiveDocument is RMCMultiFileNode)
                    {
                        m_objDocumentViewer = ((RMCMultiFileNode)ActiveDocument).GetDocViewer();
                    }
                }
                return m_objDocumentViewer;
            }
        }

        /// <summary>
        /// Size of each thumbnail bitmap and of the ImageList; 0x0 until InitializeThumbnailSize
        /// runs.
        /// </summary>
        private Size m_sThumbnailSize = new Size(0, 0);
        public ThumbnailsPane()
        {
            InitializeComponent();
            InitializeResources();
            InitializeEvents();
            this.DoubleBuffered = true;
        }

        private void InitializeResources()
        {
        }

        private void InitializeEvents()
        {
        }

        //Clear all thumbnails from the thumbnail pane view
        internal void InitializeView()
        {
            //Clear ImageList
            m_lstImages.Images.Clear();
            // Set each time the view is cleared, so images added afterwards use 32-bit colour
            // instead of the designer's 8-bit.
            m_lstImages.ColorDepth = ColorDepth.Depth32Bit;
            //Clear ListView
            View.Items.Clear();
            m_objCurrentDocument = null;
            m_objDocumentViewer = null;
        }
        //Populate the thumbnail view with the thumbnails from the selected document
        internal void RefreshView()
        {
            // With nothing to show, the list is emptied and the remembered click dropped, so
            // PageNumber returns 0.
            if ((ActiveDocument == null)||(TotalPages.Equals(0))){InitializeView(); m_lviSelected = null; return;}
            // Rebuild only when the active document is a different object. The same document keeps
            // its existing bitmaps and only has its selection resynchronised below.
            if (!object.ReferenceEquals(m_objCurrentDocument, ActiveDocument))
            {
                InitializeView();
                m_objDocumentViewer = null;
                m_objActivePage = null;
                // The size must be set before AddPage, which renders every bitmap at it.
                InitializeThumbnailSize();
                // AddPage takes one-based page numbers while GetPage takes a zero-based index, so
                // page i+1 comes from GetPage(i).
                for (int i = 0; i < TotalPages; i ++)
                {
                    AddPage(i + 1, DocumentViewer.GetPage(i));
                }
                m_objCurrentDocument = ActiveDocument;
                if (View.Items.Count >= 1) { m_lviSelected = View.Items[0]; }
                else { m_lviSelected = null; }
            }
            // An active page left over from the previous document is not among the items; dropping
            // it lets ActivePage default to the new document's first page.
            if (!ContainsPage(ActivePage)) { m_objActivePage = null; }
            SelectPage(ActivePage);
            // With no page to select, no SelectedIndexChanged will fire, so the page view is
            // refreshed here directly.
            if (ActivePage == null) { Taceo.Viewer.PageViewPane.RefreshView(); }
        }

        public int OptimalWidth
        {
            get
            {
                int w = 179;
                return w;
            }
        }

        /// <summary>
        /// Fits the first page into the 128 by 256 box. A 612 by 792 page gives ratio 128/612 ≈
        /// 0.209 and height 165, so 128x165. A 100 by 400 page gives height 512, over the cap, so
        /// height becomes 256, ratio 0.64 and width 64. The size stays 0x0 when there are no pages.
        /// </summary>
        private void InitializeThumbnailSize()
        {
            m_sThumbnailSize.Width = 0;
            m_sThumbnailSize.Height = 0;
            if ((ActiveDocument == null)||(TotalPages.Equals(0))) { return; }            
            DocViewer.Page extract = DocumentViewer.GetPage(0);
            if (extract == null) { return; }
            m_sThumbnailSize.Width = ThumbnailMaxWidth;
            float ratio = (float)m_sThumbnailSize.Width / (float)extract.pWidth;
            m_sThumbnailSize.Height = (int)(extract.pHeight * ratio);
            if (ThumbnailMaxHeight < m_sThumbnailSize.Height)
            {
                m_sThumbnailSize.Height = ThumbnailMaxHeight;
                ratio = (float)m_sThumbnailSize.Height / (float)extract.pHeight;
                m_sThumbnailSize.Width = (int)(extract.pWidth * ratio);
            }
            m_lstImages.ImageSize = m_sThumbnailSize;
        }

        /// <summary>
        /// Linear scan that matches pages by the item's Tag.
        /// </summary>
        private bool ContainsPage(DocViewer.Page page)
        {
            if (page == null) { return false; }
            if (View.Items.Count.Equals(0)) { return false; }
            foreach (ListViewItem lvi in View.Items)
            {
                if (lvi.Tag.Equals(page)) { return true; }
            }
            return false;
        }

        /// <summary>
        /// When the Taceo form does not allow thumbnails for this document, AddPage still adds the
        /// item but leaves its bitmap blank apart from the border.
        /// </summary>
        private bool CanSeeThumbnail()
        {
            if (ActiveDocument == null) { return false; }
            return this.Taceo.CanSeeThumbnails(ActiveDocument);         
        }

        //Add a thumbnail representing the given page to the thumbnail pane view
        private void AddPage(int pagenumber, DocViewer.Page page)
        {
            // Null and duplicate pages are ignored. The image key is the item text, e.g. "Page 3",
            // so an existing bitmap for that key is reused rather than redrawn.
            if (page == null) { return; }
            if (ContainsPage(page)) { return; }
            ListViewItem lvi = new ListViewItem();
            lvi.Name = pagenumber.ToString();
            lvi.Text = "Page " + lvi.Name;
            lvi.Tag = page;
            lvi.ImageKey = lvi.Text;
            if (!m_lstImages.Images.ContainsKey(lvi.ImageKey))
            {
                // Scale from page units to thumbnail pixels, based on width. In the height-capped
                // case the thumbnail width was itself derived from the height ratio, so this ratio
                // nearly equals it.
                float ratio = (float)m_sThumbnailSize.Width / (float)page.pWidth;
                Bitmap bm = new Bitmap(m_sThumbnailSize.Width, m_sThumbnailSize.Height);
                using (Graphics cg = Graphics.FromImage(bm))
                {
                    cg.SmoothingMode = SmoothingMode.AntiAlias;
                    cg.ScaleTransform(ratio, ratio);
                    if (CanSeeThumbnail()) { page.Draw(cg); }
                    // The transform is reset so the border is drawn in bitmap pixels; the -1 keeps
                    // the one-pixel outline inside the bitmap's last row and column.
                    cg.ResetTransform();
                    cg.DrawRectangle(Pens.Gray, 0, 0, m_sThumbnailSize.Width - 1, m_sThumbnailSize.Height - 1);
                }
                m_lstImages.Images.Add(lvi.ImageKey, bm);
            }
            View.Items.Add(lvi);
        }

        //Remove the thumbnail with the page to the thumbnail pane view
        private void RemovePage(DocViewer.Page page)
        {
            if (page == null) { return; }
            if (!ContainsPage(page)) { return; }
            // -1 marks not found, though ContainsPage above has already confirmed a match.
            int i = -1;
            foreach (ListViewItem lvi in View.Items)
            {
                if (lvi.Tag.Equals(page))
                { i = View.Items.IndexOf(lvi); break; }
            }
            if (!i.Equals(-1))
            {
                View.Items.RemoveAt(i);
            }
        }
        
        //Select a thumbnail in the thumbnail pane view having the given page number
        private void SelectPage(int pagenumber)
        {
            // Zero clears the selection, and numbers outside 0..item count or with no item of that
            // Name are ignored. Otherwise the number is mapped to its page and selected through
            // the page overload.
            if (View.Items.Count.Equals(0)) { return; }
            if ((0 > pagenumber) || (View.Items.Count < pagenumber)) { return; }
            if (pagenumber.Equals(0)) { View.SelectedItems.Clear(); return; }
            if (!View.Items.ContainsKey(pagenumber.ToString())) { return; }
            SelectPage(View.Items[pagenumber.ToString()].Tag as DocViewer.Page);
        }

        //Select a thumbnail in the thumbnail pane view having the given page
        private void SelectPage(DocViewer.Page page)
        {
            // Returning when the page is already selected avoids clearing and re-setting the
            // selection, which would raise SelectedIndexChanged twice.
            if (SelectedPage == page) { return; }
            View.SelectedItems.Clear();
            if (page == null) { return; }
            if (!ContainsPage(page)) { return; }
            foreach (ListViewItem lvi in View.Items)
            {
                // Setting Selected on every item also deselects the items that do not match.
                lvi.Selected = lvi.Tag.Equals(page);
            }
        }

        public void EnsurePageVisible(int pageNumber)
        {
            // Item index is the page number minus one, which relies on RefreshView adding items in
            // page order; page 1 is item 0.
            if (1 <= pageNumber && pageNumber <= View.Items.Count)
            {
                View.EnsureVisible(pageNumber - 1);
            }
        }

        //The selected index on the thumbnail pane view changed
        private void m_lvView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The ListView raises this also when an item is deselected; with no selected page
            // there is nothing to show.
            if (SelectedPage == null) { return; }
            ListViewItem lvi = this.SelectedListViewItem;
            int page = int.Parse(lvi.Name);
            // The page view pane reads ActivePage, so it is set before the pane is refreshed and
            // moved. The event is raised last, with the one-based number from the item's name.
            m_objActivePage = SelectedPage;
            Taceo.Viewer.PageViewPane.RefreshView();
            Taceo.Viewer.PageViewPane.DoMove();
            OnSelectionChanged(new PageSelectionChangedEventArgs(page, SelectedPage));
        }

        //The mouse is pressed triggering recordation of the listviewitem
        private void m_lvView_MouseClick(object sender, MouseEventArgs e)
        {
            // Reads the current cursor position rather than the event's coordinates. GetItemAt
            // returns null when the click misses every item, which clears the remembered item.
            Point point = m_lvView.PointToClient(Control.MousePosition);
            m_lviSelected = m_lvView.GetItemAt(point.X, point.Y);
        }

        public event PageSelectionChangedEventHandler SelectionChanged
        {
            // Handlers live in the Component.Events list under SelectionChangedEvent rather than
            // in a delegate field.
            add { Events.AddHandler(ThumbnailsPane.SelectionChangedEvent, value); }
            remove { Events.RemoveHandler(ThumbnailsPane.SelectionChangedEvent, value); }
        }

        protected virtual void OnSelectionChanged(PageSelectionChangedEventArgs e)
        {
            PageSelectionChangedEventHandler handler = (
                PageSelectionChangedEventHandler)Events[ThumbnailsPane.SelectionChangedEvent];
            // Null when no handler has subscribed.
            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal TELVILIO.Taceo.Controls.PaneLabel MenuBar
        {
            get
            {
                return m_msMenuBar;
            }
        }
        internal System.Windows.Forms.ContextMenuStrip Menu
        {
            get
            {
                return m_cmMenu;
            }
        }
        internal System.Windows.Forms.ListView View
        {
            get
            {
                return m_lvView;
            }
        }
    }
}
