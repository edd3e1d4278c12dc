/*
 * Handles a median gutter made of two conventional gutters meeting in a V, borrowing
 * ConventionalGutterSection for each side's formulas. Going from discharge to spread is solved by
 * bisection on VMedianSpreadFunction's residual inside a fixed bracket. Going from spread to flow
 * area and from depth to spread splits the section into left and right sides and adds their
 * results.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;


namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class VShapedMedianGutterSection : FreeSurfaceSection
	{
		public VShapedMedianGutterSection()
		{
			//no-op
		}

		public double CalculateDepthUsingSpread(double spread, double leftGutterWidth, double rightGutterWidth, double roadCrossSlope, double leftGutterCrossSlope, double rightGutterCrossSlope)
		{
			// Takes half the spread and evaluates the depth from the left gutter's width and slope
			// alone.
			double spreadFlow = spread * 0.5;
			ConventionalGutterSection tempGutter = new ConventionalGutterSection();
			return tempGutter.CalculateGutterDepth(spreadFlow, leftGutterWidth, roadCrossSlope, leftGutterCrossSlope); 
		}

		public double CalculateFlowArea(double depth, double spread, double leftGutterWidth, double rightGutterWidth, double leftGutterCrossSlope, double rightGutterCrossSlope, double roadCrossSlope)
		{			
			ConventionalGutterSection tempGutter = new ConventionalGutterSection();
			// Uses the same split rule as VMedianSpreadFunction: within the gutters the spread is
			// shared in proportion to the widths, and past them the excess is shared evenly. The
			// right side gets the remainder, and both sides are evaluated at the same depth.
			double leftSpread = (spread < leftGutterWidth + rightGutterWidth)
				? spread * (leftGutterWidth / (leftGutterWidth + rightGutterWidth))
				: (spread - (leftGutterWidth + rightGutterWidth)) / 2.0 + leftGutterWidth;
			double rightSpread = spread - leftSpread;
			double leftGutterArea = tempGutter.CalculateFlowArea(depth, leftSpread, leftGutterWidth, roadCrossSlope, leftGutterCrossSlope);
			double rightGutterArea = tempGutter.CalculateFlowArea(depth, rightSpread, rightGutterWidth, roadCrossSlope, rightGutterCrossSlope);
			return leftGutterArea + rightGutterArea;
		}

		public double CalculateSpreadGivenDischarge(double discharge, double channelSlope, double roughness, double roadCrossSlope, double leftGutterWidth, double rightGutterWidth, double leftGutterCrossSlope, double rightGutterCrossSlope)
		{
			// A non-positive slope returns a spread of 0 without solving.
			if (channelSlope <= 0.0)				
			{
				return 0.0;
			}

			RootFindBisect rootFinderBisect = RootFindBisect.Instance;
			ZeroBracket trialSpread = BracketSpread(discharge, channelSlope, roughness, roadCrossSlope, leftGutterWidth, rightGutterWidth, leftGutterCrossSlope, rightGutterCrossSlope);
			// Bisects to a tolerance of 0.001 within the interval that BracketSpread assigns.
			return rootFinderBisect.Solve(trialSpread, 0.001);
		}

		public double CalculateSpreadGivenDepth(double depth, double leftGutterWidth, double rightGutterWidth, double leftGutterCrossSlope, double rightGutterCrossSlope, double roadCrossSlope)
		{
			ConventionalGutterSection tempGutter = new ConventionalGutterSection();

			// Each side's spread at the same depth comes from ConventionalGutterSection, and the
			// two are added.
			double leftSpread = tempGutter.CalculateSpreadUsingDepth(depth, 0, 0, leftGutterCrossSlope, roadCrossSlope, leftGutterWidth);
			double rightSpread = tempGutter.CalculateSpreadUsingDepth(depth, 0, 0, rightGutterCrossSlope, roadCrossSlope, rightGutterWidth);
			return leftSpread + rightSpread;
		}

		private ZeroBracket BracketSpread(double discharge, double channelSlope, double roughness, double roadCrossSlope, double leftGutterWidth, double rightGutterWidth, double leftGutterCrossSlope, double rightGutterCrossSlope)
		{
			VMedianSpreadFunction tempClass = new VMedianSpreadFunction(discharge, channelSlope, roughness, roadCrossSlope, leftGutterWidth, rightGutterWidth, leftGutterCrossSlope, rightGutterCrossSlope);

			ZeroBracket bracket = new ZeroBracket(tempClass);

			double minVal = 0.001;
			// The bracket runs from 0.001 to ten times the combined gutter widths; for example,
			// widths 2 and 3 give 0.001 to 50. With both widths zero, the upper end is 0, below
			// the lower end.
			double maxVal = 10.0 * (leftGutterWidth + rightGutterWidth);

			bracket.AssignMinMax(minVal, maxVal);

			return bracket;
		}

		private double CalculateVShapedMedianSpreadImpl(double spreadTrial, double roadCrossSlope, double leftGutterCrossSlope, double rightGutterCrossSlope, double leftGutterWidth, double rightGutterWidth, double roughnessCoeff, double discharge, double channelSlope)
		{
			// Returns the flow the two gutters carry at a trial spread, the same computation as
			// VMedianSpreadFunction but as a capacity rather than a residual; a non-positive trial
			// carries 0.
			if (spreadTrial <= 0) 
			{
				return 0.0;
			}
	
			double flowRatio, left, right;
			if (spreadTrial < leftGutterWidth + rightGutterWidth)
			{
				flowRatio = leftGutterWidth / (leftGutterWidth + rightGutterWidth);
				left = (0.56 / roughnessCoeff) * Math.Pow(leftGutterCrossSlope, 1.67) * Math.Sqrt(channelSlope) * (spreadTrial * flowRatio);
				right = (0.56 / roughnessCoeff) * Math.Pow(rightGutterCrossSlope, 1.67) * Math.Sqrt(channelSlope) * (spreadTrial  * (1 - flowRatio));
				return left + right;
			}

			ConventionalGutterSection tempGutter = new ConventionalGutterSection(); //Just borrow calculation methods for conventional gutter

			double traditionalAdjacentSide = (spreadTrial - (leftGutterWidth + rightGutterWidth)) / 2.0;
			double myLeftSpreadWidth = traditionalAdjacentSide + leftGutterWidth;
			double myRightSpreadWidth = traditionalAdjacentSide + rightGutterWidth;
			double leftQ = tempGutter.CalculateDischargeGivenSpread(leftGutterWidth, roadCrossSlope, leftGutterCrossSlope, myLeftSpreadWidth, roughnessCoeff, channelSlope);
			double rightQ = tempGutter.CalculateDischargeGivenSpread(rightGutterWidth, roadCrossSlope, rightGutterCrossSlope, myRightSpreadWidth, roughnessCoeff, channelSlope);
			return leftQ + rightQ;
		}
	}
}
