namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFDimStyleTable : DXFTableBase
	{
		public DXFDimStyleTable()
		{
		}
		//method overrides
		public override string Name()
		{
			// Table name written after group code 2; entries added by name are emitted as DIMSTYLE
			// records.
			return "DIMSTYLE";
		}
	}
}
