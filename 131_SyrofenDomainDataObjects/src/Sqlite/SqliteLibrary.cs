using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    /// <summary>
    /// Helpers shared by the SQLite brokers, schema updaters and data connections: keywords,
    /// scalar and list reads, parameter and type mapping, and table/column inspection through
    /// sqlite_master and PRAGMA table_info.
    /// </summary>
    public static class SqliteLibrary
    {
        #region Keywords and constants

        public const string TrueKeyword = "1";
        public const string FalseKeyword = "0";
        public const string NullKeyword = "NULL";

        /// <summary>
        /// The character named in the ESCAPE clause of LIKE comparisons.
        /// </summary>
        public const char EscapeChar = '\\';

        /// <summary>
        /// Reals are rounded to this many decimals where they are compared or grouped.
        /// </summary>
        public const int DecimalDigitsToRoundTo = 6;

        #endregion

        #region Delegates

        public delegate bool StringFilterDelegate(string fieldName, string typeName);

        public delegate HmIDCollection GetAlternativeParentIDsDelegate(int alternativeID);

        /// <summary>
        /// Gives the value to return when the row is there but the value is NULL.
        /// </summary>
        public delegate object NullValueDelegate();

        /// <summary>
        /// Called when the query returns no row; sets the value to return.
        /// </summary>
        public delegate void NoRowDelegate(ref object returnValue);

        #endregion

        #region Database files

        /// <summary>
        /// Creates an empty SQLite database file; an existing file is replaced.
        /// </summary>
        public static void CreateSqliteDatabase(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            new SQLiteEngine(fileName).CreateDatabase();
        }

        /// <summary>
        /// The converter program ships beside this assembly.
        /// </summary>
        public static string GetSQLiteConverterFullFileName()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(SqliteLibrary).Assembly.Location), "Syrofen.SQLiteConverter.exe");
        }

        public static long DateTimeToUnixEpoch(DateTime dateTime)
        {
            // Whole seconds since 1970-01-01, as the provider stores dates.
            TimeSpan span = dateTime.Subtract(new DateTime(1970, 1, 1));
            return ((span.Days * 24L + span.Hours) * 60L + span.Minutes) * 60L + span.Seconds;
        }

        #endregion

        #region Reads

        public static object ExecuteNullableScalar(SQLiteCommand command)
        {
            return ExecuteNullableScalar(command, null);
        }

        /// <summary>
        /// Both a missing row and a NULL value give defaultValue.
        /// </summary>
        public static object ExecuteNullableScalar(SQLiteCommand command, object defaultValue)
        {
            object value = command.ExecuteScalar();
            if (value == null || value is DBNull)
            {
                return defaultValue;
            }
            return value;
        }

        /// <summary>
        /// A NULL value is answered by nullValueDelegate, a missing row by noRowDelegate; either
        /// may be null, which gives null.
        /// </summary>
        public static object ExecuteNullableScalar(SQLiteCommand command, NullValueDelegate nullValueDelegate, NoRowDelegate noRowDelegate)
        {
            object value = command.ExecuteScalar();
            if (value == null)
            {
                object returnValue = null;
                if (noRowDelegate != null)
                {
                    noRowDelegate(ref returnValue);
                }
                return returnValue;
            }
            if (value is DBNull)
            {
                return nullValueDelegate == null ? null : nullValueDelegate();
            }
            return value;
        }

        /// <summary>
        /// The first column of every row; NULLs are skipped.
        /// </summary>
        public static HmIDCollection GetHmIDCollection(SQLiteCommand command)
        {
            return GetHmIDCollection(command, 0);
        }

        public static HmIDCollection GetHmIDCollection(SQLiteCommand command, int capacity)
        {
            HmIDCollection ids = new HmIDCollection(Math.Max(capacity, 0));
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        ids.Add(reader.GetInt32(0));
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// The IDs are read as the collection is used; the collection owns the reader.
        /// </summary>
        public static SqliteDelayedHmIDCollection GetDelayedHmIDCollection(SQLiteCommand command)
        {
            return new SqliteDelayedHmIDCollection(command.ExecuteReader());
        }

        /// <summary>
        /// Maps the ID in the first column to the value in the second.
        /// </summary>
        public static IDictionary GetDictionary(SQLiteCommand command, FieldDataType fieldDataType, int capacity)
        {
            IDictionary dictionary = TypeLibrary.NewTypedDictionaryFor(fieldDataType, capacity);
            Type type = TypeLibrary.TypeFromFieldDataType(fieldDataType);
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    object value = reader.IsDBNull(1) ? null : reader.GetValue(1);
                    if (value != null && type != typeof(object) && !type.IsInstanceOfType(value))
                    {
                        value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                    }
                    dictionary[reader.GetInt32(0)] = value;
                }
            }
            return dictionary;
        }

        #endregion

        #region Parameters and types

        public static void AssignNullableParameter(SQLiteCommand command, string parameterName, object value)
        {
            command.Parameters[parameterName].Value = value ?? DBNull.Value;
        }

        public static string GetStringForBoolean(bool value)
        {
            return value ? TrueKeyword : FalseKeyword;
        }

        public static DbType GetDbType(FieldDataType fieldDataType)
        {
            return GetDbType(TypeLibrary.TypeFromFieldDataType(fieldDataType));
        }

        public static DbType GetDbType(Type type)
        {
            if (type == typeof(int) || type == typeof(short) || type == typeof(byte))
                return DbType.Int32;
            if (type == typeof(long))
                return DbType.Int64;
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return DbType.Double;
            if (type == typeof(bool))
                return DbType.Boolean;
            if (type == typeof(string))
                return DbType.String;
            if (type == typeof(DateTime))
                return DbType.DateTime;
            if (type == typeof(Guid))
                return DbType.Guid;
            if (type == typeof(byte[]))
                return DbType.Binary;
            return DbType.Object;
        }

        /// <summary>
        /// Declared column types; the provider reads BIT as bool, DATETIME as a date kept as Unix
        /// time and GUID as a Guid.
        /// </summary>
        public static string GetDdlDataType(FieldDataType fieldDataType)
        {
            Type type = TypeLibrary.TypeFromFieldDataType(fieldDataType);
            if (type == typeof(int))
                return "INTEGER";
            if (type == typeof(double))
                return "DOUBLE";
            if (type == typeof(bool))
                return "BIT";
            if (type == typeof(DateTime))
                return "DATETIME";
            if (type == typeof(byte[]))
                return "BLOB";
            if (type == typeof(Guid))
                return "GUID";
            return "TEXT";
        }

        /// <summary>
        /// The DEFAULT value of a new column as SQL text; no default gives NULL, and so does a
        /// reference to ID 0 (no element), as the brokers store it.
        /// </summary>
        public static string GetDdlDefaultValue(FieldDataType fieldDataType, object defaultValue)
        {
            if (defaultValue == null || defaultValue is DBNull)
                return NullKeyword;

            Type type = TypeLibrary.TypeFromFieldDataType(fieldDataType);
            string text = defaultValue as string;
            if (text != null && type != typeof(string))
            {
                if (text.Trim().Length == 0)
                    return NullKeyword;
                defaultValue = TypeLibrary.DeserializeFromString(fieldDataType, text);
            }
            if (fieldDataType == FieldDataType.Referenced && defaultValue is int && (int)defaultValue == 0)
                return NullKeyword;
            return ToSqlLiteral(defaultValue);
        }

        /// <summary>
        /// A value written into SQL text: strings quoted with quotes doubled, booleans and dates as
        /// the integers the provider stores.
        /// </summary>
        private static string ToSqlLiteral(object value)
        {
            if (value == null || value is DBNull)
                return NullKeyword;
            if (value is bool)
                return GetStringForBoolean((bool)value);
            if (value is DateTime)
                return DateTimeToUnixEpoch((DateTime)value).ToString(CultureInfo.InvariantCulture);
            if (value is string)
                return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is Guid)
                return "X'" + BitConverter.ToString(((Guid)value).ToByteArray()).Replace("-", string.Empty) + "'";
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is Enum)
                return Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #endregion

        #region SQL text

        /// <summary>
        /// Same rules as the DAO back end: 1 to 64 characters, no leading digit, none of the
        /// characters that would need quoting.
        /// </summary>
        public static bool IsValidColumnName(string name)
        {
            return Dao.DaoDataLibrary.IsValidColumnName(name);
        }

        public static string ToCsv(IEnumerable<string> values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string value in values)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                sb.Append(value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// "IN (a,b,...)" over the alternative and the parents it inherits from.
        /// </summary>
        public static string GetWhereAlternativeCriterion(GetAlternativeParentIDsDelegate getAlternativeParentIDs, int alternativeID)
        {
            HmIDCollection ids = getAlternativeParentIDs(alternativeID);
            StringBuilder sb = new StringBuilder("IN (");
            for (int i = 0; i < ids.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                sb.Append(ids[i].ToString(CultureInfo.InvariantCulture));
            }
            sb.Append(')');
            return sb.ToString();
        }

        public static string GetStatisticsClause(StatisticType statisticType, string fieldName)
        {
            switch (statisticType)
            {
                case StatisticType.Count:
                    return String.Format(CultureInfo.InvariantCulture, "COUNT({0})", fieldName);
                case StatisticType.Maximum:
                    return String.Format(CultureInfo.InvariantCulture, "MAX({0})", fieldName);
                case StatisticType.Minimum:
                    return String.Format(CultureInfo.InvariantCulture, "MIN({0})", fieldName);
                case StatisticType.Sum:
                    return String.Format(CultureInfo.InvariantCulture, "SUM({0})", fieldName);
                case StatisticType.Mean:
                    return String.Format(CultureInfo.InvariantCulture, "AVG({0})", fieldName);
                case StatisticType.StandardDeviation:
                    // SQLite has no STDEV: the population form from the mean of squares.
                    return String.Format(CultureInfo.InvariantCulture, "SQRT(AVG({0} * {0}) - AVG({0}) * AVG({0}))", fieldName);
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// "`field` = ..." for a set-values operation; the value is written as a literal of the
        /// field's type.
        /// </summary>
        public static string GetUpdateSetClause(string fieldName, SetValuesOperation operation, FieldDataType fieldDataType, object value)
        {
            Type type = TypeLibrary.TypeFromFieldDataType(fieldDataType);
            if (value != null && !(value is DBNull) && type != typeof(object) && !type.IsInstanceOfType(value))
            {
                value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            string literal = ToSqlLiteral(value);
            switch (operation)
            {
                case SetValuesOperation.Add:
                    return String.Format(CultureInfo.InvariantCulture, "`{0}` = `{0}` + {1} ", fieldName, literal);
                case SetValuesOperation.Divide:
                    return String.Format(CultureInfo.InvariantCulture, "`{0}` = `{0}` / {1} ", fieldName, literal);
                case SetValuesOperation.Multiply:
                    return String.Format(CultureInfo.InvariantCulture, "`{0}` = `{0}` * {1} ", fieldName, literal);
                case SetValuesOperation.Set:
                    return String.Format(CultureInfo.InvariantCulture, "`{0}` = {1} ", fieldName, literal);
                case SetValuesOperation.Subtract:
                    return String.Format(CultureInfo.InvariantCulture, "`{0}` = `{0}` - {1} ", fieldName, literal);
                default:
                    throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// The stored query text with each named parameter (as [name], @name or name) replaced by
        /// its value written as a literal.
        /// </summary>
        public static string ParseStoredQuerySQL(string query, IDictionary parametersMap, IDataConnection dataConnection)
        {
            if (parametersMap == null || parametersMap.Count == 0)
            {
                return query;
            }

            StringBuilder sb = new StringBuilder(query);
            foreach (DictionaryEntry entry in parametersMap)
            {
                string name = ((string)entry.Key).Trim('[', ']', '@');
                string literal = ToSqlLiteral(entry.Value);
                sb.Replace("[" + name + "]", literal);
                sb.Replace("@" + name, literal);
            }
            return sb.ToString();
        }

        #endregion

        #region Tables and columns

        public static bool TableExists(SQLiteConnection connection, string tableName)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT 1 FROM sqlite_master WHERE type = 'table' AND name = @Name COLLATE NOCASE;", connection))
            {
                command.Parameters.Add(new SQLiteParameter("@Name", DbType.String, tableName));
                return command.ExecuteScalar() != null;
            }
        }

        public static void DropTable(SQLiteConnection connection, string tableName)
        {
            using (SQLiteCommand command = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "DROP TABLE `{0}`;", tableName), connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// With dropExisting, a table already under the new name is dropped first.
        /// </summary>
        public static void RenameTable(SQLiteConnection connection, string oldName, string newName, bool dropExisting)
        {
            if (dropExisting && String.Compare(oldName, newName, StringComparison.OrdinalIgnoreCase) != 0 && TableExists(connection, newName))
            {
                DropTable(connection, newName);
            }

            using (SQLiteCommand command = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "ALTER TABLE `{0}` RENAME TO `{1}`;", oldName, newName), connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The CREATE TABLE statement of the table, or null.
        /// </summary>
        public static string GetTableDDL(SQLiteConnection connection, string tableName)
        {
            using (SQLiteCommand command = new SQLiteCommand("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @Name COLLATE NOCASE;", connection))
            {
                command.Parameters.Add(new SQLiteParameter("@Name", DbType.String, tableName));
                object value = command.ExecuteScalar();
                return value as string;
            }
        }

        public static IEnumerable<string> GetTableNames(SQLiteConnection connection)
        {
            List<string> names = new List<string>();
            using (SQLiteCommand command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%';", connection))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    names.Add(reader.GetString(0));
                }
            }
            return names;
        }

        /// <summary>
        /// Index name to its CREATE INDEX statement; automatic indexes have none and are left out.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> GetIndexNames(SQLiteConnection connection)
        {
            List<KeyValuePair<string, string>> names = new List<KeyValuePair<string, string>>();
            using (SQLiteCommand command = new SQLiteCommand("SELECT name, sql FROM sqlite_master WHERE type = 'index' AND sql IS NOT NULL;", connection))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    names.Add(new KeyValuePair<string, string>(reader.GetString(0), reader.GetString(1)));
                }
            }
            return names;
        }

        /// <summary>
        /// One row of PRAGMA table_info a column: cid, name, type, notnull, dflt_value, pk; the
        /// name comes first.
        /// </summary>
        public static IEnumerable<object[]> GetTableFieldsInfo(SQLiteConnection connection, string tableName)
        {
            List<object[]> fields = new List<object[]>();
            using (SQLiteCommand command = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "PRAGMA table_info(`{0}`);", tableName), connection))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    fields.Add(new object[]
                    {
                        reader.GetString(1),
                        reader.IsDBNull(2) ? string.Empty : reader.GetString(2),
                        reader.GetInt32(3) != 0,
                        reader.IsDBNull(4) ? null : reader.GetValue(4),
                        reader.GetInt32(5) != 0
                    });
                }
            }
            return fields;
        }

        public static IEnumerable<string> GetTableFieldNames(SQLiteConnection connection, string tableName, bool quoted)
        {
            return GetTableFieldNamesFiltered(connection, tableName, quoted, null);
        }

        /// <summary>
        /// The columns the filter keeps (all with no filter), quoted with back quotes on request.
        /// </summary>
        public static IEnumerable<string> GetTableFieldNamesFiltered(SQLiteConnection connection, string tableName, bool quoted, StringFilterDelegate filter)
        {
            List<string> names = new List<string>();
            foreach (object[] field in GetTableFieldsInfo(connection, tableName))
            {
                string name = (string)field[0];
                if (filter != null && !filter(name, (string)field[1]))
                {
                    continue;
                }
                names.Add(quoted ? "`" + name + "`" : name);
            }
            return names;
        }

        public static bool TableFieldExists(SQLiteConnection connection, string tableName, string fieldName, out string fieldType)
        {
            foreach (object[] field in GetTableFieldsInfo(connection, tableName))
            {
                if (String.Compare((string)field[0], fieldName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    fieldType = (string)field[1];
                    return true;
                }
            }
            fieldType = null;
            return false;
        }

        /// <summary>
        /// Column metadata as sqlite3_table_column_metadata gives it: declared type, collation,
        /// NOT NULL, part of the primary key, AUTOINCREMENT. An unknown column throws.
        /// </summary>
        public static void GetTableColumnMetaData(this SQLiteConnection connection, string databaseName, string tableName, string columnName,
            out string dataType, out string collationSequence, out bool notNull, out bool primaryKey, out bool autoIncrement)
        {
            foreach (object[] field in GetTableFieldsInfo(connection, tableName))
            {
                if (String.Compare((string)field[0], columnName, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }

                dataType = (string)field[1];
                collationSequence = "BINARY";
                notNull = (bool)field[2];
                primaryKey = (bool)field[4];
                string ddl = GetTableDDL(connection, tableName) ?? string.Empty;
                autoIncrement = primaryKey && ddl.IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0;
                return;
            }

            throw new ArgumentException(columnName);
        }

        /// <summary>
        /// Each foreign key of the table as { from column, referenced table, referenced column }.
        /// </summary>
        public static IEnumerable<string[]> GetForeignKeys(SQLiteConnection connection, string tableName)
        {
            List<string[]> keys = new List<string[]>();
            using (SQLiteCommand command = new SQLiteCommand(String.Format(CultureInfo.InvariantCulture, "PRAGMA foreign_key_list(`{0}`);", tableName), connection))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    keys.Add(new string[] { reader.GetString(3), reader.GetString(2), reader.IsDBNull(4) ? null : reader.GetString(4) });
                }
            }
            return keys;
        }

        #endregion
    }
}
