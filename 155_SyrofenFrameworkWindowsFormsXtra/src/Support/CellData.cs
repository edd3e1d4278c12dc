/*
 * Carries what is needed to lay out one report table cell: the name of the table it belongs to,
 * the column definition it shows and its width. All three values are set by the constructor and
 * can only be read afterwards.
 */
using System;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	public class CellData
	{
		public CellData(String parentTableName, ColumnDefinition cd, int width)
		{
			m_stringParentTableName = parentTableName;
			m_columnDefinition = cd;

			// A zero width falls back to 100. Any other value, including a negative one, is stored
			// unchanged.
			if (width == 0)
			{
				width = 100;
			}
			m_intWidth = width;
		}


		#region Properties

		public String ParentTableName
		{
			get
			{ 
				return m_stringParentTableName; 
			}
		}

		public string Name
		{
			get
			{
				return m_columnDefinition.FieldDefinition.Name;
			}
		}

		public ColumnDefinition ColumnDefinition
		{
			get
			{
				return m_columnDefinition;
			}
		}

		public int Width
		{
			get
			{
				return m_intWidth;
			}
		}
		#endregion  //Properties


		#region Private Data
		private String m_stringParentTableName;
		private ColumnDefinition m_columnDefinition;
		private int m_intWidth;
		#endregion  //Private Data
	}
}
