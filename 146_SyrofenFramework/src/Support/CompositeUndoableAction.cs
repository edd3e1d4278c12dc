/*
 * Groups several undoable actions into one unit that is undone and redone as a whole. It also
 * serves as an undo manager: each child action is performed with this composite as its manager, so
 * the child adds itself here through AddAction, and the composite is then registered with the real
 * manager. Undo walks the children in reverse order and redo walks them in insertion order. After
 * either pass, the optional batch event channel flushes its notifications and the optional post
 * action runs.
 */
namespace Syrofen.Framework.Support {
	using System.Collections;

	using Syrofen.Support.Support;

	public class CompositeUndoableAction : IUndoableActionManager, IUndoableAction {
		string m_label;
		ArrayList m_undoableActions = new ArrayList();
		CompositeDomainElementEventChannel m_batchEventChannel;

		Syrofen.Framework.Support.Actions.IAction<bool> m_postUndoRedoAction;

		#region IUndoableActionManager Members

		internal CompositeUndoableAction( string label )
		{
			Initialize( label, null );
		}

		internal CompositeUndoableAction( string label, CompositeDomainElementEventChannel batchEventChannel )
		{
			Initialize( label, batchEventChannel );
		}

		protected CompositeUndoableAction() {}

		public Syrofen.Framework.Support.Actions.IAction<bool> PostUndoRedoAction
		{
			get { return m_postUndoRedoAction; }
			set { m_postUndoRedoAction = value; }
		}

		public bool IsEmpty {
			get { return m_undoableActions.Count == 0; }
		}

		public void AddAction( IUndoableAction aaction ) {
			m_undoableActions.Add( aaction );
		}

		public void ActionCompleted( IUndoableAction aaction ) {}

		public bool Undo() {
			return UndoAction();
		}

		public CompositeUndoableAction NewCompositeUndoableAction( string description ) {
			return new CompositeUndoableAction( description );
		}

		public CompositeUndoableAction NewCompositeUndoableAction( string description, CompositeDomainElementEventChannel batchEventChannel ) {
			return new CompositeUndoableAction( description, batchEventChannel );
		}

		#endregion

		#region IUndoableAction Members

		/// <summary>
		/// Always throws, because a composite is never performed as one step. Its children are
		/// performed one by one, each adding itself here, and only then is the composite added to
		/// the manager.
		/// </summary>
		public virtual bool DoAction( IUndoableActionManager aundoableActionManager ) {
			throw new System.InvalidOperationException( "Use UndoManager.AddAction {after performing DoAction(acompositeAction) on each individual action}." );
		}

		public virtual bool UndoAction() {
			bool result = true;

			// The loop runs in reverse so the last change is undone first. Because of the
			// short-circuiting &&, once a child returns false the children before it are skipped,
			// but the notifications below still run.
			for (int intIndex = m_undoableActions.Count-1; intIndex >= 0; intIndex--) {
				IUndoableAction undoableAction = (IUndoableAction)m_undoableActions[intIndex];
				result = result && undoableAction.UndoAction();
			}

			// Notifications are sent once, after every child has been processed, not once per
			// child.
			if (m_batchEventChannel != null) {
				m_batchEventChannel.SendBatchNotifications();
			}

			if (PostUndoRedoAction != null) {
				PostUndoRedoAction.Execute();
			}

			return result;
		}

		public virtual bool RedoAction() {
			bool result = true;

			for (int intIndex = 0; intIndex < m_undoableActions.Count; intIndex++) {
				IUndoableAction undoableAction = (IUndoableAction)m_undoableActions[intIndex];
				result = result && undoableAction.RedoAction();
			}

			if (m_batchEventChannel != null) {
				m_batchEventChannel.SendBatchNotifications();
			}

			if (PostUndoRedoAction != null) {
				PostUndoRedoAction.Execute();
			}

			return result;
		}

		#endregion

		#region ILabeled Members

		public string Label {
			get {
				// With no explicit label, the first child's label is used, or an empty string when
				// there are no children.
				if (m_label != null)
					return m_label;
				else if (m_undoableActions.Count > 0)
					return ((IUndoableAction)m_undoableActions[0]).Label;
				else
					return string.Empty;
			}
		}

		protected void Initialize(string label, CompositeDomainElementEventChannel batchEventChannel) {
			m_label = label;
            m_batchEventChannel = batchEventChannel;
		}

		#endregion
	}
}
