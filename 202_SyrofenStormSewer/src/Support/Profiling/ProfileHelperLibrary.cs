using System;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Drawing.Domain;

namespace Syrofen.StormSewer.Support.Profiling
{
    /// <summary>
    /// This library class support the task of finding intersection points between two curves
    /// 
    /// </summary>
    public class ProfileHelperLibrary
    {
        /// <summary>
        /// Calculates the intersection point of two lines
        /// </summary>
        /// <param name="lineCollection1"></param>
        /// <param name="lineCollection2"></param>
        /// <returns></returns>
        public static bool FindIntersectionOfTwoLines(GeometryPointCollection lineCollection1, GeometryPointCollection lineCollection2,ref GeometryPoint intersectPoints)
        {
            // Each collection must hold exactly two points that define a straight line. Anything
            // else throws instead of returning false.
            if (lineCollection1 == null || lineCollection2 == null || lineCollection1.Count != 2 || lineCollection2.Count != 2)
            {
                throw new Exception("FindIntersectionOfTwoLines : Invalid arguments");
            }

            double slope1 = FindSlope(lineCollection1[0].X, lineCollection1[1].X, lineCollection1[0].Y, lineCollection1[1].Y);
            double slope2 = FindSlope(lineCollection2[0].X, lineCollection2[1].X, lineCollection2[0].Y, lineCollection2[1].Y);

            bool vertical1 = lineCollection1[0].X == lineCollection1[1].X;
            bool vertical2 = lineCollection2[0].X == lineCollection2[1].X;

            //if parallel lines, return false
            if (slope1 == slope2 || (vertical1 && vertical2))
            {
                return false;
            }

            // Intercept b = y − m·x, taken from each line's first point.
            double intercept1 = lineCollection1[0].Y - (slope1 * lineCollection1[0].X);
            double intercept2 = lineCollection2[0].Y - (slope2 * lineCollection2[0].X);

            // Solves m1·x + b1 = m2·x + b2. Example: y = 2x + 1 and y = −x + 4 give x = 3 / 3 = 1
            // and y = 3.
            double xPos = vertical1 ? lineCollection1[0].X : vertical2 ? lineCollection2[0].X : (intercept2 - intercept1) / (slope1 - slope2);
            double yPos = vertical1 ? (slope2 * xPos) + intercept2 : (slope1 * xPos) + intercept1;

            // The ref point's coordinates are only written when the method returns true.
            intersectPoints.X = xPos;
            intersectPoints.Y = yPos;
            return true;
        }

        /// <summary>
        /// This routine calculate the slope given two points
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="X2"></param>
        /// <param name="Y1"></param>
        /// <param name="Y2"></param>
        /// <returns></returns>
        public static double FindSlope(double X1, double X2, double Y1, double Y2)
        {
            // If both X values are equal this divides by zero. The result is then infinity or NaN,
            // not an exception.
            return (double)((Y2 - Y1) / (X2 - X1));
        }
    }
}
