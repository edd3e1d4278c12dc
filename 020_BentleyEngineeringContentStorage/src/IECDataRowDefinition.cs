namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Collections;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;

    ///<summary>
    ///This is an interface for a container that specifies a schema of a set of name/value pairs.
    ///</summary>
    public interface IECDataRowDefinition : ICloneable, IECDump
    {
        /// <summary>
        /// Column information for the Columns contained by exported by this IECDataRow
        /// </summary>
        IList Columns { get; }

        /// <summary>
        /// Get the integer-index of the column by its name.
        /// </summary>
        /// <param name="columnName">The column name to lookup</param>
        /// <returns>The column index or -1 if the column does not belong to the table instance.</returns>
        int GetColumnIndexByName(string columnName);

        /// <summary>
        /// Creates a new <see cref="IECDataRow"/> for this definition
        /// </summary>
        /// <returns>A new <see cref="IECDataRow"/>.</returns>
        IECDataRow CreateRow();

        /// <summary>
        /// Returns a clone of itself
        /// </summary>
        /// <returns>A clone of itself.</returns>
        IECDataRowDefinition Clone();
    }
}
