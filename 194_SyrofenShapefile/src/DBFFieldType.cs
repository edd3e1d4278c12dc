namespace Syrofen.Shapefile
{
	/// <summary>
	/// The kinds of dBASE field that DBFFieldInfo describes (DBFFieldInfo.GetCodeBaseFieldType gives
	/// each one's dBASE type letter). The other names are the spellings the callers use: text for
	/// String, whole numbers for Numeric, numbers with decimals for Float and logicals for Boolean.
	/// </summary>
	public enum DBFFieldType
	{
		Unknown,
		String,
		Character = String,
		Text = String,
		DBString = String,
		FieldTypeCharacter = String,
		Numeric,
		Integer = Numeric,
		FieldTypeInteger = Numeric,
		FieldTypeShortInteger = Numeric,
		Float,
		Number = Float,
		FloatingPointNumber = Float,
		FieldTypeFloat = Float,
		FieldTypeSingle = Float,
		Double,
		Boolean,
		BOOL = Boolean,
		FieldTypeLogical = Boolean,
		Date,
		DateTime,
		Memo,
		Currency
	}
}
