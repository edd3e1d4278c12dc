/*
 * Gives the root solver the discharge residual for a V-shaped median gutter: for a trial total
 * spread, it subtracts the flow both gutters carry from the target discharge. While the trial
 * spread lies inside the combined gutter widths, it is shared between the sides in proportion to
 * their widths and each side's flow is linear in its share. Beyond the gutters, the excess is
 * split evenly and each side is evaluated as a conventional gutter through
 * ConventionalGutterSection.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;


namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class VMedianSpreadFunction : IOneDimensionalFunction
	{
		//Datamembers
		private double m_RoughnessCoefficient;
		private double m_LongSlope;
		private double m_Discharge;
		private double m_LeftGutterWidth;
		private double m_RightGutterWidth;
		private double m_LeftGutterCrossSlope;
		private double m_RightGutterCrossSlope;
		private double m_RoadCrossSlope;

		public VMedianSpreadFunction(double discharge, double longSlope, double roughness, double roadCrossSlope, double leftGutterWidth, double rightGutterWidth,
			double leftGutterCrossSlope, double rightGutterCrossSlope)
		{
			m_Discharge = discharge;
			m_LongSlope = longSlope;
			m_RoughnessCoefficient = roughness;
			m_LeftGutterWidth = leftGutterWidth;
			m_RightGutterWidth = rightGutterWidth;
			m_LeftGutterCrossSlope = leftGutterCrossSlope;
			m_RightGutterCrossSlope = rightGutterCrossSlope;
			m_RoadCrossSlope = roadCrossSlope;
		}		
		
		public double FGivenX(double spreadTrial)
		{
			// A non-positive trial spread returns −discharge without evaluating either gutter.
			if (spreadTrial <= 0)
			{
				return -m_Discharge;
			}

			double flowRatio, left, right;
			if (spreadTrial < m_LeftGutterWidth + m_RightGutterWidth)
			{
				// Example: gutter widths 2 and 2 with a trial spread of 3 give a flowRatio of 0.5,
				// so each side is evaluated at 1.5.
				flowRatio = m_LeftGutterWidth / (m_LeftGutterWidth + m_RightGutterWidth);
				left = (0.56 / m_RoughnessCoefficient) * Math.Pow(m_LeftGutterCrossSlope, 1.67) * Math.Sqrt(m_LongSlope) * (spreadTrial * flowRatio);
				right = (0.56 / m_RoughnessCoefficient) * Math.Pow(m_RightGutterCrossSlope, 1.67) * Math.Sqrt(m_LongSlope) * (spreadTrial  * (1 - flowRatio));
				return m_Discharge - (left + right);
			}

			ConventionalGutterSection tempGutter = new ConventionalGutterSection(); //Just borrow calculation methods for conventional gutter

			// Example: widths 2 and 3 with a trial of 10 leave (10 − 5)/2 = 2.5 past each gutter,
			// so the sides use spreads of 4.5 and 5.5.
			double traditionalAdjacentSide = (spreadTrial - (m_LeftGutterWidth + m_RightGutterWidth)) / 2.0;
			double myLeftSpreadWidth = traditionalAdjacentSide + m_LeftGutterWidth;
			double myRightSpreadWidth = traditionalAdjacentSide + m_RightGutterWidth;
			double leftQ = tempGutter.CalculateDischargeGivenSpread(m_LeftGutterWidth, m_RoadCrossSlope, m_LeftGutterCrossSlope, myLeftSpreadWidth, m_RoughnessCoefficient, m_LongSlope);
			double rightQ = tempGutter.CalculateDischargeGivenSpread(m_RightGutterWidth, m_RoadCrossSlope, m_RightGutterCrossSlope, myRightSpreadWidth, m_RoughnessCoefficient, m_LongSlope);

			// The residual is positive when the trial spread carries less than the target
			// discharge and negative when it carries more.
			return m_Discharge - (leftQ + rightQ);

		}
		//end FGivenX
	}
	//end of class VMedianSpreadFunction
}
//end of namespace Syrofen.Hydraulics.UniformFlowSections
