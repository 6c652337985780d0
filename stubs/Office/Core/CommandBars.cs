// Stand-in for the Office shared interop assembly (office.dll): the command bars of one window
// (an Outlook explorer or inspector), held in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	public class CommandBars : IEnumerable
	{
		private List<CommandBar> mBars = new List<CommandBar>();

		internal CommandBars()
		{
		}

		/// <summary>
		/// Adds a bar; as in Office, a second bar of the same name is refused. The bar starts
		/// hidden and enabled.
		/// </summary>
		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			string name = CommandBarControls.IsGiven(Name) ? (string)Name : "Custom " + (mBars.Count + 1);
			foreach (CommandBar bar in mBars)
			{
				if (bar.Name == name)
				{
					throw new ArgumentException("A command bar named " + name + " already exists");
				}
			}
			CommandBar added = new CommandBar(this, name);
			mBars.Add(added);
			return added;
		}

		/// <summary>
		/// The first control, on any bar or in any popup, that matches every criterion given.
		/// </summary>
		public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
		{
			foreach (CommandBar bar in mBars)
			{
				CommandBarControl found = bar.Controls.Find(Type, Id, Tag, Visible);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<CommandBar>(mBars).GetEnumerator();
		}

		internal void Remove(CommandBar bar)
		{
			mBars.Remove(bar);
		}
	}
}
