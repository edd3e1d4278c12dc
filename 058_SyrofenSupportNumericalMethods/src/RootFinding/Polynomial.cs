/*
 * Evaluates a polynomial whose coefficients run from the highest power down to the constant term,
 * for use as a bracket or root-finder function.
 */
using System;

namespace Syrofen.Support.NumericalMethods.RootFinding
{
    public class Polynomial : IOneDimensionalFunction
    {
        #region grouped declarations
        #region data/properties
        /// <summary>
        /// The default list {0} evaluates to 0 for every x.
        /// </summary>
        private double[] m_doubleCoefficientList = new double[1];

        public double[] CoefficientList
        {
            get { return m_doubleCoefficientList; }
            set { m_doubleCoefficientList = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// no differentiation is nedeed since by definition the power of the individual
        /// terms of the polynomial are what or the nth
        /// </summary>
        /// <param name="x"> value of which the function will be applied to</param>
        /// <returns> returns the value that the expression x is bound to </returns>
        public double FGivenX(double x)
        {
            // endIndex is the degree: a list of length n describes a polynomial of degree n − 1.
            int endIndex = m_doubleCoefficientList.Length - 1;
            double calculatedY = 0;

            // Degrees 1 to 6 are written out with repeated multiplication; every other degree,
            // including 0 and an empty list, falls to the Math.Pow loop.
            switch (endIndex)
            {
                case 1:
                    // Example: {2, −3} gives 2x − 3.
                    calculatedY = m_doubleCoefficientList[0] * x + m_doubleCoefficientList[1];
                    break;
                case 2:
                    // Example: {2, −3, 1} at x = 2 gives 8 − 6 + 1 = 3.
                    calculatedY = m_doubleCoefficientList[0] * x * x +
                                  m_doubleCoefficientList[1] * x +
                                  m_doubleCoefficientList[2];
                    break;
                case 3:
                    calculatedY = m_doubleCoefficientList[0] * x * x * x +
                                  m_doubleCoefficientList[1] * x * x +
                                  m_doubleCoefficientList[2] * x +
                                  m_doubleCoefficientList[3];
                    break;
                case 4:
                    calculatedY = m_doubleCoefficientList[0] * x * x * x * x +
                                  m_doubleCoefficientList[1] * x * x * x +
                                  m_doubleCoefficientList[2] * x * x +
                                  m_doubleCoefficientList[3] * x +
                                  m_doubleCoefficientList[4];
                    break;
                case 5:
                    calculatedY = m_doubleCoefficientList[0] * x * x * x * x * x +
                                  m_doubleCoefficientList[1] * x * x * x * x +
                                  m_doubleCoefficientList[2] * x * x * x +
                                  m_doubleCoefficientList[3] * x * x +
                                  m_doubleCoefficientList[4] * x +
                                  m_doubleCoefficientList[5];
                    break;
                case 6:
                    calculatedY = m_doubleCoefficientList[0] * x * x * x * x * x * x +
                                  m_doubleCoefficientList[1] * x * x * x * x * x +
                                  m_doubleCoefficientList[2] * x * x * x * x +
                                  m_doubleCoefficientList[3] * x * x * x +
                                  m_doubleCoefficientList[4] * x * x +
                                  m_doubleCoefficientList[5] * x +
                                  m_doubleCoefficientList[6];
                    break;
                default:
                    // Term i uses power endIndex − i, so a single coefficient c gives c for every
                    // x, including 0, since Math.Pow(0, 0) is 1. An empty list leaves the sum at
                    // 0.
                    for (int i = 0; !(i > endIndex); i++)
                    {
                        calculatedY += m_doubleCoefficientList[i] * Math.Pow(x, endIndex - i);
                    }
                    break;
            }

            return calculatedY;
        }

        #endregion

        #region constructor
        public Polynomial() { }
        /// <summary>
        /// Keeps a reference to the given array, so later changes to it change the function.
        /// Example: Polynomial(1, 0, −4) is x² − 4.
        /// </summary>
        public Polynomial(params double[] aCoefficientList)
        {
            m_doubleCoefficientList = aCoefficientList;
        }
        #endregion
        #endregion
    }
}
