/*
 * Holds an area element's scalar values (area, C value, base C value, TOC) and two per-sub-area
 * arrays, one of areas and one of C factors, that are created on the first indexed write.
 * NumberOfSubAreas must be set before that first write, because it fixes each array's length.
 * Reads at or past that count return 0.0 rather than touching the array.
 */
using System.Runtime.CompilerServices;

namespace Zalveria.MicroStation.Telremex.Data
{
	public class DrainageNetworkArea : DrainageNetworkElement
	{
		private double m_Area;

		private double m_CValue;

		private double m_TOC;

		private int m_NumberOfSubAreas;

		private double[] m_SubAreas;

		private double[] m_CFactors;

		private double m_BaseCValue;

		public DrainageNetworkArea(ProjectFlags flags) : base(flags)
		{
		}

		public override int DomainElementType()
		{
			return 6;
		}

		/// <summary>
		/// The array is allocated with the count current at the first write, and later changes to
		/// NumberOfSubAreas do not resize it. An index at or past that first length throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void CFactorAtIndex(int i, double val)
		{
			if (m_CFactors == null)
			{
				int numberOfSubAreas = m_NumberOfSubAreas;
				m_CFactors = new double[numberOfSubAreas];
			}
			m_CFactors[i] = val;
		}

		/// <summary>
		/// The bounds check covers only the upper end: with a count of 3, i = 5 yields 0.0, while a
		/// negative i still reaches the array and throws.
		/// </summary>
		public double CFactorAtIndex(int i)
		{
			double result;
			if (i >= m_NumberOfSubAreas)
			{
				result = 0.0;
			}
			else
			{
				result = m_CFactors[i];
			}
			return result;
		}

		/// <summary>
		/// Allocates the same way as the C-factor setter, so it shares the rule that
		/// NumberOfSubAreas must be set first.
		/// </summary>
		public void AreaAtIndex(int i, double val)
		{
			if (m_SubAreas == null)
			{
				int numberOfSubAreas = m_NumberOfSubAreas;
				m_SubAreas = new double[numberOfSubAreas];
			}
			m_SubAreas[i] = val;
		}

		/// <summary>
		/// Same upper-bound guard as the C-factor getter: indices at or past NumberOfSubAreas read
		/// as 0.0.
		/// </summary>
		public double AreaAtIndex(int i)
		{
			double result;
			if (i >= m_NumberOfSubAreas)
			{
				result = 0.0;
			}
			else
			{
				result = m_SubAreas[i];
			}
			return result;
		}

		public double CValue
		{
			get
			{
				return m_CValue;
			}
			set
			{
				m_CValue = value;
			}
		}

		public double TOC
		{
			get
			{
				return m_TOC;
			}
			set
			{
				m_TOC = value;
			}
		}

		public double Area
		{
			get
			{
				return m_Area;
			}
			set
			{
				m_Area = value;
			}
		}

		public double BaseCValue
		{
			get
			{
				return m_BaseCValue;
			}
			set
			{
				m_BaseCValue = value;
			}
		}

		public int NumberOfSubAreas
		{
			get
			{
				return m_NumberOfSubAreas;
			}
			set
			{
				m_NumberOfSubAreas = value;
			}
		}
	}
}
