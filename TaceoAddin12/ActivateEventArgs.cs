using System;

namespace TaceoAddin12
{
	/// <summary>
	/// Raised by an OutlookInspector when its window comes to the front.
	/// </summary>
	internal class ActivateEventArgs : EventArgs
	{
	}
}
