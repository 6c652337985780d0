using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using ZalraRio;
using TELVILIO;

namespace ZalraRio
{
	/// <summary>
	/// Preferences recording which user feedback prompts are shown
	/// </summary>
    [Serializable]
   
    public class UserFeedbackPrefs : iPrefMgrModule, iSerial, ISerializable
	{
		#region instance vars 
       // For the wizard
        public bool WizardStartupNormalMode;
        /// <summary>
        /// Each prompt has a pair of flags: one says whether the prompt is shown, and the Response
        /// flag holds the answer used when it is not.
        /// </summary>
        public bool WizardStartupNormalModeResponse;
        // For the Outlook Addin
        public bool OLAddinUnrenderableFiles;
        public bool OLAddinUnrenderableFilesResponse;
        public bool OLAddinAttachedECCs;
        public bool OLAddinAttachedECCsResponse;
		#endregion

		
		#region constructors
		/// <summary>
		/// construct default
		/// </summary>
		public UserFeedbackPrefs() 
		{
            // Every prompt starts out shown with a positive answer, so a fresh object asks the
            // user everything once.
            WizardStartupNormalMode = true;
            WizardStartupNormalModeResponse = true;
            OLAddinUnrenderableFiles = true;
            OLAddinUnrenderableFilesResponse = true;
            OLAddinAttachedECCs = true;
            OLAddinAttachedECCsResponse = true;
        }
		
		#endregion

		
		#region Serialization

		/// <summary>
		/// Serialize This object to a byte array.
		/// </summary>
		/// <returns></returns>
		public byte[] SerializeModuleToBytes()
		{
			// The serial manager drives GetObjectData below, so the key names written there must
			// match the ones read back in the deserialization constructor.
			return SerialMgr.SerialToBytes(this);
		}

		/// <summary>
		/// the respons to the byte array is to know thy self
		/// </summary>
		private string pLocalSerialName
		{
			get
			{
				// This string becomes the serialized type name, so renaming or moving the class
				// leaves stored data unchanged only while this text stays the same.
				return "ZalraRio.UserFeedbackPrefs";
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
		protected UserFeedbackPrefs(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
            // Every key is read with GetBoolean, which throws if a key is missing, so data written
            // before a field existed cannot be read back without handling that here.
            WizardStartupNormalMode = serializationInfo.GetBoolean("WizardStartupNormalMode");
            WizardStartupNormalModeResponse = serializationInfo.GetBoolean("WizardStartupNormalModeResponse");

            OLAddinUnrenderableFiles = serializationInfo.GetBoolean("OLAddinUnrenderableFiles");
            OLAddinUnrenderableFilesResponse= serializationInfo.GetBoolean("OLAddinUnrenderableFilesResponse");

            OLAddinAttachedECCs = serializationInfo.GetBoolean("OLAddinAttachedECCs");
            OLAddinAttachedECCsResponse = serializationInfo.GetBoolean("OLAddinAttachedECCsResponse");
        }

		/// <summary>
		/// take the internals of me, and write them to the serialization info
		/// object for the serialization manager to handle
		/// </summary>
		/// <param name="serializationInfo"></param>
		/// <param name="streamingContext"></param>
		public virtual void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			// Writing our own type name lets the binder map the stored data back to this class
			// even if the assembly or namespace changes.
			serializationInfo.FullTypeName = pSerialName;
			// A marker entry keyed by the type name, with a dummy value of 0; it is written but
			// never read back by the constructor above.
			serializationInfo.AddValue(pLocalSerialName, 0);
            serializationInfo.AddValue("WizardStartupNormalMode", this.WizardStartupNormalMode);
            serializationInfo.AddValue("WizardStartupNormalModeResponse", this.WizardStartupNormalModeResponse);
            serializationInfo.AddValue("OLAddinUnrenderableFiles", this.OLAddinUnrenderableFiles);
            serializationInfo.AddValue("OLAddinUnrenderableFilesResponse", this.OLAddinUnrenderableFilesResponse);
            serializationInfo.AddValue("OLAddinAttachedECCs", this.OLAddinAttachedECCs);
            serializationInfo.AddValue("OLAddinAttachedECCsResponse", this.OLAddinAttachedECCsResponse);
		}

		#endregion
	}
  
  }
