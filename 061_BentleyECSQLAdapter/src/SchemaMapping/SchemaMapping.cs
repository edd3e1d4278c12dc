// The adapter's own schema-mapping types (Bentley.EC.SchemaMapping): how an EC schema's classes and
// properties map onto table columns, and the plug-in value processors of multi-column mappings.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Bentley.EC.DBStructure;

namespace Bentley.EC.SchemaMapping
{
    /// <summary>The state of a property's mapping.</summary>
    public enum States
    {
        Mapped,
        Inactive,
        NotMapped
    }

    /// <summary>The comparisons a where clause or a class-specification column makes.</summary>
    public enum ValueComparisonOperation
    {
        EqualsValue,
        NotEqualsValue,
        EqualsValueList,
        NotEqualsValueList,
        LessThan,
        LessOrEqual,
        GreaterThan,
        GreaterOrEqual,
        Like,
        IsNull,
        IsNotNull
    }

    /// <summary>A table's column, named "Table.Column"; two columns are the same when their full names are.</summary>
    public class TableColumn
    {
        public TableColumn()
        {
        }

        public TableColumn(string tableName, string columnName)
        {
            TableName = tableName;
            ColumnName = columnName;
        }

        /// <summary>Parses "Table.Column"; a name without both parts is refused.</summary>
        public TableColumn(string fullName)
        {
            if (fullName == null)
                throw new ArgumentNullException("fullName");
            int dot = fullName.LastIndexOf('.');
            if (dot <= 0 || dot == fullName.Length - 1)
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a Table.Column name.", fullName), "fullName");
            TableName = fullName.Substring(0, dot);
            ColumnName = fullName.Substring(dot + 1);
        }

        public string TableName { get; set; }
        public string ColumnName { get; set; }

        public string FullName
        {
            get { return TableName + "." + ColumnName; }
        }

        public bool Empty
        {
            get { return string.IsNullOrEmpty(TableName) || string.IsNullOrEmpty(ColumnName); }
        }

        public override bool Equals(object obj)
        {
            TableColumn other = obj as TableColumn;
            return other != null && string.Equals(FullName, other.FullName, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(FullName);
        }

        public override string ToString()
        {
            return FullName;
        }
    }

    /// <summary>A column with a value written as SQL text (a quoted string or a number).</summary>
    public class TableColumnWithValue : TableColumn
    {
        public TableColumnWithValue(string tableName, string columnName, string value)
            : base(tableName, columnName)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    /// <summary>A column whose value tells which class a row of a shared table belongs to.</summary>
    public class ClassSpecificationColumn : TableColumnWithValue
    {
        public ClassSpecificationColumn(string tableName, string columnName, ValueComparisonOperation comparisonOperation, string value)
            : base(tableName, columnName, value)
        {
            ComparisonOperation = comparisonOperation;
        }

        public ValueComparisonOperation ComparisonOperation { get; set; }
    }

    /// <summary>A list of columns.</summary>
    public class ListOfColumns : List<TableColumn>
    {
        public void Add(IEnumerable<TableColumn> columns)
        {
            AddRange(columns);
        }

        public bool Empty
        {
            get { return Count == 0; }
        }
    }

    /// <summary>
    /// One value kept in one or more columns; with more than one column, the named processor splits the
    /// value before a commit and joins the columns' values after a select.
    /// </summary>
    public class MultiFieldMap
    {
        private readonly ListOfColumns m_columns = new ListOfColumns();
        private Dictionary<string, string> m_processorParameters = new Dictionary<string, string>();

        public ListOfColumns Columns
        {
            get { return m_columns; }
        }

        public string TableColumnProcessor { get; set; }

        public Dictionary<string, string> ProcessorParameters
        {
            get { return m_processorParameters; }
            set { m_processorParameters = value ?? new Dictionary<string, string>(); }
        }

        public bool IsReadOnly { get; set; }

        public bool Empty
        {
            get { return m_columns.Count == 0; }
        }

        public void Fill(MultiFieldMap map)
        {
            m_columns.AddRange(map.Columns);
            TableColumnProcessor = map.TableColumnProcessor;
            m_processorParameters = new Dictionary<string, string>(map.ProcessorParameters);
        }

        public void Fill(ListOfColumns columns)
        {
            m_columns.AddRange(columns);
        }

        public void Reset()
        {
            m_columns.Clear();
            TableColumnProcessor = null;
            m_processorParameters = new Dictionary<string, string>();
        }
    }

    /// <summary>The mapping of one EC property.</summary>
    public class ECPropertyMap : MultiFieldMap
    {
        public ECPropertyMap(string propertyName)
        {
            ECPropertyName = propertyName;
            State = States.Mapped;
        }

        public string ECPropertyName { get; private set; }
        public States State { get; set; }
    }

    /// <summary>A class's property mappings by property name.</summary>
    public class ECPropertyMapCollection : KeyedCollection<string, ECPropertyMap>
    {
        protected override string GetKeyForItem(ECPropertyMap item)
        {
            return item.ECPropertyName;
        }

