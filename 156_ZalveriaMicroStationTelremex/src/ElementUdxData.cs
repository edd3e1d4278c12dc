/*
 * Describes one user-data field: its name, category, display name, data type, order, the element
 * kinds it applies to and, for numeric fields, a formatter and unit. A constructor fixes every
 * value except Id, which starts at -1 and can be set later.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex
{
	public class ElementUdxData
	{
		public ElementUdxData(string pName, string pCategory, string pDisplayName,
			FieldDataType fdt, int order, bool useNodes, bool useLinks, 
			bool useAreas, bool unitized, string formatterName, UnitConversionManager.UnitIndex unitIndex)
		{
			m_pName = pName;
			m_pCategory = pCategory;
			m_pDisplayName = pDisplayName;
			m_type = fdt;
			m_order = order;
			m_useNodes=useNodes;
			m_useLinks=useLinks;
			m_useAreas=useAreas;
			m_Id = -1;
			m_bUnitized = unitized;
			m_pFormatterName = formatterName;
			m_UnitIndex = unitIndex;
		}

		/// <summary>
		/// This shorter form is for fields without units. Unitized stays false, Formatter stays
		/// null and Unit keeps its default value.
		/// </summary>
		public ElementUdxData(string pName, string pCategory, string pDisplayName,
			FieldDataType fdt, int order, bool useNodes, bool useLinks, bool useAreas)
		{
			m_pName = pName;
			m_pCategory = pCategory;
			m_pDisplayName = pDisplayName;
			m_type = fdt;
			m_order = order;
			m_useNodes=useNodes;
			m_useLinks=useLinks;
			m_useAreas=useAreas;
			m_Id = -1;
		}

		string m_pName;
		string m_pCategory;
		string m_pDisplayName;
		FieldDataType m_type;
		int m_order;
		bool m_useNodes;
		bool m_useLinks;
		bool m_useAreas;
		/// <summary>
		/// -1 marks a definition that has not yet been given an Id, and reading Id before it is set
		/// returns -1.
		/// </summary>
		int m_Id;
		bool m_bUnitized;
		string m_pFormatterName;
		UnitConversionManager.UnitIndex m_UnitIndex;


		public int Id{get{return m_Id;}set{m_Id = value;}}
		public string Name{get{return m_pName;}}
		public string Category{get{return m_pCategory;}}
		public string DisplayName{get{return m_pDisplayName;}}
		public FieldDataType FieldType{get{return m_type;}}
		public int Order{get{return m_order;}}
		public bool ForNodes{get{return m_useNodes;}}
		public bool ForLinks{get{return m_useLinks;}}
		public bool ForAreas{get{return m_useAreas;}}
		public bool Unitized{get{return m_bUnitized;}}
		public string Formatter{get{return m_pFormatterName;}}
		public UnitConversionManager.UnitIndex Unit{get{return m_UnitIndex;}}
	}
}
