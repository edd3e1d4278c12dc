/*
 * Limits the filter SQL built by the base generator to one numerical engine type. After the base
 * where clause is written, AddWhereClauseQueryText appends "NumericalEngineTypeID = n AND " to the
 * filter criteria builder. The value n is fixed at construction, so passing 1 gives
 * "NumericalEngineTypeID = 1 AND ".
 */
using System.Text;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
	public class SqliteFilterContextCalculationOptionsSQLGenerator : SqliteFilterContextSQLGenerator
	{
		#region Fields

		private int numericalEngineTypeID;

		#endregion

		public SqliteFilterContextCalculationOptionsSQLGenerator(string modelingElementTypeTableName, string elementTypeTableName, string keyFieldName, int numericalEngineTypeID) 
			: base (modelingElementTypeTableName, elementTypeTableName, keyFieldName)
		{
			this.numericalEngineTypeID = numericalEngineTypeID;
		}

		protected override void AddWhereClauseQueryText(FilterContextCollection filterContextCollection, SortContextCollection sortContextCollection, StringBuilder sb, StringBuilder filterCriteriaSb, bool isMainRelation)
		{
			base.AddWhereClauseQueryText(filterContextCollection, sortContextCollection, sb, filterCriteriaSb, isMainRelation);
			filterCriteriaSb.Append("NumericalEngineTypeID = ");
			// The fragment ends in " AND " like the other criteria, so later text can follow
			// directly.
			filterCriteriaSb.Append(this.NumericalEngineTypeID.ToString());
			filterCriteriaSb.Append(" AND ");
		}

		#region Properties

		private int NumericalEngineTypeID
		{
			get
			{
				return this.numericalEngineTypeID;
			}
		}

		#endregion
	}
}
