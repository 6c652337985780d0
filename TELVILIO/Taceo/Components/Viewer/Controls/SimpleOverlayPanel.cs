/*
 * Shows an Image through a DirectDraw hardware overlay rather than ordinary GDI painting. The
 * image is drawn with GDI+ into a system-memory back buffer at the current zoom and scroll
 * position. It is then copied into an overlay surface, and the overlay is placed over the panel's
 * screen area on the primary surface. Only the panel held in the static pCurrentOverlayPanel keeps
 * DirectX surfaces: assigning it releases the previous panel's surfaces, then initializes and
 * renders the new one, and the constructor assigns each new non-design-mode panel. Rendering is
 * driven by OnPaint, ZoomFactor changes and drag-scrolling through DoSafeRender, which rebuilds
 * all DirectX objects after a lost surface.
 */
namespace TELVILIO.Taceo.Components.Viewer.Controls
{
    public class SimpleOverlayPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Raw window message IDs compared with Message.Msg in WndProc; for these messages LParam
        /// packs the client x coordinate in its low word and y in its high word.
        /// </summary>
        private const int WM_LBUTTONDOWN = 513; // 0x0201
        private const int WM_LBUTTONUP = 514; // 0x0202
        private const int WM_MOUSEMOVE = 512; // 0x0200

        /// <summary>
        /// Backing field of pCurrentOverlayPanel; it is static, so all instances share the single
        /// panel that currently owns live DirectX surfaces.
        /// </summary>
        protected static SimpleOverlayPanel mCurrentOverlayPanel;
        private System.Drawing.Image _image;
        private bool _leftMouseDown;

        /// <summary>
        /// Static, so whichever panel runs InitializeDirectX or DisposeDirectX sets or clears it
        /// for all instances; the device comes from DirectXDeviceMgr and is never disposed here.
        /// </summary>
        private static Microsoft.DirectX.DirectDraw.Device _graphicsDevice = null; // Currently used graphics device
        /// <summary>
        /// RenderDocument returns at once while this is false. It becomes true only at the end of a
        /// fully successful OverlayInitialize, and every teardown path clears it before disposing
        /// surfaces.
        /// </summary>
        private volatile bool _overlayInitialized = false;                         // Set to true, when directX overlay have been createt correctly
        /// <summary>
        /// Updated only when a non-null Image is assigned, so assigning null keeps the previous
        /// dimensions.
        /// </summary>
        private int _imageWidth = 1;                                               // Width of currently viewed image
        private int _imageHeight = 1;                                              // Height of currently viewed image
        private Microsoft.DirectX.DirectDraw.Surface _primarySurface = null;       // Direct X primary surface
        private Microsoft.DirectX.DirectDraw.Surface _overlaySurface = null;       // The Overlay surface
        private Microsoft.DirectX.DirectDraw.Surface _backBufferSurface = null;    // The off screen back buffer
        private static Microsoft.DirectX.DirectDraw.ColorKey _destinationColorKey; // The color key used to create overlay effect
        private static Microsoft.DirectX.DirectDraw.OverlayEffects _overlayEffects; // The overlay effects used for video rendering.
        private ZalraRio.OverlayCaps _overlayCaps;  // The overlay attributes of directx
        /// <summary>
        /// Drag state: _initMousePoint equal to Point.Empty means no drag is being followed, so a
        /// press exactly at client point (0,0) is stored as Empty and is not followed either.
        /// </summary>
        private System.Drawing.Point _initScrollPosition = System.Drawing.Point.Empty; // Scroll position prior to dragging
        private System.Drawing.Point _initMousePoint = System.Drawing.Point.Empty;     // Mouse position prior to dragging the document
        /// <summary>
        /// Reset to true at the start of InitializeDirectX; set to false when capability checks or
        /// both overlay creation attempts fail.
        /// </summary>
        private bool _overlayAccessible = true; // True if overlay is actually in use or not
        /// <summary>
        /// Start from the preferences but can be overwritten with the 720 x 720 fallback inside
        /// InitializeDirectX.
        /// </summary>
        private int _overlayWidth = ZalraRio.TaceoPrefs.pSingle.OverlayWidth;
        private int _overlayHeight = ZalraRio.TaceoPrefs.pSingle.OverlayHeight;
        /// <summary>
        /// Copy of the overlay size used by the last OverlayInitialize; RenderDocument shrinks
        /// source rectangles that exceed it.
        /// </summary>
        private System.Drawing.Size _overlayMaxSize = new System.Drawing.Size();
        /// <summary>
        /// Scale and offsets of the last back-buffer redraw; RenderDocument compares new values
        /// against them to decide whether the document must be redrawn.
        /// </summary>
        private float _documentXScale = 1.0F;
        private float _documentYScale = 1.0F;
        /// <summary>
        /// Empty until the first forced render; a later container larger than this one forces a
        /// redraw.
        /// </summary>
        private System.Drawing.Rectangle _oldContainerRect = System.Drawing.Rectangle.Empty;
        private float _documentXOffset; // offset to position document within the overlay at DocumentZoom=1.0
        private float _documentYOffset; // offset to position document within the overlay at DocumentZoom=1.0
        private float _zoomFactor = 1.0F;
        /// <summary>
        /// Each of these error messages is shown at most once per panel instance.
        /// </summary>
        private bool _shownErrorMessageOverlayInUse = false;
        private bool _shownErrorMessageNoOverlayHardware = false;

