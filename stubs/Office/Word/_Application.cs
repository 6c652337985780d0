// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word.dll): the members of
// Word's Application object that the add-in calls.
namespace Microsoft.Office.Interop.Word
{
	public interface _Application
	{
		/// <summary>
		/// The document last opened; Word refuses when none is open.
		/// </summary>
		Document ActiveDocument { get; }

		/// <summary>
		/// The document or template that command bar changes are stored in.
		/// </summary>
		object CustomizationContext { get; set; }
	}
}
