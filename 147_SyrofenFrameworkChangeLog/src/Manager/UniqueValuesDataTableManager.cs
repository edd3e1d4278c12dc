/*
 * Presents a DataTable of unique values through the framework's data-table and selection manager
 * interfaces, so a list view can show and check rows. The constructor builds fields from the
 * existing columns and adds a boolean IsChecked column and an integer ID column if they are
 * missing. Selection sorting and filtering go to ChangeLogFilterSortLibrary keyed on ID. Rows are
 * cleared by ReQuery and committed by Commit; this class does not create or remove single rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.ChangeLog.Support;

namespace Syrofen.Framework.ChangeLog.Manager
{
  public class UniqueValuesDataTableManager : IDataTableManager, ISelectableManager
  {
    public UniqueValuesDataTableManager(DataTable dataTable)
    {
      DataTable = dataTable;
      InitializeFields();
    }

    /// <summary>
    /// FieldMap holds only the columns present at construction plus IsChecked, so an unknown name,
    /// or ID when the table had no ID column, makes the dictionary throw KeyNotFoundException.
    /// </summary>
    public IField Field(string name)
    {
      return FieldMap[name];
    }

    public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields,
                                                    IDictionary parametersMap)
    {
      return null;
    }

    public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection,
                                                   FilterContextCollection filterContextCollection)
    {
      ChangeLogFilterSortLibrary sortFilter = new ChangeLogFilterSortLibrary();
      // Uses the ID column that InitializeFields numbers as the row key.
      return sortFilter.SelectElementIDs(DataTable, "ID", filterContextCollection, sortContextCollection);
    }

    public void Validate(FilterContextCollection filterContextCollection)
    {
    }

    /// <summary>
    /// Empties the shared table, so the owning filter's NeedsUniqueValuesUpdate becomes true.
    /// </summary>
    public void ReQuery()
    {
      if (DataTable == null)
      {
        return;
      }

      DataTable.BeginLoadData();
      try
      {
        DataTable.Rows.Clear();
      }
      finally
      {
        DataTable.EndLoadData();
      }
    }

    public object Add(object[] aarrayArgs)
    {
      return null;
    }

    public DataTable DataTable { get; private set; }

    public Type ElementType
    {
      get { return typeof (DataRow); }
    }

    /// <summary>
    /// A null table counts as zero rows.
    /// </summary>
    public int Count
    {
      get
      {
        if (DataTable != null)
        {
          return DataTable.Rows.Count;
        }
        return 0;
      }
    }

    public int Add()
    {
      return -1;
    }

    /// <summary>
    /// Commits the check edits in the table and returns 0 in every case.
    /// </summary>
    public int Commit()
    {
      if (DataTable != null)
      {
        DataTable.AcceptChanges();
      }
      return 0;
    }

    public void Delete(int id)
    {
    }

    public FieldCollection SupportedFields()
    {
      return Fields;
    }

    private FieldCollection Fields { get; set; }

    private IDictionary<string, IField> FieldMap { get; set; }

    /// <summary>
    /// The Fields null guard makes this run once; with a null table both collections stay empty and
    /// no columns are added.
    /// </summary>
    private void InitializeFields()
    {
      if (Fields == null)
      {
        Fields = new FieldCollection();
        FieldMap = new Dictionary<string, IField>();

        if (DataTable == null)
          return;

        IAttributeDefinition attributeDefinition = null;
        IField field = null;

        for (int i = 0; i < DataTable.Columns.Count; i++)
        {
          DataColumn dataColumn = DataTable.Columns[i];
          attributeDefinition = new DisconnectedAttributeDefinition(dataColumn.ColumnName, dataColumn.DataType);
          field = new DataTableAttributeModel(attributeDefinition, this, dataColumn.ColumnName);
          Fields.Add(field);
          FieldMap.Add(field.Name, field);
        }

        // IsChecked is non-null with a default of false, so existing rows start unchecked.
        if (DataTable.Columns["IsChecked"] == null)
        {
          DataColumn isCheckedColumn = new DataColumn("IsChecked", typeof(bool)){AllowDBNull = false, DefaultValue = false};
          DataTable.Columns.Add(isCheckedColumn);
          attributeDefinition = new DisconnectedAttributeDefinition("IsChecked", typeof(bool));
          field = new DataTableAttributeModel(attributeDefinition, this, "IsChecked");
          Fields.Add(field);
          FieldMap.Add(field.Name, field);
        }

        if (DataTable.Columns["ID"] == null)
        {
          DataTable.Columns.Add(new DataColumn("ID", typeof(int)){AllowDBNull = false});

          DataTable.BeginLoadData();
          try
          {
            // Numbers the current rows by position; for example, three rows get IDs 0, 1 and 2.
            // Rows added later get no ID here.
            for (int i = 0; i < DataTable.Rows.Count; i++)
            {
              DataTable.Rows[i]["ID"] = i;
            }
          }
          finally
          {
            DataTable.EndLoadData();
          }
        }
      }
    }

  }
}
