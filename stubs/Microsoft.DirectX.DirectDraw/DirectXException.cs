// Stand-in for Managed DirectX's DirectXException, the base of its errors.
using System;

namespace Microsoft.DirectX
{
	public class DirectXException : Exception
	{
		public DirectXException() { }
		public DirectXException(string message) : base(message) { }
	}
}
