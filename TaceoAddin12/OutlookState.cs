/*
 * Keeps the add-in's Outlook state in one static instance, so code that goes through Singleton
 * shares the same application handle, current and reply-to mail items, forward flag and inspector
 * map. Active inspector and explorer are not stored but asked of the application on each read.
 */
namespace TaceoAddin12 {
    using System.Collections.Generic;

    internal class OutlookState {
        #region Properties

        /// <summary>
        /// Returns the instance built by the static initializer below.
        /// </summary>
        public static OutlookState Singleton {
            get { return mOutlookState; }
        }

        public Microsoft.Office.Interop.Outlook.Application Application {
            get { return mApplication; }
            set { mApplication = value; }
        }

        // The item that we are currently working with
        public Microsoft.Office.Interop.Outlook.MailItem CurrentItem {
            get { return mCurrentItem; }
            set { mCurrentItem = value; }
        }

        public Microsoft.Office.Interop.Outlook.MailItem ReplyToItem {
            get { return mReplyToItem; }
            set { mReplyToItem = value; }
        }

        public Microsoft.Office.Interop.Outlook.Inspector CurrentInspector {
            // Application must be set before this is read, or the call throws a
            // NullReferenceException.
            get { return Application.ActiveInspector(); }
        }

        public OutlookInspector CurrentOLInspector {
            get { return mCurrentOLInspector; }
            set { mCurrentOLInspector = value; }
        }

        public Microsoft.Office.Interop.Outlook.Explorer CurrentExplorer {
            // Like CurrentInspector, this is read live and needs Application set first.
            get { return Application.ActiveExplorer(); }
        }

        public bool IsForward {
            get { return mForward; }
            set { mForward = value; }
        }
        #endregion Properties

        /// <summary>
        /// A public field; entries are added and removed only by callers, never by this class.
        /// </summary>
        public Dictionary<Microsoft.Office.Interop.Outlook.Inspector, OutlookInspector> InspectorDictionary = new Dictionary<Microsoft.Office.Interop.Outlook.Inspector, OutlookInspector>();
        private Microsoft.Office.Interop.Outlook.Application mApplication;

        // The item that we are currently working with
        private Microsoft.Office.Interop.Outlook.MailItem mCurrentItem;
        private Microsoft.Office.Interop.Outlook.MailItem mReplyToItem;

        private Microsoft.Office.Interop.Outlook.Inspector mCurrentInspector;

        private OutlookInspector mCurrentOLInspector;

        private Microsoft.Office.Interop.Outlook.Explorer mCurrentExplorer;

        private bool mForward;
        /// <summary>
        /// Built during type initialization, so Singleton never returns null.
        /// </summary>
        private static OutlookState mOutlookState = new OutlookState();
    }
}
