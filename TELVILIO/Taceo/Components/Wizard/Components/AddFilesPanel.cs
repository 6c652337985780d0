/*
 * Shows a wizard page while files are secured, with localized label text and an animated run of
 * dots after the status label. InitializeResources stores the status text in m_Label2.Tag, and a
 * 500 ms timer started by StartProgress rebuilds the label from that base on each tick. Only the
 * constructor taking a wizard starts the timer.
 */
using System;
using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Wizard.Components
{
    public partial class AddFilesPanel : UserControl
    {
        /// <summary>
        /// Tick counter, starting at -1 so the first tick advances it to 0.
        /// </summary>
        int m_nProgress = -1;
        Timer m_Timer = new Timer();
        
        TaceoWizard m_objWizard;
        
        public AddFilesPanel()
        {
            InitializeComponent();
            InitializeResources();
            this.DoubleBuffered = true;
        }

        public AddFilesPanel(TaceoWizard wizard)
        {
            m_objWizard = wizard;
            
            InitializeComponent();
            InitializeResources();
            this.DoubleBuffered = true;
            
            StartProgress();
        }

        public void StartProgress()
        {
            m_nProgress = -1;
            m_Timer = new Timer();
            m_Timer.Interval = 500;
            m_Timer.Tick += new EventHandler(m_Timer_Tick);
            m_Timer.Start();
        }

        void m_Timer_Tick(object sender, EventArgs e)
        {
            m_nProgress++;
            // Cycles 0..3, appending one to four dots: successive ticks show base+".", "..",
            // "...", "....", then one dot again on the fifth tick.
            if (m_nProgress.Equals(4)) { m_nProgress = 0; }
            string s = (m_Label2.Tag as string);
            switch (m_nProgress)
            {
                case 0: s += "."; break;
                case 1: s += ".."; break;
                case 2: s += "..."; break;
                case 3: s += "....";break;

            }
            m_Label2.Text = s;
        }

        private void InitializeResources()
        {
            m_lblPageLabel.Text  = ZalraRio.Blather.String("Wizard_SecuringFilesPage_Label");
            m_Label1.Text        = ZalraRio.Blather.String("Wizard_SecuringFilesPage_Label1");
            m_Label2.Text        = ZalraRio.Blather.String("Wizard_SecuringFilesPage_Label2");
            // The base text is kept in Tag so each tick rebuilds from it instead of adding to the
            // previous dots.
            m_Label2.Tag         = m_Label2.Text;
            this.AccessibleName  = ZalraRio.Blather.String("Wizard_SecuringFilesPage_Name");
        }
        
    }
}
