/*
 * Simplifies point sequences by two reduction schemes, measures the runtime's double and float
 * arithmetic by probing it, and scores model series against observed series. CurveSimplification
 * works on GeometryPoint arrays: the distance-based recursion splits at the farthest interior
 * point, while the area-based method gives each point an effective triangle area and keeps the n
 * largest. NumericLimits.Double and Single each build one instance in a static readonly field,
 * whose constructor runs the probes, and every static property reads that instance.
 * HydrologicStatistics draws means, maxima and standard deviations from Statistics, and all of its
 * methods but the last return NaN instead of throwing when the two series differ in length or are
 * too short.
 */
namespace Syrofen.Support.CurveFiltering
{
    using System;
    using System.Collections.Generic;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;

    /// <summary>
    /// Stateless static helpers. Both public methods return new arrays and leave the input array
    /// unchanged.
    /// </summary>
    public sealed class CurveSimplification
    {
        /// <summary>
        /// Recursive distance-based simplification. Points whose distance from the chord falls
        /// below threshold are dropped, and the curve is split at the farthest point until every
        /// segment is within tolerance. For (0,0),(1,1),(2,0) with threshold 0.01, the chord is y =
        /// 0 and the middle point lies 1 away, so the call recurses on the two 2-point halves and
        /// returns all three points. An empty array throws at points[0], and a single point comes
        /// back twice.
        /// </summary>
        public static GeometryPoint[] RDPMethod(GeometryPoint[] points, double threshold = 0.01)
        {
            GeometryPoint[] result;
            int last = points.Length - 1;
            // Chord from the first to the last point, used as the reference line for every
            // interior point. Equal end x values give an infinite slope, and the horizontal distance
            // to the vertical chord is used instead.
            double slope = (points[0].y - points[last].y) / (points[0].x - points[last].x);
            // When both ends coincide, the slope is 0/0, which is NaN rather than infinity, so
            // DistanceFromLine returns NaN, no comparison succeeds and only the ends are kept.
            double intercept = points[0].y - slope * points[0].x;
            double maxDistance = 0.0;
            // Zero doubles as "no candidate found", because interior indices start at 1. A
            // collinear interior therefore never splits, even with a threshold of 0, since a
            // distance must be strictly above 0 to be picked.
            int maxIndex = 0;

            // With two or fewer points there is no interior point, so maxDistance stays 0. The
            // result then collapses to the two ends.
            if (points.Length > 2)
            {
                for (int index = 1; index < points.Length - 1; index++)
                {
                    // A vertical chord has no usable intercept, so the horizontal offset from the
                    // first point's x stands in for the perpendicular distance.
                    double distance = double.IsInfinity(slope) ? Math.Abs(points[index].x - points[0].x) : DistanceFromLine(points[index], slope, intercept);
                    // Strict comparison keeps the earliest point among equal distances.
                    if (distance > maxDistance)
                    {
                        maxIndex = index;
                        maxDistance = distance;
                    }
                }
            }

            // A distance exactly equal to threshold still causes a split.
            if (maxIndex > 0 && maxDistance >= threshold)
            {
                // Both halves include the split point, because ArraySubset's end index is
                // inclusive. Each half's result therefore ends or starts with that point.
                GeometryPoint[] left = RDPMethod(ArraySubset(points, 0, maxIndex), threshold);
                GeometryPoint[] right = RDPMethod(ArraySubset(points, maxIndex, last), threshold);
                // The split point appears at the end of left and at the start of right, so it is
                // counted once. Halves of 2 and 2 points give 3.
                result = new GeometryPoint[left.Length + right.Length - 1];
                int position = 0;
                // Copies left without its last element, which is the shared split point that right
                // supplies.
                for (int index = 0; index < left.Length - 1; index++, position++)
                    result[position] = left[index];
                for (int index = 0; index < right.Length; index++, position++)
                    result[position] = right[index];
            }
            else
            {
                // Only the first and last points survive. Recursion stops here once no point is at
                // least threshold from the chord.
                result = new GeometryPoint[] { points[0], points[last] };
            }
            return result;
        }

