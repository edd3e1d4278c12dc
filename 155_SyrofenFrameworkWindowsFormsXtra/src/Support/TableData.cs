/*
 * Holds one read-write table width, stored exactly as given; unlike CellData, a zero width gets no
 * default.
 */
namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
	public class TableData
	{
		#region Properties

		public int Width
		{
			get
			{
				return m_intWidth;
			}

			set
			{
				m_intWidth = value;
			}
		}

		#endregion  //Properties

		#region Private Data
		private int m_intWidth;
		#endregion

		#region Construction
		public TableData(int width)
		{
			m_intWidth = width;
		}
		#endregion
	}
}
