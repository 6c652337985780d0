/*
 * Base page for a preferences dialog. Subclasses override the name, whether the user may leave the
 * page and why not, and WriteBackPreferences to save their values. By default leaving is always
 * allowed and writing back does nothing.
 */
namespace TELVILIO.Taceo.Components.Dialogs.Controls
{
    using System.Drawing;
    using System.Windows.Forms;

    using TELVILIO.Taceo;
    public class PreferencePanel : UserControl
    {
        public virtual string PanelName
        {
            get
            {
                return @"Untitled Panel";
            }
        }
        public virtual bool CanChangePage
        {
            get
            {
                return true;
            }
        }

        public virtual string NoChangeReason
        {
            get
            {
                return "You can't move yet.";
            }
        }

        public virtual void WriteBackPreferences()
        {

        }

        private void InitializeComponent()
        {
            this.Name = "PreferencePanel";
            this.Size = new System.Drawing.Size(325, 375);
        }
        
        public PreferencePanel()
        {
            InitializeComponent();
        }
    }
}
