namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Bentley.ECObjects;

    /// <summary>
    /// Row selection data requesting rows matching a given criteria.
    /// </summary>
    /// <remarks> ECQueryDefinition and ECRowSelectionData are property bags required for executing queries.
    /// they are public and useful because the user will create them to make query requests.
    ///</remarks>
    public interface IECRowSelectionData : System.ICloneable, IECDump
    {
        /// <summary>
        /// Returns a list of qualified table names to be included in a selects' "FROM" clause.
        /// </summary>
        IList Tables { get; }

        /// <summary>
        /// Returns an expression that identifies the single record instance to be modified.
        /// This expression is an unambiguous object identifier for the desired object, and is
        /// usually expressed using the object IDs, like this:
        ///     I.E. - ("objects.GISObjectId = x AND extractpoints.objectID = y")  etc.
        /// </summary>
        string WhereClause { get; set; }

        /// <summary>
        /// Get a collection of bind variable substitution values for the whereclause sql
        /// </summary>
        IList WhereClauseBindValues { get; }

        /// <summary>
        /// Return a collection of spatial filters.
        /// </summary>
        IList SpatialFilters { get; }

        /// <summary>
        /// Gets or sets whether the "Spatial Filters" should be applied first.
        /// </summary>
        bool ApplySpatialFirst { get; set; }

        /// <summary>
        /// Gets or sets the table joins.
        /// </summary>
        IList<ECTableJoinDefinition> TableJoins { get; set; }

        /// <summary>
        /// Returns a clone of this instance
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        new IECRowSelectionData Clone();
    }
}
