/*
 * A tab page holding one settings panel, docked to fill the tab and exposed to code in the same
 * assembly.
 */
using System.ComponentModel;
using System.Windows.Forms;

using TELVILIO.Taceo.Components.Editor.Components;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
  public partial class SettingsTab : TabPage
  {
    public SettingsTab()
    {
      InitializeComponent();
      this.DoubleBuffered = true;
    }
    
    internal SettingsPanel Panel
    {
      get
      {
        return m_SettingsPanel;
      }
    }
  }
}
