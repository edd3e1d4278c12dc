/*
 * Evaluates f(x) = c0·(1 − e^(c1·x + c2)) + c3·x + c4 from a coefficient list, for use as a
 * bracket or root-finder function.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
	public class Exponential:IOneDimensionalFunction
	{
		#region grouped declarations
		#region data/properties
        private double[] m_doubleCoefficientList = new double[1];

		public double[] CoefficientList
		{
            get {return m_doubleCoefficientList;}
            set {m_doubleCoefficientList = value;}
        }
		#endregion

		#region methods
        /// <summary>
        /// Reads indices 0 through 4, so the list needs at least five values; the parameterless
        /// constructor leaves a one-element list that must be replaced first.
        /// </summary>
        public double FGivenX(double x)
        {
            return m_doubleCoefficientList[0] * (1 - 
                   Math.Exp(m_doubleCoefficientList[1] * x  + m_doubleCoefficientList[2])) +
                   m_doubleCoefficientList[3] * x + m_doubleCoefficientList[4];
        }

		#endregion

		#region constructors
        public Exponential() {}
        public Exponential(double[] aCoefficientList)
        {
            m_doubleCoefficientList = aCoefficientList;
        }
		#endregion
		#endregion
	}
}
