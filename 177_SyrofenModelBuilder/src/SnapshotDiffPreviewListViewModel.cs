/*
 * Presents the diff elements as a single-column list of table names, with one image per row chosen
 * from its diff state. Check boxes, label editing, reordering, sorting and row resizing are all
 * turned off; only column width resizing is allowed. The row contents come from the element
 * manager passed in. The field definition for TableName is set up by InitializeFieldDefinitions,
 * and the constructor then builds the one column from it.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.User;


namespace Syrofen.ModelBuilder
{
  public class SnapshotDiffPreviewListViewModel : DisconnectedObjectEditorModelBase, IListViewEditorModel, ITableEditorModel
  {
    private IList m_columnDefinitions;

    public SnapshotDiffPreviewListViewModel(IObjectListManager amanager, NumericPresentationManager anpm)
      : base("SnapshotDiffPreviewListViewModel", amanager, anpm)
    {
      // Looks up the TableName field definition, so that field must already be registered when the
      // constructor body runs.
      InitializeColumnDefinitions();
    }

    #region IListViewEditorModel Members

    public bool GetCheckedAt(int aposition)
    {
      //NOTE:  The SnapshotDiffPreviewListViewModel doesn't use the checkboxes
      return false;
    }

    /// <summary>
    /// Maps the element's diff state to an image index: Modified gives 1, Added 2, Deleted 3, and
    /// any other state 0.
    /// </summary>
    public int GetIndexOfImageAt(int aposition)
    {
      // The position indexes the manager's elements directly, and the cast assumes the manager is
      // a SnapshotDiffPreviewElementManager.
      SnapshotDiffPreviewElement element = (SnapshotDiffPreviewElement)((SnapshotDiffPreviewElementManager)ElementManager).Elements()[aposition];
      switch (element.DiffState)
      {
        case SnapshotLibrary.SnapshotDiffState.Modified:
          return 1;
        case SnapshotLibrary.SnapshotDiffState.Added:
          return 2;
        case SnapshotLibrary.SnapshotDiffState.Deleted:
          return 3;
        default:
          return 0;
      }
    }

    public bool SetCheckedAt(int aposition, bool aboolchecked)
    {
      //NOTE:  The SnapshotDiffPreviewListViewModel doesn't use the checkboxes
      return false;
    }

    public bool SetRowLabelAt(int aposition, string alabel)
    {
      //NOTE:  The SnapshotDiffPreviewListViewModel doesn't have a tab name
      return false;
    }

    /// <summary>
    /// The row label is the element's table name, read through the same field definition the column
    /// uses.
    /// </summary>
    public string GetRowLabelAt(int aindex)
    {

      IPositioningFieldDefinition fieldDef = FieldDefinitionNamed("TableName") as IPositioningFieldDefinition;
      return (string)fieldDef.GetValueAt(aindex);
    }

    #endregion

    #region ColumnDefinitions Members

    public IList ColumnDefinitions
    {
      get
      {
        if (m_columnDefinitions == null)
        {
          // Created on first access; InitializeColumnDefinitions adds the only column.
          m_columnDefinitions = new ArrayList();
        }
        return m_columnDefinitions;
      }
    }
    #endregion

    #region ITableEditorModel Support Properties Members

    public bool SupportsRowLabelEditing
    {
      get
      {
        return false;
      }
    }

    public bool SupportsColumnLabelEditing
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

    public bool SupportsColumnWidthResizing
    {
      get
      {
        return true;
      }
    }

    public bool SupportsRowHeightResizing
    {
      get
      {
        return false;
      }
    }

    public bool SupportsRowReordering
    {
      get
      {
        return false;
      }
    }

    public bool SupportsSorting
    {
      get
      {
        return false;
      }
    }

    public bool SupportsCheckBoxes
    {
      get
      {
        return false;
      }
    }

    #endregion

    protected override void InitializeFieldDefinitions()
    {
      // Takes the supported field at the TableName enum position and registers it under its own
      // name, marked read-only so the list cannot edit table names.
      IField nameField = ElementManager.SupportedFields()[(int)SnapshotDiffPreviewTableFields.TableName];
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, nameField, nameField.Name));
      ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
    }

    private void InitializeColumnDefinitions()
    {
      // A single column over the TableName field, with 12 passed as its second argument.
      ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TableName"), 12));
    }
  }
}
