using System.Runtime.CompilerServices;

// The desktop program's Main drives the splash, and the tests drive the panes, through members
// the library keeps internal.
[assembly: InternalsVisibleTo("Taceo")]
[assembly: InternalsVisibleTo("Security.Tests")]
