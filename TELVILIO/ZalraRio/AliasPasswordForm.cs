using System;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// Asks for the licence password when the aliases cannot be checked with the server. OK hands
	/// the typed password to the caller, Cancel gives up. The box is emptied each time the form
	/// is shown, so each try is typed afresh.
	/// </summary>
	public class AliasPasswordForm : DialogForm
	{
		private System.Windows.Forms.TextBox m_txtPassword = PasswordText("m_txtPassword", 84, 0);

		public string Message
		{
			get { return m_lblMessage.Text; }
			set { m_lblMessage.Text = value; }
		}

		public string Password
		{
			get { return m_txtPassword.Text; }
		}

		public AliasPasswordForm()
		{
			Button ok = NewButton("m_btnOK", Blather.String("OKButton"), DialogResult.OK, 192, 116, 1);
			AcceptButton = ok;
			Frame("AliasPasswordForm", 360, 151, true, MessageLabel(12, 336, 64),
				RowLabel("m_lblPassword", Blather.String("AliasPasswordLabel"), 84), m_txtPassword,
				ok, NewCancelButton(273, 116, 2));
			Text = Blather.String("AliasPasswordTitle");
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				m_txtPassword.Text = "";
				m_txtPassword.Focus();
			}
			base.OnVisibleChanged(e);
		}
	}
}
