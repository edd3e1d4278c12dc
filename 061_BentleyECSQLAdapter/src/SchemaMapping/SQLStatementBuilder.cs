// The adapter's own SQL builder (Bentley.EC.SchemaMapping.SQLBuilder): builds the SELECT, COUNT, INSERT,
// UPDATE and DELETE statements of a class mapping, with '?' parameters (values, or references to the
// instance's column values).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Bentley.EC.DBStructure;
using Bentley.EC.SchemaMapping;

namespace Bentley.EC.SchemaMapping.SQLBuilder
{
    /// <summary>What a statement does.</summary>
    public enum CommitOperationType
    {
        /// <summary>
        /// Insert, Update and Delete are the commit kinds GetStatementsByType accepts; passing
        /// Select there throws, and every select and count statement carries Select as its type.
        /// </summary>
        Insert,
        Update,
        Delete,
        Select
    }

    /// <summary>How the SQL of one database is written: identifier quotes, the AS keyword, join brackets, parameter prefix.</summary>
    public class DBOptions
    {
        /// <summary>
        /// By default names are wrapped in double quotes and the AS keyword is on; join bracketing
        /// stays off and ParameterPrefix stays null until set.
        /// </summary>
        public DBOptions()
        {
            LeftAsQuote = "\"";
            RightAsQuote = "\"";
            UseAsKeyword = true;
        }

        /// <summary>
        /// QuoteName puts these around each table and column name, so with the defaults a table
        /// Pipe becomes "Pipe".
        /// </summary>
        public string LeftAsQuote { get; set; }
        public string RightAsQuote { get; set; }
        public bool UseAsKeyword { get; set; }
        /// <summary>
        /// When true, Join wraps each INNER JOIN in parentheses, so two further tables give ((A
        /// INNER JOIN B ON ...) INNER JOIN C ON ...).
        /// </summary>
        public bool EncloseJoinsWithParentheses { get; set; }
        public string ParameterPrefix { get; set; }
    }

    /// <summary>A statement, what it does, the table it works on and its parameters in order.</summary>
    public class StatementAndParams
    {
        private readonly List<object> m_parameters;

        public StatementAndParams(string statement, CommitOperationType statementType, string queriedTable, List<object> parameters)
        {
            Statement = statement;
            StatementType = statementType;
            QueriedTable = queriedTable;
            // A null list becomes an empty one, so Parameters and GetArrayOfParameters never
            // return null.
            m_parameters = parameters ?? new List<object>();
        }

        public string Statement { get; private set; }
        public CommitOperationType StatementType { get; private set; }
        public string QueriedTable { get; private set; }

        /// <summary>
        /// Returns the list itself, not a copy, so adding to it changes what the preview and the
        /// parameter array see.
        /// </summary>
        public List<object> Parameters
        {
            get { return m_parameters; }
        }

        /// <summary>
        /// A new array in '?' order; later changes to Parameters do not reach it.
        /// </summary>
        public object[] GetArrayOfParameters()
        {
            return m_parameters.ToArray();
        }

