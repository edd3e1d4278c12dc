/*
 * Carries the newly selected tree node model and, optionally, the one selected before it.
 */
using System;

namespace Syrofen.Framework.Adapting
{
	public class TreeNodeSelectionChangedEventArgs : EventArgs
	{
		private ITreeNodeModel m_selection;
		private ITreeNodeModel m_previousSelection;
		
		public TreeNodeSelectionChangedEventArgs( ITreeNodeModel anodeModel )
		{
			m_selection = anodeModel;
			m_previousSelection = null;
		}

		/// <summary>
		/// Runs the one-argument constructor first and then sets the previous selection. With the
		/// one-argument form alone, PreviousSelection stays null.
		/// </summary>
		public TreeNodeSelectionChangedEventArgs( ITreeNodeModel anodeModel, ITreeNodeModel apreviousNodeModel ) : this(anodeModel)
		{
			m_previousSelection = apreviousNodeModel;
		}

		public ITreeNodeModel Selection { get { return m_selection; }}
		public ITreeNodeModel PreviousSelection { get { return m_previousSelection; }}
	}
}
