/*
 * Fits a measured gutter cross-section, given as points, against a set of candidate shapes and
 * turns the best fit into a gutter section description. FindRoadPoints finds the lowest point and
 * decides which side of it is road, and the points on the other side are treated as curb. The
 * uniform, composite and parabolic shapes are fitted to the road points only and scored with a
 * CurbSplitFitResult over all points. The V shape is fitted to all points and scored by its own
 * merit. The highest merit wins, and its fit parameters are mapped into a ConventionalGutter,
 * ParabolicGutter or VShapedGutter.
 */
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
    public static class GutterDimensionsCalculator
    {
        /// <summary>
        /// Considers all four shapes that the three-argument overload knows how to map.
        /// </summary>
        public static GutterData.GutterSection ComputeBestFitGutterSection(GeometryPoint[] points)
        {
            return ComputeBestFitGutterSection(points, new[] { Hec22GutterShapeType.UniformSection_Gutter, Hec22GutterShapeType.CompositeSection_Gutter, Hec22GutterShapeType.ParabolicSection_Gutter, Hec22GutterShapeType.VShaped_CurbSide_Gutter });
        }

        /// <summary>
        /// Restricts the search to one shape. The other merits stay at negative infinity, so any
        /// section returned is of that shape's kind.
        /// </summary>
        public static GutterData.GutterSection ComputeBestFitGutterSection(GeometryPoint[] points, Hec22GutterShapeType desiredGutterShape)
        {
            return ComputeBestFitGutterSection(points, new[] { desiredGutterShape });
        }

        public static GutterData.GutterSection ComputeBestFitGutterSection(GeometryPoint[] points, Hec22GutterShapeType[] allowableGutterShapes)
        {
            bool openToRight;
            // The road points run from the lowest point toward the open side, and openToRight
            // tells which end of points they occupy.
            GeometryPoint[] roadPoints = FindRoadPoints(points, out openToRight);
            GeometryPoint[] curbPoints;
            // Curb points are taken from the opposite end of points to the road points and are
            // sized from roadPoints.Length. Both subsets therefore include the lowest point: for
            // example, with the low point at index 3 of 8 and opening right, the road is 3..7 and
            // the curb is 0..3.
            if (openToRight)
                curbPoints = GutterMathLibrary.GetSubset(points, 0, points.Length - roadPoints.Length);
            else
                curbPoints = GutterMathLibrary.GetSubset(points, roadPoints.Length - 1, points.Length - 1);

            LineOfBestFitResult uniformResult = null;
            CompositeGutterFitResult compositeResult = null;
            ParabolicGutterFitResult parabolicResult = null;
            VShapeGutterFitResult vShapeResult = null;

            // Merits start at negative infinity so a shape that is not allowed can never win, and
            // the check after Max can tell that nothing was tried. Real merits are never negative,
            // because GutterFitResultBase rejects them.
            double uniformMerit = double.NegativeInfinity;
            double compositeMerit = double.NegativeInfinity;
            double parabolicMerit = double.NegativeInfinity;
            double vShapeMerit = double.NegativeInfinity;
            if (allowableGutterShapes.Contains(Hec22GutterShapeType.UniformSection_Gutter))
            {
                uniformResult = ComputeBestUniformShapedFit(roadPoints);
                // The road fit's own merit is not compared. CurbSplitFitResult combines the road
                // fit's error with a line fitted to the curb points, scored over the whole
                // cross-section.
                CurbSplitFitResult uniformCurbSplit = new CurbSplitFitResult(points, curbPoints, uniformResult);
                uniformMerit = uniformCurbSplit.Merit;
            }

            if (allowableGutterShapes.Contains(Hec22GutterShapeType.CompositeSection_Gutter))
            {
                compositeResult = ComputeBestCompositeShapedFit(roadPoints);
                CurbSplitFitResult test = new CurbSplitFitResult(points, curbPoints, compositeResult);
                compositeMerit = test.Merit;
            }

            if (allowableGutterShapes.Contains(Hec22GutterShapeType.ParabolicSection_Gutter))
            {
                parabolicResult = ComputeBestParabolicShapedFit(roadPoints);
                CurbSplitFitResult test = new CurbSplitFitResult(points, curbPoints, parabolicResult);
                parabolicMerit = test.Merit;
            }

            if (allowableGutterShapes.Contains(Hec22GutterShapeType.VShaped_CurbSide_Gutter))
            {
                // Unlike the other shapes, the V shape is fitted to all points, curb included, and
                // its own merit is compared directly.
                vShapeResult = ComputeBestVShapedFit(points);
                vShapeMerit = vShapeResult.Merit;
            }

            // Higher merit means smaller error. On a tie, IndexOf returns the first match, so this
            // order (uniform, composite, parabolic, V) breaks ties. For example, positive infinity
            // for both uniform and composite gives uniform.
            var merits = new List<double> { uniformMerit, compositeMerit, parabolicMerit, vShapeMerit };
            double bestMerit = merits.Max();
            // This happens when allowableGutterShapes names none of the four handled shapes, such
            // as an empty array.
            if (double.IsNegativeInfinity(bestMerit))
                return null;

            switch (merits.IndexOf(bestMerit))
            {
                case 0:
                    // A uniform section has one slope across road and gutter, so both cross slopes
                    // take the single fitted slope, and there is no separate gutter width.
                    return new GutterData.ConventionalGutter
                    {
                        RoadCrossSlope = uniformResult.Slope,
                        GutterCrossSlope = uniformResult.Slope,
                        IsDepressed = false,
                        GutterWidth = 0
                    };
                case 1:
                    // When the gutter opens to the right, the left line is the gutter and the
                    // right line is the road; otherwise it is the reverse. Width is the horizontal
                    // distance from the low point, at the curb end of the road points, to the
                    // slope break. For example, road points starting at x = 2.0 with a break at x
                    // = 2.6 give 0.6.
                    return new GutterData.ConventionalGutter
                    {
                        RoadCrossSlope = openToRight ? compositeResult.RightLine.Slope : compositeResult.LeftLine.Slope,
                        GutterCrossSlope = openToRight ? compositeResult.LeftLine.Slope : compositeResult.RightLine.Slope,
                        IsDepressed = true,
                        GutterWidth = openToRight ? compositeResult.BreakSlopePoint.x - roadPoints[0].x : roadPoints[roadPoints.Length - 1].x - compositeResult.BreakSlopePoint.x
                    };
                case 2:
                    // Height is the vertical gap between the parabola's vertex and the low point
                    // at the curb end of the road points. Width is the horizontal distance between
                    // them, taken toward the open side.
                    return new GutterData.ParabolicGutter
                    {
                        Height = System.Math.Abs(GutterMathLibrary.CalcYOfParabolaVertex(parabolicResult.A, parabolicResult.B, parabolicResult.C) - (openToRight ? roadPoints[0].y : roadPoints[roadPoints.Length - 1].y)),
                        Width = openToRight ? GutterMathLibrary.CalcXOfParabolaVertex(parabolicResult.A, parabolicResult.B) - roadPoints[0].x : roadPoints[roadPoints.Length - 1].x - GutterMathLibrary.CalcXOfParabolaVertex(parabolicResult.A, parabolicResult.B)
                    };
                case 3:
                    // Only the first line's slope is negated, for CurbCrossSlope; the second and
                    // third keep their fitted signs. The gutter width is the horizontal span
                    // between the first and last input points of the second line.
                    return new GutterData.VShapedGutter
                    {
                        CurbCrossSlope = vShapeResult.FirstLine.Slope * -1,
                        GutterCrossSlope = vShapeResult.SecondLine.Slope,
                        GutterWidth = vShapeResult.SecondLine.RightPoint.X - vShapeResult.SecondLine.LeftPoint.X,
                        RoadCrossSlope = vShapeResult.ThirdLine.Slope,
                        IsDepressed = true
                    };
                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds the lowest point, keeping the first one on ties because the comparison is strict,
        /// and returns the points on the open side of it, including it. If no later point is lower
        /// than the first, the whole array is the road and the gutter is taken to open to the
        /// right.
        /// </summary>
        private static GeometryPoint[] FindRoadPoints(GeometryPoint[] points, out bool opensToRight)
        {
            int minIndex = 0;
            // Set only when a new minimum is found after index 0, so it ends true exactly when the
            // lowest point is not the first. In that case the left subset below holds at least two
            // points.
            bool safetyBool = false;
            double minY = double.PositiveInfinity;
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i].y < minY)
                {
                    minIndex = i;
                    minY = points[i].y;
                    if (i > 0)
                        safetyBool = true;
                }
            }

            if (!safetyBool)
            {
                opensToRight = true;
                return points;
            }

            //First find out whether gutter opens to right or left
            LineOfBestFitResult result = GutterMathLibrary.CalcLineOfBestFit(GutterMathLibrary.GetSubset(points, 0, minIndex));
            LineOfBestFitResult result2 = GutterMathLibrary.CalcLineOfBestFit(GutterMathLibrary.GetSubset(points, minIndex, points.Length - 1));

            // Compares line fits on each side of the low point. For example, a left slope of -2.0
            // and a right slope of 0.02 give -2.0 < 0.02, so the right side is the road; otherwise
            // the left side, up to the low point, is returned.
            if (result.Slope < result2.Slope)
            {
                opensToRight = true;
                return GutterMathLibrary.GetSubset<GeometryPoint>(points, minIndex, points.Length - 1);
            }

            opensToRight = false;
            return GutterMathLibrary.GetSubset<GeometryPoint>(points, 0, minIndex);
        }


        /// <summary>
        /// This and the next three wrappers pass the points straight to the matching
        /// GutterMathLibrary fit.
        /// </summary>
        private static LineOfBestFitResult ComputeBestUniformShapedFit(GeometryPoint[] points)
        {
            return GutterMathLibrary.CalcLineOfBestFit(points);
        }

        private static CompositeGutterFitResult ComputeBestCompositeShapedFit(GeometryPoint[] points)
        {
            return GutterMathLibrary.CalcCompositeOfBestFitVW(points);

        }

        private static VShapeGutterFitResult ComputeBestVShapedFit(GeometryPoint[] points)
        {
            return GutterMathLibrary.CalcVShapedOfBestFitVW(points);
        }

        private static ParabolicGutterFitResult ComputeBestParabolicShapedFit(GeometryPoint[] points)
        {
            return GutterMathLibrary.CalcParabolaOfBestFit(points);
        }

        /// <summary>
        /// Returns the index of the lowest of the given merits.
        /// 0 = uniform
        /// 1 = composite
        /// 2 = parabola
        /// 3 = V
        /// -1 = none below int.MaxValue
        /// </summary>
        private static int GetIndexOfBestMerit(double uniformMerit, double compositeMerit, double parabolaMerit, double vShapeMerit)
        {
            // Positive infinity, which the fit results give for too few points, is not below
            // int.MaxValue, so such merits can never be picked.
            double minError = int.MaxValue;
            int minIndex = -1;
            var merits = new List<double> { uniformMerit, compositeMerit, parabolaMerit, vShapeMerit };

            for (int i = 0; i < 4; i++)
            {
                if (merits[i] < minError)
                {
                    minError = merits[i];
                    minIndex = i;
                }
            }
            return minIndex;
        }


    }

}
