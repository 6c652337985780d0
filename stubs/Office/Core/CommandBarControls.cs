// Stand-in for the Office shared interop assembly (office.dll): the controls of one command bar or
// popup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Office.Core
{
	public class CommandBarControls : IEnumerable
	{
		private List<CommandBarControl> mControls = new List<CommandBarControl>();

		internal CommandBarControls()
		{
		}

		/// <summary>
		/// Adds a control of the given type (a button when none is given), before the 1-based
		/// position Before or at the end. Id names a built-in control; a custom control has Id 1.
		/// </summary>
		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			MsoControlType type = IsGiven(Type) ? (MsoControlType)Type : MsoControlType.msoControlButton;
			int id = IsGiven(Id) ? Convert.ToInt32(Id) : 1;
			CommandBarControl control;
			switch (type)
			{
				case MsoControlType.msoControlButton:
					control = new CommandBarButton(this, id);
					break;
				case MsoControlType.msoControlPopup:
					control = new CommandBarPopup(this, id);
					break;
				case MsoControlType.msoControlComboBox:
					control = new CommandBarComboBox(this, id);
					break;
				default:
					throw new NotSupportedException("Control type " + type);
			}
			if (IsGiven(Before))
			{
				mControls.Insert(Convert.ToInt32(Before) - 1, control);
			}
			else
			{
				mControls.Add(control);
			}
			return control;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<CommandBarControl>(mControls).GetEnumerator();
		}

		internal void Remove(CommandBarControl control)
		{
			mControls.Remove(control);
		}

		internal CommandBarControl Find(object Type, object Id, object Tag, object Visible)
		{
			foreach (CommandBarControl control in mControls)
			{
				if ((!IsGiven(Type) || control.Type == (MsoControlType)Type)
					&& (!IsGiven(Id) || control.Id == Convert.ToInt32(Id))
					&& (!IsGiven(Tag) || control.Tag == (string)Tag)
					&& (!IsGiven(Visible) || !(bool)Visible || control.Visible))
				{
					return control;
				}
				CommandBarPopup popup = control as CommandBarPopup;
				if (popup != null)
				{
					CommandBarControl found = popup.Controls.Find(Type, Id, Tag, Visible);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// COM callers pass Missing.Value for an argument they leave out.
		/// </summary>
		internal static bool IsGiven(object argument)
		{
			return argument != null && !(argument is Missing);
		}
	}
}