        /// <summary>
        /// Area-based simplification to exactly n points in original order. The loop removes the
        /// point with the smallest effective area and then recomputes its neighbours' triangles.
        /// The removal order yields a final area for every point, and the n largest are kept. The
        /// end points carry infinite areas, so they are among those kept.
        /// </summary>
        public static GeometryPoint[] VWCurveSimplificationFromNumber(GeometryPoint[] points, int n)
        {
            if (points.Length < 2)
                throw new ArgumentOutOfRangeException("points", "points must contain at least 2 points");
            // The check accepts n from 3 up to points.Length. Because of that, at least 3 points
            // reach the algorithm.
            if (n <= 2 || n > points.Length)
                throw new ArgumentOutOfRangeException("n", "n must be between 2 and the number of points");

            // Filled in original order by the selection loop at the end.
            GeometryPoint[] result = new GeometryPoint[n];
            // Holds each point's final effective area by original index. The removal loop
            // overwrites neighbour entries as it goes, and the selection step reads the finished
            // array.
            double[] areas = TriangleAreaFromArray(points);
            // remainingAreas and remainingIndices are parallel lists of the points still present.
            // Position k in both refers to the same point, so every removal must be applied to
            // both lists.
            List<double> remainingAreas = new List<double>(areas);
            List<int> remainingIndices = new List<int>();

            for (int index = 0; index < points.Length; index++)
                remainingIndices.Add(index);

            // Strict < picks the first smallest area. The infinite end areas are never chosen
            // while a finite one remains.
            int current = 0;
            for (int index = 0; index < points.Length; index++)
                if (remainingAreas[index] < remainingAreas[current])
                    current = index;

            double currentArea = remainingAreas[current];
            // After RemoveAt, list position current holds the point that followed the removed one,
            // and current - 1 holds the point that preceded it.
            remainingAreas.RemoveAt(current);
            remainingIndices.RemoveAt(current);

            while (currentArea < double.PositiveInfinity)
            {
                int? next = null;
                // These are list positions of the removed point's two former neighbours, not point
                // indices.
                int after = current;
                int before = current - 1;

                // The last point keeps its infinite area and is never recomputed, because it has
                // no right neighbour.
                if (remainingIndices[after] < points.Length - 1)
                {
                    int pointIndex = remainingIndices[after];
                    // The triangle is rebuilt from the neighbour's current neighbours in the
                    // remaining list, which may now span several removed points.
                    double area = TriangleArea(points[remainingIndices[after - 1]], points[pointIndex], points[remainingIndices[after + 1]]);
                    // An area that shrinks to or below the one just removed is raised to that
                    // value. Effective areas then never decrease in removal order, and the
                    // neighbour becomes the next point to remove.
                    if (area <= currentArea)
                    {
                        area = currentArea;
                        next = current;
                    }
                    // Both stores are needed: areas feeds the final ranking and remainingAreas
                    // feeds the next minimum search.
                    areas[pointIndex] = area;
                    remainingAreas[after] = area;
                }

                // List position 0 is the first point, whose infinite area is never recomputed.
                if (before > 0)
                {
                    int pointIndex = remainingIndices[before];
                    double area = TriangleArea(points[remainingIndices[before - 1]], points[pointIndex], points[remainingIndices[before + 1]]);
                    if (area <= currentArea)
                    {
                        area = currentArea;
                        // When both neighbours qualify, this assignment overrides the one above,
                        // so the left neighbour is removed first.
                        next = current - 1;
                    }
                    areas[pointIndex] = area;
                    remainingAreas[before] = area;
                }

                if (next.HasValue)
                {
                    current = next.Value;
                }
                else
                {
                    // No neighbour qualified, so a full scan finds the smallest remaining area,
                    // starting from the entry at current.
                    for (int index = 0; index < remainingAreas.Count; index++)
                        if (remainingAreas[index] < remainingAreas[current])
                            current = index;
                }

                // The area must be read before its entry is removed. The loop exits once the
                // removed area is infinite, which happens when an end point is reached.
                remainingIndices.RemoveAt(current);
                currentArea = remainingAreas[current];
                remainingAreas.RemoveAt(current);
            }

            List<double> sortedAreas = new List<double>(areas);
            // Sorts in descending order, so sortedAreas[n] is the first value that falls outside
            // the top n.
            sortedAreas.Sort((x, y) => -x.CompareTo(y));
            // The cutoff is the (n+1)th largest area. Points strictly above it are kept, which
            // gives at most n points. Ties at the cutoff fill the remaining slots in original order.
            double cutoff = n < sortedAreas.Count ? sortedAreas[n] : double.NegativeInfinity;
            // Gives the number of slots left for values equal to cutoff. With sorted areas [inf,
            // inf, 5, 3, 3, 1] and n = 4, cutoff is 3 and IndexOf finds 3, so ties is 1 and only
            // the first 3 in original order is kept. When n equals the count, cutoff is -infinity
            // and every point passes the > test.
            int ties = n - sortedAreas.IndexOf(cutoff);

            // Scans in original order and stops once n points are stored. ties is decremented only
            // when an equal value is actually considered.
            for (int index = 0, count = 0; index < points.Length && count < n; index++)
                if (areas[index] > cutoff || (areas[index] == cutoff && ties-- > 0))
                    result[count++] = points[index];

            return result;
        }

        /// <summary>
        /// Copies the inclusive range start..end into a new array. Both bounds must be valid
        /// indices of array, or ArgumentOutOfRangeException is thrown.
        /// </summary>
        private static T[] ArraySubset<T>(T[] array, int start, int end)
        {
            if (start < 0 || start >= array.Length)
                throw new ArgumentOutOfRangeException("start", "the start index is outside the array");
            if (end < 0 || end >= array.Length)
                throw new ArgumentOutOfRangeException("end", "the end index is outside the array");

            // Inclusive bounds: 0..2 gives 3 elements. The RDP callers always pass start < end.
            T[] subset = new T[end - start + 1];
            for (int source = start, target = 0; source <= end; source++, target++)
                subset[target] = array[source];
            return subset;
        }

        /// <summary>
        /// Perpendicular distance from a point to the line y = slope·x + intercept. Vertical lines
        /// are rejected because they have no finite intercept.
        /// </summary>
        private static double DistanceFromLine(GeometryPoint point, double slope, double intercept)
        {
            if (double.IsInfinity(slope))
                throw new ArgumentException("can't assume y-intercept exists on vertical line (slope is infinite)", "slope");

            // Rewrites the line as -slope·x + y - intercept = 0, the a·x + b·y + c = 0 form.
            double coefficientX = -slope;
            double coefficientY = 1.0;
            double constant = -intercept;
            // Computes |a·x + b·y + c| / sqrt(a² + b²), taking the square root of the squared
            // value in place of an absolute value. For slope 0, intercept 0 and point (1,1), this
            // gives sqrt(1/1) = 1.
            return Math.Sqrt(Math.Pow(coefficientX * point.x + coefficientY * point.y + constant, 2.0) / (coefficientX * coefficientX + coefficientY * coefficientY));
        }

        /// <summary>
        /// Used for recomputed neighbour areas during removal. The initial areas come from the
        /// inline formula in TriangleAreaFromArray instead.
        /// </summary>
        private static double TriangleArea(GeometryPoint first, GeometryPoint second, GeometryPoint third)
        {
            return MathLibrary.CalculatePolygonArea(new GeometryPoint[] { first, second, third });
        }

        /// <summary>
        /// Computes the initial area of each interior point's triangle with its immediate
        /// neighbours, indexed like points.
        /// </summary>
        private static double[] TriangleAreaFromArray(GeometryPoint[] points)
        {
            double[] areas = new double[points.Length];
            // Infinite end areas keep the ends out of every minimum search and place them first in
            // the descending ranking.
            areas[0] = areas[points.Length - 1] = double.PositiveInfinity;

            for (int index = 1; index < points.Length - 1; index++)
            {
                GeometryPoint previous = points[index - 1];
                GeometryPoint current = points[index];
                GeometryPoint next = points[index + 1];

                // Shoelace terms for three vertices, with half the absolute value taken below. For
                // (0,0),(1,1),(2,0), sum is 0 and lastTerm is (0 - 1)·2 = -2, which gives an area
                // of 1.
                double sum = previous.x * (current.y - next.y) + current.x * (next.y - previous.y);
                double lastTerm = (previous.y - current.y) * next.x;
                areas[index] = Math.Abs(lastTerm + sum) / 2.0;
            }
            return areas;
        }
    }
}

