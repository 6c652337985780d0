using System;

namespace TELVILIO.Rendering
{
	/// <summary>
	/// The virtual printer did not deliver a page in time.
	/// </summary>
	[Serializable]
	public class VirtualPrinterPageTimeoutException : RendererException
	{
		public VirtualPrinterPageTimeoutException(string message) : base(message) { }
	}
}