        /// <summary>The statement with each parameter written in its place.</summary>
        public string GetStatementPreview()
        {
            StringBuilder preview = new StringBuilder();
            int index = 0;
            // Walks the statement one character at a time and replaces the n-th '?' with the n-th
            // parameter; once the parameters run out, any further '?' stays as written.
            foreach (char c in Statement)
            {
                if (c == '?' && index < m_parameters.Count)
                {
                    object value = m_parameters[index++];
                    // A null parameter prints NULL and a string is put in single quotes. Any other
                    // value goes through invariant-culture conversion, so 2.5 prints as 2.5
                    // whatever the machine's locale.
                    preview.Append(value == null ? "NULL" : value is string ? "'" + value + "'" : Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                else
                    preview.Append(c);
            }
            return preview.ToString();
        }

        /// <summary>
        /// Debug text is the filled-in preview rather than the raw statement with '?' marks.
        /// </summary>
        public override string ToString()
        {
            return GetStatementPreview();
        }
    }

    /// <summary>Key generator names with a meaning of their own.</summary>
    public static class SQLBuilderConstants
    {
        /// <summary>
        /// BuildInsert compares a table's generator name with this marker; on a match, that table's
        /// INSERT lists no ID columns.
        /// </summary>
        public const string PKIsGeneratedByDatabase = "PKIsGeneratedByDatabase";
        /// <summary>
        /// Only PKIsGeneratedByDatabase drops ID columns, so a table with this marker keeps its ID
        /// columns in the INSERT, the same as any named generator.
        /// </summary>
        public const string PKIsGeneratedByUpperLayer = "PKIsGeneratedByUpperLayer";
    }

    /// <summary>A statement could not be built.</summary>
    [Serializable]
    public class SQLStatementBuilderException : Exception
    {
        /// <summary>
        /// Raised for mappings that cannot yield a statement: no column to select, no table, a
        /// further table not joined by ID, a row with no ID column, a commit of type Select, or a
        /// count of values that does not match the columns.
        /// </summary>
        public SQLStatementBuilderException(string message) : base(message) { }
    }

    /// <summary>Gives the name a table is queried under.</summary>
    public delegate string SubstituteTableName(string tableName);
    /// <summary>Changes a where clause's SQL text.</summary>
    public delegate string ModifyWhereClause(ECClassMap classMap, string whereClause);
    /// <summary>Changes a class's where clause before it becomes SQL.</summary>
    public delegate TokenSequence ModifyTokenSequence(ECClassMap classMap, TokenSequence whereTokenSequence);
    /// <summary>A condition ANDed onto every select of a class.</summary>
    public delegate TokenSequence AdditionalWhereClause(ECClassMap classMap);
    /// <summary>Columns selected with a class besides its mapped ones.</summary>
    public delegate ListOfColumns AdditionalColumns(ECClassMap classMap);

    /// <summary>Where conditions and endpoint keys shared by the builder and its callers.</summary>
    public static class SQLBuilderHelper
    {
        /// <summary>"(c1 = ? AND c2 = ?)" for a multi-column mapping, one value per column.</summary>
        public static TokenSequence BuildWhereForMultiFieldMapping(MultiFieldMap map, List<object> values)
        {
            // The number of values must equal the number of columns. A null list is reported as 0
            // values, so 3 values for 2 columns throws "3 values are given for 2 columns."
            if (values == null || values.Count != map.Columns.Count)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "{0} values are given for {1} columns.", values == null ? 0 : values.Count, map.Columns.Count));
            TokenSequence result = new TokenSequence();
            for (int i = 0; i < map.Columns.Count; i++)
            {
                if (i > 0)
                    result.AppendLogicalOperator("AND");
                result.AppendTableColumn(map.Columns[i]);
                // A null value becomes IS NULL and adds no value token, so values {5, null} give
                // c1 = 5 AND c2 IS NULL with one value.
                result.AppendRelationalOperator(values[i] == null ? ValueComparisonOperation.IsNull : ValueComparisonOperation.EqualsValue);
                if (values[i] != null)
                    result.AppendValue(values[i]);
            }
            return result;
        }

        /// <summary>The columns that hold a relationship's source key (the source's ID columns where the relationship names none).</summary>
        public static MultiFieldMap GetSourceKey(ECRelationshipMap relationshipMap, ECClassMap sourceMap)
        {
            return GetKey(relationshipMap.SourceKey, sourceMap);
        }

        public static MultiFieldMap GetTargetKey(ECRelationshipMap relationshipMap, ECClassMap targetMap)
        {
            return GetKey(relationshipMap.TargetKey, targetMap);
        }

