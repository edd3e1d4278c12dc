using System;

namespace Syrofen.Hydraulics.InletElements
{
	public class TrapezoidalChannelOnGrade : GrateInletOnGradeBase
	{
		public TrapezoidalChannelOnGrade():base(){}

		public double CalculateRoadCrossSlope(double leftSideSlope, double rightSideSlope, double bottomWidth, double grateWidth)
		{
			// Vertical sides, where both slopes are 0, fall back to a cross slope of 1.
			if (leftSideSlope + rightSideSlope == 0.0)
			{
				return 1.0;
			}

			// "check if the degree of similarity between given bottomwidth and calculated active channel bottom width is less than Epsilon" 
			if (Math.Abs(bottomWidth - grateWidth)/Math.Max(bottomWidth,grateWidth) <= 0.01)
			{
				return (1 / ((leftSideSlope + rightSideSlope) / 2.0));
			}
			
			// Otherwise a fixed cross slope of 0.01 is used.
			return 0.01;
		}

		//ACTIVE_CHANNEL_BOTTOM_WIDTH = BottomWidth + CalculatedDepth * Average Slope
		public double CalculateGrateFlowRatio(double grateWidth, double leftSideSlope, double rightSideSlope, double depth, double bottomWidth)
		{
			double avgSideSlope = (leftSideSlope + rightSideSlope) / 2.0;	

			double activeChannelBottomWidth = bottomWidth + depth * avgSideSlope;

			// A zero active width would divide by zero, so no flow is credited to the grate.
			if (activeChannelBottomWidth == 0.0 )
			{
				return 0.0;
			}

			return (grateWidth / activeChannelBottomWidth);
		}
	}
}
