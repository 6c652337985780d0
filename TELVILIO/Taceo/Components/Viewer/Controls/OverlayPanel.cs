using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZalraRio;

using Microsoft.DirectX.DirectDraw;

namespace TELVILIO.Taceo.Components.Viewer.Controls
{
	/// <summary>
	/// OverlayPanel Summary description.
	/// This is the control that is used for displaying documents in the Unified Taceo Viewer.
	/// </summary>
	public class OverlayPanel : System.Windows.Forms.Panel
	{
		#region Message processing globals
		private const int WM_VSCROLL = 0x115;
		private const int WM_HSCROLL = 0x114;
		private const int SB_LINEUP = 0;
		private const int SB_LINEDOWN = 1;
		private const int SB_LINELEFT = 0;
		private const int SB_LINERIGHT = 1;
		private const int SB_PAGELEFT = 2;
		private const int SB_PAGEDOWN = 3;
		private const int SB_PAGEUP = 2;
		private const int SB_PAGERIGHT = 3;
		private const int SB_THUMBPOSITION = 4;
		private const int SB_TOP = 6;
		private const int SB_BOTTOM = 7;
		private const int SB_LEFT = 6;
		private const int SB_RIGHT = 7;
		private const int SB_ENDSCROLL = 8;
		private const int _vscrollSpeed = 5;
		private const int _hscrollSpeed = 5;

		private const int WM_CHAR = 0x0102;
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;
		private const int WM_LBUTTONDBLCLK = 0x0203;
		private const int WM_RBUTTONDBLCLK = 0x0206;
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_MOUSEWHEEL = 0x020A;
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Timer to key scrolling.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// The context menu strip for this overlay panel.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip m_cmMenu;
		/// <summary>
		/// Menu item for showing the actual size.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem m_miActualSize;
		/// <summary>
		/// Menu item for showing the best fit to display.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem m_miBestFit;
		/// <summary>
		/// Static pointer to current OverlayPanel.
		/// Only one OverlayPanel is active at a time.
		/// </summary>
		protected static OverlayPanel mCurrentOverlayPanel;
		/// <summary>
		/// True if the overlay is on, false otherwise.
		/// </summary>
		private bool _overlayOn;
		/// <summary>
		/// Local page variable.  Holds the current page.
		/// </summary>
		private DocViewer.Page _currentPage;
		/// <summary>
		/// Holds the page width.
		/// </summary>
		private int _currentPageWidth;
		/// <summary>
		/// Holds the page height.
		/// </summary>
		private int _currentPageHeight;
		/// <summary>
		/// Returns the width of the page once it has been rotated.
		/// </summary>
		private int _currentPageRotatedWidth;
		/// <summary>
		/// Returns the height of the page once it has been rotated.
		/// </summary>
		private int _currentPageRotatedHeight;
		/// <summary>
		/// Holds the DirectDraw object for the control.
		/// </summary>
		private static Device _graphicsDevice;
		/// <summary>
		/// Overlay initialized or not.
		/// </summary>
		private volatile bool _overlayInitialized;
		/// <summary>
		/// Holds the primary surface for display.
		/// </summary>
		private Surface _primarySurface;
		/// <summary>
		/// Overlay surface for displaying the image.
		/// </summary>
		private Surface _overlaySurface;
		/// <summary>
		/// Back buffer for the overlay.
		/// </summary>
		private Surface _backBufferSurface;
		/// <summary>
		/// Color key to mask out on the image.
		/// </summary>
		private static ColorKey _destinationColorKey;
		/// <summary>
		/// Overlay effects.
		/// </summary>
		private static OverlayEffects _overlayEffects;

		/// <summary>
		/// Instance the overlay caps.
		/// </summary>
		private OverlayCaps _overlayCaps;
		/// <summary>
		/// Holds the document X offset.
		/// </summary>
		private float _documentXOffset;
		/// <summary>
		/// Holds the Y document offset.
		/// </summary>
		private float _documentYOffset;
		/// <summary>
		/// Shown error message overlay in use.
		/// </summary>
		private bool _shownErrorMessageOverlayInUse;
		/// <summary>
		/// Have or have not shown error message overlay - no overlay hardware.
		/// </summary>
		private bool _shownErrorMessageNoOverlayHardware;

		/// <summary>
		/// Do rotation.
		/// </summary>
		private bool _doRotation;
		/// <summary>
		/// Current rotation angle.
		/// </summary>
		private float _currentRotationAngle;
		/// <summary>
		/// Hold on to the last rotation angle.
		/// </summary>
		private float _lastRotationAngle;
		/// <summary>
		/// Current left mouse down.
		/// </summary>
		private bool _leftMouseDown;
		/// <summary>
		/// Doc pane was visible.
		/// </summary>
		private bool _docPaneWasVisible;
		/// <summary>
		/// Thumbnail pane was visible.
		/// </summary>
		private bool _thumbnailPaneWasVisible;
		/// <summary>
		/// Mouse wheel page changes act on every second notification.
		/// </summary>
		private bool skipOnNext;
		/// <summary>
		/// Key page changes act on every second notification.
		/// </summary>
		private bool skipOnNextKeyPress;

		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

		[DllImport("User32.dll", EntryPoint = "GetAsyncKeyState")]
		private static extern short GetAsyncKeyState(int keyCode);

		private bool _overlayAccessible = true;
		private int _overlayWidth = TaceoPrefs.pSingle.OverlayWidth;
		private int _overlayHeight = TaceoPrefs.pSingle.OverlayHeight;
		private Size _overlayMaxSize = new Size();
		private float _documentXScale = 1f;
		private float _documentYScale = 1f;
		/// <summary>
		/// Client size
		/// </summary>
		private Rectangle _oldContainerRect = Rectangle.Empty;
		private string renderErrorCodeString = "undefined";
		private enum RenderError
		{
			RenderErrorNone,
			RenderErrorNoDocument,
			RenderErrorUnrenderable
		}
		#region Zoom/AutoScroll support
		private float _zoomFactor = 1.0f; // 100 percent.
		#endregion

		#region AutoScroll support
		private Point _initScrollPosition = Point.Empty;
		private Point _initMousePoint = Point.Empty;
		#endregion

		/// <summary>
		/// Name of the last key handled.
		/// </summary>
		private string _currentKeyDown = "";
		private Font _plainFont = new Font("Arial", 10.0f);

