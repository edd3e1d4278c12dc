/*
 * Stateless helpers for reach and station quantities: differences of hydraulic grade and invert
 * elevation, depths as a percentage of rise, hydraulic grade as invert plus depth, and station
 * specific energy.
 */
using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    public class GraduallyVariedFlowCalculator
    {
        public double CalculateHeadloss(
            double hydraulicGradeUpstream,
            double hydraulicGradeDownstream)
        {
            return hydraulicGradeUpstream - hydraulicGradeDownstream;
        }

        public double CalculateRise(double invertElevationUpstream,
                                    double invertElevationDownstream)
        {
            return invertElevationUpstream - invertElevationDownstream;
        }

        public double CalculateNormalDepthOverRisePercent(double normalDepth,
                                                          double rise)
        {
            // A rise of 0 gives infinity or NaN rather than an exception, since this is double
            // division. For example, depth 1.5 over rise 3.0 gives 50.
            return (normalDepth/rise)*100;
        }

        public double CalculateAvgEndDepth()
        {
            return 0;
        }

        public double CalculateAvgEndDepthOverRisePercent(double avgEndDepth,
                                                          double rise)
        {
            return (avgEndDepth/rise)*100;
        }

        public double CalculateHydraulicGrade(double invertElevation,
                                              double depth)
        {
            return invertElevation + depth;
        }

        public double CalculateStationEnergy(double depth, double flowArea, double discharge)
        {
            // Zero or negative depth and zero flow area both return 0 instead of dividing by the
            // area.
            if (depth <= 0.0)
                return 0;
            if(flowArea==0)
                return 0;
            // Adds the velocity head (Q/A)^2 / 64.348, where 64.348 is 2g in ft/s^2. For example,
            // Q 10 and A 2 give a velocity of 5 and a head of 25/64.348 ≈ 0.389, so depth 1.2
            // gives about 1.589.
            double a = depth + Math.Pow(discharge/flowArea,2)/64.348;
            return a;
        }
    }
}
