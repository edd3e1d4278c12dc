/*
 * Describes a gothic-arch conduit to the table-based section base class. It supplies normalized
 * depth, conveyance and width tables, along with full-flow factors scaled by the rise. Both the
 * constructor and the Rise setter recompute the full-flow area, hydraulic radius, section factor
 * and maximum width, so these cached values follow the current rise.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Table based stage storage field override
    /// </summary>
    public class GothicTableBasedSection : SWMMTableBasedSectionBase
    {
        #region Constructors
        /// <summary>
        /// Chains to the rise constructor with a rise of 1.0, so the cached geometric factors start
        /// out for a unit section.
        /// </summary>
        public GothicTableBasedSection()
            : this(1.0)
        {
        }

        public GothicTableBasedSection(double riseInFeet)
            : base(riseInFeet)
        {
            // The factors are recomputed after the base constructor runs, so they match the rise
            // passed in here.
            this.SectionType = SectionType.Gothic;
            this.InitGeometricFactorsGivenRise(riseInFeet);
        }

        #endregion

        #region Methods

        public override double CalculateFullFlowArea(double riseInFeet)
        {
            // Uses the same coefficient as m_aFull in InitGeometricFactorsGivenRise; the two must
            // change together. For example, a rise of 2 gives 0.6554 * 4 = 2.6216.
            return 0.6554 * riseInFeet * riseInFeet;
        }


        public override double CalculateDepthAtMaxDischarge(double rise)
        {
            return 0.906 * rise;
        }


        #endregion

        #region SWMM Table Based Section members
        #region Table based conveyance/storage methods

        /// <summary>
        /// Holds 51 entries, paired index by index with S_Gothic below; both run from 0 to 1.
        /// </summary>
        private double[] Y_Gothic = new double[]
	    {		// Normalized relative depth (Y)
		    0.00000,	0.04522,	0.07825,	0.10646,	0.12645,
		    0.14645,	0.16787,	0.18641,	0.20129,	0.22425,
		    0.24129,	0.25624,	0.27344,	0.29097,	0.30529,
		    0.32607,	0.33755,	0.35073,	0.36447,	0.37558,
		    0.40000,	0.41810,	0.43648,	0.45374,	0.46805,
		    0.48195,	0.49626,	0.51352,	0.53190,	0.55000,
		    0.56416,	0.57787,	0.59224,	0.60950,	0.62941,
		    0.65000,	0.67064,	0.69055,	0.70721,	0.72031,
		    0.73286,	0.74632,	0.76432,	0.78448,	0.80421,
		    0.82199,	0.84363,	0.87423,	0.90617,	0.93827,
		    1.00000
	    };


        /// <summary>
        /// Peaks at 1.065 near the top and then falls back to 1.0, which matches the 1.065 factor
        /// used for m_sMax.
        /// </summary>
        private double[] S_Gothic = new double[]
	    {		// Normalized conveyance (S)
		    0.00000,	0.00500,	0.01740,	0.03098,	0.04272,
		    0.05500,	0.06980,	0.08620,	0.10461,	0.12463,
		    0.14500,	0.16309,	0.18118,	0.20000,	0.22181,
		    0.24487,	0.26888,	0.29380,	0.31901,	0.34389,
		    0.36564,	0.38612,	0.40720,	0.43000,	0.45868,
		    0.48895,	0.52000,	0.55032,	0.58040,	0.61000,
		    0.63762,	0.66505,	0.69290,	0.72342,	0.75467,
		    0.78500,	0.81165,	0.83654,	0.86000,	0.88253,
		    0.90414,	0.92500,	0.94486,	0.96475,	0.98567,
		    1.00833,	1.03000,	1.05360,	1.06500,	1.05500,
		    1.00000
	    };

        /// <summary>
        /// Holds 21 entries, not the 51 of the depth and conveyance tables.
        /// </summary>
        private double[] W_Gothic = new double[]
        {	// Normalized width (W)
		0.00000,	0.28600,	0.64300,	0.75200,	0.84300,
        0.90500,	0.95200,	0.97600,	0.99400,	1.00000,
        1.00000,	0.99400,	0.97600,	0.95200,	0.90500,
        0.84300,	0.76200,	0.66700,	0.53600,	0.35700,
        0.00000
        };

        public override double[] W_Table
        {
            get
            {
                return W_Gothic;
            }

        }

        public override double[] Y_Table
        {
            get
            {
                return Y_Gothic;
            }

        }

        public override double[] S_Table
        {
            get
            {
                return S_Gothic;
            }
        }
        #endregion

        /// <summary>
        /// Determines the area, hydraulic radius and conveyace relationship
        /// from diameter.
        /// </summary>
        /// <param name="riseInFeet">The height of the full flow channel.</param>
        protected void InitGeometricFactorsGivenRise(double riseInFeet)
        {
            m_aFull = 0.6554 * riseInFeet * riseInFeet;
            m_rFull = 0.2269 * riseInFeet;
            // Full-flow section factor, computed as area times hydraulic radius to the 2/3 power.
            m_sFull = m_aFull * Math.Pow(m_rFull, 2.0 / 3.0);      // 2/3=0.66667
            m_sMax = 1.065 * m_sFull;
            m_wMax = 0.84 * riseInFeet;
        }


        public override double Rise
        {
            get { return base.Rise; }
            set
            {
                // Setting the rise also refreshes the cached full-flow factors, so they never lag
                // behind the new rise.
                base.Rise = value;
                this.InitGeometricFactorsGivenRise(value);
            }
        }

        protected override double TheoreticalBottomWidth
        {
            get
            {
                // Scales the first width entry by the rise; with the table shown, that entry is 0,
                // so the result is 0.
                return W_Table[0] * Rise;
            }
        }
        #endregion
    }
}
