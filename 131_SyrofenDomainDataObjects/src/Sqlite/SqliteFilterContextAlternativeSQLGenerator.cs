/*
 * Limits the filter SQL built by the base generator to a single alternative type. After the base
 * where clause is written, AddWhereClauseQueryText appends "AlternativeTypeID = n AND " to the
 * filter criteria builder. The value n is the type ID given to the constructor, so with type 3 the
 * fragment reads "AlternativeTypeID = 3 AND ".
 */
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public class SqliteFilterContextAlternativeSQLGenerator : SqliteFilterContextSQLGenerator
	{
		#region Fields

		private int alternativeTypeID;

		#endregion

		public SqliteFilterContextAlternativeSQLGenerator(string modelingElementTypeTableName, string elementTypeTableName, string keyFieldName, int alternativeTypeID) 
			: base (modelingElementTypeTableName, elementTypeTableName, keyFieldName)
		{
			this.alternativeTypeID = alternativeTypeID;
		}

		protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
		{
			base.AddWhereClauseQueryText(filterContextCollection, sortContextCollection, sb, filterCriteriaSb, isMainRelation);
			filterCriteriaSb.Append("AlternativeTypeID = ");
			// The trailing " AND " matches the other criteria fragments, so later text can follow
			// directly.
			filterCriteriaSb.Append(this.AlternativeTypeID.ToString());
			filterCriteriaSb.Append(" AND ");
		}

		#region Properties

		private int AlternativeTypeID
		{
			get
			{
				return this.alternativeTypeID;
			}
		}

		#endregion
	}
}
