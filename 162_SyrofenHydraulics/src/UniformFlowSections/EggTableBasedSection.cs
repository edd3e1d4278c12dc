/*
 * Describes the egg section through dimensionless lookup tables instead of arc geometry, for use
 * by SWMMTableBasedSectionBase. The constructor scales fixed full-flow factors by the rise. The
 * four array properties hand the base class its tables, and HasConvergingBottom reports true. The
 * depth of peak discharge is fixed at 0.914 of the rise rather than solved.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
  using System;


  //************************************************************************************************
  public class EggTableBasedSection : SWMMTableBasedSectionBase
  {

    //----------------------------------------------------------------------------------------------
    public EggTableBasedSection()
    {
      //for serialization
    }

    //----------------------------------------------------------------------------------------------
    public EggTableBasedSection(double riseInFeet) : base(riseInFeet)
    {
      // Full area is 0.5105·R² and full hydraulic radius 0.1931·R; with rise 3 these are 4.5945
      // and 0.5793.
      SectionType = Syrofen.Hydraulics.UniformFlowSections.SectionType.Egg;
      m_aFull = 0.5105 * riseInFeet * riseInFeet;
      m_rFull = 0.1931 * riseInFeet;
      // m_sFull is A·R^(2/3), ≈ 3.19 for rise 3. m_sMax is 1.065 times it, the 1.06517 peak of
      // S_Egg rounded.
      m_sFull = m_aFull * Math.Pow(m_rFull, 2.0/3.0);
      m_sMax = 1.065 * m_sFull;
      // Maximum width is two-thirds of the rise, 2 for rise 3, the same ratio as the top
      // semicircle's diameter in EggSection.
      m_wMax = 2.0 / 3.0 * riseInFeet;
    }

    //----------------------------------------------------------------------------------------------
    public override double CalculateFullFlowArea(double riseInFeet)
    {
      // This factor must stay equal to the 0.5105 used for m_aFull in the constructor, so both
      // routes give the same full area.
      return 0.5105 * riseInFeet * riseInFeet;
    }

    //----------------------------------------------------------------------------------------------
    public override double CalculateDepthAtMaxDischarge(double rise)
    {
      // Maximum discharge is taken at 91.4 percent of the rise, matching the peak of 1.06517 near
      // the end of S_Egg.
      return 0.914 * rise;
    }

    //----------------------------------------------------------------------------------------------
    public override double[] W_Table
    {
      get
      {
        // Each table property returns the instance's own array, not a copy, so writing into the
        // returned array changes this section's lookups.
        return W_Egg;
      }
    }

    //----------------------------------------------------------------------------------------------
    public override double[] Y_Table
    {
      get
      {
        return Y_Egg;
      }
    }

    //----------------------------------------------------------------------------------------------
    public override double[] S_Table
    {
      get
      {
        return S_Egg;
      }
    }

    //----------------------------------------------------------------------------------------------
    public override double[] A_Table
    {
      get
      {
        return A_Egg;
      }
    }

    //----------------------------------------------------------------------------------------------
    protected override bool HasConvergingBottom
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Y_Egg and S_Egg are paired by index, with 51 entries each running from 0 to 1. S_Egg rises
    /// to 1.06517 at index 48, where Y_Egg is 0.914, and falls back to 1.0 at the last entry. This
    /// is the same peak used by CalculateDepthAtMaxDischarge and m_sMax.
    /// </summary>
    double[] Y_Egg = { 0.00000,
                       0.04912,
                       0.08101,
                       0.11128,
                       0.14161,
                       0.16622,
                       0.18811,
                       0.21356,
                       0.23742,
                       0.25742,
                       0.27742,
                       0.29741,
                       0.31742,
                       0.33742,
                       0.35747,
                       0.37364,
                       0.40000,
                       0.41697,
                       0.43372,
                       0.45000,
                       0.46374,
                       0.47747,
                       0.49209,
                       0.50989,
                       0.53015,
                       0.55000,
                       0.56429,
                       0.57675,
                       0.58834,
                       0.60000,
                       0.61441,
                       0.62967,
                       0.64582,
                       0.66368,
                       0.68209,
                       0.70000,
                       0.71463,
                       0.72807,
                       0.74074,
                       0.75296,
                       0.76500,
                       0.77784,
                       0.79212,
                       0.80945,
                       0.82936,
                       0.85000,
                       0.86731,
                       0.88769,
                       0.91400,
                       0.95000,
                       1.00000 };

    double[] S_Egg = { 0.00000,
                       0.00295,
                       0.01331,
                       0.02629,
                       0.04000,
                       0.05657,
                       0.07500,
                       0.09432,
                       0.11473,
                       0.13657,
                       0.15894,
                       0.18030,
                       0.20036,
                       0.22000,
                       0.23919,
                       0.25896,
                       0.28000,
                       0.30504,
                       0.33082,
                       0.35551,
                       0.37692,
                       0.39809,
                       0.42000,
                       0.44625,
                       0.47321,
                       0.50000,
                       0.52255,
                       0.54481,
                       0.56785,
                       0.59466,
                       0.62485,
                       0.65518,
                       0.68181,
                       0.70415,
                       0.72585,
                       0.74819,
                       0.77482,
                       0.80515,
                       0.83534,
                       0.86193,
                       0.88465,
                       0.90690,
                       0.93000,
                       0.95866,
                       0.98673,
                       1.01238,
                       1.03396,
                       1.05000,
                       1.06517,
                       1.05380,
                       1.00000 };

    /// <summary>
    /// W_Egg and A_Egg have 26 entries each. W_Egg climbs from 0 to 1.0 at index 16 and returns to
    /// 0 at the last entry, while A_Egg increases steadily from 0 to 1.0.
    /// </summary>
    double[] W_Egg = { 0.0000,
                       0.2980,
                       0.4330,
                       0.5080,
                       0.5820,
                       0.6420,
                       0.6960,
                       0.7460,
                       0.7910,
                       0.8360,
                       0.8660,
                       0.8960,
                       0.9260,
                       0.9560,
                       0.9700,
                       0.9850,
                       1.0000,
                       0.9850,
                       0.9700,
                       0.9400,
                       0.8960,
                       0.8360,
                       0.7640,
                       0.6420,
                       0.3100,
                       0.0000 };

    double[] A_Egg = { 0.0000,
                       0.0150,
                       0.0400,
                       0.0550,
                       0.0850,
                       0.1200,
                       0.1555,
                       0.1900,
                       0.2250,
                       0.2750,
                       0.3200,
                       0.3700,
                       0.4200,
                       0.4700,
                       0.5150,
                       0.5700,
                       0.6200,
                       0.6800,
                       0.7300,
                       0.7800,
                       0.8350,
                       0.8850,
                       0.9250,
                       0.9550,
                       0.9800,
                       1.0000 };
  }
}
