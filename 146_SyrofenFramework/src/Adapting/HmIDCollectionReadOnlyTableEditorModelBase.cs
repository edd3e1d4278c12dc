/*
 * Presents an HmIDCollection as a read-only table, one row per collection entry, with the row
 * label taken from the entry itself. The constructor stores the collection and name, then calls
 * the two abstract initializers so a subclass can fill the field and column lists. Those calls run
 * before the subclass constructor body, so subclass fields set there are not yet available.
 * Adding, committing, editing and replacing the collection through its property throw
 * NotSupportedException. RemoveIndices does delete entries directly from the collection. The
 * current row lives in m_position, is announced through PositionChanged, and is clamped to the row
 * count by InitializePosition.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// ReadOnly Base class for HmIDCollection editor models.
    /// </summary>
    public abstract class HmIDCollectionReadOnlyTableEditorModelBase : IResetableEditorModel, ITableEditorModel, IElementEditorModel
    {
      public static readonly int NO_ID = -1;
      /// <summary>
      /// Marks that no row is current; InitializePosition tests for the same -1.
      /// </summary>
      public static readonly int NO_POSITION = -1;

      /// <summary>
      /// Protected so subclasses can read it directly; ResetEditorModel replaces it with a new
      /// collection.
      /// </summary>
      protected HmIDCollection m_hmIDCollection;

      /// <summary>
      /// Created on first read by FieldDefinitions, so the getter never returns null.
      /// </summary>
      private IList m_fieldDefinitions;
      private IList m_columndefinitions;

      private string m_name = string.Empty;
      private int m_position = NO_POSITION;

      /// <summary>
      /// Initializes this instance.
      /// </summary>
      /// <param name="ahmIdCollection">The id collection we are editing.</param>
      /// <param name="aname">Name of the id collection we are editing.</param>
      public HmIDCollectionReadOnlyTableEditorModelBase(HmIDCollection ahmIdCollection, string aname)
      {
        m_hmIDCollection = ahmIdCollection;
        m_name = aname;
        // Fields are initialized before columns, so a subclass can build its columns from field
        // definitions already in the list.
        InitializeFieldDefinitions();
        InitializeColumnDefinitions();
      }

      /// <summary>
      /// Initializes the field definitions.
      /// </summary>
      protected abstract void InitializeFieldDefinitions();

      /// <summary>
      /// Initializes the column definitions.
      /// </summary>
      protected abstract void InitializeColumnDefinitions();

      #region IResetableEditorModel Members

      /// <summary>
      /// Resets the <see cref="IEditorModel"/> to use a new source (i.e. node elevation viewer to a different default schematic model object)
      /// </summary>
      public virtual void ResetEditorModel(object amanager)
      {
        // The cast throws InvalidCastException when amanager is not an HmIDCollection.
        // InitializePosition then clamps the old row to the new count before an ItemsReset with an
        // empty index list tells views to reload.
        m_hmIDCollection = (HmIDCollection)amanager;
        InitializePosition();
        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
      }

      #endregion

      #region ITableEditorModel
      #region IEditorModel

      public bool SupportsRowReordering
      {
        get
        {
          return false;
        }
      }

      public bool SupportsColumnReordering
      {
        get
        {
          return false;
        }
      }

      public virtual string GetRowLabelAt(int aindex)
      {
        // Reads through the virtual HmIDCollection property, so a subclass that overrides it also
        // changes the labels. Invariant formatting keeps labels the same under every user locale.
        return HmIDCollection[aindex].ToString(CultureInfo.InvariantCulture);
      }

      public virtual bool SupportsSorting
      {
        get
        {
          return true;
        }
      }

      /// <summary>
      /// Lazily creates an empty list, so subclasses can add columns without a null check.
      /// </summary>
      public IList ColumnDefinitions
      {
        get
        {
          if (m_columndefinitions == null)
          {
            m_columndefinitions = new ArrayList();
          }
          return m_columndefinitions;
        }
      }

      public bool SupportsColumnWidthResizing
      {
        get
        {
          return true;
        }
      }

      public bool SupportsColumnLabelEditing
      {
        get
        {
          return false;
        }
      }

      //Could support for tables only.
      public bool SupportsRowHeightResizing
      {
        get
        {
          return false;
        }
      }

      #endregion

      /// <summary>
      /// Returns the first definition whose Name equals aname case-sensitively, or null when none
      /// matches; a null aname also yields null.
      /// </summary>
      public IFieldDefinition FieldDefinitionNamed(string aname)
      {
        foreach (IFieldDefinition fd in FieldDefinitions)
        {
          if (fd.Name.Equals(aname)) return fd;
        }
        return null;
      }

      public IList FieldDefinitions
      {
        get
        {
          if (m_fieldDefinitions == null)
          {
            m_fieldDefinitions = new ArrayList();
          }
          return m_fieldDefinitions;
        }
      }

      public event FormatChangeHandler FormatChanged;
      public event ItemsChangedEventHandler ItemsChanged;
      public event PositionChangeHandler PositionChanged;
      #endregion

      /// <summary>
      /// Reports no validation errors, since nothing here can be edited.
      /// </summary>
      public string Validate()
      {
        return string.Empty;
      }

      public bool AllowNew
      {
        get
        {
          return false;
        }
      }

      public virtual int Count
      {
        get
        {
          return HmIDCollection.Count;
        }
      }

      public virtual bool AllowRemove
      {
        get
        {
          return false;
        }
      }

      /// <summary>
      /// The setter does no range check and raises PositionChanged even when the value has not
      /// changed.
      /// </summary>
      public int Position
      {
        get
        {
          return m_position;
        }
        set
        {
          m_position = value;
          OnPositionChanged(m_position);
        }
      }

      ///<exception cref="NotSupportedException">Editor model is ReadOnly.</exception>
      public int AddNew()
      {
        throw new NotSupportedException("Editor model is ReadOnly.");
      }

      public bool AllowEdit
      {
        get
        {
          return false;
        }
      }

      /// <summary>
      /// Removes entries from the collection even though AllowRemove reports false; an empty model
      /// returns before any event is raised.
      /// </summary>
      public virtual void RemoveIndices(IList aindices)
      {
        if (Count == 0) return;

        int[] indices = new int[aindices.Count];
        aindices.CopyTo(indices, 0);
        // Sorting lets the loop below remove from the highest index down. For indices {1,3}, index
        // 3 is removed first, so removing 1 afterwards does not shift the entry that 3 pointed to.
        Array.Sort(indices);

        // A sorted copy is passed to listeners, because the caller's list may be in any order.
        IList indexList = new ArrayList(indices.Length);

        for (int i = 0; i < indices.Length; i++)
        {
          indexList.Add(indices[i]);
        }

        for (int i = indices.Length - 1; i > -1; i--)
        {
          HmIDCollection.RemoveAt(indices[i]);
        }

        // While ItemsChanged handlers run, Position already reads the clamped row. Example: 5 rows
        // at position 4, remove {4}: Count becomes 4 and the new position is min(4, 3) = 3. The
        // old value is then restored so the Position setter raises PositionChanged afterwards.
        int tempPosition = m_position;
        int newPosition = Math.Min(Position, Count - 1);
        m_position = newPosition;

        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, indexList));

        m_position = tempPosition;
        Position = newPosition;
      }

      ///<exception cref="NotSupportedException">Editor model is ReadOnly.</exception>
      public int Commit()
      {
        throw new NotSupportedException("Editor model is ReadOnly.");
      }

      public bool IsDirty
      {
        get
        {
          return false;
        }
      }

      public string Label
      {
        get
        {
          // The displayed label is looked up in TextManager under LabelKey, which defaults to
          // Name.
          return TextManager.Current[LabelKey];
        }
      }

      public virtual void Dispose()
      { }

      public virtual void EndEdit()
      {
        // Throws unless a subclass overrides AllowRemove to return true; in that case the method
        // does nothing.
        if (AllowRemove == false) throw new NotSupportedException("Editor model is ReadOnly.");
      }

      public virtual void CancelEdit()
      {
        if (AllowRemove == false) throw new NotSupportedException("Editor model is ReadOnly.");
      }

      public virtual void BeginEdit()
      {
        if (AllowRemove == false) throw new NotSupportedException("Editor model is ReadOnly.");
      }

      /// <summary>
      /// Gets the label key.
      /// </summary>
      /// <value>The label key.</value>
      protected virtual string LabelKey
      {
        get
        {
          return Name;
        }
      }

      /// <summary>
      /// Raises the <see cref="IEditorModel.ItemsChanged"/> event.
      /// </summary>
      /// <param name="e">An <see cref="ItemsChangedEventArgs"/> that contains the event data.</param>
      protected void OnItemsChanged(ItemsChangedEventArgs e)
      {
        // Raising with no subscribers does nothing.
        if (ItemsChanged != null)
          ItemsChanged(this, e);
      }

      protected void OnFormatChanged(FormatChangeEventArgs afea)
      {
        if (FormatChanged != null)
          FormatChanged(this, afea);
      }

      /// <summary>
      /// A position of -1 becomes 0 when rows exist and stays -1 otherwise. A position at or past
      /// the end is pulled back to the last row, for example 7 with 3 rows becomes 2, and 2 with 0
      /// rows becomes -1. Both changes go through the setter, so PositionChanged fires.
      /// </summary>
      protected void InitializePosition()
      {
        if (Position == -1)
        {
          Position = Count > 0 ? 0 : -1;
        }
        else
        {
          if (Position >= Count) Position = Count - 1;
        }
      }

      protected void OnPositionChanged(int aint)
      {
        if (PositionChanged != null)
        {
          PositionChanged(this, new PositionEventArgs(aint));
        }
      }

      /// <summary>
      /// Gets or sets the HM ID collection.
      /// </summary>
      /// <value>The HM ID collection.</value>
      public virtual HmIDCollection HmIDCollection
      {
        get
        {
          return m_hmIDCollection;
        }
        set
        {
          // The collection can change only through ResetEditorModel.
          throw new NotSupportedException("Editor model is ReadOnly.");
        }
      }

      public string Name
      {
        get
        {
          return m_name;
        }
      }
    }
}
