// Stand-in for the Office shared interop assembly (office.dll): what every command bar control
// has.
using System;

namespace Microsoft.Office.Core
{
	public abstract class CommandBarControl
	{
		private CommandBarControls mParent;
		private int mId;
		private string mCaption = string.Empty;
		private string mTooltipText = string.Empty;
		private string mTag = string.Empty;
		private bool mEnabled = true;
		private bool mVisible = true;

		internal CommandBarControl(CommandBarControls parent, int id)
		{
			mParent = parent;
			mId = id;
		}

		public abstract MsoControlType Type { get; }

		public int Id
		{
			get { return mId; }
		}

		public string Caption
		{
			get { return mCaption; }
			set { mCaption = value; }
		}

		public string TooltipText
		{
			get { return mTooltipText; }
			set { mTooltipText = value; }
		}

		public string Tag
		{
			get { return mTag; }
			set { mTag = value; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public bool Visible
		{
			get { return mVisible; }
			set { mVisible = value; }
		}

		/// <summary>
		/// Removes the control from its bar or popup.
		/// </summary>
		public void Delete(object Temporary)
		{
			mParent.Remove(this);
		}

		/// <summary>
		/// Does what a click on the control does. A disabled control does nothing, as in Office.
		/// </summary>
		public abstract void Execute();
	}
}