        public bool ContainsMap(string propertyName)
        {
            return Contains(propertyName);
        }
    }

    /// <summary>The mapping of an instance's identity.</summary>
    public class ECInstanceMap
    {
        private readonly MultiFieldMap m_id = new MultiFieldMap();

        public MultiFieldMap ID
        {
            get { return m_id; }
        }
    }

    /// <summary>What an insert needs besides the values: key generators and fixed column values per table.</summary>
    public class InsertStatementSettings
    {
        private readonly Dictionary<string, string> m_primaryKeyGenerators = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, TableColumnWithValue> m_obligatoryDefaultValues = new Dictionary<string, TableColumnWithValue>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Table name to the key generator's name (or one of SQLBuilderConstants' markers).</summary>
        public Dictionary<string, string> PrimaryKeyGenerators
        {
            get { return m_primaryKeyGenerators; }
        }

        /// <summary>Column full name to the value every insert writes there.</summary>
        public Dictionary<string, TableColumnWithValue> ObligatoryDefaultValues
        {
            get { return m_obligatoryDefaultValues; }
        }
    }

    /// <summary>
    /// The mapping of one EC class onto tables: its identity columns, its properties' columns, the ID
    /// columns of further tables joined by ID, and the constant columns that mark its rows in a shared table.
    /// </summary>
    public class ECClassMap
    {
        private readonly ECInstanceMap m_instance = new ECInstanceMap();
        private readonly ECPropertyMapCollection m_propertyMaps = new ECPropertyMapCollection();
        private readonly ListOfColumns m_instanceIDColumns = new ListOfColumns();
        private readonly Dictionary<TableColumn, TableColumn> m_joinedWithIDColumnsMap = new Dictionary<TableColumn, TableColumn>();
        private readonly InsertStatementSettings m_insertStatement = new InsertStatementSettings();
        private readonly Dictionary<string, ClassSpecificationColumn> m_constantColumns = new Dictionary<string, ClassSpecificationColumn>(StringComparer.OrdinalIgnoreCase);

        public ECClassMap(string schemaName, string className, string databaseName)
        {
            SchemaName = schemaName;
            ECClassName = className;
            DatabaseName = databaseName;
        }

        public string SchemaName { get; private set; }
        public string ECClassName { get; private set; }
        public string DatabaseName { get; set; }

        public string FullName
        {
            get { return BuildFullName(SchemaName, ECClassName); }
        }

        public ECInstanceMap Instance
        {
            get { return m_instance; }
        }

        public ECPropertyMapCollection PropertyMaps
        {
            get { return m_propertyMaps; }
        }

        /// <summary>The ID columns of the further tables the class spans.</summary>
        public ListOfColumns InstanceIDColumns
        {
            get { return m_instanceIDColumns; }
        }

        /// <summary>A further table's ID column to the ID column of the class's own table that it repeats.</summary>
        public Dictionary<TableColumn, TableColumn> JoinedWithIDColumnsMap
        {
            get { return m_joinedWithIDColumnsMap; }
        }

        public InsertStatementSettings InsertStatement
        {
            get { return m_insertStatement; }
        }

        /// <summary>Column name to the class-specification column that marks the class's rows.</summary>
        public Dictionary<string, ClassSpecificationColumn> ConstantColumns
        {
            get { return m_constantColumns; }
        }

        /// <summary>The table the class's identity (or else its first property) is kept in.</summary>
        public string MainTable
        {
            get
            {
                if (!m_instance.ID.Empty)
                    return m_instance.ID.Columns[0].TableName;
                foreach (ECPropertyMap map in m_propertyMaps)
                    if (!map.Empty)
                        return map.Columns[0].TableName;
                return null;
            }
        }

        public static string BuildFullName(string schemaName, string className)
        {
            return schemaName + ":" + className;
        }

        public static string GetSchemaName(string fullName)
        {
            int colon = fullName.LastIndexOf(':');
            return colon < 0 ? string.Empty : fullName.Substring(0, colon);
        }

        public static string GetClassName(string fullName)
        {
            return fullName.Substring(fullName.LastIndexOf(':') + 1);
        }

        public override string ToString()
        {
            return FullName;
        }
    }

    /// <summary>
    /// The mapping of a relationship class: its own columns, and the columns that hold the source's and
    /// target's keys (empty where they are the endpoints' ID columns).
    /// </summary>
    public class ECRelationshipMap : ECClassMap
    {
        private readonly ListOfColumns m_sourceKey = new ListOfColumns();
        private readonly ListOfColumns m_targetKey = new ListOfColumns();

        public ECRelationshipMap(string schemaName, string className, string databaseName)
            : base(schemaName, className, databaseName)
        {
        }

        /// <summary>Whether the relationship is kept as a foreign key on an endpoint's rows rather than as rows of its own.</summary>
        public bool IsFKRelationship { get; set; }

