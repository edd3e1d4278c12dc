namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFLayerTable : DXFTableBase
	{
		public DXFLayerTable()
		{
		}

		//method overrides
		public override string Name()
		{
			// Table name written after group code 2; entries added by name are emitted as LAYER
			// records.
			return "LAYER";
		}
	}

}
