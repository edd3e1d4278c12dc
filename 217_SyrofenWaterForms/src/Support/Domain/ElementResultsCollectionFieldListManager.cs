/*
 * Builds an element-results table from two inputs: wrapper fields registered with AddField and
 * element ids added with AddElementID. Every wrapper is given this manager's DataTable, so it
 * reads a row's ElementID and forwards the request to the original field. Fields are kept both in
 * insertion order, for SupportedFields, and by the original field's Name, for Field(name). Add,
 * Insert and Delete all throw, so AddElementID is the only way rows enter. Clear empties the rows
 * and leaves the fields registered.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class ElementResultsCollectionFieldListManager : IElementResultsCollectionFieldListManager
    {
        #region fields
        private DataTable m_dataTable;
        private DataView m_dataView;
        private FieldCollection m_fields;
        private IDictionary m_fieldMap;
        #endregion

        #region constructors
        public ElementResultsCollectionFieldListManager()
        {
            InitializeDataTable();
        }
        #endregion

        #region methods overridden from ICollectionFieldListManager
        public void Delete(int id)
        {
            throw new NotSupportedException("Delete is not supported.");
        }
        #endregion

        #region methods overridden from IOrderedListManager
        public FieldCollection SupportedFields()
        {
            return Fields;
        }
        #endregion

        #region methods overridden from IListManager
        public int Add()
        {
            // Rows can only be created through AddElementID, which sets the required ElementID.
            throw new NotSupportedException("Use the AddElementID method.");
        }

        public int Insert(int position)
        {
            throw new NotImplementedException("Insert is not implemented.");
        }

        public IField Field(string name)
        {
            // The key is the original field's Name. The Hashtable indexer returns null for an
            // unknown name.
            return (IField) FieldMap[name];
        }
        
        public void Clear()
        {
            DataTable.Rows.Clear();
            // AcceptChanges commits the removal, so no deleted rows linger in the table or the
            // view.
            DataTable.AcceptChanges();
        }
        #endregion

        #region local methods
        public void AddField(IField field, int columnWidth)
        {
            IField newField = null;

            // Result-ness is tested first. A result field that is also unitized gets the unitized
            // result wrapper. A result field that is enumerated but not unitized gets the
            // enumerated time-variant wrapper. Any other result field gets the standard wrapper.
            if(field is IResultField)
            {
                if(field is IUnitizedField)
                {
                    newField = new ElementResultsUnitizedResultCollectionField(DataTable,
                                    field, columnWidth);
                }
                else if(field is IEnumeratedField)
                {
                    newField = new ElementResultsEnumeratedTimeVariantResultCollectionField(DataTable,
                                    field, columnWidth);
                }
                else
                {
                    newField = new ElementResultsStandardCollectionField(DataTable,
                                    field, columnWidth);
                }
            }
            else if(field is IEnumeratedField)
            {
                if(field is IResultField)
                {
                    newField = new ElementResultsEnumeratedTimeVariantResultCollectionField(DataTable,
                                    field, columnWidth);
                }
                else
                {
                    newField = new ElementResultsEnumeratedCollectionField(DataTable,
                                    field, columnWidth);
                }
            }
            else if(field is IUnitizedField)
            {
                newField = new ElementResultsUnitizedCollectionField(DataTable,
                    field, columnWidth);
            }
            else
            {
                // A field that is not a result, not enumerated and not unitized is wrapped without
                // any extra interfaces.
                newField = new ElementResultsStandardCollectionField(DataTable,
                    field, columnWidth);
            }

            Fields.Add(newField);
            // Hashtable.Add throws ArgumentException if a field with the same Name was already
            // added. By that point Fields.Add has already run.
            FieldMap.Add(field.Name, newField);
        }

        public void AddElementID(int id)
        {
            // AddNew on the view appends a new row to the table. EndEdit commits it, so its row
            // index equals the previous Count. Example: after three calls, the ids sit at rows 0,
            // 1 and 2, and a wrapper's GetValue(2) reads the third id.
            DataRowView rowView = MainDataView.AddNew();
            rowView.BeginEdit();
            // This relies on the table from DataTableLibrary.NewStandardDataTable having an
            // ElementID column; the row indexer throws ArgumentException otherwise.
            rowView.Row["ElementID"] = id;
            rowView.EndEdit();

            // Accepting the change right away marks the row Unchanged, so the table holds no
            // pending additions.
            DataTable.AcceptChanges();
        }
        #endregion

        #region properties
        public int Count
        {
            get
            {
                // No sort or filter is set on the view here, so it counts the same rows the table
                // holds.
                return MainDataView.Count;
            }
        }
        #endregion

        #region properties
        private void InitializeDataTable()
        {
            // The table, view, ordered list and name map are created once per manager and are
            // never replaced; Clear only empties the rows.
            m_dataTable = DataTableLibrary.NewStandardDataTable();
            m_dataView = new DataView(DataTable);
            m_fields = new FieldCollection();
            m_fieldMap = new Hashtable();
        }

        private DataTable DataTable
        {
            get
            {
                return m_dataTable;
            }
        }

        private DataView MainDataView
        {
            get
            {
                return m_dataView;
            }
        }

        private FieldCollection Fields
        {
            get
            {
                return m_fields;
            }
        }

        private IDictionary FieldMap
        {
            get
            {
                return m_fieldMap;
            }
        }
        #endregion
    }
}
