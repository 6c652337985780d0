// Replacement for WMI's PropertyData: a property's value, null when the machine does not tell it.
namespace System.Management
{
	public class PropertyData
	{
		private object mValue;

		internal PropertyData(object value)
		{
			mValue = value;
		}

		public object Value
		{
			get { return mValue; }
		}
	}
}
