/*
 * Hosts a step-by-step wizard as a user control: six buttons sit along the bottom, and each step
 * has a panel that fills the rest of the control. A step's panel is created the first time it is
 * needed and is brought to the front when that step becomes current. Back and Next go through
 * SetCurrentStep, which swaps panels, moves and relabels buttons and resets the tab order. Next on
 * the Finish step calls FinishUp, which checks recipients, applies the Rights panel's settings to
 * the command's container, saves it and reports to the host window through OnWizardFinished. The
 * Command value is shared with the Files and Recipients panels, and every button click passes the
 * same guards: finished state, a repeat-click timer and a filter on bare letter keys.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using TELVILIO.Taceo.Core;
using TELVILIO.Taceo.Components.Wizard.Components;
using TELVILIO.Taceo.Components.Editor.Components;

namespace TELVILIO.Taceo.Components.Wizard
{
    [Obfuscation(Feature = "Apply to member * when private: unprintable", Exclude = true, ApplyToMembers = true)]
    /// <summary>
    /// The Wizard user control provides the mechanism for step-by-step 
    /// instructions to the user.
    /// </summary>
    public class TaceoWizard : UserControl
    {
        /// <summary>
        /// Tells whether the wizard has been cancelled, closed, ran into an error, or finished.
        /// </summary>
        public enum WizardState
        {
            /// <summary>
            /// Set by SetCurrentStep on every step change, and the default value of m_eState.
            /// </summary>
            Running,
            /// <summary>
            /// Set only while the Close handler asks the host window whether to finish.
            /// </summary>
            Canceled,
            /// <summary>
            /// Set only by Back on the Start step, just before FinishUp.
            /// </summary>
            Error,
            /// <summary>
            /// Once set, every click handler and every hover or press visual returns early.
            /// </summary>
            Finished,
        };

        /// <summary>
        /// Tells where the user is in the Wizard.
        /// </summary>
        public enum WizardStep
        {
            Start,
            Files,
            // Used by TaceoUpdater.cs:
            AddFiles,
            /// <summary>
            /// AddFiles, declared above, has no case in the Next or Back handlers; only
            /// MoveToAddFiles shows it.
            /// </summary>
            Recipients,
            Rights,
            Finish,
        };

        /// <summary>
        /// Created in the constructor after InitializeComponent, and owns the click timer so that
        /// Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        //
        // Typical references from this class
        //
        private Button m_btnSwitchMode;
        private Button m_btnBack;
        private Button m_btnNext;
        private Button m_btnClose;
        private Button m_btnHelp;
        private Button m_btnBuyNow;

        /// <summary>
        /// Each panel stays null until its lazy property first runs, so Command and CleanUp check
        /// for null before touching the Files and Recipients panels.
        /// </summary>
        private StartPanel m_StartPanel;
        private FilesPanel m_FilesPanel;
        private AddFilesPanel m_AddFilesPanel; // NOTE: Used by TaceoUpdater.cs
        private RightsPanel m_RightsPanel;
        private RecipientsPanel m_RecipientsPanel;
        private FinishPanel m_FinishPanel;

        //
        // Scratch variables
        //
        private UserControl m_objCurrentPanel;
        /// <summary>
        /// Defaults to Start, but no panel is shown until a MoveTo method or SetCurrentStep runs.
        /// </summary>
        private WizardStep m_eStep;
        private WizardState m_eState;
        /// <summary>
        /// The designer position of the switch-mode button, restored on every step except Start.
        /// </summary>
        private Point m_ptSave;
        private CryptoCommand m_objCommand;

        // Please see MouseLeave, MouseEnter, MouseUp, MouseDown, Click.
        private Timer m_dblClickTimer;
        /// <summary>
        /// m_bIgnoreClick is the lockout flag behind IgnoreClick. ProcessCmdKey resets
        /// m_bMouseClick and m_bIgnoreKey, mouse-down handlers and letter keys set them, and every
        /// click handler reads them.
        /// </summary>
        private bool m_bIgnoreClick;
        private bool m_bMouseClick;
        private bool m_bIgnoreKey;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only created in the constructor, so it can still be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the wizard buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_btnSwitchMode = new System.Windows.Forms.Button();
            this.m_btnBack = new System.Windows.Forms.Button();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_btnNext = new System.Windows.Forms.Button();
            this.m_btnHelp = new System.Windows.Forms.Button();
            this.m_btnBuyNow = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_btnSwitchMode
            // 
            this.m_btnSwitchMode.AccessibleName = "Advanced";
            this.m_btnSwitchMode.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.ButtonNormal;
            this.m_btnSwitchMode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_btnSwitchMode.FlatAppearance.BorderSize = 0;
            this.m_btnSwitchMode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.m_btnSwitchMode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.m_btnSwitchMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnSwitchMode.Location = new System.Drawing.Point(202, 443);
            this.m_btnSwitchMode.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnSwitchMode.Name = "m_btnSwitchMode";
            this.m_btnSwitchMode.Size = new System.Drawing.Size(137, 26);
            this.m_btnSwitchMode.TabIndex = 4;
            this.m_btnSwitchMode.Text = "Ad&vanced";
            this.m_btnSwitchMode.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.m_btnSwitchMode.Click += new System.EventHandler(this.m_btnSwitchMode_Click);
            this.m_btnSwitchMode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_MouseDown);
            this.m_btnSwitchMode.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.m_btnSwitchMode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_MouseUp);
            // 
            // m_btnBack
            // 
            this.m_btnBack.AccessibleName = "Back";
            this.m_btnBack.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.ButtonNormal;
            this.m_btnBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_btnBack.FlatAppearance.BorderSize = 0;
            this.m_btnBack.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.m_btnBack.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.m_btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnBack.Location = new System.Drawing.Point(351, 443);
            this.m_btnBack.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnBack.Name = "m_btnBack";
            this.m_btnBack.Size = new System.Drawing.Size(75, 26);
            this.m_btnBack.TabIndex = 5;
            this.m_btnBack.Text = "< &Back";
            this.m_btnBack.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
            this.m_btnBack.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_MouseDown);
            this.m_btnBack.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.m_btnBack.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_MouseUp);
            // 
            // m_btnClose
            // 
            this.m_btnClose.AccessibleName = "Close";
            this.m_btnClose.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.ButtonNormal;
            this.m_btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_btnClose.FlatAppearance.BorderSize = 0;
            this.m_btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.m_btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.m_btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnClose.Location = new System.Drawing.Point(525, 443);
            this.m_btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(75, 26);
            this.m_btnClose.TabIndex = 1;
            this.m_btnClose.Text = "&Close";
            this.m_btnClose.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            this.m_btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_MouseDown);
            this.m_btnClose.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.m_btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_MouseUp);
            // 
            // m_btnNext
            // 
            this.m_btnNext.AccessibleName = "Next";
            this.m_btnNext.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.ButtonNormal;
            this.m_btnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_btnNext.FlatAppearance.BorderSize = 0;
            this.m_btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.m_btnNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.m_btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnNext.Location = new System.Drawing.Point(438, 443);
            this.m_btnNext.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.Size = new System.Drawing.Size(75, 26);
            this.m_btnNext.TabIndex = 0;
            this.m_btnNext.Text = "&Next >";
            this.m_btnNext.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
            this.m_btnNext.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Button_MouseDown);
            this.m_btnNext.MouseEnter += new System.EventHandler(this.Button_MouseEnter);
            this.m_btnNext.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Button_MouseUp);
            // 
            // m_btnHelp
            // 
            this.m_btnHelp.AccessibleName = "Help";
            this.m_btnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.ButtonMenu;
            this.m_btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnHelp.AutoSize = true;
            this.m_btnHelp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_btnHelp.BackColor = System.Drawing.Color.Transparent;
            this.m_btnHelp.FlatAppearance.BorderSize = 0;
            this.m_btnHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.m_btnHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.m_btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnHelp.ForeColor = System.Drawing.Color.Blue;
            this.m_btnHelp.Location = new System.Drawing.Point(3, 445);
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_btnHelp.Size = new System.Drawing.Size(43, 23);
            this.m_btnHelp.TabIndex = 2;
            this.m_btnHelp.Text = "&Help";
            this.m_btnHelp.UseVisualStyleBackColor = false;
            this.m_btnHelp.MouseLeave += new System.EventHandler(this.LinkButton_MouseLeave);
            this.m_btnHelp.Click += new System.EventHandler(this.m_btnHelp_Click);
            this.m_btnHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LinkButton_MouseDown);
            this.m_btnHelp.MouseEnter += new System.EventHandler(this.LinkButton_MouseEnter);
            // 
            // m_btnBuyNow
            // 
            this.m_btnBuyNow.AccessibleName = "Buy Taceo Now";
            this.m_btnBuyNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnBuyNow.AutoSize = true;
            this.m_btnBuyNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_btnBuyNow.BackColor = System.Drawing.Color.Transparent;
            this.m_btnBuyNow.FlatAppearance.BorderSize = 0;
            this.m_btnBuyNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.m_btnBuyNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.m_btnBuyNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnBuyNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnBuyNow.ForeColor = System.Drawing.Color.Blue;
            this.m_btnBuyNow.Location = new System.Drawing.Point(52, 445);
            this.m_btnBuyNow.Name = "m_btnBuyNow";
            this.m_btnBuyNow.Size = new System.Drawing.Size(107, 23);
            this.m_btnBuyNow.TabIndex = 3;
            this.m_btnBuyNow.Text = "Buy &Taceo Now";
            this.m_btnBuyNow.UseVisualStyleBackColor = false;
            this.m_btnBuyNow.MouseLeave += new System.EventHandler(this.LinkButton_MouseLeave);
            this.m_btnBuyNow.Click += new System.EventHandler(this.m_btnBuyNow_Click);
            this.m_btnBuyNow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LinkButton_MouseDown);
            this.m_btnBuyNow.MouseEnter += new System.EventHandler(this.LinkButton_MouseEnter);
            // 
            // TaceoWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::TELVILIO.Taceo.Properties.Resources.WizardOne;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.m_btnHelp);
            this.Controls.Add(this.m_btnBuyNow);
            this.Controls.Add(this.m_btnSwitchMode);
            this.Controls.Add(this.m_btnBack);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_btnNext);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TaceoWizard";
            this.Size = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The command the wizard works on; handed on to the panels that need it.
        /// </summary>
        internal CryptoCommand Command
        {
            get { return m_objCommand; }
            set
            {
                // Pushes the new command only into panels that already exist; panels created later
                // receive it in their lazy getters, so Command can be set before or after a step
                // is shown.
                m_objCommand = value;

                if (m_FilesPanel != null)
                    m_FilesPanel.SetCommand(m_objCommand);
                if (m_RecipientsPanel != null)
                    m_RecipientsPanel.SetCommand(m_objCommand);
            }
        }

        /// <summary>
        /// Gets the current state of the wizard.
        /// </summary>
        public WizardState State
        {
            get { return m_eState; }
        }

        /// <summary>
        /// Lazily creates the Start panel.
        /// </summary>
        private StartPanel StartPanel
        {
            get
            {
                // Created on first access and then kept. It is added to Controls docked Fill, so
                // every created panel stays in the control stack and SetCurrentStep shows one by
                // bringing it to the front.
                if (m_StartPanel == null)
                {
                    m_StartPanel = new StartPanel(this);
                    m_StartPanel.Tag = WizardStep.Start;
                    // Left out of tab navigation, like the AddFiles and Finish panels; the Files,
                    // Recipients and Rights panels keep their tab stop.
                    m_StartPanel.TabStop = false;
                    m_StartPanel.Dock = DockStyle.Fill;
                    Controls.Add(m_StartPanel);
                }
                return m_StartPanel;
            }
        }

        /// <summary>
        /// Lazily creates the Files panel.
        /// </summary>
        private FilesPanel FilesPanel
        {
            get
            {
                if (m_FilesPanel == null)
                {
                    m_FilesPanel = new FilesPanel(this);
                    m_FilesPanel.Tag = WizardStep.Files;
                    m_FilesPanel.Dock = DockStyle.Fill;
                    Controls.Add(m_FilesPanel);
                    // Passes whatever Command holds when the panel is created, which is null if
                    // Command has not been set yet.
                    m_FilesPanel.SetCommand(Command);
                }
                return m_FilesPanel;
            }
        }

        /// <summary>
        /// Lazily creates the AddFiles panel.
        /// </summary>
        private AddFilesPanel AddFilesPanel
        {
            get
            {
                if (m_AddFilesPanel == null)
                {
                    m_AddFilesPanel = new AddFilesPanel(this);
                    m_AddFilesPanel.Tag = WizardStep.AddFiles;
                    m_AddFilesPanel.TabStop = false;
                    m_AddFilesPanel.Dock = DockStyle.Fill;
                    Controls.Add(m_AddFilesPanel);
                }
                return m_AddFilesPanel;
            }
        }

        /// <summary>
        /// Lazily creates the Rights panel.
        /// </summary>
        private RightsPanel RightsPanel
        {
            get
            {
                if (m_RightsPanel == null)
                {
                    m_RightsPanel = new RightsPanel(this);
                    m_RightsPanel.Tag = WizardStep.Rights;
                    m_RightsPanel.Dock = DockStyle.Fill;
                    Controls.Add(m_RightsPanel);
                }
                return m_RightsPanel;
            }
        }

        /// <summary>
        /// Lazily creates the Recipients panel.
        /// </summary>
        private RecipientsPanel RecipientsPanel
        {
            get
            {
                if (m_RecipientsPanel == null)
                {
                    m_RecipientsPanel = new RecipientsPanel(this);
                    m_RecipientsPanel.Tag = WizardStep.Recipients;
                    m_RecipientsPanel.Dock = DockStyle.Fill;
                    Controls.Add(m_RecipientsPanel);
                    // Same handover as for the Files panel: a later Command assignment reaches
                    // this panel through the setter.
                    m_RecipientsPanel.SetCommand(Command);
                }
                return m_RecipientsPanel;
            }
        }

        /// <summary>
        /// Lazily creates the Finish panel.
        /// </summary>
        private FinishPanel FinishPanel
        {
            get
            {
                if (m_FinishPanel == null)
                {
                    m_FinishPanel = new FinishPanel(this);
                    m_FinishPanel.Tag = WizardStep.Finish;
                    m_FinishPanel.TabStop = false;
                    m_FinishPanel.Dock = DockStyle.Fill;
                    Controls.Add(m_FinishPanel);
                }
                return m_FinishPanel;
            }
        }

        /// <summary>
        /// The main window hosting this wizard.
        /// </summary>
        internal Taceo Taceo
        {
            // Casts the top-level control, so this only works once the wizard sits inside that
            // window type; before the wizard is parented, the result is null.
            get { return (Taceo)TopLevelControl; }
        }

        /// <summary>
        /// Initializes a new instance of the TaceoWizard class.
        /// </summary>
        public TaceoWizard()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because it overwrites the texts and accessible
            // names of the buttons created there.
            InitializeResources();

            DoubleBuffered = true;

            // Saves the designer location (202, 443) so SetCurrentStep can restore it after the
            // Start step has moved the button.
            m_ptSave = new Point(m_btnSwitchMode.Location.X, m_btnSwitchMode.Location.Y);

            components = new System.ComponentModel.Container();
            m_dblClickTimer = new Timer(components);
            // An accepted click locks out further clicks for the user's system double-click time.
            m_dblClickTimer.Interval = SystemInformation.DoubleClickTime;
            m_dblClickTimer.Tick += new EventHandler(m_dblClickTimer_Tick);
            m_bIgnoreClick = false;
        }

        /// <summary>
        /// Tell our Help, Buy Now, etc., buttons to update their state.
        /// This entry point is used by FilesPanel and TaceoMenu.
        /// </summary>
        internal void VerifyLicense()
        {
            // Once Buy Now is hidden, this returns at once, so later calls never show it again.
            if (!m_btnBuyNow.Visible) return; // Bail-out ASAP in case nothing needs to be done.

            // The button is visible only while the license reports limited or trial, and Enabled
            // follows Visible.
            m_btnBuyNow.Visible = ZalraRio.LicenseClientAPI.pSingle.IsLimited()
                || ZalraRio.LicenseClientAPI.pSingle.IsTrial();
            m_btnBuyNow.Enabled = m_btnBuyNow.Visible;
        }

        private void InitializeResources()
        {
            // Each button's designer text and accessible name are replaced by the string
            // Blather.String returns for the matching key.
            m_btnSwitchMode.AccessibleName =
                ZalraRio.Blather.String("Wizard_SwitchModeButton_AccessibleName");
            m_btnSwitchMode.Text =
                ZalraRio.Blather.String("Wizard_SwitchModeButton");

            m_btnBack.AccessibleName =
                ZalraRio.Blather.String("Wizard_BackButton_AccessibleName");
            m_btnBack.Text =
                ZalraRio.Blather.String("Wizard_BackButton");

            m_btnClose.AccessibleName =
                ZalraRio.Blather.String("Wizard_CloseButton_AccessibleName");
            m_btnClose.Text =
                ZalraRio.Blather.String("Wizard_CloseButton");

            m_btnNext.AccessibleName =
                ZalraRio.Blather.String("Wizard_NextButton_AccessibleName");
            m_btnNext.Text =
                ZalraRio.Blather.String("Wizard_NextButton");

            m_btnHelp.AccessibleName =
                ZalraRio.Blather.String("Wizard_HelpButton_AccessibleName");
            m_btnHelp.Text =
                ZalraRio.Blather.String("Wizard_HelpButton");

            m_btnBuyNow.AccessibleName =
                ZalraRio.Blather.String("Wizard_BuyNowButton_AccessibleName");
            m_btnBuyNow.Text =
                ZalraRio.Blather.String("Wizard_BuyNowButton");
        }

        /// <summary>
        /// Please see MouseLeave, MouseEnter, MouseUp, MouseDown, Click.
        /// This is a secondary precaution where rapid whole-button-clicking can occur.
        /// </summary>
        private void m_dblClickTimer_Tick(object sender, EventArgs e)
        {
            // Ends the lockout that IgnoreClick opened; stopping the timer makes it fire only once
            // per accepted click.
            m_bIgnoreClick = false;
            m_dblClickTimer.Stop();
        }

        /// <summary>
        /// Please see MouseLeave, MouseEnter, MouseUp, MouseDown, Click.
        /// This is a secondary precaution where rapid whole-button-clicking can occur.
        /// </summary>
        private bool IgnoreClick
        {
            get
            {
                // The first call arms the lockout and returns false, so that click goes ahead; any
                // call before the timer ticks returns true. Example: with a 500 ms double-click
                // time, clicks at 0 ms and 200 ms let only the first through, and a click at 600
                // ms passes again.
                if (m_bIgnoreClick)
                    return true;

                m_bIgnoreClick = true;
                m_dblClickTimer.Start();
                return false;
            }
        }

        /// <summary>
        /// Makes the current step Start.
        /// </summary>
        public void MoveToStart()
        {
            SetCurrentStep(WizardStep.Start);
        }

        /// <summary>
        /// Makes the current step AddFiles.
        /// </summary>
        public void MoveToAddFiles()
        {
            // This is the only route to AddFiles; the Next and Back handlers never choose it.
            SetCurrentStep(WizardStep.AddFiles);
        }

        /// <summary>
        /// Makes the current step Files.
        /// </summary>
        public void MoveToFiles()
        {
            SetCurrentStep(WizardStep.Files);
        }

        /// <summary>
        /// CRITICAL: Any control that has "PerformClick" that *can* activate
        /// based on ENTER key down, must appear FIRST in tab order, for whatever
        /// dialog it is on.
        /// </summary>
        private void SetTabOrder()
        {
            // Next gets index 0, then Close, then the current panel. m_objCurrentPanel must
            // already be set, which SetCurrentStep ensures before it calls this.
            m_btnNext.TabIndex = 0;
            m_btnClose.TabIndex = 1;
            m_objCurrentPanel.TabIndex = 2;
            m_btnHelp.TabIndex = 3;
            m_btnBuyNow.TabIndex = 4;
            m_btnSwitchMode.TabIndex = 5;
            m_btnBack.TabIndex = 6;
        }

        /// <summary>
        /// m_btnClose.Click
        /// </summary>
        private void m_btnClose_Click(object sender, EventArgs e)
        {
            // Every click handler runs the same guards in this order: it returns after Finished,
            // it drops repeats through IgnoreClick, and it drops a click raised by a bare letter
            // key unless a mouse press came first. The Finished check runs first, so a click
            // dropped there does not arm the timer.
            if (State.Equals(WizardState.Finished)) return;

            if (IgnoreClick)
                return;

            // The flag is cleared here, so only one key-triggered click is swallowed.
            if (m_bIgnoreKey && !m_bMouseClick)
            {
                m_bIgnoreKey = false; // High re-entrance risk.
                return;
            }

            // State is set to Canceled before the host is asked. When OnWizardFinished(true)
            // returns false, the panels are cleaned up; otherwise the previous state is restored
            // and the step stays as it was.
            WizardState previousState = m_eState;
            m_eState = WizardState.Canceled;

            if (!Taceo.OnWizardFinished(true))
                CleanUp();
            else
                m_eState = previousState; // aka, revert to !WizardState.Canceled
        }

        /// <summary>
        /// m_btnNext.Click
        /// </summary>
        private void m_btnNext_Click(object sender, EventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;

            if (IgnoreClick)
                return;

            if (m_bIgnoreKey && !m_bMouseClick)
            {
                m_bIgnoreKey = false; // High re-entrance risk.
                return;
            }

            // On the Recipients step, while a MembersPane holds focus, Next only refocuses that
            // pane and does not advance.
            if (m_eStep.Equals(WizardStep.Recipients) && m_objCurrentPanel.ActiveControl is MembersPane)
            {
                m_objCurrentPanel.ActiveControl.Focus();

                return;
            }

            // Kept so that a finish which fails can be undone.
            WizardState previousState = State;

            // Next walks Start, Files, Recipients, Rights, Finish. AddFiles has no case, so Next
            // does nothing on that step.
            switch (m_eStep)
            {
                case WizardStep.Start:
                    SetCurrentStep(WizardStep.Files);
                    break;

                case WizardStep.Files:
                    SetCurrentStep(WizardStep.Recipients);
                    break;

                case WizardStep.Recipients:
                    SetCurrentStep(WizardStep.Rights);
                    break;

                case WizardStep.Rights:
                    SetCurrentStep(WizardStep.Finish);
                    break;

                case WizardStep.Finish:
                    {
                        // State must be Finished before FinishUp, because FinishUp only validates
                        // and saves in that state. If FinishUp returns false (the user was sent
                        // back to Recipients, or the save failed or was canceled), the earlier
                        // state comes back.
                        m_eState = WizardState.Finished;

                        if (!FinishUp())
                            m_eState = previousState;
                        break;
                    }
            }
        }

        /// <summary>
        /// m_btnBack.Click
        /// </summary>
        private void m_btnBack_Click(object sender, EventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;

            if (IgnoreClick)
                return;

            if (m_bIgnoreKey && !m_bMouseClick)
            {
                m_bIgnoreKey = false; // High re-entrance risk.
                return;
            }

            // Back reverses the order used by Next, and AddFiles again has no case.
            switch (m_eStep)
            {
                case WizardStep.Start:
                    // FinishUp, seeing Error rather than Finished, skips validation and saving but
                    // still cleans up, sets Finished and reports to the host. SetCurrentStep hides
                    // and disables Back on the Start step.
                    m_eState = WizardState.Error;

                    FinishUp();
                    break;

                case WizardStep.Files:
                    SetCurrentStep(WizardStep.Start);
                    break;

                case WizardStep.Recipients:
                    SetCurrentStep(WizardStep.Files);
                    break;

                case WizardStep.Rights:
                    SetCurrentStep(WizardStep.Recipients);
                    break;

                case WizardStep.Finish:
                    SetCurrentStep(WizardStep.Rights);
                    break;
            }
        }

        /// <summary>
        /// m_btnSwitchMode.Click
        /// </summary>
        private void m_btnSwitchMode_Click(object sender, EventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;

            if (IgnoreClick)
                return;

            if (m_bIgnoreKey && !m_bMouseClick)
            {
                m_bIgnoreKey = false; // High re-entrance risk.
                return;
            }

            // Disables the whole wizard before control passes to the host; this method never
            // re-enables it.
            Enabled = false;

            // Leaving from the Start step with an unchanged command counts as Finished; in any
            // other case State is Running when the host is told.
            if (m_eStep.Equals(WizardStep.Start) && !Command.IsDirty)
                m_eState = WizardState.Finished;
            else
                m_eState = WizardState.Running;

            // Settings are applied even from the Start step. This reads RightsPanel, which creates
            // the Rights panel if it was never shown.
            ApplySettingsToContainer();
            CleanUp();

            // Passes false, unlike the true passed by the Close handler and by FinishUp.
            Taceo.OnWizardFinished(false);
        }

        /// <summary>
        /// Enables the buttons of the wizard.  Used by TaceoUpdater.cs.
        /// </summary>
        /// <param name="value"></param>
        private void EnableButtons(bool value)
        {
            // Help and Buy Now are not affected.
            m_btnBack.Enabled = value;
            m_btnNext.Enabled = value;
            m_btnSwitchMode.Enabled = value;
            m_btnClose.Enabled = value;
        }

        /// <summary>
        /// Shows the Wizard buttons.
        /// </summary>
        private void ShowButtons()
        {
            // Raises the buttons above the panel that was just brought to the front; otherwise the
            // Fill-docked panel would cover them.
            m_btnBack.BringToFront();
            m_btnNext.BringToFront();
            m_btnSwitchMode.BringToFront();
            m_btnClose.BringToFront();
            m_btnHelp.BringToFront();
            m_btnBuyNow.BringToFront();
        }

        /// <summary>
        /// Handles switching the current pane.
        /// </summary>
        /// <param name="step"></param>
        private void SetCurrentStep(WizardStep step)
        {
            // Disables the outgoing panel; only the new current panel is enabled at the end.
            if (m_objCurrentPanel != null)
                m_objCurrentPanel.Enabled = false;

            switch (step)
            {
                case WizardStep.Start:
                    // Each panel property creates its panel on first use.
                    m_objCurrentPanel = StartPanel;
                    break;

                case WizardStep.Files:
                    m_objCurrentPanel = FilesPanel;
                    break;

                case WizardStep.AddFiles:
                    m_objCurrentPanel = AddFilesPanel;
                    break;

                case WizardStep.Recipients:
                    m_objCurrentPanel = RecipientsPanel;
                    break;

                case WizardStep.Rights:
                    m_objCurrentPanel = RightsPanel;
                    break;

                case WizardStep.Finish:
                    m_objCurrentPanel = FinishPanel;
                    break;
            }

            // Back is hidden and disabled on the Start step only.
            m_btnBack.Visible = !step.Equals(WizardStep.Start);
            m_btnBack.Enabled = m_btnBack.Visible;

            // On the Start step the switch-mode button takes Back's place, right-aligned with it.
            // With the designer sizes, X = 351 - (137 - 75) = 289, so its right edge, 289 + 137 =
            // 426, matches Back's 351 + 75.
            if (step.Equals(WizardStep.Start))
                m_btnSwitchMode.Location = new Point(m_btnBack.Location.X - (m_btnSwitchMode.Width - m_btnBack.Width), m_btnBack.Location.Y);
            else
                m_btnSwitchMode.Location = m_ptSave;

            // On the Finish step Next shows the finish text, and Next's click handler then calls
            // FinishUp.
            m_btnNext.Text = step.Equals(WizardStep.Finish) ?
                ZalraRio.Blather.String("Wizard_FinishButton") : ZalraRio.Blather.String("Wizard_NextButton");

            m_objCurrentPanel.BringToFront();
            ShowButtons();
            // AddFiles disables Back, Next, switch-mode and Close; the next statement re-enables
            // only Close.
            EnableButtons(!step.Equals(WizardStep.AddFiles));

            // Special case for TaceoUpdater.cs
            if (step.Equals(WizardStep.AddFiles))
                m_btnClose.Enabled = true;

            // State goes back to Running on every step change, clearing any Canceled or Error set
            // earlier.
            m_objCurrentPanel.Enabled = true;
            m_eState = WizardState.Running;
            // The step is recorded only after the panel and buttons are updated; the click
            // handlers branch on it.
            m_eStep = step;
            SetTabOrder();
            // Focus goes to Next, matching its tab index 0.
            m_btnNext.Focus();
        }

        /// <summary>
        /// It's good practice only to free what we need, when we need it.
        /// </summary>
        private void CleanUp()
        {
            // Only panels that were created are cleaned; the other panels have no cleanup here.
            if (m_FilesPanel != null)
                m_FilesPanel.CleanUp();
            if (m_RecipientsPanel != null)
                m_RecipientsPanel.CleanUp();
        }

        /// <summary>
        /// Here, we want to apply the panels to the container, and then 
        /// bubble up the need to save.
        /// </summary>
        private bool FinishUp()
        {
            // Validation and saving run only when State is Finished; the Back-from-Start path
            // arrives with Error and goes straight to cleanup.
            if (State.Equals(WizardState.Finished))
            {
                // The warning appears only when there are no visible BCC recipients and no other
                // visible recipients; a single BCC recipient is enough to skip it.
                int numBcc = Taceo.Command.GetAllVisibleBCCRecipients().Length;
                if (numBcc.Equals(0))
                {
                    if (Taceo.Command.GetAllVisibleRecipients().Length.Equals(0))
                    {
                        // Yes returns to the Recipients step and stops finishing; any other answer
                        // finishes without recipients.
                        DialogResult dr = ZalraRio.MessageManager.Confirm(Taceo,
                            ZalraRio.Blather.String("NoRecipientsDialogCaption"),
                            ZalraRio.Blather.String("NoRecipientsDialogMessage"), 
                            new DialogResult[] { DialogResult.Yes });
                        if (dr.Equals(DialogResult.Yes))
                        {
                            SetCurrentStep(WizardStep.Recipients);
                            return false;
                        }
                    }
                }

                // Settings go into the container before it is saved.
                ApplySettingsToContainer();

                // BeginSave and EndSave on the host window surround the SaveContainer call.
                Taceo.BeginSave();
                DialogResult result = Taceo.Command.SaveContainer(true);
                Taceo.EndSave();

                // Most likely, you're trying to save to restricted dir without admin rights.
                if (result.Equals(DialogResult.No))
                {
                    // Yes discards the changes through CleanContainer and lets the wizard finish;
                    // any other answer returns false and leaves the wizard on its step.
                    result = ZalraRio.MessageManager.Confirm(this, "Error", 
                        ZalraRio.Blather.String("CannotSaveChangesFinishWizard"), false);

                    // Not user-initiated, but rather as if user pressed "Cancel", we revert back
                    // to the last on-disk state of the untouched container file.
                    if (result.Equals(DialogResult.Yes))
                        Taceo.Command.CleanContainer(); // I.e., on-disk changes lost.
                    else
                        return false; // Prevent further wizard cleanup.
                }
                else if (result.Equals(DialogResult.Cancel))
                {
                    // Cancel from the save also stops finishing and skips cleanup.
                    return false;
                }
            }

            // Reached after a save returning anything but No or Cancel, after a discarded failed
            // save, or when State was not Finished.
            CleanUp();
            m_eState = WizardState.Finished;
            // The method returns true whatever OnWizardFinished reports.
            Taceo.OnWizardFinished(true);

            return true;
        }

        /// <summary>
        /// Apply our settings to the container.
        /// </summary>
        private void ApplySettingsToContainer()
        {
            // Finds the rights group named Recipients in the container's rights partition;
            // ErrEnum.Assert then requires that a group was returned.
            RMCRightsGroupNode rights =
                Taceo.Command.Container.pPartitions.pRights.FindRightsGroup("Recipients", true);
            ErrEnum.Assert(null != rights);

            // RightsUserManagerTree.SetCytaraTiming() has been lifted here,
            // that way, we can set RMC for chosen rights in one pass.
            ZalraRio.RMCCustomTemplate template = new ZalraRio.RMCCustomTemplate();
            // The template is first bound to the container and group, then given the Rights
            // panel's begin and end dates with the chosen rights name, then the three allow flags.
            template.SetRMC(Taceo.Command.Container, rights);
            DateTime dtFrom = RightsPanel.GetAccessBeginDate(), dtTo = RightsPanel.GetAccessEndDate();
            template.SetTimingRights(dtFrom, dtTo, "No Rights", RightsAllowedName(), "No Rights");
            template.SetRights(RightsPanel.AllowView, RightsPanel.AllowPrint, RightsPanel.AllowExport);
        }

        /// <summary>
        /// Determines which RMC Right Is Applied.
        /// </summary>
        /// <returns></returns>
        private string RightsAllowedName()
        {
            // Maps the three flags to one of eight names, testing all three first, then the pairs,
            // then the single flags. Example: view and export without print fail the first test
            // and the view-and-print pair, then return View and Export allowed.
            if (RightsPanel.AllowView && RightsPanel.AllowPrint && RightsPanel.AllowExport)
                return "View, Print, and Export allowed";

            if (RightsPanel.AllowView && RightsPanel.AllowPrint)
                return "View and Print allowed";
            else if (RightsPanel.AllowView && RightsPanel.AllowExport)
                return "View and Export allowed";
            else if (RightsPanel.AllowPrint && RightsPanel.AllowExport)
                return "Print and Export allowed";
            else if (RightsPanel.AllowView)
                return "Viewing allowed";
            else if (RightsPanel.AllowPrint)
                return "Printing allowed";
            else if (RightsPanel.AllowExport)
                return "Export allowed";

            return "No rights granted";
        }

        // Used a form property to check if user-triggered.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Both flags are reset on every command key, so an earlier mouse press no longer
            // counts.
            m_bMouseClick = false;
            m_bIgnoreKey = false;

            // m_bIgnoreKey becomes true when keyData masked with any of H, T, V, B, N or C equals
            // that letter and Alt is not held. These are the mnemonic letters of the designer
            // button texts, so one of these letters without Alt makes the next click handler drop
            // its click.
            m_bIgnoreKey |= Keys.H == (keyData & Keys.H) && !(System.Windows.Forms.Keys.Alt == (keyData & System.Windows.Forms.Keys.Alt));
            m_bIgnoreKey |= Keys.T == (keyData & Keys.T) && !(System.Windows.Forms.Keys.Alt == (keyData & System.Windows.Forms.Keys.Alt));
            m_bIgnoreKey |= Keys.V == (keyData & Keys.V) && !(System.Windows.Forms.Keys.Alt == (keyData & System.Windows.Forms.Keys.Alt));
            m_bIgnoreKey |= Keys.B == (keyData & Keys.B) && !(System.Windows.Forms.Keys.Alt == (keyData & System.Windows.Forms.Keys.Alt));
            m_bIgnoreKey |= Keys.N == (keyData & Keys.N) && !(System.Windows.Forms.Keys.Alt == (keyData & System.Windows.Forms.Keys.Alt));
            m_bIgnoreKey |= Keys.C == (keyData & Keys.C) && !(System.Windows.Forms.Keys.Alt == (keyData & System.Windows.Forms.Keys.Alt));

            // The key is still passed on; filtering happens only in the click handlers.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Processes mouse leave event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkButton_MouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).FlatStyle = FlatStyle.Flat;
        }

        /// <summary>
        /// Processes mouse enter event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkButton_MouseEnter(object sender, EventArgs e)
        {
            // Hover and press visuals stop changing once the wizard is Finished.
            if (State.Equals(WizardState.Finished)) return;

            ((Button)sender).FlatStyle = FlatStyle.Popup;
        }

        /// <summary>
        /// Processes mouse down event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;

            // Marks the coming click as mouse-driven, so the key filter in the click handlers lets
            // it through.
            m_bMouseClick = true;
        }

        /// <summary>
        /// Processes mouse leave event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_MouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).BackgroundImage = Properties.Resources.ButtonNormal;
        }

        /// <summary>
        /// Processes mouse enter event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_MouseEnter(object sender, EventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;

            ((Button)sender).BackgroundImage = Properties.Resources.ButtonRoll;
        }

        /// <summary>
        /// Processes mouse down event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_MouseDown(object sender, MouseEventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;
            // A right-button press neither counts as a mouse click nor shows the pressed image.
            if (e.Button.Equals(MouseButtons.Right)) return;

            m_bMouseClick = true;

            ((Button)sender).BackgroundImage = Properties.Resources.ButtonDown;
        }

        /// <summary>
        /// Processes mouse up event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_MouseUp(object sender, MouseEventArgs e)
        {
            // After Finished the button keeps whatever image it had.
            if (State.Equals(WizardState.Finished)) return;

            ((Button)sender).BackgroundImage = Properties.Resources.ButtonNormal;
        }

        /// <summary>
        /// This handles F1-type presses when a wizard panel has focus.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            // F1 runs the host menu's Help Contents item. Handled is set before base runs, so base
            // raises HelpRequested but does not forward the request to the parent.
            Taceo.TaceoMenuBar.Help_Contents.PerformClick();
            hevent.Handled = true;

            base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// Shows the help context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnHelp_Click(object sender, EventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;

            if (IgnoreClick)
                return;

            if (m_bIgnoreKey && !m_bMouseClick)
            {
                m_bIgnoreKey = false; // High re-entrance risk.
                return;
            }

            // The host's help menu opens at the Help button's bottom-left corner.
            ContextMenuStrip popupMenu = Taceo.TaceoMenuBar.HelpMenu;
            popupMenu.Show(m_btnHelp, new Point(0, m_btnHelp.Height));

            Taceo.TaceoMenuBar.PossiblyShowVerifyLicense();
        }

        /// <summary>
        /// Uses the default web browser to take the users to the store.
        /// </summary>
        private void m_btnBuyNow_Click(object sender, EventArgs e)
        {
            if (State.Equals(WizardState.Finished)) return;

            if (IgnoreClick)
                return;

            if (m_bIgnoreKey && !m_bMouseClick)
            {
                m_bIgnoreKey = false; // High re-entrance risk.
                return;
            }

            // The address is whatever Blather.String returns for the store key; the guards above
            // decide whether the browser opens at all.
            String url = ZalraRio.Blather.String("TELVILIOStoreURL");
            ZalraRio.WebStart.LaunchBrowser(url);
        }

        /// <summary>
        /// The switch mode button.
        /// </summary>
        internal Button btnSwitchMode
        {
            // Gives internal callers the button itself, so changes made through it bypass the
            // visibility and enabled rules that SetCurrentStep and VerifyLicense keep.
            get { return m_btnSwitchMode; }
        }

        /// <summary>
        /// The back button.
        /// </summary>
        internal Button btnBack
        {
            get { return m_btnBack; }
        }

        /// <summary>
        /// The next button.
        /// </summary>
        internal Button btnNext
        {
            get { return m_btnNext; }
        }

        /// <summary>
        /// The close button.
        /// </summary>
        internal Button btnClose
        {
            get { return m_btnClose; }
        }

        /// <summary>
        /// The help button.
        /// </summary>
        internal Button btnHelp
        {
            get { return m_btnHelp; }
        }

        /// <summary>
        /// The buy now button.
        /// </summary>
        internal Button btnBuyNow
        {
            get { return m_btnBuyNow; }
        }
    }
}
