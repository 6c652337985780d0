using System;
using System.Windows.Forms;

using TELVILIO.Taceo.Components.Viewer.Controls;

namespace TELVILIO.Taceo.Components.Viewer.Components
{
	/// <summary>
	/// The page view of the viewer: hosts the OverlayPanel that draws the page picked in the
	/// thumbnails pane, and holds the view's size mode, zoom percent and rotation. Percent and
	/// Degree are what the viewer tool bar shows; a change of either, or of the size mode, raises
	/// PageViewChanged.
	/// </summary>
	public class PageViewPane : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Key for this event in the control's Events list.
		/// </summary>
		private static readonly object PageViewChangedEvent = new object();

		/// <summary>
		/// The zoom range of the page zoom box, in percent.
		/// </summary>
		private const double MINIMUM_PERCENT = 10;
		private const double MAXIMUM_PERCENT = 1600;

		/// <summary>
		/// One clockwise or counterclockwise step, in degrees.
		/// </summary>
		private const double ROTATION_STEP = 90;

		private System.ComponentModel.IContainer components = null;
		private OverlayPanel m_opOverlay;

		private TaceoSizeMode m_smSizeMode = TaceoSizeMode.Actual;
		private TaceoRotationMode m_rmRotationMode = TaceoRotationMode.RotateOff;
		private TaceoPageMode m_pmPageMode = TaceoPageMode.Single;
		private double m_dPercent = 100;
		private double m_dDegree = 0;
		private DocViewer.Page m_objPage;
		private Form m_frmHost;

		public PageViewPane()
		{
			InitializeComponent();
			InitializeEvents();
			this.DoubleBuffered = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.HostForm = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.m_opOverlay = new TELVILIO.Taceo.Components.Viewer.Controls.OverlayPanel();
			this.SuspendLayout();
			// 
			// m_opOverlay
			// 
			this.m_opOverlay.AutoScroll = true;
			this.m_opOverlay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_opOverlay.Location = new System.Drawing.Point(0, 0);
			this.m_opOverlay.Name = "m_opOverlay";
			this.m_opOverlay.Size = new System.Drawing.Size(623, 350);
			this.m_opOverlay.TabIndex = 0;
			// 
			// PageViewPane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.m_opOverlay);
			this.Name = "PageViewPane";
			this.Size = new System.Drawing.Size(623, 350);
			this.ResumeLayout(false);
		}
		#endregion

		private void InitializeEvents()
		{
			this.m_opOverlay.Resize += new EventHandler(this.m_opOverlay_Resize);
		}

		#region Properties

		internal Taceo Taceo
		{
			get
			{
				// The pane must be hosted in a Taceo form, or the cast fails.
				return (Taceo)this.TopLevelControl;
			}
		}

		internal OverlayPanel Overlay
		{
			get { return m_opOverlay; }
		}

		/// <summary>
		/// Actual shows the page at 100 percent and BestFit at the largest percent that shows the
		/// whole page; Custom keeps the percent last set.
		/// </summary>
		public TaceoSizeMode SizeMode
		{
			get { return m_smSizeMode; }
			set
			{
				if (m_smSizeMode.Equals(value)) { return; }
				m_smSizeMode = value;
				if (m_smSizeMode.Equals(TaceoSizeMode.Actual)) { m_dPercent = 100; }
				this.ApplyView();
				OnPageViewChanged(new PageViewChangedEventArgs());
			}
		}

		/// <summary>
		/// The zoom in percent of the page's actual size, held to 10..1600.
		/// </summary>
		public double Percent
		{
			get { return m_dPercent; }
			set
			{
				value = Math.Max(MINIMUM_PERCENT, Math.Min(value, MAXIMUM_PERCENT));
				if (m_dPercent.Equals(value)) { return; }
				m_dPercent = value;
				this.ApplyView();
				OnPageViewChanged(new PageViewChangedEventArgs());
			}
		}

		/// <summary>
		/// How a value assigned to Degree is applied (see TaceoRotationMode).
		/// </summary>
		public TaceoRotationMode RotationMode
		{
			get { return m_rmRotationMode; }
			set { m_rmRotationMode = value; }
		}

		/// <summary>
		/// The page's rotation in degrees, 0..359. The value assigned is taken as the angle with
		/// RotateFromZero, turned one step clockwise with RotateCW (for example 90 gives 180) or
		/// counterclockwise with RotateCCW (0 gives 270), and ignored with RotateOff.
		/// </summary>
		public double Degree
		{
			get { return m_dDegree; }
			set
			{
				switch (m_rmRotationMode)
				{
					case TaceoRotationMode.RotateOff: { return; }
					case TaceoRotationMode.RotateCW: { value += ROTATION_STEP; break; }
					case TaceoRotationMode.RotateCCW: { value -= ROTATION_STEP; break; }
				}
				value = value % 360;
				if (value < 0) { value += 360; }
				if (m_dDegree.Equals(value)) { return; }
				m_dDegree = value;
				this.ApplyView();
				OnPageViewChanged(new PageViewChangedEventArgs());
			}
		}

		public TaceoPageMode PageMode
		{
			get { return m_pmPageMode; }
			set { m_pmPageMode = value; }
		}

		/// <summary>
		/// The page shown, or null when there is none or the active document cannot be rendered.
		/// </summary>
		internal DocViewer.Page SelectedPage
		{
			get { return m_objPage; }
		}

		/// <summary>
		/// Zoom and rotation change what is seen only while the overlay shows a page.
		/// </summary>
		internal bool AllowZoom
		{
			get { return m_objPage != null && m_opOverlay.OverlayAccessible; }
		}

