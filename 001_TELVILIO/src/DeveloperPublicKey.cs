using TELVILIO;

namespace TELVILIO
{
	public class DeveloperPublicKey
	{
		// Serialized RSA public key parameters (XML string)
		private static byte[] mParams = 
			new byte[]
				{ /* PLACEHOLDER_PUBLIC_KEY_BYTES */ };

		/// <summary>
		/// The bytes are a serialized XML string of RSA parameters, which is turned into a public
		/// key.
		/// </summary>
		public static iPublicKey Get()
		{
			string xml = (string)SerialMgr.SerialFromBytes( mParams );
			PublicKeyRSA publicKeyRSA = new PublicKeyRSA();
			publicKeyRSA.ImportXMLParamString( xml );
			return publicKeyRSA;
		}
	}
}
