using System;

namespace Syrofen.Support.NumericalMethods.Interpolation
{
	/// <summary>
	/// Unless indicated otherwise, interpolation work should be done by calling
	/// methods with publically visible signatures.  Unless indicated otherwise, 
	/// all methods can be called "statically" (without instantiation).  Following
	/// the Intepolation class definition specified in Numerical Recipes, all 
	/// methods are implemented for data of double precision.
	/// </summary>
	public class Interpolator
	{
		#region private constructors
		private Interpolator() {}
		#endregion

		#region the remaining methods are in order of appearance in Numerical Recipes
		/// ********************************************************************
		///									L I N E A R						  *
		/// ********************************************************************

		public static void Quadratic(double[] argdoubleX, double[] argdoubleY, double adoubleX, ref double adoubleY, ref double adoubleDy)
		{
			// Fits a parabola through the three table entries nearest X. The table needs at least
			// three entries, sorted ascending in X.
			Polynomial(argdoubleX, argdoubleY, adoubleX, 3, ref adoubleY, ref adoubleDy);
		}
		public static double Linear(double X, double X1, double X2, double Y1, double Y2)
		{
			// When X1 and X2 agree to within 0.01% of X2, the midpoint of Y1 and Y2 is returned,
			// which avoids dividing by a near-zero span. Outside the interval the result is Min or
			// Max of Y1 and Y2, not the value at the nearer end. Inside, X=4, X1=2, X2=6, Y1=10,
			// Y2=20 gives 15.
			if (X1 == X2 || System.Math.Abs(X1-X2) < System.Math.Abs(0.0001*X2))
				return 0.5*(Y1+Y2);
			else if (System.Math.Abs(Y1-Y2) < System.Math.Abs(0.0001*Y2))
				return Y1;
			else if (X < X1 && X < X2)
				return System.Math.Min(Y1, Y2);
			else if (X > X1 && X > X2)
				return System.Math.Max(Y1, Y2);
			else
				return (X-X1)/(X2-X1)*(Y2-Y1) + Y1;
		}
		public static float Linear(float X, float X1, float X2, float Y1, float Y2)
		{
			if (X1 == X2 || System.Math.Abs(X1-X2) < System.Math.Abs(0.0001*X2))
				return (Y1+Y2)/2f;
			else if (System.Math.Abs(Y1-Y2) < System.Math.Abs(0.0001*Y2))
				return Y1;
			else if (X < X1 && X < X2)
				return System.Math.Min(Y1, Y2);
			else if (X > X1 && X > X2)
				return System.Math.Max(Y1, Y2);
			else
				return (X-X1)/(X2-X1)*(Y2-Y1) + Y1;
		}
		public static void Linear(double[] argdoubleX, double[] argdoubleY, double adoubleX, ref double adoubleY, ref double adoubleDy)
		{
			// Linear interpolation through the two table entries nearest X. X must be sorted
			// ascending.
			Polynomial(argdoubleX, argdoubleY, adoubleX, 2, ref adoubleY, ref adoubleDy);
		}
		public static bool Linear(double[] argdoubleX, double[] argdoubleY, double adoubleX, ref double adoubleY, ref double adoubleDy, bool allowExtrapolation)
		{
			// If X lies beyond the last X value, the result is flagged as extrapolated
			// and, when extrapolation is not allowed, the last Y value is returned.
			// For example:
			// X: {0, 2.3, 4, 5.67, 7.89, ...., 102.1, 54.9}
			// Y: { Z, 12,  R,  S, ...., TP, QQ}
			//
			// In the example, X = 54.9 and Y = QQ... 
			// any value of X > 54.9 will give us a y resolution of QQ. 

			bool hasExtrapolated = false;

			Polynomial(argdoubleX, argdoubleY, adoubleX, 2, ref adoubleY, ref adoubleDy);

			// Only X above the last entry is flagged. X below the first entry is extrapolated
			// without the flag.
			double max = argdoubleX[argdoubleX.Length-1];

			if (max < adoubleX)
			{
			    hasExtrapolated = true;

                if (!allowExtrapolation)
    			{
	    			double lastY = argdoubleY[argdoubleY.Length-1];
		    		adoubleY = lastY;
			    }

			}

            return hasExtrapolated;
		}

