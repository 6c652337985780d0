// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): Outlook's main
// window. It holds the selected items, and a "Standard" command bar with Outlook's built-in
// Reply (354), Reply to All (355) and Forward (356) buttons: a click raises the button's Click,
// then, unless cancelled, makes the response to the one selected mail and displays it.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public class Explorer
	{
		private const int ReplyId = 354;
		private const int ReplyAllId = 355;
		private const int ForwardId = 356;

		private CommandBars mCommandBars = new CommandBars();
		private List<object> mSelection = new List<object>();

		internal Explorer()
		{
			CommandBar standard = mCommandBars.Add("Standard", MsoBarPosition.msoBarTop, Missing.Value, false);
			standard.Visible = true;
			AddResponseButton(standard, ReplyId, "&Reply", delegate(MailItem mail) { return mail.Reply(); });
			AddResponseButton(standard, ReplyAllId, "Reply to A&ll", delegate(MailItem mail) { return mail.ReplyAll(); });
			AddResponseButton(standard, ForwardId, "For&ward", delegate(MailItem mail) { return mail.Forward(); });
		}

		public Selection Selection
		{
			get { return new Selection(mSelection); }
		}

		public CommandBars CommandBars
		{
			get { return mCommandBars; }
		}

		public void AddToSelection(object Item)
		{
			if (!mSelection.Contains(Item))
			{
				mSelection.Add(Item);
			}
		}

		private void AddResponseButton(CommandBar bar, int id, string caption, Func<MailItem, MailItem> respond)
		{
			CommandBarButton button = (CommandBarButton)bar.Controls.Add(MsoControlType.msoControlButton, id, Missing.Value, Missing.Value, false);
			button.Caption = caption;
			button.BuiltInAction = delegate
			{
				MailItem mail = mSelection.Count == 1 ? mSelection[0] as MailItem : null;
				MailItem response = mail == null ? null : respond(mail);
				if (response != null)
				{
					response.Display(Missing.Value);
				}
			};
		}
	}
}
