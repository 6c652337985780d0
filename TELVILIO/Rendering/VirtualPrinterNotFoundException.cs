using System;
using System.Runtime.Serialization;

namespace TELVILIO.Rendering
{
    /// <summary>
    /// Derives from RendererException, so any handler that catches RendererException also catches a
    /// missing virtual printer unless a more specific catch comes first.
    /// </summary>
    public class VirtualPrinterNotFoundException : RendererException
    {
        /// <summary>
        /// Default C'tor
        /// </summary>
        public VirtualPrinterNotFoundException() { }
        /// <summary>
        /// Message C'tor
        /// </summary>
        public VirtualPrinterNotFoundException(String message) : base(message) { }
        /// <summary>
        /// Serialization info c'tor for deserialization.
        /// </summary>
        public VirtualPrinterNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public VirtualPrinterNotFoundException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