        /// <summary>
        /// Starts from a copy of the endpoint's ID mapping, with its columns, processor and
        /// processor parameters. A non-empty relationship key then replaces only the columns and
        /// keeps the ID's processor and parameters. An empty key yields the endpoint's ID columns;
        /// a key [Rel.SrcId] yields just that column.
        /// </summary>
        private static MultiFieldMap GetKey(ListOfColumns key, ECClassMap endpointMap)
        {
            MultiFieldMap map = new MultiFieldMap();
            // Fill adds the columns to the new map's own list, so the Clear below leaves the
            // endpoint's ID columns intact.
            map.Fill(endpointMap.Instance.ID);
            if (!key.Empty)
            {
                map.Columns.Clear();
                map.Columns.AddRange(key);
            }
            return map;
        }
    }

    /// <summary>
    /// Builds the statements of class mappings for one database. Each class's rows are in its main table
    /// (that of its ID columns), and in further tables whose ID columns repeat the main ones.
    /// </summary>
    public class SQLStatementBuilder
    {
        private readonly DatabaseCollection m_databases;
        private readonly DBOptions m_options;

        public SQLStatementBuilder(DatabaseCollection databases, DBOptions options)
        {
            m_databases = databases;
            // Null options fall back to the defaults: double-quoted names and no join brackets.
            m_options = options ?? new DBOptions();
        }

        /// <summary>
        /// QuoteTable applies this to every table name, so SELECT columns, FROM, joins and commits
        /// all use the substitute. GetTables, BuildIdJoinCondition and the join checks still
        /// compare the mapping's own names.
        /// </summary>
        public SubstituteTableName SubstituteTableNameDelegate { get; set; }
        /// <summary>
        /// Receives the caller's where sequence, which may be null, before it becomes SQL, and may
        /// replace it. A null or empty result means no caller condition.
        /// </summary>
        public ModifyTokenSequence ModifyTokenSequenceDelegate { get; set; }
        /// <summary>
        /// Its condition is ANDed after the caller's one. Only selects and counts use it, not
        /// commits.
        /// </summary>
        public AdditionalWhereClause AdditionalWhereClauseDelegate { get; set; }
        /// <summary>
        /// The columns it returns are appended after the standard ones in every select built by
        /// BuildSelect, relationship selects included.
        /// </summary>
        public AdditionalColumns AdditionalColumnsDelegate { get; set; }

        public DBOptions Options
        {
            get { return m_options; }
        }

        #region names
        /// <summary>
        /// Wraps the name with the configured quotes exactly as given; with both quotes empty the
        /// name is used bare.
        /// </summary>
        public string QuoteName(string name)
        {
            return m_options.LeftAsQuote + name + m_options.RightAsQuote;
        }

        public string QuoteTable(string tableName)
        {
            if (SubstituteTableNameDelegate != null)
                tableName = SubstituteTableNameDelegate(tableName);
            return QuoteName(tableName);
        }

        /// <summary>
        /// Selects and join conditions use this table-qualified form, such as "Pipe"."Diameter".
        /// INSERT, UPDATE and DELETE name a single table, so they use bare QuoteName column names.
        /// </summary>
        public string QuoteColumn(TableColumn column)
        {
            return QuoteTable(column.TableName) + "." + QuoteName(column.ColumnName);
        }
        #endregion

        #region columns
        /// <summary>The tables a class spans: its main table first, then those of its further ID columns and properties.</summary>
        private static List<string> GetTables(ECClassMap classMap)
        {
            // Order matters: BuildFrom starts the FROM with the first entry and joins the rest by
            // ID, so the ID's table must come first. Inactive and unmapped properties add no
            // table.
            List<string> tables = new List<string>();
            AddTables(tables, classMap.Instance.ID.Columns);
            AddTables(tables, classMap.InstanceIDColumns);
            foreach (ECPropertyMap propertyMap in classMap.PropertyMaps)
                if (propertyMap.State == States.Mapped)
                    AddTables(tables, propertyMap.Columns);
            return tables;
        }

        private static void AddTables(List<string> tables, IEnumerable<TableColumn> columns)
        {
            // Table names are matched ignoring case, and the first spelling met is the one kept.
            foreach (TableColumn column in columns)
                if (!tables.Exists(t => string.Equals(t, column.TableName, StringComparison.OrdinalIgnoreCase)))
                    tables.Add(column.TableName);
        }

