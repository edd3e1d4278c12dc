namespace Syrofen.Water.Forms.Library
{
	/// <summary>
	/// Keys of the water forms' texts in the string table that TextManager reads.
	/// </summary>
	public static class TextEnum
	{
		public const string CopyOf = "CopyOf";
		public const string NewZone = "NewZone";
		public const string UnitDemand = "UnitDemand";
		public const string ReportTitle = "ReportTitle";
		public const string ElementDetailsSection = "ElementDetailsSection";
	}
}
