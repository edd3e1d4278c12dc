/*
 * Rebuilds an extreme-flow setup collection so that it holds one row for each requested unit load
 * ID, ordered by that ID. FixUpCollection reads every collection entry into an
 * ExtremeFlowSetupRow, keeps the rows whose unit load is requested and groups them by ID. Groups
 * of identical rows collapse to one row, groups whose rows differ go to the DuplicateHandler given
 * to the constructor, and requested IDs with no row get a default row. The collection is then
 * cleared and rewritten, unless the handler returns null, which leaves it untouched.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using System.Linq;

namespace Syrofen.Domain.StormSewer.Library
{
    public class ExtremeFlowFactorSetupFixerUpper
    {
        #region Data Members

        public class ExtremeFlowSetupRow
        {
            /// <summary>
            /// Default row for a unit load that has no entry: unused, no method, multiplier 1 and
            /// constant 0.
            /// </summary>
            public ExtremeFlowSetupRow(int unitLoadID)
            {
                Use = false;
                ExtremeFlowMethodID = null;
                AdjustmentMultiplier = 1;
                Constant = 0;
                UnitLoadID = unitLoadID;
            }
            /// <summary>
            /// Leaves AdjustmentMultiplier at 0 rather than 1; CreateRowForIndice sets every field
            /// through an initializer.
            /// </summary>
            public ExtremeFlowSetupRow()
            { }

            public override string ToString()
            {
                return string.Format("{0},{1},{2},{3},{4}",Use,UnitLoadID.HasValue ? UnitLoadID.ToString() : "<None>",ExtremeFlowMethodID.HasValue ? ExtremeFlowMethodID.ToString() : "<None>",AdjustmentMultiplier,Constant);
            }
            public int CollectionIndex
            {
                get;
                set;
            }
            public bool Use
            {
                get;
                set;
            }
            public int? UnitLoadID
            {
                get;
                set;
            }
            public int? ExtremeFlowMethodID
            {
                get;
                set;
            }
            public double AdjustmentMultiplier
            {
                get;
                set;
            }
            public double Constant
            {
                get;
                set;
            }

            /// <summary>
            /// Compares every value except CollectionIndex, so two rows read from different
            /// positions with the same data count as equivalent.
            /// </summary>
            public bool IsEquivalentTo(ExtremeFlowSetupRow target)
            {
                return
                   Use == target.Use &&
                   UnitLoadID == target.UnitLoadID &&
                   ExtremeFlowMethodID == target.ExtremeFlowMethodID &&
                   AdjustmentMultiplier == target.AdjustmentMultiplier &&
                   Constant == target.Constant;
            }

           
        }

        #endregion Data Members

        #region Class Members

        class ExtremeFlowSetupRowEqualityComparer : IEqualityComparer<ExtremeFlowSetupRow>
        {
            public bool Equals(ExtremeFlowSetupRow x, ExtremeFlowSetupRow y)
            {
                return x.IsEquivalentTo(y);
            }

            /// <summary>
            /// Hashes, through ToString, the same five values that IsEquivalentTo compares, so
            /// equivalent rows get equal hash codes as Distinct requires.
            /// </summary>
            public int GetHashCode(ExtremeFlowSetupRow obj)
            {
                return obj.ToString().GetHashCode();
            }
        } 

        #endregion Class Members

        #region Constructors

        public ExtremeFlowFactorSetupFixerUpper(DuplicateHandler handler)
        {
            _DuplicateHandler = handler;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Receives the unit load groups whose rows disagree and returns the rows to write in their
        /// place; returning null makes FixUpCollection leave the collection unchanged.
        /// </summary>
        public delegate IList<ExtremeFlowSetupRow> DuplicateHandler(IList<IGrouping<int?, ExtremeFlowSetupRow>> rowGroups);

        public void FixUpCollection(ICollectionFieldListManager effCollection, int[] unitLoadIDs)
        {
            _EffCollection = effCollection;

            int count = _EffCollection.Count;

            // Rows with no unit load, or with one not in unitLoadIDs, are filtered out here and
            // are lost when the collection is cleared. Example: requested {1,2,3} with entries 1,
            // 2, 2 (identical) and 5 gives groups 1 and 2, drops 5, and leaves 3 missing.
            ILookup<int?, ExtremeFlowSetupRow> unitLoadGroups = Enumerable.Range(0, count).Select(index => CreateRowForIndice(index)).Where(row => row.UnitLoadID.HasValue && unitLoadIDs.Contains(row.UnitLoadID.Value)).ToLookup(row => row.UnitLoadID);
            List<int> missingUnitLoadIDs =unitLoadIDs.Where(unitLoadID => !unitLoadGroups.Contains(unitLoadID)).ToList();
            List<ExtremeFlowSetupRow> recoveredRows = new List<ExtremeFlowSetupRow>();
            List<IGrouping<int?, ExtremeFlowSetupRow>> collisionGroups = new List<IGrouping<int?, ExtremeFlowSetupRow>>();

            // For a group with several rows, one row left by Distinct means all copies agreed and
            // that copy is kept; otherwise the whole group, not just its distinct rows, is passed
            // on.
            foreach (IGrouping<int?, ExtremeFlowSetupRow> group in unitLoadGroups.Where(group => group.Count() > 1))
            {
                List<ExtremeFlowSetupRow> distinctRows = group.Distinct(new ExtremeFlowSetupRowEqualityComparer()).ToList();

                if (distinctRows.Count == 1)
                {
                    recoveredRows.Add(distinctRows.First());
                }
                else if (distinctRows.Count > 1)
                {
                    collisionGroups.Add(group);
                }
            }

            // The handler is called only when at least one group collides.
            IList<ExtremeFlowSetupRow> duplicateReplacements = (collisionGroups.Count > 0) ? _DuplicateHandler(collisionGroups) : new List<ExtremeFlowSetupRow>(0);
            if (duplicateReplacements == null) { return; }

            IEnumerable<ExtremeFlowSetupRow> soleWinners = unitLoadGroups.Where(group => group.Count() == 1).SelectMany(group => group);
            IEnumerable<ExtremeFlowSetupRow> missingData = missingUnitLoadIDs.Select(unitLoadID => new ExtremeFlowSetupRow(unitLoadID));
            // Union uses default reference equality here, because the row type does not override
            // Equals, so it only merges the same row object and never merges rows by value.
            IEnumerable<ExtremeFlowSetupRow> rewriteRows = soleWinners.Union(missingData).Union(recoveredRows).Union(duplicateReplacements);

            // ToLookup has already read every row into memory, so clearing does not affect the
            // rows about to be written.
            _EffCollection.Clear();

            // Each row gets a fresh entry from Add, and ApplyRowData writes to the index Add
            // returns.
            foreach (ExtremeFlowSetupRow row in rewriteRows.OrderBy(row => row.UnitLoadID))
            {
                ApplyRowData(_EffCollection.Add(), row);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private ExtremeFlowSetupRow CreateRowForIndice(int index)
        {
            return new ExtremeFlowSetupRow() {
                        CollectionIndex = index,
                        Use = GetValue<bool>(index, "ExtremeFlowSetupCollection_EffUse"),
                        UnitLoadID = GetValue<int?>(index, "ExtremeFlowSetupCollection_EffUnitLoad"),
                        ExtremeFlowMethodID = GetValue<int?>(index, "ExtremeFlowSetupCollection_EffExtemeFlowMethod"),
                        AdjustmentMultiplier = GetValue<double>(index, "ExtremeFlowSetupCollection_EffAdjustmentMultiplier"),
                        Constant = GetValue<double>(index, "ExtremeFlowSetupCollection_EffConstant")
                   };
        }

        private void ApplyRowData(int index, ExtremeFlowSetupRow rowData)
        {
            SetValue(index, "ExtremeFlowSetupCollection_EffUse", rowData.Use);
            SetValue(index, "ExtremeFlowSetupCollection_EffUnitLoad", rowData.UnitLoadID);

            // With no method ID, the field keeps whatever value the new entry got from Add.
            if(rowData.ExtremeFlowMethodID.HasValue)
            {
                SetValue(index, "ExtremeFlowSetupCollection_EffExtemeFlowMethod", rowData.ExtremeFlowMethodID);
            }

            SetValue(index, "ExtremeFlowSetupCollection_EffAdjustmentMultiplier", rowData.AdjustmentMultiplier);
            SetValue(index, "ExtremeFlowSetupCollection_EffConstant", rowData.Constant);
        }

        /// <summary>
        /// The cast unboxes, so the stored value must be of type T; a boxed int also unboxes to
        /// int?.
        /// </summary>
        private T GetValue<T>(int index, string fieldName)
        {
            return (T)_EffCollection.Field(fieldName).GetValue(index);
        }

        /// <summary>
        /// The field must also implement IEditField; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        private void SetValue(int index, string fieldName, object value)
        {
            ((IEditField)_EffCollection.Field(fieldName)).SetValue(index, value);
        }

        #endregion Private Methods

        /// <summary>
        /// Set on each FixUpCollection call and read by the row helpers, so those helpers work only
        /// once a collection has been given.
        /// </summary>
        private ICollectionFieldListManager _EffCollection;

        private DuplicateHandler _DuplicateHandler;
    }
}
