/*
 * Evaluates a power-law stage–area relation, area = C + A·depth^B, and samples it into depth–area
 * or elevation–area point lists.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Hydraulics.VolumeElements {
    public class VolumeFunctionCalculator : IVolumeFunctionCalculator {
        #region IVolumeFunctionCalculator Members

        public double ComputeArea(double coeffA, double coeffB, double coeffC, double depth) {
            // With A = 2, B = 2, C = 10 and depth 3 the area is 10 + 2 × 9 = 28.
            return coeffC + coeffA * Math.Pow(depth, coeffB);
        }

        public IList<Point> ComputeDepthAreaCurve(double coeffA, double coeffB, double coeffC, double increment, double maximumDepth) {
            IList<Point> curve = new List<Point>();
            // Samples from depth 0 while depth stays at or below maximumDepth, so an increment of
            // 0.5 up to a maximum of 1.2 yields depths 0, 0.5 and 1.0. The increment must be
            // positive for the loop to end, and maximumDepth must be non-negative so at least one
            // point exists for the check below.
            for (double depth = 0; depth <= maximumDepth; depth += increment) {
                curve.Add(new Point(depth, ComputeArea(coeffA, coeffB, coeffC, depth)));
            }
            if (curve[curve.Count - 1].X > maximumDepth) {
                curve[curve.Count - 1] = new Point(maximumDepth, ComputeArea(coeffA, coeffB, coeffC, maximumDepth));
            }
            return curve;

        }

        public IList<Point> ComputeElevationAreaCurve(double coeffA, double coeffB, double coeffC, double invert, double increment, double maximumDepth) {
            IList<Point> curve = new List<Point>();
            // The same sampling, with each depth shifted by the invert to give elevations.
            for (double depth = 0; depth <= maximumDepth; depth += increment) {
                curve.Add(new Point(invert + depth, ComputeArea(coeffA, coeffB, coeffC, depth)));
            }
            if (curve[curve.Count - 1].X - maximumDepth > 0) {
                curve[curve.Count - 1] = new Point(invert + maximumDepth, ComputeArea(coeffA, coeffB, coeffC, maximumDepth));
            }
            return curve;

        }

        #endregion
    }
}
