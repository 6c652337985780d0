using System;

using Microsoft.Office.Core;

namespace TaceoAddin12
{
	/// <summary>
	/// Connect's hold on Outlook: the inspectors it wraps as they open, and the explorer's reply
	/// and forward buttons, which record the mail being answered.
	/// </summary>
	public partial class Connect
	{
		/// <summary>
		/// Outlook's built-in command bar controls: Reply, Reply to All, Forward.
		/// </summary>
		private const int ReplyControlID = 354;
		private const int ReplyAllControlID = 355;
		private const int ForwardControlID = 356;

		private CommandBarButton mReplyButton;
		private CommandBarButton mReplyAllButton;
		private CommandBarButton mForwardButton;

		/// <summary>
		/// Shares the running Outlook with the mail items and starts wrapping each new inspector.
		/// </summary>
		private void InitializeAddin()
		{
			OutlookState.Singleton.Application = Application;
			mInspectors = Application.Inspectors;
			mInspectors.NewInspector += new Microsoft.Office.Interop.Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
		}

		private void ShutdownAddin()
		{
			if (mInspectors != null)
			{
				mInspectors.NewInspector -= new Microsoft.Office.Interop.Outlook.InspectorsEvents_NewInspectorEventHandler(Inspectors_NewInspector);
				mInspectors = null;
			}
			if (mReplyButton != null)
			{
				mReplyButton.Click -= new _CommandBarButtonEvents_ClickEventHandler(Explorer_Reply_Click);
				mReplyAllButton.Click -= new _CommandBarButtonEvents_ClickEventHandler(Explorer_ReplyAll_Click);
				mForwardButton.Click -= new _CommandBarButtonEvents_ClickEventHandler(Explorer_Forward_Click);
				mReplyButton = mReplyAllButton = mForwardButton = null;
			}
			OutlookState.Singleton.Application = null;
		}

		/// <summary>
		/// Outlook's main window exists once startup is complete: listen to its reply and forward
		/// buttons.
		/// </summary>
		public void OnStartupComplete(ref Array custom)
		{
			try
			{
				CommandBars commandBars = Application.ActiveExplorer().CommandBars;
				mReplyButton = (CommandBarButton)commandBars.FindControl(missing, ReplyControlID, missing, missing);
				mReplyAllButton = (CommandBarButton)commandBars.FindControl(missing, ReplyAllControlID, missing, missing);
				mForwardButton = (CommandBarButton)commandBars.FindControl(missing, ForwardControlID, missing, missing);
				mReplyButton.Click += new _CommandBarButtonEvents_ClickEventHandler(Explorer_Reply_Click);
				mReplyAllButton.Click += new _CommandBarButtonEvents_ClickEventHandler(Explorer_ReplyAll_Click);
				mForwardButton.Click += new _CommandBarButtonEvents_ClickEventHandler(Explorer_Forward_Click);
			}
			catch (System.Exception)
			{
			}
		}
	}
}
