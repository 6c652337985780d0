// Stand-in for the Office shared interop assembly (office.dll): one command bar (tool bar) of a
// window.
namespace Microsoft.Office.Core
{
	public class CommandBar
	{
		private CommandBars mParent;
		private string mName;
		private bool mVisible;
		private bool mEnabled = true;
		private CommandBarControls mControls = new CommandBarControls();

		internal CommandBar(CommandBars parent, string name)
		{
			mParent = parent;
			mName = name;
		}

		public string Name
		{
			get { return mName; }
		}

		public bool Visible
		{
			get { return mVisible; }
			set { mVisible = value; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public CommandBarControls Controls
		{
			get { return mControls; }
		}

		/// <summary>
		/// Removes the bar, with its controls, from its window.
		/// </summary>
		public void Delete()
		{
			mParent.Remove(this);
		}
	}
}