        private static void AddColumns(ListOfColumns list, IEnumerable<TableColumn> columns)
        {
            // Duplicates are skipped. Contains uses TableColumn.Equals, which compares
            // Table.Column full names ignoring case.
            foreach (TableColumn column in columns)
                if (!list.Contains(column))
                    list.Add(column);
        }

        /// <summary>
        /// The columns a select of the class reads, in order: the ID columns, then those of each mapped
        /// property (of the selected ones, where properties are named), then a shared table's
        /// class-specification columns.
        /// </summary>
        public ListOfColumns GetClassMapStdColumns(ECClassMap classMap, ICollection<string> selectedProperties)
        {
            ListOfColumns columns = new ListOfColumns();
            // ID columns always lead the list, whichever properties are selected.
            AddColumns(columns, classMap.Instance.ID.Columns);
            foreach (ECPropertyMap propertyMap in classMap.PropertyMaps)
            {
                if (propertyMap.State != States.Mapped)
                    continue;
                // A null selectedProperties means every mapped property. An empty collection
                // selects only the ID columns and, for a shared table, the specification columns.
                if (selectedProperties != null && !selectedProperties.Contains(propertyMap.ECPropertyName))
                    continue;
                AddColumns(columns, propertyMap.Columns);
            }
            // A shared-table mapping also reads its class-specification columns, so each row can
            // be matched to the class it belongs to.
            ECPolymorphicClassMap polymorphicMap = classMap as ECPolymorphicClassMap;
            if (polymorphicMap != null)
                foreach (ClassSpecificationColumn column in polymorphicMap.ClassSpecificationColumns.Values)
                    AddColumns(columns, new TableColumn[] { column });
            return columns;
        }

        /// <summary>The columns selected besides the mapped ones (those the AdditionalColumns delegate gives).</summary>
        public ListOfColumns GetClassMapExColumns(ECClassMap classMap)
        {
            ListOfColumns columns = new ListOfColumns();
            if (AdditionalColumnsDelegate != null)
            {
                // A null result adds nothing. Duplicates within the result are dropped.
                ListOfColumns additional = AdditionalColumnsDelegate(classMap);
                if (additional != null)
                    AddColumns(columns, additional);
            }
            return columns;
        }

        /// <summary>A relationship's own columns, then its source and target keys.</summary>
        public ListOfColumns GetRelationshipMapStdColumns(ECRelationshipMap relationshipMap, ECClassMap sourceMap, ECClassMap targetMap)
        {
            // The relationship's own ID and property columns come first, then any key columns not
            // already among them. Where the relationship names no key, the key is the endpoint's
            // ID columns.
            ListOfColumns columns = GetClassMapStdColumns(relationshipMap, null);
            AddColumns(columns, SQLBuilderHelper.GetSourceKey(relationshipMap, sourceMap).Columns);
            AddColumns(columns, SQLBuilderHelper.GetTargetKey(relationshipMap, targetMap).Columns);
            return columns;
        }
        #endregion

        #region select
        public StatementAndParams GetSelectStatement(ECClassMap classMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, TokenSequence whereTokenSequence)
        {
            // Selects all mapped properties, ID columns included.
            return BuildSelect(classMap, GetClassMapStdColumns(classMap, null), joinClassMaps, whereTokenSequence);
        }

        public StatementAndParams GetSelectStatement(ECClassMap classMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, TokenSequence whereTokenSequence, ICollection<string> selectedProperties, bool selectIds)
        {
            ListOfColumns columns = GetClassMapStdColumns(classMap, selectedProperties);
            // The ID columns are removed after the property columns are gathered. An ID column
            // that a property also maps is therefore dropped as well, because the list holds it
            // only once.
            if (!selectIds)
                foreach (TableColumn column in classMap.Instance.ID.Columns)
                    columns.Remove(column);
            return BuildSelect(classMap, columns, joinClassMaps, whereTokenSequence);
        }

