namespace Syrofen.Water.Forms.EditorModel.Collections
{
	/// <summary>
	/// The column widths (in characters, as ColumnDefinition takes them) that the water collection
	/// tables give their columns. The values are those the water tables use for such columns
	/// elsewhere.
	/// </summary>
	public static class FixedColumnWidths
	{
		public const int MediumChoice = 15;
		public const int LargeChoice = 20;
		public const int HugeDouble = 20;
	}
}
