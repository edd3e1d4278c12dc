/*
 * Builds SQL text and log messages for one table from an ordered list of typed column objects.
 * Columns are added through the AddColumn overloads, which check names and key rules and pick a
 * field class from the data type string. GetCreateSQL, GetInsertSQL and the log entry methods then
 * walk the columns in order to assemble their text. Once any of them produces output, the column
 * list is locked, so all columns must be added first. Values passed to the insert and log methods
 * are matched to columns by position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syrofen.Support.Library;
using Syrofen.Support.OOP.Logging;
using Syrofen.Support.Support;

namespace Syrofen.Support.OOP.Data.Database
{
    public class DatabaseTable
    {
        /// <summary>
        /// With no logger, the log entry methods return without writing anything and without
        /// locking the columns.
        /// </summary>
        public DatabaseTable(string tableName) : this(tableName, null)
        {
        }

        /// <summary>
        /// Construct a new database table instance.
        /// </summary>
        /// <param name="logger">Diagnostic log entries will be written if a logger is passed in</param>
        public DatabaseTable(string tableName, ActionLogger logger)
        {
            TableName = tableName;
            Logger = logger;

            HasPrimaryKey = false;
            TableColumnsLocked = false;
        }

        public string GetCreateSQL()
        {
            if (Columns.Count == 0)
                throw new Exception("Table must have at least one column in DatabaseTable::GetCreateSQL().");

            // After this, AddColumn throws, so the column list used here stays the final one.
            TableColumnsLocked = true;
            string text = " CREATE TABLE " + TableName + "(";
            foreach (DatabaseFieldBase field in Columns)
            {
                text += field.GetCreateTerm();
                text += ", ";
            }

            // Foreign key terms come after every column term, and each field supplies its own
            // text. With columns Id and Name and no foreign keys, the text ends "(<Id term>, <Name
            // term>, " and is trimmed to "(<Id term>, <Name term>)".
            foreach (DatabaseFieldBase field in Columns)
                text += field.GetForeignKeyReferenceTerm();

            if (text.EndsWith(", "))
                text = text.Substring(0, text.Length - 2);
            text += ")";

            return text;
        }

        public string GetInsertSQL(params object[] values)
        {
            if (Columns.Count == 0)
                throw new Exception("Table must have at least one column in DatabaseTable::GetInsertSQL().");

            TableColumnsLocked = true;
            string text = " INSERT INTO " + TableName + "(";
            foreach (DatabaseFieldBase field in Columns)
            {
                text += field.GetInsertTerm();
                text += ", ";
            }

            // Columns.Count was checked above, so there is always a trailing ", " to remove.
            text = text.Substring(0, text.Length - 2);
            text += ") VALUES ('";
            // The opening quote comes from ") VALUES ('" and each value is followed by "','". For
            // values a and b the text is "('a','b','", and trimming two characters leaves
            // "('a','b'" before the closing parenthesis. Fewer values than columns throws
            // IndexOutOfRangeException, and extra values are ignored.
            for (int i = 0; i < Columns.Count; i++)
            {
                DatabaseFieldBase field = Columns[i];
                text += field.FormatValue(values[i]);
                text += "','";
            }

            text = text.Substring(0, text.Length - 2);
            text += ")";
            return text;
        }

        /// <summary>
        /// Values follow column order, as in GetInsertSQL.
        /// </summary>
        public void CreateWriteLogEntry(params object[] values)
        {
            WriteLogEntry("hso_LogMessage_WritingTo", values);
        }

        public void CreateEnqueueLogEntry(params object[] values)
        {
            WriteLogEntry("hso_LogMessage_EnqueuingFor", values);
        }

        public void AddColumn(string fieldName, string dataType)
        {
            // The default options make the column NOT NULL.
            AddColumn(fieldName, dataType, DatabaseFieldOptions.NotNull);
        }

        public void AddColumn(string fieldName, string dataType, DatabaseFieldOptions fieldOptions)
        {
            // The format type and setting only affect DOUBLE columns, and KeyType.Integer never
            // turns on auto-increment.
            AddColumn(fieldName, dataType, fieldOptions, string.Empty, FloatingPointFormatType.SignificantFigures, 5, KeyType.Integer);
        }

        public void AddForeignKeyColumn(string fieldName, string foreignKeyTableName, KeyType keyType)
        {
            // Guid keys map to TEXT and the other key types to INTEGER. The leading space must
            // stay, because the type checks and the switch in AddColumn compare against " TEXT"
            // and " INTEGER" exactly.
            AddColumn(fieldName, keyType == KeyType.Guid ? " TEXT" : " INTEGER", DatabaseFieldOptions.ForeignKey, foreignKeyTableName, FloatingPointFormatType.FixedPoint, 1, keyType);
        }

        public void AddPrimaryKeyColumn(string fieldName, KeyType keyType)
        {
            AddColumn(fieldName, keyType == KeyType.Guid ? " TEXT" : " INTEGER", DatabaseFieldOptions.PrimaryKey, string.Empty, FloatingPointFormatType.FixedPoint, 1, keyType);
        }

        public void AddDoubleColumn(string fieldName, FloatingPointFormatType formatType, int formatSetting)
        {
            AddColumn(fieldName, " DOUBLE", DatabaseFieldOptions.NotNull, string.Empty, formatType, formatSetting, KeyType.Integer);
        }


        private void WriteLogEntry(string textManagerPrefixKey, params object[] values)
        {
            // Returning here happens before the lock is set, so a table without a logger, or one
            // below the All level, stays open for new columns.
            if (Logger == null)
                return;
            if (!Logger.OutputLevelHigherThanOrEqualTo(OutputLevel.All))
                return;

            TableColumnsLocked = true;
            string text = string.Empty;
            for (int i = 0; i < Columns.Count; i++)
            {
                DatabaseFieldBase field = Columns[i];
                text += field.GetInsertLogEntryTerm(values[i]);
                text += ", ";
            }

            text = text.Substring(0, text.Length - 2);
            text += ".";
            // The text manager entry receives the table name and the joined per-column terms.
            Logger.WriteMessage(OutputLevel.All, TextManager.Current[textManagerPrefixKey, new string[] { TableName, text }]);
        }

        private void AddColumn(string fieldName, string dataType, DatabaseFieldOptions fieldOptions, string foreignKeyTableName, FloatingPointFormatType formatType, int formatSetting, KeyType keyType)
        {
            if (TableColumnsLocked)
                throw new Exception("Table is read-only. Be sure to add all columns before calling other public methods in DatabaseTable::AddColumn().");

            // Names are compared ignoring case, so "Id" and "ID" clash.
            foreach (DatabaseFieldBase field in Columns)
                if (string.Compare(field.FieldName, fieldName, true) == 0)
                    throw new Exception("Field name already exists in table in DatabaseTable::AddColumn().");

            bool isPrimaryKey = fieldOptions == DatabaseFieldOptions.PrimaryKey;
            bool isForeignKey = fieldOptions == DatabaseFieldOptions.ForeignKey;
            // Foreign keys are always NOT NULL, while primary keys get isNotNull false here.
            bool isNotNull = fieldOptions == DatabaseFieldOptions.NotNull || isForeignKey;
            // Only a primary key whose key type is IntegerAutoIncrement auto-increments.
            bool isAutoIncrement = isPrimaryKey && keyType == KeyType.IntegerAutoIncrement;

            if (isPrimaryKey && HasPrimaryKey)
                throw new Exception("Table " + TableName + " has more than one primary key specified in DatabaseTable::AddColumn().");

            // Key columns must use exactly " INTEGER" or " TEXT".
            if ((isPrimaryKey || isForeignKey) && (dataType != " INTEGER" && dataType != " TEXT"))
                throw new Exception("Field " + fieldName + " is defined as a primary or foreign key, so it must be an integer or text (Guid) in DatabaseTable::AddColumn().");

            if (isForeignKey && keyType == KeyType.IntegerAutoIncrement)
                throw new Exception("Field " + fieldName + " is defined as a foreign key with autoincrement (only primary keys can auto-increment) in DatabaseTable::AddColumn().");

            if (isForeignKey && StringLibrary.IsBlank(foreignKeyTableName))
                throw new Exception("Field " + fieldName + " is defined as a foreign key, so foreignKeyTableName cannot be empty in DatabaseTable::AddColumn().");

            // The flag is set only after every check above has passed, so a rejected column does
            // not block a later primary key.
            if (isPrimaryKey && !HasPrimaryKey)
                HasPrimaryKey = true;

            DatabaseFieldBase column = null;
            // Each case string includes a leading space. "DOUBLE" without the space falls to
            // default and throws.
            switch (dataType)
            {
                case " BOOLEAN":
                    column = new BooleanField(TableName, fieldName, isNotNull);
                    break;
                case " DATETIME":
                    column = new DateTimeField(TableName, fieldName, isNotNull);
                    break;
                case " DOUBLE":
                    column = new DoubleField(TableName, fieldName, isNotNull, formatType, formatSetting);
                    break;
                case " INTEGER":
                    column = new IntegerField(TableName, fieldName, isNotNull, isAutoIncrement, isPrimaryKey, isForeignKey, foreignKeyTableName);
                    break;
                case " TEXT":
                    column = new TextField(TableName, fieldName, isNotNull, isPrimaryKey, isForeignKey, foreignKeyTableName);
                    break;
                default:
                    throw new Exception("Unknown dataType in DatabaseTable::AddColumn().");
            }

            // Columns wraps this same list, so the new column shows up there at once.
            ColumnsInternal.Add(column);
        }

        public string TableName { get; private set; }

        /// <summary>
        /// This is a lazily created read-only view over ColumnsInternal. Callers can read it, but
        /// new columns can only come in through AddColumn.
        /// </summary>
        public ReadOnlyCollection<DatabaseFieldBase> Columns
        {
            get
            {
                if (m_columns == null)
                    m_columns = new ReadOnlyCollection<DatabaseFieldBase>(ColumnsInternal);
                return m_columns;
            }
        }

        IList<DatabaseFieldBase> ColumnsInternal
        {
            get
            {
                if (m_columnsInternal == null)
                    m_columnsInternal = new List<DatabaseFieldBase>();
                return m_columnsInternal;
            }
        }

        private IList<DatabaseFieldBase> m_columnsInternal;
        private ReadOnlyCollection<DatabaseFieldBase> m_columns;

        private ActionLogger Logger { get; set; }

        private bool HasPrimaryKey { get; set; }

        /// <summary>
        /// This is set by the first SQL build or written log entry and never cleared.
        /// </summary>
        private bool TableColumnsLocked { get; set; }

    }
}
