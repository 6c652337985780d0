using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Wizard.Components
{
    /// <summary>
    /// This is the default page for all of the Wizard panels.
    /// </summary>
	public class WizardPage : UserControl
	{
		/// <summary>
		/// Null when the parameterless constructor is used. Only the TaceoWizard overload sets it.
		/// </summary>
		protected TaceoWizard m_Parent;
		
        /// <summary>
        /// Constructor
        /// </summary>
		public WizardPage()
		{
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"></param>
        public WizardPage(TaceoWizard parent)
        {
            m_Parent = parent;
        }
	}
}
