/*
 * Polls on a separate thread every half second to see whether a debugger has attached to or
 * detached from the process, and raises the matching static event on each change, on that thread
 * and with a null sender. The static constructor records the starting state and starts the thread,
 * so the first use of the class starts polling. Polling lasts until the application exits or Die
 * aborts the thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace TELVILIO
{
	public class DebuggerWatcher
	{
		static DebuggerWatcher()
		{
			Application.ApplicationExit += new EventHandler( WatchMain );
			beingWatched = Debugger.IsAttached;
			enabled = true;
			t = new Thread( new ThreadStart( Watcher ) );
			t.Start();
		}

		public static bool Enabled
		{
			get { return enabled; }
			set
			{ 
				// Setting the current value again, or setting it after the thread is gone, does
				// nothing, so Suspend and Resume calls stay paired.
				if( (enabled != value) && (t != null) )
				{
					enabled = value;
					if( enabled )	t.Resume();
					else			t.Suspend();
				}
			}
		}

		public static bool BeingWatched
		{
			get { return Debugger.IsAttached; }
		}

		public static event EventHandler DebuggerAttached;
		public static event EventHandler DebuggerRemoved;

		public static void Die()
		{
			WatchMain( null, EventArgs.Empty );
		}

		protected static void Watcher()
		{
			while( true )
			{
				// Handle the state transitions
				if( beingWatched )
				{
					if( !Debugger.IsAttached )
					{
						beingWatched = false;
						if( DebuggerRemoved != null )
						{
							DebuggerRemoved( null, EventArgs.Empty );	
						}
					}
				}
				else
				{
					if( Debugger.IsAttached )
					{
						beingWatched = true;
						if( DebuggerAttached != null )
						{
							DebuggerAttached( null, EventArgs.Empty );
						}
					}
				}

				Thread.Sleep( 500 ); // wait as per the period
			}
		}

		protected static void WatchMain( object sender, EventArgs e )
		{
			if( t != null ) 
			{
				// Abort on a suspended thread throws, so a disabled watcher is resumed first.
				if( !enabled )	t.Resume();
				t.Abort();
				t = null;
			}
		}

		protected static Thread t = null;
		protected static bool enabled;
		protected static bool beingWatched;
	}
}
