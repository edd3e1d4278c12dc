/*
 * Defines a BOOLEAN column whose values are logged as "1" or "0".
 */
namespace Syrofen.Support.OOP.Data.Database
{
    #region

    using System;

    #endregion

    public class BooleanField : DatabaseFieldBase
    {
        public BooleanField(string tableName, string fieldName, bool notNull) : base(tableName, fieldName, " BOOLEAN", notNull, false, false, false, string.Empty)
        {
        }

        /// <summary>
        /// Convert.ToBoolean maps null to false, so null gives "0". A string it cannot parse, such
        /// as "yes", throws and is rethrown with the table and field name.
        /// </summary>
        public override string FormatValue(object value)
        {
            try
            {
                if (Convert.ToBoolean(value))
                {
                    return "1";
                }
                return "0";
            }
            catch
            {
                throw new Exception("Expecting a Boolean in BooleanField::FormatValue(). Got: " + value + " for " + TableName + "." + FieldName);
            }
        }
    }
}
