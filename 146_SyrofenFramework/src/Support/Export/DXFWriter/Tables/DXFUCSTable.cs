namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFUCSTable : DXFTableBase
	{
		public DXFUCSTable()
		{
		}
		//method overrides
		public override string Name()
		{
			// Table name written after group code 2; entries added by name are emitted as UCS
			// records.
			return "UCS";
		}
	}
}
