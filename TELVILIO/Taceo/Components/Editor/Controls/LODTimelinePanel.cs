/*
 * A Windows Forms panel that draws the editor command's rights timeline as a row of labelled
 * spans, one per time marker, and lets the user scroll, zoom, select a span, drag a marker's
 * anchor, add or remove time and rename a marker in place. Each paint refills the visible marker
 * list for the current pixel range, has the painter draw the background, then draws the spans and
 * labels. The mouse handlers share pState and the cursor-over fields that UpdateCursor sets: a
 * left press picks a drag mode, mouse moves apply it, and releasing the button ends it. Pixels and
 * times are converted through the painter's zoom factor and offset, and Offset and drag scrolling
 * keep the offset at or below zero.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using TELVILIO.Taceo.Components.Editor;
using TELVILIO.Taceo.Core;
using Cursor = System.Windows.Forms.Cursor;


namespace TELVILIO.Taceo.Components.Editor.Controls
{
	public class LODTimelinePanel : System.Windows.Forms.Panel
	{
		#region Private Data Members

		/// <summary>
		/// ADD_TIME and REMOVE_TIME are set from outside through pState and are used up by the next
		/// left click in the top 24 pixels; the DRAG states start on a left press and return to
		/// IDLE on release.
		/// </summary>
		public enum eState
		{
			IDLE, ADD_TIME, REMOVE_TIME, 
			DRAG_ANCHOR, DRAG_SCROLL
		}
		public eState           pState;

		/// <summary>
		/// UpdateCursor sets this value: any y above 20 counts as the tick area, and the band at or
		/// above y 20 counts as a span, or as an anchor when the point is near a marker's left
		/// edge.
		/// </summary>
		public enum eCursorOver
		{
			TIME_SPAN, TIME_SPAN_ANCHOR, TIMELINE_TICKS,
			UNKNOWN
		}
		/// <summary>
		/// The offset and mouse x at the start of a drag, so that scrolling is measured from where
		/// the press happened rather than added up on each move.
		/// </summary>
		protected float			mPrevOffset;
		protected int			mPrevMouseX;

		public event EventHandler TimelineScrolled;
		protected eCursorOver   mCursorOverState;
		/// <summary>
		/// The marker whose span holds the last hit-tested x; a double-click opens this marker's
		/// label for editing.
		/// </summary>
		protected RightsTimeline.TimeMarker mCursorOverTimeMarker;
		/// <summary>
		/// The marker being renamed; it is non-null only while the text box is shown, its label is
		/// not drawn underneath the box, and a second double-click is ignored.
		/// </summary>
		protected RightsTimeline.TimeMarker mLabelMarker;
		/// <summary>
		/// The marker whose anchor was under the cursor at the last hit test; this is the marker an
		/// anchor drag moves.
		/// </summary>
		protected RightsTimeline.TimeMarker mCursorOverAnchor;

		/// <summary>
		/// Refilled by UpdateTimeMarkers on every paint, so hit testing uses the markers from the
		/// last paint.
		/// </summary>
		protected ArrayList     mVisibleTimeMarkers = new ArrayList();
		/// <summary>
		/// The selection is kept as a time, so mSelectedMarker finds it again on each read; after
		/// the timeline changes, the marker that now covers that time is the selected one.
		/// </summary>
		protected TimeSpan      mSelectedTime = TimeSpan.Zero;

		/// <summary>
		/// The span images are static and shared by all panels; the first constructor call loads
		/// them.
		/// </summary>
		private static LODTimelinePainter.SpanImage smSpanImage = new LODTimelinePainter.SpanImage();
		private static LODTimelinePainter.SpanImage smSelectedSpanImage = new LODTimelinePainter.SpanImage();

		protected LODTimelinePainter mTimePainter = new LODTimelinePainter();

		protected static Cursor      openCursor = null;
		protected static Cursor      closeCursor = null;

		/// <summary>
		/// Set while HandleFinished removes the text box, so that a LostFocus raised during removal
		/// returns at once and does not commit twice.
		/// </summary>
		private bool aborttb = false;

		private System.ComponentModel.IContainer components;
		#endregion

		#region Public Properties

		public float pZoomFactor
		{
			get{ return mTimePainter.mZoomFactor; }
		}

		/// <summary>
		/// Pixel shift of the timeline; Offset and drag scrolling clamp it to at most zero.
		/// </summary>
		public float pZoomOffset
		{
			get{ return mTimePainter.mOffset; }
		}

		protected EditorCommand mEditorCmd;
		public EditorCommand pEditorCmd
		{
			get{ return mEditorCmd; }
			// The handler is removed from the old command before the new one is stored, so the old
			// command no longer repaints this panel. The painter's origin becomes the container's
			// creation time, and marker times count from that origin.
			set
			{
				if( mEditorCmd != null )
				{
					mEditorCmd.TimelineUpdated -= new EventHandler( this.RefreshView ); 
				}
				mEditorCmd = value;
				if( value != null )
				{
					mTimePainter.mOrigin = value.Editor.mRightsGroup.pContainer.pTimeCreated;
					mEditorCmd.TimelineUpdated += new EventHandler( this.RefreshView ); 
					Invalidate();
				}
			}
		}

		public RightsTimeline pRightsTimeline 
		{
			get
			{
				if( mEditorCmd == null )
				{
					return null;
				}
				return mEditorCmd.Editor.mRightsGroup.pRightsTimeline;
			}
		}

		public eCursorOver pCursorOverState
		{
			get{ return mCursorOverState; }
		}

		public RightsTimeline.TimeMarker pCursorOverTimeMarker
		{
			get{ return mCursorOverTimeMarker; }
		}

		/// <summary>
		/// The getter looks the marker up on every read and needs a timeline. The setter keeps only
		/// the marker's time, so it cannot take null.
		/// </summary>
		protected RightsTimeline.TimeMarker mSelectedMarker
		{
			get
			{
				return pRightsTimeline.FindCurrentTimeMarker( mSelectedTime );
			}
			set
			{
				mSelectedTime = value.pTime;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Spans run from each marker's time to the next marker's time; the last marker's span goes
		/// through DrawLastTimeSpan to the right edge. The selected marker gets the highlight
		/// images and a bold label font.
		/// </summary>
		public void DrawRightsTimeline( System.Drawing.Graphics graphics )
		{
			StringFormat stringfmt = new StringFormat();
			stringfmt.Alignment     = StringAlignment.Near;
			stringfmt.LineAlignment = StringAlignment.Center;
			stringfmt.FormatFlags   = StringFormatFlags.NoWrap;
			Font f          = new Font("Tahoma", 7.0f ); 
			Font selectedF  = new Font("Tahoma", 7.0f, FontStyle.Bold ); 

			Rectangle timeMarkerRect;
           
			LODTimelinePainter.SpanImage img;

			foreach( RightsTimeline.TimeMarker timeMarker in mVisibleTimeMarkers )
			{
				img = smSpanImage;
				if( timeMarker == mSelectedMarker )
				{
					img = smSelectedSpanImage;
				}
				if( timeMarker.pNextMarker != null )
				{
					mTimePainter.DrawTimeSpan
					( 
						graphics, 
						timeMarker.pTime, 
						timeMarker.pNextMarker.pTime,
						this.ClientRectangle,
						img
					);

				}
				else
				{
					mTimePainter.DrawLastTimeSpan( graphics, timeMarker.pTime, this.ClientRectangle, img );
				}

				ErrEnum.Assert( timeMarker.pName != null );
				// Empty names are not drawn, and neither is the label currently under the edit
				// box.
				if( timeMarker != mLabelMarker && timeMarker.pName.Length > 0 )
				{
					timeMarkerRect = GetTimeMarkerRect( timeMarker, ClientRectangle );

					// The label starts 8 pixels to the right, past the anchor area at the marker's
					// left edge.
					timeMarkerRect.X    += 8;
					timeMarkerRect.Width -= 8;

					Font userFont = f;
					if( timeMarker == mSelectedMarker )
					{
						userFont = selectedF;
					}

					graphics.DrawString
					(
						timeMarker.pName, 
						userFont, 
						Brushes.Black, 
						timeMarkerRect, 
						stringfmt
					);
				}
			}
		}

		/// <summary>
		/// Example: a marker at 100 px with offset -40 gives x1 = 60; a next marker at 300 px gives
		/// x2 = 260, so the width is 200. The height is fixed at 20, which matches the band that
		/// UpdateCursor treats as spans.
		/// </summary>
		public Rectangle GetTimeMarkerRect( RightsTimeline.TimeMarker timeMarker, System.Drawing.Rectangle bounds )
		{
			int x1 = (int)(mTimePainter.TimeSpanToPixels( timeMarker.pTime ) + mTimePainter.mOffset);

			int x2 = bounds.Right;
			if( timeMarker.pNextMarker != null )
			{
				x2 = (int)(mTimePainter.TimeSpanToPixels( timeMarker.pNextMarker.pTime ) + mTimePainter.mOffset);
			}
			
			if( x2 > bounds.Right )
			{
				x2 = bounds.Right;
			}

			return new Rectangle
			(
				x1,
				bounds.Y,
				x2 - x1,
				20
			);
		}

		/// <summary>
		/// Commits the name when the text box loses focus, through SetTimeName, and marks the
		/// container dirty; nothing is saved if the text did not change.
		/// </summary>
		protected void HandleFinished( object sender, EventArgs e )
		{
			TextBox tb = sender as TextBox;
			if( tb == null ) return;

			if (aborttb) return;
			
			if( (mLabelMarker != null) && ( mLabelMarker.pName != tb.Text ) )
			{
				mEditorCmd.SetTimeName( mLabelMarker.pTime, tb.Text );
				mEditorCmd.Command.DirtyContainer();
			}
			aborttb = true;
			Click -= new EventHandler(HandleOutsideClick);
			Controls.Remove( tb );
			aborttb = false;
			Invalidate();

			mLabelMarker = null;
		}

		/// <summary>
		/// Return commits the text and Escape drops it. The LostFocus handler is removed before the
		/// box is taken away, so that removing it does not run HandleFinished and commit text the
		/// user escaped.
		/// </summary>
		protected void
		HandleKeyDown(
			object              sender, 
			System.Windows.Forms.KeyEventArgs e )
		{
			if( e.KeyData == Keys.Return || e.KeyData == Keys.Escape )
			{
				TextBox tb = sender as TextBox;
				if( tb == null ) return;

				if( (e.KeyData == Keys.Return) && (mLabelMarker.pName != tb.Text) )
				{
					mLabelMarker.pName = tb.Text;
					mEditorCmd.Command.DirtyContainer();
				}

				tb.LostFocus -= new EventHandler( this.HandleFinished );
                Click -= new EventHandler(HandleOutsideClick);
				Controls.Remove( tb );

				Invalidate();

				mLabelMarker = null;
			}
		}

		/// <summary>
		/// Clicking the panel moves focus off the text box, which raises LostFocus and so finishes
		/// the edit.
		/// </summary>
		private void HandleOutsideClick( object sender, EventArgs e )
		{
			this.Focus();
		}

		#endregion

		#region Constructors, Destructor

		public LODTimelinePanel()
		{
			pState = eState.IDLE;

			// The images are loaded once; if loading throws, the span images stay null.
			if( LODTimelinePanel.smSpanImage.pLeftCapImage == null )
			{
				try
				{
					LODTimelinePanel.smSpanImage.pLeftCapImage      = TELVILIO.Taceo.Properties.Resources.TimelineLeft;
					LODTimelinePanel.smSpanImage.pMiddleStretchImage= TELVILIO.Taceo.Properties.Resources.TimelineMiddle;
					LODTimelinePanel.smSpanImage.pRightCapImage     = TELVILIO.Taceo.Properties.Resources.TimelineRight;

					LODTimelinePanel.smSelectedSpanImage.pLeftCapImage = TELVILIO.Taceo.Properties.Resources.TimelineLeftHilite; 
					LODTimelinePanel.smSelectedSpanImage.pMiddleStretchImage = TELVILIO.Taceo.Properties.Resources.TimelineMiddleHilite;
					LODTimelinePanel.smSelectedSpanImage.pRightCapImage = TELVILIO.Taceo.Properties.Resources.TimelineRightHilite;
				}
				catch( System.Exception )
				{
					LODTimelinePanel.smSpanImage.pLeftCapImage      = null;
					LODTimelinePanel.smSpanImage.pMiddleStretchImage= null;
					LODTimelinePanel.smSpanImage.pRightCapImage     = null;

					LODTimelinePanel.smSpanImage.pLeftCapImage      = null;
					LODTimelinePanel.smSpanImage.pMiddleStretchImage= null;
					LODTimelinePanel.smSpanImage.pRightCapImage     = null;
				}
			}

			// Double buffering with full user painting keeps the redraw on every scroll or zoom
			// free of flicker.
			this.SetStyle
			( 
				ControlStyles.UserPaint | 
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer,
				true
			);

		}

		#endregion

		#region EventHandlers

		/// <summary>
		/// Example: with the offset at -10, Offset(25) gives 15, which is clamped to 0, so the view
		/// cannot move to the left of the origin.
		/// </summary>
		public void Offset( float offset )
		{
			mTimePainter.mOffset += offset;

			if( mTimePainter.mOffset > 0.0f)
			{
				mTimePainter.mOffset = 0.0f;
			}

			Invalidate();
		}

		/// <summary>
		/// Hit-tests the given point first, so that OnDoubleClick edits the marker under that point
		/// rather than the last one hit.
		/// </summary>
		public void DoubleClick(int x, int y)
		{
			UpdateCursor(x, y);
			OnDoubleClick(EventArgs.Empty);
		}

		protected override void OnDoubleClick(System.EventArgs e)
		{
			if( (mCursorOverTimeMarker != null) && (!mEditorCmd.ReadOnly) && (mLabelMarker == null) )
			{
				mLabelMarker = mCursorOverTimeMarker;
				System.Drawing.Rectangle r  = GetTimeMarkerRect( mLabelMarker, ClientRectangle );
				r.X    += 8;
				r.Width -= 8;

				TextBox tb = new TextBox();

				int x = r.X;
				int y = r.Y;
				// The box is 196 pixels wide, or narrower to fit the label area.
				tb.Width      = 196;
				if( tb.Width  > r.Width )
				{
					tb.Width  = r.Width;
				}
				tb.Height     = r.Height;
				tb.Font       = Control.DefaultFont;
				tb.Location   = new System.Drawing.Point( x, y );

				tb.Text       = mCursorOverTimeMarker.pName;

				tb.LostFocus += new EventHandler( this.HandleFinished );
				tb.KeyDown +=new System.Windows.Forms.KeyEventHandler( this.HandleKeyDown );
				Click +=new EventHandler( HandleOutsideClick );

				this.Controls.Add( tb );
				tb.Focus();
			}
			else
			{
				base.OnDoubleClick( e );
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button is handled; a press outside the client area resets the state.
			if( e.Button != MouseButtons.Left ) return;
			if( this.ClientRectangle.Contains( e.X, e.Y ) == false )
			{
				pState = eState.IDLE;
				return;
			}

			// Add or remove time converts the click's x into a time from the origin. A click at or
			// left of the origin changes nothing, but the mode still goes back to IDLE.
			if( this.pState == eState.ADD_TIME && e.Y < 24 )
			{
				if( mEditorCmd != null )
				{
					float x = e.X - mTimePainter.mOffset;

					if( x > 0.0f )
					{
						TimeSpan addTimeSpan =  mTimePainter.TimeSpanFromPixels( x );
						mEditorCmd.AddTime( addTimeSpan );
						Invalidate();
					}
				}

				Cursor = Cursors.Default;
				this.pState = eState.IDLE;
				return;
			}

			if( this.pState == eState.REMOVE_TIME && e.Y < 24 )
			{
				if( mEditorCmd != null )
				{
					float x = e.X - mTimePainter.mOffset;

					if( x > 0.0f )
					{
						TimeSpan removeTimeSpan =  mTimePainter.TimeSpanFromPixels( x );
						mEditorCmd.RemoveTime( removeTimeSpan );
						Invalidate();
					}
				}

				Cursor = Cursors.Default;
				this.pState = eState.IDLE;
				return;
			}

			// A click on a span selects the marker covering that time, and the command is told
			// only when the selection changes.
			if( mCursorOverState == eCursorOver.TIME_SPAN )
			{
				TimeSpan time = mTimePainter.TimeSpanFromPixels( e.X - mTimePainter.mOffset );
				RightsTimeline.TimeMarker timeMarker = pRightsTimeline.FindCurrentTimeMarker( time );
				if( mSelectedMarker != timeMarker )
				{
					if( mEditorCmd != null )
					{
						mEditorCmd.SelectTime( time );
					}
					mSelectedMarker = timeMarker;
					Invalidate();
				}
				return;
			}

			// Any other press starts a drag: the anchor under the cursor is moved, or else the
			// whole view scrolls.
			if( mCursorOverState == eCursorOver.TIME_SPAN_ANCHOR )
			{
				pState = eState.DRAG_ANCHOR;
			}
			else
			{
				pState = eState.DRAG_SCROLL;
			}
			mPrevOffset = mTimePainter.mOffset;
			mPrevMouseX = e.X;
			base.OnMouseDown (e);

			if( Cursor == openCursor )
			{
				Cursor = closeCursor;
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter( e );
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			Cursor = openCursor;
		} 

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			// Pending messages are processed before the cursor is reset to the default.
			System.Windows.Forms.Application.DoEvents();
			Cursor = Cursors.Default;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if( pState == eState.DRAG_SCROLL )
			{
				// Example: a drag that starts at offset -100 and x 50 and is now at x 80 gives
				// offset -70.
				mTimePainter.mOffset = mPrevOffset + (e.X - mPrevMouseX);

				if( mTimePainter.mOffset > 0.0f)
				{
					mTimePainter.mOffset = 0.0f;
				}

				Invalidate();

				return;
			}

			// Moving an anchor needs both add and remove permission; each move sets the marker to
			// the time under the cursor.
			if( pState == eState.DRAG_ANCHOR && mCursorOverAnchor != null && mEditorCmd != null )
			{
				if( mEditorCmd.ReadOnly == false )
				{
					if( this.CanChangeTimeMarker() )
					{
						TimeSpan time = mTimePainter.TimeSpanFromPixels( e.X - mTimePainter.mOffset );
						mEditorCmd.Editor.mRightsGroup.pRightsTimeline.OffsetTimeMarker
						(
							mCursorOverAnchor, 
							time
						);
			
						Invalidate();
					}
				}
				return;
			}

			if( this.pState == eState.ADD_TIME || this.pState == eState.REMOVE_TIME )
			{
				Cursor = Cursors.Cross;
				return;
			}

			// With no drag active, the cursor shape follows the hit test.
			UpdateCursor( e.X, e.Y );

			switch( mCursorOverState )
			{
				case eCursorOver.TIME_SPAN:
					this.Cursor = Cursors.Arrow;
					break;
				case eCursorOver.TIME_SPAN_ANCHOR:
					this.Cursor = Cursors.SizeWE;
					break;
				case eCursorOver.TIMELINE_TICKS:
					this.Cursor = openCursor;
					break;
				case eCursorOver.UNKNOWN:
					this.Cursor = Cursors.Default;
					break;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			// The command's timeline update is raised once, when the anchor is released, not on
			// every move; the end of a scroll raises TimelineScrolled.
			if( pState == eState.DRAG_ANCHOR )
			{
				if( mCursorOverAnchor != null )
				{
					mEditorCmd.OnTimelineUpdated();
				}
			}
			else if( pState == eState.DRAG_SCROLL )
			{
				if( TimelineScrolled != null )
				{
					TimelineScrolled( this, EventArgs.Empty );
				}
			}

			pState = eState.IDLE;
			
			if( Cursor == closeCursor )
			{
				Cursor = openCursor;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

			Cursor = openCursor;

			// The loop runs one zoom step for each unit of Delta, so a standard 120-unit notch
			// runs 120 steps.
			if( e.Delta > 0 )
			{
				for( int i = 0; i < e.Delta; i++ )
				{
					ZoomIn();
				}
			}
			else
			{
				for( int i = 0; i > e.Delta; i-- )
				{
					ZoomOut();
				}
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// The visible markers are refreshed before drawing, so labels and later hit tests
			// match the current range.
			UpdateTimeMarkers();

			mTimePainter.Draw( e.Graphics, ClientRectangle );

			DrawRightsTimeline( e.Graphics );
		}

		#endregion

		#region Time Scrolling

		public void StepToFirstTimeMarker()
		{
			if( pRightsTimeline == null )
			{
				return;
			}

			StepToTimeMarker( pRightsTimeline.GetFirstTimeMarker() ); 
		}

		public void StepToLastTimeMarker()
		{
			if( pRightsTimeline == null )
			{
				return;
			}

			StepToTimeMarker( pRightsTimeline.GetFinalTimeMarker() ); 
		}

		public void StepToNextTimeMarker()
		{
			if( pRightsTimeline == null )
			{
				return;
			}

			// The time at the left edge is -offset pixels; the step goes to the marker after the
			// one covering that time.
			TimeSpan time = mTimePainter.TimeSpanFromPixels( -mTimePainter.mOffset );
			RightsTimeline.TimeMarker timeMarker = pRightsTimeline.FindCurrentTimeMarker( time );
			timeMarker = pRightsTimeline.GetNextMarker( timeMarker );
			StepToTimeMarker( timeMarker );
		}

		public void StepToNow()
		{
			// If now falls before the origin, the view does not move.
			float x = mTimePainter.TimeSpanToPixels( DateTime.Now - mTimePainter.mOrigin );
			if( x < 0.0f )
			{
				return;
			}
			mTimePainter.mOffset = -x;
			Invalidate();
		}

		public void StepToPrevTimeMarker()
		{
			if( pRightsTimeline == null )
			{
				return;
			}

			TimeSpan time = mTimePainter.TimeSpanFromPixels( -mTimePainter.mOffset );
			RightsTimeline.TimeMarker timeMarker = pRightsTimeline.FindCurrentTimeMarker( time );
			timeMarker = pRightsTimeline.GetPreviousMarker( timeMarker );
			StepToTimeMarker( timeMarker );
		}

		/// <summary>
		/// Places the marker at the panel's left edge; a null marker leaves the view unchanged.
		/// </summary>
		public void StepToTimeMarker( RightsTimeline.TimeMarker marker )
		{
			if( marker == null )
			{
				return;
			}

			float x = mTimePainter.TimeSpanToPixels( marker.pTime );
			mTimePainter.mOffset = -x;
			Invalidate();
		}

		#endregion
		
		#region Time Converter

		/// <summary>
		/// Returns TimeSpan.MinValue for an x at or left of the origin, so callers can tell that no
		/// valid time exists there.
		/// </summary>
		public TimeSpan TimeFromPixels( int x )
		{
			TimeSpan time = TimeSpan.MinValue;
			float canvasX = x - mTimePainter.mOffset;

			if( canvasX > 0.0f )
			{
				time = mTimePainter.TimeSpanFromPixels( canvasX );
			}

			return time;
		}

		#endregion

		#region Private Methods

		private void UpdateCursor( int x, int y )
		{
			mCursorOverAnchor       = null;
			mCursorOverTimeMarker   = null;
			mCursorOverState        = eCursorOver.UNKNOWN;

			if( (mEditorCmd != null) && ClientRectangle.Contains( x,y ) )
			{
				// Anything below y 20 is the tick area, with no span or anchor.
				if( y > 20 )
				{
					mCursorOverAnchor       = null;
					mCursorOverTimeMarker   = null;
					mCursorOverState        = eCursorOver.TIMELINE_TICKS;
					return;
				}

				mCursorOverTimeMarker   = null;
				mCursorOverState        = eCursorOver.TIME_SPAN;

				// The anchor hit area is 8 pixels wide, centred on the marker's left edge (LeftX-4
				// to LeftX+4), and 24 pixels tall.
				Rectangle activeRectangle  = new Rectangle( 0, 0, 8, 24 );

				foreach( RightsTimeline.TimeMarker timeMarker in mVisibleTimeMarkers )
				{
					int LeftX = (int)(mTimePainter.TimeSpanToPixels( timeMarker.pTime ) + mTimePainter.mOffset);
					
					int RightX;
					if( timeMarker.pNextMarker == null )
					{
						RightX = this.ClientRectangle.Right;
					}
					else
					{
						RightX = (int)(mTimePainter.TimeSpanToPixels( timeMarker.pNextMarker.pTime ) 
							+ mTimePainter.mOffset);
					}

					// A later marker in the list replaces an earlier one where ranges touch, since
					// both end points count.
					if( x >= LeftX && x <= RightX ) 
					{
                        mCursorOverTimeMarker = timeMarker;
					}

					activeRectangle.X = LeftX - 4;
					// Anchors are hit-tested only when their x lies within the panel's width.
					if( LeftX >= 0 && LeftX <= this.ClientRectangle.Width )
					{
						if( activeRectangle.Contains( x,y ) )
						{
							mCursorOverAnchor       = timeMarker;
							mCursorOverState        = eCursorOver.TIME_SPAN_ANCHOR;
						}
					}
				}
			}
		}

		protected void UpdateTimeMarkers()
		{
			if( mEditorCmd == null )
			{
				return;
			}

            // With no selection, the first marker becomes selected.
            if( mSelectedMarker == null )
            {
                mSelectedMarker = mEditorCmd.Editor.mRightsGroup.pRightsTimeline.GetFirstTimeMarker();
            }

			// The visible time range runs from the left edge to the right edge, each moved by the
			// offset.
			TimeSpan		lower = mTimePainter.TimeSpanFromPixels( 0.0f - mTimePainter.mOffset );
			TimeSpan		upper = mTimePainter.TimeSpanFromPixels( ClientRectangle.Width - mTimePainter.mOffset );

			mEditorCmd.Editor.mRightsGroup.pRightsTimeline.GetTimeMarkersInRange( lower, upper, mVisibleTimeMarkers );
		}

        #endregion

		#region Zoom Controls

		public void Zoom( float zoomFactor )
		{
			mTimePainter.Zoom( zoomFactor, 0.0f );         
			Invalidate();
		}

		public void ZoomIn()
		{
			mTimePainter.ZoomIn( 0.0f );            
			Invalidate();
		}

		public void ZoomOut()
		{
			mTimePainter.ZoomOut( 0.0f );            
			Invalidate();
		}

		private void RefreshView( object sender, EventArgs e )
		{
			Invalidate();
		}

		#endregion

		#region Permissions Methods

		/// <summary>
		/// Returns false when the command, its Command or its container is missing; otherwise the
		/// container's author decides whether keyframes may be added for this rights group.
		/// </summary>
		public bool CanAddTimeMarker()
		{
			// 
			// check for referential integrity
			//
			if( mEditorCmd == null || mEditorCmd.Command == null || mEditorCmd.Command.Container == null )
			{
				return false;
			}

			return mEditorCmd.Command.Container.pAuthor.IsPermitted
			(
				mEditorCmd.RightsGroup, 
				ZalraRio.RightsFieldID.ADD_KEYFRAMES,
				true,
                false
			); 
		}

		public bool CanRemoveTimeMarker()
		{
			// 
			// check for referential integrity
			//
			if( mEditorCmd == null || mEditorCmd.Command == null || mEditorCmd.Command.Container == null )
			{
				return false;
			}

			return mEditorCmd.Command.Container.pAuthor.IsPermitted
			(
				mEditorCmd.RightsGroup, 
				ZalraRio.RightsFieldID.DELETE_KEYFRAMES,
				true,
                false
			); 
		}

		/// <summary>
		/// Moving a marker counts as removing it and adding it again, so both permissions are
		/// needed.
		/// </summary>
		public bool CanChangeTimeMarker()
		{
			return this.CanAddTimeMarker() && this.CanRemoveTimeMarker();
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
		}
		#endregion

	}
}
