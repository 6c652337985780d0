// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the Ol
// enumerations the add-in and its host use, with Outlook's values.
namespace Microsoft.Office.Interop.Outlook
{
	public enum OlObjectClass
	{
		olMail = 43
	}

	public enum OlItemType
	{
		olMailItem = 0
	}

	public enum OlMailRecipientType
	{
		olTo = 1,
		olCC = 2,
		olBCC = 3
	}

	public enum OlAttachmentType
	{
		olByValue = 1,
		olByReference = 4,
		olEmbeddeditem = 5,
		olOLE = 6
	}

	public enum OlSaveAsType
	{
		olHTML = 5
	}

	public enum OlAddressEntryUserType
	{
		olExchangeUserAddressEntry = 0,
		olSmtpAddressEntry = 30
	}

	public enum OlInspectorClose
	{
		olDiscard = 1
	}

	public enum OlEditorType
	{
		olEditorHTML = 2,
		olEditorWord = 4
	}
}
