/*
 * Byte payload that can sign itself: aSelfSignable supplies the signature with Sign and Verify,
 * and this class supplies the hash data, which is the raw contents. Serialization adds the
 * contents on top of the base's signature. Changing pContents after signing makes Verify fail.
 */
using System;
using System.Runtime.Serialization;

namespace TELVILIO
{
	/// <summary>
	/// Summary description for SignedEnvelope.
	/// </summary>
	[Serializable]
	public class SignedEnvelope : aSelfSignable
	{
		private byte[] mContents;
		public byte[] pContents 
		{
			get { return mContents;}
			set { mContents = value;}
		}

		public SignedEnvelope()
		{
			
		}
		
		/////////////////////////
		// iSerializable stuff:
		///////////////////////
		

		private string pLocalSerialName
		{
			get { return "TELVILIO.SignedEnvelope";}
		}

		public override string pSerialName
		{
			get { return pLocalSerialName;}
		}

		
		protected SignedEnvelope(
		   SerializationInfo serializationInfo, 
		   StreamingContext streamingContext) : 
		   base(serializationInfo, streamingContext) 
		{
			// The base constructor has already restored the signature.
			mContents = (byte[] )serializationInfo.GetValue("Contents", typeof(byte[]));
		}
			
			
		public override void GetObjectData(
			SerializationInfo serializationInfo, 
			StreamingContext streamingContext) 
		{
			// Base first, so the signature entry is written too.
			base.GetObjectData(serializationInfo, streamingContext);
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue(pLocalSerialName, 0);
			serializationInfo.AddValue("Contents", mContents);
		}
    
			
		/////////////////////////////////
		// Stuff to implement iSignable
		///////////////////////////////

		public override void WriteHashData(System.IO.BinaryWriter binWriter)
		{
			// Writes the raw bytes with no length prefix; null contents throw
			// ArgumentNullException.
			binWriter.Write(mContents);
		}
			
	}
}
