/*
 * Describes a TEXT column that may be a primary or foreign key but never autoincrements.
 */
namespace Syrofen.Support.OOP.Data.Database
{
	public class TextField : DatabaseFieldBase
	{
		#region Construction

		public TextField(string tableName, string fieldName, bool notNull, bool isPrimaryKey, bool isForeignKey, string foreignKeyTableName)
			: base(tableName, fieldName, SQLDataTypes.TEXT, notNull, false, isPrimaryKey, isForeignKey, foreignKeyTableName)
		{
		}

		#endregion

		#region Public Methods

		public override string FormatValue(object value)
		{
			// A null value throws NullReferenceException here, because no try/catch wraps this
			// call.
			return value.ToString();
		}

		#endregion
	}
}
