using System;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;

using TaceoAddin;

namespace TaceoAddin12
{
	/// <summary>
	/// The ribbon face of one Outlook window: the window's mail work is the AddinMailItem it is.
	/// Each ribbon control stands for a button of the item's command bar (the Help menu's items
	/// for the buttons of its Help popup, found by tag): labels, tips and states are read from
	/// the bar and the item, and an action runs the item's handler for that button.
	/// </summary>
	internal class OutlookInspector : AddinMailItem
	{
		/// <summary>
		/// The ribbon controls that stand for the command bar's buttons, by control id.
		/// </summary>
		private static readonly string[] mControlIDs = { "SendSecure", "AttachmentsOnly", "ViewRights", "PrintRights", "ExportRights", "TimingRights" };
		private static readonly AddinButtonTypes[] mButtonTypes = { AddinButtonTypes.SEND, AddinButtonTypes.MESSAGE_BODY, AddinButtonTypes.VIEW, AddinButtonTypes.PRINT, AddinButtonTypes.EXTRACT, AddinButtonTypes.TIMING };
		private const string HelpMenuID = "Help";

		public event EventHandler<ActivateEventArgs> Activate;
		public event EventHandler Close;
		public event EventHandler<InvalidateEventArgs> InvalidateControl;

		public OutlookInspector(Inspector inspector, bool opened) : base(inspector, opened)
		{
			InspectorEvents_10_Event inspectorEvents = (InspectorEvents_10_Event)inspector;
			inspectorEvents.Activate += new InspectorEvents_10_ActivateEventHandler(Inspector_Activate);
			inspectorEvents.Close += new InspectorEvents_10_CloseEventHandler(Inspector_Close);
		}

		public string Label(IRibbonControl control)
		{
			CommandBarControl button = FindButton(control.Id);
			return button == null ? string.Empty : button.Caption;
		}

		public string Supertip(IRibbonControl control)
		{
			CommandBarControl button = FindButton(control.Id);
			return button == null ? string.Empty : button.TooltipText;
		}

		public bool Visible(IRibbonControl control)
		{
			CommandBarControl button = FindButton(control.Id);
			return button != null && button.Visible;
		}

		public bool Enabled(IRibbonControl control)
		{
			CommandBarControl button = FindButton(control.Id);
			return button != null && button.Enabled;
		}

		/// <summary>
		/// The "attachments only" toggle is pressed while the body is left unprotected.
		/// </summary>
		public bool Pressed(IRibbonControl control)
		{
			int index = Array.IndexOf(mControlIDs, control.Id);
			if (index < 0)
			{
				return false;
			}
			bool on = IsOn(mButtonTypes[index]);
			return mButtonTypes[index] == AddinButtonTypes.MESSAGE_BODY ? !on : on;
		}

		/// <summary>
		/// A toggle runs its handler when the state Office asks for is not the item's already;
		/// then every control is read again, as Send Secure enables the others and the dates show
		/// in the timing label.
		/// </summary>
		public void Action(IRibbonControl control, bool pressed, IRibbonUI ribbon)
		{
			CommandBarButton button = FindButton(control.Id) as CommandBarButton;
			if (button == null)
			{
				return;
			}
			bool cancelDefault = false;
			switch (Array.IndexOf(mControlIDs, control.Id))
			{
				case 0:
					if (pressed != Pressed(control))
						OnSendSecureClick(button, ref cancelDefault);
					break;
				case 1:
					if (pressed != Pressed(control))
						OnEncryptMessageBodyClick(button, ref cancelDefault);
					break;
				case 2:
					if (pressed != Pressed(control))
						OnViewRightsClick(button, ref cancelDefault);
					break;
				case 3:
					if (pressed != Pressed(control))
						OnPrintRightsClick(button, ref cancelDefault);
					break;
				case 4:
					if (pressed != Pressed(control))
						OnExtractRightsClick(button, ref cancelDefault);
					break;
				case 5:
					OnTimingRightsClick(button, ref cancelDefault);
					break;
				default:
					button.Execute();
					break;
			}
			foreach (string controlID in mControlIDs)
			{
				if (ribbon != null)
				{
					ribbon.InvalidateControl(controlID);
				}
				if (InvalidateControl != null)
				{
					InvalidateControl(this, new InvalidateEventArgs(controlID));
				}
			}
		}

		/// <summary>
		/// The command bar button a ribbon control stands for; null before the bar is built.
		/// </summary>
		private CommandBarControl FindButton(string controlID)
		{
			AddinCommandBar bar = CommandBar;
			if (bar == null)
			{
				return null;
			}
			switch (controlID)
			{
				case "SendSecure":
					return bar.SendMailButton;
				case "AttachmentsOnly":
					return bar.EncryptMessageBodyButton;
				case "ViewRights":
					return bar.ViewRightsButton;
				case "PrintRights":
					return bar.PrintRightsButton;
				case "ExportRights":
					return bar.ExtractRightsButton;
				case "TimingRights":
					return bar.TimingRightsButton;
				case HelpMenuID:
					return bar.HelpMenu;
			}
			foreach (CommandBarControl item in bar.HelpMenu.Controls)
			{
				if (item.Tag == controlID)
				{
					return item;
				}
			}
			return null;
		}

		private void Inspector_Activate()
		{
			OnActivateInspector();
			if (Activate != null)
			{
				Activate(this, new ActivateEventArgs());
			}
		}

		/// <summary>
		/// A closed window is no longer the one in front; its handlers let go of it.
		/// </summary>
		private void Inspector_Close()
		{
			InspectorEvents_10_Event inspectorEvents = (InspectorEvents_10_Event)Inspector;
			inspectorEvents.Activate -= new InspectorEvents_10_ActivateEventHandler(Inspector_Activate);
			inspectorEvents.Close -= new InspectorEvents_10_CloseEventHandler(Inspector_Close);
			if (OutlookState.Singleton.CurrentOLInspector == this)
			{
				OutlookState.Singleton.CurrentOLInspector = null;
			}
			if (Close != null)
			{
				Close(this, EventArgs.Empty);
			}
		}
	}
}
