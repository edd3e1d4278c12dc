/*
 * Least-squares fit of a polynomial of the given order, computed once in the constructor through a
 * singular value decomposition of the design matrix. calculate evaluates the fitted polynomial,
 * and the getters return the coefficients, the sum of squared residuals and the root mean square
 * residual.
 */
using System;

using Syrofen.Support.NumericalMethods.LinearAlgebra;
using Syrofen.Support.NumericalMethods.Util;

namespace Syrofen.Support.NumericalMethods.DataModeling
{
	/// <summary>
	/// Summary description for PolynomialCurveFit.
	/// </summary>
	public class PolynomialCurveFit
	{
		public PolynomialCurveFit(int order,double[] xValues, double[] yValues)
        {
            dataPointCount  = xValues.Length;
            coeffecientCount  = order +  1  ;
     
            // Row i holds the powers of x_i from 0 up to order; e.g. order 2 and x = 3 give 1, 3,
            // 9.
            Matrix A = new Matrix(dataPointCount, coeffecientCount);
    
            for (int i = 0; i < dataPointCount; i ++) 
            {
                for (int j = 0; j < coeffecientCount; j ++) 
                {
                    double  d = 1.0;
                    for (int k = 0; k < j; k ++) 
                    {
                        d *= xValues[i];
                    }
                    A.set(i, j, d);
                }
            }
            SingularValueDecomposition svd = A.svd();
            double[] sv = svd.getSingularValues();
            double wmax = svd.norm2();
            // Singular values below the largest times Maths.SMALL_DOUBLE are set to zero in the
            // returned array before back substitution.
            double tol = wmax * Maths.SMALL_DOUBLE;

            for (int j = 0; j < coeffecientCount; j ++) 
            {
                if (sv[j] < tol) 
                {
                    sv[j] = 0.0;
                }
            }
            coefficients = new double[coeffecientCount ];
            SingleValueBackSubstitution.solve(svd, coefficients, yValues);
            chiSquared = 0.0;
            for (int i = 0; i < dataPointCount; i ++)
            {
                double yval = calculate(xValues[i]);
                double yDiff = yval - yValues[i];
                chiSquared += yDiff*yDiff;
            }
            // chiSquared is unweighted, so this is the square root of the mean squared residual;
            // e.g. residuals 1 and -1 give 1.
            stndError = chiSquared / dataPointCount;
            stndError = Math.Sqrt(stndError);
        }
        /// <summary>
        /// Coefficients are in ascending power order; e.g. {1, 2, 3} at x = 2 gives 1 + 4 + 12 =
        /// 17.
        /// </summary>
        public double calculate(double x_value)
        {
            double result = 0.0;
            for(int i = 0; i < coeffecientCount; i++)
            {
                double curVal = 1.0;
                for(int Xs = 0; Xs < i ; Xs++)
                {
                    curVal*=x_value;
                }
                result+=coefficients[i]*curVal;
            }
            return result;
        }

        public double[] getCoefficients()
        {
            return coefficients;
        }

        public double getChiSquare()
        {
            return chiSquared;
        }

        public double getStandardErrorOfEstimate()
        {
            return stndError;
        }

        public int Degree
        {
            get { return coeffecientCount - 1; }
            set { }
        }
		#region Priviate Data

        private double[] coefficients;
        private double chiSquared;
        private double stndError;
        private int dataPointCount;
        private int coeffecientCount;
		#endregion 
	}
}
