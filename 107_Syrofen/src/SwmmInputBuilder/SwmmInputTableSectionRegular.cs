/*
 * Table section backed by the base DataTable that spills rows to a temporary cacher once they
 * reach a threshold. CacheIfNecessary hands the rows to the cacher and clears the table when the
 * count hits the threshold exactly. WriteToStream writes the section data and header only on its
 * first call with rows, then any cached rows unless caching is in progress, then the rows still in
 * the table, so cached rows come before live ones.
 */
using System.Data;
using System.IO;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Base class for a section of SWMM5 input file data,
    /// displayed in column format with a header line
    /// </summary>
    public abstract class SwmmInputTableSectionRegular : SwmmInputTableSection
    {
        #region Constructor(s)

        public SwmmInputTableSectionRegular(string sectionLabel)
            : base(sectionLabel)
        {
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Set after the first write so later calls append rows without repeating the section data
        /// and header.
        /// </summary>
        private bool _HasWritten;

        #endregion
        #region Public Function(s)

        public override void WriteToStream(ref StreamWriter writer)
        {
            if (RowCount > 0)
            {
                if (!_HasWritten)
                {
                    writer.Write(WriteOutData());
                    writer.Write(SectionHeader);
                    _HasWritten = true;
                }
                
                if(!IsCurrentlyCaching && Cacher.HasCachedData)
                {
                    Cacher.AppendCachedDataToStream(ref writer);
                }

                for (int ki = 0; ki < RowCount; ki++)
                {
                    DataRow row = DataTable.Rows[ki];
                    SwmmInputRow swmmInputRow = CreateSwmmInputRowFromDataRow(row);

                    swmmInputRow.WriteToStream(ref writer);
                }
            }
        }

        #endregion

        #region CacheHandling

        Syrofen.Calculations.Swmm.Support.SwmmInputDataTableTempCacher _Cacher = null;

        /// <summary>
        /// Triggers only when the count equals the threshold, so it has to be called at that exact
        /// count; afterwards the table is empty and fills again toward the next spill.
        /// </summary>
        protected override void CacheIfNecessary()
        {
            if (RowCount == CacheRowCountThreshold)
            {
                Cacher.CacheExistingData(this);
                
                DataTable.Rows.Clear();
            }
        }

        /// <summary>
        /// Created on first use and named after the section label.
        /// </summary>
        private Syrofen.Calculations.Swmm.Support.SwmmInputDataTableTempCacher Cacher
        {
            get
            {
                if (_Cacher == null)
                {
                    _Cacher = new Syrofen.Calculations.Swmm.Support.SwmmInputDataTableTempCacher(SectionLabel);
                }
                return _Cacher;
            }
        }
        #endregion

        #region Section (Table) Helper(s)
        #region Public Member Accessor(s)

        /// <summary>
        /// Counts only rows left in the DataTable; rows already handed to the cacher are not
        /// included.
        /// </summary>
        public override int RowCount
        {
            get { return  DataTable.Rows.Count; }
        }

        /// <summary>
        /// rowIndex reaches only rows still in the table, not those already cached.
        /// </summary>
        public override string GetValue(int rowIndex, string attribute)
        {
            var row = DataTable.Rows[rowIndex];
            return row[attribute].ToString();
        }

        #endregion
        #endregion
    }
}