		internal bool AllowRotate
		{
			get { return m_objPage != null && m_opOverlay.OverlayAccessible; }
		}

		/// <summary>
		/// The form the overlay follows: the overlay is placed in screen coordinates, so it is
		/// placed again when the form moves or is activated, and turned off when the form is
		/// deactivated.
		/// </summary>
		private Form HostForm
		{
			set
			{
				if (object.ReferenceEquals(m_frmHost, value)) { return; }
				if (m_frmHost != null)
				{
					m_frmHost.Move -= new EventHandler(this.HostForm_Move);
					m_frmHost.Activated -= new EventHandler(this.HostForm_Move);
					m_frmHost.Deactivate -= new EventHandler(this.HostForm_Deactivate);
				}
				m_frmHost = value;
				if (m_frmHost != null)
				{
					m_frmHost.Move += new EventHandler(this.HostForm_Move);
					m_frmHost.Activated += new EventHandler(this.HostForm_Move);
					m_frmHost.Deactivate += new EventHandler(this.HostForm_Deactivate);
				}
			}
		}
		#endregion

		/// <summary>
		/// Shows the active page of the thumbnails pane when the active document can be rendered,
		/// and no page otherwise.
		/// </summary>
		internal void RefreshView()
		{
			if (this.Taceo == null || this.Taceo.Viewer == null) { return; }
			ThumbnailsPane thumbnails = this.Taceo.Viewer.ThumbnailsPane;
			DocViewer.Page page = null;
			if (thumbnails.ActiveDocument != null && this.Taceo.CanRenderElement(thumbnails.ActiveDocument))
			{
				page = thumbnails.ActivePage;
			}
			if (!object.ReferenceEquals(m_objPage, page))
			{
				m_objPage = page;
				// A new page scrolls back to the top-left.
				m_opOverlay.CurrentPage = page;
			}
			this.ApplyView();
			this.DoMove();
		}

		/// <summary>
		/// Empties the view when the envelope is closed.
		/// </summary>
		internal void ClearViewport()
		{
			m_objPage = null;
			m_opOverlay.Clear();
			m_opOverlay.DoSafeRender(true);
			m_opOverlay.Invalidate();
		}

		/// <summary>
		/// Turns the overlay on in viewer mode and places it again over the panel.
		/// </summary>
		internal void DoMove()
		{
			if (this.Taceo == null || !this.Taceo.DisplayMode.Equals(TaceoDisplayMode.Viewer) || !this.Visible)
			{
				return;
			}
			m_opOverlay.TurnOnIfOff();
			m_opOverlay.DoSafeRender(false);
		}

		/// <summary>
		/// Hands rotation and zoom to the overlay. The rotation comes first, because the best-fit
		/// percent is computed for the rotated page. The percent is relative to the document
		/// viewer's actual size, which its zoom modifier scales (1.25 for PDF pages).
		/// </summary>
		private void ApplyView()
		{
			if (m_objPage == null) { return; }
			float modifier = this.ZoomModifier;
			m_opOverlay.RotateFrom(0f, (float)m_dDegree);
			if (m_smSizeMode.Equals(TaceoSizeMode.BestFit))
			{
				m_dPercent = Math.Max(MINIMUM_PERCENT, Math.Min(m_opOverlay.ComputeBestFitPercent() / modifier, MAXIMUM_PERCENT));
			}
			m_opOverlay.ZoomFactor = (float)(m_dPercent / 100 * modifier);
			m_opOverlay.ZoomChanged();
		}

		private float ZoomModifier
		{
			get
			{
				if (this.Taceo == null || this.Taceo.Viewer == null) { return 1.0f; }
				DocViewer viewer = this.Taceo.Viewer.ThumbnailsPane.DocumentViewer;
				return (viewer == null) ? 1.0f : viewer.pZoomModifier;
			}
		}

		/// <summary>
		/// In best-fit mode the percent follows the size of the view.
		/// </summary>
		private void m_opOverlay_Resize(object sender, EventArgs e)
		{
			if (!m_smSizeMode.Equals(TaceoSizeMode.BestFit) || m_objPage == null) { return; }
			double percent = m_dPercent;
			this.ApplyView();
			if (!percent.Equals(m_dPercent))
			{
				OnPageViewChanged(new PageViewChangedEventArgs());
			}
		}

		/// <summary>
		/// The handle is made once the pane sits in its form, so the form is found here.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			this.HostForm = this.FindForm();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// The overlay is drawn over the screen, so it is turned off when the page view is
			// hidden, for example in editor mode.
			if (!this.Visible)
			{
				m_opOverlay.TurnOff();
			}
		}

		private void HostForm_Move(object sender, EventArgs e)
		{
			this.DoMove();
		}

		private void HostForm_Deactivate(object sender, EventArgs e)
		{
			m_opOverlay.TurnOff();
			m_opOverlay.Invalidate();
		}

		public event PageViewChangedEventHandler PageViewChanged
		{
			add { Events.AddHandler(PageViewPane.PageViewChangedEvent, value); }
			remove { Events.RemoveHandler(PageViewPane.PageViewChangedEvent, value); }
		}

		protected virtual void OnPageViewChanged(PageViewChangedEventArgs e)
		{
			PageViewChangedEventHandler handler = (PageViewChangedEventHandler)Events[PageViewPane.PageViewChangedEvent];
			if (handler != null)
			{
				handler(this, e);
			}
		}
	}
}
