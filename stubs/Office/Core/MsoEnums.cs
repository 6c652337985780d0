// Stand-in for the Office shared interop assembly (office.dll): the Mso enumerations the add-in
// uses, with Office's values.
namespace Microsoft.Office.Core
{
	public enum MsoControlType
	{
		msoControlButton = 1,
		msoControlComboBox = 4,
		msoControlPopup = 10
	}

	public enum MsoBarPosition
	{
		msoBarTop = 1
	}

	public enum MsoButtonStyle
	{
		msoButtonAutomatic = 0,
		msoButtonIcon = 1,
		msoButtonCaption = 2,
		msoButtonIconAndCaption = 3
	}
}
