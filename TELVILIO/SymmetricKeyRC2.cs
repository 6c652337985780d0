using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace TELVILIO
{
	/// <summary>
	/// RC2 with a 40-bit key and zero padding: the PBE_SHA1_RC2_40 species, kept for the
	/// containers and envelopes whose session keys were made with it. Everything but the
	/// algorithm is SymmetricKeyAES's.
	/// </summary>
	[Serializable]
	public class SymmetricKeyRC2 : SymmetricKeyAES
	{
		public override string pSerialName{ get{ return "TELVILIO.SymmetricKeyRC2"; }}
		public override string pSimpleName{ get{ return "RC2"; }}
		public override CryptTypeID.eSpecies pSpecies{ get{ return CryptTypeID.eSpecies.PBE_SHA1_RC2_40; }}

		public SymmetricKeyRC2()
		{
		}
		protected SymmetricKeyRC2( SerializationInfo serializationInfo,StreamingContext streamingContext )
			: base( serializationInfo, streamingContext )
		{
		}
		protected override void Init()
		{
			mSymAlgo = new RC2CryptoServiceProvider();
			mSymAlgo.KeySize = 40;
			mSymAlgo.Padding = PaddingMode.Zeros;
			mSymAlgo.Mode = pMode;
		}
	}
}
