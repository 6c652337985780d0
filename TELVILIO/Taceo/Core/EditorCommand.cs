namespace TELVILIO.Taceo.Core
{
	using System;

	/// <summary>
	/// The editing session of one rights group of the command's container: its members, its
	/// rights over every element that has rights (through a RightsEditor whose compositors hold
	/// those elements) and its timeline. The settings panes share one session; another group
	/// gets a new session.
	/// </summary>
	public class EditorCommand
	{
		private CryptoCommand m_objCommand;
		private RightsEditor m_objEditor;
		private EventHandler m_evContainerUpdated;

		public event EventHandler NodesUpdated;
		public event EventHandler SelectedTimelineChanged;
		public event EventHandler TimelineUpdated;
		public event EventHandler ReadOnlyChanged;

		/// <summary>
		/// The command's own event: a different group selected.
		/// </summary>
		public event EventHandler SelectedRightsGroupChanged
		{
			add { m_objCommand.SelectedRightsGroupChanged += value; }
			remove { m_objCommand.SelectedRightsGroupChanged -= value; }
		}

		/// <summary>
		/// The command's ContainerUpdated, after the session has taken in the elements of a
		/// container opened anew. The session listens to the command only while it has listeners.
		/// </summary>
		public event EventHandler ContainerUpdated
		{
			add
			{
				if (m_evContainerUpdated == null)
					m_objCommand.ContainerUpdated += new EventHandler(Command_OnContainerUpdated);
				m_evContainerUpdated += value;
			}
			remove
			{
				m_evContainerUpdated -= value;
				if (m_evContainerUpdated == null)
					m_objCommand.ContainerUpdated -= new EventHandler(Command_OnContainerUpdated);
			}
		}

		public EditorCommand(CryptoCommand command, RMCRightsGroupNode rightsGroup)
		{
			m_objCommand = command;
			m_objEditor = new RightsEditor(command.Container);
			m_objEditor.SelectRightsGroup(rightsGroup);
			SelectElements();
		}

		#region Properties

		public CryptoCommand Command
		{
			get { return m_objCommand; }
		}

		public RightsEditor Editor
		{
			get { return m_objEditor; }
		}

		public RMCRightsGroupNode RightsGroup
		{
			get { return m_objEditor.mRightsGroup; }
		}

		public string Name
		{
			get { return RightsGroup.pName; }
		}

		public DateTime TimeCreated
		{
			get { return RightsGroup.pContainer.pTimeCreated; }
		}

		public TimeSpan SelectedTimeSpan
		{
			get { return m_objEditor.mTime; }
		}

		/// <summary>
		/// Only the owner of a group, an author in a group above it, may change it.
		/// </summary>
		public bool ReadOnly
		{
			get { return !RightsGroup.pContainer.pAuthor.IsGroupOwner(RightsGroup); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Puts every element of the container that has rights in the compositors.
		/// </summary>
		private void SelectElements()
		{
			m_objEditor.Clear();
			foreach (RMCElement element in m_objEditor.pContainer)
			{
				if (element.pHasRights)
					m_objEditor.SelectElement(element);
			}
		}

		public void SelectTime(TimeSpan time)
		{
			m_objEditor.SelectTimeSpan(time);
			if (SelectedTimelineChanged != null)
				SelectedTimelineChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Starts a new period at time.
		/// </summary>
		public void AddTime(TimeSpan time)
		{
			RightsGroup.AffirmTimeMarker(time);
			m_objCommand.DirtyContainer();
			OnTimelineUpdated();
		}

		/// <summary>
		/// Joins the period at time to the one before it. The first period stays.
		/// </summary>
		public void RemoveTime(TimeSpan time)
		{
			RightsTimeline.TimeMarker marker = RightsGroup.FindTimeMarker(time);
			if (marker == null || marker.pPrevMarker == null)
				return;
			RightsGroup.RemoveTimeMarker(marker);
			m_objCommand.DirtyContainer();
			OnTimelineUpdated();
		}

		public void SetTimeName(TimeSpan time, string name)
		{
			RightsTimeline.TimeMarker marker = RightsGroup.FindSpecificTimeMarker(time);
			if (marker == null)
				return;
			marker.pName = name;
			OnTimelineUpdated();
		}

		/// <summary>
		/// The timeline's markers changed: the compositors read their periods again.
		/// </summary>
		public void OnTimelineUpdated()
		{
			m_objEditor.Refresh();
			if (TimelineUpdated != null)
				TimelineUpdated(this, EventArgs.Empty);
			m_objCommand.OnTimeMarkerChanged();
		}

		private void Command_OnContainerUpdated(object sender, EventArgs e)
		{
			ContainerChangeArgs change = e as ContainerChangeArgs;
			if (change != null && change.Change == ContainerChanges.OTHER && m_objCommand.Container == m_objEditor.pContainer)
			{
				SelectElements();
				if (NodesUpdated != null)
					NodesUpdated(this, EventArgs.Empty);
			}
			if (m_evContainerUpdated != null)
				m_evContainerUpdated(this, e);
		}

		#endregion
	}
}
