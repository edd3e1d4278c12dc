using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
   /// <summary>
   /// Section class that defines a SWMM defined section.
   /// </summary>
   public class SemiCircularTableBasedSection : SWMMTableBasedSectionBase
   {
      // SWMM defined values for each of the arrays.

      // Normalized Flow Depth
      double[] Y_SemiCirc = new double[] { 0, 0.04102, 0.07407, 0.1, 0.11769, 0.13037, 0.14036, 0.15, 0.16546, 0.18213, 0.2, 0.22018, 0.2403, 0.25788, 0.27216, 0.285, 0.29704, 0.30892, 0.32128, 0.33476, 0.35, 0.36927, 0.38963, 0.41023, 0.43045, 0.45, 0.46769, 0.48431, 0.5, 0.51443, 0.52851, 0.54271, 0.55774, 0.57388, 0.59101, 0.60989, 0.63005, 0.65, 0.66682, 0.68318, 0.7, 0.71675, 0.73744, 0.76651, 0.8, 0.8209, 0.84311, 0.87978, 0.91576, 0.95, 1 };

      // Normalized section factor
      double[] S_SemiCirc = new double[] { 0, 0.00757, 0.01815, 0.03, 0.0358, 0.04037, 0.04601, 0.055, 0.07475, 0.09834, 0.125, 0.1557, 0.18588, 0.20883, 0.223, 0.23472, 0.24667, 0.26758, 0.29346, 0.32124, 0.35, 0.3772, 0.4054, 0.43541, 0.46722, 0.5, 0.53532, 0.56935, 0.6, 0.61544, 0.62811, 0.6417, 0.66598, 0.7001, 0.73413, 0.76068, 0.78027, 0.8, 0.82891, 0.85964, 0.89, 0.9127, 0.93664, 0.96677, 1, 1.02661, 1.04631, 1.05726, 1.06637, 1.06, 1 };

      // Normalized Top Width Non-linear model values.
      double[] W_SemiCirc = new double[] { 0, 0.5488, 0.8537, 1, 1, 0.9939, 0.9878, 0.9756, 0.9634, 0.9451, 0.9207, 0.8902, 0.8537, 0.8171, 0.7683, 0.7073, 0.6463, 0.5732, 0.4756, 0.3354, 0.0000 };

      /// <summary>
      /// Initializes a new instance of the <see cref="SemiCircularTableBasedSection"/> class.
      /// </summary>
      public SemiCircularTableBasedSection()
      {
         this.m_SectionType = SectionType.SemiCircle;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="SemiCircularTableBasedSection"/> class.
      /// </summary>
      /// <param name="riseInFeet">The rise in feet.</param>
      public SemiCircularTableBasedSection(double riseInFeet)
          : base(riseInFeet)
      {
         this.SectionType = SectionType.SemiCircle;

         // The full area, hydraulic radius, section factor and maximum width all scale with the
         // rise. sFull = A*R^(2/3). Example: a rise of 1 ft gives aFull 1.2697 and rFull 0.2946.
         m_aFull = 1.2697 * riseInFeet * riseInFeet;
         m_rFull = 0.2946 * riseInFeet;
         m_sFull = m_aFull * Math.Pow(m_rFull, 0.66666666666666663);
         // 1.06637 equals the largest value in S_SemiCirc, so sMax is the peak of the tabulated
         // section factor.
         m_sMax = 1.06637 * m_sFull;
         m_wMax = 1.64 * riseInFeet;
      }

      /// <summary>
      /// Factors for the area calculation for this section.
      /// </summary>
      /// <param name="riseInFeet">The rise in feet.</param>
      public override double CalculateFullFlowArea(double riseInFeet)
      {
         // This must match the m_aFull coefficient in the constructor.
         return 1.2697 * riseInFeet * riseInFeet;
      }

      /// <summary>
      /// The depth at max discharge.
      /// </summary>
      /// <param name="rise">The rise of the section.</param>
      /// <returns>the depth</returns>
      public override double CalculateDepthAtMaxDischarge(double rise)
      {
         // 0.9158 is the fraction of the rise at which this section's maximum discharge is taken.
         return .9158 * rise;
      }

      #region Arrays
      /// <summary>
      /// The W table has 21 entries, while the Y and S tables have 51 each.
      /// </summary>
      public override double[] W_Table
      {
         get { return W_SemiCirc; }
      }

      public override double[] Y_Table
      {
         get { return Y_SemiCirc; }
      }

      public override double[] S_Table
      {
         get { return S_SemiCirc; }
      }

      protected override double TheoreticalBottomWidth
      {
         // The theoretical bottom width is twice the rise.
         get { return 2 * this.Rise; }
      }

      #endregion
   }
}
