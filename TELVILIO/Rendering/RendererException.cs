using System;
using System.Runtime.Serialization;

namespace TELVILIO.Rendering
{
	/// <summary>
	/// Base of the errors raised while a file is rendered to page images.
	/// </summary>
	[Serializable]
	public class RendererException : Exception
	{
		public RendererException() { }
		public RendererException(string message) : base(message) { }
		public RendererException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public RendererException(string message, Exception innerException) : base(message, innerException) { }
	}
}
