/*
 * Holds one sort key for a table editor: the column to sort on, the sort direction and an integer
 * alternative ID, all freely settable. The parameterless constructor gives no column and ascending
 * order, and neither constructor sets alternativeID, so it stays 0. Arrays of these pass through
 * SortContext on the table editor models.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public class TableEditorSortContext
    {
        private ColumnDefinition columnDefinition;
        private SortOrder sortOrder;
        private int alternativeID;

        public TableEditorSortContext()
            : this(null, SortOrder.Ascending)
        {
        }

        public TableEditorSortContext(ColumnDefinition columnDefinition, SortOrder sortOrder)
        {
            this.columnDefinition = columnDefinition;
            this.sortOrder = sortOrder;
        }

        public ColumnDefinition ColumnDefinition
        {
            get { return columnDefinition; }
            set { columnDefinition = value; }
        }

        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; }
        }

        /// <summary>
        /// Gets or sets the alternative ID of the sort context.
        /// </summary>
        public int AlternativeID
        {
            get { return alternativeID; }
            set { alternativeID = value; }
        }
    }
}