        public StatementAndParams GetSelectStatement(ECRelationshipMap relationshipMap, ECClassMap sourceMap, ECClassMap targetMap, TokenSequence whereTokenSequence)
        {
            // Relationship selects join no other classes.
            return BuildSelect(relationshipMap, GetRelationshipMapStdColumns(relationshipMap, sourceMap, targetMap), null, whereTokenSequence);
        }

        /// <summary>SELECT COUNT(*) of the class's rows that meet the condition.</summary>
        public StatementAndParams GetCountStatement(ECClassMap classMap, TokenSequence whereTokenSequence)
        {
            List<object> parameters = new List<object>();
            // FROM is built before WHERE, the same order as in the SQL text, and both write into
            // one shared parameter list.
            string from = BuildFrom(classMap, null, parameters);
            string sql = "SELECT COUNT(*) FROM " + from + BuildWhere(classMap, whereTokenSequence, parameters);
            return new StatementAndParams(sql, CommitOperationType.Select, classMap.MainTable, parameters);
        }

        private StatementAndParams BuildSelect(ECClassMap classMap, ListOfColumns columns, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, TokenSequence whereTokenSequence)
        {
            List<string> names = new List<string>();
            foreach (TableColumn column in columns)
                names.Add(QuoteColumn(column));
            foreach (TableColumn column in GetClassMapExColumns(classMap))
                names.Add(QuoteColumn(column));
            // Throws only when neither the standard columns nor the additional columns give
            // anything to read.
            if (names.Count == 0)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "The class {0} maps no column to select.", classMap.FullName));

