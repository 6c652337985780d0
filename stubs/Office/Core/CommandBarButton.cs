// Stand-in for the Office shared interop assembly (office.dll): a command bar button. A click
// raises Click, then runs the button's built-in action (set by the host for its own buttons)
// unless a handler set CancelDefault.
using System;

namespace Microsoft.Office.Core
{
	public class CommandBarButton : CommandBarControl
	{
		private MsoButtonStyle mStyle = MsoButtonStyle.msoButtonAutomatic;

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		internal CommandBarButton(CommandBarControls parent, int id) : base(parent, id)
		{
		}

		public override MsoControlType Type
		{
			get { return MsoControlType.msoControlButton; }
		}

		public MsoButtonStyle Style
		{
			get { return mStyle; }
			set { mStyle = value; }
		}

		internal Action BuiltInAction { get; set; }

		public override void Execute()
		{
			if (!Enabled)
			{
				return;
			}
			bool cancelDefault = false;
			if (Click != null)
			{
				Click(this, ref cancelDefault);
			}
			if (!cancelDefault && BuiltInAction != null)
			{
				BuiltInAction();
			}
		}
	}
}
