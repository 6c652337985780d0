/*
 * Shows a preferences panel with three radio buttons that stand for combinations of two flags,
 * KeepOriginal and KeepRendered, on the shared TaceoPrefs.pSingle object. The constructor builds
 * the controls, swaps in localized texts and checks the button that matches the current flags.
 * WriteBackPreferences later turns the chosen button back into the two flags.
 */
using System.Windows.Forms;
using ZalraRio;
using System;


namespace TELVILIO.Taceo.Components.Dialogs.Controls
{
    public class FilesPreferencePanel : PreferencePanel {
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;

        /// <summary>
        /// Places the three buttons 32 pixels apart with tab order 3 to 5 and adds them between
        /// SuspendLayout and ResumeLayout. The constructor then overwrites the texts and the
        /// initial check set here.
        /// </summary>
        private void InitializeComponent ( ) {
            this.radioButton3 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.radioButton1 = new RadioButton();
            this.SuspendLayout();
            // 
            // radioButton3
            // 
            this.radioButton3.Location = new System.Drawing.Point(16, 80);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(168, 24);
            this.radioButton3.TabIndex = 5;
            this.radioButton3.Text = "Keep original only";
            // 
            // radioButton2
            // 
            this.radioButton2.Location = new System.Drawing.Point(16, 48);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(168, 24);
            this.radioButton2.TabIndex = 4;
            this.radioButton2.Text = "Keep rendered only";
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(16, 16);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(168, 24);
            this.radioButton1.TabIndex = 3;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Keep rendered and original";
            // 
            // FilesPreferencePanel
            this.Controls.Add(this.radioButton3);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Name = "FilesPreferencePanel";
            this.ResumeLayout(false);

        }

        override public string PanelName {
            get {
                // The title is looked up by the key FilesPreferenceName instead of being a fixed
                // literal.
                return ZalraRio.Blather.String("FilesPreferenceName");
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so tp is set by the time the
        /// settings are read, and writes go to the shared instance.
        /// </summary>
        private TaceoPrefs tp = TaceoPrefs.pSingle;

        public FilesPreferencePanel ( ) {
            InitializeComponent();

            //Localizations
            radioButton1.Text = Blather.String("RenderedAndOriginal");
            radioButton2.Text = Blather.String("RenderedOnly");
            radioButton3.Text = Blather.String("OriginalOnly");

            //read-in Preferences
            radioButton1.Checked = tp.KeepOriginal && tp.KeepRendered;
            radioButton2.Checked = !tp.KeepOriginal && tp.KeepRendered;
            radioButton3.Checked = tp.KeepOriginal && !tp.KeepRendered;
        }

        public override void WriteBackPreferences ( ) {
            base.WriteBackPreferences();

            if ( radioButton2.Checked ) {
                tp.KeepOriginal = false;
                tp.KeepRendered = true;
                return;
            }
            if ( radioButton3.Checked ) {
                tp.KeepOriginal = true;
                tp.KeepRendered = false;
                return;
            }
            // Reached when neither radioButton2 nor radioButton3 is checked, which includes the
            // case where no button is checked, so both flags end up true.
            tp.KeepOriginal = true;
            tp.KeepRendered = true;
        }
    }
}
