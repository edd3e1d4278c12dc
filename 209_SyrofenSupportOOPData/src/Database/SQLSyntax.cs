/*
 * Holds string constants that the database classes join into SQL text, grouped as punctuation,
 * column type names and keywords.
 */
namespace Syrofen.Support.OOP.Data.Database
{
	public struct SQLChars
	{
		/// <summary>
		/// Single quote, which SQL uses to delimit text literals.
		/// </summary>
		public const string APOSTROPHE = "'";
		public const string CLOSE_BRACKET = ")";
		public const string COMMA = ",";
		public const string OPEN_BRACKET = "(";
		public const string SPACE = " ";
		public const string PERIOD = ".";		
	}

	/// <summary>
	/// Each type name starts with a space so it can be appended straight after a column name, e.g.
	/// "Age" + INTEGER gives "Age INTEGER".
	/// </summary>
	public struct SQLDataTypes
	{
		public const string INTEGER = " INTEGER";
		public const string DATETIME = " DATETIME";
		public const string TEXT = " TEXT";
		public const string DOUBLE = " DOUBLE";
		public const string BOOLEAN = " BOOLEAN";
	}

	/// <summary>
	/// Keywords are padded with a space on both sides, so joined pieces come out as separate words
	/// without adding SPACE; this can leave doubled spaces, which SQL ignores.
	/// </summary>
	public struct SQLTerms
	{
		public const string ADD = " ADD ";
		public const string AND = " AND ";
		public const string ADD_COLUMN = " ADD COLUMN ";
		public const string ALTER_COLUMN = " ALTER COLUMN ";
		public const string ALTER_TABLE = " ALTER TABLE ";
		public const string AUTOINCREMENT = " AUTOINCREMENT ";
		public const string CREATE_TABLE = " CREATE TABLE ";
		public const string DEFAULT = " DEFAULT ";
		public const string FOREIGN_KEY = " FOREIGN KEY ";
		public const string FROM = " FROM ";
		public const string IN = " IN ";
		public const string INNER_JOIN = " INNER JOIN ";
		public const string INSERT_INTO = " INSERT INTO ";
		public const string MAX = " MAX ";
		public const string NOT_NULL = " NOT NULL ";
		public const string ON = " ON ";
		public const string PRIMARY_KEY = " PRIMARY KEY ";
		public const string REFERENCES = " REFERENCES ";
		public const string SELECT = " SELECT ";
		public const string SET = " SET ";
		public const string UPDATE = " UPDATE ";
		public const string VALUES = " VALUES ";
		public const string WHERE = " WHERE ";
	}
}
