using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.Office.Core;

using ZalraRio;

namespace TaceoAddin
{
	/// <summary>
	/// The Help popup of the add-in's command bar: the command library's help menu (TaceoHelp),
	/// one button per item. Each button is tagged with its item's name.
	/// </summary>
	public class AddinHelp
	{
		private delegate bool MenuAction();

		private TaceoHelp mHelp;
		private CommandBarPopup mPopup;
		private bool mTemporary;
		private Hashtable mActions = new Hashtable();

		public AddinHelp(IWin32Window parent, CommandBarPopup popup, bool temporary)
		{
			mHelp = new TaceoHelp(parent);
			mPopup = popup;
			mTemporary = temporary;
		}

		/// <summary>
		/// Fills the popup in TaceoHelp's order; Purchase is offered unless the licence is full.
		/// </summary>
		public void InitializeAddinMenu()
		{
			AddButton("HelpTopics", Blather.String("MenuEssentialTaceoHelp"), new MenuAction(mHelp.MenuEssentialTaceoHelp));
			AddButton("ContactUs", "Contact Us", new MenuAction(mHelp.MenuContactUs));
			AddButton("Support", Blather.String("MenuSupport"), new MenuAction(mHelp.MenuSupport));
			AddButton("ReleaseNotes", Blather.String("MenuReleaseNotes"), new MenuAction(mHelp.MenuReleaseNotes));
			AddButton("MyAccount", Blather.String("MenuMyAccount"), new MenuAction(mHelp.MenuMyAccount));
			AddButton("NewAccount", Blather.String("MenuNewAccount"), new MenuAction(mHelp.MenuNewAccount));
			if (!LicenseClientAPI.pSingle.IsFull())
			{
				AddButton("Purchase", Blather.String("MenuPurchase"), new MenuAction(mHelp.MenuPurchase));
			}
			AddButton("Updates", Blather.String("MenuUpdates"), new MenuAction(mHelp.MenuUpdates));
			AddButton("About", Blather.String("MenuAbout"), new MenuAction(mHelp.MenuAbout));
		}

		public void ReleaseAddinMenu()
		{
			foreach (CommandBarControl control in mPopup.Controls)
			{
				CommandBarButton button = control as CommandBarButton;
				if (button != null && mActions.ContainsKey(button.Tag))
				{
					button.Click -= new _CommandBarButtonEvents_ClickEventHandler(OnClick);
					button.Delete(Missing.Value);
				}
			}
			mActions.Clear();
		}

		private void AddButton(string tag, string caption, MenuAction action)
		{
			CommandBarButton button = (CommandBarButton)mPopup.Controls.Add(MsoControlType.msoControlButton,
				Missing.Value, Missing.Value, Missing.Value, mTemporary);
			button.Caption = caption;
			button.Tag = tag;
			button.Style = MsoButtonStyle.msoButtonCaption;
			button.Click += new _CommandBarButtonEvents_ClickEventHandler(OnClick);
			mActions[tag] = action;
		}

		/// <summary>
		/// Runs the item; like the add-in's other handlers, a failure is not passed on to Outlook.
		/// </summary>
		private void OnClick(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			try
			{
				MenuAction action = mActions[Ctrl.Tag] as MenuAction;
				if (action != null)
				{
					action();
				}
			}
			catch
			{
			}
		}
	}
}
