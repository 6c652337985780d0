using System;
using System.Reflection;

namespace TaceoAddin12
{
	/// <summary>
	/// Any Outlook item (mail, appointment, contact...) as an inspector holds it, read late bound
	/// so that its class can be asked before it is cast.
	/// </summary>
	internal class OutlookItem
	{
		private object mItem;

		public OutlookItem(object item)
		{
			mItem = item;
		}

		public object InnerObject
		{
			get { return mItem; }
		}

		public Microsoft.Office.Interop.Outlook.OlObjectClass Class
		{
			get
			{
				return (Microsoft.Office.Interop.Outlook.OlObjectClass)mItem.GetType().InvokeMember("Class",
					BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null, mItem, null);
			}
		}
	}
}
