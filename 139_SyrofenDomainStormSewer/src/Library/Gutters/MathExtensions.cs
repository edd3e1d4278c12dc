/*
 * Holds the results of fitting a gutter cross-section to a shape and scores each one with a merit,
 * where a higher merit means a closer fit. Each subclass computes its merit in a static method
 * called from the constructor's base call, so the merit exists before the subclass's own fields
 * are set. Each merit is the number of points divided by a total error, giving positive infinity
 * when the error is zero. Line, composite and V-shape results sum squared distances to a polyline
 * built from their lines, the parabolic result sums absolute vertical residuals, and
 * CurbSplitFitResult adds a curb line fit to another result's error.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
    /// <summary>
    /// Merit must be zero or more, and at least two points are needed. Only the first and last
    /// points are kept, as LeftPoint and RightPoint.
    /// </summary>
    public abstract class GutterFitResultBase : IComparable<GutterFitResultBase>
    {
        public GutterFitResultBase(double merit, GeometryPoint[] points)
        {
            if (merit < 0)
                throw new ArgumentOutOfRangeException("Merit must be greater than 0", "merit");
            if (points.Length < 2)
                throw new ArgumentOutOfRangeException("Points array must contain at least 2 points", "points");
            
            Merit = merit;
            LeftPoint = points[0];
            RightPoint = points[points.Length - 1];
        }

        public double Merit { get; private set; }
        public double Error
        {
            // Error is the reciprocal of Merit: a merit of positive infinity gives an error of 0,
            // and a merit of 0 gives positive infinity.
            get { return 1/Merit; }
        }
        public GeometryPoint LeftPoint { get; private set; }
        public GeometryPoint RightPoint { get; private set; }
        /// <summary>
        /// Orders results by merit, so an ascending sort puts the best fit last.
        /// </summary>
        public int CompareTo(GutterFitResultBase other)
        {
            return Merit.CompareTo(other.Merit);
        }
    }

    public class LineOfBestFitResult : GutterFitResultBase
    {
        public readonly double Slope;
        public readonly double Intercept;

        public LineOfBestFitResult(double slope, double intercept, GeometryPoint[] points)
            : base(CalculateMerit(slope, intercept, points), points)
        {
            Slope = slope;
            Intercept = intercept;
        }

        /// <summary>
        /// Error is measured against the straight segment joining the first and last input points,
        /// and exactly two points give positive infinity. For example, with (0,0), (1,1) and (2,0),
        /// the segment runs from (0,0) to (2,0) and the squared distances are 0, 1 and 0, so the
        /// merit is 3 / 1 = 3. Points lying on that segment give positive infinity.
        /// </summary>
        private static double CalculateMerit(double slope, double intercept, GeometryPoint[] points)
        {
            if (points == null)
                throw new ArgumentNullException("points");

            if (points.Length == 2)
                return double.PositiveInfinity;
            
            var totalError = 0.0;

            var lineOfFitPoints = new [] { points[0], points[points.Length - 1] };
            foreach (var point in points)
            {
                int closestSegment;
                double distanceToClosestSegment;

                MathLibrary.CalculatePolylineClosestSegment(lineOfFitPoints, point, out closestSegment, out distanceToClosestSegment);
                totalError += System.Math.Pow(distanceToClosestSegment, 2);
            }
            return points.Length/totalError;
        }

        
    }

    public class CompositeGutterFitResult : GutterFitResultBase
    {
        public CompositeGutterFitResult(LineOfBestFitResult leftLine, LineOfBestFitResult rightLine, GeometryPoint[] points)
            : base(CalculateMerit(leftLine, rightLine, points), points)
        {
            LeftLine = leftLine;
            RightLine = rightLine;
        }

        private static double CalculateMerit(LineOfBestFitResult leftLine, LineOfBestFitResult rightLine, GeometryPoint[] points)
        {
            if (points == null)
                throw new ArgumentNullException("points");
            if (leftLine == null)
                throw new ArgumentNullException("first");
            if (rightLine == null)
                throw new ArgumentNullException("second");
            // Three or fewer points give positive infinity without any measuring.
            if (points.Length <= 3)
                return double.PositiveInfinity;

            double totalError = 0.0;
            // The polyline runs from the left line's first input point, through the intersection
            // of the two lines, to the right line's last input point. Each point is scored against
            // whichever leg it is nearest.
            var lineOfFitPoints = new[] { leftLine.LeftPoint, GutterMathLibrary.LineIntersection(leftLine, rightLine), rightLine.RightPoint};
            foreach (var point in points)
            {
                int closestSegment;
                double distanceToClosestSegment;

                MathLibrary.CalculatePolylineClosestSegment(lineOfFitPoints, point, out closestSegment, out distanceToClosestSegment);
                totalError += System.Math.Pow(distanceToClosestSegment, 2);
            }
            return points.Length/totalError;
        }

        public LineOfBestFitResult LeftLine { get; private set; }
        /// <summary>
        /// Sw and Sx return the same objects as LeftLine and RightLine.
        /// </summary>
        public LineOfBestFitResult Sw
        {
            get { return LeftLine; }
        }
        public LineOfBestFitResult RightLine { get; private set; }
        public LineOfBestFitResult Sx
        {
            get { return RightLine; }
        }
        /// <summary>
        /// Recomputed from the two lines on every access.
        /// </summary>
        public GeometryPoint BreakSlopePoint
        {
            get { return GutterMathLibrary.LineIntersection(LeftLine.Slope, LeftLine.Intercept, RightLine.Slope, RightLine.Intercept); }
        }
    }

    public class ParabolicGutterFitResult : GutterFitResultBase
    {
        public readonly double A;
        public readonly double B;
        public readonly double C;

        public ParabolicGutterFitResult(double a, double b, double c, GeometryPoint[] points) : base(CalculateMerit(a, b, c, points), points)
        {
            A = a;
            B = b;
            C = c;
        }


        private static double CalculateMerit(double a, double b, double c, GeometryPoint[] points)
        {
            if (points == null)
                throw new ArgumentNullException("points");
            if (points.Length < 2)
                throw new ArgumentOutOfRangeException("point array must have at least 2 elements", "points");
            if (points.Length <= 3)
                return double.PositiveInfinity;

            // Residuals here are absolute vertical differences, not squared distances. For
            // example, a = 1, b = 0, c = 0 against (0,0), (1,1), (2,4) and (3,10) gives residuals
            // 0, 0, 0 and 1, so the merit is 4 / 1 = 4.
            double totalError = 0.0;
            foreach (var point in points)
            {
                double yFunctioned = a*System.Math.Pow(point.x, 2) + b*point.x + c;
                totalError += System.Math.Abs(point.y - yFunctioned);
            }
            return points.Length / totalError;
        }
    }

    public class VShapeGutterFitResult : GutterFitResultBase
    {
        public VShapeGutterFitResult(LineOfBestFitResult first, LineOfBestFitResult second, LineOfBestFitResult third,
                                     GeometryPoint[] points)
            : base(CalculateMerit(first, second, third, points), points)
        {
            FirstLine = first;
            SecondLine = second;
            ThirdLine = third;
        }

        private static double CalculateMerit(LineOfBestFitResult first, LineOfBestFitResult second, LineOfBestFitResult third, GeometryPoint[] points)
        {
            if (points == null)
                throw new ArgumentNullException("points");
            if (first == null)
                throw new ArgumentNullException("first");
            if (second == null)
                throw new ArgumentNullException("second");
            if (third == null)
                throw new ArgumentNullException("third");

            // There is no shortcut for few points here. The polyline has four vertices: the first
            // line's first input point, the two break points, and the third line's last input
            // point.
            double totalError = 0.0;
            var lineOfFitPoints = new[] { first.LeftPoint, GutterMathLibrary.LineIntersection(first.Slope, first.Intercept, second.Slope, second.Intercept), GutterMathLibrary.LineIntersection(second.Slope, second.Intercept, third.Slope, third.Intercept), third.RightPoint};

            foreach (var point in points)
            {
                int closestSegment;
                double distanceToClosestSegment;
                
                MathLibrary.CalculatePolylineClosestSegment(lineOfFitPoints, point, out closestSegment, out distanceToClosestSegment);
                totalError += System.Math.Pow(distanceToClosestSegment, 2);
            }
            return points.Length/totalError;
        }



        public LineOfBestFitResult FirstLine { get; private set; }
        public LineOfBestFitResult SecondLine { get; private set; }
        public LineOfBestFitResult ThirdLine { get; private set; }
        public GeometryPoint FirstBreakSlopePoint
        {
            get { return GutterMathLibrary.LineIntersection(FirstLine.Slope, FirstLine.Intercept, SecondLine.Slope, SecondLine.Intercept); }
        }
        public GeometryPoint SecondBreakSlopePoint
        {
            get { return GutterMathLibrary.LineIntersection(SecondLine.Slope, SecondLine.Intercept, ThirdLine.Slope, ThirdLine.Intercept); }
        }
    }

    /// <summary>
    /// Scores a road fit together with the curb points over the whole cross-section. All of its
    /// work happens in the merit, and it adds no fields of its own.
    /// </summary>
    public class CurbSplitFitResult : GutterFitResultBase
    {
        public CurbSplitFitResult(GeometryPoint[] points, GeometryPoint[] curbPoints, GutterFitResultBase roadFit)
            : base(CalculateMerit(curbPoints, roadFit, points), points)
        {
        }

        private static double CalculateMerit(GeometryPoint[] curbPoints, GutterFitResultBase roadFit, GeometryPoint[] points)
        {
            if (curbPoints == null)
                throw new ArgumentNullException("curbPoints");
            // A curb subset of fewer than two points throws, and the exception leaves
            // ComputeBestFitGutterSection uncaught.
            if (curbPoints.Length < 2)
                throw new ArgumentOutOfRangeException("point array must have at least 2 elements", "curbPoints");

            var line = GutterMathLibrary.CalcLineOfBestFit(curbPoints);
            var totalError = 0.0;
            // Each curb point's error is the squared horizontal gap between its x and the x at
            // which the fitted line reaches its y. For example, with slope 2, intercept 0 and the
            // point (1.5, 2), the line reaches y = 2 at x = 1, so the error is 0.25.
            foreach (var point in curbPoints)
            {
                //find the distance from the point to the line (not the closest distance, since in reality the line
                //is horizontal)
                totalError += System.Math.Pow(point.x - (point.y - line.Intercept)/line.Slope, 2);
            }


            var curbMerit = totalError;

            //The road points are considered all error to the road fit result
            var roadMerit = roadFit.Error*(points.Length - curbPoints.Length);

            // The road fit's error is multiplied by the count of points outside the curb subset.
            // For example, 10 points, 4 curb points with error 0.2 and a road merit of 5 (error
            // 0.2) give a road term of 0.2 × 6 = 1.2 and a merit of 10 / 1.4 ≈ 7.14.
            return points.Length/(curbMerit + roadMerit);
        }

    }
}
