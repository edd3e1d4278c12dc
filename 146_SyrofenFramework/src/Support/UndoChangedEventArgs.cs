/*
 * Snapshot of the undo and redo actions available after a history change, from which listeners
 * read whether each direction is possible and its label.
 */
using System;

namespace Syrofen.Framework.Support
{
	public class UndoChangedEventArgs : EventArgs
	{
		private IUndoableAction m_redoAction;
		private IUndoableAction m_undoAction;

		public UndoChangedEventArgs(IUndoableAction undoAction, IUndoableAction redoAction)
		{
			m_undoAction = undoAction;
			m_redoAction = redoAction;
		}

		public bool CanRedo
		{
			get
			{
				return (m_redoAction != null);
			}
		}

		public bool CanUndo
		{
			get
			{
				return (m_undoAction != null);
			}
		}

		public string LabelForRedo
		{
			get
			{
				// Returns null, not an empty string, when there is no redo action.
				if (!CanRedo) 
				{
					return null;
				} 
				
				return m_redoAction.Label;
			}
		}

		public string LabelForUndo
		{
			get
			{
				if (!CanUndo) 
				{
					return null;
				} 
				
				return m_undoAction.Label;
			}
		}
	}
}
