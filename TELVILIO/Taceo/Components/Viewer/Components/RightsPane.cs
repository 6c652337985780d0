/*
 * A user control that shows the rights on one document: its icon and title, a granted or denied
 * mark with a label for each of viewing, printing and exporting, and the times access begins and
 * ends. RefreshView stores the document and icon, reads the three permissions from the top-level
 * Taceo form, sets the label tooltips, shows the labels and asks for a repaint. OnPaint then lays
 * out and draws everything, moves the labels next to their marks, and calls GetTimeInfo to rebuild
 * the date strings from Taceo.Command's container and selected rights group.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

// TELVILIO
using TELVILIO;
using TELVILIO.Security;
#endregion

namespace TELVILIO.Taceo.Components.Viewer.Components
{
	/// <summary>
	/// Summary description for RightsPane.
	/// </summary>
	public class RightsPane : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Dispose disposes this container only when it is not null.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Document whose rights are shown; while null, OnPaint fills the pane white and draws
		/// nothing else.
		/// </summary>
		private RMCElement m_objCurrentDocument = null;
		private Image m_imgIcon = null;
		/// <summary>
		/// Images for granted and denied marks; their width and height also drive the checklist
		/// layout in OnPaint.
		/// </summary>
		private Image m_imgYes = TELVILIO.Taceo.Properties.Resources.PermitYes;
		private Image m_imgNo  = TELVILIO.Taceo.Properties.Resources.PermitNo;
		/// <summary>
		/// Rebuilt by GetTimeInfo on every paint of a non-null document.
		/// </summary>
		private string m_sDateTimeBegins;
		private string m_sDateTimeExpires;
		/// <summary>
		/// Set by RefreshView and read by OnPaint to choose each row's mark.
		/// </summary>
		private bool m_bPermitView = false;
		private bool m_bPermitPrint = false;
		private bool m_bPermitExport = false;

		private Label labelPrinting;
		private Label labelViewing;
		private Label labelExporting;
		private ToolTip toolTipPrinting;
		private ToolTip toolTipViewing;
		private ToolTip toolTipExporting;


		//==[ Constructors ]========================================================
		//
		public RightsPane()	
		{
			InitializeComponent();

			InitializeResources();

			// Initialize events
			//
			InitializeEvents();

			// Set controls with the last doubleBuffered parameter to true to reduce the flickering.
			this.DoubleBuffered = true;

			// Init creates the labels and tooltips and hides the labels, so RefreshView and
			// ShowControls depend on it having run first.
			Init();
		}


		#region Dispose and Basic Setup

		//==[ Destructor ]==========================================================
		//
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		//==[ Component Designer Methods ]==========================================
		#region Component Designer Methods
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// RightsPane
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Name = "RightsPane";
			this.Size = new System.Drawing.Size(146, 146);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Casts the top-level form, so this throws if the pane is hosted in another form type, and
		/// it yields null before the pane is attached to a form.
		/// </summary>
		internal Taceo Taceo
		{
			get { return (Taceo) this.TopLevelControl; }
		}

		//==[ Initialize ]===========================================================
		//
		private void Init()
		{
            // Arial 10 matches the base font OnPaint uses, so the labels line up with the drawn
            // text.
            string fontName = "Arial";
            float fontSize = 10.0f;
            Font baseFont = new System.Drawing.Font(fontName, fontSize);

		    labelViewing = new Label();
		    // Setting Parent adds the label to this control's Controls collection.
		    labelViewing.Parent = this;
		    labelViewing.Text = "Viewing";
		    labelViewing.AutoSize = true;
		    labelViewing.Font = new System.Drawing.Font(baseFont, FontStyle.Regular);
            
		    labelPrinting = new Label();
		    labelPrinting.Parent = this;
		    labelPrinting.Text = "Printing";
		    labelPrinting.AutoSize = true;
		    labelPrinting.Font = new System.Drawing.Font(baseFont, FontStyle.Regular);
		                     
		    labelExporting = new Label();
		    labelExporting.Parent = this;
		    labelExporting.Text = "Exporting";
		    labelExporting.AutoSize = true;
		    labelExporting.Font = new System.Drawing.Font(baseFont, FontStyle.Regular);

		    toolTipViewing = new ToolTip();
		    toolTipPrinting = new ToolTip();
            toolTipExporting = new ToolTip();
        
            // Labels stay hidden until RefreshView receives a non-null document.
            ShowControls(false);
        }

		//==[ Initialize Resources ]========================================================
		//
		private void InitializeResources()
		{
		}


		//==[ Initialize Events ]===================================================
		//
		private void InitializeEvents()
		{
		}
		#endregion


		//==[ Initialize View ]=====================================================
		//
		internal void InitializeView()
		{
		}


		/// <summary>
		/// Toggles only the three labels; their tooltips stay attached.
		/// </summary>
		private void ShowControls(bool show)
		{
		    labelViewing.Visible = show;
		    labelPrinting.Visible = show;
		    labelExporting.Visible = show;
		}

		//==[ Make Date String ]====================================================
		//
		private string GetDateString(DateTime date)
		{
			// The "g" format gives short date plus short time in the current culture.
			return string.Format("{0:g}", date);
		}

		//==[ Draw Checkmark ]======================================================
		//
		private void DrawCheckmark(Graphics g, int x, int y, bool yes)
		{
			// Draws the image at its own size with its top-left corner at (x, y).
			if (yes)
			{
				// Permit
				//
				g.DrawImage(m_imgYes, x, y);
			} else {
				// Do Not Permit
				//
				g.DrawImage(m_imgNo, x, y);
			}
		}


		private void DrawThickBlackLine(Graphics g, int x1, int y1, int x2, int y2)
		{
			// Two one-pixel lines, one pixel apart, give a line two pixels thick.
			g.DrawLine(Pens.Black, x1, y1, x2, y2);
			g.DrawLine(Pens.Black, x1, y1+1, x2, y2+1);
		}


		public int OptimalHeight
		{
			// A constant that does not follow the font or image sizes used in OnPaint.
			get { return 165; }
		}


		//==[ On Paint ]=============================================================
		//
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = this.ClientRectangle;

			if (m_objCurrentDocument == null)
			{
				g.FillRectangle( Brushes.White, r );
				return;
			}

			string sTitle = m_objCurrentDocument.pName;
			string sViewingTitle  = "The Sender has authorized:";
			string sBeginsTitle   = "Access begins:";
			string sExpirationTitle = "Access ends:";

            string fontName = "Arial";
            float fontSize = 10.0f;
            Font baseFont = new System.Drawing.Font(fontName, fontSize);
            Font baseFontBold = new System.Drawing.Font(fontName, fontSize, FontStyle.Bold);

			int nStep = baseFont.Height;
			int nChecklistSpace = 7;
			// Vertical distance between checklist rows; with a 16-pixel mark image it is 23.
			int nChecklistPitchY = m_imgYes.Height + nChecklistSpace;
			SizeF sizeF;
			Size sizeIcon = new Size(16,16);

			// start position for printing the text of the document name
			//
			Point ptStartDocName = new Point(2,2);

			// start position for the viewing title string
			//
			Point ptStartViewingTitle = new Point();
			ptStartViewingTitle.X = 30;
			// With the 16-pixel icon this is 2 + 8 - 4 = 6, so the title sits beside the icon.
			ptStartViewingTitle.Y = ptStartDocName.Y + (sizeIcon.Height/2) - 4;

			// start position string for the viewing checklist
			//
			Point ptStartViewing = new Point();
			ptStartViewing.X = ptStartDocName.X;
			// With a pitch of 23 the heading line lands at 6 + 23 + 4 = 33.
			ptStartViewing.Y = ptStartViewingTitle.Y + nChecklistPitchY + 4;

			// start positions for the checks of the checklist
			//
			Point ptStartCheck1 = new Point();
			Point ptStartCheck2 = new Point();
			Point ptStartCheck3 = new Point();

			int nChecklistOffsetX = 0;
			// With a 16-pixel-wide mark this is 44, and the marks are drawn at 44 - 16 - 10 = 18.
			nChecklistOffsetX = 18 + m_imgYes.Width + 10;

			// start positions for the checklist text
			//
			Point ptStartCheckText1 = new Point();
			Point ptStartCheckText2 = new Point();
			Point ptStartCheckText3 = new Point();

			ptStartCheckText1.X = nChecklistOffsetX;
			// Rows start one pitch below the heading, then one pitch apart: 56, 79 and 102 when
			// the pitch is 23.
			ptStartCheckText1.Y = ptStartViewing.Y + nChecklistPitchY;
            
			ptStartCheckText2.X = nChecklistOffsetX;
			ptStartCheckText2.Y = ptStartCheckText1.Y + nChecklistPitchY;
            
			ptStartCheckText3.X = nChecklistOffsetX;
			ptStartCheckText3.Y = ptStartCheckText2.Y + nChecklistPitchY;
            
			// start positions for the date/time strings
			//
			Point ptStartTimeBegins = new Point();
			ptStartTimeBegins.X = 2;
			// Continuing that example, the begins line is at 102 + 23 + 5 = 130 and the ends line
			// at 130 + 23 - 3 = 150.
			ptStartTimeBegins.Y = ptStartCheckText3.Y + nChecklistPitchY + 5;
			Point ptStartTimeExpires = new Point();
			ptStartTimeExpires.X = ptStartTimeBegins.X;
			ptStartTimeExpires.Y = ptStartTimeBegins.Y + nChecklistPitchY - 3;

			// Draw the containers icon
			//
			if (m_imgIcon != null)
			{
				g.DrawImage( m_imgIcon, ptStartDocName.X, ptStartDocName.Y, sizeIcon.Width, sizeIcon.Height );
			}

			// Draw the document title
			//
			int nX1, nY1, nX2, nY2;

			int nMargin = 4;
			int nWidth = 0;
			bool mustTrim;
			string stringToPrint;
			string strExtraSpace = "";
			// Each pass drops two characters until the bold title fits between X 30 and the right
			// edge less the 4-pixel margin. stringToPrint is taken at the start of a pass, so the
			// final pass prints the fitted title with "..." after any trimming. The width check
			// measures the title without that ellipsis.
			do
			{
				stringToPrint = sTitle + strExtraSpace;
				sizeF = g.MeasureString (sTitle, baseFontBold);
				nWidth = (int) sizeF.Width;
				// The length check ends the loop once the title is empty; Math.Max turns a
				// one-character title into an empty one instead of a negative length.
				if (sTitle.Length > 0 && nWidth > (r.Width-ptStartViewingTitle.X-nMargin))
				{
					// The title is wider than the control, trim it...
					//
					int nLength = Math.Max(0, sTitle.Length - 2);
					sTitle = sTitle.Substring(0, nLength);
					mustTrim=true;
					strExtraSpace = "...";
				} 
				else
				{
					mustTrim = false;
				}
			} while (mustTrim);
			g.DrawString( stringToPrint, baseFontBold, Brushes.Black, ptStartViewingTitle );

			// Draw 'The sender has authorized the following...'
			//
			nX1 = ptStartDocName.X;
			// The separator runs 5 pixels below the 16-pixel icon (Y 23), from X 2 to two pixels
			// short of the right edge.
			nY1 = ptStartDocName.Y + sizeIcon.Height + 5;
			nX2 = r.Width - (2 * nX1);
			nY2 = nY1;
			DrawThickBlackLine(g, nX1,nY1,nX2,nY2);
			g.DrawString( sViewingTitle, baseFont, Brushes.Black, ptStartViewing );
			
			// Draw viewing check boxes and icons
			//
			DrawCheckmark( g, nChecklistOffsetX - m_imgYes.Width - 10, ptStartCheckText1.Y-1, m_bPermitView );
			// The labels are child controls moved during painting, not drawn text, so they can
			// carry the tooltips.
			labelViewing.Location = new Point(ptStartCheckText1.X, ptStartCheckText1.Y);

			DrawCheckmark( g, nChecklistOffsetX - m_imgYes.Width - 10, ptStartCheckText2.Y-1, m_bPermitPrint );
			labelPrinting.Location = new Point(ptStartCheckText2.X, ptStartCheckText2.Y);

			DrawCheckmark( g, nChecklistOffsetX - m_imgYes.Width - 10, ptStartCheckText3.Y-1, m_bPermitExport );
			labelExporting.Location = new Point(ptStartCheckText3.X, ptStartCheckText3.Y);

			// Get the Times the Document begins and expires
			//
			GetTimeInfo();

			// Draw Horizontal line across beginning of date/time info group
			//
			int nXDateTime = 0;
			nX1 = ptStartDocName.X;
			nY1 = ptStartTimeBegins.Y - 2;
			nX2 = r.Width - (2 * nX1);
			nY2 = nY1;
			DrawThickBlackLine(g, nX1,nY1,nX2,nY2);

			// Draw the date/time begins
			//
			sizeF = g.MeasureString (sBeginsTitle, baseFont);
			// Both date values start at the width of "Access begins:", which lines the end value
			// up under the begin value.
			nXDateTime = (int) sizeF.Width;
			g.DrawString(sBeginsTitle, baseFont, Brushes.Black, ptStartTimeBegins );
			Point ptTemp = ptStartTimeBegins;
			ptTemp.X += nXDateTime;
			g.DrawString(m_sDateTimeBegins, baseFont, Brushes.Black, ptTemp );

			// Draw the date/time experation
			//
			g.DrawString(sExpirationTitle, baseFont, Brushes.Black, ptStartTimeExpires );
			ptTemp = ptStartTimeExpires;
			ptTemp.X += nXDateTime;
			g.DrawString(m_sDateTimeExpires, baseFont, Brushes.Black, ptTemp );

			// Fonts made for this paint are released before returning.
			baseFont.Dispose();
			baseFontBold.Dispose();
		}


		//==[ Refresh ]=============================================================
		//
		internal void RefreshView( RMCElement document, Image icon )
		{
			// Both fields are stored before the null check, so a null document also clears the
			// icon and the next paint is blank.
			m_objCurrentDocument = document;
			m_imgIcon = icon;

			// If the document is null, do not display anything
			//
			if (document == null)
			{
				ShowControls(false);
				Invalidate();
				return;
			 }

			// Get the rights which are associated with this document
			//
			m_bPermitView   = Taceo.CanSeeElement(document) && Taceo.CanViewElement(document);
			m_bPermitPrint  = Taceo.CanPrintElement(document);
			m_bPermitExport = Taceo.CanExportElement(document);

			string strToolTip;
			if (m_bPermitView)
			{
                strToolTip = "You have permission to view this file";
			}
			else
			{
                strToolTip = "The sender has not granted permission to view this file";
			}
            // SetToolTip replaces any earlier text for the label, so each refresh overwrites the
            // previous document's tooltip.
            toolTipViewing.SetToolTip(labelViewing, strToolTip);


			if (m_bPermitPrint)
			{
                strToolTip = "You have permission to print this file";
			}
			else
			{
                strToolTip = "The sender has not granted permission to print this file";
			}
            toolTipPrinting.SetToolTip(labelPrinting, strToolTip);

			if (m_bPermitExport)
			{
                strToolTip = "You have permission to save the original file to your computer";
			}
			else
			{
                strToolTip = "The sender has not granted permission to save the original file to your computer";
			}
            toolTipExporting.SetToolTip(labelExporting, strToolTip);

            
            ShowControls(true);
			
			// The repaint draws the marks and moves the shown labels into place.
			Invalidate();
		}

		private void GetTimeInfo()
		{
			// Both strings come from Taceo.Command, not from m_objCurrentDocument.
			m_sDateTimeBegins = GetPeriodStartString();
			m_sDateTimeExpires = GetPeriodEndString();
		}

		public string GetPeriodStartString()
		{
			string startDateString = "";

			// first acquire container we are working on
			//
			RMContainer container = Taceo.Command.Container;
			// With no container there is no creation time to offset from, so the start is empty.
			if (container == null) 
			{
				return startDateString;
			}

			// acquire the TOPMOST rights group that contains THIS document control, fragment
			//
			RMCRightsGroupNode rightsGroup = Taceo.Command.SelectedRightsGroup;
			// With no selected rights group there are no time markers, so the start is empty.
			if( rightsGroup == null ) 
			{
				return startDateString;
			}

			// access the start and end time of document period
			//
			RightsTimeline.TimeMarker markerStart = rightsGroup.GetFirstTimeMarker();
			if (markerStart != null)
			{
				// The start is the container's creation time plus the first marker's pTime.
				DateTime dateBegin = (DateTime)(container.pTimeCreated + markerStart.pTime);
				// Short date and short time, followed by a trailing space.
				startDateString = dateBegin.ToShortDateString() + " " + dateBegin.ToShortTimeString() + " ";
			}

			return startDateString;
		}

		public string GetPeriodEndString()
		{
			string endDateString = "";
			DateTime dateEnd;

			// first acquire container we are working on
			//
			RMContainer container = Taceo.Command.Container;
			if (container == null) 
			{
				return endDateString;
			}

			// acquire the TOPMOST rights group that contains THIS document control, fragment
			//
			RMCRightsGroupNode rightsGroup = Taceo.Command.SelectedRightsGroup;
			if( rightsGroup == null ) 
			{
				return endDateString;
			}

			// access the start and end time of document period
			//
			RightsTimeline.TimeMarker markerStart = rightsGroup.GetFirstTimeMarker();
			RightsTimeline.TimeMarker markerEnd = (markerStart == null) ? null : markerStart.pNextMarker;
			RightsTimeline.TimeMarker markerAfterEnd = null;
			// Without a first marker there is no period, so the end is empty too.
			if (markerStart == null)
			{
				return "";
			}

			// When the marker right after the start is named "No Rights", its time is the end of
			// access.
			if ((markerEnd != null) && markerEnd.pName.Equals("No Rights"))
			{
				dateEnd = (DateTime)(container.pTimeCreated + markerEnd.pTime);
				// DateTime.MaxValue stands for no end and is shown as the text looked up under
				// "PermissionsControlInfinity".
				if (dateEnd != DateTime.MaxValue)
				{
					endDateString = dateEnd.ToShortDateString() + " " + dateEnd.ToShortTimeString();
				}
				else
				{
					endDateString = ZalraRio.Blather.String("PermissionsControlInfinity");
				}
				return endDateString;
			} 

			// Otherwise the end is the time of the marker after the next one. For markers start, A
			// and B, the end is B's time; if A or B is missing, the end becomes DateTime.MaxValue
			// and the infinity text is shown.
			markerAfterEnd = (markerEnd == null)? null : markerEnd.pNextMarker;
			dateEnd = (markerAfterEnd != null)? (DateTime)(container.pTimeCreated + markerAfterEnd.pTime) : DateTime.MaxValue;
			if (dateEnd != DateTime.MaxValue)
			{
				endDateString = dateEnd.ToShortDateString() + " " + dateEnd.ToShortTimeString();
			}
			else
			{
				endDateString = ZalraRio.Blather.String("PermissionsControlInfinity");
			}
			return endDateString;
		}
	}
}
