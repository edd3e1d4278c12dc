using System;

namespace Syrofen.Hydraulics.UniformFlowSections {
	/// <summary>
	/// This is the table based version of the
	/// GenericArch.
	/// </summary>
	public class GenericArchTableBasedSection : SWMMTableBasedSectionBase {

		// GenericArch tables, these are the same as 
		// horz ellipse from SWMM
		private double[] A_Arch = new double[] {0, 0.02, 0.06, 0.10, 0.14, 0.19, 0.24,
			0.29, 0.34, 0.39, 0.44, 0.49, 0.54, 0.59, 0.64, 0.69, 0.735, 0.78, 0.82, 
			0.86, 0.895, 0.93, 0.96, 0.985, 0.995, 1};
		
		/// <summary>
		/// Same values as the R table in GenericArchSection; a change to one should be made to the
		/// other.
		/// </summary>
		private double[] R_Arch = new double[] {0.01, 0.0983, 0.1965, 0.2948, 0.394, 
			0.4962, 0.5911, 0.6796, 0.7615, 0.8364, 0.9044, 0.964, 1.018, 1.065, 
			1.106, 1.142, 1.17, 1.192, 1.208, 1.217, 1.22, 1.213, 1.196, 1.168, 
			1.112, 1};
		
		private double[] W_Arch = new double[] {0, 0.6272, 0.8521, 0.9243, 0.9645, 
			0.9846, 0.9964,  0.9988, 0.9917, 0.9811, 0.968, 0.9515, 0.9314, 
			0.9101, 0.8864,  0.8592, 0.8284, 0.7917, 0.7527, 0.7065, 0.6544, 0.5953,
			0.5231, 0.4355, 0.3195, 0};
		
		/// <summary>
		/// Initialize our tables for this class.
		/// </summary>
		/// <param name="riseInFeet">Rise in feet.</param>
		/// <param name="spanInFeet">Span in feet.</param>
		public GenericArchTableBasedSection(double riseInFeet, double spanInFeet) : base(riseInFeet, spanInFeet) {
			// Sets the table based conversions we need to make.
			SectionType = SectionType.GenericArch;
			m_wMax = spanInFeet;
			// Matches GenericArchSection: full area 0.7879*rise*span and full radius 0.2991*rise.
			m_aFull = 0.7879 * riseInFeet * spanInFeet;
			m_rFull = 0.2991 * riseInFeet;
			// Section factor A*R^(2/3) at full flow, used as the maximum as well.
			m_sFull = m_aFull * Math.Pow(m_rFull, 2.0/3.0);
			m_sMax = m_sFull;
		}		

		/// <summary>
		/// This is the non-vb6 way to call CriticalYcCalcs.  This method will 
		/// also return the flow area at Yc, and the velocity at Yc.
		/// </summary>
		/// <param name="Yc_ft">Critical depth in feet.</param>
		/// <param name="flowAreaAtYc_ft2">Critical flow area in square feet.</param>
		/// <param name="velAtYc_ftPerSec">Critical velocity in feet/second.</param>
		public void ComputeCriticalDepthConditions_AtQFull
			(out double Yc_ft, out double flowAreaAtYc_ft2, out double velAtYc_ftPerSec) 
		{
			double Q = ComputeFullDischarge ();
			// Sets the instance discharge to the full-flow value; later calls see this state.
			m_FlowDischarge = Q;

			double rise = Rise;
			Yc_ft = CalculateCriticalDepth(m_FlowDischarge, m_Rise);
			// The depth is stored so ComputeFlowAreaGivenDepth evaluates at the critical depth.
			m_FlowDepth = Yc_ft;
			flowAreaAtYc_ft2 = ComputeFlowAreaGivenDepth ();
			velAtYc_ftPerSec = CalculateVelocityGivenDischarge (m_FlowDischarge, flowAreaAtYc_ft2);
		}

		/// <summary>
		/// This method calculates the flow area when the conduit
		/// flows full.
		/// </summary>
		/// <param name="riseInFeet">Rise in feet.</param>
		public override double CalculateFullFlowArea (double riseInFeet) {
			// the class's value for width is used below.
			return (0.7879 * riseInFeet * m_wMax);
		}

		/// <summary>
		/// Calculate the pipe depth when discharge is at its max.
		/// </summary>
		/// <param name="rise">Rise in feet.</param>
		/// <returns>Depth in feet.</returns>
		public override double CalculateDepthAtMaxDischarge (double rise) {
			// Maximum discharge is taken at 98% of the rise.
			return (0.98*rise);
		}

		// Table/Variable property overrides.

		/// <summary>
		/// Is the bottom of this section a convering bottom.
		/// </summary>
		protected override bool HasConvergingBottom {
			get {return true;}
		}

		/// <summary>
		/// Gets the W_Table for this section.
		/// </summary>
		public override double[] W_Table {
			get {return W_Arch;}
		}

		/// <summary>
		/// Gets the A_Table for this section.
		/// </summary>
		public override double[] A_Table {
			get {return A_Arch;}
		}

		/// <summary>
		/// Gets the R_Table for this section.
		/// </summary>
		public override double[] R_Table {
			get {return R_Arch;}
		}

		/// <summary>
		/// Returns null.  Not implemented for this section.
		/// </summary>
		public override double[] Y_Table {
			get{return null;}
		}
		
		/// <summary>
		/// Returns null.  Not implemented for this section.
		/// </summary>
		public override double[] S_Table {
			get{return null;}
		}

		/// <summary>
		/// Get this values based on overriden implementation.
		/// </summary>
		/// <param name="rise">Rise in feet.</param>
		/// <returns>Full hydraulic radius in feet.</returns>
		protected override double CalculateFullHydraulicRadius (double rise) {
			double R = 0.2991 * rise;
			return (R);
		}
		
		/// <summary>
		/// Get this value from the subclass instead.
		/// </summary>
		protected override double TheoreticalBottomWidth {
			get {return 0.0;}
		}

		/// <summary>
		/// This method is not supported in this class.  Throws a NotSupportedException.
		/// </summary>
		/// <param name="riseInFeet">Rise in feet.</param>
		/// <param name="flowAreaAtDepth">Area in square feet.</param>
		/// <returns>NA.</returns>
		protected override double CalculateNormalizedSWMMSectionFactor (double riseInFeet, double flowAreaAtDepth) {
			throw new NotSupportedException("Arch uses R table inseady of cauchy factor.");
		}
	}
}
