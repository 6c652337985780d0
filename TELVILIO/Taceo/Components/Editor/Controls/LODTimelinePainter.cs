using System;
using System.Drawing;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
	/// <summary>
	/// Maps times on a rights timeline to pixels and draws the timeline for LODTimelinePanel. A
	/// time span t from mOrigin lies at TimeSpanToPixels(t) + mOffset on screen; mZoomFactor is in
	/// pixels per day.
	/// </summary>
	public class LODTimelinePainter
	{
		/// <summary>
		/// The three images of a drawn span: a left cap at its start, a middle stretched over its
		/// length and a right cap at its end.
		/// </summary>
		public class SpanImage
		{
			private Image mLeftCapImage;
			private Image mMiddleStretchImage;
			private Image mRightCapImage;

			public Image pLeftCapImage
			{
				get { return mLeftCapImage; }
				set { mLeftCapImage = value; }
			}

			public Image pMiddleStretchImage
			{
				get { return mMiddleStretchImage; }
				set { mMiddleStretchImage = value; }
			}

			public Image pRightCapImage
			{
				get { return mRightCapImage; }
				set { mRightCapImage = value; }
			}
		}

		public const float	MinZoomFactor	= 0.01f;		// about 27 years across 100 pixels
		public const float	MaxZoomFactor	= 5760.0f;		// 4 pixels a minute
		/// <summary>
		/// The factor of one ZoomIn or ZoomOut step. The panel steps once per wheel delta unit, so
		/// one 120-unit notch multiplies the zoom by about 3.3.
		/// </summary>
		public const float	ZoomStep		= 1.01f;

		/// <summary>
		/// Screen x of the origin; kept at or below zero by the panel.
		/// </summary>
		public float		mOffset		= 0.0f;
		public float		mZoomFactor	= 10.0f;
		/// <summary>
		/// The time the spans are measured from: the container's creation time.
		/// </summary>
		public DateTime		mOrigin		= DateTime.Now;

		/// <summary>
		/// Tick spacings, smallest first, each a whole number of the one before so that labelled
		/// ticks fall on ticks; Draw takes the first that leaves room between ticks and between
		/// labels.
		/// </summary>
		private static readonly TimeSpan[] smTickUnits = new TimeSpan[]
		{
			TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(30),
			TimeSpan.FromHours(1), TimeSpan.FromHours(3), TimeSpan.FromHours(6), TimeSpan.FromHours(12),
			TimeSpan.FromDays(1), TimeSpan.FromDays(7), TimeSpan.FromDays(28), TimeSpan.FromDays(364),
			TimeSpan.FromDays(3640), TimeSpan.FromDays(36400),
		};

		private const int	SpanHeight		= 20;
		private const int	MinTickSpacing	= 6;
		private const int	MinLabelSpacing	= 110;

		public float TimeSpanToPixels(TimeSpan time)
		{
			return (float)(time.TotalDays * mZoomFactor);
		}

		/// <summary>
		/// The time span at x pixels from the origin, held within TimeSpan's range.
		/// </summary>
		public TimeSpan TimeSpanFromPixels(float x)
		{
			double ticks = (double)x / mZoomFactor * TimeSpan.TicksPerDay;

			if (ticks >= TimeSpan.MaxValue.Ticks)
				return TimeSpan.MaxValue;
			if (ticks <= TimeSpan.MinValue.Ticks)
				return TimeSpan.MinValue;

			return TimeSpan.FromTicks((long)ticks);
		}

		/// <summary>
		/// Sets the zoom factor, held between MinZoomFactor and MaxZoomFactor, keeping the time under
		/// screen x in place. The offset stays at or below zero.
		/// </summary>
		public void Zoom(float zoomFactor, float x)
		{
			if (float.IsNaN(zoomFactor))
				return;

			if (zoomFactor < MinZoomFactor)
				zoomFactor = MinZoomFactor;
			if (zoomFactor > MaxZoomFactor)
				zoomFactor = MaxZoomFactor;

			// The canvas point under x scales with the zoom: (x - offset) becomes
			// (x - offset) * new / old, and the offset follows so it stays under x.
			mOffset = x - (x - mOffset) * (zoomFactor / mZoomFactor);
			mZoomFactor = zoomFactor;

			if (mOffset > 0.0f)
				mOffset = 0.0f;
		}

		public void ZoomIn(float x)
		{
			Zoom(mZoomFactor * ZoomStep, x);
		}

		public void ZoomOut(float x)
		{
			Zoom(mZoomFactor / ZoomStep, x);
		}

		/// <summary>
		/// Draws the time axis below the span band: a line, a tick for each unit and a date label at
		/// each labelled tick.
		/// </summary>
		public void Draw(Graphics graphics, Rectangle bounds)
		{
			int axisY = bounds.Y + SpanHeight + 4;

			graphics.DrawLine(Pens.Gray, bounds.Left, axisY, bounds.Right, axisY);

			TimeSpan tickUnit = PickUnit(MinTickSpacing);
			TimeSpan labelUnit = PickUnit(MinLabelSpacing);

			// Times before the origin are not drawn, nor times past the last date that can be shown.
			TimeSpan first = TimeSpanFromPixels(bounds.Left - mOffset);
			TimeSpan last = TimeSpanFromPixels(bounds.Right - mOffset);
			TimeSpan lastShown = DateTime.MaxValue - mOrigin;

			if (first < TimeSpan.Zero)
				first = TimeSpan.Zero;
			if (last > lastShown)
				last = lastShown;

			using (Font font = new Font("Tahoma", 7.0f))
			{
				long firstTick = first.Ticks / tickUnit.Ticks;
				long lastTick = last.Ticks / tickUnit.Ticks;

				for (long n = firstTick; n <= lastTick; n++)
				{
					TimeSpan time = TimeSpan.FromTicks(n * tickUnit.Ticks);
					int x = (int)(TimeSpanToPixels(time) + mOffset);
					bool labelled = (time.Ticks % labelUnit.Ticks) == 0;

					graphics.DrawLine(Pens.Gray, x, axisY, x, axisY + (labelled ? 8 : 4));

					if (labelled)
					{
						DateTime date = mOrigin + time;
						string text = (labelUnit < TimeSpan.FromDays(1))
							? date.ToShortDateString() + " " + date.ToShortTimeString()
							: date.ToShortDateString();

						graphics.DrawString(text, font, Brushes.Black, x + 2, axisY + 8);
					}
				}
			}
		}

		/// <summary>
		/// Draws a span from start to end in the span band.
		/// </summary>
		public void DrawTimeSpan(Graphics graphics, TimeSpan start, TimeSpan end, Rectangle bounds, SpanImage img)
		{
			float x1 = TimeSpanToPixels(start) + mOffset;
			float x2 = TimeSpanToPixels(end) + mOffset;

			DrawSpan(graphics, x1, x2, bounds, img, true);
		}

		/// <summary>
		/// Draws the last, open-ended span from start to the right edge; it has no right cap.
		/// </summary>
		public void DrawLastTimeSpan(Graphics graphics, TimeSpan start, Rectangle bounds, SpanImage img)
		{
			float x1 = TimeSpanToPixels(start) + mOffset;

			DrawSpan(graphics, x1, bounds.Right, bounds, img, false);
		}

		/// <summary>
		/// Draws the caps and the stretched middle between x1 and x2. A span wholly outside bounds
		/// draws nothing; the ends are held just outside bounds so that no coordinate grows too
		/// large to draw. Without images the span is drawn as a filled rectangle.
		/// </summary>
		private void DrawSpan(Graphics graphics, float x1, float x2, Rectangle bounds, SpanImage img, bool rightCap)
		{
			if (x2 < bounds.Left || x1 > bounds.Right || x2 <= x1)
				return;

			Image left = (img != null) ? img.pLeftCapImage : null;
			Image middle = (img != null) ? img.pMiddleStretchImage : null;
			Image right = (img != null && rightCap) ? img.pRightCapImage : null;

			int leftWidth = (left != null) ? left.Width : 0;
			int rightWidth = (right != null) ? right.Width : 0;

			int start = (int)Math.Max(x1, bounds.Left - leftWidth - 1);
			int end = (int)Math.Min(x2, bounds.Right + rightWidth + 1);
			int y = bounds.Y;

			if (middle == null)
			{
				Rectangle rect = new Rectangle(start, y, end - start, SpanHeight);
				graphics.FillRectangle(SystemBrushes.ControlLight, rect);
				graphics.DrawRectangle(SystemPens.ControlDark, rect);
				return;
			}

			// When the span is narrower than its caps, only the middle is drawn.
			if (end - start < leftWidth + rightWidth)
			{
				graphics.DrawImage(middle, new Rectangle(start, y, end - start, SpanHeight));
				return;
			}

			if (left != null)
				graphics.DrawImage(left, new Rectangle(start, y, leftWidth, SpanHeight));

			graphics.DrawImage(middle, new Rectangle(start + leftWidth, y, end - start - leftWidth - rightWidth, SpanHeight));

			if (right != null)
				graphics.DrawImage(right, new Rectangle(end - rightWidth, y, rightWidth, SpanHeight));
		}

		/// <summary>
		/// The smallest unit at least minPixels wide at the current zoom, or the largest unit.
		/// </summary>
		private TimeSpan PickUnit(int minPixels)
		{
			foreach (TimeSpan unit in smTickUnits)
			{
				if (TimeSpanToPixels(unit) >= minPixels)
					return unit;
			}
			return smTickUnits[smTickUnits.Length - 1];
		}
	}
}
