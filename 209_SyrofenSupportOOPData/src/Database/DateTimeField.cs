/*
 * Describes a DATETIME column. The base gets no autoincrement or key flags, and FormatValue
 * converts a value with Convert.ToDateTime and then renders it through
 * SQLiteLibrary.DateTimeToUnixEpoch.
 */
using System;

namespace Syrofen.Support.OOP.Data.Database
{
	public class DateTimeField : DatabaseFieldBase
	{
		#region Construction

		public DateTimeField(string tableName, string fieldName, bool notNull)
			: base(tableName, fieldName, SQLDataTypes.DATETIME, notNull, false, false, false, string.Empty)
		{
		}

		#endregion

		#region Public Methods

		public override string FormatValue(object value)
		{
			try
			{
				return FormatDateTimeAsString(Convert.ToDateTime(value));
			}
			catch
			{
				// Any failure inside the try, in either the conversion or the formatting, surfaces
				// as this one message naming the value and TableName.FieldName.
				throw new Exception("Expecting a DateTime in DateTimeField::FormatValue(). Got: " + value.ToString() + " for " + TableName + "." + FieldName);
			}
		}

		#endregion

		#region Private Methods

		private string FormatDateTimeAsString(DateTime dateTime)
		{
            return SQLiteLibrary.DateTimeToUnixEpoch(dateTime);
		}

		#endregion
	}
}
