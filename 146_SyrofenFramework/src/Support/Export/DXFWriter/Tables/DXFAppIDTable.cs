namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFAppIDTable : DXFTableBase
	{
		public DXFAppIDTable()
		{
		}
		
		//method overrides
		public override string Name()
		{
			// Table name written after group code 2 and repeated as the entity type of every entry
			// this table creates through AddType.
			return "APPID";
		}
	}
}
