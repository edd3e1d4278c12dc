namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFStyleTable : DXFTableBase
	{
		public DXFStyleTable()
		{
		}
		
		//method overrides
		public override string Name()
		{
			// Table name written after group code 2; entries added by name are emitted as STYLE
			// records.
			return "STYLE";
		}
	}
}
