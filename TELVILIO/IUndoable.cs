namespace TELVILIO
{
	/// <summary>
	/// interface to be implemented by undoable classes
	/// </summary>
	public interface IUndoable
	{
		/// <summary>
		/// Applies the reverse of the named action, using the same arguments that Redo receives.
		/// </summary>
		void Undo( string action, object[] args );
		void Redo( string action, object[] args );
	}
}
