/*
 * Describes the basket-handle shape to the table-based SWMM section base through lookup arrays and
 * full-section constants scaled by a rise in feet. The constructor fixes the full and maximum
 * values once from the rise. The overrides hand the base the four tables, the bottom width, the
 * converging-bottom flag and the two depth-function factories.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public class BasketHandleTableBasedSection : SWMMTableBasedSectionBase
    {
        /// <summary>
        /// Y and S each hold 51 entries running from 0 up to 1, so entries at the same index go
        /// together.
        /// </summary>
        private double[] Y_BasketHandle = new double[]{0,  0.04112, 0.0738,0.1, 
                                                      0.12236 ,0.14141, 0.15857,  0.17462, 0.18946, 0.20315,
                                                      0.21557, 0.22833,0.2423, 0.25945,  0.27936,  0.3,
                                                      0.3204,  0.34034,  0.35892,  0.37595,  0.39214,  0.40802, 
                                                      0.42372, 0.43894,  0.45315,  0.46557, 0.47833,  0.4923,  
                                                      0.50945, 0.52936,  0.55, 0.57,  0.59, 0.61023, 
                                                      0.63045, 0.65,  0.66756, 0.68413,  0.7,  0.71481, 
                                                      0.72984, 0.74579,  0.76417, 0.78422, 0.80477, 0.82532,
                                                      0.85, 0.88277, 0.915,  0.95, 1};

        /// <summary>
        /// The largest entry, 1.06078 at index 48, is the factor used for m_sMax. Y holds 0.915 at
        /// that same index, the factor in CalculateDepthAtMaxDischarge.
        /// </summary>
        private double[] S_BasketHandle = new double[] { 0,  0.00758, 0.01812, 0.03, 
                                                          0.03966, 0.04957, 0.0623, 0.07849, 0.09618, 0.11416,
                                                          0.13094, 0.14808, 0.16583, 0.18381,0.20294,0.225, 
                                                           0.2547,   0.28532, 0.31006,  0.32804, 0.34555, 
                                                           0.36944, 0.40032, 0.43203, 0.46004, 0.47849, 0.49591,
                                                           0.51454, 0.5381,  0.56711, 0.6, 0.64092, 0.68136,
                                                           0.71259, 0.73438, 0.755, 0.78625, 0.8188, 0.85,
                                                           0.8679, 0.88483, 0.90431, 0.9369, 0.97388, 1.00747,
                                                           1.033, 1.05, 1.05464, 1.06078,  1.055, 1  };

        /// <summary>
        /// W and A each hold 26 entries. W ends at 0 and A ends at 1.
        /// </summary>
        private double[] W_BasketHandle = new double[] { 0, 0.49, 0.667, 0.82, 0.93, 1, 1, 1, 0.998, 0.993,
                                                            0.988, 0.98, 0.964, 0.948, 0.928, 0.904, 0.874, 0.842,
                                                            0.798, 0.75, 0.697, 0.637, 0.567, 0.467, 0.342, 0};


        private double[] A_BasketHandle = new double[] {0, 0.0173, 0.0457, 0.0828, 0.1271, 0.1765,  0.227, 0.2775, 0.328, 0.378,
                                                        0.427, 0.4765, 0.526, 0.574, 0.622, 0.669, 0.716, 0.761, 0.803, 0.839,
                                                        0.877, 0.911, 0.941, 0.968, 0.988, 1  };



        #region Constructors

        public BasketHandleTableBasedSection()
        {
        }

        /// <summary>
        /// For a rise of 2: m_aFull = 3.1448, m_rFull = 0.4928, m_sFull = 3.1448 × 0.4928^(2/3) ≈
        /// 1.962, m_sMax ≈ 2.081 and m_wMax = 2.
        /// </summary>
        public BasketHandleTableBasedSection(double riseInFeet) : base(riseInFeet)
        {
            SectionType = SectionType.BasketHandle;

            // Same formula as CalculateFullFlowArea, so both give the same full area.
            m_aFull = 0.7862 * riseInFeet * riseInFeet;
            m_rFull = 0.2464 * riseInFeet;
            m_sFull = m_aFull * System.Math.Pow(m_rFull, 2.0 / 3.0);

            // The scale factor is the peak of S_BasketHandle, so m_sMax is the greatest value the
            // S table reaches once scaled by m_sFull.
            m_sMax = 1.06078 * m_sFull;
            m_wMax = 1.0 * riseInFeet;
        }

        #endregion

        #region Functions

        public override double CalculateFullFlowArea(double riseInFeet)
        {
            return 0.7862 * riseInFeet * riseInFeet;
        }

        public override double CalculateDepthAtMaxDischarge(double rise)
        {
            // Fixed fraction of the rise, for example 1.83 for a rise of 2. It is not the
            // 0.9094650842227632 factor used by BasketHandleSection.
            return 0.915 * rise;
        }

        protected override MaxDischargeDepthFunction
            InitiateMaxDischargeDepthFunction()
        {
            // Built from the fields current at the time of the call; it uses m_FrictionSlope.
            BasketHandleMaxDischargeDepthFunction
                BHMDF = new BasketHandleMaxDischargeDepthFunction
                (m_Roughness, m_KinematicViscosity,
                    m_FrictionSlope, m_FrictionMethod, m_Rise);

            return BHMDF;
        }

        protected override NormalDepthFunction
            InitiateNormalDepthFunction(double roughness,
                                             double frictionSlope, double rise,
                                              double discharge,
                                              double kinematicViscosity,
                                              IFrictionMethod frictionMethod)
        {
            BasketHandleDepthFunction BDF =
                new BasketHandleDepthFunction(rise, frictionMethod, discharge,
                frictionSlope, roughness, kinematicViscosity);
            return BDF;
        }

        #endregion

        #region Properties

        public override double[] W_Table
        {
            get
            {
                return W_BasketHandle;
            }
        }

        public override double[] Y_Table
        {
            get
            {
                return Y_BasketHandle;
            }
        }

        public override double[] S_Table
        {
            get
            {
                return S_BasketHandle;
            }
        }
        public override double[] A_Table
        {
            get
            {
                return A_BasketHandle;
            }
        }

        protected override double TheoreticalBottomWidth
        {
            get
            {
                // Equals the rise, the same value as m_wMax in the constructor.
                return 1.0 * Rise;
            }
        }

        protected override bool HasConvergingBottom
        {
            get
            {
                return true;
            }
        }

        #endregion         
    }
}
