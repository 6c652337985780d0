/*
 * Shows a preferences page with two checkboxes, one allowing a key server and one allowing
 * anonymous statistics. The constructor loads both from the TaceoPrefs store and replaces the
 * designer texts with resource strings. WriteBackPreferences saves them back. Turning statistics
 * on creates a fresh random tracking id, turning them off resets the id to Guid.Empty, and leaving
 * the setting unchanged keeps the current id.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TELVILIO.Taceo.Components;
using ZalraRio;

namespace TELVILIO.Taceo.Components.Dialogs.Controls
{
    public class AdvancedPreferencePanel : PreferencePanel
    {
        #region Private Members
        private TaceoCommandLibPrefs tcp = TaceoCommandLibPrefs.pSingle;
        private TaceoPrefs tp = TaceoPrefs.pSingle;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkKeyServer;
        private System.Windows.Forms.CheckBox chkAnonTracking;
        #endregion
        #region Constructor and PanelName Property
        public AdvancedPreferencePanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Init strings from resources
            chkKeyServer.Text = Blather.String("AllowServerKeyCheckbox");

            // init from preference store
            chkKeyServer.Checked = tp.AllowServerKey;

            // Init strings from resources
            chkAnonTracking.Text = Blather.String("AnonTrackingCheckbox");

            // init from preference store
            chkAnonTracking.Checked = tp.AnonTracking;
        }

        public override string PanelName { get { return "Advanced"; } }

        #endregion
        #region IWriteBackPreferences implementation
        /// <summary>
        /// Runs the base write-back before storing this page's values.
        /// </summary>
        public override void WriteBackPreferences()
        {
            base.WriteBackPreferences();

            // set preferences store
            tp.AllowServerKey = chkKeyServer.Checked;
            // Compares the new checkbox state with the stored value before that value is
            // overwritten below. For example, stored false with the box checked gives a new Guid,
            // while stored true with the box checked keeps the old id.
            if (chkAnonTracking.Checked && !tp.AnonTracking)
            {
                // we're turning data collection on, so set id
                tp.TrackingId = Guid.NewGuid();
            }
            if (! chkAnonTracking.Checked && tp.AnonTracking)
            {
                // We're turning data collection off, so clear id
                tp.TrackingId = Guid.Empty;
            }
            // Must come after both comparisons; if it were set first, both tests would see the new
            // value and the tracking id would never change.
            tp.AnonTracking = chkAnonTracking.Checked;
        }
        #endregion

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
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkKeyServer = new System.Windows.Forms.CheckBox();
            this.chkAnonTracking = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // chkKeyServer
            // 
            this.chkKeyServer.Location = new System.Drawing.Point(16, 18);
            this.chkKeyServer.Name = "chkKeyServer";
            this.chkKeyServer.Size = new System.Drawing.Size(264, 24);
            this.chkKeyServer.TabIndex = 14;
            this.chkKeyServer.Text = "Use Key Server (recommended)";
            // 
            // chkAnonTracking
            // 
            this.chkAnonTracking.Location = new System.Drawing.Point(16, 48);
            this.chkAnonTracking.Name = "chkAnonTracking";
            this.chkAnonTracking.Size = new System.Drawing.Size(264, 32);
            this.chkAnonTracking.TabIndex = 15;
            this.chkAnonTracking.Text = "Allow Taceo to collect anonymous statistics (recommended)";

            // 
            // AdvancedPreferencePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkAnonTracking);
            this.Controls.Add(this.chkKeyServer);
            this.Name = "AdvancedPreferencePanel";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
