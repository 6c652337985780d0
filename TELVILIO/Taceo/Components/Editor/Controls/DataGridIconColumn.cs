using System.Windows.Forms;

namespace TELVILIO.Taceo.Components.Editor.Controls
{
	/// <summary>
	/// The label column of FreezePane's left grid, which holds each row's name. Its callers give
	/// it only HeaderText and MappingName, and no image, so it shows the names as a text column
	/// does.
	/// </summary>
	public class DataGridIconColumn : DataGridTextBoxColumn
	{
	}
}
