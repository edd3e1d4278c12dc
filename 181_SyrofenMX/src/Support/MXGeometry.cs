using System;
using Syrofen.Support.Support;

namespace Syrofen.MX.Support
{
    /// <summary>
    /// Provides Geometry calculations
    /// </summary>
    public class MXGeometry
    {
        /// <summary>
        /// Utilizing the beginning and ending point of an arc and the arc's radius
        /// determines one of two center points for the arc. If the arc center is positioned
        /// to the right of a vector from start to end pt isCCW should be set to true
        /// if it is positioned to the left isCCW should be set to false.  This uses the 
        /// "general circle" equation for (x, y) given data for (xi, yi) as three points 
        /// assuming that these points rest on the circle.
        ///	x*x + y*y +d*x + e*y + f = 0
        ///	xi*xi + yi*yi + d*xi + e*yi + f = 0
        ///	for i = 1, 2, 3
        /// </summary>
        /// <param name="startPt">X/Y geometry of the start point of an arc.</param>
        /// <param name="endPt">X/Y geometry of the end point of an arc.</param>
        /// <param name="radius">The calculated radius of the arc.</param>
        /// <param name="isCCW">True for counter clockwise</param>
        /// <returns>the geometry of one of the two possible center points for the arc.</returns>
        public static GeometryPoint CalculateArcCenter(GeometryPoint startPt, GeometryPoint endPt, double radius, bool isCCW)
        {
            // Returns the center on the side chosen by isCCW. When no center exists, the square
            // root gives NaN coordinates.
            GeometryPoint possibleArcCenter1 = new GeometryPoint(), possibleArcCenter2 = new GeometryPoint(), arcCenter;

            //Set up associations to community mathametics
            double d = -2 * startPt.x;
            double e = -2 * startPt.y;
            double f = -2 * endPt.x;
            double g = -2 * endPt.y;
            double h = startPt.x * startPt.x;
            double v = startPt.y * startPt.y;
            double i = endPt.x * endPt.x;
            double j = endPt.y * endPt.y;
            double k = radius * radius;

            //Manipulated Gaussian Elimitation of 3 equations, 2 unknowns, to get x and y.
            double l = d + (-1 * f);
            double m = e + (-1 * g);
            double n = h + (-1 * i);
            double o = v + (-1 * j);

            double p, q, r;
            double m2 = m * m;
            double sumYends;

            // The branch on the sign of m picks an algebraically equivalent form. When m is 0
            // (equal end y values), the center lies on the vertical bisector and is found directly.
            if (m < 0)
            {
                // p, q and r are the coefficients of the quadratic in the center's x, formed by
                // intersecting the perpendicular bisector with the radius circle. If the radius is
                // less than half the chord, the discriminant is negative.
                p = m2 + (l * l);
                sumYends = (n + o) - (startPt.y * (-1 * m));
                q = (m2 * d) + (2 * l * sumYends);
                r = (m2 * h) - (m2 * k) + (sumYends * sumYends);

                possibleArcCenter1.x = (-1 * q + Math.Sqrt(((q * q) - 4 * p * r))) / (2 * p);
                possibleArcCenter1.y = ((l * possibleArcCenter1.x) + (n + o)) / (-1 * m);

                possibleArcCenter2.x = (-1 * q - Math.Sqrt(((q * q) - 4 * p * r))) / (2 * p);
                possibleArcCenter2.y = ((l * possibleArcCenter2.x) + (n + o)) / (-1 * m);
            }
            else if (m == 0)
            {
                double halfChord = (endPt.x - startPt.x) / 2;
                double offset = Math.Sqrt(k - (halfChord * halfChord));

                possibleArcCenter1.x = startPt.x + halfChord;
                possibleArcCenter1.y = startPt.y + offset;

                possibleArcCenter2.x = possibleArcCenter1.x;
                possibleArcCenter2.y = startPt.y - offset;
            }
            else
            {
                p = m2 + (l * l);
                sumYends = (-1 * (n + o)) - (startPt.y * m);
                q = m2 * d + (-2 * l * sumYends);
                r = m2 * h - (m2 * k) + (sumYends * sumYends);

                possibleArcCenter1.x = (-1 * q + Math.Sqrt(((q * q) - 4 * p * r))) / (2 * p);
                possibleArcCenter1.y = ((-1 * (n + o)) + (-1 * l * possibleArcCenter1.x)) / (m);

                possibleArcCenter2.x = (-1 * q - Math.Sqrt(((q * q) - 4 * p * r))) / (2 * p);
                possibleArcCenter2.y = ((-1 * (n + o)) + (-1 * l * possibleArcCenter2.x)) / (m);
            }

            //Determine on which side of the start-end pt vector pointA resides
            //and use that direction to denote which of the two above calculated
            //arc center points is actually the arc center.
            bool parallel = false;
            // The sign of the cross product tells which side of start to end candidate 1 lies on.
            // A positive value means left of the chord, with y up.
            if ((endPt.x - startPt.x) * (possibleArcCenter1.y - startPt.y) - (endPt.y - startPt.y) * (possibleArcCenter1.x - startPt.x) > 0)
                parallel = true;

            // A candidate exactly on the chord, where the cross product is 0, counts as not left.
            if (isCCW)
            {
                if (parallel)
                    arcCenter = possibleArcCenter1;
                else
                    arcCenter = possibleArcCenter2;
            }
            else
            {
                if (parallel)
                    arcCenter = possibleArcCenter2;
                else
                    arcCenter = possibleArcCenter1;
            }

            return arcCenter;
        }
    }
}
