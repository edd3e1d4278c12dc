namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFVPortTable : DXFTableBase
	{
		public DXFVPortTable()
		{
		}
		
		//method overrides
		public override string Name()
		{
			// Table name written after group code 2; entries added by name are emitted as VPORT
			// records.
			return "VPORT";
		}
	}
}
