namespace TELVILIO.Taceo.Components.Viewer.Components
{
	/// <summary>
	/// Carries the document the user picked in the documents pane; fixed at construction.
	/// </summary>
	public class DocumentSelectionChangedEventArgs : System.EventArgs
	{
		private RMCElement m_objDocument;

		public DocumentSelectionChangedEventArgs(RMCElement document)
		{
			m_objDocument = document;
		}

		public RMCElement Document
		{
			get
			{
				return m_objDocument;
			}
		}
	}
}
