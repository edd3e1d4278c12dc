/*
 * Holds one result row: an element ID, an element type, a label and a ground elevation, each
 * exposed as a read-write property with no checks.
 */
namespace Syrofen.TerrainExtractor.Data.Store
{
	public class DemResultData
	{
		private int m_hmID;
		/// <summary>
		/// Backs ElementType; the parameterless constructor leaves it at 0.
		/// </summary>
		private int m_domainType;
		private string m_label;
		private double m_groundElevation;
		
		public DemResultData()
		{
			m_hmID = 0;
			m_label = "";
			m_groundElevation = 0.0;
		}

		public DemResultData(int HmID, int elementType, string label, double groundElevation)
		{
			m_hmID = HmID;
			m_domainType = elementType;
			m_label = label;
			m_groundElevation = groundElevation;
		}
		
		public int HmID
		{
			get { return m_hmID; }
			set { m_hmID = value; }
		}

    public int ElementType
		{
			get { return m_domainType; }
			set { m_domainType = value; }
		}

		public string Label
		{
			get { return m_label; }
			set { m_label = value; }
		}

		public double GroundElevation
		{
			get { return m_groundElevation; }
			set { m_groundElevation = value; }
		}
	}
}