        public ListOfColumns SourceKey
        {
            get { return m_sourceKey; }
        }

        public ListOfColumns TargetKey
        {
            get { return m_targetKey; }
        }
    }

    /// <summary>
    /// One mapping over several classes that share a table: a row is read once and given to the class
    /// whose class-specification columns it matches.
    /// </summary>
    public class ECPolymorphicClassMap : ECClassMap
    {
        private readonly List<ECClassMap> m_classMaps;
        private readonly Dictionary<string, ClassSpecificationColumn> m_classSpecificationColumns = new Dictionary<string, ClassSpecificationColumn>(StringComparer.OrdinalIgnoreCase);

        public ECPolymorphicClassMap(string className, List<ECClassMap> classMaps, DatabaseCollection databases)
            : base(classMaps[0].SchemaName, className, classMaps[0].DatabaseName)
        {
            m_classMaps = new List<ECClassMap>(classMaps);
            Instance.ID.Fill(classMaps[0].Instance.ID);
            foreach (ECClassMap classMap in classMaps)
            {
                foreach (ECPropertyMap propertyMap in classMap.PropertyMaps)
                    if (!PropertyMaps.Contains(propertyMap.ECPropertyName))
                        PropertyMaps.Add(propertyMap);
                foreach (KeyValuePair<string, ClassSpecificationColumn> column in classMap.ConstantColumns)
                    if (!m_classSpecificationColumns.ContainsKey(column.Key))
                        m_classSpecificationColumns.Add(column.Key, column.Value);
            }
        }

        public List<ECClassMap> ClassMaps
        {
            get { return m_classMaps; }
        }

        public Dictionary<string, ClassSpecificationColumn> ClassSpecificationColumns
        {
            get { return m_classSpecificationColumns; }
        }

        /// <summary>Classes can share one mapping when they live in one table of one database and each has the columns that tell its rows apart.</summary>
        public static bool CanCreatePolymorphicMapping(List<ECClassMap> classMaps)
        {
            if (classMaps == null || classMaps.Count < 2)
                return false;
            string database = classMaps[0].DatabaseName, table = classMaps[0].MainTable;
            foreach (ECClassMap classMap in classMaps)
            {
                if (classMap is ECRelationshipMap || classMap.ConstantColumns.Count == 0 || classMap.InstanceIDColumns.Count > 0)
                    return false;
                if (!string.Equals(classMap.DatabaseName, database, StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(classMap.MainTable, table, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }
    }

    /// <summary>The class mappings of a schema by class full name ("Schema:Class").</summary>
    public class ECClassMapCollection : KeyedCollection<string, ECClassMap>
    {
        protected override string GetKeyForItem(ECClassMap item)
        {
            return item.FullName;
        }

        public bool ContainsMap(string fullName)
        {
            return Contains(fullName);
        }
    }

    /// <summary>The mapping of an EC schema.</summary>
    public class ECSchemaMap
    {
        private readonly ECClassMapCollection m_classMaps = new ECClassMapCollection();

        public ECSchemaMap(string schemaFullName)
        {
            ECSchemaFullName = schemaFullName;
        }

        public string ECSchemaFullName { get; private set; }

        public ECClassMapCollection ClassMaps
        {
            get { return m_classMaps; }
        }
    }

    /// <summary>Picks one of several class mappings that all fit a row.</summary>
    public delegate ECClassMap MappingConflictResolution(List<ECClassMap> classMaps);

    /// <summary>Joins the values of a multi-column mapping into one value, and splits it again.</summary>
    public interface ITableColumnProcessor
    {
        object ProcessAfterSelect(ListOfColumns columns, List<object> columnValues, Dictionary<string, string> parameters);
        List<object> ProcessBeforeCommit(ListOfColumns columns, object value, Dictionary<string, string> parameters);
    }

    /// <summary>
    /// Finds an implementation of T by name: one registered under the name, else the type the name gives
    /// (an assembly-qualified type name), made with its default constructor. Null where there is none.
    /// </summary>
    public class InterfaceImplementationsManager<T> where T : class
    {
        private static readonly InterfaceImplementationsManager<T> s_instance = new InterfaceImplementationsManager<T>();
        private readonly Dictionary<string, T> m_implementations = new Dictionary<string, T>();

        public static InterfaceImplementationsManager<T> Instance
        {
            get { return s_instance; }
        }

        public void Register(string name, T implementation)
        {
            lock (m_implementations)
                m_implementations[name] = implementation;
        }

        public T GetImplementationInstance(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            lock (m_implementations)
            {
                T implementation;
                if (m_implementations.TryGetValue(name, out implementation))
                    return implementation;
                Type type = Type.GetType(name, false);
                if (type == null || !typeof(T).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
                    return null;
                implementation = (T)Activator.CreateInstance(type);
                m_implementations[name] = implementation;
                return implementation;
            }
        }
    }
}
