/*
 * Adds undo recording to an element editor model. BeginEdit snapshots the current element's listed
 * properties, each value set marks the edit as modified, and EndEdit or CancelEdit then record a
 * before/after modify action with the undo manager and reset the session. Subclasses supply the
 * element lookup, the property names, and the change notification. The dirty flag is separate and
 * changes only through MakeDirty and MakeClean.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;


namespace Syrofen.Framework.Controls
{
	public abstract class UndoableElementEditorModelBase : ElementEditorModelBase
	{
		bool m_boolEditStatusModified;
		bool m_boolDirty;
		PropertyMap m_propertymapBefore;
		IUndoableActionManager m_iundoableactionmanager;


		public UndoableElementEditorModelBase( string astringName, NumericPresentationManager anpm )
			: base( astringName, anpm )
		{
			m_boolEditStatusModified = false;
		}

		/// <summary>
		/// Not tied to the edit session; only MakeDirty and MakeClean change it.
		/// </summary>
		public bool IsDirty
		{
			get { return m_boolDirty; }
		}

		public IUndoableActionManager UndoManager
		{
			get { return m_iundoableactionmanager; }
			set { m_iundoableactionmanager = value; }
		}


		public void MakeClean()
		{
			m_boolDirty = false;
		}

		public void MakeDirty()
		{
			m_boolDirty = true;
		}

		public virtual void BeginEdit()
		{
			// Takes the snapshot once per session, and only when an undo manager and a current row
			// exist.
			if( UndoManager!=null && Position!=NO_POSITION && m_propertymapBefore==null )
			{
				m_propertymapBefore = new PropertyMap( ElementProperties );
				m_propertymapBefore.GetFrom( ElementAt( Position ) );
			}
		}

		public virtual void CancelEdit()
		{
			// CancelEdit does not restore the old values; if values were set, it still records
			// them as an undoable change.
			if( IsEditStatusModified() )
				RecordUndoableModifyAction();
			m_boolEditStatusModified = false;
			m_propertymapBefore = null;
		}

		public virtual void EndEdit()
		{
			if( IsEditStatusModified() )
			{
				RecordUndoableModifyAction();
				// Only EndEdit tells the subclass that the row changed.
				NotifyModifiedItemsChanged( Position );
			}
			m_boolEditStatusModified = false;
			m_propertymapBefore = null;
		}

		protected PropertyMap BeforePropertyMap
		{
			get { return m_propertymapBefore; }
		}

        protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
		{
			m_boolEditStatusModified = true;
			base.HandleValueSet( afielddefinitionbase );
		}

		protected override bool IsEditStatusModified()
		{
			return m_boolEditStatusModified;
		}

		protected abstract object ElementAt( int aiIndex );

		protected virtual UndoableDisconnectedElementModifyAction NewModifyAction( PropertyMap apmAfter )
		{
			return new UndoableDisconnectedElementModifyAction( ElementAt( Position ), m_propertymapBefore, apmAfter );
		}

		protected virtual void RecordUndoableModifyAction()
		{
			// With no snapshot from BeginEdit, no action is recorded.
			if( UndoManager!=null && Position!=NO_POSITION && m_propertymapBefore!=null )
			{
				//save the 'after' values
				PropertyMap pm = new PropertyMap( ElementProperties );
				pm.GetFrom( ElementAt( Position ) );

				UndoableDisconnectedElementModifyAction a = NewModifyAction( pm );
				UndoManager.AddAction( a );
			}
		}

		protected abstract string[] ElementProperties
		{
			get;
		}

		protected abstract void NotifyModifiedItemsChanged( int aiPosition );
	}
}
