// The adapter's own database-structure types (Bentley.EC.DBStructure): the databases a schema map
// spans, their tables, columns, column types and primary keys.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;

namespace Bentley.EC.DBStructure
{
    /// <summary>The databases a schema map spans, by position and by name.</summary>
    public class DatabaseCollection : Collection<Database>
    {
        public Database this[string name]
        {
            get
            {
                foreach (Database database in this)
                    if (string.Equals(database.Name, name, StringComparison.OrdinalIgnoreCase))
                        return database;
                throw new KeyNotFoundException(name);
            }
        }
    }

    /// <summary>A database: its name and tables.</summary>
    public class Database
    {
        private readonly TableCollection m_tables = new TableCollection();

        public Database(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public TableCollection Tables
        {
            get { return m_tables; }
        }
    }

    /// <summary>Tables by name (names compare without case, as SQL names do).</summary>
    public class TableCollection : KeyedCollection<string, Table>
    {
        public TableCollection() : base(StringComparer.OrdinalIgnoreCase) { }

        protected override string GetKeyForItem(Table item)
        {
            return item.Name;
        }
    }

    /// <summary>A table: its columns and its primary key (null where it has none).</summary>
    public class Table
    {
        private readonly ColumnCollection m_columns = new ColumnCollection();

        public Table(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public ColumnCollection Columns
        {
            get { return m_columns; }
        }

        public PrimaryKey PrimaryKey { get; set; }
    }

    /// <summary>Columns by name, with the list of their names.</summary>
    public class ColumnCollection : KeyedCollection<string, Column>
    {
        public ColumnCollection() : base(StringComparer.OrdinalIgnoreCase) { }

        protected override string GetKeyForItem(Column item)
        {
            return item.Name;
        }

        public ICollection<string> Names
        {
            get
            {
                List<string> names = new List<string>(Count);
                foreach (Column column in this)
                    names.Add(column.Name);
                return names;
            }
        }
    }

    /// <summary>The columns of a table's primary key.</summary>
    public class PrimaryKey
    {
        private readonly ColumnCollection m_columns = new ColumnCollection();

        public ColumnCollection Columns
        {
            get { return m_columns; }
        }
    }

    /// <summary>A column: its name and type.</summary>
    public class Column
    {
        public Column(string name, ColumnType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }
        public ColumnType Type { get; private set; }
    }

    /// <summary>A column's type, which converts a value to the form the column holds.</summary>
    public class ColumnType
    {
        public ColumnType(DbType dbType)
        {
            DbType = dbType;
        }

        public DbType DbType { get; private set; }

        /// <summary>The value in the column's type; null and DBNull stay null.</summary>
        public object ConvertValue(object value)
        {
            if (value == null || value is DBNull)
                return null;
            Type target = ClrType;
            if (target == null || target.IsInstanceOfType(value))
                return value;
            if (target == typeof(Guid))
                return value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        private Type ClrType
        {
            get
            {
                switch (DbType)
                {
                    case DbType.AnsiString:
                    case DbType.AnsiStringFixedLength:
                    case DbType.String:
                    case DbType.StringFixedLength:
                    case DbType.Xml:
                        return typeof(string);
                    case DbType.Boolean: return typeof(bool);
                    case DbType.Byte: return typeof(byte);
                    case DbType.Int16: return typeof(short);
                    case DbType.Int32: return typeof(int);
                    case DbType.Int64: return typeof(long);
                    case DbType.Single: return typeof(float);
                    case DbType.Double: return typeof(double);
                    case DbType.Decimal:
                    case DbType.Currency:
                    case DbType.VarNumeric:
                        return typeof(decimal);
                    case DbType.Date:
                    case DbType.DateTime:
                    case DbType.DateTime2:
                        return typeof(DateTime);
                    case DbType.Guid: return typeof(Guid);
                    case DbType.Binary: return typeof(byte[]);
                    default: return null;
                }
            }
        }
    }
}
