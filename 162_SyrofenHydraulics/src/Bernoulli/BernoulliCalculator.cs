/*
 * Rearranges the energy balance between two points, where pressure head plus elevation plus
 * velocity head at point 1 equals the same at point 2 plus head loss, so that each method returns
 * one unknown from the others. Pressure head is pressure divided by specific weight. Velocity head
 * is velocity squared divided by 64.348, and the velocity solvers multiply by that same constant
 * before taking the square root. The class keeps no state, so methods can be called in any order
 * and chained, for example pressure head into hydraulic grade into energy grade. The elevation and
 * pressure solvers leave velocity head out.
 */
using System;
using Syrofen.Support;
using Syrofen.Support.Support;



namespace Syrofen.Hydraulics.Bernoulli
{
    public class BernoulliCalculator
    {
        public BernoulliCalculator()
        {
        }

        public double CalculateHydraulicGrade(double pressure,
                                              double elevation,
                                              double specificWeight)
        {
            // For example, 4320 over 62.4 gives 69.23, plus an elevation of 100 gives 169.23. A
            // zero specific weight yields infinity or NaN rather than an exception.
            return pressure / specificWeight + elevation;
        }

        public double CalculateEnergyGrade(double hydraulicGrade,
                                           double velocityHead)
        {
            return hydraulicGrade + velocityHead;
        }

        public double CalculatePressureHead(double pressure,
                                            double specificWeight)
        {
            return pressure / specificWeight;
        }

        public double CalculateVelocityHead(double velocity)
        {
            // For example, a velocity of 8 gives 64 / 64.348 ≈ 0.995. The sign of the velocity is
            // lost in the square.
            return velocity * velocity / 64.348;
        }

        public double CalculateElevation1(double pressureHead2,
                                          double elevation2,
                                          double headLoss,
                                          double pressureHead1)
        {
            // Solves pressureHead1 + elevation1 = pressureHead2 + elevation2 + headLoss for
            // elevation1.
            return pressureHead2 + elevation2 + headLoss - pressureHead1;
        }

        public double CalculateElevation2(double pressureHead1,
                                          double elevation1,
                                          double headLoss,
                                          double pressureHead2)
        {
            return pressureHead1 + elevation1 - headLoss - pressureHead2;
        }

        public double CalculatePressure1(double specificWeight,
                                         double pressureHead2,
                                         double elevation2,
                                         double headLoss,
                                         double elevation1)
        {
            // Converts the pressure head required at point 1 back to a pressure by multiplying by
            // specific weight.
            return specificWeight * (pressureHead2 + elevation2 + headLoss - elevation1);
        }

        public double CalculatePressure2(double specificWeight,
                                         double pressureHead1,
                                         double elevation1,
                                         double headLoss,
                                         double elevation2)
        {
            return specificWeight * (pressureHead1 + elevation1 - headLoss - elevation2);
        }

        public double CalculateVelocity1(double pressureHead2,
                                         double velocityHead2,
                                         double elevation2,
                                         double headLoss,
                                         double pressureHead1,
                                         double elevation1)
        {
            // If point 2 plus the loss holds less head than point 1, the bracket is negative and
            // Math.Sqrt returns NaN without throwing. Only a non-negative magnitude is returned.
            return Math.Sqrt(64.348 *
                (pressureHead2 + velocityHead2 + elevation2 + headLoss - pressureHead1 - elevation1));
        }

        public double CalculateVelocity2(double pressureHead1,
                                         double velocityHead1,
                                         double elevation1,
                                         double headLoss,
                                         double pressureHead2,
                                         double elevation2)
        {
            return Math.Sqrt(64.348 *
                (pressureHead1 + velocityHead1 + elevation1 - headLoss - pressureHead2 - elevation2));
        }

        public double CalculateHeadloss(double pressureHead1,
                                        double elevation1,
                                        double pressureHead2,
                                        double elevation2)
        {
            // The loss is the drop in pressure head plus elevation from point 1 to point 2, with
            // velocity heads left out. A negative result means point 2 stands higher.
            return pressureHead1 + elevation1 - pressureHead2 - elevation2;
        }

        public double CalculateHeadloss(double length,
                                        double slope)
        {
            // For example, a length of 200 at a slope of 0.005 gives a loss of 1.0.
            return length * slope;
        }
    }
}
