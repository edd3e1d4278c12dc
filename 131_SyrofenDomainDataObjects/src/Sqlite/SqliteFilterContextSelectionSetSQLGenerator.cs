/*
 * Generates SQLite filter query text for selection sets by extending the base WHERE clause
 * handling, so the filter criteria also restrict rows to the selection set type given at
 * construction.
 */
using System.Linq;
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public class SqliteFilterContextSelectionSetSQLGenerator : SqliteFilterContextSQLGenerator
    {
        private SelectionSetType selectionSetType;

        public SqliteFilterContextSelectionSetSQLGenerator(string modelingElementTypeTableName, string elementTypeTableName, string keyFieldName, SelectionSetType selectionSetType)
            : base(modelingElementTypeTableName, elementTypeTableName, keyFieldName)
        {
            this.selectionSetType = selectionSetType;
        }

        protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
        {
            base.AddWhereClauseQueryText(filterContextCollection, sortContextCollection, sb, filterCriteriaSb, isMainRelation);
          
             // Added after the base criteria as the enum's integer value, so a type with value 2
             // gives "SelectionSetType = 2 AND ". The trailing AND leaves room for further
             // conditions.
             filterCriteriaSb.Append("SelectionSetType = ");
             filterCriteriaSb.Append(((int)SelectionSetType).ToString());
             filterCriteriaSb.Append(" AND ");
        }

        private SelectionSetType SelectionSetType
        {
            get { return this.selectionSetType; }
        }
    }
}
