/*
 * Supplies a table-driven catenary section to SWMMTableBasedSectionBase. The rise constructor
 * derives full-flow area, hydraulic radius, section-factor limits and a width value from the rise
 * by fixed coefficients. Three fixed arrays are exposed through the Y_Table, S_Table and W_Table
 * overrides, alongside a depth at peak discharge and a theoretical bottom width.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class CatenaryArchTableBasedSection:SWMMTableBasedSectionBase
    {
        /// <summary>
        /// Leaves the section type and the m_aFull, m_rFull, m_sFull, m_sMax and m_wMax values
        /// unset.
        /// </summary>
        public CatenaryArchTableBasedSection() : base()
        {
            
        }

        /// <summary>
        /// For rise 2: m_aFull = 0.70277·4 ≈ 2.811 and m_rFull ≈ 0.463. m_sFull is
        /// m_aFull·m_rFull^(2/3), m_sMax is 5 % above that, and m_wMax is 1.8.
        /// </summary>
        public CatenaryArchTableBasedSection(double riseInFeet) :base(riseInFeet)
        {
            SectionType = SectionType.Catenary;

            m_aFull = 0.70277 * riseInFeet * riseInFeet;
            m_rFull = 0.23172 * riseInFeet;
            m_sFull = m_aFull * Math.Pow(m_rFull, 2.0/3.0);
            m_sMax = 1.05 * m_sFull;
            m_wMax = 0.9 * riseInFeet;
            
        }
        
        /// <summary>
        /// Uses the same 0.70277 coefficient as the constructor's m_aFull, so the two must change
        /// together.
        /// </summary>
        public override double CalculateFullFlowArea(double riseInFeet)
        {
            return 0.70277 * riseInFeet*riseInFeet;
        }

        /// <summary>
        /// For rise 2 this gives 1.9.
        /// </summary>
        public override double CalculateDepthAtMaxDischarge(double rise)
        {
            // Depth of peak discharge is taken at 95% of the rise.
            return 0.95 * rise;
        }
        
		/// <summary>
		/// Y_Catenary and S_Catenary both hold 51 values starting at 0; keep their lengths in step
		/// when editing either one.
		/// </summary>
		private double[] Y_Catenary = new double[]{
													  0.0,
													  0.02974,
													  0.06439,
													  0.08433,
													  0.10549,
													  0.12064,
													  0.13952,
													  0.15560,
													  0.17032,
													  0.18512,
													  0.20057,
													  0.21995,
													  0.24011,
													  0.25892,
													  0.27595,
													  0.29214,
													  0.30802,
													  0.32372,
													  0.33894,
													  0.35315,
													  0.36557,
													  0.37833,
													  0.39230,
													  0.40970,
													  0.42982,
													  0.45,
													  0.46769,
													  0.48431,
													  0.5,
													  0.51466,
													  0.52886,
													  0.54292,
													  0.55729,
													  0.57223,
													  0.5878,
													  0.60428,
													  0.62197,
													  0.64047,
													  0.6598,
													  0.67976,
													  0.7,
													  0.71731,
													  0.73769,
													  0.76651,
													  0.8,
													  0.8209,
													  0.84311,
													  0.87978,
													  0.91576,
													  0.95,
													  1
												  };
		/// <summary>
		/// The largest entry is 1.05, the same factor the constructor applies to m_sFull to get
		/// m_sMax.
		/// </summary>
		private double[]  S_Catenary = new double[]{
													  0.0,
													  0.00605,
													  0.01455,
													  0.0254,
													  0.03863,
													  0.0543,
													  0.07127,
													  0.08778,
													  0.10372,
													  0.12081,
													  0.14082,
													  0.16375,
													  0.18779,
													  0.21157,
													  0.23478,
													  0.25818,
													  0.28244,
													  0.30741,
													  0.33204,
													  0.35505,
													  0.37465,
													  0.39404,
													  0.41426,
													  0.43804,
													  0.46531,
													  0.49357,
													  0.52187,
													  0.54925,
													  0.57647,
													  0.60321,
													  0.62964,
													  0.65639,
													  0.68472,
													  0.71425,
													  0.74303,
													  0.76827,
													  0.79168,
													  0.815,
													  0.84094,
													  0.86707,
													  0.89213,
													  0.91607,
													  0.94,
													  0.96604,
													  0.99,
													  1.00714,
													  1.02158,
													  1.03814,
													  1.05,
													  1.05,
													  1
												  };
		/// <summary>
		/// Holds 21 values that start and end at 0, with a maximum of 1.0.
		/// </summary>
		private double[]  W_Catenary = new double[]{0.0, 0.6667, 0.8222, 0.9111, 0.9778, 1.0, 1.0, 0.9889, 0.9778, 0.9556, 0.9333, 0.8889, 0.8444, 0.8, 0.7556, 0.7, 0.6333, 0.5556, 0.4444, 0.3333, 0.0};

		
		/// <summary>
		/// The three table properties return the private arrays themselves, as C# array references,
		/// so writes through them change this instance's tables.
		/// </summary>
		public override double[] W_Table
        {
            get { return W_Catenary; }
        }

        public override double[] Y_Table
        {
            get { return Y_Catenary; }
        }

        public override double[] S_Table
        {
            get { return S_Catenary; }
        }

       
        /// <summary>
        /// Always 0.4 times the current Rise, so it follows any later change to Rise.
        /// </summary>
        protected override double TheoreticalBottomWidth
        {
            get { return 0.4 * Rise; }
        }
	}}
