/*
 * Holds the definition of one table column and renders it as SQL fragments: the CREATE TABLE
 * clause, the clause for adding it to an existing table, the name used in inserts and updates, and
 * the FOREIGN KEY constraint. Subclasses supply the SQL type string and FormatValue, and the
 * constructor fixes every setting the term builders read. Foreign key columns get an FK_ prefix in
 * the create, insert and reference terms, so those three agree.
 */
namespace Syrofen.Support.OOP.Data.Database
{
    #region Using Directives

    using System;
    using Syrofen.Support.Support;

    #endregion

    public abstract class DatabaseFieldBase
    {
        #region Private Declarations
        /// <summary>
        /// Prepended to foreign key column names. GetForeignKeyReferenceSQL spells the same prefix
        /// out literally, so both must change together.
        /// </summary>
        const string FK_PREFIX = "FK_";

        #endregion

        #region Public Functions:

        /// <summary>
        /// Formats a given value for this field. Used for generating debug logs.
        /// </summary>
        /// <param name="value">Any valid value for this field</param>
        /// <returns></returns>
        public abstract string FormatValue(Object value);

        /// <summary>
        /// dataType is concatenated directly after the field name, so it must begin with a space,
        /// as BooleanField's " BOOLEAN" does.
        /// </summary>
        public DatabaseFieldBase(string tableName, string fieldName, string dataType, bool notNull, bool autoIncrement, bool isPrimaryKey, bool isForeignKey, string foreignKeyTableName)
        {
            TableName = tableName;
            FieldName = fieldName;
            DataType = dataType;
            NotNull = notNull;
            AutoIncrement = autoIncrement;
            IsPrimaryKey = isPrimaryKey;
            IsForeignKey = isForeignKey;
            ForeignKeyTableName = foreignKeyTableName;
        }

        /// <summary>
        /// Generate the column declaretion for creating tables
        /// </summary>
        /// <returns></returns>
        public string GetCreateTerm()
        {
            string prefix = string.Empty;
            if (IsForeignKey) { prefix = FK_PREFIX; }

            // Example: field Active with type " BOOLEAN" and notNull gives "Active BOOLEAN NOT
            // NULL ". A primary key ignores notNull, and AUTOINCREMENT is appended only on the
            // primary key branch.
            string addTerm = prefix + FieldName + DataType;
            if (IsPrimaryKey)
            {
                addTerm += " PRIMARY KEY ";
                if (AutoIncrement) { addTerm += " AUTOINCREMENT "; } //Only supported by int primary keys
            }
            else if (NotNull)
            {
                addTerm += " NOT NULL ";
            }
            else
            {
                addTerm += " ";
            }

            return addTerm;
        }

        /// <summary>
        /// Builds a column clause for extending an existing table and accepts only nullable,
        /// non-key columns, giving for example "Active BOOLEAN ". Foreign key, primary key and
        /// not-null columns throw.
        /// </summary>
        public string GetAddTerm()
        {
            string prefix = string.Empty;
            if (IsForeignKey) 
            { 
                throw new Exception("Cannot add a new foreign key to an existing table in DatabaseFieldBase::GetAddTerm().");
            }

            string addTerm = prefix + FieldName + DataType;
            if (IsPrimaryKey)
            {
                throw new Exception("Cannot add a new primary key to an existing table in DatabaseFieldBase::GetAddTerm().");
            }
            else if (NotNull)
            {
                throw new Exception("Cannot add a new not null colum to an existing table in DatabaseFieldBase::GetAddTerm().");
            }

            addTerm += " ";

            return addTerm;
        }

        /// <summary>
        /// Generate the column declaretion for inserting or updating records
        /// </summary>
        /// <returns></returns>
        public string GetInsertTerm()
        {
            string prefix = string.Empty;
            if (IsForeignKey) { prefix = FK_PREFIX; }
            
            return prefix + FieldName;
        }

        /// <summary>
        /// Generate the column declaretion for writing log entries
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetInsertLogEntryTerm(object value)
        {
            // The field name and FormatValue's result are passed to the text resource
            // hso_LogEntryTerm, so an exception from FormatValue surfaces here.
            return TextManager.Current["hso_LogEntryTerm", FieldName, FormatValue(value)];
        }

        public string GetForeignKeyReferenceTerm()
        {
            // Ordinary columns yield an empty string, which leaves a concatenation of every
            // field's reference term unchanged.
            if (!IsForeignKey) { return string.Empty; }

            return GetForeignKeyReferenceSQL();
        }

        private string GetForeignKeyReferenceSQL()
        {
            // Example: field UserId referencing table Users gives " FOREIGN KEY (FK_UserId)
            // REFERENCES Users(UserId)". The referenced column keeps the unprefixed name.
            return " FOREIGN KEY (FK_" + FieldName + ") REFERENCES " + ForeignKeyTableName + "(" + FieldName + ")";
        }
        #endregion

        #region Properties
        public string FieldName { get; private set; }

        public string DataType { get; private set; }

        /// <summary>
        /// Protected so subclasses can name the table in their error messages, as BooleanField
        /// does.
        /// </summary>
        protected string TableName { get; set; }

        private bool NotNull { get; set; }

        private bool AutoIncrement { get; set; }

        private bool IsPrimaryKey { get; set; }

        private bool IsForeignKey { get; set; }

        private string ForeignKeyTableName { get; set; }
        #endregion
    }
}
