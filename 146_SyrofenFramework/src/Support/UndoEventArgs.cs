/*
 * Tells listeners whether the undo run starting or ending is an undo or a redo.
 */
using System;

namespace Syrofen.Framework.Support
{
	public class UndoEventArgs : EventArgs
	{
		private UndoMode m_undoMode;

		public UndoEventArgs(UndoMode undoMode)
		{
			m_undoMode = undoMode;
		}

		public UndoMode Mode
		{
			get
			{
				return m_undoMode;
			}
		}
	}
}
