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
		Text,
		Numeric,
		Float,
		Double,
		Boolean,
		Date,
		DateTime,
		Memo,
		Currency
	}
}
