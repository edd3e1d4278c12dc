using System;
using Syrofen.Support.OOP.Library;

namespace Syrofen.Support.OOP.Data.Database
{
	public enum FloatingPointFormatType { FixedPoint, SignificantFigures }

	/// <summary>
	/// SQLite doesn't really have a floating-point data type. It focuses more on integers
	/// and strings (it will convert most anything to a string.) Specifying a floating point
	/// value as a string seems like too much trouble and overhead, so in this class I choose
	/// to format the floating point value as needed to put it into a string.
	/// </summary>
	public class DoubleField : DatabaseFieldBase
	{
		#region Private Data

		private FloatingPointFormatType FormatType { get; set; }
		private int FormatSetting { get; set; }

		#endregion

		#region Construction

		public DoubleField(string tableName, string fieldName, bool notNull, FloatingPointFormatType formatType, 
			               int formatSetting)
			: base(tableName, fieldName, SQLDataTypes.DOUBLE, notNull, false, false, false, string.Empty)
		{
			FormatType = formatType;
			FormatSetting = formatSetting;
		}

		#endregion

		#region Public Methods

		public override string FormatValue(object value)
		{
			try
			{
                switch (FormatType)
				{
					case FloatingPointFormatType.FixedPoint:
						return ToStringLibrary.DoubleToFixedPointDecimal(Convert.ToDouble(value), FormatSetting, true);
					case FloatingPointFormatType.SignificantFigures:
						return ToStringLibrary.DoubleToSignificantDigitsDecimal(Convert.ToDouble(value), FormatSetting, true);
					default:
						throw new Exception("Unknown DoubleFormatType in DoubleField::FormatValue().");
				}
			}
			catch
			{
				throw new Exception("Expecting a double in DoubleField::FormatValue(). Got: " + value.ToString() + " for " + TableName + "." + FieldName);
			}
		}

		#endregion
	}
}
