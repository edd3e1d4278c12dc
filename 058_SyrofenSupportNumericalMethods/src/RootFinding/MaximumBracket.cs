/*
 * Configures Bracket to look for a local maximum: an interval brackets when the function rises
 * just after its lower end and falls just before its upper end. Expansion uses the ratio 0.618.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
	public class MaximumBracket: Bracket
	{
		#region grouped declarations
		#region data/properties
        public override double FACTOR
        {
            get
            {
                return (Math.Sqrt(5) - 1.0) / 2.0;
            }

        }
        #endregion

        #region methods
        /// <summary>
        /// Forward difference at the minimum and backward difference at the maximum, each with step
        /// BRACKET_OFFSET; an exactly flat slope fails the test.
        /// </summary>
        protected override bool IsXsBracketing(double minimum, double maximum)
        {
            double baseDif = BRACKET_OFFSET;

            bool greaterBefore = (m_OneDimensionalFunction.FGivenX(minimum + baseDif)  - 
                  m_OneDimensionalFunction.FGivenX(minimum)) /baseDif > 0;

            bool lessAfter =  (m_OneDimensionalFunction.FGivenX(maximum) - 
                  m_OneDimensionalFunction.FGivenX(maximum - baseDif))/baseDif < 0;

            return greaterBefore && lessAfter;
        }

        protected override bool IsFsBracketing(double minimumFx, double maximumFx)
        {
            return minimumFx * maximumFx < 0;
        }

        /// <summary>
        /// The end with the larger |f| counts as nearer and is the one MinMax moves.
        /// </summary>
        protected override bool IsX1CloserThanX2ToDesired(double f1, double f2)
        {
            return Math.Abs(f1) > Math.Abs(f2);
        }

		#endregion

		#region constructors
        public MaximumBracket(IOneDimensionalFunction function) : base(function) 
        {
        }

        /// <summary>
        /// Stores the bounds directly, without searching or checking that they bracket.
        /// </summary>
        public MaximumBracket(IOneDimensionalFunction function, double minimumX, double maximumX,
                              double absoluteMin, double absoluteMax) : base(function)
        {
            m_doubleMinimum = minimumX;
            m_doubleMaximum = maximumX;
            m_doubleAbsoluteMinimum = absoluteMin;
            m_doubleAbsoluteMaximum = absoluteMax;
        }
		#endregion
		#endregion
	}
}
