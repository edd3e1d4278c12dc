/*
 * Edits the elements of an IListManager, where rows are positions and the row being edited is
 * tracked in editId. Each change of Position first ends the edit on the previous row, then begins
 * editing the new one. Ending an edit pushes field values to every IEditFieldDefinition when any
 * field reports Modified, and cancels them otherwise. Add, insert and remove forward to the list
 * manager and then raise ItemsChanged. During that event the position field temporarily holds the
 * post-change row, and only afterwards is the Position setter used to raise PositionChanged.
 * DeletedIndices holds the rows of a removal in progress, so that the setter still reloads fields
 * when the row number stays the same.
 */
using System;
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
  public abstract class ListManagerEditorModelBase : ElementEditorModelBase, IElementEditorModel, IDomainElementEditorModel, IDomainElementEditorModelInternal, IDisconnectedElementEditorModelInternal
  {
    private IListManager listManager;

    /// <summary>The id that we're currently editing, or -1 if we're not editing anything. </summary>
    protected int editId;
    /// <summary>
    /// Backing store for DeletedIndices; empty except while RemoveIndices runs.
    /// </summary>
    private int[] m_aindicesSorted = new int[0];
    protected int position;
    private bool m_boolIsDirty = false;

    #region Construction
    public ListManagerEditorModelBase(IListManager listManager, string stringName, NumericPresentationManager anpm) : base(stringName, anpm)
    {
      this.listManager = listManager;

      position = NO_POSITION;
    }
    #endregion

    #region Properties
    public abstract int ElementTypeID
    {
      get;
    }

    public int ElementId
    {
      get
      {
        // With the default ElementIdAt, this equals Position, so it is -1 when no row is current.
        return ElementIdAt(Position);
      }
    }

    public override int Position
    {
      get
      {
        return position;
      }
      set
      {
        // Skips work only when the row is unchanged, its edit is already open, and the row is not
        // among those being deleted. Example: deleting row 2 of 5 while on row 2 gives min(2, 3) =
        // 2. Because 2 is in DeletedIndices, the setter still ends and restarts the edit, so the
        // fields reload the row that moved up.
        if (position == value &&
          EditId == ElementId &&
            !ContainsPosition(value))
        {
          return;
        }

        // Ending first makes pending field edits apply to the old row before position moves.
        EndEdit();
        position = value;
        BeginEdit();
        OnPositionChanged(position);
      }
    }
    #endregion

    #region Public/Internal Methods
    /// <summary>
    /// Appends a row without moving Position and without raising PositionChanged.
    /// </summary>
    public virtual int CollectionAddNew()
    {
      return AddNewInternal(false);
    }

    /// <summary>
    /// With no current row there is nowhere to insert before, so the new row is appended instead.
    /// </summary>
    public int CollectionInsertNew()
    {
      if (Position == NO_POSITION)
      {
        return CollectionAddNew();
      }
      else
      {
        return InsertNewInternal(false);
      }
    }

    public virtual int InsertNew()
    {
      if (Position == NO_POSITION)
      {
        return AddNew();
      }
      else
      {
        return InsertNewInternal(true);
      }
    }

    public virtual void RemoveIndices()
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "RemoveIndices", "No/Op");
    }

    public virtual void RemoveIndices(IList aindices)
    {
      if (Count == 0) return;

      // Stays set while ItemsChanged and the Position setter run below, so ContainsPosition can
      // see it, and is cleared at the end.
      DeletedIndices = new int[aindices.Count];
      aindices.CopyTo(DeletedIndices, 0);

      int[] aidsSorted = new int[aindices.Count];

      for (int i = 0; i < DeletedIndices.Length; i++)
      {
        aidsSorted[i] = ElementIdAt(DeletedIndices[i]);
      }

      // Sorts the indices by element id so the loop deletes the highest id first; with the default
      // identity ElementIdAt this is plain index order.
      Array.Sort(aidsSorted, DeletedIndices);

      for (int i = DeletedIndices.Length - 1; i >= 0; i--)
      {
        int ai = DeletedIndices[i];
        ListManager.Delete(ElementIdAt(ai));
        // Keeps editId pointing at the shifted row. Example: editing row 3 and deleting rows 1 and
        // 3 lowers editId from 3 to 2 to 1.
        if (ai <= Position && editId != -1) editId--;
      }

      // Subclass hook that runs after the list manager deletes but before any event is raised.
      ItemsRemoved(aindices);

      // Same pattern as the add path: handlers of ItemsRemoved see the clamped row, then the
      // setter raises PositionChanged.
      int tempPosition = position;
      int newPosition = Math.Min(Position, Count - 1);
      position = newPosition;

      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, DeletedIndices));

      position = tempPosition;
      Position = newPosition;

      DeletedIndices = new int[0];
    }

    /// <summary>
    /// Updates the position. Calling this can fix certain issues.
    /// E.g. after removing indices, but before clearing the field values, if the position did not change,
    /// then there would not be a forced reset. Text fields that are supposed to be reset to
    /// empty would still contain a value that was assigned prior to the removal.
    /// </summary>
    public void UpdatePosition()
    {
      // Setting the field to -1 first makes the value differ from positionCopy, so the setter
      // passes its early return and ends and restarts the edit.
      int positionCopy = Position;
      position = -1;
      Position = positionCopy;
    }

    /// <summary>
    /// Identity mapping by default; subclasses override it when element ids differ from row
    /// positions.
    /// </summary>
    public virtual int ElementIdAt(int position)
    {
      return position;
    }

    public void BeginEdit()
    {
      // Does nothing if the current element is already being edited, so repeated calls do not
      // reset field edit state.
      if (EditId == ElementId) return;

      editId = ElementId;
      TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "BeginEdit", EditId.ToString());

      foreach (IFieldDefinition fd in FieldDefinitions)
      {
        if (fd is IEditFieldDefinition)
        {
          ((IEditFieldDefinition) fd).BeginEdit();
        }
      }
    }

    public void EndEdit()
    {
      if (EditId == -1) return;
      TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "EndEdit", EditId.ToString());

      // When any field is Modified, the edits are pushed and ItemsModified is raised for editId;
      // otherwise every field's edit is cancelled. Either way editId returns to -1.
      if (IsEditStatusModified() == true)
      {
        foreach (IFieldDefinition fd in FieldDefinitions)
        {
          if (fd is IEditFieldDefinition)
          {
            ((IEditFieldDefinition) fd).EndEdit();
          }
        }

        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new int[] {editId}));
      }
      else
      {
        foreach (IFieldDefinition fd in FieldDefinitions)
        {
          if (fd is IEditFieldDefinition)
          {
            ((IEditFieldDefinition) fd).CancelEdit();
          }
        }
      }
      editId = -1;
    }

    public void CancelEdit()
    {
      if (EditId == -1) return;
      TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "CancelEdit", EditId.ToString());

      foreach (IFieldDefinition fd in FieldDefinitions)
      {
        if (fd is IEditFieldDefinition)
        {
          ((IEditFieldDefinition) fd).CancelEdit();
        }
      }
      editId = -1;
    }

    protected override bool IsEditStatusModified()
    {
      // With no open edit nothing counts as modified; otherwise one Modified field is enough.
      if (EditId == -1) return false;

      foreach (IFieldDefinition fd in FieldDefinitions)
      {
        if (fd is IEditFieldDefinition)
        {
          if (((IEditFieldDefinition)fd).EditStatus == EditStatus.Modified)
          {
            return true;
          }
        }
      }
      return false;
    }

    protected virtual void ItemAdded(int newIndex)
    {}

    protected virtual void ItemsRemoved(IList indices)
    {}

    protected virtual void ItemInserted(int newIndex, int position)
    {}
    #endregion

    #region Private Methods
    private bool ContainsPosition(int aposition)
    {
      for (int i = 0; i < DeletedIndices.Length; i++)
      {
        if (DeletedIndices[i] == aposition)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Ends the current edit and reopens it on the same row. The cast throws InvalidCastException
    /// when the list manager is not an IOrderedListManager.
    /// </summary>
    protected virtual int InsertNewInternal(bool firePositionEvent)
    {
      EndEdit();
      BeginEdit();

      int id = ((Syrofen.Support.Support.IOrderedListManager) ListManager).Insert(Position);
      ItemInserted(Position, Position);

      // Assume that the list of id's is contiguous, and after the insert leads to the start of the move / insert
      IList changedIndices = new ArrayList();

      // Reports every row from the returned id to the end as modified. Example: inserting at 2 and
      // ending with 6 rows reports 2, 3, 4 and 5 as modified, then 5 as added.
      for (int i = id; i < Count; i++)
      {
        changedIndices.Add(i);
      }

      IList addedIndices = new ArrayList();
      addedIndices.Add(Count - 1);
      int tempPosition = position;

      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, changedIndices)); //move/insert
      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, addedIndices)); //real add

      // Setting the field to -1 forces the setter to reload the current row, as UpdatePosition
      // does.
      if (firePositionEvent)
      {
        position = -1;
        Position = tempPosition;
      }
      return Position;
    }

    /// <summary>
    /// While ItemsAdded handlers run, position reads as the new last row, then the old value is
    /// restored. The model moves to the new row only when afirePositionEvent is true, but the new
    /// row's index is returned either way.
    /// </summary>
    private int AddNewInternal(bool afirePositionEvent)
    {
      // Add a blank item on the back.
      int id = ListManager.Add();
      ItemAdded(id);
      IList changedIndices = new ArrayList();
      changedIndices.Add(id);

      int tempPosition = position;
      int newPosition = Count - 1;
      position = newPosition;

      OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, changedIndices));

      position = tempPosition;

      if (afirePositionEvent)
      {
        position = tempPosition;
        Position = newPosition;
      }
      return newPosition;
    }
    #endregion

    #region Public List And Electric Property Implementations
    public int EditId
    {
      get
      {
        return editId;
      }
    }
    #endregion

    #region ANetworkEventChannel.IElementEditorModel
    void IDomainElementEditorModelInternal.NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
    {
      NotifyValueSet(fieldDefinitionBase);
    }

    /// <summary>
    /// Only Commit clears this flag.
    /// </summary>
    public virtual void MakeDirty()
    {
      m_boolIsDirty = true;
    }

    /// <summary>
    /// Value changes reported through the disconnected interface are ignored here.
    /// </summary>
    void IDisconnectedElementEditorModelInternal.NotifyValueSet(FieldDefinitionBase fieldDefinition)
    {
    }
    #endregion

    #region ICommitModel Members

    /// <summary>
    /// Ending then beginning the edit pushes modified fields and reopens the edit on the same row.
    /// The dirty flag is cleared and 1 is always returned.
    /// </summary>
    public virtual int Commit()
    {
      EndEdit();
      BeginEdit();
      m_boolIsDirty = false;
      return 1;
    }

    public bool IsDirty
    {
      get
      {
        return m_boolIsDirty;
      }
    }
    #endregion

    #region IEditorModel
    public virtual int AddNew()
    {
      return AddNewInternal(true);
    }

    public virtual bool AllowEdit
    {
      get
      {
        return true;
      }
    }

    public virtual bool AllowNew
    {
      get
      {
        return true;
      }
    }

    public virtual bool AllowRemove
    {
      get
      {
        return true;
      }
    }

    public virtual int Count
    {
      get
      {
        return ListManager.Count;
      }
    }
    #endregion

    /// <summary>
    /// An empty key is returned for this model's label.
    /// </summary>
    protected override string LabelKey
    {
      get
      {
        return string.Empty;
      }
    }

    #region Private Properties
    protected IListManager ListManager
    {
      get { return listManager; }
      set { listManager = value; }
    }
    private int[] DeletedIndices
    {
      get { return m_aindicesSorted; }
      set { m_aindicesSorted = value; }
    }
    #endregion
  }
}
