/*
 * Computes rainfall intensity from a duration D, a return period T, M560 and r. ComputeIntensity
 * first scales M560 to the 5-year depth M5D for D. For T = 5 it divides M5D by D. For T above 5 it
 * scales M5D by exp(Cr·(ln T − 1.5)), with Cr from a quadratic whose J coefficients depend on
 * region and M5D band. For T below 5 it multiplies M5D by a tabulated ratio, with separate tables
 * for England and Wales and for Scotland and Northern Ireland.
 */
using System;
using Syrofen.Support.NumericalMethods.Interpolation;

namespace Syrofen.Domain.StormSewer.Support.Components.Rainfall
{
	public class WallingfordMethodRainfallCalculator
	{
		public static double ComputeIntensity(double D, double T, double M560, double r, bool isEnglandWales)
		{   
			double intensity = 0;
			double M5D = ComputeM5D(D, M560, r);
			// The comparison is exact, so only T equal to 5 skips the return-period adjustment and
			// returns M5D divided by D.
			if (T == 5)
			{
				intensity = M5D/D;					
			}
			else
			{
				double j0, j1, j2;
				LookUpJCoeffsForCr(isEnglandWales, M5D, out j0, out j1, out j2);
				double Cr = ComputeCr(M5D, j0, j1, j2);
				if (T > 5)
				{
					intensity = ComputeIntensityForMTD_TGreater5yr(T, D, M5D, Cr);
				}
				else
				{
					// T is truncated to an int, so 2.7 uses the 2-year table and 4.9 the 4-year
					// one; any T below 1 becomes 0 or less and throws NotSupportedException.
					intensity = ComputeIntensityForMTD_TLess5yr(M5D, (int)T,D,isEnglandWales);
				}
			}

			return intensity;
		}

		private static void LookUpJCoeffsForCr(bool isEnglandWales, double M5D, out double J0, out double J1, out double J2)
		{
			// These zero defaults remain when M5D matches no band, for example NaN, which makes Cr
			// = 0.
			J0 = 0;
			J1 = 0;
			J2 = 0;
			//Implemented lookup from  APPENDIX A1 of DEFRA - carries to 4 sig figs
			//England and Wales:
			if (isEnglandWales)
			{
				// Bands are checked from the largest M5D down, with an inclusive upper bound and
				// an exclusive lower bound, so M5D = 150 falls in the second band.
				if (M5D > 150)
				{
					J0 = 1454;
					J1 = -194;
					J2 = 114;
				}
				else if (M5D <= 150 && M5D > 75)
				{
					J0 = 2718;
					J1 = -1947;
					J2 = 6187;
				}
				else if (M5D <= 75 && M5D > 30)
				{
					J0 = 2644;
					J1 = -1621;
					J2 = 3150;
				}
				else if (M5D <= 30 && M5D > 10)
				{
					J0 = 1644;
					J1 = 5831;
					J2 = -134300;
				}
				else if (M5D <= 10)
				{
					J0 = 1699;
					J1 = 2800;
					J2 = 114000;
				}
			}
			else //Scotland and Northern Ireland
			{
				if (M5D > 150)
				{
					J0 = 1460;
					J1 = -202;
					J2 = 120;
				}
				else if (M5D <= 150 && M5D > 50)
				{
					J0 = 2274;
					J1 = -1208;
					J2 = 3220;
				}
				else if (M5D <= 50 && M5D > 25)
				{
					J0 = 2502;
					J1 = -2109;
					J2 = 12130;
				}
				else if (M5D <= 25 && M5D > 13)
				{
					J0 = 2349;
					J1 = -771;
					J2 = -17250;
				}
				else if (M5D <= 13)
				{
					J0 = 1648;
					J1 = 8330;
					J2 = -304700;
				}
			}
				// Table entries are stored as integers and scaled here: J0 by 10⁻⁴, J1 by 10⁻⁶ and
				// J2 by 10⁻⁹. For M5D = 100 in England and Wales this gives 0.2718, −0.001947 and
				// 0.000006187.
				J0 = J0 * Math.Pow(10, -4);
				J1 = J1 * Math.Pow(10, -6);
				J2 = J2 * Math.Pow(10, -9);
		}


		private static double ComputeM5D(double D, double M560, double r)
		{
			// Written as the exp of a sum of logs, this equals D × 1.06·M560/(48r) ×
			// (721/(1+15D))^(ln(48r/1.06)/ln 45.0625). At D = 1 the bracket is 721/16 = 45.0625,
			// its power reduces to 48r/1.06, and M5D equals M560 exactly. D, M560 and r must be
			// positive for the logs.
			double M5D = Math.Exp(
				Math.Log(D) +
				Math.Log(1.06 * (M560 / (48 * r))) +
				Math.Log(721 / (1 + 15 *D)) * Math.Log(48 * r / 1.06) / Math.Log(45.0625)
				);
			return M5D;
		}

