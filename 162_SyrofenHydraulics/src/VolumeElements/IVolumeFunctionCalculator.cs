/*
 * Computes a flow area from three coefficients and a depth. It also tabulates that area as a list
 * of Point values stepped by an increment up to a maximum depth, either against depth or against
 * elevation; the elevation version also takes an invert.
 */
using System.Collections.Generic;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Hydraulics.VolumeElements
{
    public interface IVolumeFunctionCalculator
    {
        double ComputeArea(double coeffA, double coeffB, double coeffC, double depth);

        IList<Point> ComputeDepthAreaCurve(double coeffA,
                                           double coeffB,
                                           double coeffC,
                                           double increment,
                                           double maximumDepth);

        IList<Point> ComputeElevationAreaCurve(double coeffA,
                                               double coeffB,
                                               double coeffC,
                                               double invert,
                                               double increment,
                                               double maximumDepth);
    }
}
