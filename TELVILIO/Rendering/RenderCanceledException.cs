using System;

namespace TELVILIO.Rendering
{
	/// <summary>
	/// The rendering was canceled by the user or stopped by an error while printing.
	/// </summary>
	[Serializable]
	public class RenderCanceledException : RendererException
	{
		public RenderCanceledException(object sender, string message) : base(message) { }
	}
}
