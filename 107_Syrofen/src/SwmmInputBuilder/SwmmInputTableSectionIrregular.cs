/*
 * Table section that keeps its rows as SwmmInputRow objects in its own list. NewInputRow records
 * every row it creates, RowCount and GetValue read from that list, and WriteToStream writes the
 * section data, the header and then each row in creation order. A section with no rows writes
 * nothing.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Base class for a section of SWMM5 input file data,
    /// displayed in column format with a header line
    /// </summary>
    public abstract class SwmmInputTableSectionIrregular : SwmmInputTableSection
    {
        private IList<SwmmInputRow> m_InputRows = new List<SwmmInputRow>();

        #region Constructor(s)

        public SwmmInputTableSectionIrregular(string sectionLabel)
            : base(sectionLabel)
        {
        }

        #endregion

        #region Public function(s)

        /// <summary>
        /// An empty section writes nothing at all, not even its header.
        /// </summary>
        public override void WriteToStream(ref StreamWriter writer)
        {
            if (InputRows.Count > 0)
            {
                writer.Write(WriteOutData());
                writer.Write(SectionHeader);

                for (int i = 0; i < InputRows.Count; i++)
                {
                    InputRows[i].WriteToStream(ref writer);
                }
            }
        }

        #endregion

        #region NEW

        /// <summary>
        /// Every row made through this method is kept, so creating a row is enough to have it
        /// written.
        /// </summary>
        public override SwmmInputRow NewInputRow()
        {
            var newRow = base.NewInputRow();

            InputRows.Add(newRow);

            return newRow;
        }

        #endregion

        #region Protected Member Accesor(s)

        protected IList<SwmmInputRow> InputRows
        {
            get
            {
                return m_InputRows;
            }
        }

        #endregion

        #region Public Virtual Member Accessor(s)

        /// <summary>
        /// Uses the string == operator, so matching is exact and case-sensitive; results keep
        /// creation order.
        /// </summary>
        public override DataRow[] GetRowsWhere(string fieldName, string val)
        {
            var rows = InputRows.Where(row => row.GetValue(fieldName) == val)
                                .Select(row => row.DataRow);
            return rows.ToArray();
        }

        /// <summary>
        /// rowIndex is the position in creation order; an index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override string GetValue(int rowIndex, string attribute)
        {
            SwmmInputRow row = InputRows[rowIndex];
            return row.GetValue(attribute);
        }

        public override int RowCount
        {
            get 
            {
                return m_InputRows.Count;
            }
        }

        #endregion
    }
}
