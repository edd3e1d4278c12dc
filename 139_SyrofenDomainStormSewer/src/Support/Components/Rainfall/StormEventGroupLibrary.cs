/*
 * Static rainfall formulas that turn fitted coefficients into intensities or depths. The IDF
 * methods take durations in a caller's unit, convert them to minutes, evaluate a closed-form curve
 * in inches per hour and can convert the result to a requested intensity unit. The array variants
 * resolve unit indexes once and then loop over the single-duration methods. The UK depth and
 * return-period helpers work on plain numbers with no unit handling.
 */
using System;
using Syrofen.Support.NumericalMethods.Interpolation;

using Syrofen.Support.Units;

namespace Syrofen.Domain.StormSewer.Support.Components.Rainfall
{
	public static class StormEventGroupLibrary
	{
		#region IDF Calculations

		public static double[] ComputeIDFLogPolynomialCurve(double[] durations, double a, double b, double c, double d, UnitConversionManager.UnitIndex durationUnitIndex)
		{
			double[] iArray = new double[durations.Length]; //intensity
			Unit dUnit = UnitConversionManager.Current.UnitAt(durationUnitIndex);
			for (int i = 0; i < durations.Length; i++)
			{
				// Unit.None as the intensity unit means every value stays in inches per hour.
				iArray[i] = ComputeIDFLogPolynomialIntensity(durations[i], a, b, c, d, dUnit, Unit.None);
			}
			return iArray;
		}

		public static double ComputeIDFLogPolynomialIntensity(double duration, double a, double b, double c, double d, Unit durationUnit, Unit intensityUnit)
		{
			//duration in minutes
			//intensity in inches/hr
			double durationConverted = durationUnit.ConvertFrom(duration, Unit.Minutes);
			// Cubic polynomial in the natural log of the duration in minutes: a + b·ln t + c·(ln
			// t)² + d·(ln t)³.
			double ii = a;
			double jj = b * Math.Log(durationConverted, Math.E);
			double kk = c * Math.Pow(Math.Log(durationConverted, Math.E), 2);
			double ll = d * Math.Pow(Math.Log(durationConverted, Math.E), 3);
			double iReturn = ii + jj + kk + ll; //inches/hr
			// A negative fit result is clamped to zero rather than returned.
			iReturn = iReturn >= 0 ? iReturn : 0;

			// Conversion happens only for a rainfall-intensity unit; any other unit, including
			// None, leaves the value in inches per hour.
			if (intensityUnit != Unit.None && intensityUnit.Dimension == Dimension.RainfallIntensity)
			{
				return Unit.InchesPerHour.ConvertFrom(iReturn, intensityUnit);
			}
			else
			{
				return iReturn;
			}
		}

		public static double[] ComputeIDFCurveEquation(double[] durations, double a, double b, double n, UnitConversionManager.UnitIndex durationUnitIndex)
		{
			return ComputeIDFCurveEquation(durations, a, b, n, durationUnitIndex, UnitConversionManager.UnitIndex.None);
		}

		public static double[] ComputeIDFCurveEquation(double[] durations, double a, double b, double n, UnitConversionManager.UnitIndex durationUnitIndex, UnitConversionManager.UnitIndex intensityUnitIndex)
		{
			double[] iArray = new double[durations.Length]; //intensity
			Unit dUnit = UnitConversionManager.Current.UnitAt(durationUnitIndex);
			Unit iUnit = UnitConversionManager.Current.UnitAt(intensityUnitIndex);
			for (int i = 0; i < durations.Length; i++)
			{
				iArray[i] = ComputeIDFCurveIntensity(durations[i], a, b, n, dUnit, iUnit);
			}
			return iArray;
		}

		public static double ComputeIDFCurveIntensity(double duration, double a, double b, double n, Unit durationUnit, Unit intensityUnit)
		{
			//duration in minutes
			//intensity in inches/hr
			double durationConverted = durationUnit.ConvertFrom(duration, Unit.Minutes);
			// Example: a = 100, b = 10, n = 1 and a 10-minute duration give 100 / (10 + 10) = 5
			// inches per hour.
			double iReturn = a / Math.Pow(b + durationConverted, n);  //inches/hr
			if (intensityUnit != Unit.None && intensityUnit.Dimension == Dimension.RainfallIntensity)
			{
				iReturn = Unit.InchesPerHour.ConvertFrom(iReturn, intensityUnit);
			}
			return iReturn;
		}

		//  See Table Equation Calc on "IDF Methodology" page at
		//  http://rainfall.atlas14.noaa.gov/docs/Atlas14_Technical_Paper_2B_2006_0621_508.pdf
		public static double ComputeTableEquationIntensity(double a, double b, double m, double n, double durationInMinutes, double returnPeriod, Unit durationUnit, Unit intensityUnit)
		{
			double durationConverted = durationUnit.ConvertFrom(durationInMinutes, Unit.Minutes);
			double iReturn = a * Math.Pow(returnPeriod, m) / Math.Pow(b + durationConverted, n);  //inches/hr

			// Unlike the methods above, this converts with no Unit.None or dimension check, so
			// intensityUnit has to be a rainfall intensity unit.
			return Unit.InchesPerHour.ConvertFrom(iReturn, intensityUnit);
		}

		public static double ComputeFloodEstimationUKDepth(double C, double d1, double d2, double d3, double e, double f, double D, double returnPeriodInYears)
		{
			double result = 0;
			double y = CalculateFEH_Y(returnPeriodInYears);

			// Three log-linear segments split at D = 12 and D = 48; each upper segment starts from
			// the depth computed at its lower breakpoint, so the curve joins at 12 and 48.
			// Recursion is at most two levels deep, because D above 48 calls for 48, which calls
			// for 12.
			if (D <= 12)
			{
				result = Math.Exp((C * y + d1) * Math.Log(D) + e * y + f);
			}
			else if (D > 12 && D <= 48)
			{
				double a = Math.Log(ComputeFloodEstimationUKDepth(C, d1, d2, d3, e, f, 12, returnPeriodInYears));

				result = Math.Exp(a + (C * y + d2) * (Math.Log(D) - Math.Log(12)));
			}
			else
			{
				double a = Math.Log(ComputeFloodEstimationUKDepth(C, d1, d2, d3, e, f, 48, returnPeriodInYears));

				result = Math.Exp(a + (C * y + d3) * (Math.Log(D) - Math.Log(48)));
			}

			return result;
		}

		public static double CalculateFEH_Y(double returnPeriodInYears)
		{
			// Example: a 2-year return period gives 1 − 1/2 = 0.5, ln 0.5 ≈ −0.693 and y ≈ −ln
			// 0.693 ≈ 0.367; return periods at or below 1 give NaN or an infinite value.
			return -Math.Log(-Math.Log(1 - (1 / returnPeriodInYears)));
		}

		public static double CalculateTFromARI(double ARI)
		{
			// Computes 1 / (1 − e^(−1/ARI)); for ARI = 1 this is 1 / (1 − 0.368) ≈ 1.58.
			double result = Math.Pow((1 - Math.Exp(-Math.Pow(ARI, -1))), -1);
			return result;
		}
		#endregion  //IDF calculations

	}
}