            List<object> parameters = new List<object>();
            string from = BuildFrom(classMap, joinClassMaps, parameters);
            // With ID Pipe.Id, property Pipe.Diameter and no further tables, this gives SELECT
            // "Pipe"."Id", "Pipe"."Diameter" FROM "Pipe" followed by any WHERE.
            string sql = "SELECT " + string.Join(", ", names.ToArray()) + " FROM " + from + BuildWhere(classMap, whereTokenSequence, parameters);
            return new StatementAndParams(sql, CommitOperationType.Select, classMap.MainTable, parameters);
        }

        /// <summary>The main table joined with the class's further tables on their ID columns, and with the mapped joins' classes.</summary>
        private string BuildFrom(ECClassMap classMap, Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, List<object> parameters)
        {
            List<string> tables = GetTables(classMap);
            if (tables.Count == 0)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "The class {0} maps no table.", classMap.FullName));
            string from = QuoteTable(tables[0]);
            // joined holds every table already in the FROM, by mapping name, so a mapped join onto
            // one of them is not added a second time.
            List<string> joined = new List<string>(tables.GetRange(0, 1));
            for (int i = 1; i < tables.Count; i++)
            {
                // Each further table is joined with INNER JOIN on its ID columns, so an instance
                // with no row in any one of those tables is left out of the result.
                from = Join(from, tables[i], BuildIdJoinCondition(classMap, tables[i]));
                joined.Add(tables[i]);
            }

            Dictionary<ECClassMap, TokenSequence> joins;
            // Only joins listed under this exact class are used. The inner dictionary maps each
            // joined class to its ON condition.
            if (joinClassMaps != null && joinClassMaps.TryGetValue(classMap, out joins))
            {
                foreach (KeyValuePair<ECClassMap, TokenSequence> join in joins)
                {
                    // A joined class with no main table, or whose table is already in the FROM, is
                    // skipped along with its condition.
                    string table = join.Key.MainTable;
                    if (table == null || joined.Exists(t => string.Equals(t, table, StringComparison.OrdinalIgnoreCase)))
                        continue;
                    // A null or empty condition becomes 1 = 1, an inner join that pairs every row
                    // of both sides.
                    from = Join(from, table, join.Value == null || join.Value.Length == 0 ? "1 = 1" : join.Value.ToSql(this, parameters));
                    joined.Add(table);
                }
            }
            return from;
        }

        private string Join(string left, string table, string condition)
        {
            string join = left + " INNER JOIN " + QuoteTable(table) + " ON " + condition;
            // With brackets on, one join reads ("A" INNER JOIN "B" ON cond), and the next join
            // wraps that whole text again.
            return m_options.EncloseJoinsWithParentheses ? "(" + join + ")" : join;
        }

        private string BuildIdJoinCondition(ECClassMap classMap, string table)
        {
            List<string> conditions = new List<string>();
            // Keeps the pairs whose first column, a further table's ID column, lies in this table,
            // and equates it to the ID column it repeats. Several pairs are ANDed into a composite
            // condition.
            foreach (KeyValuePair<TableColumn, TableColumn> pair in classMap.JoinedWithIDColumnsMap)
                if (string.Equals(pair.Key.TableName, table, StringComparison.OrdinalIgnoreCase))
                    conditions.Add(QuoteColumn(pair.Key) + " = " + QuoteColumn(pair.Value));
            // Without a pair the ON clause would be empty, so this throws instead.
            if (conditions.Count == 0)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "The table {0} of the class {1} is not joined to its main table by ID.", table, classMap.FullName));
            return string.Join(" AND ", conditions.ToArray());
        }

        private string BuildWhere(ECClassMap classMap, TokenSequence whereTokenSequence, List<object> parameters)
        {
            TokenSequence where = whereTokenSequence;
            // The delegate runs even when the caller passes null, so it can supply a condition of
            // its own.
            if (ModifyTokenSequenceDelegate != null)
                where = ModifyTokenSequenceDelegate(classMap, where);
            List<string> conditions = new List<string>();
            // Each part is put in parentheses before ANDing, so an OR inside one part cannot bind
            // across to another.
            if (where != null && where.Length > 0)
                conditions.Add("(" + where.ToSql(this, parameters) + ")");
            if (AdditionalWhereClauseDelegate != null)
            {
                TokenSequence additional = AdditionalWhereClauseDelegate(classMap);
                if (additional != null && additional.Length > 0)
                    conditions.Add("(" + additional.ToSql(this, parameters) + ")");
            }
            // Constant columns limit a single class's select to its own rows in a shared table. A
            // shared-table mapping skips them, because its rows belong to several classes and are
            // told apart after reading.
            if (!(classMap is ECPolymorphicClassMap))
                foreach (ClassSpecificationColumn column in classMap.ConstantColumns.Values)
                    conditions.Add(BuildConstantCondition(column));
            // A caller condition plus one constant column Kind = 3 gives WHERE (caller SQL) AND
            // "Pipe"."Kind" = 3. With no conditions the result is empty text and no WHERE is
            // written.
            return conditions.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conditions.ToArray());
        }

        /// <summary>A class-specification column's own condition; its value is SQL text of the mapping.</summary>
        private string BuildConstantCondition(ClassSpecificationColumn column)
        {
            string name = QuoteColumn(column);
            switch (column.ComparisonOperation)
            {
                case ValueComparisonOperation.IsNull: return name + " IS NULL";
                case ValueComparisonOperation.IsNotNull: return name + " IS NOT NULL";
                // The value is inserted as written, so for the list cases it must already be
                // comma-separated SQL literals: 1, 2 gives IN (1, 2).
                case ValueComparisonOperation.EqualsValueList: return name + " IN (" + column.Value + ")";
                case ValueComparisonOperation.NotEqualsValueList: return name + " NOT IN (" + column.Value + ")";
                // Other operators take their SQL text from RelationalOperatorToken, and the value
                // follows as written.
                default: return name + " " + new RelationalOperatorToken(column.ComparisonOperation).Sql + " " + column.Value;
            }
        }
        #endregion

        #region commit
        /// <summary>
        /// The statements that insert, update or delete an instance of the class, one per table it spans
        /// (deletes from the further tables first). Their parameters reference the columns whose values
        /// the instance gives.
        /// </summary>
        public List<StatementAndParams> GetStatementsByType(CommitOperationType type, ECClassMap classMap, ECClassMap sourceMap, ECClassMap targetMap)
        {
            ECRelationshipMap relationshipMap = classMap as ECRelationshipMap;
            ListOfColumns keyColumns = new ListOfColumns();
            // Key columns are added only when the class is a relationship and both endpoint
            // mappings are given; otherwise a relationship is committed like a plain class.
            if (relationshipMap != null && sourceMap != null && targetMap != null)
            {
                AddColumns(keyColumns, SQLBuilderHelper.GetSourceKey(relationshipMap, sourceMap).Columns);
                AddColumns(keyColumns, SQLBuilderHelper.GetTargetKey(relationshipMap, targetMap).Columns);
            }

            // Tables that hold only key columns are appended after the class's own tables, so each
            // of them also gets a statement.
            List<string> tables = GetTables(classMap);
            foreach (TableColumn column in keyColumns)
                if (!tables.Exists(t => string.Equals(t, column.TableName, StringComparison.OrdinalIgnoreCase)))
                    tables.Add(column.TableName);
            if (tables.Count == 0)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "The class {0} maps no table.", classMap.FullName));

            List<StatementAndParams> statements = new List<StatementAndParams>();
            foreach (string table in tables)
            {
                // For each table, idColumns locate the row and valueColumns are the columns
                // written.
                ListOfColumns idColumns = GetIdColumns(classMap, table);
                ListOfColumns valueColumns = GetValueColumns(classMap, table, keyColumns);
                switch (type)
                {
                    case CommitOperationType.Insert:
                        statements.Add(BuildInsert(classMap, table, idColumns, valueColumns));
                        break;
                    case CommitOperationType.Update:
                        // A table with nothing to set gets no UPDATE, because SET needs at least
                        // one column.
                        if (valueColumns.Count > 0)
                            statements.Add(BuildUpdate(classMap, table, idColumns, valueColumns));
                        break;
                    case CommitOperationType.Delete:
                        // Inserting at the front reverses the table order. For tables [A, B, C],
                        // inserts run A, B, C, while deletes run C, B, A, so the main table's row
                        // is deleted last.
                        statements.Insert(0, BuildDelete(classMap, table, idColumns));
                        break;
                    default:
                        // Select is not a commit, so it ends up here.
                        throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "{0} is not a commit.", type));
                }
            }
            return statements;
        }

        private static ListOfColumns GetIdColumns(ECClassMap classMap, string table)
        {
            ListOfColumns columns = new ListOfColumns();
            foreach (TableColumn column in classMap.Instance.ID.Columns)
                if (string.Equals(column.TableName, table, StringComparison.OrdinalIgnoreCase))
                    columns.Add(column);
            foreach (TableColumn column in classMap.InstanceIDColumns)
                if (string.Equals(column.TableName, table, StringComparison.OrdinalIgnoreCase) && !columns.Contains(column))
                    columns.Add(column);
            return columns;
        }

        private static ListOfColumns GetValueColumns(ECClassMap classMap, string table, ListOfColumns keyColumns)
        {
            ListOfColumns columns = new ListOfColumns();
            ListOfColumns ids = GetIdColumns(classMap, table);
            foreach (ECPropertyMap propertyMap in classMap.PropertyMaps)
            {
                // Read-only, inactive and unmapped properties are never written.
                if (propertyMap.State != States.Mapped || propertyMap.IsReadOnly)
                    continue;
                foreach (TableColumn column in propertyMap.Columns)
                    if (string.Equals(column.TableName, table, StringComparison.OrdinalIgnoreCase) && !ids.Contains(column) && !columns.Contains(column))
                        columns.Add(column);
            }
            // Relationship key columns in this table are written the same way as property values.
            foreach (TableColumn column in keyColumns)
                if (string.Equals(column.TableName, table, StringComparison.OrdinalIgnoreCase) && !ids.Contains(column) && !columns.Contains(column))
                    columns.Add(column);
            return columns;
        }

        private StatementAndParams BuildInsert(ECClassMap classMap, string table, ListOfColumns idColumns, ListOfColumns valueColumns)
        {
            ListOfColumns columns = new ListOfColumns();
            // IDs are left to the database when the ID mapping is read-only, or when the table's
            // generator is PKIsGeneratedByDatabase; the INSERT then lists no ID columns.
            bool idsByDatabase = classMap.Instance.ID.IsReadOnly
                || (classMap.InsertStatement.PrimaryKeyGenerators.ContainsKey(table) && classMap.InsertStatement.PrimaryKeyGenerators[table] == SQLBuilderConstants.PKIsGeneratedByDatabase);
            if (!idsByDatabase)
                AddColumns(columns, idColumns);
            AddColumns(columns, valueColumns);
            // Obligatory default columns of this table are added after the values. Only their
            // names are used here, and each gets a column-reference parameter like the other
            // columns.
            foreach (TableColumnWithValue column in classMap.InsertStatement.ObligatoryDefaultValues.Values)
                if (string.Equals(column.TableName, table, StringComparison.OrdinalIgnoreCase))
                    AddColumns(columns, new TableColumn[] { new TableColumn(column.TableName, column.ColumnName) });

            List<string> names = new List<string>(), marks = new List<string>();
            List<object> parameters = new List<object>();
            foreach (TableColumn column in columns)
            {
                names.Add(QuoteName(column.ColumnName));
                marks.Add("?");
                // The parameters are column references, not values. The n-th '?' stands for the
                // instance's value of the n-th listed column.
                parameters.Add(new ColumnValueReferenceToken(column));
            }
            string sql = "INSERT INTO " + QuoteTable(table) + " (" + string.Join(", ", names.ToArray()) + ") VALUES (" + string.Join(", ", marks.ToArray()) + ")";
            return new StatementAndParams(sql, CommitOperationType.Insert, table, parameters);
        }

        private StatementAndParams BuildUpdate(ECClassMap classMap, string table, ListOfColumns idColumns, ListOfColumns valueColumns)
        {
            List<string> sets = new List<string>();
            List<object> parameters = new List<object>();
            foreach (TableColumn column in valueColumns)
            {
                // SET parameters are added before BuildIdWhere appends the ID ones, matching the
                // '?' order in the text: SET columns first, then ID columns.
                sets.Add(QuoteName(column.ColumnName) + " = ?");
                parameters.Add(new ColumnValueReferenceToken(column));
            }
            string sql = "UPDATE " + QuoteTable(table) + " SET " + string.Join(", ", sets.ToArray()) + BuildIdWhere(classMap, table, idColumns, parameters);
            return new StatementAndParams(sql, CommitOperationType.Update, table, parameters);
        }

        private StatementAndParams BuildDelete(ECClassMap classMap, string table, ListOfColumns idColumns)
        {
            List<object> parameters = new List<object>();
            string sql = "DELETE FROM " + QuoteTable(table) + BuildIdWhere(classMap, table, idColumns, parameters);
            return new StatementAndParams(sql, CommitOperationType.Delete, table, parameters);
        }

        private string BuildIdWhere(ECClassMap classMap, string table, ListOfColumns idColumns, List<object> parameters)
        {
            // Every update and delete finds its row by ID. A table with no ID column throws rather
            // than producing a statement without a WHERE.
            if (idColumns.Count == 0)
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, "The table {0} of the class {1} has no ID column to find a row by.", table, classMap.FullName));
            List<string> conditions = new List<string>();
            foreach (TableColumn column in idColumns)
            {
                conditions.Add(QuoteName(column.ColumnName) + " = ?");
                parameters.Add(new ColumnValueReferenceToken(column));
            }
            return " WHERE " + string.Join(" AND ", conditions.ToArray());
        }
        #endregion
    }
}
