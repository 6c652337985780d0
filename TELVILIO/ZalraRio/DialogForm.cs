using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraRio
{
	/// <summary>
	/// What the command library's small dialogs share. Frame lays out the fixed dialog, centred
	/// on its owner and kept out of the task bar; the helpers below make and place its controls
	/// as the designer would. A message dialog has its message label at the top (MessageLabel)
	/// and an OK button that both accepts and cancels it (OkButton), and is shown with
	/// ShowMessage.
	/// </summary>
	public abstract class DialogForm : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label m_lblMessage;

		/// <summary>
		/// Lays the dialog out with the controls in the given order. A dialog with a control box
		/// shows no maximize or minimize box; one without loses it after its size is set, as in
		/// the designer's order.
		/// </summary>
		protected void Frame(string name, int width, int height, bool controlBox, params Control[] controls)
		{
			SuspendLayout();
			AutoScaleMode = AutoScaleMode.None;
			ClientSize = new Size(width, height);
			if (!controlBox)
				ControlBox = false;
			Controls.AddRange(controls);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			if (controlBox)
			{
				MaximizeBox = false;
				MinimizeBox = false;
			}
			Name = name;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		/// <summary>
		/// Shows the message under the caption, modal to owner.
		/// </summary>
		protected DialogResult ShowMessage(IWin32Window owner, string caption, string message)
		{
			Text = caption;
			m_lblMessage.Text = message;
			return ShowDialog(owner);
		}

		/// <summary>
		/// Sets a control's name, location and size and, where tabIndex is given, its tab index (a
		/// control given none takes the next one free when it is added).
		/// </summary>
		protected static T Place<T>(T control, string name, int x, int y, int width, int height, int tabIndex = -1)
			where T : Control
		{
			control.Location = new Point(x, y);
			control.Name = name;
			control.Size = new Size(width, height);
			if (tabIndex >= 0)
				control.TabIndex = tabIndex;
			return control;
		}

		protected static Label NewLabel(string name, string text, int x, int y, int width, int height)
		{
			Label label = Place(new Label(), name, x, y, width, height);
			label.Text = text;
			return label;
		}

		/// <summary>
		/// The message label, at the top of the dialog.
		/// </summary>
		protected Label MessageLabel(int x, int width, int height)
		{
			m_lblMessage = NewLabel("m_lblMessage", "", x, 12, width, height);
			return m_lblMessage;
		}

		protected static Button NewButton(string name, string text, DialogResult result, int x, int y, int tabIndex)
		{
			Button button = Place(new Button(), name, x, y, 75, 23, tabIndex);
			button.DialogResult = result;
			button.Text = text;
			return button;
		}

		/// <summary>
		/// The one button of a dialog that it both accepts and cancels, closing it with OK.
		/// </summary>
		protected Button ClosingButton(string name, string textKey, int x, int y)
		{
			Button button = NewButton(name, Blather.String(textKey), DialogResult.OK, x, y, 0);
			AcceptButton = button;
			CancelButton = button;
			return button;
		}

		protected Button OkButton(int x, int y)
		{
			return ClosingButton("m_btnOK", "OKButton", x, y);
		}

		/// <summary>
		/// The Cancel button, which Escape presses too.
		/// </summary>
		protected Button NewCancelButton(int x, int y, int tabIndex)
		{
			Button button = NewButton("m_btnCancel", Blather.String("CancelButton"), DialogResult.Cancel, x, y, tabIndex);
			CancelButton = button;
			return button;
		}

		/// <summary>
		/// The "don't show again" box under a message.
		/// </summary>
		protected static CheckBox DontShowBox(int tabIndex)
		{
			CheckBox box = Place(new CheckBox(), "m_chkDontShow", 12, 148, 376, 20, tabIndex);
			box.Text = Blather.String("DontShowAgainCheckbox");
			return box;
		}

		/// <summary>
		/// The list of the items a message concerns, across the dialog.
		/// </summary>
		protected static ListBox ItemList(string name, int y)
		{
			ListBox list = new ListBox();
			list.HorizontalScrollbar = true;
			return Place(list, name, 12, y, 376, 108, 1);
		}

		/// <summary>
		/// A read-only text across a 480-wide dialog.
		/// </summary>
		protected static TextBox ReadOnlyText(string name, string text, int y, int height, ScrollBars scrollBars)
		{
			TextBox box = new TextBox();
			box.Multiline = true;
			box.ReadOnly = true;
			box.ScrollBars = scrollBars;
			box.Text = text;
			return Place(box, name, 12, y, 456, height, 1);
		}

		/// <summary>
		/// The picture of the denied right, at the dialog's top left.
		/// </summary>
		protected static PictureBox DeniedPicture()
		{
			PictureBox picture = Place(new PictureBox(), "m_picDenied", 12, 12, 64, 64);
			picture.SizeMode = PictureBoxSizeMode.Zoom;
			return picture;
		}

		/// <summary>
		/// The label of a form's row, left of its text box (RowText).
		/// </summary>
		protected static Label RowLabel(string name, string text, int y)
		{
			Label label = NewLabel(name, text, 12, y, 96, 20);
			label.TextAlign = ContentAlignment.MiddleLeft;
			return label;
		}

		protected static TextBox RowText(string name, int y, int tabIndex)
		{
			return Place(new TextBox(), name, 112, y, 236, 20, tabIndex);
		}

		protected static TextBox PasswordText(string name, int y, int tabIndex)
		{
			TextBox box = RowText(name, y, tabIndex);
			box.PasswordChar = '*';
			return box;
		}
	}
}
