/*
 * Estimates how much gutter flow a combined curb-opening and grate inlet on a continuous grade
 * captures, and works backwards to the opening length that reaches a target efficiency. Each
 * intercepted-flow method first lets the part of the curb opening upstream of the active grate
 * capture a share of the discharge. It then hands the remaining bypass flow to a gutter section to
 * get spread, depth, area and velocity, and those values drive the grate efficiency. The two
 * length solvers wrap CalculateInterceptedFlow in a function object. They ask the shared
 * RootFindBrent instance for the length between 0 and 100 at which the computed and target
 * efficiencies agree.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class ComboInletOnGrade : InletOnGradeBase
	{
		#region Constructors

		public ComboInletOnGrade()
		{
		}

		#endregion // Constructors

		#region Members

		/// <summary>
		/// Ratio of captured flow to total flow: 4.3 captured out of 5.0 gives 0.86. This is plain
		/// double division, so a discharge of zero yields NaN or infinity rather than an exception.
		/// </summary>
		public double CalculateEfficiency(double interceptedFlow, double discharge)
		{
			return interceptedFlow / discharge;
		}

		/// <summary>
		/// Every input except the curb length stays fixed, and the root finder varies that length
		/// between 0 and 100. The result is the length at which
		/// ComboInletOnGradeCurbOpeningLengthFunction crosses zero, passing 0.0001 as the solver's
		/// interval argument.
		/// </summary>
		public double CalculateCurbOpeningLength(double efficiency, double discharge, double slope, double gutterWidth, double gutterCrossSlope, double roadCrossSlope, double roughness, double depressionWidth, double grateLength, double grateWidth, double activeGrateLength, double splashOverVelocity, double totalInterceptionLength, GrateFlowOption grateFlowOption)
		{
			RootFindBrent root = RootFindBrent.Instance;
			return root.Solve(BracketCurbOpeningLength(
				efficiency, discharge, slope, gutterWidth, 
				gutterCrossSlope, roadCrossSlope, roughness, depressionWidth,
				grateLength, grateWidth, activeGrateLength, splashOverVelocity, totalInterceptionLength, grateFlowOption), 0.0001);

		}

		/// <summary>
		/// Solves for a single length that serves as both the curb opening and the grate length.
		/// Unlike CalculateCurbOpeningLength, the active grate length, splash-over velocity and
		/// total interception length are not inputs here;
		/// ComboInletOnGradeEqualOpeningLengthsFunction derives them for each trial length.
		/// </summary>
		public double CalculateEqualOpeningLengths(double efficiency, double discharge, double clogging, double slope, 
			double roughnessCoefficient, double equivalentCrossSlope, double gutterWidth, double gutterCrossSlope,
			double roadCrossSlope, double depressionWidth, double grateWidth, GrateType grateType, GrateFlowOption grateFlowOption)
		{
			// The grate width is rejected before any solving starts, so a bad width surfaces as
			// this message rather than from inside the root finder.
			if(grateWidth <= 0.0)
			{
				throw new Exception("Grate Width must be greater than zero.");
			}

			RootFindBrent root = RootFindBrent.Instance;
			return root.Solve(BracketEqualOpeningLengths(efficiency, discharge, clogging, slope, roughnessCoefficient, equivalentCrossSlope, 
				gutterWidth, gutterCrossSlope, roadCrossSlope, depressionWidth,  grateWidth, grateType, grateFlowOption), 0.0001);
		}

		/// <summary>
		/// Parabolic-gutter variant that keeps the same curb-then-grate order. Spread and depth
		/// come from ParabolicGutterSection, and the gutter and side flow ratios use the parabola's
		/// height and width instead of cross slopes.
		/// </summary>
		public double CalculateParabolicInterceptedFlow(double discharge, double channelSlope, double parabolicHeight,
			double parabolicWidth, double roughnessCoefficient, double depressionWidth, double curbLength, double grateLength, 
			double grateWidth, double activeGrateLength, double splashOverVelocity, double totalInterceptionLength, GrateFlowOption grateFlowOption)
		{
			if (grateWidth <= 0.0)
			{
				throw new Exception("Grate Width must be greater than zero.");
			}

			GrateInletOnGrade grateCalculator = new GrateInletOnGrade();
			CurbInletOnGrade cirbCalculator = new CurbInletOnGrade();

			double interceptedFlowByCurb = 0.0;
			double interceptedFlowByGrate = 0.0;

			// Only the curb opening length beyond the active grate counts, clamped at zero so a
			// grate longer than the opening leaves no curb capture. For example, a curb of 10 with
			// an active grate of 3 and a total interception length of 14 gives a factor of 0.5 and
			// a curb efficiency of about 0.713.
			if (curbLength > 0.0)
			{
				double lengthFactor = cirbCalculator.CalculateLengthFactor(Math.Max(curbLength - activeGrateLength, 0.0), totalInterceptionLength);

				double efficiency = cirbCalculator.CalculateEfficiency(lengthFactor);

				interceptedFlowByCurb = cirbCalculator.CalculateInterceptedFlow(efficiency, discharge);
			}

			// The grate sees only the flow the curb let pass, so spread and velocity are
			// recomputed for that smaller bypass flow. An active grate length of zero or less
			// leaves grate interception at zero.
			if (activeGrateLength > 0.0)
			{
				ParabolicGutterSection section = new ParabolicGutterSection();
				double bypassFlow = discharge - interceptedFlowByCurb;

				double spread = 0.0;
				if (bypassFlow == 0.0)
				{
					// The root finding algorithm, which is called next, does not like a bypass flow of zero, therefore, we lazily get around this issue by using a spread of 1.0E-16.
					spread = 1.0E-16;
				}
				else
				{
					spread = section.CalculateSpread(parabolicHeight, parabolicWidth, roughnessCoefficient, bypassFlow, channelSlope);
				}
				double depth = section.CalculateGutterDepth(spread, parabolicHeight, parabolicWidth);
				double area = section.CalculateFlowArea(depth, spread, parabolicHeight, parabolicWidth);
				double velocity = section.CalculateVelocityGivenDischarge(bypassFlow, area);

				double gutterFlowRatio = CalculateParabolicGutterFlowRatioAtGrate(grateWidth, spread);

				double frontalFlowRatio = grateCalculator.CalculateFrontalFlowRatio(velocity, splashOverVelocity);
				double sideFlowRatio = grateCalculator.CalculateParabolicSideFlowRatio(velocity, parabolicHeight, parabolicWidth, activeGrateLength, grateWidth);
				double efficiency = grateCalculator.CalculateEfficiency(frontalFlowRatio, sideFlowRatio, gutterFlowRatio, grateFlowOption);

				interceptedFlowByGrate = grateCalculator.CalculateInterceptedFlow(efficiency, bypassFlow);
			}

			// Example: a discharge of 5.0 with curb efficiency 0.3 puts 1.5 into the curb. If the
			// grate then takes 80% of the 3.5 bypass, that is 2.8, for 4.3 in total.
			return interceptedFlowByCurb + interceptedFlowByGrate;
		}

		/// <summary>
		/// Differs from CalculateInterceptedFlow only in taking a curb cross slope and in using
		/// VShapedConventionalGutterSection to relate bypass flow to spread and depth.
		/// </summary>
		public double CalculateVShapedInterceptedFlow(double discharge, double channelSlope,
			double gutterWidth, double curbCrossSlope, double gutterCrossSlope, double roadCrossSlope, double roughnessCoefficient,
			double depressionWidth, double curbLength, double grateLength, double grateWidth, double activeGrateLength,
			double splashOverVelocity, double totalInterceptionLength, GrateFlowOption grateFlowOption)
		{
			if (grateWidth <= 0.0)
			{
				throw new Exception("Grate Width must be greater than zero.");
			}

			GrateInletOnGrade grateCalculator = new GrateInletOnGrade();
			CurbInletOnGrade cirbCalculator = new CurbInletOnGrade();

			double interceptedFlowByCurb = 0.0;
			double interceptedFlowByGrate = 0.0;

			if (curbLength > 0.0)
			{
				double lengthFactor = cirbCalculator.CalculateLengthFactor(Math.Max(curbLength - activeGrateLength, 0.0), totalInterceptionLength);

				double efficiency = cirbCalculator.CalculateEfficiency(lengthFactor);

				interceptedFlowByCurb = cirbCalculator.CalculateInterceptedFlow(efficiency, discharge);
			}

			if (activeGrateLength > 0.0)
			{
				VShapedConventionalGutterSection section = new VShapedConventionalGutterSection();
				double bypassFlow = discharge - interceptedFlowByCurb;

				double spread = 0.0;
				if (bypassFlow == 0.0)
				{
					// The root finding algorithm, which is called next, does not like a bypass flow of zero, therefore, we lazily get around this issue by using a spread on 1.0E-16.
					spread = 1.0E-16;
				}
				else
				{
					spread = section.CalculateVShapedSpread(gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope, roughnessCoefficient, bypassFlow, channelSlope);
				}
				double depth = section.CalculateDepthUsingSpread(spread, gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope);
				double area = section.CalculateFlowArea(depth, spread, gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope);
				double velocity = section.CalculateVelocityGivenDischarge(bypassFlow, area);

				// The gutter flow ratio uses the spread and depth of the bypass flow, not of the
				// full discharge, so it describes only the flow that reaches the grate.
				double gutterFlowRatio = CalculateGutterFlowRatioAtGrate(grateWidth, gutterWidth, depressionWidth, 
					gutterCrossSlope, roadCrossSlope, spread, depth);

				double frontalFlowRatio = grateCalculator.CalculateFrontalFlowRatio(velocity, splashOverVelocity);
				double sideFlowRatio = grateCalculator.CalculateSideFlowRatio(velocity, roadCrossSlope, activeGrateLength);
				double efficiency = grateCalculator.CalculateEfficiency(frontalFlowRatio, sideFlowRatio, 
					gutterFlowRatio, grateFlowOption);

				interceptedFlowByGrate = grateCalculator.CalculateInterceptedFlow(efficiency, bypassFlow);
			}

			return interceptedFlowByCurb + interceptedFlowByGrate;
		}

		/// <summary>
		/// Both length solvers evaluate this conventional-gutter version at every trial length.
		/// Only the grate width is range-checked; discharge, slopes and roughness go straight to
		/// the gutter section.
		/// </summary>
		public double CalculateInterceptedFlow(double discharge, double channelSlope, double gutterWidth, 
			double gutterCrossSlope, double roadCrossSlope, double roughnessCoefficient, double depressionWidth,
			double curbLength, double grateLength, double grateWidth, double activeGrateLength, double splashOverVelocity,
			double totalInterceptionLength, GrateFlowOption grateFlowOption)
		{
			if (grateWidth <= 0.0)
			{
				throw new Exception("Grate Width must be greater than zero.");
			}

			GrateInletOnGrade grateCalculator = new GrateInletOnGrade();
			CurbInletOnGrade cirbCalculator = new CurbInletOnGrade();

			double interceptedFlowByCurb = 0.0;
			double interceptedFlowByGrate = 0.0;

			if (curbLength > 0.0)
			{
				double lengthFactor = cirbCalculator.CalculateLengthFactor(Math.Max(curbLength - activeGrateLength, 0.0), totalInterceptionLength);

				double efficiency = cirbCalculator.CalculateEfficiency(lengthFactor);

				interceptedFlowByCurb = cirbCalculator.CalculateInterceptedFlow(efficiency, discharge);
			}

			if (activeGrateLength > 0.0)
			{
				ConventionalGutterSection section = new ConventionalGutterSection();
				// When curbLength is zero or less, curb interception stays at zero and the bypass
				// flow is the whole discharge.
				double bypassFlow = discharge - interceptedFlowByCurb;


				double spread = 0.0;
				if (bypassFlow == 0.0)
				{
					// The root finding algorithm, which is called next, does not like a bypass flow of zero, therefore, we lazily get around this issue by using a spread on 1.0E-16.
					spread = 1.0E-16;
				}
				else
				{
					spread = section.CalculateSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, roughnessCoefficient, bypassFlow, channelSlope);
				}
				double depth = section.CalculateGutterDepth(spread, gutterWidth, roadCrossSlope, gutterCrossSlope);
				double area = section.CalculateFlowArea(depth, spread, gutterWidth, roadCrossSlope, gutterCrossSlope);
				double velocity = section.CalculateVelocityGivenDischarge(bypassFlow, area);

				double gutterFlowRatio = CalculateGutterFlowRatioAtGrate(grateWidth, gutterWidth, depressionWidth, 
					gutterCrossSlope, roadCrossSlope, spread, depth);


				double frontalFlowRatio = grateCalculator.CalculateFrontalFlowRatio(velocity, splashOverVelocity);
				// The side flow ratio uses the active grate length, not grateLength.
				double sideFlowRatio = grateCalculator.CalculateSideFlowRatio(velocity, roadCrossSlope, activeGrateLength);
				double efficiency = grateCalculator.CalculateEfficiency(frontalFlowRatio, sideFlowRatio, 
					gutterFlowRatio, grateFlowOption);

				interceptedFlowByGrate = grateCalculator.CalculateInterceptedFlow(efficiency, bypassFlow);
			}

			return interceptedFlowByCurb + interceptedFlowByGrate;
		}

		/// <summary>
		/// A plain ratio with no upper clamp, so a curb longer than the total interception length
		/// gives a factor above 1. CurbInletOnGradeBase.CalculateEfficiency turns any factor above
		/// 1 into full efficiency.
		/// </summary>
		public double CalculateLengthFactor(double curbOpeningLength, double totalInterceptionLength)
		{
			return curbOpeningLength / totalInterceptionLength;
		}

		#endregion // Members

		#region Helpers

		/// <summary>
		/// Returns the share of the approaching flow that lies within the grate width. Composite
		/// sections are delegated to GrateInletOnGrade.CalculateGrateFlowRatio.
		/// </summary>
		private double CalculateGutterFlowRatioAtGrate(double grateWidth, double gutterWidth, double depressionWidth,
			double gutterCrossSlope, double roadCrossSlope, double spread, double depth)
		{
			double gutterFlowRatio;
			// The closed form is used only when the two slopes are exactly equal as doubles or
			// when there is no gutter width.
			if (roadCrossSlope == gutterCrossSlope || gutterWidth == 0.0)
			{
				if (spread > grateWidth)
				{
					// Example: a spread of 10 over a grate 2 wide gives 1 − 0.8^(8/3) ≈ 0.449. A
					// spread no wider than the grate puts all flow over it, giving 1.0.
					gutterFlowRatio = 1.0 - Math.Pow(1.0 - grateWidth / spread, 8.0 / 3.0);
				}
				else
				{
					gutterFlowRatio = 1.0;
				}
			}
			else
			{
				 GrateInletOnGrade grateInletOnGrade = new GrateInletOnGrade();

				gutterFlowRatio = grateInletOnGrade.CalculateGrateFlowRatio(grateWidth, gutterWidth, depressionWidth,
					gutterCrossSlope, roadCrossSlope, spread, depth);
			}

			return gutterFlowRatio;
		}

		private ZeroBracket BracketCurbOpeningLength(double efficiency, double discharge, double slope, double gutterWidth,
			double gutterCrossSlope, double roadCrossSlope, double roughness, double depressionWidth,
			double grateLength, double grateWidth, double activeGrateLength, double splashOverVelocity, double totalInterceptionLength, GrateFlowOption grateFlowOption)
		{
			// Any exception raised while building the bracket, whether from the function
			// constructor or from AssignMinMax, is replaced by an ArgumentOutOfRangeException.
			// That replacement carries no message and no inner exception.
			try
			{
				const double LowerBracket = 0.0;
				const double UpperBracket = 100.0;

				ZeroBracket zb = new ZeroBracket(new ComboInletOnGradeCurbOpeningLengthFunction(efficiency, 
					discharge, slope, gutterWidth, gutterCrossSlope, roadCrossSlope, roughness, depressionWidth,
					grateLength, grateWidth, activeGrateLength, splashOverVelocity, totalInterceptionLength, grateFlowOption));
				zb.AssignMinMax(LowerBracket, UpperBracket);

				return zb;
			}
			catch (Exception)
			{
				throw new ArgumentOutOfRangeException();
			}
		}

		private ZeroBracket BracketEqualOpeningLengths(double efficiency, double discharge, double clogging, double slope, 
			double roughnessCoefficient, double equivalentCrossSlope, double gutterWidth, double gutterCrossSlope,
			double roadCrossSlope, double depressionWidth, double grateWidth, GrateType grateType, GrateFlowOption grateFlowOption)
		{
			ZeroBracket zb = new ZeroBracket(new ComboInletOnGradeEqualOpeningLengthsFunction(efficiency, discharge, 
				clogging, slope, roughnessCoefficient, equivalentCrossSlope,
				gutterWidth, gutterCrossSlope, roadCrossSlope, depressionWidth, grateWidth, grateType, grateFlowOption));

			const double LowerBracket = 0.0;
			const double UpperBracket = 100.0;
			const double MinimumSeparation = 1.0;

			// Uses the same 0 to 100 range as the curb-length bracket, but sets it through
			// AssignMinMaxAbsMin with an extra separation of 1.0. There is no exception
			// translation here, so failures reach the caller unchanged.
			zb.AssignMinMaxAbsMin(LowerBracket, UpperBracket, MinimumSeparation);

			return zb;
		}

		#endregion // Helpers
	}
}
