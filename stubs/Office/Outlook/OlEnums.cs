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
		olOriginator = 0,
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
		olSave = 0,
		olDiscard = 1,
		olPromptForSave = 2
	}

	public enum OlEditorType
	{
		olEditorText = 1,
		olEditorHTML = 2,
		olEditorRTF = 3,
		olEditorWord = 4
	}
}