		/// ********************************************************************
		///							P O L Y N O M I A L						  *
		/// ********************************************************************
		public static void Polynomial
		(
			//IN:
			double[] argdoubleX,
			double[] argdoubleY,
			double adoubleX,
			//OUT:
			ref double adoubleY,
			ref double adoubleDy//error estimate
		)
		{
			// Neville's algorithm. The c and d arrays hold the upward and downward corrections
			// from each tableau column. At least one entry is required.
			int n = argdoubleX.Length;
			int ns = 0;
			double[] c = new double[n];
			double[] d = new double[n];
			double dif = Math.Abs(adoubleX - argdoubleX[0]);
			for (int i = 0; i < n; i ++)
			{
				double dift;
				if ((dift = Math.Abs(adoubleX - argdoubleX[i])) < dif)
				{
					ns = i;
					dif = dift;
				}
				c[i] = argdoubleY[i];
				d[i] = argdoubleY[i];
			}

			// Value of the closest table entry
			adoubleY = argdoubleY[ns];
			for (int m = 1; m < n; m ++)
			{
				for (int i = 0; i < n-m; i ++)
				{
					double ho = argdoubleX[i] - adoubleX;
					double hp = argdoubleX[i+m] - adoubleX;
					double w = c[i+1] - d[i];
					double den = ho - hp;
					// A zero denominator means two equal X values in the table.
					if (den == 0.0)
						throw new NumericalMethodsException("Error in routine InterpolateY");
					den = w/den;
					d[i] = hp*den;
					c[i] = ho*den;
				}
				// Takes the correction path that stays nearest the middle of the tableau. The last
				// correction added is left in adoubleDy as the error estimate.
				adoubleY += (adoubleDy = (2*ns < (n-m) ? c[ns] : d[--ns]));
			}
		}


		/// *********************************************************
		///					P O L Y N O M I A L (M)					 *
		/// *********************************************************
		private static void Polynomial
		(
			//IN:
			double[] argdoubleX,
			double[] argdoubleY,
			double adoubleX,
			int aintM,
			//OUT:
			ref double adoubleY,
			ref double adoubleDy
		)
		{
			// Copies aintM consecutive entries around X, so the fitted polynomial has degree
			// aintM-1.
			int index = StartingIndex(argdoubleX, adoubleX, aintM);
			double[] xa_copy = new double[aintM];
			double[] ya_copy = new double[aintM];
			Array.Copy(argdoubleX, index, xa_copy, 0, aintM);
			Array.Copy(argdoubleY, index, ya_copy, 0, aintM);
			Polynomial(xa_copy, ya_copy, adoubleX, ref adoubleY, ref adoubleDy);
		}
		/// <summary>
		/// Find the first index to the first element of a list of m consecutive elements in argdoubleX which contain a value
		/// closes to adoubleX.
		/// </summary>
		/// <param name="argdoubleX"></param>
		/// <param name="adoubleX"></param>
		/// <param name="aintM"></param>
		/// <returns></returns>
		private static int StartingIndex
		(
			double[] argdoubleX,
			double adoubleX,
			int aintM
		)
		{
			// BinarySearch needs X ascending. On a miss, ~index is the insertion point, and
			// stepping back one gives the last entry below X. The window is then centred and
			// clamped to the array. For X={0,1,2,3,4}, x=2.5 and m=3, the insertion point is 3,
			// index becomes 2, and the window starts at 1, giving {1,2,3}. With fewer than aintM
			// entries the start is negative and Array.Copy throws.
			int index = Array.BinarySearch(argdoubleX, adoubleX);
			if (index < 0)
			{
				index = ~index;
				index --;
			}
			return Math.Min(Math.Max(index-(aintM-1)/2, 0), argdoubleX.Length-aintM);
		}
		#endregion
	}
}
