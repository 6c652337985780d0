using System;
using System.Windows.Forms;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// What NewLogin and CreateAliasForm share: instructions over the account's e-mail address
	/// and password, the form's action button and Cancel. The action runs through RunAction:
	/// DialogResult is OK when it returns, Abort when it throws, Cancel when the user gives up.
	/// </summary>
	public abstract class AccountForm : DialogForm
	{
		private System.Windows.Forms.TextBox m_txtEmail = RowText("m_txtEmail", 68, 0);
		private System.Windows.Forms.TextBox m_txtPassword = PasswordText("m_txtPassword", 96, 1);
		protected System.Windows.Forms.Button m_btnAction;

		/// <summary>
		/// The keys are those of the form's strings in Blather.
		/// </summary>
		protected AccountForm(string name, string titleKey, string instructionsKey, string emailKey,
			string passwordKey, string actionName, string actionKey)
		{
			m_btnAction = NewButton(actionName, Blather.String(actionKey), DialogResult.None, 192, 128, 2);
			AcceptButton = m_btnAction;
			Frame(name, 360, 163, true,
				NewLabel("m_lblInstructions", Blather.String(instructionsKey), 12, 12, 336, 48),
				RowLabel("m_lblEmail", Blather.String(emailKey), 68), m_txtEmail,
				RowLabel("m_lblPassword", Blather.String(passwordKey), 96), m_txtPassword,
				m_btnAction, NewCancelButton(273, 128, 3));
			Text = Blather.String(titleKey);
		}

		/// <summary>
		/// The e-mail address as typed, without the spaces around it.
		/// </summary>
		protected string Email
		{
			get { return m_txtEmail.Text.Trim(); }
		}

		protected string Password
		{
			get { return m_txtPassword.Text; }
		}

		/// <summary>
		/// Runs the form's action under the wait cursor, logged as method; a failure is logged
		/// after failure.
		/// </summary>
		protected void RunAction(string method, string failure, MethodInvoker action)
		{
			DebugLog.BeginMethodEntry(method);
			Cursor = Cursors.WaitCursor;
			try
			{
				action();
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				DebugLog.WriteLine(failure + ex.Message);
				DialogResult = DialogResult.Abort;
			}
			finally
			{
				Cursor = Cursors.Default;
				DebugLog.EndMethodEntry();
			}
		}
	}
}
