namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFViewTable : DXFTableBase
	{
		public DXFViewTable()
		{
		}

		//method overrides
		public override string Name()
		{
			// Table name written after group code 2; entries added by name are emitted as VIEW
			// records.
			return "VIEW";
		}
	}
}
