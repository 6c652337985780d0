/*
 * Wraps the Windows Background Intelligent Transfer Service (BITS) COM manager so callers can
 * create or look up download jobs and receive progress, error and idle events. BitsManager owns
 * the COM manager and hands out BitsJob objects. Each BitsJob registers a private callback object
 * with its COM job. Those callbacks update the job's locally kept status, then call the manager's
 * internal HandleTransfer or HandleError, which raise the public events. OnIdle is raised whenever
 * a job enumeration finds no jobs, either in ControlAllJobs or after a transfer notification.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using BackgroundCopyManager;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Reflection;

namespace TELVILIO
{
    public class BitsManager
    {
        public BitsManager()
        {
            mBCM = new BackgroundCopyManagerClass();
        }

        public delegate void IdleHandler();
        private IdleHandler mIdle;
        public event IdleHandler OnIdle
        {
            // Synchronized add and remove lock the manager instance, so handlers subscribed from
            // several threads are not lost. OnTransfer and OnError use the same pattern.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mIdle += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mIdle -= value;
            }
        }

        public delegate void TransferHandler(BitsJob job, ulong bytes_transferred, ulong bytes_total);
        private TransferHandler mTransfer;
        public event TransferHandler OnTransfer
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mTransfer += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mTransfer -= value;
            }
        }

        /// <summary>
        /// code is the error value BITS reports for the job, and message is the name of its error
        /// context, as built in BitsJobNotify.JobError.
        /// </summary>
        public delegate void ErrorHandler(BitsJob job, int code, string message);
        private ErrorHandler mError;
        public event ErrorHandler OnError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                mError += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                mError -= value;
            }
        }

        public void ControlAllJobs(bool startJobs)
        {
            IEnumBackgroundCopyJobs enumerator;
            // A flags value of 0 enumerates only the jobs owned by the current user.
            mBCM.EnumJobs(0, out enumerator);

            uint cnt = 0;
            enumerator.GetCount(out cnt);
            for (int i = 0; i < cnt; i++)
            {
                IBackgroundCopyJob j;
                uint count = 0;
                enumerator.Next(1, out j, ref count);

                BG_JOB_STATE state;
                j.GetState(out state);


                if (startJobs == true)
                {
                    // Jobs already transferring are skipped; a job in any other state gets Resume.
                    if (state != BG_JOB_STATE.BG_JOB_STATE_TRANSFERRING)
                    {
                        j.Resume();
                    }
                }
                else
                {
                    j.Suspend();
                }
            }
            // Idle is reported only when the enumeration was empty, never after suspending or
            // resuming jobs.
            if (cnt == 0 && mIdle != null)
            {
                mIdle();
            }
        }

        /// <summary>
        /// Returns null for Guid.Empty, or when the COM lookup throws, for example because no job
        /// has that id.
        /// </summary>
        public BitsJob GetJob(Guid guid)
        {
            if (guid == Guid.Empty)
            {
                return null;
            }
            GUID g;
            
            // Guid.ToByteArray puts Data4 in bytes 8 to 15 in their natural order, so those eight
            // bytes are copied straight into the interop GUID.
            byte[] b = guid.ToByteArray();
            byte[] p = new byte[8];

            int i;
            for (i = 0; i < 8; i++)
            {
                p[i] = b[i + 8];
            }

            Type m = guid.GetType();

            BindingFlags rule = BindingFlags.GetField | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            // Data1 to Data3 are read from the Guid's private fields through reflection. The
            // signed values are cast to unsigned keeping the same bits, e.g. an _a of -1 becomes
            // Data1 0xFFFFFFFF.
            g.Data1 = (UInt32)(int)m.GetField("_a", rule).GetValue(guid);
            g.Data2 = (UInt16)(short)m.GetField("_b", rule).GetValue(guid);
            g.Data3 = (UInt16)(short)m.GetField("_c", rule).GetValue(guid);
            g.Data4 = p;
            IBackgroundCopyJob j;

            try
            {
                mBCM.GetJob(ref g, out j);
            }
            catch
            {
                return null;
            }
            // Each call builds a new BitsJob with a fresh callback, so the returned object starts
            // at status Initial whatever the job's real state.
            return new BitsJob(j, this); 
        }

        /// <summary>
        /// Always creates a download job. The id BITS produces is not returned here, but it can be
        /// read later through BitsJob.Id or GUID.
        /// </summary>
        public BitsJob CreateJob(string display_name)
        {
            GUID g;
            IBackgroundCopyJob j;
            mBCM.CreateJob(display_name, BG_JOB_TYPE.BG_JOB_TYPE_DOWNLOAD, out g, out j);
            return new BitsJob(j, this);
        }

        /// <summary>
        /// Called from the job callbacks. It first passes progress to OnTransfer, then
        /// re-enumerates jobs and raises OnIdle when none remain.
        /// </summary>
        internal void HandleTransfer(BitsJob job, ulong bytes_transferred, ulong bytes_total)
        {
            if (mTransfer != null)
            {
                mTransfer(job, bytes_transferred, bytes_total);
            }
            IEnumBackgroundCopyJobs enumerator;
            mBCM.EnumJobs(0, out enumerator);

            uint cnt = 0;
            enumerator.GetCount(out cnt);
            if (cnt == 0 && mIdle != null)
            {
                mIdle();
            }
        }

        internal void HandleError(BitsJob job, int code, string message)
        {
            if (mError != null)
            {
                mError(job, code, message);
            }
        }

        private IBackgroundCopyManager mBCM;
    }

    /// <summary>
    /// The status is kept on the managed side. It changes only through Start, Stop, Cancel and the
    /// callbacks; it is never queried from BITS.
    /// </summary>
    public class BitsJob
    {
        private class BitsJobNotify : IBackgroundCopyCallback
        {
            private BitsJob job;

            public BitsJobNotify(BitsJob job)
            {
                this.job = job;
            }

            public void JobTransferred(IBackgroundCopyJob pJob)
            {
                // Status is set and BITS Complete is called before progress is read. The
                // enumeration in HandleTransfer therefore runs after BITS has been told to
                // complete this job.
                job.mStatus = JobStatus.Complete;
                pJob.Complete();
                _BG_JOB_PROGRESS p;
                pJob.GetProgress(out p);
                job.mBM.HandleTransfer(job, p.BytesTransferred, p.BytesTotal);
            }

            public void JobError(IBackgroundCopyJob pJob, IBackgroundCopyError pError)
            {
                job.mStatus = JobStatus.Error;
                BG_ERROR_CONTEXT c;
                int e;
                // The message passed on is the enum name of the error context, not a text
                // description; e is the error code.
                pError.GetError(out c, out e);
                job.mBM.HandleError(job, e, c.ToString());
            }

            public void JobModification(IBackgroundCopyJob pJob, uint dwReserved)
            {
                BG_JOB_STATE state;
                pJob.GetState(out state);
                // Only the transferring state is reported; any other state change leaves the
                // status unchanged and raises nothing.
                if (state == BG_JOB_STATE.BG_JOB_STATE_TRANSFERRING)
                {
                    job.mStatus = JobStatus.Transferring;
                    _BG_JOB_PROGRESS prog;
                    pJob.GetProgress(out prog);
                    job.mBM.HandleTransfer(job, prog.BytesTransferred, prog.BytesTotal);
                }
            }
        };

        public enum JobStatus {Initial, Started, Stopped, Transferring, Cancelled, Complete, Error};

        private BitsJob()
        {
            
        }

        internal BitsJob(IBackgroundCopyJob bcj, BitsManager bm)
        {
            mBM = bm;
            mBCJ = bcj;
            mStatus = JobStatus.Initial;
            mNotify = new BitsJobNotify(this);
            // The callback is kept in mNotify as well as handed to BITS, so this job holds a
            // reference to it. The flags request transferred, error and modification notifications
            // (1 | 2 | 8 = 0x0B).
            mBCJ.SetNotifyInterface(mNotify);
            mBCJ.SetNotifyFlags(BG_NOTIFY_JOB_TRANSFERRED | BG_NOTIFY_JOB_ERROR | BG_NOTIFY_JOB_MODIFICATION);
        }

        public void AddFile(string remote_url, string local_name)
        {
            mBCJ.AddFile(remote_url, local_name);
        }

        public void Stop()
        {
            // The status is set before the COM call, so it already reads Stopped if Suspend
            // throws; Start and Cancel use the same order.
            mStatus = JobStatus.Stopped;
            mBCJ.Suspend();
        }

        public void Start()
        {
            mStatus = JobStatus.Started;
            mBCJ.Resume();
        }

        public void Cancel()
        {
            mStatus = JobStatus.Cancelled;
            mBCJ.Cancel();
        }

        public GUID GUID
        {
            get
            {
                GUID guid;
                mBCJ.GetId(out guid);
                return guid;
            }
        }

        public Guid Id
        {
            get
            {
                GUID guid;
                mBCJ.GetId(out guid);
                // Reverses GetJob's conversion: the unsigned parts are cast to signed types
                // keeping their bits, e.g. Data1 0xFFFFFFFF becomes -1.
                return new Guid((int)guid.Data1, (Int16)guid.Data2, (Int16)guid.Data3, guid.Data4);
            }
        }

        public JobStatus Status
        {
            get
            {
                return mStatus;
            }
        }

        public string DisplayName
        {
            get
            {
                string q;
                mBCJ.GetDisplayName(out q);
                return q;
            }
            set
            {
                mBCJ.SetDisplayName(value);
            }
        }

        public string Description
        {
            get
            {
                string q;
                mBCJ.GetDescription(out q);
                return q;
            }
            set
            {
                mBCJ.SetDescription(value);
            }
        }

        /// <summary>
        /// Seconds BITS waits before retrying after a transient error, read and written directly on
        /// the COM job.
        /// </summary>
        public UInt32 MinimumRetryDelay
        {
            get
            {
                UInt32 q;
                mBCJ.GetMinimumRetryDelay(out q);
                return q;
            }
            set
            {
                mBCJ.SetMinimumRetryDelay(value);
            }
        }

        /// <summary>
        /// Seconds BITS lets the job go without progress before putting it in the error state.
        /// </summary>
        public UInt32 NoProgressTimeout
        {
            get
            {
                UInt32 q;
                mBCJ.GetNoProgressTimeout(out q);
                return q;
            }
            set
            {
                mBCJ.SetNoProgressTimeout(value);
            }
        }

        private const int BG_NOTIFY_JOB_TRANSFERRED = 0x0001;
        private const int BG_NOTIFY_JOB_ERROR = 0x0002;
        private const int BG_NOTIFY_JOB_MODIFICATION = 0x0008;

        private IBackgroundCopyJob mBCJ;
        private BitsManager mBM;
        private JobStatus mStatus;
        private BitsJobNotify mNotify;
    }
}
