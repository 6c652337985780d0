// Stand-in for the Office shared interop assembly (office.dll): a combo box on a command bar; the
// add-in reads and sets its selected entry.
namespace Microsoft.Office.Core
{
	public class CommandBarComboBox : CommandBarControl
	{
		private int mListIndex;

		internal CommandBarComboBox(CommandBarControls parent, int id) : base(parent, id)
		{
		}

		public override MsoControlType Type
		{
			get { return MsoControlType.msoControlComboBox; }
		}

		/// <summary>
		/// 1-based index of the selected entry; 0 when none is selected.
		/// </summary>
		public int ListIndex
		{
			get { return mListIndex; }
			set { mListIndex = value; }
		}

		public override void Execute()
		{
		}
	}
}
