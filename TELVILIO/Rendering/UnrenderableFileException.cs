using System;

namespace TELVILIO.Rendering
{
	/// <summary>
	/// The file has no way to be printed, so no pages can be made from it.
	/// </summary>
	[Serializable]
	public class UnrenderableFileException : RendererException
	{
		public UnrenderableFileException(object sender, string message) : base(message) { }
	}
}
