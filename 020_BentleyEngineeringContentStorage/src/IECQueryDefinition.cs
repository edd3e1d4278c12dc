namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
	using System;
	using System.Collections;
	using Bentley.EngineeringContent.SelectionCriteria;
	using Bentley.ECObjects;
	using Bentley.Collections;

	/// <summary>
	/// Defines a request for a data query
	/// </summary>
	/// <remarks>ECQueryDefinition and ECRowSelectionData are property bags required for executing queries.
	/// There are public useful in that they will be created by the user to construct queries.
	/// </remarks>
	public interface IECQueryDefinition : ICloneable, IECDump, IExtendable
	{
		/// <summary>
		/// Accessor to Table Names that will be part
		/// of the query.
		/// </summary>
		IList Tables { get; }

		/// <summary>
		/// Column definitions for desired query result.
		/// </summary>
		IList Columns { get; }

		/// <summary>
		/// The OrderBy clause
		/// </summary>
		string OrderByClause { get; set; }

		/// <summary>
		/// Row selection data
		/// </summary>
		IECRowSelectionData RowSelectionData { get; set; }

		/// <summary>
		/// True if only the distinct rows reflecting a set of unique values for the result set for the
		/// selected expressions.
		/// </summary>
		bool Distinct { get; set; }

		/// <summary>
		/// Determine whether the result definition reflects just the primary work space columns or if it also contains all referenced columns.
		/// </summary>
		bool Shallow { get; set; }

		/// <summary>
		/// Returns a deep copy of self.
		/// </summary>
		/// <returns>A clone of self</returns>
		IECQueryDefinition Clone();
	}
}
