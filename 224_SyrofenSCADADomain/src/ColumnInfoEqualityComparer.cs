/*
 * Treats two column descriptors as the same column when their names match under invariant-culture,
 * case-insensitive comparison, whatever their data types. DatabaseDataSource.GetAvailableColumns
 * uses it to drop duplicate columns.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain
{
    internal class ColumnInfoEqualityComparer : IEqualityComparer<ColumnInfo>
    {
        #region IEqualityComparer<ColumnInfo> Members

        public bool Equals(ColumnInfo columnInfo1, ColumnInfo columnInfo2)
        {
            if (columnInfo1.ColumnName.Equals(columnInfo2.ColumnName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(ColumnInfo columnInfo)
        {
            // Hashes with the same case-insensitive invariant comparer that Equals uses, so
            // "Value" and "VALUE" give equal hashes, as Distinct needs.
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(columnInfo.ColumnName);
        }

        #endregion
    }
}
