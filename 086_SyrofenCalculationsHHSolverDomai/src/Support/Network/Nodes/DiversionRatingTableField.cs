/*
 * Exposes one numeric column of a data table as a field addressed by row position in a DataView. A
 * read takes the view row's first column as a key, finds the matching table row, and passes its
 * value through UnitLibrary.GetValueInWorkingUnit. Missing rows or null data fall back to 0.0. A
 * write goes through UnitLibrary.GetValueInStorageUnit before the value is stored. Bulk reads call
 * GetValue for each row, and bulk SetValues always throws.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes
{
    public class DiversionRatingTableField : IDiversionRatingTableField
    {
        #region Constructors

        public DiversionRatingTableField(Guid guid, DataColumn dataColumn, DataView mainDataView, UnitIndex storageUnitIndex, string numericFormatterName, ICollectionFieldListManager cflm)
        {
            Name = dataColumn.ColumnName;
            Notes = string.Empty;
            Guid = guid;
            DataColumn = dataColumn;
            MainDataView = mainDataView;
            StorageUnitIndex = storageUnitIndex;
            // The working unit starts equal to the storage unit until a caller sets
            // WorkingUnitIndex.
            WorkingUnitIndex = StorageUnitIndex;
            CollectionFieldListManager = cflm;
            NumericFormatterName = numericFormatterName;
        }

        #endregion

        public object GetValue(int id)
        {
            return UnitLibrary.GetValueInWorkingUnit(GetValueImpl(id), this);
        }

        /// <summary>
        /// The keys are the given ids. A duplicate id overwrites the same entry.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            IDictionary values = new Hashtable(ids.Count);
            for (int i = 0; i < ids.Count; i++)
            {
                int id = ids[i];
                values[id] = GetValue(id);
            }
            return values;
        }

        /// <summary>
        /// The keys are positions 0 to Count-1 of the field list manager, which GetValue treats as
        /// view row positions.
        /// </summary>
        public IDictionary GetValues()
        {
            IDictionary values = new Hashtable(CollectionFieldListManager.Count);
            for (int i = 0; i < CollectionFieldListManager.Count; i++)
            {
                values[i] = GetValue(i);
            }
            return values;
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new ApplicationException("SetValues not supported.");
        }

        /// <summary>
        /// Unlike reads, this has no range or missing-row check: the id must be a valid view row
        /// and its key must exist in the table.
        /// </summary>
        public void SetValue(int id, object value)
        {

            int outletId = (int)MainDataView[id][0];
            DataRow mainDataRow = DataColumn.Table.Rows.Find(outletId);
            // Null is stored as DBNull, which a later read reports as the 0.0 default.
            if (value == null) value = DBNull.Value;
            if (value != DBNull.Value)
            {
                // The converted value is unboxed as a double before it is written to the row.
                double cachedValue = (double)UnitLibrary.GetValueInStorageUnit(value, this);
                mainDataRow[DataColumn] = cachedValue;
            }
            else
                mainDataRow[DataColumn] = value;
        }

        /// <summary>
        /// The cast requires GetValue to return a boxed double.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            return (double)GetValue(id);
        }

        public Guid Guid { get; private set; }

        public int Id { get; set; }

        public string Notes { get; set; }

        public string Name { get; private set; }

        public FieldDataType FieldDataType { get { return FieldDataType.Real; } }

        public string Label { get; set; }

        public string Category { get { return String.Empty; } set { } }

        public object DefaultValue { get { return 0.0; } }

        public UnitIndex WorkingUnitIndex { get; set; }

        public UnitIndex StorageUnitIndex { get; set; }

        public string NumericFormatterName { get; private set; }

        public int OutfallID { get; set; }

        public string OutfallLabel { get; set; }

        #region Private Fields

        private object GetValueImpl(int id)
        {
            // An empty view or a position past its end yields the default instead of indexing the
            // view.
            if (MainDataView.Count == 0 || id >= MainDataView.Count)
                return DefaultValue;
            // Column 0 of the view row holds the primary key that Rows.Find uses to locate the row
            // in the underlying table.
            int outletId = (int)MainDataView[id][0];
            DataRow mainDataRow = DataColumn.Table.Rows.Find(outletId);
            object value = mainDataRow[DataColumn];
            if (value == DBNull.Value)
                return DefaultValue;
            return value;
        }

        private DataView MainDataView { get; set; }
        private DataColumn DataColumn { get; set; }
        private ICollectionFieldListManager CollectionFieldListManager { get; set; }

        #endregion
    }
}
