using System;
using Syrofen.Support.OOP.Library;

namespace Syrofen.Support.OOP.Data.Database
{
	/// <summary>
	/// In an Sqlite database, a column declared INTEGER PRIMARY KEY will autoincrement.
	/// From the Sqlite 3 help for "Database File Format": "...an INTEGER PRIMARY KEY column is only
	/// an alias for the ROWID. ...But...ROWIDs may be handled more efficiently when they
	/// occur as INTEGER PRIMARY KEY...because the values are stored as unsigned 64-bit
	/// little-endian two's complement integer in the header...An INTEGER PRIMARY KEY implies
	/// (index number)UNIQUE and NOT NULL...But SQLite used to allow duplicate values in an
	/// INTEGER PRIMARY KEY (though a UNIQUE or PRIMARY KEY constraint on a non-INTEGER PRIMARY KEY
	/// column would still prevent duplicates.) Recent releases of SQLite enforce the uniqueness
	/// of INTEGER PRIMARY KEYS except when the database is in "written by version 3.5.3 or earlier
	/// without also adding a UNIQUE index on the INTEGER PRIMARY KEY. At some point older versions of
	/// 3.5.3 will be obsolete and the uniqueness constraint on INTEGER PRIMARY KEYS will become
	/// the default."
	/// </summary>
    public class IntegerField : DatabaseFieldBase
	{
		#region Construction

		public IntegerField(string tableName, string fieldName, bool notNull, bool autoIncrement, bool isPrimaryKey, bool isForeignKey, string foreignKeyTableName)
			: base(tableName, fieldName, SQLDataTypes.INTEGER, notNull, autoIncrement, isPrimaryKey, isForeignKey, foreignKeyTableName)
		{
		}

		#endregion

		#region Public Methods

		public override string FormatValue(object value)
		{
			try
			{
				return ToStringLibrary.IntegerToString(Convert.ToInt32(value), false, true);
			}
			catch
			{
				throw new Exception("Expecting an integer in IntegerField::FormatValue(). Got: " + value.ToString() + " for " + TableName + "." + FieldName);
			}
		}

		#endregion
	}
}
