using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
	
    /// <summary>
    /// Bracket for a zero: ends bracket when their function values differ in sign or one is zero.
    /// </summary>
    public class ZeroBracket : Bracket
    {
        #region constructors
        public ZeroBracket(IOneDimensionalFunction function) : base(function) { }
        #endregion

        #region properties
        /// <summary>
        /// Expansion factor for MinMax: each step widens the interval by 1.6 times its width.
        /// </summary>
        public override double FACTOR {  get { return 1.6;  } }

        public bool IsEmpty
        {
            get
            {
                if (System.Double.IsNaN(m_doubleMinimum) ||
                    System.Double.IsNaN(m_doubleMaximum))
                    return true;
                else
                    return false;
            }
        }
        #endregion


        /// <summary>
        /// Method for determining whether or not two values of x1 and x2 bracket
        /// the zerro of a function.
        /// </summary>
        /// <param name="x1"> first value</param>
        /// <param name="x2"> second valuej</param>
        /// <returns> true if eqaution f(x1) * f(x2) <= 0 is true otherwise returns false</returns>
        protected override bool IsXsBracketing(double x1, double x2)
        {
            return m_OneDimensionalFunction.FGivenX(x1) * m_OneDimensionalFunction.FGivenX(x2) <= 0;
        }


        protected override bool IsFsBracketing(double minimumFx, double maximumFx)
        {
            return minimumFx * maximumFx < 0;
        }


        protected override bool IsX1CloserThanX2ToDesired(double f1, double f2)
        {
            return Math.Abs(f1) < Math.Abs(f2);
        }
        
    }


}
