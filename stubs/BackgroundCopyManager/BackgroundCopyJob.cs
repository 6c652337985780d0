// Replacement for a BITS download job. A job is created suspended; Resume copies its files on a
// thread of its own (http/https through WebRequest, file URLs and local paths through the file
// system) into temporary files beside the targets, which Complete moves into place. State changes
// and progress go to the IBackgroundCopyCallback set with SetNotifyInterface, as the flags ask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace BackgroundCopyManager
{
	internal class BackgroundCopyJob : IBackgroundCopyJob
	{
		private const uint BG_NOTIFY_JOB_TRANSFERRED = 0x0001;
		private const uint BG_NOTIFY_JOB_ERROR = 0x0002;
		private const uint BG_NOTIFY_JOB_MODIFICATION = 0x0008;
		private const int HTTP_ERROR_BASE = unchecked((int)0x80190000);

		private Guid mId = Guid.NewGuid();
		private string mDisplayName;
		private string mDescription = string.Empty;
		private List<string> mRemote = new List<string>();
		private List<string> mLocal = new List<string>();
		private BG_JOB_STATE mState = BG_JOB_STATE.BG_JOB_STATE_SUSPENDED;
		private _BG_JOB_PROGRESS mProgress;
		private uint mNotifyFlags = BG_NOTIFY_JOB_TRANSFERRED | BG_NOTIFY_JOB_ERROR;
		private IBackgroundCopyCallback mCallback;
		/// <summary>
		/// These two values are stored and reported only. BITS retries a transient failure after
		/// the retry delay and gives up after the no-progress timeout; this stub never retries, and
		/// any failure puts the job straight into the error state.
		/// </summary>
		private uint mMinimumRetryDelay = 600;
		private uint mNoProgressTimeout = 1209600;
		private Thread mWorker;
		private volatile bool mStop;

		internal BackgroundCopyJob(string displayName)
		{
			mDisplayName = displayName;
		}

		internal Guid Id
		{
			get { return mId; }
		}

		public void AddFile(string RemoteUrl, string LocalName)
		{
			lock (this)
			{
				mRemote.Add(RemoteUrl);
				mLocal.Add(LocalName);
				mProgress.FilesTotal = (uint)mRemote.Count;
			}
		}

		public void Resume()
		{
			lock (this)
			{
				// Any other state is ignored here. BITS instead fails Resume with an error for a
				// cancelled or acknowledged job and for a job with no files, which this stub
				// starts and reports as transferred at once.
				if (mState != BG_JOB_STATE.BG_JOB_STATE_SUSPENDED && mState != BG_JOB_STATE.BG_JOB_STATE_ERROR)
				{
					return;
				}
				mState = BG_JOB_STATE.BG_JOB_STATE_QUEUED;
				mStop = false;
				mWorker = new Thread(Transfer);
				mWorker.IsBackground = true;
				mWorker.Start();
			}
		}

		public void Suspend()
		{
			StopWorker();
			lock (this)
			{
				if (mState != BG_JOB_STATE.BG_JOB_STATE_TRANSFERRED)
				{
					mState = BG_JOB_STATE.BG_JOB_STATE_SUSPENDED;
				}
			}
		}

		public void Cancel()
		{
			StopWorker();
			lock (this)
			{
				for (int i = 0; i < mLocal.Count; i++)
				{
					File.Delete(TempName(i));
				}
				mState = BG_JOB_STATE.BG_JOB_STATE_CANCELLED;
			}
			BackgroundCopyManagerClass.Remove(this);
		}

		/// <summary>
		/// Makes the files that were transferred whole available under their names; the job then
		/// leaves the queue.
		/// </summary>
		public void Complete()
		{
			StopWorker();
			lock (this)
			{
				for (int i = 0; i < mProgress.FilesTransferred; i++)
				{
					File.Delete(mLocal[i]);
					File.Move(TempName(i), mLocal[i]);
				}
				mState = BG_JOB_STATE.BG_JOB_STATE_ACKNOWLEDGED;
			}
			BackgroundCopyManagerClass.Remove(this);
		}

		public void GetId(out GUID pVal)
		{
			byte[] b = mId.ToByteArray();
			pVal.Data1 = BitConverter.ToUInt32(b, 0);
			pVal.Data2 = BitConverter.ToUInt16(b, 4);
			pVal.Data3 = BitConverter.ToUInt16(b, 6);
			pVal.Data4 = new byte[8];
			Array.Copy(b, 8, pVal.Data4, 0, 8);
		}

		public void GetProgress(out _BG_JOB_PROGRESS pVal)
		{
			lock (this)
			{
				pVal = mProgress;
			}
		}

		public void GetState(out BG_JOB_STATE pVal)
		{
			pVal = mState;
		}

		public void SetDisplayName(string Val)
		{
			mDisplayName = Val;
		}

		public void GetDisplayName(out string pVal)
		{
			pVal = mDisplayName;
		}

		public void SetDescription(string Val)
		{
			mDescription = Val;
		}

		public void GetDescription(out string pVal)
		{
			pVal = mDescription;
		}

		public void SetNotifyFlags(uint Val)
		{
			mNotifyFlags = Val;
		}

		public void SetNotifyInterface(object Val)
		{
			mCallback = (IBackgroundCopyCallback)Val;
		}

		public void SetMinimumRetryDelay(uint Seconds)
		{
			mMinimumRetryDelay = Seconds;
		}

		public void GetMinimumRetryDelay(out uint Seconds)
		{
			Seconds = mMinimumRetryDelay;
		}

		public void SetNoProgressTimeout(uint Seconds)
		{
			mNoProgressTimeout = Seconds;
		}

		public void GetNoProgressTimeout(out uint Seconds)
		{
			Seconds = mNoProgressTimeout;
		}

		private string TempName(int index)
		{
			return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(mLocal[index])), "BIT" + mId.ToString("N") + "-" + index + ".tmp");
		}

		/// <summary>
		/// Asks the transfer thread to stop and waits for it, unless it is the caller (a callback).
		/// </summary>
		private void StopWorker()
		{
			mStop = true;
			Thread worker = mWorker;
			if (worker != null && worker != Thread.CurrentThread)
			{
				worker.Join();
			}
		}

		private void Transfer()
		{
			BG_ERROR_CONTEXT context = BG_ERROR_CONTEXT.BG_ERROR_CONTEXT_REMOTE_FILE;
			try
			{
				mState = BG_JOB_STATE.BG_JOB_STATE_CONNECTING;
				lock (this)
				{
					// Each Resume starts every file over from byte zero, where BITS picks an
					// interrupted download up from where it stopped.
					mProgress.BytesTotal = 0;
					mProgress.BytesTransferred = 0;
					mProgress.FilesTransferred = 0;
				}
				for (int i = 0; i < mRemote.Count; i++)
				{
					context = BG_ERROR_CONTEXT.BG_ERROR_CONTEXT_REMOTE_FILE;
					long length;
					using (Stream source = OpenRemote(mRemote[i], out length))
					{
						context = BG_ERROR_CONTEXT.BG_ERROR_CONTEXT_LOCAL_FILE;
						using (FileStream target = new FileStream(TempName(i), FileMode.Create, FileAccess.Write))
						{
							lock (this)
							{
								mProgress.BytesTotal += (ulong)Math.Max(0, length);
							}
							mState = BG_JOB_STATE.BG_JOB_STATE_TRANSFERRING;
							byte[] buffer = new byte[65536];
							int read;
							context = BG_ERROR_CONTEXT.BG_ERROR_CONTEXT_REMOTE_FILE;
							while (!mStop && (read = source.Read(buffer, 0, buffer.Length)) > 0)
							{
								context = BG_ERROR_CONTEXT.BG_ERROR_CONTEXT_LOCAL_FILE;
								target.Write(buffer, 0, read);
								context = BG_ERROR_CONTEXT.BG_ERROR_CONTEXT_REMOTE_FILE;
								lock (this)
								{
									mProgress.BytesTransferred += (ulong)read;
								}
								Notify(BG_NOTIFY_JOB_MODIFICATION);
							}
						}
					}
					if (mStop)
					{
						return;
					}
					lock (this)
					{
						mProgress.FilesTransferred++;
					}
				}
				lock (this)
				{
					mProgress.BytesTotal = mProgress.BytesTransferred;
				}
				mState = BG_JOB_STATE.BG_JOB_STATE_TRANSFERRED;
				Notify(BG_NOTIFY_JOB_TRANSFERRED);
			}
			catch (Exception e)
			{
				int code = e.HResult;
				WebException we = e as WebException;
				if (we != null && we.Response is HttpWebResponse)
				{
					code = HTTP_ERROR_BASE + (int)((HttpWebResponse)we.Response).StatusCode;
				}
				else if (we != null)
				{
					context = BG_ERROR_CONTEXT.BG_ERROR_CONTEXT_GENERAL_TRANSPORT;
				}
				mState = BG_JOB_STATE.BG_JOB_STATE_ERROR;
				Notify(BG_NOTIFY_JOB_ERROR, new CopyError(context, code));
			}
		}

		private static Stream OpenRemote(string url, out long length)
		{
			Uri uri = new Uri(url);
			if (uri.IsFile)
			{
				FileStream fs = File.OpenRead(uri.LocalPath);
				length = fs.Length;
				return fs;
			}
			if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
			{
				throw new NotSupportedException("Only http, https and file URLs can be copied.");
			}
			WebResponse response = WebRequest.Create(uri).GetResponse();
			length = response.ContentLength;
			return response.GetResponseStream();
		}

		/// <summary>
		/// The owner's callback runs on the transfer thread; what it throws stays with it, as a
		/// failing COM callback does not stop the service.
		/// </summary>
		private void Notify(uint flag, IBackgroundCopyError error = null)
		{
			IBackgroundCopyCallback callback = mCallback;
			if (callback == null || (mNotifyFlags & flag) == 0)
			{
				return;
			}
			try
			{
				if (flag == BG_NOTIFY_JOB_TRANSFERRED)
					callback.JobTransferred(this);
				else if (flag == BG_NOTIFY_JOB_ERROR)
					callback.JobError(this, error);
				else
					callback.JobModification(this, 0);
			}
			catch (Exception)
			{
			}
		}
	}
}
