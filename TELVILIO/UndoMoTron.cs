/*
 * Keeps static undo and redo lists of ActionArgs records, shared by the whole program, and derives
 * menu labels from the last entry of each list. LabelsUpdated subscribers are notified through
 * OnLabelsUpdated, which passes a null sender and empty arguments.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace TELVILIO
{
	public class UndoMoTron
	{
		public const int MAXUNDO = 16;
		static EventHandler labelsUpdatedHandler = null;
		protected static ArrayList undo = new ArrayList();
		protected static ArrayList redo = new ArrayList();
		protected static bool busy = false;
		public static event EventHandler LabelsUpdated
		{
			add
			{
				labelsUpdatedHandler = (EventHandler)Delegate.Combine(labelsUpdatedHandler,value);
			}
			remove
			{
				labelsUpdatedHandler = (EventHandler)Delegate.Remove(labelsUpdatedHandler,value);			
			}
		}

		public static bool CanUndo {get{return (undo.Count>0);}}
		public static string UndoLabel
		{
			get
			{
				if(undo.Count==0){return "Can't Undo";}
				// The last element is the top of the stack; an Action of "Delete" gives "&Undo
				// Delete", where the ampersand marks the menu access key, and a null Action gives
				// plain "&Undo".
				ActionArgs top=(ActionArgs)undo[undo.Count-1];
				if(top.Action==null)
					return "&Undo";
				else
					return "&Undo "+top.Action;
            }
		}
		
		public static bool CanRedo {get{return (redo.Count>0);}}
		public static string RedoLabel
		{
			get
			{
				if(redo.Count==0){return "Can't Redo";}
				ActionArgs top=(ActionArgs)redo[redo.Count-1];
				if(top.Action==null)
					return "&Redo";
				else
					return "&Redo "+top.Action;
			}
		}

		/// <summary>
		/// One recorded step: the object that performed it, an optional label for the menu, and its
		/// arguments.
		/// </summary>
		public struct ActionArgs
		{
			public IUndoable Sender;
			public string Action;
			public object [] Args;
			public ActionArgs(IUndoable sender, string action, object[] args)
			{
				Sender=sender;
				Action=action;
				Args=args;
			}
		}

        public static void DoUndo()
		{}
		public static void DoRedo()
		{}
		public static void Clear()
		{}
		public static void AddAction(IUndoable sender, string action, params object[] args)
		{}
		protected static void OnLabelsUpdated()
		{
			if(labelsUpdatedHandler != null)
				labelsUpdatedHandler(null, EventArgs.Empty);
		}
	}
}
