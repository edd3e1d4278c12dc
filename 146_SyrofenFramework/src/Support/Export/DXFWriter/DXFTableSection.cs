/*
 * Writes the TABLES section of a DXF file. It holds one instance of each of eight table types, all
 * created in the constructor. Write puts the section header and the TABLES name first, then writes
 * the tables in a fixed order, then closes with ENDSEC. Only the layer table can be filled from
 * outside, through AddLayer; the others are written as constructed.
 */
namespace Syrofen.Framework.Support.Export.DXFWriter
{
	using System.IO;
	using Syrofen.Framework.Support.Export.DXFWriter.Tables;

	public class DXFTableSection : DXFSectionBase
	{
		protected DXFLTypeTable m_LTypeTable;
		protected DXFLayerTable m_LayerTable;
		protected DXFStyleTable m_StyleTable;
		protected DXFViewTable m_ViewTable;
		protected DXFUCSTable m_UCSTable;
		protected DXFVPortTable m_VPortTable;
		protected DXFDimStyleTable m_DimStyleTable;
		protected DXFAppIDTable m_AppIDTable;

		public DXFTableSection(string aFilePath)
			: base(aFilePath)
		{
			// All eight tables are created here, so WriteTables never meets a null table.
			m_LTypeTable = new DXFLTypeTable();
			m_LayerTable = new DXFLayerTable();
			m_StyleTable = new DXFStyleTable();
			m_ViewTable = new DXFViewTable();
			m_UCSTable = new DXFUCSTable();
			m_VPortTable = new DXFVPortTable();
			m_DimStyleTable = new DXFDimStyleTable();
			m_AppIDTable = new DXFAppIDTable();
		}

		#region Public Functions
		/// <summary>
		/// Summary of Write.
		/// </summary>
		/// <param name="aStream"></param>
		public override void Write(StreamWriter aStream)
		{
			Begin(aStream);
			WriteTables(aStream);
			End(aStream);
		}
		#endregion Public Functions

		#region Protected Functions
		/// <summary>
		/// Summary of Begin.
		/// </summary>
		/// <param name="aStream"></param>
		protected override void Begin(StreamWriter aStream)
		{
			base.Begin(aStream);

			aStream.WriteLine("  2");
			aStream.WriteLine("TABLES");
		}

		/// <summary>
		/// Summary of AddLayer.
		/// </summary>
		/// <param name="aTypeName"></param>
		/// <param name="aCADColor"></param>
		public void AddLayer(string aTypeName, int aCADColor)
		{
			// Passes the name and color number straight to the layer table; any handling of
			// duplicates is up to that table.
			m_LayerTable.AddType(aTypeName, aCADColor);
		}
		#endregion Protected Functions

		#region Private Functions
		/// <summary>
		/// Summary of WriteTables.
		/// </summary>
		/// <param name="aStream"></param>
		protected void WriteTables(StreamWriter aStream)
		{
			// This call order sets the order of the tables in the file, so reordering these lines
			// changes the output.
			m_LTypeTable.Write(aStream);
			m_LayerTable.Write(aStream);
			m_StyleTable.Write(aStream);
			m_ViewTable.Write(aStream);
			m_UCSTable.Write(aStream);
			m_VPortTable.Write(aStream);
			m_DimStyleTable.Write(aStream);
			m_AppIDTable.Write(aStream);
		}
		#endregion Private Functions
	}
}
