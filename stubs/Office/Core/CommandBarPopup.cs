// Stand-in for the Office shared interop assembly (office.dll): a popup (menu) on a command bar,
// holding its own controls.
namespace Microsoft.Office.Core
{
	public class CommandBarPopup : CommandBarControl
	{
		private CommandBarControls mControls = new CommandBarControls();

		internal CommandBarPopup(CommandBarControls parent, int id) : base(parent, id)
		{
		}

		public override MsoControlType Type
		{
			get { return MsoControlType.msoControlPopup; }
		}

		public CommandBarControls Controls
		{
			get { return mControls; }
		}

		/// <summary>
		/// Opening a popup only shows its controls.
		/// </summary>
		public override void Execute()
		{
		}
	}
}