		#region é Instance creation and cleaning, inits, loads, and clears é

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Release DirectX resources prior to exit.
				DisposeDirectX();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.m_cmMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_miActualSize = new System.Windows.Forms.ToolStripMenuItem();
			this.m_miBestFit = new System.Windows.Forms.ToolStripMenuItem();
			this.m_cmMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Interval = 50;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// m_cmMenu
			// 
			this.m_cmMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_miActualSize,
            this.m_miBestFit});
			this.m_cmMenu.Name = "m_cmMenu";
			this.m_cmMenu.Size = new System.Drawing.Size(127, 48);
			this.m_cmMenu.Opening += new System.ComponentModel.CancelEventHandler(this.m_cmMenu_Opening);
			// 
			// m_miActualSize
			// 
			this.m_miActualSize.Image = global::TELVILIO.Taceo.Properties.Resources.ActualSize;
			this.m_miActualSize.Name = "m_miActualSize";
			this.m_miActualSize.Size = new System.Drawing.Size(126, 22);
			this.m_miActualSize.Text = "Actual Size";
			this.m_miActualSize.Click += new System.EventHandler(this.m_miActualSize_Click);
			// 
			// m_miBestFit
			// 
			this.m_miBestFit.Image = global::TELVILIO.Taceo.Properties.Resources.BestFit;
			this.m_miBestFit.Name = "m_miBestFit";
			this.m_miBestFit.Size = new System.Drawing.Size(126, 22);
			this.m_miBestFit.Text = "Best Fit";
			this.m_miBestFit.Click += new System.EventHandler(this.m_miBestFit_Click);
			// 
			// OverlayPanel
			// 
			this.ContextMenuStrip = this.m_cmMenu;
			this.Leave += new System.EventHandler(this.OverlayPanel_Leave);
			this.m_cmMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Turn on the overlay if it is not already on.
		/// </summary>
		public void TurnOnIfOff()
		{
			if (_overlayOn)
			{
				return;
			}
			TurnOn();
		}

		/// <summary>
		/// TurnOn always rebuilds the DirectX objects and forces a full redraw, even if the overlay
		/// was already on.
		/// </summary>
		public void TurnOn()
		{
			_overlayOn = true;
			DisposeDirectX();
			InitializeDirectX();
			DoSafeRender(true);
		}
		public void TurnOff()
		{
			_overlayOn = false;
			// Turning off also switches to the white background used for the GDI messages.
			OverlayAccessible = false;
			DisposeDirectX();
		}
		public OverlayPanel()
		{
			// This call is required by the Windows Forms Designer.
			InitializeComponent();
			InitCursors();
			this.BackColor = Color.FromArgb(0x10, 0x00, 0x10);
			Load();
			if (!DesignMode)
			{
				// Each new runtime panel takes over the overlay from the previously current panel.
				pCurrentOverlayPanel = this;
			}
			SetCursorToDefault();
		}

		/// <summary>
		/// Get or set the static mCurrentOverlayPanel.
		/// mCurrentOverlayPanel is the OverlayPanel (there is at most one) that currently
		/// owns the DirectX overlay.  Only one of the panels may be active ("current") at any
		/// given time; setting a new one releases the overlay from the panel that had it before.
		/// </summary>
		public static OverlayPanel pCurrentOverlayPanel
		{
			get
			{
				return mCurrentOverlayPanel;
			}
			set
			{
				// Assigning the current panel again does nothing. Without this check, the overlay
				// would be torn down and rebuilt needlessly, and the Disposed handler would be
				// subscribed twice.
				if (ReferenceEquals(mCurrentOverlayPanel, value))
				{
					return;
				}
				if (mCurrentOverlayPanel != null)
				{
					if (mCurrentOverlayPanel.IsDisposed)
					{
						// If it's disposed, we shouldn't get here, but if we do, release its reference so
						// it can be garbage collected.
						mCurrentOverlayPanel = null;
					}
					else
					{
						// The previous owner gives up its surfaces before the new owner creates
						// its own, because only one overlay can be held at a time.
						mCurrentOverlayPanel.Disposed -= new System.EventHandler(OverlayPanel.CurrentOverlayPanelDisposed);
						mCurrentOverlayPanel.DisposeDirectX();
					}
				}
				mCurrentOverlayPanel = value;
				if (mCurrentOverlayPanel != null)
				{
					mCurrentOverlayPanel.InitializeDirectX();
					mCurrentOverlayPanel.RenderDocument(true);
					mCurrentOverlayPanel.Disposed += new System.EventHandler(OverlayPanel.CurrentOverlayPanelDisposed);
				}
			}
		}
		/// <summary>
		/// This releases the DirectX resources when the owning panel is disposed. Events from
		/// panels that are no longer current are ignored.
		/// </summary>
		protected static void CurrentOverlayPanelDisposed(object sender, System.EventArgs e)
		{
			if (!ReferenceEquals(sender, mCurrentOverlayPanel))
			{
				return;
			}
			mCurrentOverlayPanel.DisposeDirectX();
			mCurrentOverlayPanel.Disposed -= new System.EventHandler(OverlayPanel.CurrentOverlayPanelDisposed);
		}
		protected void Load()
		{
			if (DesignMode)
			{
			}
		}

		/// <summary>
		/// Returns the Taceo control that hosts this control.
		/// </summary>
		internal Taceo Taceo
		{
			get
			{
				return (Taceo)this.TopLevelControl;
			}
		}
		#endregion

		[Browsable(false)]
		public bool OverlayAccessible
		{
			get
			{
				return _overlayAccessible;
			}
			set
			{
				_overlayAccessible = value;
				if (_overlayAccessible)
				{
					this.BackColor = Color.FromArgb(0x10, 0x00, 0x10);
				}
				else
				{
					this.BackColor = Color.White;
				}
			}
		}

		[Browsable(false)]
		public int OverlayWidth
		{
			get
			{
				return _overlayWidth;
			}
			set
			{
				// Changing an overlay dimension rebuilds the surfaces right away, so the back
				// buffer matches the new maximum size.
				_overlayWidth = value;
				DisposeDirectX();
				InitializeDirectX();
			}
		}

		[Browsable(false)]
		public int OverlayHeight
		{
			get
			{
				return _overlayHeight;
			}
			set
			{
				_overlayHeight = value;
				DisposeDirectX();
				InitializeDirectX();
			}
		}
		
		#region é Properties é
		/// <summary>
		/// Gets or sets the current page.
		/// </summary>
		public DocViewer.Page CurrentPage
		{
			get
			{
				return _currentPage;
			}
			set
			{
				_currentPage = value;
				if (_currentPage != null)
				{
					_currentPageWidth = _currentPage.pWidth;
					_currentPageHeight = _currentPage.pHeight;
					// A new page always scrolls back to the top-left.
					AutoScrollPosition = new Point(0, 0);
				}
				else
				{
					// With no page, the page size falls back to the control's visible size, so the
					// zoom and scroll maths still give sane values.
					Rectangle containerRectangle = this.RectangleToScreen(this.ClientRectangle);
					_currentPageWidth = containerRectangle.Width;
					_currentPageHeight = containerRectangle.Height;
				}
			}
		} // End CurrentPage Property

		/// <summary>
		/// Gets or sets the ZoomFactor.
		/// </summary>
		[Category("Layout"), Description("Owner does range checking and validation")]
		public float ZoomFactor
		{
			get
			{
				return _zoomFactor;
			}
			set
			{
				// The zoom is clamped to 10 percent through 1600 percent, even though the owner is
				// expected to validate it.
				if (value<0.1f)
				{
					value = 0.1f;
				}
				else if (value>16f)
				{
					value = 16f;
				}
				_zoomFactor = value;
			}
		} // End ZoomFactor Property


		public int ZoomedPageWidth
		{
			get
			{
				// Need the rotated size to determine exact fit if we are rotated.
				if (_doRotation)
				{
					return (int)(_zoomFactor * (float)(_currentPageRotatedWidth));
				}
				else
				{
					return (int)(_zoomFactor * (float)(_currentPageWidth));
				}
			}
		} // End ZoomedPageWidth Property

		public int ZoomedPageHeight
		{
			get
			{
				// Need the rotated size to determine exact fit if we are rotated.
				if (_doRotation)
				{
					return (int)(_zoomFactor * (float)(_currentPageRotatedHeight));
				}
				else
				{
					return (int)(_zoomFactor * (float)(_currentPageHeight));
				}
			}
		} // End ZoomedPageHeight Property

		/// <summary>
		/// Get the current rotation angle.
		/// </summary>
		public float CurrentRotationAngle
		{
			get
			{
				int value;
				// The angle is truncated to whole degrees and then normalized to 0..359. For
				// example, -90 gives 270, -360 gives 0 and 450 gives 90.
				int newValue = (int)_currentRotationAngle;
				if (newValue < 0)
				{
					newValue *= (-1);
					value = newValue % 360;
					value = 360 - value;
					if (value == 360)
					{
						value = 0;
					}
				}
				else
				{
					value = newValue % 360;
				}
				return (float)(value);
			}
		}

		/// <summary>
		/// The background image is disabled, because the key-colour background must stay visible
		/// for the overlay to show.
		/// </summary>
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get
			{
				return null;
			}
			set
			{
				;
			}
		}
		#endregion

		#region Start/stop DirectX methods
		/// <summary>
		/// Initialize DirectX.
		/// </summary>
		private void InitializeDirectX()
		{
			// Assume we are accessible.
			OverlayAccessible = true;
			_graphicsDevice = DirectXDeviceMgr.pSingle.pDevice;
			_overlayCaps = new OverlayCaps();

			if (_overlayCaps.pCapable)
			{
			int maxOverlays = _graphicsDevice.HardwareCaps.MaxVisibleOverlays;

				SurfaceDescription surfaceDescription = new SurfaceDescription();
				surfaceDescription.SurfaceCaps.PrimarySurface = true;
				_primarySurface = new Surface(surfaceDescription, _graphicsDevice);
				try
				{
					// Try to create the widest overlay we can, if that fails adjust the allocated overlay width.
					if (!OverlayInitialize())
					{
						_overlayWidth = 0x2d0;
						_overlayHeight = 0x2d0;
						if (!OverlayInitialize())
						{
							_shownErrorMessageOverlayInUse = true;
							this.OverlayAccessible = false;
							DisposeDirectX();
						}
					}
				}
				// The overlay hardware is already in use.
				catch (Microsoft.DirectX.DirectXException )
				{
					this.DisposeDirectX();
					this._shownErrorMessageOverlayInUse = true;
					this.OverlayAccessible = false;
				}
			}
			else
			{
				// The missing-hardware error is shown only once per panel, even though
				// InitializeDirectX runs again on every turn-on, resize of the overlay or panel
				// switch.
				if (!_shownErrorMessageNoOverlayHardware)
				{
					MessageManager.Error(
						this.Parent,
						Blather.String(
						"MessageNoGraphicsHardware", new object[0]) + " " +
						_overlayCaps.GetOverlayFailureReason());
				}
				_shownErrorMessageNoOverlayHardware = true;
				DisposeDirectX();
				this.OverlayAccessible = false;
			}

		}

		/// <summary>
		/// Dispose DirectX.
		/// </summary>
		private void DisposeDirectX()
		{
			// The initialized flag is cleared first, so a render that runs during teardown returns
			// before touching half-disposed surfaces.
			_overlayInitialized = false;
			DisposeDirectXOverlay();
			if (_primarySurface != null)
			{
				this._primarySurface.Dispose();
				this._primarySurface = null;
			}
			// Do not dispose of this.  It is static and shared with
			// all open taceo controls, so only the reference is released.
			if (_graphicsDevice != null)
			{
				_graphicsDevice = null;
			}
		}

		/// <summary>
		/// Initialize the overlay.
		/// </summary>
		private bool OverlayInitialize()
		{
			if (_primarySurface.PixelFormat.Rgb == false)
			{
				return false;
			}
			int bpp = _primarySurface.PixelFormat.RgbBitCount;
			switch (bpp)
			{
				case 16:
				case 32:
				{
					if (this._overlayWidth == 0 || this._overlayHeight == 0)
					{
						return false;
					}
					_overlayMaxSize.Width = this._overlayWidth;
					_overlayMaxSize.Height = this._overlayHeight;
					// Create the overlay.
					// Query for the best fit one.
					_overlaySurface = OverlayCaps.CreateBestFitOverlay(this._overlayWidth, this._overlayHeight);
					try
					{
						SurfaceDescription backBufferSurfaceDesc = new SurfaceDescription();
						backBufferSurfaceDesc.SurfaceCaps.SystemMemory = true;
						backBufferSurfaceDesc.Width = this._overlayMaxSize.Width;
						backBufferSurfaceDesc.Height = this._overlayMaxSize.Height;
						this._backBufferSurface = new Surface(backBufferSurfaceDesc, _graphicsDevice);
					}
					catch (Microsoft.DirectX.DirectXException)
					{
						return false;
					}

					// Convert the pixel format.
					SurfaceConverter.ePixelFormat pixelFormatID = SurfaceConverter.GetPixelFormatID(this._backBufferSurface);
					if (!SurfaceConverter.IsRGB(pixelFormatID))
					{
						return false;
					}

					// Set destination match color key.
					_destinationColorKey = new ColorKey();
					// If the pixel format matches no case, the key stays 0.
					int matchColor = 0;
					switch (pixelFormatID)
					{
						// This 32-bit key matches the back colour 0x10,0x00,0x10 set in the
						// constructor and in OverlayAccessible. The two must change together, or
						// the overlay becomes invisible. The 16-bit values stand for the same
						// colour in the 16-bit pixel layouts.
						case SurfaceConverter.ePixelFormat.RGBA32: { matchColor = 0x100010; break; }
						case SurfaceConverter.ePixelFormat.R5G6B5: { matchColor = 0x1002; break; }
						case SurfaceConverter.ePixelFormat.R5G5B5A1: { matchColor = 0x802; break; }
					}
					_destinationColorKey.ColorSpaceLowValue = matchColor;
					_destinationColorKey.ColorSpaceHighValue = matchColor;
					_overlayEffects = new OverlayEffects();
					_overlayEffects.DestinationColorKey = _destinationColorKey;

					if (_overlaySurface == null)
					{
						_overlayInitialized = false;
						return false;
					}
					else
					{
						_overlayInitialized = true;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Dispose DirectX overlay.
		/// </summary>
		private void DisposeDirectXOverlay()
		{
			_overlayInitialized = false;
			if (_overlaySurface != null)
			{
				_overlaySurface.Dispose();
				_overlaySurface = null;
			}
			if (this._backBufferSurface != null)
			{
				this._backBufferSurface.Dispose();
				this._backBufferSurface = null;
			}
		}

		/// <summary>
		/// Instance the overlay caps method.
		/// </summary>
		public static OverlayCaps GetOverlayCaps()
		{
			return new OverlayCaps();
		}

		/// <summary>
		/// Clear this control.
		/// </summary>
		public void Clear()
		{
			_currentPage = null;
			_currentPageWidth = 0;
			_currentPageHeight = 0;
			SetScrollBounds();
		}
		#endregion

		#region Render methods

		/// <summary>
		/// Do safe render.
		/// </summary>
		/// <param name="force">
		/// Force rendering or not.
		/// </param>
		public void DoSafeRender(bool force)
		{
			if (!_overlayOn)
			{
				return;
			}
			try
			{
				RenderDocument(force);
			}
			catch (Microsoft.DirectX.DirectDraw.SurfaceLostException )
			{
				DisposeDirectX();
				if (!DesignMode)
				{
					InitializeDirectX();
					RenderDocument(true);
				}
			}
			catch (Microsoft.DirectX.DirectXException)
			{
				// NotInitializedException seems to arise in some modal currency situations, and
				// other things that do not appear to be important.
				// SwitchedFullScreenException shows up in certain switching change situations that are
				// similarly not important.
			}
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// In any mode other than Viewer, the panel paints nothing and the overlay is not
			// refreshed.
			if (Taceo != null && Taceo.DisplayMode != TaceoDisplayMode.Viewer)
			{
				return;
			}
			// With the overlay off, a plain GDI message is drawn instead of page content.
			if (!_overlayOn)
			{
				Graphics graphics = e.Graphics;
				graphics.Clear(Color.White);
				Point point = new Point(10, 10);
				if (CurrentPage == null)
				{
					if (_plainFont != null)
					{
						graphics.DrawString("There are no files to display.", _plainFont, Brushes.Black, point);
					}
				}
				else
				{
					if (_plainFont != null)
					{
						graphics.DrawString("Click on Taceo application to see contents.", _plainFont, Brushes.Black, point);
					}
				}
			}
			else
			{
				DoSafeRender(false);
			}
		}

		/// <summary>
		/// Restore surfaces.
		/// </summary>
		public void RestoreSurfaces()
		{
			_graphicsDevice.RestoreAllSurfaces();
			_graphicsDevice.RestoreDisplayMode();
		}

		/// <summary>
		/// Show that we cannot handle the object and why we cannot
		/// if we can tell.
		/// </summary>
		/// <param name="forceRender">
		/// Force rendering or not.
		/// </param>
		private void ShowUnrenderableMessage(bool forceRender)
		{
			// This uses the same guards as RenderDocument: it needs Viewer mode and live,
			// initialized surfaces.
			if (Taceo == null || Taceo.DisplayMode != TaceoDisplayMode.Viewer
				|| !_overlayInitialized || _backBufferSurface.Disposed || _overlaySurface.Disposed)
				return;
			
			_backBufferSurface.Restore();
			_overlaySurface.Restore();

			// This only runs for the no-page case. With a page present it does nothing.
			if (CurrentPage != null)
				return;
			{
				Rectangle srcRectangle = new Rectangle();

				// Set the destination to match the full size of this control.
				// We need to determine the intersection of the control and the overlay, to do clipping (because overlay must be fully onscreen,
				// per DirectX requirements), then we must translate the scroll bar position to the destination origin (upper left) and the current destination rectangle.
				Rectangle containerRectangle = this.RectangleToScreen(this.ClientRectangle);

				float xScale = 1f;
				float yScale = 1f;
				Rectangle destinationRectangle = new Rectangle(containerRectangle.X, containerRectangle.Y, containerRectangle.Width, containerRectangle.Height);
				Rectangle intersection = destinationRectangle;
				intersection.Intersect(Screen.PrimaryScreen.Bounds);
				intersection.Intersect(containerRectangle);

				// Test for overlay visibility
				if (intersection.Width < 1 || intersection.Height < 1)
				{
					try
					{
						this._overlaySurface.UpdateOverlay(this._primarySurface, OverlayFlags.Hide);
					}
					catch (Microsoft.DirectX.DirectXException )
					{
					}
					return;
				}

				float xOffset = (float)(destinationRectangle.X - intersection.X);
				float yOffset = (float)(destinationRectangle.Y - intersection.Y);
				srcRectangle.X = 0;
				srcRectangle.Y = 0;
				srcRectangle.Width = intersection.Width;
				srcRectangle.Height = intersection.Height;

				// Control rendering for the max image size.
				float widthScale;
				if (srcRectangle.Width > this._overlayMaxSize.Width)
				{
					widthScale = this._overlayMaxSize.Width / (float)(srcRectangle.Width);
					srcRectangle.Width = (int)((float)(srcRectangle.Width) * widthScale);
					xScale = xScale * widthScale;
					xOffset = xOffset * widthScale;
				}
				float heightScale;
				if (srcRectangle.Height > this._overlayMaxSize.Height)
				{
					heightScale = this._overlayMaxSize.Height / (float)(srcRectangle.Height);
					srcRectangle.Height = (int)((float)(srcRectangle.Height) * heightScale);
					yScale = yScale * heightScale;
					yOffset = yOffset * heightScale;
				}

				if (!forceRender)
				{
					forceRender = xScale != _documentXScale || yScale != _documentYScale ||
						xOffset != _documentXOffset || yOffset != _documentYOffset ||
						this._oldContainerRect == Rectangle.Empty ||
						this._oldContainerRect.Width < (int)containerRectangle.Width ||
						this._oldContainerRect.Height < (int)containerRectangle.Height;
				}

				// Determine if the display has changed.
				RenderError renderError = RenderError.RenderErrorNone;
				bool canRenderElement = false;
				if (this.Taceo.ActiveDocument == null)
				{
					canRenderElement = false;
					renderError = RenderError.RenderErrorNoDocument;
				}
				else
				{
					RMCElement activeDocument = this.Taceo.ActiveDocument;
					canRenderElement = this.Taceo.CanRenderElement(activeDocument);
					// Whenever a document exists, the error is reported as unrenderable. The
					// reason string is fetched even when the element can be rendered.
					renderError = RenderError.RenderErrorUnrenderable;
					this.renderErrorCodeString = this.Taceo.GetReasonCannotRenderElement(activeDocument);
				}

				// An unrenderable or missing document always forces a redraw, because the message
				// content is not covered by the scale and offset check.
				if (canRenderElement == false)
				{
					forceRender = true;
				}
				if (forceRender)
				{
					this._oldContainerRect = containerRectangle;

					IntPtr surfaceHandle = this._backBufferSurface.GetDc();
					using (Graphics graphics = Graphics.FromHdc(surfaceHandle))
					{
						graphics.SetClip(srcRectangle);

						// Set a Zoom/Transform/Cropping/Invert Transformation
						graphics.ResetTransform();
						// Apply Zoom
						graphics.ScaleTransform(xScale, yScale, System.Drawing.Drawing2D.MatrixOrder.Append);
						graphics.TranslateTransform(xOffset, yOffset, System.Drawing.Drawing2D.MatrixOrder.Append);

						/*
						 * Now we show some sort of error message
						 */
						graphics.Clear(Color.White);
						Point point = new Point(10, 10);

						if (renderError == RenderError.RenderErrorUnrenderable)
						{
							string unrenderableString;

							unrenderableString = "This file cannot be displayed in the Taceo Viewer.";
									
							if (_plainFont != null)
								{
								graphics.DrawString(unrenderableString, this._plainFont, Brushes.Black, point);
								}
						}
						else if (renderError == RenderError.RenderErrorNoDocument)
						{
							if (_plainFont != null)
						{
								graphics.DrawString("There are no files to display.", _plainFont, Brushes.Black, point);
							}
						}
						graphics.Dispose();
					}
					this._backBufferSurface.ReleaseDc(surfaceHandle);
					SurfaceConverter.CopySurface(this._backBufferSurface, this._overlaySurface);
					this._documentXOffset = xOffset;
					this._documentYOffset = yOffset;
					this._documentXScale = xScale;
					this._documentYScale = yScale;
				}
				if (_overlayCaps.pColorKey)
				{
					try
					{
						this._overlaySurface.UpdateOverlay(
							srcRectangle,
							this._primarySurface,
							intersection,
							OverlayFlags.Show | OverlayFlags.KeyDestinationOverride,
							_overlayEffects);
					}
					catch (Microsoft.DirectX.DirectXException )
					{
						DisposeDirectX();
						InitializeDirectX();
					}
				}
				else
				{
					try
					{
						this._overlaySurface.UpdateOverlay(
							srcRectangle,
							this._primarySurface,
							intersection,
							OverlayFlags.Show);
					}
					catch (Microsoft.DirectX.DirectXException )
					{
						DisposeDirectX();
						InitializeDirectX();
					}
				}
			}
		}

		/// <summary>
		/// Render the document.
		/// </summary>
		/// <param name="forceRender">Force rendering or not.</param>
		private void RenderDocument(bool forceRender)
		{
			if (Taceo == null || Taceo.DisplayMode != TaceoDisplayMode.Viewer
				|| !_overlayInitialized || _backBufferSurface.Disposed || _overlaySurface.Disposed)
				return;
			
			_backBufferSurface.Restore();
			_overlaySurface.Restore();

			// With no page loaded, the overlay shows a message instead of a page.
			if (CurrentPage == null)
			{
				ShowUnrenderableMessage(forceRender);
				return;
			}

			Rectangle srcRectangle = new Rectangle();

			// Set the destination to match the full size of this control.
			// We need to determine the intersection of the control and the overlay, to do clipping (because overlay must be fully onscreen,
			// per DirectX requirements), then we must translate the scroll bar position to the destination origin (upper left) and the current destination rectangle.
			Rectangle containerRectangle = this.RectangleToScreen(this.ClientRectangle);

			float xScale = _zoomFactor;
			float yScale = _zoomFactor;
			Rectangle destinationRectangle = new Rectangle(
												containerRectangle.X + this.AutoScrollPosition.X,
												containerRectangle.Y + this.AutoScrollPosition.Y,
												this.ZoomedPageWidth,
												this.ZoomedPageHeight);
			// When the zoomed page is narrower or shorter than the control, it is centred on that
			// axis and the scroll offset is ignored. For example, a 600 px page in an 800 px
			// control starts 100 px in.
			if (destinationRectangle.Width < containerRectangle.Width)
			{
				destinationRectangle.X = containerRectangle.X + (containerRectangle.Width - destinationRectangle.Width >> 1);
			}
			if (destinationRectangle.Height < containerRectangle.Height)
			{
				destinationRectangle.Y = containerRectangle.Y + (containerRectangle.Height - destinationRectangle.Height >> 1);
			}
			Rectangle intersection = destinationRectangle;
			// The overlay destination is clipped to both the primary screen and the control. The
			// overlay has to stay fully on screen, and the page must not draw outside the panel.
			intersection.Intersect(Screen.PrimaryScreen.Bounds);
			intersection.Intersect(containerRectangle);

			// Test for overlay visibility
			if (intersection.Width < 1 || intersection.Height < 1)
			{
				try
				{
					this._overlaySurface.UpdateOverlay(this._primarySurface, OverlayFlags.Hide);
				}
				catch (Microsoft.DirectX.DirectXException )
				{
				}
				return;
			}

			// The offsets are zero or negative. They are how far the page's top-left lies above or
			// left of the visible part, so the page is drawn shifted and only the visible slice
			// lands at the buffer origin. For example, a page starting 40 px above the control
			// gives yOffset = -40.
			float xOffset = (float)(destinationRectangle.X - intersection.X);
			float yOffset = (float)(destinationRectangle.Y - intersection.Y);
			srcRectangle.X = 0;
			srcRectangle.Y = 0;
			srcRectangle.Width = intersection.Width;
			srcRectangle.Height = intersection.Height;

			// Control rendering for the max image size.
			float widthScale;
			// The back buffer is never larger than _overlayMaxSize, so a wider visible area is
			// squeezed to fit. The scale and offset shrink by the same factor, and the overlay
			// hardware stretches it back to the intersection. For example, 1600 px visible with a
			// 1200 px maximum gives widthScale 0.75, a 1200 px source and the zoom multiplied by
			// 0.75.
			if (srcRectangle.Width > this._overlayMaxSize.Width)
			{
				widthScale = this._overlayMaxSize.Width / (float)(srcRectangle.Width);
				srcRectangle.Width = (int)((float)(srcRectangle.Width) * widthScale);
				xScale = xScale * widthScale;
				xOffset = xOffset * widthScale;
			}
			float heightScale;
			if (srcRectangle.Height > this._overlayMaxSize.Height)
			{
				heightScale = this._overlayMaxSize.Height / (float)(srcRectangle.Height);
				srcRectangle.Height = (int)((float)(srcRectangle.Height) * heightScale);
				yScale = yScale * heightScale;
				yOffset = yOffset * heightScale;
			}

			if (!forceRender)
			{
				// A full redraw is needed when the scale or offset changed since the last draw,
				// when nothing has been drawn yet, or when the control grew on either axis. A
				// shrink alone reuses the back buffer, because the old image still covers the
				// smaller area.
				forceRender = xScale != _documentXScale || yScale != _documentYScale ||
					xOffset != _documentXOffset || yOffset != _documentYOffset ||
					this._oldContainerRect == Rectangle.Empty ||
					this._oldContainerRect.Width < (int)containerRectangle.Width ||
					this._oldContainerRect.Height < (int)containerRectangle.Height;
			}

			if (forceRender)
			{
				this._oldContainerRect = containerRectangle;
				IntPtr surfaceHandle = this._backBufferSurface.GetDc();
				using (Graphics graphics = Graphics.FromHdc(surfaceHandle))
				{
					graphics.SetClip(srcRectangle);
					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					// Set a Zoom/Transform/Cropping/Invert Transformation
					graphics.ResetTransform();
					// To rotate, the page is first moved so its centre is at the origin, then
					// rotated, then moved by half the rotated bounding box. This puts the rotated
					// page's top-left at 0,0. The order matters because each step is appended to
					// the previous ones.
					if (_doRotation)
					{
						float halfWidth = (float)(this._currentPageWidth) * 0.5f;
						float halfHeight = (float)(this._currentPageHeight) * 0.5f;
						// Center/Translate
						graphics.TranslateTransform(-halfWidth, -halfHeight,
							System.Drawing.Drawing2D.MatrixOrder.Append);
						graphics.RotateTransform((float)_currentRotationAngle,
							System.Drawing.Drawing2D.MatrixOrder.Append);

						// Uncenter/Uncenter
						int ucHWidth = this._currentPageRotatedWidth >> 1;
						int ucHHeight = this._currentPageRotatedHeight >> 1;
						graphics.TranslateTransform((float)(ucHWidth), (float)(ucHHeight),
							System.Drawing.Drawing2D.MatrixOrder.Append);
					}
					// Zoom
					graphics.ScaleTransform(xScale, yScale, System.Drawing.Drawing2D.MatrixOrder.Append);

					// Przesunięcie o X, Y punktów
					graphics.TranslateTransform(xOffset, yOffset, System.Drawing.Drawing2D.MatrixOrder.Append);

					// Now we adjust the coordinates so that they contain the whole rotated image.
					Rectangle rect = new Rectangle(0, 0, (int)this._currentPageWidth, (int)this._currentPageHeight);

					// The buffer is cleared to black before each page draw, so areas outside the
					// page do not keep pixels from an earlier frame.
					graphics.Clear(Color.Black);
					// Now, draw the page.
					// Draw the page, showing the annotations.
					_currentPage.Draw(graphics);
					graphics.Dispose();
				}
				// The DC must be released before copying, because the surface is locked while its
				// DC is held.
				this._backBufferSurface.ReleaseDc(surfaceHandle);
				SurfaceConverter.CopySurface(this._backBufferSurface, this._overlaySurface);
				// These values are stored so the next non-forced render can tell whether a redraw
				// is needed.
				this._documentXOffset = xOffset;
				this._documentYOffset = yOffset;
				this._documentXScale = xScale;
				this._documentYScale = yScale;
			}

			// KeyDestinationOverride with _overlayEffects makes the overlay show only where the
			// primary surface has the key colour, which is this panel's back colour. Without
			// colour-key support, the overlay covers the whole intersection.
			if (_overlayCaps.pColorKey)
			{
				try
				{
					this._overlaySurface.UpdateOverlay(
						srcRectangle,
						this._primarySurface,
						intersection,
						OverlayFlags.Show | OverlayFlags.KeyDestinationOverride,
						_overlayEffects);
				}
				catch (Microsoft.DirectX.DirectXException )
				{
					DisposeDirectX();
					InitializeDirectX();
				}
			}
			else
			{
				try
				{
					this._overlaySurface.UpdateOverlay(
						srcRectangle,
						this._primarySurface,
						intersection,
						OverlayFlags.Show);
				}
				catch (Microsoft.DirectX.DirectXException )
				{
					DisposeDirectX();
					InitializeDirectX();
				}
			}
		}
		#endregion

		#region é AutoScroll/Scroll methods é
		/// <summary>
		/// Based on control width, page width, control height, phase height, and zoom factor, determine if autoscrolling
		/// needs to be applied, and apply if appropriate.
		/// </summary>
		public void SetScrollBounds()
		{
			if (Taceo == null || Taceo.Viewer == null || Taceo.Viewer.PageViewPane == null)
			{
				return;
			}
			// In best-fit mode there are no scroll bars. Otherwise the scroll area equals the
			// zoomed, and rotated if needed, page size.
			if (Taceo.Viewer.PageViewPane.SizeMode == TaceoSizeMode.BestFit)
			{
				this.AutoScrollMinSize = new Size(0, 0);
				return;
			}
			this.AutoScrollMinSize = new Size(ZoomedPageWidth, ZoomedPageHeight);
		} // End SetScrollBounds method

		#endregion

		#region é Rotate Methods é
		/// <summary>
		/// Rotate the page.
		/// </summary>
		/// <param name="startAngle">Starting angle</param>
		/// <param name="angleDegrees">The angle to rotate through (in degrees).</param>
		public void RotateFrom(float startAngle, float angleDegrees)
		{
			System.Drawing.Drawing2D.Matrix rotationMatrix = new System.Drawing.Drawing2D.Matrix();
			Point[] ptArray = new Point[4];
			ptArray[0].X = 0;
			ptArray[0].Y = 0;
			ptArray[1].X = this._currentPageWidth;
			ptArray[1].Y = 0;
			ptArray[2].X = this._currentPageWidth;
			ptArray[2].Y = this._currentPageHeight;
			ptArray[3].X = 0;
			ptArray[3].Y = this._currentPageHeight;
			// The new angle is accumulated from startAngle, so repeated calls add up. The angle
			// stays unbounded, and CurrentRotationAngle normalizes it for display.
			this._currentRotationAngle = startAngle + angleDegrees;
			this._lastRotationAngle = _currentRotationAngle;
			// Do scaling. We need this so we can compute the correct width and height.
			float zoomScale = this._zoomFactor * 0.5f;
			int hWidthScale = (int)((float)(this._currentPageWidth) * zoomScale);
			int hHeightScale = (int)((float)(this._currentPageHeight) * zoomScale);
			rotationMatrix.Reset();

			// We need to center the page around the 0,0 origin,
			// where we will then execute a rotation.
			rotationMatrix.Translate(-hWidthScale, -hHeightScale,
			System.Drawing.Drawing2D.MatrixOrder.Append);

			// Now, we apply the desired rotation.
			rotationMatrix.Rotate(_currentRotationAngle,
			System.Drawing.Drawing2D.MatrixOrder.Append);

			// Apply the transform to the points to compute the bounding box.
			rotationMatrix.TransformPoints(ptArray);
		int i;
		int tx, ty;
		int minX, minY;
		int maxX, maxY;
			minX = maxX = ptArray[0].X;
			minY = maxY = ptArray[0].Y;
			for (i = 1; i <= 3; ++i)
			{
				tx = (int)(ptArray[i].X);
				ty = (int)(ptArray[i].Y);
				if (tx < minX)
				{
					minX = tx;
				}
				if (ty < minY)
				{
					minY = ty;
				}
				if (tx > maxX)
				{
					maxX = tx;
				}
				if (ty > maxY)
				{
					maxY = ty;
				}
			}
			// The bounding box of the four rotated corners gives the rotated size. For example, a
			// 100x200 page at 90 degrees gives 200x100.
			int rotatedWidth = maxX - minX;
			int rotatedHeight = maxY - minY;
			// Ok, test to determine if we are rotated or not.
			this._currentPageRotatedWidth = rotatedWidth;
			this._currentPageRotatedHeight = rotatedHeight;

			// Rotation stays on while the scroll bounds are set, so they use the rotated size. It
			// is then switched off when the normalized angle is back at 0.
			this._doRotation = true;
			this.SetScrollBounds();
			if (CurrentRotationAngle == 0.0f)
			{
				this._doRotation = false;
			}

		}

		/// <summary>
		/// Method for rotating the currently displayed page.
		/// </summary>
		/// <param name="clockwise">
		/// Specify the rotation direction.  True means clockwise;
		/// false means counter-clockwise.
		/// </param>
		/// <param name="angle">
		/// Specify the number of degrees of rotation.
		/// </param>
		public void Rotate(bool clockwise, float angle)
		{
			RotateFrom(_lastRotationAngle, angle);
		}

		/// <summary>
		/// Refresh rotation bounds.
		/// </summary>
		public void RefreshRotationBounds()
		{
			if (!this._doRotation)
			{
				return;
			}
			RotateFrom(_lastRotationAngle, 0f);
		}
		#endregion

		/// <summary>
		/// Call this when the zoom factor changes.
		/// </summary>
		public void ZoomChanged()
		{
			SetScrollBounds();
			DoSafeRender(true);
		} // End ZoomChanged method

		/// <summary>
		/// Call this when the rotation angle of a document changes.
		/// </summary>
		public void DegreeChanged()
		{
			DoSafeRender(true);
		} // End DegreeChanged method

		public int ComputeBestFitPercent()
		{
			// A zero-sized page has no best fit, so 100 percent is returned.
			if (this._currentPageWidth == 0 || this._currentPageHeight == 0)
			{
				return 100;
			}
			System.Drawing.Drawing2D.Matrix rotationMatrix =
				new System.Drawing.Drawing2D.Matrix();

			Point[] ptArray = new Point[4];

			Size size = new Size();
			size.Width = this.Width;
			size.Height = this.Height;

			// This searches in 1 percent steps from 100. It walks up while the rotated page fits
			// inside the control, and down while it does not. The result is the last percent at
			// which it fits, or an exact match on one side.
			int percent = 100;
			// 0 = figure out direction; -1 = go down; 1 = go up.
			int direction = 0;

			while (true)
			{
				ptArray[0].X = 0;
				ptArray[0].Y = 0;
				ptArray[1].X = this._currentPageWidth;
				ptArray[1].Y = 0;
				ptArray[2].X = this._currentPageWidth;
				ptArray[2].Y = this._currentPageHeight;
				ptArray[3].X = 0;
				ptArray[3].Y = this._currentPageHeight;

				float zoomScale = (float)
					(percent) * 0.01f;
				float zoomScaleHalf = zoomScale * 0.5f;
				int hWidthScale = (int)((float)(this._currentPageWidth) * zoomScaleHalf);
				int hHeightScale = (int)((float)(this._currentPageHeight) * zoomScaleHalf);
				rotationMatrix.Reset();
				rotationMatrix.Translate(-hWidthScale, -hHeightScale,
					System.Drawing.Drawing2D.MatrixOrder.Append);
				rotationMatrix.Rotate((float)_lastRotationAngle,
					System.Drawing.Drawing2D.MatrixOrder.Append);
				// The scale is prepended, so it applies to the corners before the centring and
				// rotation.
				rotationMatrix.Scale(zoomScale, zoomScale);

				// Apply the transform to the points to compute the bounding
				// box. The minX,minY, maxX,maxY entries are so we can normalize the
				// rectangle.
				rotationMatrix.TransformPoints(ptArray);
				int minX, minY;
				int maxX, maxY;
				minX = maxX = ptArray[0].X;
				minY = maxY = ptArray[0].Y;
				int i;
				int tx, ty;
				for (i = 1; i <= 3; ++i)
				{
					tx = (int)(ptArray[i].X);
					ty = (int)(ptArray[i].Y);
					if (tx < minX)
					{
						minX = tx;
					}
					if (ty < minY)
					{
						minY = ty;
					}
					if (tx > maxX)
					{
						maxX = tx;
					}
					if (ty > maxY)
					{
						maxY = ty;
					}
				}
				int rotatedWidth = maxX - minX;
				int rotatedHeight = maxY - minY;

				// Figure out if we need, up or down to have the dimensions just fit.
				if (direction == 0)
				{
					if (size.Width > rotatedWidth && rotatedHeight < size.Height)
					{
						direction = 1;
					}
					else
					{
						direction = -1;
					}
				}
				if ((size.Width == rotatedWidth && rotatedHeight <= size.Height) ||
					(size.Height == rotatedHeight && rotatedWidth <= size.Width))
				{
					break;
				}
				else if (direction == 1)
				{
					if (size.Width < rotatedWidth || rotatedHeight > size.Height)
					{
						// Going up, the first percent that overflows ends the search, and the
						// previous percent is returned.
						return --percent;
					}
				}
				else if (direction == -1)
				{
					if (size.Width >= rotatedWidth && rotatedHeight <= size.Height)
					{
						break;
					}
				}
				percent += direction;
			}
			return percent;
		} // End ComputeBestFitPercent method

		#region é Handling Cursor appearance é
		private void InitCursors()
		{
		}

		/// <summary>
		/// Set Cursor to Hand Shape
		/// </summary>
		private void SetCursorToHand()
		{
			this.Cursor = Cursors.Hand;
		}

		private void SetCursorToDefault()
		{
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region é Windows Message processing routines é
		private ushort LowWord(UInt32 value)
		{
			return (ushort)(value & 0x0ffff);
		}

		private ushort HighWord(UInt32 value)
		{
			return (ushort)(value >> 16);
		}

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == WM_MOUSEMOVE)
			{
				if (_leftMouseDown && _initMousePoint != Point.Empty)
				{
					// LParam holds the client-relative cursor position as x in the low word and y
					// in the high word.
					Point mousePoint = new Point(LowWord((UInt32)((int)(m.LParam))), HighWord((UInt32)((int)(m.LParam))));
					Rectangle containerRectangle = this.RectangleToScreen(this.ClientRectangle);
					// Moves outside the client area are ignored, so dragging past the edge does
					// not jump the scroll position.
					if (mousePoint.X < 0 ||
						mousePoint.X > containerRectangle.Width ||
						mousePoint.Y < 0 ||
						mousePoint.Y > containerRectangle.Height)
					{
						return;
					}
					// AutoScrollPosition reads back as negative values but is set with positive
					// ones. The drag is therefore added to the saved position and the sum negated.
					// Dragging down by 30 from -100 gives a set value of 70, which moves the view
					// up.
					Point sp = new Point(-(this._initScrollPosition.X + (mousePoint.X - this._initMousePoint.X)),
										 -(this._initScrollPosition.Y + (mousePoint.Y - this._initMousePoint.Y)));
					this.AutoScrollPosition = sp;
					this.Invalidate();
				}
			}
			else if (m.Msg == WM_LBUTTONDOWN)
			{
				// Dragging is disabled in best-fit mode, because there is nothing to scroll. The
				// click only takes focus.
				if (Taceo.Viewer.PageViewPane.SizeMode == TaceoSizeMode.BestFit)
				{
					Focus();
					return;
				}
				this.SetCursorToHand();

				// Prevent flicker and speed up render to back buffer on each draw signal.
				_leftMouseDown = true;
				Point mousePoint = new Point(LowWord((UInt32)((int)(m.LParam))), HighWord((UInt32)((int)(m.LParam))));
				this._initScrollPosition.X = this.AutoScrollPosition.X;
				this._initScrollPosition.Y = this.AutoScrollPosition.Y;
				this._initMousePoint = new Point(mousePoint.X, mousePoint.Y);
				Focus();
			}
			else if (m.Msg == WM_LBUTTONUP)
			{
				this._initScrollPosition = this.AutoScrollPosition;
				this._initMousePoint = Point.Empty;

				// Restore single-display draw mode.
				this.Invalidate();
				_leftMouseDown = false;
				SetCursorToDefault();
			}
			else if (m.Msg == WM_LBUTTONDBLCLK)
			{
				// If the panes aren't visible, set the visibility
				// to what they were previously.
				bool paneVisibility = Taceo.Viewer.DocumentsPaneVisible || Taceo.Viewer.ThumbnailsPaneVisible;
				// A double-click hides both side panes if either is visible, or restores them
				// otherwise. Both are restored when neither had been recorded as visible.
				if (paneVisibility)
				{
					this._docPaneWasVisible = Taceo.Viewer.DocumentsPaneVisible;
					this._thumbnailPaneWasVisible = Taceo.Viewer.ThumbnailsPaneVisible;
					Taceo.Viewer.DocumentsPaneVisible = false;
					Taceo.Viewer.ThumbnailsPaneVisible = false;
				}
				else
				{
					// If they were not visible already and this is
					// the first time that we double-clicked them
					// into visibility we want to restore them
					// for the "off" mode.
					if (this._docPaneWasVisible == false && this._thumbnailPaneWasVisible == false)
					{
						this._docPaneWasVisible = true;
						this._thumbnailPaneWasVisible = true;
					}
					Taceo.Viewer.DocumentsPaneVisible = this._docPaneWasVisible;
					Taceo.Viewer.ThumbnailsPaneVisible = this._thumbnailPaneWasVisible;
				}
				Taceo.Viewer.RefreshView();
				Taceo.RefreshCommandBars();
			}

			// Keyboard and wheel handling below only applies while this panel has focus.
			if (!Focused)
			{
				base.WndProc(ref m);
				return;
			}
			if (m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP || m.Msg == WM_CHAR)
			{
				Keys key = (Keys)(int)m.WParam;
				_currentKeyDown = key.ToString();
				// Each navigation key reaches here more than once per keystroke, through keydown,
				// keyup and char messages. Toggling means only every second message changes the
				// page.
				if (key == Keys.PageUp)
				{
					if (skipOnNextKeyPress)
					{
						GotoPrevPage();
						skipOnNextKeyPress = false;
					}
					else
					{
						skipOnNextKeyPress = true;
					}
				}
				else if (key == Keys.PageDown)
				{
					if (skipOnNextKeyPress)
					{
						GotoNextPage();
						skipOnNextKeyPress = false;
					}
					else
					{
						skipOnNextKeyPress = true;
					}
				}
				else if (key == Keys.Home)
				{
					if (skipOnNextKeyPress)
					{
						GotoFirstPage();
						skipOnNextKeyPress = false;
					}
					else
					{
						skipOnNextKeyPress = true;
					}
				}
				else if (key == Keys.End)
				{
					if (skipOnNextKeyPress)
					{
						GotoLastPage();
						skipOnNextKeyPress = false;
					}
					else
					{
						skipOnNextKeyPress = true;
					}
				}
				else
				{
					// PrintScreen is swallowed here and a rights-denial message is shown, so the
					// base handler never sees it.
					if (key == Keys.PrintScreen)
					{
						MessageManager.RightsDenial(
							this.Parent,
							DeniedImage.PrintDown,
							Blather.String("MessageNoPrintScreenCaption", new object[0]),
							Blather.String("MessageNoPrintScreen", new object[0]));
						return;
					}
					if (key == Keys.Up
						|| key == Keys.Down
						|| key == Keys.Left
						|| key == Keys.Right)
					{
						// Arrow-key messages stop the repeat timer, and the timer is restarted
						// below while an arrow is still held.
						timer1.Stop();
					}
				}
			}
			else if (m.Msg == WM_MOUSEWHEEL)
			{
				// The base handler scrolls first. The page change is then decided from the new
				// scroll position.
				base.WndProc(ref m);
				// Detect scroll overflow and move to previous or next page if needed.
				int wheelDelta = (int)m.WParam;
				// AutoScrollPosition.Y is zero or negative, and its lowest value is the control
				// height minus the scroll height. At or past that value is the bottom of the page.
				int scrollHeight = this.Size.Height - this.AutoScrollMinSize.Height;
				int pageNumber = Taceo.Viewer.PageNumber;
				int totalPages = Taceo.Viewer.TotalPages;

				if (wheelDelta > 0)
				{
					// If we're at or below top of scroll bounds as we roll up, move to previous page.
					Point sp = this.AutoScrollPosition;
					if (sp.Y >= 0 && pageNumber > 1)
					{
						// As with keys, only every second wheel notification at an edge turns the
						// page.
						if (skipOnNext)
						{
							GotoPrevPage();
							skipOnNext = false;
						}
						else
						{
							skipOnNext = true;
						}
						return;
					}
				}
				if (wheelDelta < 0)
				{
					if (AutoScrollPosition.Y <= scrollHeight && pageNumber < totalPages)
					{
						if (skipOnNext)
						{
							GotoNextPage();
							skipOnNext = false;
						}
						else
						{
							skipOnNext = true;
						}
						return;
					}
				}
				// Wheel messages are never passed to the base handler a second time.
				return;
			}
			else if (IsKeyDown(VKKeys.Up) || IsKeyDown(VKKeys.Down) || IsKeyDown(VKKeys.Left) || IsKeyDown(VKKeys.Right))
			{
				timer1.Start();
			}

			base.WndProc(ref m);
		}
		#endregion

		#region é Methods to support Viewer document access and marshalling é
		public void GotoTopOfPage()
		{
			this.AutoScrollPosition = new Point(0, 0);
		}

		public void GotoBottomOfPage()
		{
			// The setter takes a positive offset and clamps it to the scroll range, so the full
			// scroll height lands on the bottom of the page.
			this.AutoScrollPosition = new Point(0, this.AutoScrollMinSize.Height);
		}

		private void GotoPage(int pageNumber)
		{
			int totalPages = Taceo.Viewer.TotalPages;

			// Page numbers are 1-based, and out-of-range requests are ignored.
			if (pageNumber < 1)
			{
				return;
			}
			if (pageNumber > totalPages)
			{
				return;
			}
			Taceo.Viewer.PageNumber = pageNumber;

			// Fix us up so that the thumbnail we just picked is visible.
			Taceo.Viewer.ThumbnailsPane.EnsurePageVisible(pageNumber);
			this.Focus();
		}
		private void LineLeft(int speed)
		{
			for (int i = 0; i < speed; i++)
			{
				SendMessage(this.Handle, WM_HSCROLL, SB_LINELEFT, new IntPtr(0));
			}
		}
		private void LineRight(int speed)
		{
			for (int i = 0; i < speed; i++)
			{
				SendMessage(this.Handle, WM_HSCROLL, SB_LINERIGHT, new IntPtr(0));
			}
		}
		private void LineUp(int speed)
		{
			int i;
			for (i = 0; i < speed; i++)
			{
				SendMessage(this.Handle, WM_VSCROLL, SB_LINEUP, new IntPtr(0));
			}
			Point sp = this.AutoScrollPosition;
			int pageNumber = Taceo.Viewer.PageNumber;
			// Once line-scrolling reaches the top, it moves to the previous page.
			if (sp.Y >= 0 && pageNumber > 1)
			{
				GotoPrevPage();
			}
		}
		private void LineDown(int speed)
		{
			int i;
			for (i = 0; i < speed; i++)
			{
				SendMessage(this.Handle, WM_VSCROLL, SB_LINEDOWN, new IntPtr(0));
			}
			int scrollHeight = this.Size.Height - this.AutoScrollMinSize.Height;
			int pageNumber = Taceo.Viewer.PageNumber;
			int totalPages = Taceo.Viewer.TotalPages;
			// Once line-scrolling reaches the bottom, it moves to the next page.
			if (AutoScrollPosition.Y <= scrollHeight && pageNumber < totalPages)
			{
				GotoNextPage();
			}
		}

		private void GotoPrevPage()
		{
			int pageNumber = Taceo.Viewer.PageNumber;
			GotoPage(pageNumber - 1);
		} // End GotoPrevPage method

		private void GotoNextPage()
		{
			int pageNumber = Taceo.Viewer.PageNumber;
			GotoPage(pageNumber + 1);
		}

		private void GotoFirstPage()
		{
			GotoPage(1);
		}

		private void GotoLastPage()
		{
			int totalPages = Taceo.Viewer.TotalPages;
			GotoPage(totalPages);
		}
		#endregion

		#region é Keyboard processing functions é

		public enum VKKeys
				{
					Left = 37,
					Up = 38,
					Right = 39,
					Down = 40,
				}
		public static bool IsKeyDown(VKKeys k)
		{
			// The high bit of GetAsyncKeyState means the key is down right now, whatever the
			// message queue holds.
			return ((GetAsyncKeyState((int)k) & 0x8000) != 0);
		}

		/// <summary>
		/// The timer repeats arrow-key scrolling every 50 ms while a key is held. It stops once
		/// focus is lost.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			HandleKeys();
			if (!Focused)
			{
				timer1.Stop();
			}
		}

		private void HandleKeys()
		{
			/* up, down, left, right arrows */

			if (IsKeyDown(VKKeys.Up))
			{
				LineUp(_vscrollSpeed);
				return;
			}

			else if (IsKeyDown(VKKeys.Down))
			{
				LineDown(_vscrollSpeed);
				return;
			}
			else if (IsKeyDown(VKKeys.Left))
			{
				LineLeft(_hscrollSpeed);
				return;
			}

			else if (IsKeyDown(VKKeys.Right))
			{
				LineRight(_hscrollSpeed);
				return;
			}
		}
		#endregion

		#region Methods handling UI events on Context menu and ToolBar menu item Responsiveness
		/// <summary>
		/// Event handler for the opening of the context menu.  We decide at thsi point
		/// what to disable (not visible indicates that we already have the specified
		/// options set).
		/// </summary>
		/// <param name="sender">Param not used.</param>
		/// <param name="e">Param not used.</param>
		private void m_cmMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (Taceo != null && Taceo.DisplayMode != TaceoDisplayMode.Viewer)
			{
				e.Cancel = true;
				return;
			}
			if (CurrentPage == null)
			{
				e.Cancel = true;
				return;
			}

			// A check mark shows the current size mode, and any mode other than Actual is shown as
			// Best Fit.
			bool isActual = (TaceoSizeMode.Actual == this.Taceo.Viewer.PageViewPane.SizeMode);
			m_miActualSize.Checked = isActual;
			m_miBestFit.Checked = !isActual;
		} // End m_cmMenu_Opening method

		/// <summary>
		/// Allows symmetry with other form elements.
		/// </summary>
		/// <param name="sender">Param not used.</param>
		/// <param name="e">Param not used.</param>
		private void m_miActualSize_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.SizeMode = TaceoSizeMode.Actual;
		} // End m_miActualSize_Click method

		/// <summary>
		/// Allows symmetry with other form elements.
		/// </summary>
		/// <param name="sender">Param not used.</param>
		/// <param name="e">Param not used.</param>
		private void m_miBestFit_Click(object sender, EventArgs e)
		{
			this.Taceo.Viewer.PageViewPane.SizeMode = TaceoSizeMode.BestFit;
		} // End m_miBestFit_Click method
		#endregion

		private void OverlayPanel_Leave(object sender, EventArgs e)
		{
			timer1.Stop();
		} // End OverlayPanel_Leave method


	} // End of Overlay Panel class
} // End of namespace
