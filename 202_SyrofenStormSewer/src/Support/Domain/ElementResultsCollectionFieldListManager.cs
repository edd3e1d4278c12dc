/*
 * Holds a results grid as a DataTable with one row per element id. AddElementID appends rows, and
 * AddField registers column wrappers that read their values through each row's ElementID. Every
 * wrapper shares this manager's DataTable, so rows added before or after a column is registered
 * are visible to it. Clear empties the rows but keeps the registered columns.
 */
namespace Syrofen.StormSewer.Support.Domain {
  
  using System;
  using System.Data;
  using System.Collections;

  using Syrofen.Domain;
  using Syrofen.StormSewer.Library;
  using Syrofen.Support.Support;

  public class ElementResultsCollectionFieldListManager : IElementResultsCollectionFieldListManager {

    #region Construction
    public ElementResultsCollectionFieldListManager() {
      InitializeDataTable();
    }
    #endregion

    #region IListManager implementation
    public void Delete(int id) {
      throw new NotSupportedException("Delete is not supported.");
    }
    #endregion

    #region ILibraryFieldListOwner implementation
    public FieldCollection SupportedFields() {
      return Fields;
    }
    #endregion

    #region ICollectionFieldListManager implementation
    public int Add() {
      throw new NotSupportedException("Use the AddElementID method.");
    }

    public int Insert(Int32 position) {
      throw new NotImplementedException("Insert is not implemented.");
    }

    public IField Field(string name) {
      return (IField)this.FieldMap[name];
    }

    /// <summary>
    /// AcceptChanges after clearing leaves the table with no pending deletions, so views built on
    /// it count zero rows.
    /// </summary>
    public void Clear() {
      this.DataTable.Rows.Clear();
      this.DataTable.AcceptChanges();
    }

    #endregion

    #region IElementResultsCollectionFieldListManager implementation
    /// <summary>Add Field to object over and above ElementID
    /// </summary>
    public void AddField(IField field, int columnWidth) {
      // The wrapper type depends on the field's interfaces, and the order of the checks matters.
      // For a result field, IUnitizedField wins over IEnumeratedField. For any other field,
      // IEnumeratedField is checked first. So a result field that is both unitized and enumerated
      // gets ElementResultsUnitizedResultCollectionField, while a non-result field with both
      // interfaces gets ElementResultsEnumeratedCollectionField.
      IField newField = null;
      if (field is IResultField) {
        if (field is IUnitizedField) {
          newField = new ElementResultsUnitizedResultCollectionField(DataTable, field, columnWidth);
        }
        else if (field is IEnumeratedField) {
          newField = new ElementResultsEnumeratedCollectionField(DataTable, field, columnWidth);
        }
        else {
          newField = new ElementResultsStandardCollectionField(DataTable, field, columnWidth);
        }
      }
      else if (field is IEnumeratedField) {
        newField = new ElementResultsEnumeratedCollectionField(DataTable, field, columnWidth);
      }
      else if (field is IUnitizedField) {
        newField = new ElementResultsUnitizedCollectionField(DataTable, field, columnWidth);
      }
      else {
        newField = new ElementResultsStandardCollectionField(DataTable, field, columnWidth);
      }
      Fields.Add(newField);
      // The key is the original field's name. Registering a second field with the same name makes
      // Hashtable.Add throw ArgumentException.
      FieldMap.Add(field.Name, newField);
    }

    /// <summary>
    /// The row is added through the view and committed with EndEdit. The new row's position becomes
    /// the row index that the column wrappers map back to this id. The table must have an ElementID
    /// column.
    /// </summary>
    public void AddElementID(int id) {
      DataRowView newRow = this.MainDataView.AddNew();
      newRow.BeginEdit();
      newRow.Row["ElementID"] = id;
      newRow.EndEdit();
      DataTable.AcceptChanges();
    }

    /// <summary>
    /// Counts through the view. After AcceptChanges every row is Unchanged, so the view's default
    /// current-rows filter includes them all.
    /// </summary>
    public int Count {
      get {
        return this.MainDataView.Count;
      }
    }
    #endregion

    #region Implementation
    private void InitializeDataTable() {
      m_dataTable = DataTableLibrary.NewStandardDataTable();
      m_dataView = new DataView(DataTable);
      m_fields = new FieldCollection();
      m_fieldMap = new Hashtable();
    }
    #endregion

    #region Private member variables
    private DataTable m_dataTable;
    DataTable DataTable { get { return m_dataTable; } }

    private DataView m_dataView;
    DataView MainDataView { get { return m_dataView; } }

    private FieldCollection m_fields;
    FieldCollection Fields { get { return m_fields; } }

    private IDictionary m_fieldMap;
    IDictionary FieldMap { get { return m_fieldMap; } }
    #endregion

  }
}
