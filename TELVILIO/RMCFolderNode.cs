/*
 * A folder element with the FOLDER rights schema that can create its matching directory on disk
 * during an export walk.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization;

namespace TELVILIO
{
	[Serializable]
	public class RMCFolderNode : RMCElement
	{
		public RMCFolderNode()
		{
		}

		public RMCFolderNode(string name)
		{
			ChangeName(name);
		}

		protected static char	mInvalidReplacementChar	= '_';

		/// <summary>
		/// Appends this folder's name and a separator to the shared path builder, then creates that
		/// directory. Once either flag is set, later calls return at once. This method only reads
		/// fullPathTooLong.
		/// </summary>
		public void Export(	StringBuilder	pathBuilder,
							ref bool		fullPathTooLong,
							ref bool		dirNameTooLong,
							ref string		invalidName)
		{
			if (fullPathTooLong || dirNameTooLong)
				return;

			pathBuilder.Append(pName);
			pathBuilder.Append(Path.DirectorySeparatorChar);

			char[]	invalidChars		= Path.GetInvalidPathChars();

			// Replaces invalid characters across the whole builder, earlier segments included,
			// with the underscore.
			foreach (char invalidChar in invalidChars)
				pathBuilder.Replace(invalidChar, mInvalidReplacementChar);
			
			string	curPath				= pathBuilder.ToString();

			// Create the directory.
			int	numChars				= curPath.Length;
			const int maxChars			= 247;

			// A path over 247 characters sets dirNameTooLong and is returned in invalidName
			// without creating anything. The builder keeps the appended segment.
			if (numChars > maxChars)
			{
				dirNameTooLong			= true;
				invalidName				= curPath;
				return;
			}

			Directory.CreateDirectory(curPath);
		}

		public override string	pSerialName
		{
			get
			{
				return "TELVILIO.RMCFolderNode";
			}
		}

		public override RightsSchemaID	pRightsSchemaID
		{
			get
			{
				return RightsSchemaID.FOLDER;
			}
		}

		#region Serialization

		protected RMCFolderNode(SerializationInfo	serializationInfo,
								StreamingContext	streamingContext)
		:	base(serializationInfo, streamingContext)
		{
		}

		public override void GetObjectData(SerializationInfo	serializationInfo,
										   StreamingContext		streamingContext)
		{
			base.GetObjectData (serializationInfo,streamingContext);
			serializationInfo.FullTypeName	= pSerialName;
		}

		#endregion Serialization
	}
}