namespace Syrofen.Support.NumericalMethods
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// The protected constructor means only derived classes can create instances. Swap is shared
    /// with them.
    /// </summary>
    public class AbstractNumericalMethod
    {
        protected AbstractNumericalMethod()
        {
        }

        /// <summary>
        /// Exchanges the two referenced doubles in place.
        /// </summary>
        protected static void Swap(ref double a, ref double b)
        {
            double temp = a;
            a = b;
            b = temp;
        }
    }

    /// <summary>
    /// DebuggerDisplay shows both coordinates in the debugger. CartesianToPolarLine uses its own
    /// nested Point, a separate type.
    /// </summary>
    [DebuggerDisplay("X: {X}, Y: {Y}")]
    public struct Point
    {
        public double X;
        public double Y;

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// A segment that stores its origin and end point together with a length and an angle in
    /// radians. Both constructors set all four fields consistently. Rotate changes only the angle,
    /// so EndPoint keeps its constructed value while GetEndCoordinates uses the new angle.
    /// </summary>
    public class CartesianToPolarLine
    {
        private double m_Angle;
        private double m_Length;
        /// <summary>
        /// Refers to the nested struct below, which cannot be assigned from the namespace-level
        /// Point without conversion.
        /// </summary>
        private CartesianToPolarLine.Point initPoint;
        private CartesianToPolarLine.Point endPoint;

        public CartesianToPolarLine(CartesianToPolarLine.Point initPoint, CartesianToPolarLine.Point endPoint)
        {
            this.initPoint = initPoint;
            this.endPoint = endPoint;
            // Both deltas are taken as end minus init, so the angle is that of the vector from the
            // origin to the end point.
            m_Angle = Math.Atan2(Distance(this.endPoint.Y, this.initPoint.Y), Distance(this.endPoint.X, this.initPoint.X));
            // Euclidean length of the delta. From (0,0) to (3,4), the angle is atan2(4, 3) and the
            // length is 5.
            m_Length = Math.Sqrt(Math.Pow(Distance(this.endPoint.X, this.initPoint.X), 2.0) + Math.Pow(Distance(this.endPoint.Y, this.initPoint.Y), 2.0));
        }

        /// <summary>
        /// Builds the line from polar values and derives the end point from them. The fields are
        /// set first because the end computation reads them through Length and AngleFromXAxis.
        /// </summary>
        public CartesianToPolarLine(CartesianToPolarLine.Point initPoint, double length, double angle)
        {
            this.initPoint = initPoint;
            m_Length = length;
            m_Angle = angle;
            // From origin (1,1) with length 2 and angle 0, the end point is (3,1).
            endPoint = new CartesianToPolarLine.Point(
                this.initPoint.X + Math.Cos(AngleFromXAxis()) * Length(),
                this.initPoint.Y + Math.Sin(AngleFromXAxis()) * Length());
        }

        /// <summary>
        /// Returns a signed difference, not a magnitude: Distance(5, 2) is 3 and Distance(2, 5) is
        /// -3.
        /// </summary>
        public double Distance(double initVar, double endVar)
        {
            return initVar - endVar;
        }

        public double Length()
        {
            return m_Length;
        }

        public double AngleFromXAxis()
        {
            return m_Angle;
        }

        /// <summary>
        /// Signed angle in radians from this line to oLine, with no normalisation, so the result
        /// can fall outside -π..π.
        /// </summary>
        public double AngleFromLine(CartesianToPolarLine oLine)
        {
            return oLine.AngleFromXAxis() - AngleFromXAxis();
        }

        /// <summary>
        /// Adds to the stored angle without wrapping. Origin, length and the stored endPoint stay
        /// as they were.
        /// </summary>
        public void Rotate(double angle)
        {
            m_Angle += angle;
        }

        public CartesianToPolarLine.Point GetEndCoordinates()
        {
            // The length is projected along the current angle without adding the origin. Origin
            // (1,1), length 2 and angle 0 give (2,0).
            return new CartesianToPolarLine.Point(Length() * Math.Cos(m_Angle), Length() * Math.Sin(m_Angle));
        }

        public CartesianToPolarLine.Point Origin
        {
            get { return initPoint; }
        }

        public CartesianToPolarLine.Point EndPoint
        {
            get { return endPoint; }
        }

        public struct Point
        {
            public double X;
            public double Y;

            public Point(double x, double y)
            {
                X = x;
                Y = y;
            }
        }
    }

    /// <summary>
    /// The message given to the constructor is passed to Exception unchanged.
    /// </summary>
    public class NumericalMethodsException : Exception
    {
        public NumericalMethodsException(string astring) : base(astring)
        {
        }
    }

    /// <summary>
    /// The private constructor prevents instances. The nested classes expose the measured
    /// parameters through static properties only.
    /// </summary>
    public sealed class NumericLimits
    {
        private NumericLimits()
        {
        }

        /// <summary>
        /// Derives radix, mantissa digits, rounding style, epsilons and exponent range of double by
        /// arithmetic experiments at type initialization.
        /// </summary>
        public sealed class Double
        {
            /// <summary>
            /// The fields are public, but the constructor is private and the single instance is a
            /// private field, so outside code reads the values only through the static properties.
            /// </summary>
            public int m_beta;
            public int m_t;
            public int m_rnd;
            public int m_ngrd;
            public int m_machep;
            public int m_negep;
            public int m_exp;
            public int m_minexp;
            public int m_maxexp;
            public double m_eps;
            public double m_epsneg;
            public double m_xmin;
            public double m_xmax;

            /// <summary>
            /// The probes run in order: radix, digits, rounding, then the epsilons, then the
            /// exponent range and extremes. Each stage reads values left by the earlier ones, so
            /// the steps cannot be reordered.
            /// </summary>
            private Double()
            {
                int counter, betaCandidate, powerOfBeta, loop, power, maxCandidate, underflowAdjust;
                double work, step, radix, halfRadix, inverseRadix;
                double one = 1.0;
                double onePlusEps, temp, check, shifted;
                double two = one + one;
                double previous, square;
                double zero = one - one;

                // Doubles work until adding 1 is lost to rounding. For IEEE binary64 this stops at
                // 2^53, where 2^53 + 1 rounds back to 2^53.
                work = one;
                do
                {
                    work += work;
                    temp = work + one;
                    check = temp - work;
                } while (check - one == zero);

                // Grows step until work + step differs from work. That difference is the radix,
                // which is 2 for binary64.
                step = one;
                do
                {
                    step += step;
                    temp = work + step;
                    betaCandidate = (int)(temp - work);
                } while (betaCandidate == 0);

                m_beta = betaCandidate;
                radix = m_beta;
                m_t = 0;
                step = one;
                // Counts radix digits by multiplying until step + 1 no longer exceeds step by 1.
                // For binary64 m_t ends at 53.
                do
                {
                    m_t++;
                    step *= radix;
                    temp = step + one;
                    check = temp - step;
                } while (check - one == zero);

                // A value of 1 means adding half a radix unit to work changes it, so addition
                // rounds instead of truncating.
                m_rnd = 0;
                halfRadix = radix / two;
                temp = work + halfRadix;
                if (temp - work != zero)
                    m_rnd = 1;

                // The same half-unit test at work + radix catches round-half-to-even. At 2^53 the
                // tie rounds down, but at 2^53 + 2 it rounds up, which sets m_rnd to 2.
                shifted = work + radix;
                temp = shifted + halfRadix;
                if (m_rnd == 0 && temp - shifted != zero)
                    m_rnd = 2;

                // Starts at radix^-(t+3) and scales up until 1 - work differs from 1. m_negep
                // tracks the exponent, and its sign is flipped afterwards.
                m_negep = m_t + 3;
                inverseRadix = one / radix;
                work = one;
                for (counter = 1; counter <= m_negep; counter++)
                    work *= inverseRadix;

                step = work;
                while (true)
                {
                    temp = one - work;
                    if (temp - one != zero)
                        break;
                    work *= radix;
                    m_negep--;
                }

                m_negep = -m_negep;
                m_epsneg = work;
                // Repeats the search for 1 + work from the same starting value saved in step. With
                // binary64 round-to-even, 1 + 2^-53 is a tie that rounds back to 1, so m_eps ends
                // at 2^-52 with m_machep = -52.
                m_machep = -m_t - 3;
                work = step;
                while (true)
                {
                    temp = one + work;
                    if (temp - one != zero)
                        break;
                    work *= radix;
                    m_machep++;
                }

                m_eps = work;
                // Guard digits are tested only when m_rnd shows truncation.
                m_ngrd = 0;
                temp = one + m_eps;
                if (m_rnd == 0 && temp * one - one != zero)
                    m_ngrd = 1;

                // Repeatedly squares 1/radix. counter counts the squarings and power doubles with
                // each one, until the square underflows or scaling it by 1 + eps and back loses
                // the change.
                counter = 0;
                power = 1;
                square = inverseRadix;
                onePlusEps = one + m_eps;
                underflowAdjust = 0;
                while (true)
                {
                    previous = square;
                    square = previous * previous;
                    work = square * one;
                    temp = square * onePlusEps;
                    if (work + work == zero || Math.Abs(square) >= previous)
                        break;
                    check = temp * inverseRadix;
                    if (check * radix == square)
                        break;
                    counter++;
                    power += power;
                }

                // Binary and other radices take the exponent width from the squaring count. Radix
                // 10 counts decimal digits of power instead.
                if (m_beta != 10)
                {
                    m_exp = counter + 1;
                    maxCandidate = power + power;
                }
                else
                {
                    m_exp = 2;
                    powerOfBeta = m_beta;
                    while (power >= powerOfBeta)
                    {
                        powerOfBeta *= m_beta;
                        m_exp++;
                    }
                    maxCandidate = powerOfBeta + powerOfBeta - 1;
                }

                // Divides by the radix one step at a time to find the smallest positive magnitude.
                // power grows by one per step, and the loop ends on underflow to zero or when a
                // step stops shrinking the value.
                while (true)
                {
                    m_xmin = previous;
                    previous *= inverseRadix;
                    work = previous * one;
                    temp = previous * onePlusEps;
                    if (work + work != zero && Math.Abs(previous) < m_xmin)
                    {
                        power++;
                        check = temp * inverseRadix;
                        if (check * radix == previous && temp != previous)
                        {
                            // This case is reached when a scaled value still survives a
                            // divide-and-multiply round trip while differing from its (1 + eps)
                            // multiple. The added 3 moves m_rnd into the 3 to 5 range that
                            // UnderflowMethod reports as IeeeStandard.
                            underflowAdjust = 3;
                            m_xmin = previous;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // The smallest exponent is the number of radix divisions taken, negated.
                m_minexp = -power;
                // Doubles the binary exponent range when the candidate leaves fewer than 3 spare
                // steps beyond the observed minimum, and adds an exponent digit.
                if (maxCandidate <= power + power - 3 && m_beta != 10)
                {
                    maxCandidate += maxCandidate;
                    m_exp++;
                }

                // Sets the largest exponent from the range and the smallest exponent, then lowers
                // it for rounding modes 2 and above.
                m_maxexp = maxCandidate + m_minexp;
                m_rnd += underflowAdjust;
                if (m_rnd >= 2)
                    m_maxexp -= 2;

                // Further corrections for the asymmetry between largest and smallest exponents.
                // work differs from previous when the last probe step did not end on the stored
                // minimum, which costs 2 more.
                counter = m_maxexp + m_minexp;
                if (m_beta == 2 && counter == 0)
                    m_maxexp--;
                if (counter > 20)
                    m_maxexp--;
                if (work != previous)
                    m_maxexp -= 2;

                // Starts from the largest value below 1. If that value does not survive
                // multiplication by 1, one more unit is taken off.
                m_xmax = one - m_epsneg;
                if (m_xmax * one != m_xmax)
                    m_xmax = one - radix * m_epsneg;

                // Scales down by the smallest magnitude and radix³, then back up step by step, so
                // the largest value is reached without overflowing on the way.
                m_xmax /= m_xmin * radix * radix * radix;
                counter = m_maxexp + m_minexp + 3;
                for (loop = 1; loop <= counter; loop++)
                {
                    if (m_beta == 2)
                        m_xmax += m_xmax;
                    else
                        m_xmax *= radix;
                }
            }

            public static int Beta
            {
                get { return m_instance.m_beta; }
            }

            public static int NumberOfMantissaBits
            {
                get { return m_instance.m_t; }
            }

            /// <summary>
            /// Reduces m_rnd modulo the underflow offset of 3: 0 and 3 are truncation, 1 and 4
            /// non-standard rounding, 2 and 5 round-half-even.
            /// </summary>
            public static NumericLimits.RoundingMethod RoundingMethod
            {
                get
                {
                    switch (m_instance.m_rnd)
                    {
                        case 0:
                        case 3:
                            return NumericLimits.RoundingMethod.Truncation;
                        case 1:
                        case 4:
                            return NumericLimits.RoundingMethod.NonStandard;
                        case 2:
                        case 5:
                            return NumericLimits.RoundingMethod.IeeeStandard;
                        default:
                            return NumericLimits.RoundingMethod.Unknown;
                    }
                }
            }

            /// <summary>
            /// Values below 3 mean no gradual underflow was detected. Values 3 to 5 carry the added
            /// offset.
            /// </summary>
            public static NumericLimits.UnderflowMethod UnderflowMethod
            {
                get
                {
                    switch (m_instance.m_rnd)
                    {
                        case 0:
                        case 1:
                        case 2:
                            return NumericLimits.UnderflowMethod.UnderflowToZero;
                        case 3:
                        case 4:
                        case 5:
                            return NumericLimits.UnderflowMethod.IeeeStandard;
                        default:
                            return NumericLimits.UnderflowMethod.Unknown;
                    }
                }
            }

            public static int NumberOfGuardBits
            {
                get { return m_instance.m_ngrd; }
            }

            public static int MachineExponent
            {
                get { return m_instance.m_machep; }
            }

            public static int NegativeExponent
            {
                get { return m_instance.m_negep; }
            }

            public static int NumberOfExponentBits
            {
                get { return m_instance.m_exp; }
            }

            public static int MinExponent
            {
                get { return m_instance.m_minexp; }
            }

            public static int MaxExponent
            {
                get { return m_instance.m_maxexp; }
            }

            public static double Epsilon
            {
                get { return m_instance.m_eps; }
            }

            public static double EpsilonNegative
            {
                get { return m_instance.m_epsneg; }
            }

            public static double MinMagnitude
            {
                get { return m_instance.m_xmin; }
            }

            /// <summary>
            /// The negated maximum, which assumes a symmetric range.
            /// </summary>
            public static double MinValue
            {
                get { return -m_instance.m_xmax; }
            }

            public static double MaxValue
            {
                get { return m_instance.m_xmax; }
            }

            /// <summary>
            /// The initializer runs once, before any static property is first read, so the probe
            /// cost is paid only once per type.
            /// </summary>
            private static readonly NumericLimits.Double m_instance = new NumericLimits.Double();
        }

        /// <summary>
        /// Runs the same probe sequence as Double with float locals and float results. Its fields
        /// are private.
        /// </summary>
        public sealed class Single
        {
            private int m_beta;
            private int m_t;
            private int m_rnd;
            private int m_ngrd;
            private int m_machep;
            private int m_negep;
            private int m_exp;
            private int m_minexp;
            private int m_maxexp;
            private float m_eps;
            private float m_epsneg;
            private float m_xmin;
            private float m_xmax;

            /// <summary>
            /// The stage order and every rule match the Double constructor. Only the working type
            /// differs.
            /// </summary>
            private Single()
            {
                int counter, betaCandidate, powerOfBeta, loop, power, maxCandidate, underflowAdjust;
                float work, step, radix, halfRadix, inverseRadix;
                float one = 1f;
                float onePlusEps, temp, check, shifted;
                float two = one + one;
                float previous, square;
                float zero = one - one;

                work = one;
                do
                {
                    work += work;
                    temp = work + one;
                    check = temp - work;
                } while (check - one == zero);

                step = one;
                do
                {
                    step += step;
                    temp = work + step;
                    betaCandidate = (int)(temp - work);
                } while (betaCandidate == 0);

                m_beta = betaCandidate;
                radix = m_beta;
                m_t = 0;
                step = one;
                do
                {
                    m_t++;
                    step *= radix;
                    temp = step + one;
                    check = temp - step;
                } while (check - one == zero);

                m_rnd = 0;
                halfRadix = radix / two;
                temp = work + halfRadix;
                if (temp - work != zero)
                    m_rnd = 1;

                shifted = work + radix;
                temp = shifted + halfRadix;
                if (m_rnd == 0 && temp - shifted != zero)
                    m_rnd = 2;

                m_negep = m_t + 3;
                inverseRadix = one / radix;
                work = one;
                for (counter = 1; counter <= m_negep; counter++)
                    work *= inverseRadix;

                step = work;
                while (true)
                {
                    temp = one - work;
                    if (temp - one != zero)
                        break;
                    work *= radix;
                    m_negep--;
                }

                m_negep = -m_negep;
                m_epsneg = work;
                m_machep = -m_t - 3;
                work = step;
                while (true)
                {
                    temp = one + work;
                    if (temp - one != zero)
                        break;
                    work *= radix;
                    m_machep++;
                }

                m_eps = work;
                m_ngrd = 0;
                temp = one + m_eps;
                if (m_rnd == 0 && temp * one - one != zero)
                    m_ngrd = 1;

                counter = 0;
                power = 1;
                square = inverseRadix;
                onePlusEps = one + m_eps;
                underflowAdjust = 0;
                while (true)
                {
                    previous = square;
                    square = previous * previous;
                    work = square * one;
                    temp = square * onePlusEps;
                    if (work + work == zero || Math.Abs(square) >= previous)
                        break;
                    check = temp * inverseRadix;
                    if (check * radix == square)
                        break;
                    counter++;
                    power += power;
                }

                if (m_beta != 10)
                {
                    m_exp = counter + 1;
                    maxCandidate = power + power;
                }
                else
                {
                    m_exp = 2;
                    powerOfBeta = m_beta;
                    while (power >= powerOfBeta)
                    {
                        powerOfBeta *= m_beta;
                        m_exp++;
                    }
                    maxCandidate = powerOfBeta + powerOfBeta - 1;
                }

                while (true)
                {
                    m_xmin = previous;
                    previous *= inverseRadix;
                    work = previous * one;
                    temp = previous * onePlusEps;
                    if (work + work != zero && Math.Abs(previous) < m_xmin)
                    {
                        power++;
                        check = temp * inverseRadix;
                        if (check * radix == previous && temp != previous)
                        {
                            underflowAdjust = 3;
                            m_xmin = previous;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                m_minexp = -power;
                if (maxCandidate <= power + power - 3 && m_beta != 10)
                {
                    maxCandidate += maxCandidate;
                    m_exp++;
                }

                m_maxexp = maxCandidate + m_minexp;
                m_rnd += underflowAdjust;
                if (m_rnd >= 2)
                    m_maxexp -= 2;

                counter = m_maxexp + m_minexp;
                if (m_beta == 2 && counter == 0)
                    m_maxexp--;
                if (counter > 20)
                    m_maxexp--;
                if (work != previous)
                    m_maxexp -= 2;

                m_xmax = one - m_epsneg;
                if (m_xmax * one != m_xmax)
                    m_xmax = one - radix * m_epsneg;

                m_xmax /= m_xmin * radix * radix * radix;
                counter = m_maxexp + m_minexp + 3;
                for (loop = 1; loop <= counter; loop++)
                {
                    if (m_beta == 2)
                        m_xmax += m_xmax;
                    else
                        m_xmax *= radix;
                }
            }

            public static int Beta
            {
                get { return m_instance.m_beta; }
            }

            public static int NumberOfMantissaBits
            {
                get { return m_instance.m_t; }
            }

            public static NumericLimits.RoundingMethod RoundingMethod
            {
                get
                {
                    switch (m_instance.m_rnd)
                    {
                        case 0:
                        case 3:
                            return NumericLimits.RoundingMethod.Truncation;
                        case 1:
                        case 4:
                            return NumericLimits.RoundingMethod.NonStandard;
                        case 2:
                        case 5:
                            return NumericLimits.RoundingMethod.IeeeStandard;
                        default:
                            return NumericLimits.RoundingMethod.Unknown;
                    }
                }
            }

            public static NumericLimits.UnderflowMethod UnderflowMethod
            {
                get
                {
                    switch (m_instance.m_rnd)
                    {
                        case 0:
                        case 1:
                        case 2:
                            return NumericLimits.UnderflowMethod.UnderflowToZero;
                        case 3:
                        case 4:
                        case 5:
                            return NumericLimits.UnderflowMethod.IeeeStandard;
                        default:
                            return NumericLimits.UnderflowMethod.Unknown;
                    }
                }
            }

            public static int NumberOfGuardBits
            {
                get { return m_instance.m_ngrd; }
            }

            public static int MachineExponent
            {
                get { return m_instance.m_machep; }
            }

            public static int NegativeExponent
            {
                get { return m_instance.m_negep; }
            }

            public static int NumberOfExponentBits
            {
                get { return m_instance.m_exp; }
            }

            public static int MinExponent
            {
                get { return m_instance.m_minexp; }
            }

            public static int MaxExponent
            {
                get { return m_instance.m_maxexp; }
            }

            public static float Epsilon
            {
                get { return m_instance.m_eps; }
            }

            public static float EpsilonNegative
            {
                get { return m_instance.m_epsneg; }
            }

            public static float MinMagnitude
            {
                get { return m_instance.m_xmin; }
            }

            public static float MinValue
            {
                get { return -m_instance.m_xmax; }
            }

            public static float MaxValue
            {
                get { return m_instance.m_xmax; }
            }

            /// <summary>
            /// Built once at type initialization, like the Double instance.
            /// </summary>
            private static readonly NumericLimits.Single m_instance = new NumericLimits.Single();
        }

        /// <summary>
        /// Values returned by RoundingMethod. Unknown is returned for any m_rnd outside 0 to 5.
        /// </summary>
        public enum RoundingMethod
        {
            Truncation,
            NonStandard,
            IeeeStandard,
            Unknown,
        }

        /// <summary>
        /// Values returned by UnderflowMethod, derived from whether 3 was added to m_rnd.
        /// </summary>
        public enum UnderflowMethod
        {
            UnderflowToZero,
            IeeeStandard,
            Unknown,
        }
    }
}

namespace Syrofen.Support.NumericalMethods.StatisticalMethods
{
    using System;
    using Syrofen.Support.NumericalMethods.Util;

    /// <summary>
    /// Goodness-of-fit measures comparing a model series with observations index by index. The
    /// first four accept a single pair. The methods from SumOfAbsoluteDifferenceLog on require at
    /// least two values.
    /// </summary>
    public class HydrologicStatistics
    {
        /// <summary>
        /// Centres each difference on Bias before averaging the squares, so a constant offset
        /// between the series contributes nothing. Divides by the count, not count - 1.
        /// </summary>
        public static double RootMeanSquareAboutTheBias(double[] observed, double[] model)
        {
            if (observed.Length != model.Length || observed.Length < 1)
                return double.NaN;

            double sum = 0.0;
            double bias = Bias(observed, model);
            for (int index = 0; index < observed.Length; index++)
                sum += Maths.IntPow(observed[index] - model[index] - bias, 2);
            return Math.Sqrt(sum / observed.Length);
        }

        /// <summary>
        /// Mean of observed minus model, so it is positive when the model runs low. For observed
        /// [3,5] and model [1,1], the result is (2 + 4) / 2 = 3.
        /// </summary>
        public static double Bias(double[] observed, double[] model)
        {
            if (observed.Length != model.Length || observed.Length < 1)
                return double.NaN;

            double sum = 0.0;
            for (int index = 0; index < observed.Length; index++)
                sum += observed[index] - model[index];
            return sum / observed.Length;
        }

        /// <summary>
        /// Returns the unaveraged total, so it grows with series length.
        /// </summary>
        public static double SumOfSquares(double[] observed, double[] model)
        {
            if (observed.Length != model.Length || observed.Length < 1)
                return double.NaN;

            double sum = 0.0;
            for (int index = 0; index < observed.Length; index++)
                sum += Maths.IntPow(observed[index] - model[index], 2);
            return sum;
        }

        /// <summary>
        /// Differences of 4 and -9 contribute 2 + 3 = 5. The absolute value keeps the square root
        /// real.
        /// </summary>
        public static double SumOfSquareRoots(double[] observed, double[] model)
        {
            if (observed.Length != model.Length || observed.Length < 1)
                return double.NaN;

            double sum = 0.0;
            for (int index = 0; index < observed.Length; index++)
                sum += Math.Sqrt(Math.Abs(observed[index] - model[index]));
            return sum;
        }

        /// <summary>
        /// Pairs where either value is not positive are skipped, since Log10 needs positive input.
        /// Observed 100 and model 10 contribute |2 - 1| = 1.
        /// </summary>
        public static double SumOfAbsoluteDifferenceLog(double[] observed, double[] model)
        {
            if (observed.Length != model.Length || observed.Length <= 1)
                return double.NaN;

            double sum = 0.0;
            double observedValue = 0.0;
            double modelValue = 0.0;
            for (int index = 0; index < observed.Length; index++)
            {
                observedValue = observed[index];
                modelValue = model[index];
                if (observedValue > 0.0 && modelValue > 0.0)
                    sum += Math.Abs(Math.Log10(observedValue) - Math.Log10(modelValue));
            }
            return sum;
        }

        /// <summary>
        /// Each term equals (sqrt|o| - sqrt|m|)² expanded. Observed 9 and model 4 give 9 + 4 - 12 =
        /// 1, which is (3 - 2)².
        /// </summary>
        public static double SumOfSquaresOfDifferenceOfSquareRoots(double[] observed, double[] model)
        {
            if (observed.Length != model.Length || observed.Length <= 1)
                return double.NaN;

            double sum = 0.0;
            for (int index = 0; index < observed.Length; index++)
            {
                sum += Math.Abs(observed[index]);
                sum += Math.Abs(model[index]);
                sum -= 2.0 * Math.Sqrt(Math.Abs(observed[index] * model[index]));
            }
            return sum;
        }

        /// <summary>
        /// Square root of the mean squared difference. count counts only the pairs actually
        /// compared.
        /// </summary>
        public static double RootMeanSquareError(double[] observed, double[] model, bool onlyCompareNonZeroes)
        {
            if (observed.Length != model.Length || observed.Length <= 1)
                return double.NaN;

            double sum = 0.0;
            double observedValue = 0.0;
            double modelValue = 0.0;
            int count = 0;
            for (int index = 0; index < observed.Length; index++)
            {
                observedValue = observed[index];
                modelValue = model[index];
                // With onlyCompareNonZeroes set, a pair is skipped when either value is exactly
                // zero.
                if (!onlyCompareNonZeroes || (observedValue != 0.0 && modelValue != 0.0))
                {
                    sum += Maths.IntPow(observedValue - modelValue, 2);
                    count++;
                }
            }
            // If every pair is skipped, count is 0 and 0.0 / 0 gives NaN.
            return Math.Sqrt(sum / count);
        }

        /// <summary>
        /// Sums differences and multiplies by the time step to get a volume. For [5,3] against
        /// [4,4] with interval 2, the signed result is 0 and the absolute result is 4.
        /// </summary>
        public static double CumulativeVolumetricError(double[] observedFlows, double[] modelFlows, double timeInterval, bool absoluteError)
        {
            if (observedFlows.Length != modelFlows.Length || observedFlows.Length <= 1)
                return double.NaN;

            double sum = 0.0;
            for (int index = 0; index < observedFlows.Length; index++)
            {
                if (absoluteError)
                    sum += Math.Abs(observedFlows[index] - modelFlows[index]);
                else
                    sum += observedFlows[index] - modelFlows[index];
            }
            return sum * timeInterval;
        }

        /// <summary>
        /// A result of 1 means a perfect fit, and 0 means the model does no better than the
        /// observed mean. Negative values mean it does worse.
        /// </summary>
        public static double Nash_SutcliffeModelEfficiencyCoefficient(double[] observedFlows, double[] modelFlows)
        {
            if (observedFlows.Length != modelFlows.Length || observedFlows.Length <= 1)
                return double.NaN;

            double errorSum = 0.0;
            double varianceSum = 0.0;
            double mean = Statistics.ArithmeticMean(observedFlows);
            for (int index = 0; index < observedFlows.Length; index++)
            {
                errorSum += Maths.IntPow(observedFlows[index] - modelFlows[index], 2);
                varianceSum += Maths.IntPow(observedFlows[index] - mean, 2);
            }
            // A constant observed series makes varianceSum 0, so the result is NaN or negative
            // infinity, depending on errorSum.
            return 1.0 - errorSum / varianceSum;
        }

        /// <summary>
        /// Combines a root mean square error divided by n with the standard deviation from
        /// Statistics.Variance, which divides by n - 1. The two terms therefore use different
        /// denominators.
        /// </summary>
        public static double StandardHydrologicModelEfficiency(double[] observedFlows, double[] modelFlows)
        {
            if (observedFlows.Length != modelFlows.Length || observedFlows.Length <= 1)
                return double.NaN;

            double rootMeanSquareError = RootMeanSquareError(observedFlows, modelFlows, false);
            double standardDeviation = Statistics.StandardDeviation(observedFlows);
            return 1.0 - Maths.IntPow(rootMeanSquareError / standardDeviation, 2);
        }

        /// <summary>
        /// Positive when the observed peak is higher than the model peak.
        /// </summary>
        public static double HydrographPeakDifference(double[] observedFlows, double[] modelFlows)
        {
            if (observedFlows.Length != modelFlows.Length || observedFlows.Length <= 1)
                return double.NaN;

            return Statistics.Max(observedFlows) - Statistics.Max(modelFlows);
        }

        /// <summary>
        /// IndexOfMax takes the first of equal peaks. An observed peak at index 5 and a model peak
        /// at index 3 with an interval of 0.5 give a lag of 1.0, positive when the model peaks
        /// earlier.
        /// </summary>
        public static double HydrographPeakLagTimeDifferenceInHours(double[] observedFlows, double[] modelFlows, double timeIntervalInHours)
        {
            if (observedFlows.Length != modelFlows.Length || observedFlows.Length <= 1)
                return double.NaN;

            int observedPeak = Statistics.IndexOfMax(observedFlows);
            int modelPeak = Statistics.IndexOfMax(modelFlows);
            double lag = (observedPeak - modelPeak) * timeIntervalInHours;
            return lag;
        }

        /// <summary>
        /// Finds the first value at or above the tolerance fraction of the peak. There is no length
        /// guard, and an empty hydrograph throws inside Max.
        /// </summary>
        public static double HydrographOverlandFlowLagTimeInHours(double[] hydrograph, double timeIntervalInHours, double toleranceAsUnitlessPercent)
        {
            bool found = false;
            int index = 0;
            double peak = Statistics.Max(hydrograph);
            for (; index < hydrograph.Length && !found; index++)
            {
                if (hydrograph[index] >= toleranceAsUnitlessPercent * peak)
                    found = true;
            }
            // The loop increments once more after the match, so index is one past it. For [0,2,10]
            // with tolerance 0.1, index 1 qualifies and 2 × the interval is returned. If nothing
            // qualifies, index equals the length.
            return index * timeIntervalInHours;
        }
    }

    /// <summary>
    /// Descriptive statistics over double arrays. Each method reads element 0 first, so an empty
    /// array throws IndexOutOfRangeException.
    /// </summary>
    public class Statistics
    {
        /// <summary>
        /// The running minimum is seeded with the first element and compared from index 1.
        /// </summary>
        public static double Min(double[] argdouble)
        {
            double min = argdouble[0];
            for (int index = 1; index < argdouble.Length; index++)
            {
                if (argdouble[index] < min)
                    min = argdouble[index];
            }
            return min;
        }

        public static double Max(double[] argdouble)
        {
            double max = argdouble[0];
            for (int index = 1; index < argdouble.Length; index++)
            {
                if (max < argdouble[index])
                    max = argdouble[index];
            }
            return max;
        }

        /// <summary>
        /// Strict comparison returns the earliest index among equal maxima.
        /// </summary>
        public static int IndexOfMax(double[] argdouble)
        {
            int maxIndex = 0;
            double max = argdouble[0];
            for (int index = 1; index < argdouble.Length; index++)
            {
                if (max < argdouble[index])
                {
                    max = argdouble[index];
                    maxIndex = index;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Seeded with the first element rather than zero, which requires a non-empty array.
        /// </summary>
        public static double Sum(double[] argdouble)
        {
            double sum = argdouble[0];
            for (int index = 1; index < argdouble.Length; index++)
                sum += argdouble[index];
            return sum;
        }

        public static double ArithmeticMean(double[] argdouble)
        {
            return Sum(argdouble) / argdouble.Length;
        }

        /// <summary>
        /// Sample variance divided by Length - 1. For [1,3], the mean is 2, the squared deviations
        /// sum to 2 and the result is 2. A single element gives 0/0, which is NaN.
        /// </summary>
        public static double Variance(double[] argdouble)
        {
            double mean = ArithmeticMean(argdouble);
            double sum = (argdouble[0] - mean) * (argdouble[0] - mean);
            for (int index = 1; index < argdouble.Length; index++)
                sum += (argdouble[index] - mean) * (argdouble[index] - mean);
            return sum / (argdouble.Length - 1);
        }

        public static double StandardDeviation(double[] argdouble)
        {
            return Math.Sqrt(Variance(argdouble));
        }

        /// <summary>
        /// Computes all moments in one pass over deviations from the mean. Average deviation
        /// divides by n, while variance divides by n - 1. For [1,3], the results are mean 2,
        /// average deviation 1, variance 2, skewness 0 and kurtosis 2 / (2·4) - 3 = -2.75.
        /// </summary>
        public static void Moment(double[] argdouble, ref double adoubleMean, ref double adoubleAvgDeviation, ref double adoubleStdDeviation, ref double adoubleVariance, ref double adoubleSkewness, ref double adoubleKurtosis)
        {
            int count = argdouble.Length;
            adoubleMean = ArithmeticMean(argdouble);
            adoubleAvgDeviation = adoubleVariance = adoubleSkewness = adoubleKurtosis = 0.0;

            for (int index = 0; index < count; index++)
            {
                double deviation = argdouble[index] - adoubleMean;
                adoubleAvgDeviation += Math.Abs(deviation);
                double power = deviation * deviation;
                adoubleVariance += power;
                power *= deviation;
                adoubleSkewness += power;
                power *= deviation;
                adoubleKurtosis += power;
            }

            adoubleAvgDeviation /= count;
            // Divides by n - 1, so a single element gives NaN for the variance and standard
            // deviation.
            adoubleVariance /= count - 1;
            adoubleStdDeviation = Math.Sqrt(adoubleVariance);
            // When the variance is zero, skewness and kurtosis keep their raw sums, which avoids
            // dividing by zero. Kurtosis is reported as excess over 3.
            if (adoubleVariance != 0.0)
            {
                adoubleSkewness /= count * adoubleVariance * adoubleStdDeviation;
                adoubleKurtosis = adoubleKurtosis / (count * adoubleVariance * adoubleVariance) - 3.0;
            }
        }

        /// <summary>
        /// The private constructor prevents instances. All members are static.
        /// </summary>
        private Statistics()
        {
        }
    }
}

namespace Syrofen.Support.NumericalMethods.RootFinding
{
    using System;

    /// <summary>
    /// Carries no message or inner exception, since only the parameterless base constructor is
    /// used.
    /// </summary>
    public class BracketingOutOfRangeException : Exception
    {
        public BracketingOutOfRangeException()
        {
        }
    }
}
