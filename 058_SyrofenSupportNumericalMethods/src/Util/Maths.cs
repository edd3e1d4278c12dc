using System;

namespace Syrofen.Support.NumericalMethods.Util
{
	public class Maths
	{
		#region Methods
		/// <summary>
		/// Computes sqrt(a²+b²) by scaling by the larger magnitude so squaring does not overflow.
		/// Example: 3 and 4 give 4*sqrt(1 + 0.5625) = 5.
		/// </summary>
		public static double Hypot(double a, double b)
		{
			double retVal;
			if(Math.Abs(a) > Math.Abs(b))
			{
				retVal = b/a;
				retVal = Math.Abs(a)*Math.Sqrt(1+retVal*retVal);
			}
			else if(b != 0)
			{
				retVal = a/b;
				retVal = Math.Abs(b)*Math.Sqrt(1+retVal*retVal);
			}
			else
			{
				retVal = 0.0;
			}
			return retVal;
		}


		public static double SMALLEST_DOUBLE = 5.0E-324;
		public static double SMALL_DOUBLE = 5.0E-20;

		/// <summary>
		/// This Erf calculates the error function. This implementation uses a series expansion for the
		/// approximation.
		/// </summary>
		/// <param name="z"> paramater for the error function</param>
		/// <returns> returns the a double that is the error function value</returns>
		public static double Erf(double z)
		{
			return Erf(z,SMALL_DOUBLE);
		}

		/// <summary>
		/// This Erf calculates the error function. This implementation uses a series expansion for the
		/// approximation.
		/// </summary>
		/// <param name="z"> paramater for the error function</param>
		/// <param name="precision"> parameter for setting precision</param>
		/// <returns> returns the a double that is the error function value</returns>
		public static double Erf(double z, double precision)
		{
			double returnVal; // return variable
			double constant = 2 / Math.Sqrt(Math.PI); //constant in the series
			double nthterm, power, fact = 1.0, denom, calcedTerm;
			double summation = 0;
			int k = 0;

			do
			{
				// Maclaurin series term (-1)^k z^(2k+1) / (k! (2k+1)); convergence is slow for
				// large |z|.
				nthterm = Math.Pow(-1, k);
				power = Math.Pow(z, 2*k + 1);
				// k! is accumulated in a double, so it stays finite well beyond 12!.
				if (k > 0)
					fact *= k;
				denom = 2 * k + 1;
				calcedTerm = nthterm * power / (fact * denom);
				summation += calcedTerm;
				++k;
			}
			while(Math.Abs(calcedTerm) > precision);

			returnVal = constant * summation;
			return returnVal;
		}

		/// <summary>
		/// This method calculates the factorial of a given number
		/// </summary>
		/// <param name="n">integer we need the factorial for</param>
		/// <returns>the factorial of any number passed in as long as it is >= 0 and < 13</returns>
		public static int Factorial(int n)
		{
			// 0! returns 1; int overflow starts at 13!.
			int factorial = 1;

			if( n < 0 )
			{
				throw( new ArgumentOutOfRangeException
                        ("Argument cannot be negative.") );
			}

			if( n > 0 )
			{
				for( int i = n;i > 0;i-- )
				{
					factorial *= i;
				}
			}

			return factorial;
		}

		/// <summary>
		/// Calculates the greatest common denominator for a pair of Integers.
		/// </summary>
		public static int Gcd( int num1, int num2)
		{
			int rem;

			if (num1 < 0 || num2 < 0)
				throw( new ArgumentOutOfRangeException
                        ("Argument cannot be negative.") );
			
			// Zero is rejected even though gcd(n, 0) = n.
			if (num1 == 0 || num2 == 0)
				throw( new DivideByZeroException
                        ("Argument cannot be zero.") );

			if (num1 > num2) 
			{
				int temp = num1;
				num1 = num2;
				num2 = temp;
			}

			// Euclid's step; recursion ends when the remainder is zero. Example: 12 and 18 give
			// remainder 6, then 6 divides 12, so the result is 6.
			rem = num2 % num1; // or rem = num2 - (num2/num1) * num1;

			if (rem != 0)
				return Gcd (rem, num1);
			else
				return num1;
		}

		/// <summary>
		/// method for raising a double value to a non-negative integer power
		/// </summary>
		/// <param name="baseNum"> number which will be raised to certain exponent </param>
		/// <param name="exponent"> number whih will exponentiate the previous number</param>
		/// <returns> a double with the value of the original number with the applied power </returns>
	    public static double IntPow(double baseNum, int exponent)
		{
			double product = 1.0;

			// product used to store intermediate results
			while (exponent > 0) 
			{
				if (exponent % 2 == 1)
					product *= baseNum;

				exponent >>= 1;
				baseNum *=baseNum;
			}
			return product;
		}
		#endregion


		#region constructor
		public Maths()
		{
		}

        #endregion
	}


}
