namespace Syrofen.Framework.Support.Export.DXFWriter.Tables
{
	public class DXFLTypeTable : DXFTableBase
	{
		public DXFLTypeTable()
		{
		}
		//method overrides
		public override string Name()
		{
			// Table name written after group code 2; entries added by name are emitted as LTYPE
			// records.
			return "LTYPE";
		}
	}
}
