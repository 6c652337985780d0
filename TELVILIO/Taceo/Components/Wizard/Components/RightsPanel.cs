/*
 * A wizard page where the user picks view, print and export rights and, optionally, a moment when
 * access begins and one when it ends. Each date picker is paired with a time picker, and their
 * ValueChanged handlers copy the whole DateTime value across, so both pickers in a pair hold the
 * same moment. Changing the begin moment also raises the end pickers' MinDate. The owning wizard
 * reads the Allow properties, calls ValidateAccess before moving on, and then reads
 * GetAccessBeginDate and GetAccessEndDate. InitializeResources replaces the designer texts with
 * localized strings from Blather.
 */
using System;
using System.Windows.Forms;

using ZalraRio;

namespace TELVILIO.Taceo.Components.Wizard.Components {
    /// <summary>
    /// User control to change protection attributes within the TACEO Wizard
    /// </summary>
    public partial class RightsPanel : UserControl {
        #region Member Variables

        /// <summary>
        /// Set only by the wizard constructor; it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        private TaceoWizard m_objWizard = null;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is used for the designer so that the designer will use the images from the resource file
        /// </summary>
        public RightsPanel() {
            // InitializeResources must run after InitializeComponent, because it sets properties
            // on the controls that InitializeComponent creates and would otherwise hit null
            // fields.
            InitializeComponent();
            InitializeResources();
            DoubleBuffered = true;
        }
        /// <summary>
        /// Used by the wizard. Besides building the controls, it seeds both picker pairs with a
        /// default window running from midnight today to the same time one month later. The
        /// handlers wired in InitializeComponent are already attached, so these assignments can run
        /// them.
        /// </summary>
        public RightsPanel(TaceoWizard wizard) {
            m_objWizard = wizard;
            InitializeComponent();
            InitializeResources();
            DoubleBuffered = true;

            // The begin pair is set before the end pair, so the MinDate that the begin handler
            // gives the end pickers is today, which is below the end value assigned next.
            m_dtBeginDate.Value = System.DateTime.Today;
            m_dtBeginTime.Value = m_dtBeginDate.Value;
            // AddMonths clamps to the end of a shorter month, so the 31st of a month followed by a
            // 30-day month gives the 30th.
            m_dtEndDate.Value = System.DateTime.Today.AddMonths(1);
            m_dtEndTime.Value = m_dtEndDate.Value;
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Reads the checkbox directly. View starts checked in the designer, while Print and Export
        /// start unchecked.
        /// </summary>
        public bool AllowView {
            get { return m_cbViewRights.Checked; }
        }

        public bool AllowPrint {
            get { return m_cbPrintRights.Checked; }
        }

        public bool AllowExport {
            get { return m_cbExportRights.Checked; }
        }

        #endregion


        #region PRIVATE MEMBER FUNCTIONS

        /// <summary>
        /// Enable controls for beginning rights access date and time
        /// </summary>
        /// <param name="sender">Object triggering the event</param>
        /// <param name="e">Event arguments</param>
        private void m_cbAccessBegins_CheckedChanged(object sender, EventArgs e) {
            // The pickers are editable only while the box is ticked. Their values are kept while
            // disabled, but GetAccessBeginDate ignores them then.
            m_dtBeginDate.Enabled = m_cbAccessBegins.Checked;
            m_dtBeginTime.Enabled = m_cbAccessBegins.Checked;

            // Runs on both ticking and unticking, so the end pickers can never be set earlier than
            // the current begin value.
            m_dtEndDate.MinDate = m_dtBeginTime.Value;
            m_dtEndTime.MinDate = m_dtBeginTime.Value;
        }
        /// <summary>
        /// Enable controls for ending rights access date and time
        /// </summary>
        /// <param name="sender">Object triggering the event</param>
        /// <param name="e">Event arguments</param>
        private void m_cbAccessEnds_CheckedChanged(object sender, EventArgs e) {
            m_dtEndDate.Enabled = m_cbAccessEnds.Checked;
            m_dtEndTime.Enabled = m_cbAccessEnds.Checked;
        }
        /// <summary>
        /// End date changed, update time control
        /// </summary>
        /// <param name="sender">Object triggering the event</param>
        /// <param name="e">Event arguments</param>
        private void m_dtEndDate_ValueChanged(object sender, EventArgs e) {
            // The Equals guard ends the loop between the paired handlers. This assignment fires
            // m_dtEndTime_ValueChanged, which finds the values already equal and does not write
            // back.
            if (!m_dtEndTime.Value.Equals(m_dtEndDate.Value)) {
                m_dtEndTime.Value = m_dtEndDate.Value;
            }
        }
        /// <summary>
        /// End time changed, update date value
        /// </summary>
        /// <param name="sender">Object triggering the event</param>
        /// <param name="e">Event arguments</param>
        private void m_dtEndTime_ValueChanged(object sender, EventArgs e) {
            // Mirror of m_dtEndDate_ValueChanged. Copying the full value keeps the date picker's
            // time of day equal to the time picker's.
            if (!m_dtEndDate.Value.Equals(m_dtEndTime.Value)) {
                m_dtEndDate.Value = m_dtEndTime.Value;
            }
        }
        /// <summary>
        /// Begin date changed, update time control and end controls
        /// </summary>
        /// <param name="sender">Object triggering the event</param>
        /// <param name="e">Event arguments</param>
        private void m_dtBeginDate_ValueChanged(object sender, EventArgs e) {
            // Keeps the end pickers from going below the new begin value, even while the end box
            // is unticked.
            m_dtEndDate.MinDate = m_dtBeginDate.Value;
            m_dtEndTime.MinDate = m_dtBeginDate.Value;

            // If begin moves past end, both end pickers move up to begin. The first assignment
            // already syncs the end time through its handler, so the second usually finds the
            // value equal.
            if (m_dtBeginDate.Value > m_dtEndDate.Value) {
                m_dtEndDate.Value = m_dtBeginDate.Value;
                m_dtEndTime.Value = m_dtBeginDate.Value;
            }

            // Same guard as the end pair, to stop endless mutual updates with
            // m_dtBeginTime_ValueChanged.
            if (!m_dtBeginTime.Value.Equals(m_dtBeginDate.Value)) {
                m_dtBeginTime.Value = m_dtBeginDate.Value;
            }
        }
        /// <summary>
        /// Begin time changed, update date control
        /// </summary>
        /// <param name="sender">Object triggering the event</param>
        /// <param name="e">Event arguments</param>
        private void m_dtBeginTime_ValueChanged(object sender, EventArgs e) {
            if (!m_dtBeginDate.Value.Equals(m_dtBeginTime.Value)) {
                m_dtBeginDate.Value = m_dtBeginTime.Value;
            }
        }


        /// <summary>
        /// Returns true with no checks when neither box is ticked. Otherwise it compares the chosen
        /// moments with DateTime.Now, shows a localized error with the top-level control as owner,
        /// and returns false on the first failure. For example, ticking only Begins with 09:00
        /// today when it is already 10:00 fails, because begin must lie in the future.
        /// </summary>
        public bool ValidateAccess() {
            if (!m_cbAccessBegins.Checked && !m_cbAccessEnds.Checked) {
                return true;
            }
            if (m_cbAccessBegins.Checked && !m_cbAccessEnds.Checked) {
                if (DateTime.Now >= GetAccessBeginDate()) {
                    MessageManager.Error(this.TopLevelControl, Blather.String("WizardBadBeginDateTitle"),
                        Blather.String("WizardBadBeginDateText"));
                    return false;
                }
            } else if (!m_cbAccessBegins.Checked && m_cbAccessEnds.Checked) {
                // With only an end moment, the end must still be in the future, or the content
                // would be unreadable from the start.
                if (DateTime.Now >= GetAccessEndDate()) {
                    MessageManager.Error(this.TopLevelControl, Blather.String("WizardBadEndDateTitle"),
                        Blather.String("WizardBadEndDateText"));
                    return false;
                }
            } else {
                // With both ticked, begin must be strictly in the future and strictly before end.
                // Equal begin and end moments fail with the end-date message.
                DateTime dtBegins = GetAccessBeginDate();
                if (dtBegins <= DateTime.Now) {
                    MessageManager.Error(this.TopLevelControl, Blather.String("WizardBadBeginDateTitle"),
                        Blather.String("WizardBadBeginDateText"));
                    return false;
                }

                if (dtBegins >= GetAccessEndDate()) {
                    MessageManager.Error(this.TopLevelControl, Blather.String("WizardBadEndDateTitle"),
                        Blather.String("WizardBadEndDateText"));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Combines the date part of the date picker with the time of day of the time picker. For
        /// example, day D at 14:05 in the date picker and 09:30 in the time picker gives D at
        /// 09:30. When the box is unticked it returns DateTime.MinValue, so a caller can treat it
        /// as no lower bound.
        /// </summary>
        public DateTime GetAccessBeginDate() {
            if (m_cbAccessBegins.Checked) {
                DateTime dtDate = m_dtBeginDate.Value;
                DateTime dtTime = m_dtBeginTime.Value;

                DateTime dtResult = new DateTime();

                // Subtracting the time of day leaves midnight of the picked day, the same as
                // taking the Date property.
                dtResult = (dtDate - dtDate.TimeOfDay);
                dtResult = dtResult + dtTime.TimeOfDay;

                return dtResult;
            } else {
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Same combination as GetAccessBeginDate for the end pair. When unticked it returns
        /// DateTime.MaxValue, meaning no upper bound.
        /// </summary>
        public DateTime GetAccessEndDate() {
            if (m_cbAccessEnds.Checked) {
                DateTime dtDate = m_dtEndDate.Value;
                DateTime dtTime = m_dtEndTime.Value;

                DateTime dtResult = new DateTime();

                dtResult = (dtDate - dtDate.TimeOfDay);
                dtResult = dtResult + dtTime.TimeOfDay;

                return dtResult;
            } else {
                return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Overwrites the designer's English texts, accessible names and tooltips with strings
        /// looked up by key through Blather.String. Each rights icon gets the same tooltip as its
        /// checkbox, and the timeline icon shares the timing label's tooltip.
        /// </summary>
        private void InitializeResources() {
            m_cbAccessBegins.AccessibleName = Blather.String("Wizard_AssignRightsPage_AccessBegins_AccessibleName");
            m_cbAccessBegins.Text = Blather.String("Wizard_AssignRightsPage_AccessBegins");
            m_ttToolTip.SetToolTip(m_cbAccessBegins, Blather.String("Wizard_AssignRightsPage_AccessBegins_ToolTip"));
            m_cbAccessEnds.AccessibleName = Blather.String("Wizard_AssignRightsPage_AccessEnds_AccessibleName ");
            m_cbAccessEnds.Text = Blather.String("Wizard_AssignRightsPage_AccessEnds");
            m_ttToolTip.SetToolTip(m_cbAccessEnds, Blather.String("Wizard_AssignRightsPage_AccessEnds_ToolTip"));

            m_dtBeginDate.AccessibleName = Blather.String("Wizard_AssignRightsPage_BeginDate_AccessibleName");
            m_dtEndDate.AccessibleName = Blather.String("Wizard_AssignRightsPage_EndDate_AccessibleName");
            m_ttToolTip.SetToolTip(m_dtBeginDate, Blather.String("Wizard_AssignRightsPage_BeginDate_ToolTip"));
            m_ttToolTip.SetToolTip(m_dtEndDate, Blather.String("Wizard_AssignRightsPage_EndDate_ToolTip"));
            m_dtBeginTime.AccessibleName = Blather.String("Wizard_AssignRightsPage_BeginTime_AccessibleName");
            m_dtEndTime.AccessibleName = Blather.String("Wizard_AssignRightsPage_EndTime_AccessibleName");
            m_ttToolTip.SetToolTip(m_dtBeginTime, Blather.String("Wizard_AssignRightsPage_BeginTime_ToolTip"));
            m_ttToolTip.SetToolTip(m_dtEndTime, Blather.String("Wizard_AssignRightsPage_EndTime_ToolTip"));

            m_pbViewRights.AccessibleName = Blather.String("Wizard_AssignRightsPage_ViewRightsIcon_AccessibleName");
            m_cbViewRights.AccessibleName = Blather.String("Wizard_AssignRightsPage_ViewRights_AccessibleName");
            m_cbViewRights.Text = Blather.String("Wizard_AssignRightsPage_ViewRights");
            m_ttToolTip.SetToolTip(m_cbViewRights, Blather.String("Wizard_AssignRightsPage_ViewRights_ToolTip"));
            m_ttToolTip.SetToolTip(m_pbViewRights, Blather.String("Wizard_AssignRightsPage_ViewRights_ToolTip"));
            m_pbPrintRights.AccessibleName = Blather.String("Wizard_AssignRightsPage_PrintRightsIcon_AccessibleName");
            m_cbPrintRights.AccessibleName = Blather.String("Wizard_AssignRightsPage_PrintRights_AccessibleName");
            m_cbPrintRights.Text = Blather.String("Wizard_AssignRightsPage_PrintRights");
            m_ttToolTip.SetToolTip(m_cbPrintRights, Blather.String("Wizard_AssignRightsPage_PrintRights_ToolTip"));
            m_ttToolTip.SetToolTip(m_pbPrintRights, Blather.String("Wizard_AssignRightsPage_PrintRights_ToolTip"));
            m_pbExportRights.AccessibleName = Blather.String("Wizard_AssignRightsPage_ExportRightsIcon_AccessibleName");
            m_cbExportRights.AccessibleName = Blather.String("Wizard_AssignRightsPage_ExportRights_AccessibleName");
            m_cbExportRights.Text = Blather.String("Wizard_AssignRightsPage_ExportRights");
            m_ttToolTip.SetToolTip(m_cbExportRights, Blather.String("Wizard_AssignRightsPage_ExportRights_ToolTip"));
            m_ttToolTip.SetToolTip(m_pbExportRights, Blather.String("Wizard_AssignRightsPage_ExportRights_ToolTip"));
            
            m_pbTimeline.AccessibleName = Blather.String("Wizard_AssignRightsPage_TimelineIcon_AccessibleName");
            m_lblTimeline.AccessibleName = Blather.String("Wizard_AssignRightsPage_Timeline_AccessibleName");
            m_lblTimeline.Text = Blather.String("Wizard_AssignRightsPage_Timeline");
            m_ttToolTip.SetToolTip(m_lblTimeline, Blather.String("Wizard_AssignRightsPage_Timeline_ToolTip"));
            m_ttToolTip.SetToolTip(m_pbTimeline, Blather.String("Wizard_AssignRightsPage_Timeline_ToolTip"));

            m_lblInstructions.AccessibleName = Blather.String("Wizard_AssignRightsPage_Instructions_AccessibleName");
            m_lblInstructions.Text = Blather.String("Wizard_AssignRightsPage_Instructions");

            // The large heading at the top of the page; the designer text is replaced here as
            // well.
            m_lblPageLabel.Text = Blather.String("Wizard_AssignRightsPage_Label");

            // Also localizes the panel's own accessible name, which describes the whole page.
            this.AccessibleName = Blather.String("Wizard_AssignRightsPage_Name");
        }
        #endregion
    }
}