		private static double ComputeCr(double M5D, double J0, double J1, double J2)
		{
			// Quadratic in M5D; with the M5D = 100 coefficients above, Cr = 0.2718 − 0.1947 +
			// 0.0619 ≈ 0.139.
			return J0 + J1 * M5D + J2 * M5D * M5D;
		}

		private static double ComputeIntensityForMTD_TGreater5yr(double T, double D, double M5D, double Cr)
		{
			// Example: T = 10 and Cr = 0.139 give ln 10 − 1.5 ≈ 0.803 and a factor of e^0.1116 ≈
			// 1.118 on M5D.
			double MTD = Math.Exp(Cr * (Math.Log(T) - 1.5)) * M5D;
			return MTD / D;
		}

		private static double ComputeIntensityForMTD_TLess5yr (double M5D, int T, double D,bool isEnglandWales)
		{
			// Here Cr is a ratio read from piecewise tables keyed by integer T and M5D, not the
			// quadratic used above; below the first breakpoint and above the last, the ratio is
			// held constant.
			double Cr = 0;
			if (isEnglandWales)
			{
				switch (T)
				{
					case 1:
						if (M5D < 5) Cr = 0.62;
						else if (M5D < 10) Cr = Interpolator.Linear(M5D, 5, 10, 0.62, 0.61);
						else if (M5D < 15) Cr = Interpolator.Linear(M5D, 10, 15, 0.61, 0.62);
						else if (M5D < 20) Cr = Interpolator.Linear(M5D, 15, 20, 0.62, 0.64);
						else if (M5D < 25) Cr = Interpolator.Linear(M5D, 20, 25, 0.64, 0.66);
						else if (M5D < 30) Cr = Interpolator.Linear(M5D, 25, 30, 0.66, 0.68);
						else if (M5D < 40) Cr = Interpolator.Linear(M5D, 30, 40, 0.68, 0.70);
						else if (M5D < 50) Cr = Interpolator.Linear(M5D, 40, 50, 0.70, 0.72);
						else if (M5D < 75) Cr = Interpolator.Linear(M5D, 50, 75, 0.72, 0.76);
						else if (M5D < 100) Cr = Interpolator.Linear(M5D, 75, 100, 0.76, 0.78);
						else Cr = 0.78;
						break;
					case 2:
						if (M5D < 10) Cr = 0.79;
						else if (M5D < 15) Cr = Interpolator.Linear(M5D, 10, 15, 0.79, 0.80);
						else if (M5D < 20) Cr = Interpolator.Linear(M5D, 15, 20, 0.80, 0.81);
						else if (M5D < 25) Cr = Interpolator.Linear(M5D, 20, 25, 0.81, 0.82);
						else if (M5D < 30) Cr = Interpolator.Linear(M5D, 25, 30, 0.82, 0.83);
						else if (M5D < 40) Cr = Interpolator.Linear(M5D, 30, 40, 0.83, 0.84);
						else if (M5D < 50) Cr = Interpolator.Linear(M5D, 40, 50, 0.84, 0.85);
						else if (M5D < 75) Cr = Interpolator.Linear(M5D, 50, 75, 0.85, 0.87);
						else if (M5D < 100) Cr = Interpolator.Linear(M5D, 75, 100, 0.87, 0.88);
						else Cr = 0.88;
						break;
					case 3:
						if (M5D < 5) Cr = 0.89;
						else if (M5D < 10) Cr = Interpolator.Linear(M5D, 5, 10, 0.89, 0.90);
						else if (M5D < 15) Cr = Interpolator.Linear(M5D, 10, 20, 0.90, 0.90);
						else if (M5D < 20) Cr = Interpolator.Linear(M5D, 15, 20, 0.90, 0.90);
						else if (M5D < 25) Cr = Interpolator.Linear(M5D, 20, 25, 0.90, 0.91);
						else if (M5D < 30) Cr = Interpolator.Linear(M5D, 25, 30, 0.91, 0.91);
						else if (M5D < 40) Cr = Interpolator.Linear(M5D, 30, 40, 0.91, 0.92);
						else if (M5D < 50) Cr = Interpolator.Linear(M5D, 40, 50, 0.92, 0.93);
						else if (M5D < 75) Cr = Interpolator.Linear(M5D, 50, 75, 0.93, 0.93);
						else if (M5D < 100) Cr = Interpolator.Linear(M5D, 75, 100, 0.93, 0.94);
						else Cr = 0.94;
						break;
					case 4:
						if (M5D < 40) Cr = 0.97;
						else if (M5D < 50) Cr = Interpolator.Linear(M5D, 40, 50, 0.97, 0.98);
						else Cr = 0.98;
						break;
					default:
						// Only return periods 1 to 4 have tables; any other integer throws.
						throw new NotSupportedException();
				}
			}
			else //Scotland and Northern Ireland
			{
				// These tables reach M5D = 200 for T = 1, 3 and 4, but stop at 75 for T = 2.
				switch (T)
				{
					case 1:
						if (M5D < 5) Cr = 0.67;
						else if (M5D < 10) Cr = Interpolator.Linear(M5D, 5, 10, 0.67, 0.68);
						else if (M5D < 15) Cr = Interpolator.Linear(M5D, 10, 15, 0.68, 0.69);
						else if (M5D < 20) Cr = Interpolator.Linear(M5D, 15, 20, 0.69, 0.70);
						else if (M5D < 25) Cr = Interpolator.Linear(M5D, 20, 25, 0.70, 0.71);
						else if (M5D < 30) Cr = Interpolator.Linear(M5D, 25, 30, 0.71, 0.72);
						else if (M5D < 40) Cr = Interpolator.Linear(M5D, 30, 40, 0.72, 0.74);
						else if (M5D < 50) Cr = Interpolator.Linear(M5D, 40, 50, 0.74, 0.75);
						else if (M5D < 75) Cr = Interpolator.Linear(M5D, 50, 75, 0.75, 0.77);
						else if (M5D < 100) Cr = Interpolator.Linear(M5D, 75, 100, 0.77, 0.78);
						else if (M5D < 150) Cr = Interpolator.Linear(M5D, 100, 150, 0.78, 0.79);
						else if (M5D < 200) Cr = Interpolator.Linear(M5D, 150, 200, 0.79, 0.80);
						else Cr = 0.8;
						break;
					case 2:
						if (M5D < 10) Cr = 0.82;
						else if (M5D < 15) Cr = Interpolator.Linear(M5D, 10, 15, 0.82, 0.83);
						else if (M5D < 20) Cr = Interpolator.Linear(M5D, 15, 20, 0.83, 0.84);
						else if (M5D < 25) Cr = Interpolator.Linear(M5D, 20, 25, 0.84, 0.84);
						else if (M5D < 30) Cr = Interpolator.Linear(M5D, 25, 30, 0.84, 0.85);
						else if (M5D < 40) Cr = Interpolator.Linear(M5D, 30, 40, 0.85, 0.86);
						else if (M5D < 50) Cr = Interpolator.Linear(M5D, 40, 50, 0.86, 0.87);
						else if (M5D < 75) Cr = Interpolator.Linear(M5D, 50, 75, 0.87, 0.88);
						else Cr = 0.88;
						break;
					case 3:
						if (M5D < 15) Cr = 0.91;
						else if (M5D < 20) Cr = Interpolator.Linear(M5D, 15, 20, 0.91, 0.92);
						else if (M5D < 25) Cr = Interpolator.Linear(M5D, 20, 25, 0.92, 0.92);
						else if (M5D < 30) Cr = Interpolator.Linear(M5D, 25, 30, 0.92, 0.92);
						else if (M5D < 40) Cr = Interpolator.Linear(M5D, 30, 40, 0.92, 0.93);
						else if (M5D < 50) Cr = Interpolator.Linear(M5D, 40, 50, 0.93, 0.93);
						else if (M5D < 75) Cr = Interpolator.Linear(M5D, 50, 75, 0.93, 0.94);
						else if (M5D < 100) Cr = Interpolator.Linear(M5D, 75, 100, 0.94, 0.94);
						else if (M5D < 150) Cr = Interpolator.Linear(M5D, 100, 150, 0.94, 0.94);
						else if (M5D < 200) Cr = Interpolator.Linear(M5D, 150, 200, 0.94, 0.95);
						else Cr = 0.95;
						break;
					case 4:
						if (M5D < 10) Cr = 0.98;
						else if (M5D < 15) Cr = Interpolator.Linear(M5D, 10, 15, 0.98, 0.97);
						else if (M5D < 20) Cr = Interpolator.Linear(M5D, 15, 20, 0.97, 0.97);
						else if (M5D < 25) Cr = Interpolator.Linear(M5D, 20, 25, 0.97, 0.98);
						else if (M5D < 150) Cr = Interpolator.Linear(M5D, 25, 150, 0.98, 0.98);
						else if (M5D < 200) Cr = Interpolator.Linear(M5D, 150, 200, 0.98, 0.99);
						else Cr = 0.99;
						break;
					default:
						throw new NotSupportedException();
				}
			}

			// Example: T = 1 in England and Wales with M5D = 150 takes the 0.78 end value, so MTD
			// = 117 and the intensity is 117 / D.
			double MTD = M5D * Cr;
			return MTD / D;
		}
	}
}
