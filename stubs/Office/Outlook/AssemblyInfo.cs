// Stand-in for the Outlook interop assembly (Microsoft.Office.Interop.Outlook.dll): the Redemption
// stand-in reads the running session's current user, as Redemption shares Outlook's session.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Interop.Redemption")]
