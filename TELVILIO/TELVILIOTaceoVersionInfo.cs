using System;
using System.IO;

namespace TELVILIO
{
   /// <summary>
   /// TELVILIOTaceoVersionInfo - This class should be used by the Taceo
   /// software to check that the version being run has been signed
   /// by the Taceo server.
   /// </summary>
	[Serializable]
	public abstract class TELVILIOTaceoVersionInfo : aSelfSignable
	{
		/// <summary>
		/// The major number
		/// </summary>
		public int		pMajor;

		/// <summary>
		/// The minor number
		/// </summary>
		public int		pMinor;

		/// <summary>
		/// Get the cert file path on the local computer
		/// </summary>
		public static string pFilePath
		{
			// Shared per-user location; every subclass reads and writes the same file.
			get 
			{ 
				// The file sits directly in the local application data root, not in a product
				// subfolder.
				return Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) 
					+ Path.DirectorySeparatorChar + "version.bin"; 
			}
		}

		/// <summary>
		/// Checks if the certificate is valid
		/// </summary>
		public bool IsValid()
		{
			// Valid only when signed by the server key; a change to Major or Minor breaks the
			// signature.
			return Verify( ServerPublicKey.Get() );
		}

		#region Constructors

		/// <summary>
		/// Abstract base, so only subclasses are created.
		/// </summary>
		public TELVILIOTaceoVersionInfo()
		{}


		/// <summary>
		/// Construct the object from the serialization stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		protected TELVILIOTaceoVersionInfo(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext) : base (serializationInfo, streamingContext)
		{
			// set the major number
			pMajor = serializationInfo.GetInt32( "Major" ); 

			// set the minor number
			pMinor = serializationInfo.GetInt32( "Minor" ); 
		}

		/// <summary>
		/// Serialize this object into the stream.
		/// </summary>
		/// <param name="serializationInfo">Serialization information object.</param>
		/// <param name="streamingContext">Serialization stream context.</param>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo serializationInfo,
			System.Runtime.Serialization.StreamingContext streamingContext)
		{
			// The base data is written first, so base fields keep their names alongside Major and
			// Minor.
			base.GetObjectData(serializationInfo, streamingContext);
			serializationInfo.AddValue("Major", pMajor);
			serializationInfo.AddValue("Minor", pMinor);
		}

		/// <summary>
		/// Writes the signable object data to the BinaryWriter
		/// </summary>
		/// <param name="binWriter">the BinaryWriter</param>
		public override void WriteHashData(BinaryWriter binWriter)
		{
			// Only Major then Minor are hashed, in this order; reordering them or adding fields
			// would break every existing signature.
			binWriter.Write(pMajor);
			binWriter.Write(pMinor);
		}
		#endregion
	}
}
