/*
 * Sizes a grate inlet in a trapezoidal ditch at a sag. For each trial grate length, a depth is
 * found from the open grate area and the active perimeter, converted to a surface spread from the
 * trapezoid's top width, and compared with the target spread. Brent's method over the interval 0
 * to 100 finds the length that makes the difference zero. The class overrides the orifice and weir
 * depth equations and reports zero weir discharge.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class TrapezoidalChannelInSag : GrateInletInSagBase
	{
		public TrapezoidalChannelInSag()
			: base()
		{
			// Marks the inlet as not set into a kerb.
			IsOnCurb = false;
		}

		/// <summary>
		/// Orifice depth is 0.015540499 × (Q / 0.67 / A)² less the local depression, where A is the
		/// open area.
		/// </summary>
		public override double CalculateOrificeDepth(double discharge, double openingArea, double localDepression, double heightAcrossGrate)
		{
			// Orifice depth
			return 0.015540499 * Math.Pow(((discharge / .67) / openingArea), 2) - localDepression;
		}

		/// <summary>
		/// Weir depth is (Q / 3.0 / P)^(2/3) less the local depression, where P is the wetted
		/// perimeter.
		/// </summary>
		public override double CalculateWeirDepth(double discharge, double localDepression, double wettedPerimeter, double openingLength, double heightAcrossGrate)
		{
			// Weir depth
			return Math.Pow((discharge / 3.0 / wettedPerimeter), 2 / (double)3) - localDepression;
		}

		/// <summary>
		/// While the water stays within a local depression, the spread remains at the depression
		/// width; otherwise it is the trapezoid's top width at that depth. For example, a
		/// depression of 0.05 and a depth of 0.03 give the depression width.
		/// </summary>
		public double CalculateSpread(double localDepression, double localDepressionWidth, double depth, double bottomWidth, double rightSideSlope, double leftSideSlope)
		{
			// check that the side slopes are valid
			if (leftSideSlope < 0 || rightSideSlope < 0)
			{
				throw new Exception("Side slope must be greater than or equal to zero.");
			}

			TrapezoidalSection trapSection = new TrapezoidalSection();
			double spread;

			// Calculate the spread
			if (localDepression > 0)
			{
				if (depth <= localDepression)
				{
					spread = localDepressionWidth;
				}
				else
				{
					spread = trapSection.CalculateTopWidth(depth, bottomWidth, leftSideSlope, rightSideSlope);
				}
			}
			else
			{
				spread = trapSection.CalculateTopWidth(depth, bottomWidth, leftSideSlope, rightSideSlope);
			}

			return spread;
		}

		public double CalculateLength(double spread, double discharge, double localDepression,
			double localDepressionWidth, double cloggingFactor, double grateWidth,
			double bottomWidth, double rightSideSlope, double leftSideSlope, GrateType grateType)
		{
			if (discharge <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}

			if (grateWidth <= 0)
			{
				throw new Exception("Grate width must be greater than zero.");
			}

			// A zero bottom width skips this check, so a V-shaped ditch accepts any grate width.
			if (grateWidth > bottomWidth && bottomWidth > 0.0)
			{
				throw new Exception("Grate width exceeds section width.");
			}

			if (spread <= 0)
			{
				throw new Exception("Spread must be greater than zero.");
			}

			// check that the side slopes are valid
			if (leftSideSlope < 0 || rightSideSlope < 0)
			{
				throw new Exception("Side slope must be greater than or equal to zero.");
			}

			// A fully clogged grate, with a factor of 1 or more, yields NaN instead of running the
			// search.
			if (cloggingFactor >= 1.0)
			{
				return double.NaN;
			}

			DitchInletInSagLengthFunction ditchInletLengthFunction = new DitchInletInSagLengthFunction(spread, discharge, localDepression, localDepressionWidth, cloggingFactor, grateWidth, bottomWidth, rightSideSlope, leftSideSlope, grateType);
			ZeroBracket ditchInletLengthBracket = new ZeroBracket(ditchInletLengthFunction);
			// The search interval is 0 to 100, with a length tolerance of 0.001.
			ditchInletLengthBracket.AssignMinMax(0.0, 100.0);
			RootFindBrent myBrentSolver = RootFindBrent.Instance;
			return myBrentSolver.Solve(ditchInletLengthBracket, .001);
		}

		public override double CalculateWeirDischarge(double depth, double openingLength, double openingWettedPerimeter, double localDepression, double heightAcrossGrate)
		{
			return 0.0;
		}

		#region DitchInletInSagLengthFunction
		/// <summary>
		/// Residual for the ditch-length search, with every input fixed at construction and its own
		/// private calculator instance.
		/// </summary>
		public class DitchInletInSagLengthFunction : IOneDimensionalFunction
		{
			// defines a function for Brents method to determine the 'best' length for a ditch inlet given a desired spread
			private double m_LeftSideSlope;
			private double m_RightSideSlope;
			private double m_BottomWidth;
			private double m_Spread;
			private double m_Discharge;
			private double m_LocalDepression;
			private double m_LocalDepressionWidth;
			private double m_CloggingPercentage;
			private double m_GrateWidth;
			private GrateType m_GrateType;
			private TrapezoidalChannelInSag m_DitchCalculator;

			public DitchInletInSagLengthFunction(double spread, double discharge, double localDepression,
				double localDepressionWidth, double cloggingPercentage, double grateWidth,
				double bottomWidth, double rightSideSlope, double leftSideSlope, GrateType grateType)
			{
				m_Spread = spread;
				m_Discharge = discharge;
				m_LocalDepression = localDepression;
				m_LocalDepressionWidth = localDepressionWidth;
				m_GrateWidth = grateWidth;
				// The clogging factor passed in from CalculateLength is stored under the
				// clogging-percentage name.
				m_CloggingPercentage = cloggingPercentage;
				m_GrateType = grateType;
				m_LeftSideSlope = leftSideSlope;
				m_RightSideSlope = rightSideSlope;
				m_BottomWidth = bottomWidth;
				m_DitchCalculator = new TrapezoidalChannelInSag();
			}

			#region IOneDimensionalFunction Members

			public double FGivenX(double length)
			{
				double depth;
				// The open area and active perimeter both depend on the trial length, the grate
				// width and the clogging value. The depth then uses the discharge, the depression
				// and the grate width, with heightAcrossGrate set to zero.
				double openGrateArea = m_DitchCalculator.CalculateOpenGrateArea(length, m_GrateWidth, m_CloggingPercentage, (int)m_GrateType);
				double perimeter = m_DitchCalculator.CalculateActiveGratePerimeter(m_CloggingPercentage, length, m_GrateWidth);

				depth = m_DitchCalculator.CalculateDepth(m_Discharge, openGrateArea, m_LocalDepression, m_GrateWidth, 0.0, perimeter, length);

				// The residual is positive when the spread at this length is narrower than the
				// target.
				return (m_Spread - m_DitchCalculator.CalculateSpread(m_LocalDepression, m_LocalDepressionWidth, depth, m_BottomWidth, m_RightSideSlope, m_LeftSideSlope));
			}
			#endregion
		}
		#endregion
	}
}
