/*
 * Builds a WinForms tool strip for paging, zooming, rotating and toggling panes in the viewer
 * hosted by the top-level Taceo form. Clicks and the events of the three custom items write
 * straight into Taceo.Viewer or its PageViewPane. Most handlers then call RefreshView, which reads
 * that state back into the items and also refreshes the menu bar. Every path goes through the
 * Taceo property, so the strip only works once it sits inside a Taceo form; RefreshView returns
 * early before then, but the handlers make no such check.
 */
namespace TELVILIO.Taceo.Components.CommandBars
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	using TELVILIO.Taceo;
	using TELVILIO.Taceo.Components.CommandBars.Controls;

	public class ViewerToolBar : ToolStrip
	{
		#region Designer Generated Components

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripButton m_tiFirstPage;
		private System.Windows.Forms.ToolStripButton m_tiPreviousPage;
		private TELVILIO.Taceo.Components.CommandBars.Controls.PageNumberTextBox m_tiPageNumber;
		private System.Windows.Forms.ToolStripButton m_tiNextPage;
		private System.Windows.Forms.ToolStripButton m_tiLastPage;
		private System.Windows.Forms.ToolStripSeparator m_tiSeparator1;
		private System.Windows.Forms.ToolStripButton m_tiZoomIn;
		private System.Windows.Forms.ToolStripButton m_tiZoomOut;
		private TELVILIO.Taceo.Components.CommandBars.Controls.PageZoomComboBox m_tiPageZoom;
		private System.Windows.Forms.ToolStripSeparator m_tiSeparator2;
		private System.Windows.Forms.ToolStripButton m_tiRotateCW;
		private System.Windows.Forms.ToolStripButton m_tiRotateCCW;
		private TELVILIO.Taceo.Components.CommandBars.Controls.PageRotateComboBox m_tiPageRotate;
		private System.Windows.Forms.ToolStripSeparator m_tiSeparator3;
		private System.Windows.Forms.ToolStripButton m_tiActualSize;
		private System.Windows.Forms.ToolStripButton m_tiBestFit;
		private System.Windows.Forms.ToolStripSeparator m_tiSeparator4;
		private System.Windows.Forms.ToolStripButton m_tiDocuments;
		private System.Windows.Forms.ToolStripButton m_tiThumbnails;

		#endregion
		
		internal bool Hidden;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null))
				components.Dispose();

			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates every item and sets its look and click handler, then adds them all with
		/// AddRange. The order of that array is the left-to-right order on the strip, which is why
		/// counterclockwise rotation shows before clockwise even though it is configured after it.
		/// Layout is suspended around the whole setup so the strip is laid out once at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_tiPageNumber = new TELVILIO.Taceo.Components.CommandBars.Controls.PageNumberTextBox();
			this.m_tiSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.m_tiPageZoom = new TELVILIO.Taceo.Components.CommandBars.Controls.PageZoomComboBox();
			this.m_tiSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_tiPageRotate = new TELVILIO.Taceo.Components.CommandBars.Controls.PageRotateComboBox();
			this.m_tiSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_tiSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.m_tiFirstPage = new System.Windows.Forms.ToolStripButton();
			this.m_tiPreviousPage = new System.Windows.Forms.ToolStripButton();
			this.m_tiNextPage = new System.Windows.Forms.ToolStripButton();
			this.m_tiLastPage = new System.Windows.Forms.ToolStripButton();
			this.m_tiZoomIn = new System.Windows.Forms.ToolStripButton();
			this.m_tiZoomOut = new System.Windows.Forms.ToolStripButton();
			this.m_tiRotateCW = new System.Windows.Forms.ToolStripButton();
			this.m_tiRotateCCW = new System.Windows.Forms.ToolStripButton();
			this.m_tiActualSize = new System.Windows.Forms.ToolStripButton();
			this.m_tiBestFit = new System.Windows.Forms.ToolStripButton();
			this.m_tiDocuments = new System.Windows.Forms.ToolStripButton();
			this.m_tiThumbnails = new System.Windows.Forms.ToolStripButton();
			this.SuspendLayout();
			// 
			// m_tiPageNumber
			// 
			this.m_tiPageNumber.CurrentPage = 0;
			this.m_tiPageNumber.Name = "m_tiPageNumber";
			this.m_tiPageNumber.Preposition = " of ";
			this.m_tiPageNumber.Size = new System.Drawing.Size(100, 26);
			this.m_tiPageNumber.Text = "0 of 0";
			this.m_tiPageNumber.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.m_tiPageNumber.ToolTipText = "Page Number";
			this.m_tiPageNumber.TotalPages = 0;
			// 
			// m_tiSeparator1
			// 
			this.m_tiSeparator1.Name = "m_tiSeparator1";
			this.m_tiSeparator1.Size = new System.Drawing.Size(6, 26);
			// 
			// m_tiPageZoom
			// 
			this.m_tiPageZoom.Maximum = 1600;
			this.m_tiPageZoom.Minimum = 10;
			this.m_tiPageZoom.Name = "m_tiPageZoom";
			this.m_tiPageZoom.Percent = 100;
			this.m_tiPageZoom.Size = new System.Drawing.Size(100, 26);
			this.m_tiPageZoom.Symbol = "%";
			this.m_tiPageZoom.Text = "100%";
			// 
			// m_tiSeparator2
			// 
			this.m_tiSeparator2.Name = "m_tiSeparator2";
			this.m_tiSeparator2.Size = new System.Drawing.Size(6, 26);
			// 
			// m_tiPageRotate
			// 
			this.m_tiPageRotate.Degree = 0;
			this.m_tiPageRotate.Maximum = 360;
			this.m_tiPageRotate.Minimum = 0;
			this.m_tiPageRotate.Name = "m_tiPageRotate";
			this.m_tiPageRotate.Size = new System.Drawing.Size(100, 26);
			this.m_tiPageRotate.Symbol = "°";
			this.m_tiPageRotate.Text = "0°";
			// 
			// m_tiSeparator3
			// 
			this.m_tiSeparator3.Name = "m_tiSeparator3";
			this.m_tiSeparator3.Size = new System.Drawing.Size(6, 26);
			// 
			// m_tiSeparator4
			// 
			this.m_tiSeparator4.Name = "m_tiSeparator4";
			this.m_tiSeparator4.Size = new System.Drawing.Size(6, 26);
			// 
			// m_tiFirstPage
			// 
			this.m_tiFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiFirstPage.Image = global::TELVILIO.Taceo.Properties.Resources.FirstPage;
			this.m_tiFirstPage.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiFirstPage.Name = "m_tiFirstPage";
			this.m_tiFirstPage.Size = new System.Drawing.Size(23, 23);
			this.m_tiFirstPage.Text = "First Page";
			this.m_tiFirstPage.ToolTipText = "First Page";
			this.m_tiFirstPage.Click += new System.EventHandler(this.m_tiFirstPage_Click);
			// 
			// m_tiPreviousPage
			// 
			this.m_tiPreviousPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiPreviousPage.Image = global::TELVILIO.Taceo.Properties.Resources.PreviousPage;
			this.m_tiPreviousPage.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiPreviousPage.Name = "m_tiPreviousPage";
			this.m_tiPreviousPage.Size = new System.Drawing.Size(23, 23);
			this.m_tiPreviousPage.Text = "Previous Page";
			this.m_tiPreviousPage.ToolTipText = "Previous Page";
			this.m_tiPreviousPage.Click += new System.EventHandler(this.m_tiPreviousPage_Click);
			// 
			// m_tiNextPage
			// 
			this.m_tiNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiNextPage.Image = global::TELVILIO.Taceo.Properties.Resources.NextPage;
			this.m_tiNextPage.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiNextPage.Name = "m_tiNextPage";
			this.m_tiNextPage.Size = new System.Drawing.Size(23, 23);
			this.m_tiNextPage.Text = "Next Page";
			this.m_tiNextPage.ToolTipText = "Next Page";
			this.m_tiNextPage.Click += new System.EventHandler(this.m_tiNextPage_Click);
			// 
			// m_tiLastPage
			// 
			this.m_tiLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiLastPage.Image = global::TELVILIO.Taceo.Properties.Resources.LastPage;
			this.m_tiLastPage.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiLastPage.Name = "m_tiLastPage";
			this.m_tiLastPage.Size = new System.Drawing.Size(23, 23);
			this.m_tiLastPage.Text = "Last Page";
			this.m_tiLastPage.ToolTipText = "Last Page";
			this.m_tiLastPage.Click += new System.EventHandler(this.m_tiLastPage_Click);
			// 
			// m_tiZoomIn
			// 
			this.m_tiZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiZoomIn.Image = global::TELVILIO.Taceo.Properties.Resources.ZoomIn;
			this.m_tiZoomIn.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiZoomIn.Name = "m_tiZoomIn";
			this.m_tiZoomIn.Size = new System.Drawing.Size(23, 23);
			this.m_tiZoomIn.Text = "Zoom In";
			this.m_tiZoomIn.ToolTipText = "Zoom In";
			this.m_tiZoomIn.Click += new System.EventHandler(this.m_tiZoomIn_Click);
			// 
			// m_tiZoomOut
			// 
			this.m_tiZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiZoomOut.Image = global::TELVILIO.Taceo.Properties.Resources.ZoomOut;
			this.m_tiZoomOut.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiZoomOut.Name = "m_tiZoomOut";
			this.m_tiZoomOut.Size = new System.Drawing.Size(23, 23);
			this.m_tiZoomOut.Text = "Zoom Out";
			this.m_tiZoomOut.ToolTipText = "Zoom Out";
			this.m_tiZoomOut.Click += new System.EventHandler(this.m_tiZoomOut_Click);
			// 
			// m_tiRotateCW
			// 
			this.m_tiRotateCW.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiRotateCW.Image = global::TELVILIO.Taceo.Properties.Resources.RotateCW;
			this.m_tiRotateCW.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiRotateCW.Name = "m_tiRotateCW";
			this.m_tiRotateCW.Size = new System.Drawing.Size(23, 23);
			this.m_tiRotateCW.Text = "Rotate Clockwise";
			this.m_tiRotateCW.ToolTipText = "Rotate Clockwise";
			this.m_tiRotateCW.Click += new System.EventHandler(this.m_tiRotateCW_Click);
			// 
			// m_tiRotateCCW
			// 
			this.m_tiRotateCCW.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiRotateCCW.Image = global::TELVILIO.Taceo.Properties.Resources.RotateCCW;
			this.m_tiRotateCCW.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiRotateCCW.Name = "m_tiRotateCCW";
			this.m_tiRotateCCW.Size = new System.Drawing.Size(23, 23);
			this.m_tiRotateCCW.Text = "Rotate Counterclockwise";
			this.m_tiRotateCCW.ToolTipText = "Rotate Counterclockwise";
			this.m_tiRotateCCW.Click += new System.EventHandler(this.m_tiRotateCCW_Click);
			// 
			// m_tiActualSize
			// 
			this.m_tiActualSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiActualSize.Image = global::TELVILIO.Taceo.Properties.Resources.ActualSize;
			this.m_tiActualSize.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiActualSize.Name = "m_tiActualSize";
			this.m_tiActualSize.Size = new System.Drawing.Size(23, 23);
			this.m_tiActualSize.Text = "Actual Size";
			this.m_tiActualSize.ToolTipText = "Actual Size";
			this.m_tiActualSize.Click += new System.EventHandler(this.m_tiActualSize_Click);
			// 
			// m_tiBestFit
			// 
			this.m_tiBestFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiBestFit.Image = global::TELVILIO.Taceo.Properties.Resources.BestFit;
			this.m_tiBestFit.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiBestFit.Name = "m_tiBestFit";
			this.m_tiBestFit.Size = new System.Drawing.Size(23, 23);
			this.m_tiBestFit.Text = "Best Fit";
			this.m_tiBestFit.ToolTipText = "Best Fit";
			this.m_tiBestFit.Click += new System.EventHandler(this.m_tiBestFit_Click);
			// 
			// m_tiDocuments
			// 
			this.m_tiDocuments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiDocuments.Image = global::TELVILIO.Taceo.Properties.Resources.Thumbnails;
			this.m_tiDocuments.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiDocuments.Name = "m_tiDocuments";
			this.m_tiDocuments.Size = new System.Drawing.Size(23, 23);
			this.m_tiDocuments.Text = "Show/Hide Documents";
			this.m_tiDocuments.ToolTipText = "Show/Hide Documents";
			this.m_tiDocuments.Click += new System.EventHandler(this.m_tiDocuments_Click);
			// 
			// m_tiThumbnails
			// 
			this.m_tiThumbnails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_tiThumbnails.Image = global::TELVILIO.Taceo.Properties.Resources.Documents;
			this.m_tiThumbnails.ImageTransparentColor = System.Drawing.Color.White;
			this.m_tiThumbnails.Name = "m_tiThumbnails";
			this.m_tiThumbnails.Size = new System.Drawing.Size(23, 23);
			this.m_tiThumbnails.Text = "Show/Hide Thumbnails";
			this.m_tiThumbnails.ToolTipText = "Show/Hide Thumbnails";
			this.m_tiThumbnails.Click += new System.EventHandler(this.m_tiThumbnails_Click);
			// 
			// this.Items
			// 
			this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tiFirstPage,
            this.m_tiPreviousPage,
            this.m_tiPageNumber,
            this.m_tiNextPage,
            this.m_tiLastPage,
            this.m_tiSeparator1,
            this.m_tiZoomIn,
            this.m_tiZoomOut,
            this.m_tiPageZoom,
            this.m_tiSeparator2,
            this.m_tiRotateCCW,
            this.m_tiRotateCW,
            this.m_tiPageRotate,
            this.m_tiSeparator3,
            this.m_tiActualSize,
            this.m_tiBestFit,
            this.m_tiSeparator4,
            this.m_tiDocuments,
            this.m_tiThumbnails});
			// 
			// this.
			// 
			this.Size = new System.Drawing.Size(655, 26);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Resolves the hosting form through TopLevelControl on each read. It is null until the
		/// strip is placed in a form, and the cast throws if the top-level form is of another type.
		/// </summary>
		internal Taceo Taceo
		{
			get
			{
				return (Taceo)this.TopLevelControl;
			}
		}

		/// <summary>
		/// InitializeComponent must run before InitializeEvents, since the page, zoom and rotate
		/// items that InitializeEvents subscribes to do not exist until then.
		/// </summary>
		public ViewerToolBar()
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
			this.m_tiPageNumber.PageChanged += m_tiPageNumber_PageChanged;
			this.m_tiPageZoom.ZoomChanged += m_tiPageZoom_ZoomChanged;
			this.m_tiPageRotate.RotationChanged += m_tiPageRotate_RotationChanged;
		}

		internal void RefreshView()
		{
			if (this.Taceo == null)
				return;

			// A fit button is shown only when it would change the mode: in BestFit only Actual
			// Size appears, in Actual only Best Fit appears, and in Custom both do.
			this.ActualSize.Visible = this.Taceo.Viewer.PageViewPane.SizeMode.Equals(TaceoSizeMode.BestFit) || this.Taceo.Viewer.PageViewPane.SizeMode.Equals(TaceoSizeMode.Custom);
			this.BestFit.Visible = this.Taceo.Viewer.PageViewPane.SizeMode.Equals(TaceoSizeMode.Actual) || this.Taceo.Viewer.PageViewPane.SizeMode.Equals(TaceoSizeMode.Custom);
			this.Documents.Checked = this.Taceo.Viewer.DocumentsPaneVisible;
			this.Thumbnails.Checked = this.Taceo.Viewer.ThumbnailsPaneVisible;

			// A page number of 0 disables the whole strip and leaves the item values as they were.
			this.Enabled = 0 < this.Taceo.Viewer.PageNumber;
			if (this.Enabled)
			{
				this.PageNumber.SetValue(this.Taceo.Viewer.PageNumber);
				this.PageNumber.TotalPages = this.Taceo.Viewer.TotalPages;
				this.PageZoom.SetValue(this.Taceo.Viewer.PageViewPane.Percent);
				this.PageRotate.SetValue(this.Taceo.Viewer.PageViewPane.Degree);
				// Example: with 5 pages and page 1 showing, First and Previous are disabled while
				// Next and Last are enabled; with a single page all four stay disabled.
				this.FirstPage.Enabled = 1 < this.Taceo.Viewer.TotalPages && !this.Taceo.Viewer.PageNumber.Equals(1);
				this.NextPage.Enabled = 1 < this.Taceo.Viewer.TotalPages && this.Taceo.Viewer.PageNumber < this.Taceo.Viewer.TotalPages;
				this.PreviousPage.Enabled = 1 < this.Taceo.Viewer.TotalPages && 1 < this.Taceo.Viewer.PageNumber;
				this.LastPage.Enabled = 1 < this.Taceo.Viewer.TotalPages && !this.Taceo.Viewer.PageNumber.Equals(this.Taceo.Viewer.TotalPages);
			}

			// Runs even when the strip is disabled, so the menu bar mirrors the same viewer state.
			this.Taceo.TaceoMenuBar.RefreshView();
		}

		/// <summary>
		/// Used for values taken from the rotate box. The rotation mode is switched to
		/// RotateFromZero before Degree is written, whereas the rotate buttons use RotateCW and
		/// RotateCCW.
		/// </summary>
		internal void SetPageRotation(double degree)
		{
			this.Taceo.Viewer.PageViewPane.RotationMode = TaceoRotationMode.RotateFromZero;
			this.Taceo.Viewer.PageViewPane.Degree = degree;
			this.RefreshView();
		}
		
		/// <summary>
		/// Switches to Custom size mode before writing the percent, so both fit buttons reappear on
		/// refresh; the zoom buttons do the same inline.
		/// </summary>
		internal void SetPageZoom(double percent)
		{
			this.Taceo.Viewer.PageViewPane.SizeMode = TaceoSizeMode.Custom;
			this.Taceo.Viewer.PageViewPane.Percent = percent;
			this.RefreshView();
		}

		private void m_tiPageRotate_RotationChanged(object sender, RotationChangedEventArgs e)
		{
			this.SetPageRotation(e.Current);
		}

		private void m_tiPageZoom_ZoomChanged(object sender, ZoomChangedEventArgs e)
		{
			this.SetPageZoom(e.Current);
		}

		/// <summary>
		/// The page navigation handlers set Viewer.PageNumber and scroll the thumbnail pane to that
		/// page; unlike the other handlers, they do not call RefreshView themselves.
		/// </summary>
		private void m_tiPageNumber_PageChanged(object sender, PageChangedEventArgs e)
		{
			this.Taceo.Viewer.PageNumber = e.Current;
			this.Taceo.Viewer.ThumbnailsPane.EnsurePageVisible(this.Taceo.Viewer.PageNumber);
		}

		private void m_tiFirstPage_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageNumber = 1;
			this.Taceo.Viewer.ThumbnailsPane.EnsurePageVisible(this.Taceo.Viewer.PageNumber);
		}

		private void m_tiPreviousPage_Click(object sender, EventArgs e)
		{
			// This button can only be clicked while enabled, and RefreshView enables it only when
			// the page is above 1.
			this.Taceo.Viewer.PageNumber--;
			this.Taceo.Viewer.ThumbnailsPane.EnsurePageVisible(this.Taceo.Viewer.PageNumber);
		}

		private void m_tiNextPage_Click(object sender, EventArgs e)
		{
			// RefreshView enables this button only while the page is below TotalPages.
			this.Taceo.Viewer.PageNumber++;
			this.Taceo.Viewer.ThumbnailsPane.EnsurePageVisible(this.Taceo.Viewer.PageNumber);
		}

		private void m_tiLastPage_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageNumber = this.Taceo.Viewer.TotalPages;
			this.Taceo.Viewer.ThumbnailsPane.EnsurePageVisible(this.Taceo.Viewer.PageNumber);
		}

		/// <summary>
		/// Steps by 25 points of percent; for example, 100 becomes 125 and 125 becomes 150.
		/// </summary>
		private void m_tiZoomIn_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.SizeMode = TaceoSizeMode.Custom;
			this.Taceo.Viewer.PageViewPane.Percent += 25;
			this.RefreshView();
		}

		private void m_tiZoomOut_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.SizeMode = TaceoSizeMode.Custom;
			this.Taceo.Viewer.PageViewPane.Percent -= 25;
			this.RefreshView();
		}

		/// <summary>
		/// Sets the clockwise mode and then refreshes, so the rotate box shows the pane's resulting
		/// Degree.
		/// </summary>
		private void m_tiRotateCW_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.RotationMode = TaceoRotationMode.RotateCW;
			this.Taceo.Viewer.PageViewPane.Degree += 0;
			this.RefreshView();
		}

		private void m_tiRotateCCW_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.RotationMode = TaceoRotationMode.RotateCCW;
			this.Taceo.Viewer.PageViewPane.Degree -= 0;
			this.RefreshView();
		}

		private void m_tiActualSize_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.SizeMode = TaceoSizeMode.Actual;
			this.RefreshView();
		}

		private void m_tiBestFit_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.SizeMode = TaceoSizeMode.BestFit;
			this.RefreshView();
		}

		/// <summary>
		/// Flips the pane's visibility; RefreshView then sets the button's Checked to match.
		/// </summary>
		private void m_tiDocuments_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.DocumentsPaneVisible = !this.Taceo.Viewer.DocumentsPaneVisible;
			this.RefreshView();
		}

		private void m_tiThumbnails_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.ThumbnailsPaneVisible = !this.Taceo.Viewer.ThumbnailsPaneVisible;
			this.RefreshView();
		}

		/// <summary>
		/// Read-only accessors for the items; RefreshView goes through these rather than through
		/// the fields.
		/// </summary>
		internal ToolStripButton FirstPage
		{
			get
			{
				return this.m_tiFirstPage;
			}
		}
		
		internal ToolStripButton PreviousPage
		{
			get
			{
				return this.m_tiPreviousPage;
			}
		}
		
		internal PageNumberTextBox PageNumber
		{
			get
			{
				return this.m_tiPageNumber;
			}
		}
		
		internal ToolStripButton NextPage
		{
			get
			{
				return this.m_tiNextPage;
			}
		}
		
		internal ToolStripButton LastPage
		{
			get
			{
				return this.m_tiLastPage;
			}
		}
		
		internal ToolStripButton ZoomIn
		{
			get
			{
				return this.m_tiZoomIn;
			}
		}

		internal ToolStripButton ZoomOut
		{
			get
			{
				return this.m_tiZoomOut;
			}
		}

		internal PageZoomComboBox PageZoom
		{
			get
			{
				return this.m_tiPageZoom;
			}
		}

		internal ToolStripButton RotateCW
		{
			get
			{
				return this.m_tiRotateCW;
			}
		}

		internal ToolStripButton RotateCCW
		{
			get
			{
				return this.m_tiRotateCCW;
			}
		}

		internal PageRotateComboBox PageRotate
		{
			get
			{
				return this.m_tiPageRotate;
			}
		}

		internal ToolStripButton ActualSize
		{
			get
			{
				return this.m_tiActualSize;
			}
		}

		internal ToolStripButton BestFit
		{
			get
			{
				return this.m_tiBestFit;
			}
		}

		internal ToolStripButton Documents
		{
			get
			{
				return this.m_tiDocuments;
			}
		}

		internal ToolStripButton Thumbnails
		{
			get
			{
				return this.m_tiThumbnails;
			}
		}
	}
}
