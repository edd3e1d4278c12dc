/*
 * Rates and sizes a curb-opening inlet in a sag, where ponded depth drives flow through the
 * opening. Discharge at a depth comes from weir equations when shallow, from an orifice equation
 * once deep, and from the smaller of the two in between. CalculateDepth inverts both relations to
 * turn a discharge into a depth. CalculateLength asks RootFindBrent for the opening length between
 * 0 and 100 whose depth gives exactly the requested spread, using CurbInletInSagLengthFunction and
 * a conventional gutter section.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class CurbInletInSag : InletInSagBase
	{
		#region Fields

		private double m_OpeningHeight;
		public double OpeningHeight
		{
			get { return m_OpeningHeight; }
			set { m_OpeningHeight = value; }
		}

		#endregion // Fields

		#region Constructors

		public CurbInletInSag()
		{
		}

		#endregion Constructors

		#region Members

		/// <summary>
		/// Weir flow governs while depth is at or below opening height minus local depression, and
		/// orifice flow governs above 1.4 × height minus depression. Between the two limits the
		/// lesser result is used. For example, height 0.5 and depression 0.1 give limits of 0.4 and
		/// 0.6, so a depth of 0.5 returns min(weir, orifice).
		/// </summary>
		public double CalculateDischarge(double inletSagDepth, double openingHeight, double localDepression, double length, 
			double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double gutterDepression, double depressionWidth, double inclineAngle)
		{
			double depth = inletSagDepth;
			double effectiveHeadDepth = depth + localDepression;
			double halfHeight = openingHeight - localDepression;
			double fullHeightDepth = openingHeight * 1.4 - localDepression;
			double discharge = 0.0;

			double dischargeUndepressedCurve = CalculateWeirDischargeUndepressed(depth, length, localDepression);
			double dischargeUndepressedCurveForEffectiveHead = CalculateWeirDischargeUndepressed(effectiveHeadDepth, length, localDepression);
			// Openings longer than 12 use the undepressed weir even when a local depression
			// exists. Shorter depressed openings take the smaller of the depressed and undepressed
			// weir results.
			if (length > 12.0)
			{
				discharge = dischargeUndepressedCurve;
			}
			else if (localDepression > 0.0)
			{
				discharge = Math.Min(CalculateWeirDischargeDepressed(depth, length, localDepression, gutterCrossSlope, roadCrossSlope,
					gutterWidth, gutterDepression, depressionWidth), dischargeUndepressedCurve);
			}
			else
			{
				discharge = dischargeUndepressedCurve;
			}

			if (depth <= halfHeight)
			{
				return discharge;
			}

			double dischargeOrifice = CalculateOrificeDischarge(depth, length, openingHeight, localDepression, inclineAngle);

			if (depth > fullHeightDepth)
			{
				return dischargeOrifice;
			}

			return Math.Min(discharge, dischargeOrifice);
		}

		/// <summary>
		/// Adds half the vertical rise of the opening, sin(angle) × height / 2, with the angle in
		/// degrees. At 90 degrees and a height of 0.5 that is head + 0.25, and at 0 degrees depth
		/// equals head. CalculateHeadGivenDepth is the exact inverse.
		/// </summary>
		public double CalculateDepthGivenHead(double head, double openingHeight, double inclineAngle)
		{
			double angle = inclineAngle * Math.PI / 180.0;
			double depthP = head + Math.Sin(angle) * openingHeight / 2.0;
			return depthP;
		}

		public double CalculateHeadGivenDepth(double aDepth, double aOpeningHeight, double inclineAngle)
		{
			double angle = inclineAngle * Math.PI / 180.0;
			return aDepth - aOpeningHeight * 0.5 * Math.Sin(angle);
		}

		/// <summary>
		/// Discharge and opening height must be positive, and a local depression needs a positive
		/// width. Positive discharges below 0.00001 return a depth of zero without further
		/// calculation.
		/// </summary>
		public double CalculateDepth(double localDepression, double discharge, double length, double openingHeight, double gutterDepression, double depressionWidth, double gutterWidth, double inclineAngle)
		{
			if (discharge <= 0.0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}

			if (openingHeight <= 0.0)
			{
				throw new Exception("Opening Height must be greater than zero.");
			}

			if (localDepression > 0.0 && depressionWidth <= 0.0)
			{
				throw new Exception("Local Depression Width must be greater than zero.");
			}

			if (discharge < 0.00001)
			{
				return 0.0;
			}

			// The first variable holds the orifice-equation depth and the second the weir-equation
			// depth. The threshold below equals sin(angle) × height − local depression, which at
			// 90 degrees matches the limit CalculateDischarge uses. Below the threshold the weir
			// depth plus gutter depression is returned; otherwise the larger of the two candidates
			// is returned.
			double weirDepth = CalculateOrificeDepth(discharge, length, localDepression, openingHeight, inclineAngle);
			double orificeDepth = CalculateWeirDepth(localDepression, discharge, gutterDepression, length, depressionWidth, gutterWidth);

			double depressedDepth = orificeDepth + gutterDepression;
			if (weirDepth < CalculateDepthGivenHead(0.0, openingHeight, inclineAngle) * 2.0 - localDepression)
			{
				return depressedDepth;
			}

			return Math.Max(weirDepth, depressedDepth);
		}

		/// <summary>
		/// All four checks throw before any solving begins. The solver then searches lengths from 0
		/// to 100, with interval 0.001, for the one at which the depth for bypassFlow yields the
		/// given spread.
		/// </summary>
		public double CalculateLength(double spread, double localDepression, double bypassFlow, double openingHeight, double  gutterDepression, 
			double depressionWidth, double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double inclineAngle)
		{
			if (spread <= 0.0)
			{
				throw new Exception("Spread must be greater than zero.");
			}
			if (localDepression > 0.0 && depressionWidth <= 0.0)
			{
				throw new Exception("Local Depression Width must be greater than zero.");
			}
			if (bypassFlow <= 0.0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (openingHeight <= 0.0)
			{
				throw new Exception("Opening Height must be greater than zero.");
			}

			RootFindBrent root = RootFindBrent.Instance; 
			return root.Solve(BracketLength(spread, localDepression, bypassFlow, openingHeight, gutterDepression,
				depressionWidth, gutterCrossSlope, roadCrossSlope, gutterWidth, inclineAngle), 0.001);
		}

		/// <summary>
		/// Computes 3 × length × (depth + local depression)^1.5, with a negative total depth
		/// clamped to zero. For example, length 10 at a combined depth of 0.5 gives about 10.61.
		/// </summary>
		public double CalculateWeirDischargeUndepressed(double aDepth, double aLength, double aLocalDepression)
		{
			double depth = Math.Max(aDepth + aLocalDepression, 0.0);
			return 3.0 * aLength * Math.Pow(depth, 1.5);
		}

		/// <summary>
		/// Applies coefficient 2.3 to an equivalent length and measures depth above the gutter
		/// depression, again clamped at zero.
		/// </summary>
		public double CalculateWeirDischargeDepressed(double aDepth, double aLength, double aLocalDepression, double aGutterCrossSlope, double aRoadCrossSlope,
			double aGutterWidth, double aGutterDepression, double aDepressionWidth)
		{
			double equivalentLength = CalculateEquivalentLength(aLength, aLocalDepression, aGutterCrossSlope, aRoadCrossSlope, aGutterWidth, aDepressionWidth);
			double depth = Math.Max(aDepth - aGutterDepression, 0.0);
			return 2.3 * equivalentLength * Math.Pow(depth, 1.5);
		}

		/// <summary>
		/// Computes 0.67 × length × height × sqrt(64.348 × head), where head is depth plus local
		/// depression less half the opening's vertical rise. 64.348 is twice the 32.174 that
		/// CalculateOrificeDepth divides by, so the two methods are inverses. Within
		/// CalculateDischarge this is reached only above height minus depression, so the head there
		/// stays positive.
		/// </summary>
		public double CalculateOrificeDischarge(double aDepth, double aLength, double aOpeningHeight, double aLocalDepression, double aInclinedAngle)
		{
			double area = aLength * aOpeningHeight;
			double effectiveDepth = aDepth + aLocalDepression;
			double headDepth = CalculateHeadGivenDepth(effectiveDepth, aOpeningHeight, aInclinedAngle);

			return 0.67 * (aLength * aOpeningHeight) * Math.Sqrt(64.348 * headDepth);
		}
		#endregion // Members

		#region Imp

		/// <summary>
		/// Adds 1.8 times the depression width when a local depression or a depression width is
		/// given and the length exceeds 0.1. Otherwise it returns the plain length. For example,
		/// length 5 with a width of 2 gives 8.6.
		/// </summary>
		private double CalculateEquivalentLength(double aLength, double aLocalDepression, double aGutterCrossSlope, double aRoadCrossSlope,
			double aGutterWidth, double aDepressionWidth)
		{
			if( aLocalDepression > 0.0 || aDepressionWidth > 0.0)
			{
				if (aLength > 0.1)
				{
					return aLength + 1.8 * CalculateDepressionWidth(aLocalDepression, aGutterCrossSlope, aRoadCrossSlope, aGutterWidth, aDepressionWidth);
				}
			}
			return aLength;
		}

		/// <summary>
		/// A local depression combined with a positive (gutter − road cross slope) × gutter width
		/// uses the wider of the depression and gutter widths. A local depression alone uses the
		/// depression width, and no local depression falls back to the gutter width.
		/// </summary>
		private double CalculateDepressionWidth(double aLocalDepression, double aGutterCrossSlope, double aRoadCrossSlope, double aGutterWidth, double aDepressionWidth)
		{
			double deltaCrossSlope = (aGutterCrossSlope - aRoadCrossSlope) * aGutterWidth;
			if (aLocalDepression > 0.0 && deltaCrossSlope > 0.0)
			{
				return Math.Max(aDepressionWidth, aGutterWidth);
			}
			else if (aLocalDepression > 0.0)
			{
				return aDepressionWidth;
			}
			else
			{
				return aGutterWidth;
			}
		}

		/// <summary>
		/// Inverts the weir equations to get a depth. Lengths over 12 use the undepressed form
		/// without subtracting the depression. Otherwise, when any depression exists, the
		/// undepressed depth minus local depression is compared with the depressed-weir depth, and
		/// the larger is kept. Here the equivalent length always adds the wider of the depression
		/// and gutter widths. For example, discharge 3 over length 1 gives 1.0 minus the local
		/// depression.
		/// </summary>
		private double CalculateWeirDepth(double localDepression, double discharge, double gutterDepression, double length, double depressionWidth, double gutterWidth)
		{
			double normalDepth;
			if (length > 12.0)
			{
				normalDepth = Math.Pow(discharge / (3.0 * length), 2.0 / 3.0);
				return normalDepth;
			}

			double returnedDepth = Math.Pow(discharge / 3.0 / length, 2.0 / 3.0) - localDepression;
			if (localDepression > 0.0 || gutterDepression > 0.0)
			{
				double effectiveLength = (localDepression > 0.0 || gutterDepression > 0.0) && length > 0.1 ? 
					length + 1.8 * Math.Max(depressionWidth, gutterWidth) : length;

				double effectiveDepth = Math.Pow(discharge / 2.3 / effectiveLength, 2.0 / 3.0);

				return Math.Max(effectiveDepth, returnedDepth);

			}
			return returnedDepth;
		}

		private double CalculateOrificeDepth(double discharge, double length, double localDepression, double openingHeight, double inlineAngle)
		{
			double head = Math.Pow(discharge / 0.67 / length / openingHeight, 2.0) / 2.0 / 32.174;
			return CalculateDepthGivenHead(head, openingHeight, inlineAngle) - localDepression;
		}

		/// <summary>
		/// Fixed bracket from 0 to 100; unlike the combo curb-length bracket, exceptions here are
		/// not translated.
		/// </summary>
		ZeroBracket BracketLength(double spread, double localDepression, double bypassFlow, double openingHeight, double gutterDepression,
			double depressionWidth, double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double inclineAngle)
		{
			double lowerBracket = 0.0;
			double upperBracket = 100.0;

			CurbInletInSagLengthFunction func = new CurbInletInSagLengthFunction(spread, localDepression,
				bypassFlow, openingHeight, gutterDepression, depressionWidth, gutterCrossSlope, roadCrossSlope, gutterWidth, inclineAngle);

			ZeroBracket zb = new ZeroBracket(func);
 
			zb.AssignMinMax(lowerBracket, upperBracket);

			return zb;
		}


		#endregion // Imp

	}
}
