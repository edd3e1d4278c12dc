using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.SCADA.Forms.Support
{
	public class ScadaUndoChangedEventArgs : UndoChangedEventArgs
	{
		public ScadaUndoChangedEventArgs(UndoRedoType undoRedoType, IUndoableAction undoAction, IUndoableAction redoAction)
			: base(undoAction, redoAction)
		{
			UndoRedoType = undoRedoType;
		}


		public UndoRedoType UndoRedoType
		{
			get;
			private set;
		}
	}


	/// <summary>
	/// Undo manager that raises ScadaUndoChangedEventArgs, so listeners can tell whether a change
	/// came from doing or undoing an action.
	/// </summary>
	public class ScadaUndoManager : UndoManager
	{
		/// <summary>
		/// int.MaxValue as the level limit means the history is effectively unbounded, so the
		/// trimming branch in AddAction is not expected to run.
		/// </summary>
		public ScadaUndoManager()
			: base(int.MaxValue)
		{
		}


		public override void AddAction(IUndoableAction aaction)
		{
			// remove any actions past the current point that would be lost by adding a new action
			TrimToLast();

			Actions.Add(aaction);

			// When the list exceeds MaxLevels, the oldest action is dropped and LastLevel stays
			// put, because the current position has moved down one slot.
			if (Actions.Count > MaxLevels)
			{
				Actions.RemoveAt(0);
			}
			else
			{
				LastLevel++;
			}

			OnUndoChanged(new ScadaUndoChangedEventArgs(UndoRedoType.Doing, ActionForUndo, ActionForRedo));
		}


		public override bool Undo()
		{
			// LastLevel only moves and the event only fires if the action reports that it undid
			// successfully; a failed undo leaves the stack untouched.
			if (ActionForUndo.UndoAction())
			{
				LastLevel--;
				OnUndoChanged(new ScadaUndoChangedEventArgs(UndoRedoType.Undoing, ActionForUndo, ActionForRedo));
				return true;
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// Undoes a specified number of undo steps. e.g. if you had three steps on the undo stack and
		/// you sent in 2 as the parameter this method would undo 2 steps.
		/// </summary>
		/// <param name="num">The number of undo steps to execute.</param>
		/// <returns>True if it succeeded.</returns>
		public override bool Undo(int num)
		{
			// Clamps the request to the number of stored actions, so asking for 5 with 3 stored
			// undoes 3.
			if (num > ActionCount)
			{
				num = ActionCount;
			}

			return base.Undo(num);
		}


		public int ActionCount
		{
			get { return Actions.Count; }
		}
	}
}
