/*
 * Describes a semi-elliptical section through the lookup tables and full-flow constants used by a
 * table-based base class. Y_Table, S_Table and W_Table expose the three arrays, and the rise
 * constructor derives full area, full hydraulic radius, full and maximum section factor and
 * maximum width from the rise. The parameterless constructor sets only the section type and leaves
 * those derived values unassigned here.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// Summary description for SemiEllipticalTableBasedSection.
	/// </summary>
	public class SemiEllipticalTableBasedSection : SWMMTableBasedSectionBase
	{
		#region Private Members

		// Initialize Parameters for Semi-Elliptical
		private double[] Y_SemiEllip = {0.0, 0.03075, 0.05137, 0.07032, 0.09, 0.11323, 0.13037, 0.14519, 0.15968, 0.18459, 0.19531, 0.21354, 0.22694, 0.23947, 
											0.25296, 0.26500, 0.27784, 0.29212, 0.30970, 0.32982, 0.35, 0.36738, 0.38390, 0.40000, 0.41667, 0.43333, 0.45,	0.46697, 
											0.48372, 0.50, 0.51374, 0.52747, 0.54209, 0.55950, 0.57941, 0.60000, 0.62000, 0.64000, 0.66, 0.68,	0.70,	0.71843, 0.73865,
											0.76365, 0.79260, 0.82088, 0.85 , 0.88341, 0.90998, 0.93871, 1.0 };
		/// <summary>
		/// Y and S each hold 51 values that start at 0.0 and end at 1.0.
		/// </summary>
		private double[] S_SemiEllip = {0.0, 0.00438, 0.01227, 0.02312, 0.03638, 0.05145, 0.06783, 0.08500, 0.10093, 0.11752, 0.13530, 0.15626, 0.17917, 0.20296, 
											0.22654, 0.24962, 0.27269, 0.29568, 0.31848, 0.34152, 0.36500, 0.38941, 0.41442, 0.44000, 0.46636, 0.49309, 0.52000, 0.54628,
											0.57285, 0.6, 0.62949,	0.65877, 0.68624, 0.71017, 0.73304, 0.75578, 0.77925, 0.80368, 0.83114, 0.85940, 0.88592,
											0.90848, 0.93, 0.95292, 0.97481, 0.99374, 1.01084, 1.02858, 1.04543, 1.05, 1.0 };
		/// <summary>
		/// W is shorter, with 21 values that start and end at 0.0.
		/// </summary>
		private double[] W_SemiEllip = { 0.0, 0.7, 0.98, 1.0, 1.0, 1.0, 0.99, 0.98, 0.96, 0.94, 0.91, 0.88, 0.84, 0.8, 0.75, 0.7, 0.64, 0.56, 0.46, 0.34, 0.0 };

		#endregion

		#region Constructors

		public SemiEllipticalTableBasedSection()
		{
			m_SectionType = SectionType.SemiEllipse;
		}

		public SemiEllipticalTableBasedSection(double riseInFeet) : base(riseInFeet)
		{
			SectionType = SectionType.SemiEllipse;
			// For rise 2, the full area is 0.785·4 = 3.14, the full radius is 0.484, the section
			// factor is 3.14·0.484^(2/3) ≈ 1.94, the maximum is ≈ 2.02, and the maximum width is
			// 2.
			m_aFull = 0.785 * riseInFeet * riseInFeet;
			m_rFull = 0.242 * riseInFeet;
			// The section factor is A·R^(2/3). The maximum, about 4.5% higher, lies at the depth
			// given by CalculateDepthAtMaxDischarge, 0.9387·rise.
			m_sFull = m_aFull * Math.Pow(m_rFull, 0.66666666666666663);
			m_sMax = 1.045 * m_sFull;
			m_wMax = 1.0 * riseInFeet;
		}

		#endregion

		#region Overriden Properties

		public override double CalculateFullFlowArea(double riseInFeet)
		{
			// This uses the same 0.785·rise² factor the constructor uses for m_aFull.
			return (0.785 * riseInFeet * riseInFeet);
		}

		public override double CalculateDepthAtMaxDischarge(double rise)
		{
			return 0.9387 * rise;
		}

		#endregion

		#region Abstract Properties Implementations
		
		public override double[] W_Table
		{
			get
			{return W_SemiEllip;}
		}

		public override double[] Y_Table
		{
			get
			{return Y_SemiEllip;}
		}

		public override double[] S_Table
		{
			get
			{return S_SemiEllip;}
		}

		protected override double TheoreticalBottomWidth
		{
			get
			{return 1.0 * Rise;}
		}

		#endregion
	}
}