        public System.Drawing.Image Image
        {
            get => _image;

            set
            {
                // Scroll bounds are not recomputed here; AutoScrollMinSize changes only through
                // SetScrollBounds, which the ZoomFactor setter calls.
                _image = value;
                if (_image != null)
                {
                    _imageWidth = _image.Width;
                    _imageHeight = _image.Height;

                    // Reset document view
                    // This will usually force an overlay to redraw
                    this.AutoScrollPosition = new System.Drawing.Point(0, 0);
                }
            }
        }

        public float ZoomFactor
        {
            get => _zoomFactor;

            set
            {
                // No range check: a zoom of 0 gives a 0 x 0 zoomed image, so RenderDocument finds
                // an empty target rectangle and hides the overlay.
                _zoomFactor = value;
                // Update auto scrollbars; note that this must be before DoSafeRender()
                SetScrollBounds();
                // Forced so the back buffer is redrawn even when the computed scale and offsets
                // come out unchanged.
                DoSafeRender(true);
            }
        }


        // Updates the AutoScrollMinXxx with current dimensions
        public void SetScrollBounds()
        {
            // An 800 x 600 image at zoom 1.5 gives a 1200 x 900 scroll area, with fractions
            // truncated by the int casts in ZoomedImageWidth/Height.
            AutoScrollMinSize = new System.Drawing.Size(ZoomedImageWidth, ZoomedImageHeight);
        }
        public SimpleOverlayPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            BackColor = System.Drawing.Color.FromArgb(16, 0, 16);
            Load();
            // Each new panel outside design mode takes over the DirectX resources from the
            // previously current panel.
            if (!DesignMode)
                pCurrentOverlayPanel = this;
        }

        protected void Load()
        {
            if (DesignMode)
                return;
        }

        public static SimpleOverlayPanel pCurrentOverlayPanel
        {
            get => mCurrentOverlayPanel;

            set
            {
                // Nothing to do if assignment has no effect
                if (mCurrentOverlayPanel == value)
                    return;

                // Detach the current one
                if (mCurrentOverlayPanel != null)
                {
                    // A panel that is already disposed is simply forgotten; its handlers and
                    // surfaces are left untouched.
                    if (mCurrentOverlayPanel.IsDisposed)
                        mCurrentOverlayPanel = null;
                    else
                    {
                        // The old panel keeps its window but loses its surfaces, so its
                        // RenderDocument does nothing until it becomes current again.
                        mCurrentOverlayPanel.Disposed -= new System.EventHandler(CurrentOverlayPanelDisposed);
                        mCurrentOverlayPanel.DisposeDirectX();
                    }
                }

                mCurrentOverlayPanel = value;

                // Attach new one
                if (mCurrentOverlayPanel != null)
                {
                    // Order matters: surfaces must exist before the forced render, and the
                    // Disposed hook is added last so the surfaces are released when this panel is
                    // disposed.
                    mCurrentOverlayPanel.InitializeDirectX();
                    mCurrentOverlayPanel.RenderDocument(true);
                    mCurrentOverlayPanel.Disposed += new System.EventHandler(CurrentOverlayPanelDisposed);
                }
            }
        }

        /// <summary>
        /// Ignores Disposed from any panel that is no longer current, whose surfaces were already
        /// released by the setter.
        /// </summary>
        protected static void CurrentOverlayPanelDisposed(object sender, System.EventArgs e)
        {
            // disposed object is no longer the reference we have
            if (sender != mCurrentOverlayPanel)
                return;

            mCurrentOverlayPanel.DisposeDirectX();
            mCurrentOverlayPanel.Disposed -= new System.EventHandler(CurrentOverlayPanelDisposed);
        }

        #region DirectX

        /// <summary>
        /// Get a value indicating if overlay is accessible or actually in use
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool OverlayAccessible => _overlayAccessible;

        /// <summary>
        /// Get/Set desired overlay width. Recreates overlay.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int OverlayWidth
        {
            get => _overlayWidth;

            set
            {
                // Rebuilds immediately, so changing both width and height recreates the overlay
                // twice; a value of 0 makes the first attempt fail and the 720 x 720 fallback is
                // used.
                _overlayWidth = value;
                DisposeDirectX();
                InitializeDirectX();
            }
        }

        /// <summary>
        /// Get/set desired overlay height. Recreates overlay.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int OverlayHeight
        {
            get => _overlayHeight;

            set
            {
                _overlayHeight = value;
                DisposeDirectX();
                InitializeDirectX();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override System.Drawing.Image BackgroundImage
        {
            // Reads always return null and assignments are discarded.
            get => null;

            set { }
        }

        /// <summary>
        /// Truncates toward zero: zoom 0.333 on a 1000-pixel image gives 333.
        /// </summary>
        public int ZoomedImageWidth => (int)(_zoomFactor * _imageWidth);

        public int ZoomedImageHeight => (int)(_zoomFactor * _imageHeight);

        private void InitializeDirectX()
        {
            // Cleared failure state from a previous attempt so that a successful retry reports the
            // overlay as accessible again.
            _overlayAccessible = true;

            // get a reference to the graphics device
            _graphicsDevice = DirectXDeviceMgr.pSingle.pDevice;

            // Get overlay capabilities from DirectX
            _overlayCaps = new ZalraRio.OverlayCaps();

            // No overlay support
            if (_overlayCaps.pCapable is false)
            {
                if (!_shownErrorMessageNoOverlayHardware)
                    ZalraRio.MessageManager.Error(Parent, ZalraRio.Blather.String("MessageNoGraphicsHardware"));
                _shownErrorMessageNoOverlayHardware = true;
                DisposeDirectX();
                _overlayAccessible = false;
                return;
            }

            _ = _graphicsDevice.HardwareCaps.MaxVisibleOverlays;

            // create the primary surface
            var description = new Microsoft.DirectX.DirectDraw.SurfaceDescription();
            description.SurfaceCaps.PrimarySurface = true;
            try
            {
                _primarySurface = new Microsoft.DirectX.DirectDraw.Surface(description, _graphicsDevice);
            }
            catch
            {
            }

            // try to create the overlay
            try
            {
                // create the overlay
                if (!OverlayInitialize())
                {
                    // fallback to the old overlay size.
                    _overlayWidth = 720;
                    _overlayHeight = 720;
                    if (!OverlayInitialize())
                    {
                        if (!_shownErrorMessageOverlayInUse)
                            ZalraRio.MessageManager.Error(Parent, ZalraRio.Blather.String("MessageOverlayInUse"));
                        _shownErrorMessageOverlayInUse = true;
                        _overlayAccessible = false;
                        DisposeDirectX();
                    }
                }
            }
            catch (Microsoft.DirectX.DirectDraw.CurrentlyNotAvailableException)
            {
                DisposeDirectX();

                if (!_shownErrorMessageOverlayInUse)
                    ZalraRio.MessageManager.Error(Parent, ZalraRio.Blather.String("MessageOverlayInUse"));
                _shownErrorMessageOverlayInUse = true;
                _overlayAccessible = false;
            }
        }

        private void DisposeDirectX()
        {
            // Cleared first so a render running meanwhile sees the flag and returns before
            // touching surfaces being disposed.
            _overlayInitialized = false;

            // there is no need to keep a reference to the back buffer and overlay alive
            // when there is no reference to the DirectX device
            DisposeDirectXOverlay();


            // kill our reference to the primary surface
            if (_primarySurface != null)
            {
                // Only the primary surface is disposed here; the device is just dereferenced, not
                // disposed.
                _primarySurface.Dispose();
                _primarySurface = null;
            }

            // we also no longer need a reference to the graphics device
            if (_graphicsDevice != null)
                _graphicsDevice = null;
        }

        /// <summary>
        /// Returns true only if the primary surface is 16- or 32-bit RGB, both overlay sizes are
        /// non-zero, the back buffer is created with an RGB format and a non-null overlay surface
        /// is obtained. Other bit depths reach the final return false.
        /// </summary>
        private bool OverlayInitialize()
        {
            // this code only supports RGB pixel formats
            Microsoft.DirectX.DirectDraw.PixelFormat primarySurfacePixelFormat = _primarySurface.PixelFormat;
            if (!primarySurfacePixelFormat.Rgb)
                return false;

            // get the bits per pixel of the primary surface
            int primarySurfacebitDepth = _primarySurface.PixelFormat.RgbBitCount;
            switch (primarySurfacebitDepth)
            {
                // support the RGB bit widths
                case 16:
                case 32:
                    if (_overlayWidth == 0 || _overlayHeight == 0)
                        return false;

                    // Recorded before creating the surfaces; RenderDocument uses it to limit
                    // source rectangle sizes.
                    _overlayMaxSize.Width = _overlayWidth;
                    _overlayMaxSize.Height = _overlayHeight;

                    // May yield null; that is checked only after the back buffer and color key are
                    // set up.
                    _overlaySurface = ZalraRio.OverlayCaps.CreateBestFitOverlay(_overlayWidth, _overlayHeight);

                    // create the back buffer
                    try
                    {
                        var description = new Microsoft.DirectX.DirectDraw.SurfaceDescription();
                        // System memory so GDI+ can draw into it through GetDc before its contents
                        // are copied into the overlay.
                        description.SurfaceCaps.SystemMemory = true;
                        description.Width = _overlayMaxSize.Width;
                        description.Height = _overlayMaxSize.Height;
                        _backBufferSurface = new Microsoft.DirectX.DirectDraw.Surface(description, _graphicsDevice);
                    }
                    catch
                    {
                        return false;
                    }

                    // get the back buffer pixel format
                    SurfaceConverter.ePixelFormat backBufferSurfacePixelFormatID = SurfaceConverter.GetPixelFormatID(_backBufferSurface);

                    if (SurfaceConverter.IsRGB(backBufferSurfacePixelFormatID) is false)
                        return false;

                    _destinationColorKey = new Microsoft.DirectX.DirectDraw.ColorKey();
                    var keyColor = 0;
                    switch (backBufferSurfacePixelFormatID)
                    {
                        case SurfaceConverter.ePixelFormat.R5G6B5:
                            keyColor = 4098;
                            break;

                        case SurfaceConverter.ePixelFormat.R5G5B5A1:
                            keyColor = 2050;
                            break;

                        case SurfaceConverter.ePixelFormat.RGBA32:
                            keyColor = 1048592;
                            break;
                    }

                    // Equal low and high bounds make the destination key a single exact color for
                    // the detected format.
                    _destinationColorKey.ColorSpaceLowValue = keyColor;
                    _destinationColorKey.ColorSpaceHighValue = keyColor;
                    _overlayEffects = new Microsoft.DirectX.DirectDraw.OverlayEffects();
                    // These effects are passed to UpdateOverlay only when the hardware reports
                    // color-key support.
                    _overlayEffects.DestinationColorKey = _destinationColorKey;
                    if (_overlaySurface is null)
                    {
                        _overlayInitialized = false;
                        return false;
                    }

                    _overlayInitialized = true;
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Releases only the overlay and back buffer; the primary surface and device are handled by
        /// DisposeDirectX.
        /// </summary>
        private void DisposeDirectXOverlay()
        {
            // throw away our reference to the overlay
            _overlayInitialized = false;
            if (_overlaySurface != null)
            {
                _overlaySurface.Dispose();
                _overlaySurface = null;
            }
            if (_backBufferSurface != null)
            {
                _backBufferSurface.Dispose();
                _backBufferSurface = null;
            }
        }

        /// <summary>
        /// Builds a fresh capability object on every call, with no caching and no panel required.
        /// </summary>
        public static ZalraRio.OverlayCaps GetOverlayCaps()
        {
            return new ZalraRio.OverlayCaps();
        }

        public void RenderDocument(bool forceRender)
        {
            // The flag check comes first because both surfaces are null whenever it is false.
            if (_overlayInitialized is false || _backBufferSurface.Disposed || _overlaySurface.Disposed)
                return;

            // if the surfaces are lost, attempt to restore them
            _backBufferSurface.Restore();
            // Surfaces are restored even when there is no image to draw.
            _overlaySurface.Restore();

            // validate that there is an image to render
            if (_image is null)
                return;

            System.Drawing.Rectangle sourceRect = new System.Drawing.Rectangle(), containerRect = new System.Drawing.Rectangle(), renderRect = new System.Drawing.Rectangle(), targetRect = new System.Drawing.Rectangle();

            // determine the render metrics
            containerRect = RectangleToScreen(ClientRectangle);
            var documentXScale = _zoomFactor;
            var documentYScale = _zoomFactor;
            // AutoScrollPosition reads as zero or negative when scrolled, so adding it moves the
            // image left and up.
            renderRect.X = containerRect.X + AutoScrollPosition.X;
            renderRect.Y = containerRect.Y + AutoScrollPosition.Y;
            renderRect.Width = ZoomedImageWidth;
            renderRect.Height = ZoomedImageHeight;

            // auto center
            if (renderRect.Width < containerRect.Width)
                renderRect.X = containerRect.X + ((containerRect.Width - renderRect.Width) >> 1);
            if (renderRect.Height < containerRect.Height)
                renderRect.Y = containerRect.Y + ((containerRect.Height - renderRect.Height) >> 1);

            // generate the onscreen rectangle for rendering
            targetRect = renderRect;
            // Only the part inside both the primary screen and the panel is shown.
            targetRect.Intersect(System.Windows.Forms.Screen.PrimaryScreen.Bounds);
            targetRect.Intersect(containerRect);

            if (targetRect.Width < 1 || targetRect.Height < 1)
            {
                // nothing to render
                _overlaySurface.UpdateOverlay(_primarySurface, Microsoft.DirectX.DirectDraw.OverlayFlags.Hide);
                return;
            }

            // calculate the best fitting source rectangle
            float documentXOffset = renderRect.X - targetRect.X;
            float documentYOffset = renderRect.Y - targetRect.Y;

            // The source starts at the back buffer origin with the target's size; the overlay
            // hardware stretches source to target.
            sourceRect.X = 0;
            sourceRect.Y = 0;
            sourceRect.Width = targetRect.Width;
            sourceRect.Height = targetRect.Height;

            // handle overlay size limitations
            float widthPercentage, heightPercentage;

            // Example: target width 1440 with max 720 gives a factor of 0.5, so source width,
            // scale and offset are halved and the hardware stretches 720 pixels back to 1440.
            if (sourceRect.Width > _overlayMaxSize.Width)
            {
                widthPercentage = (float)_overlayMaxSize.Width / sourceRect.Width;
                sourceRect.Width = (int)(sourceRect.Width * widthPercentage);
                documentXScale *= widthPercentage;
                documentXOffset *= widthPercentage;
            }
            if (sourceRect.Height > _overlayMaxSize.Height)
            {
                heightPercentage = (float)_overlayMaxSize.Height / sourceRect.Height;
                sourceRect.Height = (int)(sourceRect.Height * heightPercentage);
                documentYScale *= heightPercentage;
                documentYOffset *= heightPercentage;
            }

            // force a document re-render if the document scale or offsets have changed
            if (!forceRender)
                forceRender = (documentXScale != _documentXScale) || (documentYScale != _documentYScale) || (documentXOffset != _documentXOffset) || (documentYOffset != _documentYOffset) || (_oldContainerRect == System.Drawing.Rectangle.Empty) || _oldContainerRect.Width < containerRect.Width || _oldContainerRect.Height < containerRect.Height;

            if (forceRender is true)
            {
                _oldContainerRect = containerRect;

                // GetDc locks the back buffer for GDI drawing; ReleaseDc must follow before the
                // surface is copied.
                var rawDeviceContext = _backBufferSurface.GetDc();
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(rawDeviceContext))
                {
                    graphics.SetClip(sourceRect);
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.ResetTransform();
                    // Appended order means an image point p lands at p * scale + offset in back
                    // buffer pixels; the clip keeps drawing inside the part the overlay shows.
                    graphics.ScaleTransform(documentXScale, documentYScale, System.Drawing.Drawing2D.MatrixOrder.Append);
                    graphics.TranslateTransform(documentXOffset, documentYOffset, System.Drawing.Drawing2D.MatrixOrder.Append);
                    var imageRect = new System.Drawing.Rectangle(0, 0, _image.Width, _image.Height);
                    graphics.Clear(System.Drawing.Color.Black);
                    graphics.DrawImage(_image, imageRect);
                    graphics.Dispose();
                }
                _backBufferSurface.ReleaseDc(rawDeviceContext);
                // Copies the finished back buffer into the overlay surface.
                SurfaceConverter.CopySurface(_backBufferSurface, _overlaySurface);

                // keep track that the video surface has already been adjusted this cycle
                _documentXOffset = documentXOffset;
                _documentYOffset = documentYOffset;
                _documentXScale = documentXScale;
                _documentYScale = documentYScale;
            }

            // render the overlay surface onto the primary surface
            if (_overlayCaps.pColorKey is true)
            {
                try
                {
                    _overlaySurface.UpdateOverlay(sourceRect, _primarySurface, targetRect, Microsoft.DirectX.DirectDraw.OverlayFlags.Show | Microsoft.DirectX.DirectDraw.OverlayFlags.KeyDestinationOverride, _overlayEffects);
                }
                catch (Microsoft.DirectX.DirectDraw.NoOverlayHardwareException)
                {
                    // Rebuilds all DirectX objects; the overlay is not updated again in this call.
                    DisposeDirectX();
                    InitializeDirectX();
                }
            }
            else
            {
                // Without color-key support, the overlay covers the whole target rectangle.
                _overlaySurface.UpdateOverlay(sourceRect, _primarySurface, targetRect, Microsoft.DirectX.DirectDraw.OverlayFlags.Show);
            }
        }
        public void DoSafeRender(bool force)
        {
            // Only SurfaceLostException is caught; other exceptions from RenderDocument reach the
            // caller.
            try { RenderDocument(force); }
            catch (Microsoft.DirectX.DirectDraw.SurfaceLostException)
            {
                DisposeDirectX();
                if (this.DesignMode is false)
                {
                    InitializeDirectX();
                    RenderDocument(true);
                }
            }
        }


        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Base painting is skipped and e.Graphics is not used; each paint repositions the
            // overlay and redraws the back buffer only when metrics changed.
            DoSafeRender(false);
        }

        #endregion DirectX


        private void SetCursorToHand()
        {
            Cursor = System.Windows.Forms.Cursors.Hand;
        }

        private void SetCursorToDefault()
        {
            Cursor = System.Windows.Forms.Cursors.Default;
        }

        private enum RenderError
        {
            RenderErrorNone,
            RenderErrorNoDocument,
            RenderErrorUnrenderable
        }

        /// <summary>
        /// Example: LParam 0x00C80064 splits into low word 100 (x) and high word 200 (y).
        /// </summary>
        private ushort LowWord(uint value)
        {
            return (ushort)(value & 0xFFFFu);
        }

        private ushort HighWord(uint value)
        {
            return (ushort)((value >> 16) & 0xFFFFu);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_MOUSEMOVE)
            {
                if (_leftMouseDown && _initMousePoint != System.Drawing.Point.Empty)
                {
                    var curMousePoint = new System.Drawing.Point(LowWord((uint)(int)m.LParam), HighWord((uint)(int)m.LParam));
                    // AutoScrollPosition reads negative but is set with positive values, hence the
                    // negation. Example: initial read (-100, 0), press at x = 50, move to x = 30
                    // gives -(-100 + 30 - 50) = 120, so content follows the mouse left.
                    var newScrollPosition = new System.Drawing.Point(-(_initScrollPosition.X + curMousePoint.X - _initMousePoint.X), -(_initScrollPosition.Y + curMousePoint.Y - _initMousePoint.Y));
                    // Scrolling changes the render offsets, so the paint triggered by Invalidate
                    // redraws the back buffer.
                    AutoScrollPosition = newScrollPosition; // force DocumentRender() by scrolling
                    Invalidate();
                }
            }
            else if (m.Msg == WM_LBUTTONDOWN)
            {
                SetCursorToHand();
                _leftMouseDown = true;
                // Records the starting mouse point and scroll position that each move is measured
                // against.
                var pos = new System.Drawing.Point(LowWord((uint)(int)m.LParam), HighWord((uint)(int)m.LParam));
                _initScrollPosition.X = AutoScrollPosition.X;
                _initScrollPosition.Y = AutoScrollPosition.Y;
                _initMousePoint = new System.Drawing.Point(pos.X, pos.Y);
                Focus();
            }
            else if (m.Msg == WM_LBUTTONUP)
            {
                _initScrollPosition = AutoScrollPosition;
                _initMousePoint = System.Drawing.Point.Empty;
                // Drag state is cleared before the repaint so later moves are ignored.
                Invalidate(); // force DocumentRender() since we're done scrolling
                _leftMouseDown = false;
                SetCursorToDefault();
            }

            // Always forwarded, so the standard mouse events and scrolling handling still run.
            base.WndProc(ref m);
        }



        /// <summary>
        /// DirectX surfaces are not released here; for the current panel they are freed by
        /// CurrentOverlayPanelDisposed when base disposal raises Disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// Created in InitializeComponent and disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
