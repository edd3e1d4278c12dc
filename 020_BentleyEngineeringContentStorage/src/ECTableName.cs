namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using Bentley.EngineeringContent.Schema;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;
    using Bentley.Geospatial.Support;

    #region ECTableName

    /// <summary>
    /// Represent a fully qualified name for a table.
    /// </summary>
    public sealed class ECTableName : IECTableName
    {
        private string m_table;
        private string m_schema;
        private string m_catalog;

        /// <summary>
        /// Construct an ECTableName
        /// </summary>
        /// <param name="catalog">The catalog</param>
        /// <param name="schema">The schema</param>
        /// <param name="table">The table</param>
        public ECTableName(string catalog, string schema, string table)
        {
            m_table = table;
            m_schema = schema;
            m_catalog = catalog;
        }

        /// <summary>
        /// Return whether the object is of the same type and all its members are of the same value
        /// </summary>
        /// <param name="obj">The object to test</param>
        /// <returns>True if it's equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            IECTableName ecTableName = obj as IECTableName;

            if (ecTableName == null)
                return false;

            // Table, Schema and Catalog must all match. A null part throws in CompareQuotedNames,
            // so use empty strings for parts that are absent.
            return CompareQuotedNames(this.Table, ecTableName.Table) 
                && CompareQuotedNames(this.Schema, ecTableName.Schema) 
                && CompareQuotedNames(this.Catalog, ecTableName.Catalog);
        }

        private static bool CompareQuotedNames(string sourceName, string targetName)
        {
            // A part wrapped in double quotes is compared exactly only when both sides are quoted;
            // otherwise the comparison ignores case using the current culture. For example "Foo"
            // equals FOO, but "Foo" does not equal "FOO".
            bool sourceQuoted = sourceName.StartsWith(@"""");
            bool targetQuoted = targetName.StartsWith(@"""");

            if (sourceQuoted && targetQuoted)
                return sourceName.Equals(targetName);

            return sourceName.Equals(targetName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        ///  Return the hash code for this object.
        /// </summary>
        /// <returns>The hash code</returns>
        public override int GetHashCode()
        {
            // The hash uses only the upper-cased table name, so names that compare equal ignoring
            // case still hash alike. Quoted names that differ only in case share a hash but are
            // not equal.
            return this.Table.ToUpperInvariant().GetHashCode();
        }

        /// <summary>
        /// Override ToString to return the concatenation(s) of the members.
        /// </summary>
        /// <returns>Catalog.Schema.Table</returns>
        public override string ToString()
        {
            // Catalog must not be null. When it is empty, the result is Schema.Table, for example
            // dbo.Roads.
            if (0 < this.Catalog.Length)
                return this.Catalog + '.' + this.Schema + '.' + this.Table;
            else
                return this.Schema + '.' + this.Table;
        }

        /// <summary>
        /// Table accesor
        /// </summary>
        public string Table { get { return m_table; } }
        /// <summary>
        /// Schema accesor
        /// </summary>
        public string Schema { get { return m_schema; } }
        /// <summary>
        /// Catalog accesor
        /// </summary>
        public string Catalog { get { return m_catalog; } }
    }
    #endregion /// ECTableName
}
