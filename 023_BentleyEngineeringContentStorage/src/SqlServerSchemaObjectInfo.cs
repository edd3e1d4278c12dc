using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;


namespace Bentley.EngineeringContent.Storage.SqlServer
{
    /// <summary>
    /// Every field except m_hasVectorGeometry is set only in the constructor, so Name stays
    /// consistent with Owner and NativeName afterwards.
    /// </summary>
    public class SqlServerSchemaObjectInfo : IECSchemaObjectInfo, IECSchemaObjectId
    {
        private IECNamed m_name;
        private string m_nativeName;
        private string m_catalog;
        private string m_schema;
        private string m_objectType;
        private bool m_hasVectorGeometry;

        /// <summary>
        /// Initializes a new instance of the SchemaObjectInfo class.
        /// </summary>
        /// <param name="catalog">name of the catalog</param>
        /// <param name="schema">name of the schema</param>
        /// <param name="name">name of the object</param>
        /// <param name="objectType">view, table, or topological table (view,table,homogenuous,heterogenuous)</param>
        public SqlServerSchemaObjectInfo(string catalog, string schema, string name, string objectType)
        {
            this.m_nativeName = name;
            this.m_catalog = catalog;
            this.m_schema = schema;
            this.m_objectType = objectType;

            // Name is built once here from Owner and NativeName, so it is "catalog.schema.name";
            // for catalog "Db", schema "dbo" and name "Parts" it is "Db.dbo.Parts". This line must
            // stay after the field assignments, since Owner reads m_catalog and m_schema.
            this.m_name = new ECNamed(Owner + '.' + NativeName, Owner + '.' + NativeName);
        }

        #region IECSchemaObjectInfo members

        /// <summary>
        /// Name of the object represented by this ECSchemaObjectInfo instance.
        /// </summary>
        public IECNamed Name
        {
            get { return this.m_name; }
        }

        /// <summary>
        /// Native name of the data-base table, view or topological metadata table represented by this ECSchemaObjectInfo instance.
        /// </summary>
        public string NativeName
        {
            get { return this.m_nativeName; }
        }

        /// <summary>
        /// Returns the database object type that this instance relates to (view or table)
        /// </summary>
        public string ObjectType
        {
            get { return this.m_objectType; }
        }

        /// <summary>
        /// Gets the fully qualified name of the catalog (Data-Base) that the table, view or topological metadata table represented by this ECSchemaObjectInfo instance belongs to.
        /// </summary>
        public string Owner
        {
            // Owner is rebuilt on each read by joining catalog and schema with a dot, so "Db" and
            // "dbo" give "Db.dbo". A null catalog or schema concatenates as empty text, which
            // leaves a leading or trailing dot.
            get { return this.m_catalog + '.' + m_schema; }
        }

        /// <summary>
        /// Gets the fully qualified schema of the schema catalog (Data-Base) that the table, view or topological metadata table represented by this ECSchemaObjectInfo instance belongs to.
        /// </summary>
        public string Schema
        {
            get { return m_schema; }
        }

        /// <summary>
        /// Gets the fully qualified catalog (Data-Base) name of the catalog (Data-Base) that the table, view or topological metadata table represented by this ECSchemaObjectInfo instance belongs to.
        /// </summary>
        public string Catalog
        {
            get { return this.m_catalog; }
        }
        #endregion


        /// <summary>
        /// This type never holds raster geometry, so the value is always false.
        /// </summary>
        public bool HasRasterGeometry
        {
            get { return false; }
        }

        /// <summary>
        /// Starts out false and is the only member that can change after construction.
        /// </summary>
        public bool HasVectorGeometry
        {
            get { return this.m_hasVectorGeometry; }
            set { this.m_hasVectorGeometry = value; }
        }

        /// <summary>
        /// This type is never topological, whatever objectType was given.
        /// </summary>
        public bool IsTopological
        {
            get { return false; }
        }
    }
}
