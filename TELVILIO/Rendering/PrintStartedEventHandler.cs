/*
 * Declares a void callback that takes only plain EventArgs.
 */
using System;

namespace TELVILIO.Rendering
{
	public delegate void PrintStartedEventHandler(EventArgs e);
}
