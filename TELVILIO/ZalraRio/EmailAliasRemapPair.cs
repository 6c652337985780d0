using System;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using TELVILIO;
using TELVILIO.Portis;

namespace ZalraRio
{
    /// <summary>
    /// Maps a source string to an email address.
    /// </summary>
    [Serializable]
	public class EmailAliasRemapPair : iSerial, ISerializable
	{
        #region instance vars 
        /// <summary>
        /// Both fields start empty rather than null, so a pair built with the default constructor
        /// serializes without null entries.
        /// </summary>
        public string pSourceStr = string.Empty;
        public string pEmailAddr = string.Empty;
		#endregion
		
		#region constructors
        /// <summary>
        /// constructor
        /// </summary>
        public EmailAliasRemapPair() { }
		#endregion
			
		#region serial
		/// <summary>
		/// the respons to the byte array is to know thy self
		/// </summary>
		private string pLocalSerialName
		{
			get
			{
				// This stored type name is what the remap registered in TaceoCommandLibInit
				// matches, so it must not change while saved pairs exist.
				return "ZalraRio.EmailAliasRemapPair";
			}
		}

		/// <summary>
		/// the overriden form of the pLocalSerialName
		/// </summary>
		public string pSerialName
		{
			get
			{
				return pLocalSerialName;
			}
		}

		/// <summary>
		/// the deserialization constructor
		/// </summary>
		protected EmailAliasRemapPair(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// The keys SourceStr and EmailAddr must stay identical to those written in
			// GetObjectData.
			pSourceStr     = serializationInfo.GetString("SourceStr");
			pEmailAddr     = serializationInfo.GetString("EmailAddr");
		}

		/// <summary>
		/// take the internals of me, and write them to the serialization info
		/// object for the serialization manager to handle
		/// </summary>
		/// <param name="serializationInfo"></param>
		/// <param name="streamingContext"></param>
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
            serializationInfo.AddValue("SourceStr", pSourceStr);
            serializationInfo.AddValue("EmailAddr", pEmailAddr);
		}
		#endregion

	}
}
