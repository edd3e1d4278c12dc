/*
 * Describes one user-defined field: its name, category, display label, data type and order index,
 * plus either unit and formatter details or a value. The first constructor suits unitized field
 * definitions, while the second carries a value and leaves the unit details unset. Only Id, Value
 * and Index can change after construction. InRoadsUdxGenerator.BuildOnArray reads these properties
 * to create a field type and writes the resulting schema id back through Id.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads.Data
{
	public class InRoadsUDXData
	{
		private string					m_pName;
		private string					m_pCategory;
		private string					m_pDisplayName;
		private FieldDataType			m_type;
		/// <summary>
		/// Stays 0 until a caller sets Id; BuildOnArray stores the id returned by AddFieldType
		/// here.
		/// </summary>
		private int						m_Id;
		private bool					m_bUnitized;
		private string					m_pFormatterName;
		private UnitConversionManager.UnitIndex m_UnitIndex;
		private object					m_pValue;
		private int						m_index;

		/// <summary>
		/// Value stays null with this constructor, so use it for schema definitions rather than
		/// data carriers.
		/// </summary>
		public InRoadsUDXData(string pName, string pCategory, string pDisplayName,
							FieldDataType fdt, int index, 
							bool unitized, string formatterName,
							UnitConversionManager.UnitIndex unitIndex)
		{
			this.m_pName = pName;
			this.m_pCategory = pCategory;
			this.m_pDisplayName = pDisplayName;
			this.m_type = fdt;
			this.m_bUnitized = unitized;
			this.m_pFormatterName = formatterName;
			this.m_UnitIndex = unitIndex;
			this.m_index = index;
		}

		/// <summary>
		/// Leaves m_bUnitized false and m_pFormatterName null, so BuildOnArray skips the storage
		/// unit and formatter for entries built this way.
		/// </summary>
		public InRoadsUDXData(string pName, string pCategory, string pDisplayName,
			FieldDataType fdt, int index, object val)
		{
			this.m_pName = pName;
			this.m_pCategory = pCategory;
			this.m_pDisplayName = pDisplayName;
			this.m_type = fdt;
			this.m_pValue = val;
			this.m_index = index;
		}
		
		//access/accessor/int functions
		public int Id
		{ 
			get
			{
				return m_Id;
			}
			set
			{
				m_Id = value;
			}
		}

		public object Value
		{ 
			set
			{
				m_pValue = value;
			}
			get
			{
				return m_pValue;
			}
		}

		public int Index
		{
			get
			{
				return m_index;
			}
			set
			{
				m_index = value;
			}
		}

		public string Name
		{
			get
			{
				return m_pName;
			}
		}

		public string Category
		{
			get
			{
				return m_pCategory;
			}
		}

		public string DisplayName
		{
			get
			{
				return m_pDisplayName;
			}
		}

		public FieldDataType FieldType
		{
			get
			{
				return m_type;
			}
		}

		/// <summary>
		/// BuildOnArray applies Unit and Formatter only when this is true.
		/// </summary>
		public bool Unitized
		{
			get
			{
				return m_bUnitized;
			}
		}

		public string Formatter
		{
			get
			{
				return m_pFormatterName;
			}
		}

		public UnitConversionManager.UnitIndex Unit
		{
			get
			{
				return m_UnitIndex;
			}
		}
	}
}
