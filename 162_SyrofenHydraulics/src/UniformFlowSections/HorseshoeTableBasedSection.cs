/*
 * Describes a horseshoe conduit through dimensionless lookup tables rather than explicit geometry.
 * The four arrays reach SWMMTableBasedSectionBase through the W_Table, Y_Table, S_Table and
 * A_Table overrides. The rise constructor fills the full-flow and maximum values m_aFull, m_rFull,
 * m_sFull, m_sMax and m_wMax that accompany those tables. The coefficients specific to this shape
 * are the full-area factor, shared by the constructor and CalculateFullFlowArea, and the depth
 * fraction at maximum discharge.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
   {
   public class HorseshoeTableBasedSection : SWMMTableBasedSectionBase
      {
      #region Horseshoe Shape Data

      /// <summary>
      /// Y_Horseshoe and S_Horseshoe hold 51 entries each and W_Horseshoe and A_Horseshoe 26 each.
      /// Y_Horseshoe rises strictly from 0 to exactly 1.
      /// </summary>
      private double[] Y_Horseshoe = new double[]
                          {
                          0.0000,
                          0.04146,
                          0.07033,
                          0.09098,
                          0.10962,
                          0.12921,
                          0.14813,
                          0.16701,
                          0.18565,
                          0.20401,
                          0.22211,
                          0.23998,
                          0.25769,
                          0.27524,
                          0.29265,
                          0.30990,
                          0.32704,
                          0.34406,
                          0.36101,
                          0.37790,
                          0.39471,
                          0.41147,
                          0.42818,
                          0.44484,
                          0.46147,
                          0.47807,
                          0.49468,
                          0.51134,
                          0.52803,
                          0.54474,
                          0.56138,
                          0.57804,
                          0.59478,
                          0.61171,
                          0.62881,
                          0.64609,
                          0.66350,
                          0.68111,
                          0.69901,
                          0.71722,
                          0.73583,
                          0.75490,
                          0.77447,
                          0.79471,
                          0.81564,
                          0.83759,
                          0.86067,
                          0.88557,
                          0.91159,
                          0.94520,
                          1.0000
                          };

      /// <summary>
      /// S_Horseshoe climbs past 1, peaks at 1.07694 and falls back to exactly 1 at its last entry,
      /// so its largest value is not its last; the constructor's 1.0770 multiple for m_sMax matches
      /// this peak.
      /// </summary>
      private double[] S_Horseshoe = new double[]
                          {
                          0.0000,
                          0.00467,
                          0.01237,
                          0.02268,
                          0.03515,
                          0.04943,
                          0.06525,
                          0.08212,
                          0.10005,
                          0.11891,
                          0.13856,
                          0.15896,
                          0.18004,
                          0.20172,
                          0.22397,
                          0.24677,
                          0.27006,
                          0.29380,
                          0.31790,
                          0.34237,
                          0.36720,
                          0.39239,
                          0.41792,
                          0.44374,
                          0.46984,
                          0.49619,
                          0.52276,
                          0.54950,
                          0.57640,
                          0.60345,
                          0.63065,
                          0.65795,
                          0.68531,
                          0.71271,
                          0.74009,
                          0.76738,
                          0.79451,
                          0.82144,
                          0.84814,
                          0.87450,
                          0.90057,
                          0.92652,
                          0.95244,
                          0.97724,
                          0.99988,
                          1.02048,
                          1.03989,
                          1.05698,
                          1.07694,
                          1.07562,
                          1.00000
                          };

      /// <summary>
      /// W_Horseshoe reaches 0.9992 around its middle and returns to 0 at its last entry, while
      /// m_wMax is set to the rise itself.
      /// </summary>
      private double[] W_Horseshoe = new double[]
                          {
                          0.0000,
                          0.5878,
                          0.8772,
                          0.8900,
                          0.9028,
                          0.9156,
                          0.9284,
                          0.9412,
                          0.9540,
                          0.9668,
                          0.9798,
                          0.9928,
                          0.9992,
                          0.9992,
                          0.9928,
                          0.9798,
                          0.9600,
                          0.9330,
                          0.8980,
                          0.8542,
                          0.8000,
                          0.7332,
                          0.6499,
                          0.5426,
                          0.3919,
                          0.0000
                          };

      /// <summary>
      /// A_Horseshoe never decreases, running from 0 to exactly 1.
      /// </summary>
      private double[] A_Horseshoe = new double[]
                          {
                          0.0000,
                          0.0181,
                          0.0508,
                          0.0908,
                          0.1326,
                          0.1757,
                          0.2201,
                          0.2655,
                          0.3118,
                          0.3587,
                          0.4064,
                          0.4542,
                          0.5023,
                          0.5506,
                          0.5987,
                          0.6462,
                          0.6931,
                          0.7387,
                          0.7829,
                          0.8253,
                          0.8652,
                          0.9022,
                          0.9356,
                          0.9645,
                          0.9873,
                          1.0000
                          };
      #endregion

      /// <summary>
      /// Leaves all full-flow and maximum values at their defaults, because only the rise
      /// constructor sets them.
      /// </summary>
      public HorseshoeTableBasedSection()
         {
         }

      public HorseshoeTableBasedSection(double riseInFeet)
         : base(riseInFeet)
         {
         SectionType = SectionType.Horseshoe;
         // For a rise of 2, m_aFull = 0.8293·4 = 3.3172 and m_rFull = 0.5076. m_sFull = A·R^(2/3)
         // ≈ 3.3172·0.6365 ≈ 2.111, m_sMax ≈ 2.274 and m_wMax = 2.
         m_aFull = 0.8293 * riseInFeet * riseInFeet;
         m_rFull = 0.2538 * riseInFeet;
         m_sFull = m_aFull * Math.Pow(m_rFull, 2.0 / 3.0);
         m_sMax = 1.0770 * m_sFull;
         m_wMax = 1.0000 * riseInFeet;
         }

      public override double CalculateFullFlowArea(double riseInFeet)
         {
         // Uses the same 0.8293 coefficient as m_aFull in the constructor so both full areas
         // agree; a rise of 2 gives 3.3172.
         return 0.8293 * riseInFeet * riseInFeet;
         }
      
      public override double CalculateDepthAtMaxDischarge(double rise)
         {
         // Maximum discharge occurs at a fixed fraction of the rise, so a rise of 10 gives a depth
         // of 9.116.
         double depth = 0.9116 * rise;
         return depth;
         }

      /// <summary>
      /// Each property returns the instance's own array rather than a copy, so writing into it
      /// changes the shape data for this section.
      /// </summary>
      public override double[] W_Table { get { return W_Horseshoe; } }
      public override double[] Y_Table { get { return Y_Horseshoe; } }
      public override double[] S_Table { get { return S_Horseshoe; } }
      public override double[] A_Table { get { return A_Horseshoe; } }
      /// <summary>
      /// Fixed at true for this shape; the base class decides what it changes.
      /// </summary>
      protected override bool HasConvergingBottom { get { return true; } }
      }
   }
