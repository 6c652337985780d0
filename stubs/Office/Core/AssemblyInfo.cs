// Stand-in for the Office shared interop assembly (office.dll): the Outlook stand-in builds the
// command bars of its windows and their built-in buttons.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Microsoft.Office.Interop.Outlook")]
