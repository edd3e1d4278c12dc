/*
 * Provides the template for undoable actions. DoAction, RedoAction and UndoAction each record the
 * current operation, reset m_succeeded to true and call the matching Start, Basic and Complete
 * hooks in that order, then call DoSucceeded if no hook cleared m_succeeded. Only DoAction
 * registers the action: it adds the action to the manager before DoSucceeded and reports
 * ActionCompleted afterwards, so a failed action never reaches the undo history.
 */
namespace Syrofen.Framework.Support {
	using Syrofen.Support.Support;

	public abstract class UndoableActionBase : IUndoableAction {

		/// <summary>
		/// Members start at 1, so the field's default value of 0 matches none of them until an
		/// operation has run.
		/// </summary>
		protected enum UndoableActionState { DoingAction=1, UndoingAction, RedoingAction };
		protected UndoableActionState m_undoActionState;

		public abstract string Label { get; }

		protected bool m_succeeded;

		#region Construction and destruction

		public UndoableActionBase() {}

		#endregion  // end Construction and destruction

		#region Methods

		public bool DoAction( IUndoableActionManager aundoableActionManager ) {
			m_undoActionState = UndoableActionState.DoingAction;
			m_succeeded = true;
			DoActionStart();
			DoActionBasic();
			DoActionComplete();

			if (m_succeeded) {
				aundoableActionManager.AddAction( this );
				DoSucceeded();
				aundoableActionManager.ActionCompleted( this );
			}
			return m_succeeded;
		}

		public bool RedoAction() {
			m_undoActionState = UndoableActionState.RedoingAction;

			m_succeeded = true;
			RedoActionStart();
			RedoActionBasic();
			RedoActionComplete();
			if (m_succeeded)
				DoSucceeded();
			return m_succeeded;
		}

		public bool UndoAction() {
			m_undoActionState = UndoableActionState.UndoingAction;

			m_succeeded = true;
			UndoActionStart();
			UndoActionBasic();
			UndoActionComplete();
			if (m_succeeded)
				DoSucceeded();
			return m_succeeded;
		}

		protected abstract void DoActionBasic();

		protected virtual void DoActionComplete() {}

		protected virtual void DoActionStart() {}

		protected virtual void DoSucceeded() {}

		protected virtual void RedoActionComplete() {}

		protected abstract void RedoActionBasic();

		protected virtual void RedoActionStart() {}

		protected virtual void UndoActionComplete() {}

		protected abstract void UndoActionBasic();

		protected virtual void UndoActionStart() {}

		#endregion  // end Methods
	}
}
