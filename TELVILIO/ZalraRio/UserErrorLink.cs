/*
 * Shows an error message with a link. ShowError sets the link's text, keeps the URL and shows the
 * dialog through ShowMessage; clicking the link passes the kept URL to WebStart.LaunchBrowser.
 */
using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// An error message with a link that opens a web page, and an OK button.
	/// </summary>
	public class UserErrorLink : DialogForm
	{
		private System.Windows.Forms.LinkLabel m_lnkURL = Place(new LinkLabel(), "m_lnkURL", 12, 94, 376, 16, 1);
		private string m_strURL = "";

		public UserErrorLink()
		{
			m_lnkURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkURL_LinkClicked);
			Frame("UserErrorLink", 400, 151, true, MessageLabel(12, 376, 80), m_lnkURL, OkButton(314, 116));
		}

		public void ShowError(IWin32Window owner, string caption, string message, string linkText, string URL)
		{
			m_lnkURL.Text = linkText;
			// The URL is kept apart from the link text, so the words shown can differ from the
			// address opened.
			m_strURL = URL;
			ShowMessage(owner, caption, message);
		}

		private void m_lnkURL_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			WebStart.LaunchBrowser(m_strURL);
		}
	}
}
