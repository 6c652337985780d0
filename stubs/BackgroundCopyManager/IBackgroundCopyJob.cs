// Replacement for the BITS interop interface IBackgroundCopyJob (the members the library calls).
namespace BackgroundCopyManager
{
	/// <summary>
	/// The BITS interface also has AddFileSet, EnumFiles, GetError and more; this stub leaves them
	/// out.
	/// </summary>
	public interface IBackgroundCopyJob
	{
		void AddFile(string RemoteUrl, string LocalName);
		void Suspend();
		void Resume();
		void Cancel();
		void Complete();
		void GetId(out GUID pVal);
		void GetProgress(out _BG_JOB_PROGRESS pVal);
		void GetState(out BG_JOB_STATE pVal);
		void SetDisplayName(string Val);
		void GetDisplayName(out string pVal);
		void SetDescription(string Val);
		void GetDescription(out string pVal);
		void SetNotifyFlags(uint Val);
		void SetNotifyInterface(object Val);
		void SetMinimumRetryDelay(uint Seconds);
		void GetMinimumRetryDelay(out uint Seconds);
		void SetNoProgressTimeout(uint Seconds);
		void GetNoProgressTimeout(out uint Seconds);
	}
}
