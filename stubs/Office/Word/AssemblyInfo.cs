// Stand-in for the Word interop assembly (Microsoft.Office.Interop.Word.dll): the Outlook
// stand-in opens the Word document that edits a mail when Word is its mail editor.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Microsoft.Office.Interop.Outlook")]
