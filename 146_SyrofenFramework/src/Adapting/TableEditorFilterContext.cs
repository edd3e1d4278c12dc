using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// One filter row of a table editor: a column compared with a value, or, when it carries an
    /// SQL string, a query-based filter.
    /// </summary>
    public class TableEditorFilterContext
    {
        private ColumnDefinition columnDefinition;
        private ComparisonOperator comparisonOperator;
        private object value;
        private Unit valueUnit;
        private string sqlString;
        private int alternativeID;

        public TableEditorFilterContext()
            : this(null, ComparisonOperator.EqualTo, null, string.Empty)
        {
        }

        public TableEditorFilterContext(ColumnDefinition columnDefinition, ComparisonOperator comparisonOperator, object value, string sqlString)
        {
            this.columnDefinition = columnDefinition;
            this.comparisonOperator = comparisonOperator;
            this.value = value;
            this.sqlString = sqlString;
        }

        public ColumnDefinition ColumnDefinition
        {
            get { return columnDefinition; }
            set { columnDefinition = value; }
        }

        public ComparisonOperator ComparisonOperator
        {
            get { return comparisonOperator; }
            set { comparisonOperator = value; }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// The unit the value was entered in.
        /// </summary>
        public Unit ValueUnit
        {
            get { return valueUnit; }
            set { valueUnit = value; }
        }

        public string SQLString
        {
            get { return sqlString; }
            set { sqlString = value; }
        }

        /// <summary>
        /// A filter that carries an SQL string filters by that query rather than by its column.
        /// </summary>
        public bool IsQueryBased
        {
            get { return !string.IsNullOrEmpty(sqlString); }
        }

        public int AlternativeID
        {
            get { return alternativeID; }
            set { alternativeID = value; }
        }
    }
}
