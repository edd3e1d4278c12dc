/*
 * Models a slotted drain in a sag with separate weir and orifice depth equations; CalculateDepth
 * takes the larger of the two and clamps it at zero. CalculateLength searches for the slot length
 * whose depth, passed through a ConventionalGutterSection with local depression, yields a target
 * spread. It uses SlotInletInSagLengthFunction as the residual and Brent's method over the
 * interval 0 to 100.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class SlottedDrainInletInSag : GrateInletInSagBase
	{
		public SlottedDrainInletInSag()
			: base()
		{
			// Marks the slot as not being on a kerb line.
			IsOnCurb = false;
		}

		public override double CalculateOrificeDepth(double discharge, double openingArea, double localDepression, double heightAcrossGrate)
		{
			// Orifice depth is (Q / (0.80 A))² / (2 × 32.174) less the local depression; a
			// negative result is clamped to zero by CalculateDepth.
			return (Math.Pow((discharge / (0.80 * openingArea)), 2) / (2.0 * 32.174)) - localDepression;
		}

		public override double CalculateWeirDepth(double discharge, double localDepression, double wettedPerimeter, double openingLength, double heightAcrossGrate)
		{
			// A zero length returns 0 before the division, so in CalculateDepth the orifice
			// equation alone then sets the depth.
			if (openingLength == 0.0)
				return 0.0;

			double weirCoefficient = 2.48;
			return Math.Pow((discharge / (weirCoefficient * openingLength)), 2 / (double)3) - localDepression;
		}

		public override double CalculateWeirDischarge(double depth, double openingLength, double openingWettedPerimeter, double localDepression, double heightAcrossGrate)
		{
			// Weir discharge
			double weirCoefficient = 2.48;
			double totalDepth = depth + localDepression;

			// Uses the wetted perimeter rather than the opening length, and adds the depression
			// back onto the depth.
			double discharge = weirCoefficient * openingWettedPerimeter * Math.Pow(totalDepth, 3 / (double)2);

			return discharge;
		}

		#region SlottedDrainInletInSag methods
		public double CalculateLength(double spread, double discharge, double localDepression, double localDepressionWidth, double gutterWidth, double roadCrossSlope, double gutterCrossSlope, double slotWidth)
		{
			SlotInletInSagLengthFunction slotInletLengthFunction = new SlotInletInSagLengthFunction(spread, discharge, localDepression, localDepressionWidth, gutterWidth, roadCrossSlope, gutterCrossSlope, slotWidth);

			ZeroBracket slotInletLengthBracket = new ZeroBracket(slotInletLengthFunction);

			slotInletLengthBracket.AssignMinMaxAbsMin(0.0, 100.0, 1.0);

			RootFindBrent myBrentSolver = RootFindBrent.Instance;
			return myBrentSolver.Solve(slotInletLengthBracket, .001);
		}

		public double CalculateDepth(double discharge, double localDepression, double openingLength, double openingArea)
		{
			if (discharge < .00001)
				return 0.0;

			// Example: Q = 1, L = 2, A = 0.5 and no depression give a weir depth of about 0.344
			// and an orifice depth of about 0.097, so the weir depth governs.
			double depthFromWeir = CalculateWeirDepth(discharge, localDepression, 0.0, openingLength, 0.0);
			double depthFromOrifice = CalculateOrificeDepth(discharge, openingArea, localDepression, 0.0);
			double depth = Math.Max(depthFromWeir, depthFromOrifice);

			return (depth > 0.0) ? depth : 0.0;
		}

		public double CalculateGutterDepression(double gutterCrossSlope, double roadCrossSlope, double gutterWidth)
		{
			// Example: a gutter slope of 0.083, a road slope of 0.02 and a gutter width of 0.6
			// give 0.0378.
			return (gutterCrossSlope - roadCrossSlope) * gutterWidth;
		}

		public double CalculateOpenSlotArea(double gutterWidth, double slotLength, double slotWidth)
		{
			return slotLength * slotWidth;
		}
		#endregion

	}


	/// <summary>
	/// Residual for the slot-length search: the open area is length × slot width, the depth follows
	/// from CalculateDepth, and the result is the target spread minus the spread at that depth.
	/// </summary>
	public class SlotInletInSagLengthFunction : IOneDimensionalFunction
	{
		private double m_Spread;
		private double m_Discharge;
		private double m_LocalDepression;
		private double m_LocalDepressionWidth;
		private double m_GutterWidth;
		private double m_RoadCrossSlope;
		private double m_GutterCrossSlope;
		private double m_SlotWidth;
		private SlottedDrainInletInSag m_SlotInletInSagCalculator;

		public SlotInletInSagLengthFunction(double spread, double discharge, double localDepression, double localDepressionWidth, double gutterWidth, double roadCrossSlope, double gutterCrossSlope, double slotWidth)
		{
			m_Spread = spread;
			m_Discharge = discharge;
			m_LocalDepression = localDepression;
			m_LocalDepressionWidth = localDepressionWidth;
			m_GutterWidth = gutterWidth;
			m_RoadCrossSlope = roadCrossSlope;
			m_GutterCrossSlope = gutterCrossSlope;
			m_SlotWidth = slotWidth;
			m_SlotInletInSagCalculator = new SlottedDrainInletInSag();
		}

		#region IOneDimensionalFunction Members

		public double FGivenX(double length)
		{
			double depth;
			double openSlotArea = m_SlotInletInSagCalculator.CalculateOpenSlotArea(m_GutterWidth, length, m_SlotWidth);
			depth = m_SlotInletInSagCalculator.CalculateDepth(m_Discharge, m_LocalDepression, length, openSlotArea);

			// A new gutter section is built on every evaluation, and the local depression and its
			// width both enter the spread calculation.
			ConventionalGutterSection myGutter = new ConventionalGutterSection();
			double spreadCalculatedAtDepth = myGutter.CalculateSpreadUsingDepth(depth, m_LocalDepression, m_LocalDepressionWidth, m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth);
			return m_Spread - spreadCalculatedAtDepth;
		}

		#endregion
	}
}
