using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// A row of the table type lists on the field mapping pages: the table type record, shown by its
	/// label.
	/// </summary>
	public class HmTableTypeArrayListRow : HmArrayListRow
	{
		public HmTableTypeArrayListRow(TableTypeRecordBase tableTypeRecord)
			: base(tableTypeRecord, tableTypeRecord.Label)
		{
		}

		public TableTypeRecordBase TableTypeValue
		{
			get { return (TableTypeRecordBase)Value; }
		}
	}
}
