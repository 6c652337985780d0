using System;

using TELVILIO;

namespace TaceoAddin
{
	/// <summary>
	/// What the add-in needs to know about an attached file before it goes into a container.
	/// </summary>
	public class FileInfoUtil
	{
		/// <summary>
		/// True for a file the container renders to page images by printing it; false for one
		/// the viewer shows as it is (images, text, RTF, PDF) or keeps as binary only, which the
		/// import passes through unrendered.
		/// </summary>
		public static bool IsRenderableFileType(string path)
		{
			return !DocViewer.DontRender(path);
		}
	}
}
