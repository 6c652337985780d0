using System;
using System.Reflection;

using Microsoft.Office.Core;

using TaceoAddin12;

namespace TaceoAddin
{
	/// <summary>
	/// Makes and removes the buttons of the add-in's command bar. A click goes to the mail item of
	/// the window in front, the one OnActivateInspector recorded.
	/// </summary>
	public class AddinButtons
	{
		/// <summary>
		/// Tags the button with its type and routes its clicks; the caption, tooltip and style are
		/// set by the mail item's UpdateControls.
		/// </summary>
		public static void CreateButton(CommandBarButton button, AddinButtonTypes type)
		{
			button.Tag = type.ToString();
			button.Style = MsoButtonStyle.msoButtonIconAndCaption;
			button.Click += new _CommandBarButtonEvents_ClickEventHandler(OnClick);
		}

		public static void DestroyButton(CommandBarButton button, AddinButtonTypes type)
		{
			if (button != null)
			{
				button.Click -= new _CommandBarButtonEvents_ClickEventHandler(OnClick);
				button.Delete(Missing.Value);
			}
		}

		private static void OnClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			AddinMailItem mailItem = OutlookState.Singleton.CurrentOLInspector;
			if (mailItem == null)
			{
				return;
			}
			switch ((AddinButtonTypes)Enum.Parse(typeof(AddinButtonTypes), Ctrl.Tag))
			{
				case AddinButtonTypes.SEND:
					mailItem.OnSendSecureClick(Ctrl, ref CancelDefault);
					break;
				case AddinButtonTypes.MESSAGE_BODY:
					mailItem.OnEncryptMessageBodyClick(Ctrl, ref CancelDefault);
					break;
				case AddinButtonTypes.VIEW:
					mailItem.OnViewRightsClick(Ctrl, ref CancelDefault);
					break;
				case AddinButtonTypes.PRINT:
					mailItem.OnPrintRightsClick(Ctrl, ref CancelDefault);
					break;
				case AddinButtonTypes.EXTRACT:
					mailItem.OnExtractRightsClick(Ctrl, ref CancelDefault);
					break;
				case AddinButtonTypes.TIMING:
					mailItem.OnTimingRightsClick(Ctrl, ref CancelDefault);
					break;
			}
		}
	}
}
