/*
 * Tracks the progress of one task at a time in a shared singleton and raises events as it moves.
 * BeginWork resets the counters and raises OnBegin; DoSomeWork either buffers relative amounts or
 * sets absolute ones, then Update clamps the total and raises OnUpdate; FinishWork forces
 * completion, raises OnFinish and ends the task. Calls to DoSomeWork or FinishWork outside a task
 * are ignored.
 */
using System;

namespace TELVILIO
{
  /// <summary>
  /// Singleton mechanism to track and report the progress of an ongoing task.
  /// 
  /// Usage: Call BeginWork with the total amount of work that needs to be completed.
  /// Call DoSomeWork as you accomplish certain tasks, and FinishWork when done.
  /// Listeners are notified through the OnBegin, OnUpdate and OnFinish events.
  /// </summary>
  public class ProgressMgr
  {
    #region Public Members
    /// <summary>
    /// Singleton instance
    /// </summary>
    private static ProgressMgr mSingle = new ProgressMgr();

    /// <summary>
    /// Minimum buffered amount, in either direction, before work is applied and OnUpdate fires.
    /// </summary>
    private long mResolution;
    /// <summary>
    /// Relative work reported but not yet added to mWorkCompleted.
    /// </summary>
    private long mWorkBuffer;
    private long mWorkCompleted;
    private long mTotalWork;
    private bool mTaskInProgress;
    #endregion

    #region Provess Meter Events
    /// <summary>
    /// Carries the total and the completed fraction from 0 to 1 to listeners.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
      public ProgressEventArgs()
      {
      }

      public ProgressEventArgs(long totalWork, float scalar)
      {
        pTotalWork = totalWork;
        pScalar = scalar;
      }

      public long pTotalWork;

      public float pScalar;
    }

    public delegate void ProgressEventHandler(object meter, ProgressEventArgs args);

    public event ProgressEventHandler OnBegin;

    public event ProgressEventHandler OnFinish;

    public event ProgressEventHandler OnUpdate;
    #endregion

    #region Singleton Methods
    public static ProgressMgr pSingle
    {
      get { return mSingle; }
    }

    public long pTotalWork
    {
      get { return mTotalWork; }
    }

    public long pWorkCompleted
    {
      get { return mWorkCompleted; }
    }

    public long pWorkRemaining
    {
      get { return mTotalWork - mWorkCompleted; }
    }

    public float pScalar
    {
      get
      {
        // A task with no total counts as complete, which also avoids dividing by zero.
        if (mTotalWork == 0)
        {
          return 1.0f;
        }

        return ((float)mWorkCompleted) / ((float)mTotalWork);
      }
    }

    public bool pTaskInProgress
    {
      get { return mTaskInProgress; }
    }

    public void BeginWork(long totalWork)
    {
      // With resolution 0 the buffer always meets the threshold, so every DoSomeWork call, even
      // with 0 work, applies and raises OnUpdate.
      BeginWork(totalWork, 0);
    }

    public void BeginWork(long totalWork, long resolution)
    {
      mTaskInProgress = true;
      mResolution = resolution;
      mWorkBuffer = 0;
      mWorkCompleted = 0;
      mTotalWork = totalWork;

      if (OnBegin != null)
      {
        OnBegin(mSingle, new ProgressEventArgs(mTotalWork, 0.0f));
      }
    }

    public void DoSomeWork(long work)
    {
      if (!mTaskInProgress)
      {
        return;
      }

      mWorkBuffer += work;

      // Example: resolution 100 and total 1000; three calls of 30 only buffer 90, and a fourth
      // makes 120, so completed becomes 120 and OnUpdate reports 0.12.
      Update(false);
    }

    public void DoSomeWork(long part, long total)
    {
      if (!mTaskInProgress)
      {
        return;
      }

      // Sets absolute values and forces an event; buffered relative work is still added once it
      // reaches the resolution.
      mTotalWork = total;
      mWorkCompleted = part;

      Update(true);
    }

    public void FinishWork()
    {
      if (!mTaskInProgress)
      {
        return;
      }


      mWorkCompleted = mTotalWork;
      mWorkBuffer = 0;

      Update(true);

      if (OnFinish != null)
      {
        OnFinish(mSingle, new ProgressEventArgs(mTotalWork, 1.0F));
      }

      // Cleared last so the final Update and OnFinish still run as part of the task.
      mTaskInProgress = false;
    }
    #endregion

    #region Private Methods
    private void Update(bool forceUpdate)
    {
      bool bDoEvent = forceUpdate;

      // Negative work flushes once it reaches the resolution, so progress can go back.
      if (mWorkBuffer >= mResolution || mWorkBuffer <= -mResolution)
      {
        mWorkCompleted += mWorkBuffer;
        mWorkBuffer = 0;
        bDoEvent = true;
      }

      // Keeps completed work within 0 to mTotalWork, so pScalar stays between 0 and 1 when the
      // total is positive.
      if (mWorkCompleted > mTotalWork)
      {
        mWorkCompleted = mTotalWork;
      }
      else if (mWorkCompleted < 0)
      {
        mWorkCompleted = 0;
      }

      if (mTotalWork == 0)
      {
        bDoEvent = true;
      }

      if (bDoEvent && (OnUpdate != null))
      {
        OnUpdate(this, new ProgressEventArgs(mSingle.mTotalWork, pScalar));
      }
    }

    #endregion
  }
}
