/*
 * A multi-file node that also carries an HTML body and a list of HTML bodies forming a thread. The
 * constructor appends the new body to the given thread, or to a new list when none is given.
 * Serialization adds the body and the thread under their own names after the base node's data.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;

using TELVILIO;
using ZalraRio;

namespace TELVILIO
{
	[Serializable()]
	public class RMCThreadingNode : RMCMultiFileNode
	{
		protected string mHTMLBody = string.Empty;
		protected ArrayList mThread;

		public string pHTMLBody { get { return mHTMLBody; } }
		public ArrayList pThread { get { return mThread; } }

		public RMCThreadingNode()
		{        	 
		}

        
        public RMCThreadingNode(string html, ArrayList oldThread, string sourcepath, string[] sourcepathsrendered, string name, long fileSize)
            : base(sourcepath, sourcepathsrendered, name, fileSize)
		{
			mHTMLBody = html;
			// The caller's list itself is kept and appended to, so it grows too. A thread with 2
			// entries holds 3 after construction, the last one being this body.
			mThread = oldThread;
			if ( mThread == null )
			{
				mThread = new ArrayList();
			}
			mThread.Add( html );
		}

		#region ISerializable Members

        public override string pSerialName { get { return "TELVILIO.RMCThreadingNode"; } }

        /// <summary>
        /// Restores the body and thread stored by GetObjectData, after the base node's fields.
        /// </summary>
        protected RMCThreadingNode(SerializationInfo serializationInfo, StreamingContext streamingContext)
			: base( serializationInfo, streamingContext )
		{
			mHTMLBody = serializationInfo.GetString( "HTML" );
			mThread = (ArrayList)serializationInfo.GetValue("Thread",typeof(ArrayList));
		}

		public override void GetObjectData(SerializationInfo serializationInfo, StreamingContext streamingContext)
		{
			base.GetObjectData( serializationInfo, streamingContext );
			serializationInfo.FullTypeName = pSerialName;
			serializationInfo.AddValue("HTML",mHTMLBody);
			serializationInfo.AddValue("Thread",mThread);
		}
		#endregion

	}
}
