using System;


namespace Syrofen.Hydraulics.UniformFlowSections
{
   /// <summary>
   /// Section class that defines a SWMM defined section.
   /// </summary>
   public class RoundBottomedTriangularSection : FreeSurfaceSection
   {
      #region Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="RoundBottomedTriangularSection"/> class.
      /// </summary>
      public RoundBottomedTriangularSection()
      {
      }
      #endregion
      #region Public methods
      /// <summary>
      /// Calculate the wetted perimeter of the RoundBottomedTriangular section (given all the transition cnditions)
      /// </summary>
      /// <param name="radius">Radius of the bottom of the section.</param>
      /// <param name="depth">uniform flow depth.</param>
      /// <param name="sideSlope">The side slope.</param>
      /// <returns>Value of the Wetted Perimeter.</returns>
      public static double CalculateWettedPerimeter(double radius, double depth, double sideSlope)
      {
         // Valid possibilities for calling values.
         if (radius <= 0) { throw new System.Exception("Radius must be greater than zero."); }
         if (depth < 0) { throw new System.Exception("Depth must be positive."); }
         if (sideSlope <= 0) { throw new System.Exception("Side Slope must be greater than zero."); }

         // A zero depth returns 0 before h1 is computed, so the arc formulas never see a
         // zero-width section.
         if (depth == 0) { return 0; }

         // h1 is the depth where the circular bottom meets the straight sides. Below h1 only the
         // arc is wetted.
         double h1 = CalculateCriticalPoint(radius, sideSlope);

         if (depth <= h1)
         {
            // The arc length is 2*r*acos((r-d)/r). Example: r 1 and d 1 give 2*1*(pi/2), which is
            // about 3.14.
            return (2 * radius * Math.Acos((radius - depth) / radius));
         }

         double adjacent, criticalAngle;

         // The straight wetted part is a side of horizontal run (depth-h1)/sideSlope and rise
         // depth-h1.
         adjacent = (depth - h1) / sideSlope;
         criticalAngle = CalculateCriticalAngle(radius, h1, sideSlope);
         return (2 * (radius * criticalAngle + Math.Sqrt((depth - h1) * (depth - h1) + adjacent * adjacent)));
      }

      /// <summary>
      /// Computes the flow area in the round bottomed triangular section.
      /// </summary>
      /// <param name="radius">Radius of the bottom of the section.</param>
      /// <param name="depth">uniform flow depth.</param>
      /// <param name="sideSlope">The side slope.</param>
      /// <returns>Value of the Flow Area.</returns>
      public static double CalculateFlowArea(double radius, double depth, double sideSlope)
      {
         // Valid possibilities for calling values.
         if (radius <= 0) { throw new System.Exception("Radius must be greater than zero."); }
         if (depth < 0) { throw new System.Exception("Depth must be positive."); }
         if (sideSlope <= 0) { throw new System.Exception("Side Slope must be greater than zero."); }

         if (depth == 0) { return 0; }

         double angle, area = 0.0;

         double h1 = CalculateCriticalPoint(radius, sideSlope);

         if (depth <= h1)
         {
            angle = 2 * CalculateTheta(radius, depth);
            area = radius * radius * (angle - Math.Sin(angle)) / 2;
         }
         else
         {
            // Above h1 the area is the full circular segment up to h1 plus a trapezoid whose
            // parallel sides are the top widths at h1 and at depth.
            angle = 2 * CalculateTheta(radius, h1);
            double bPrime = CalculateTopWidth(radius, depth, sideSlope);
            double b = CalculateTopWidth(radius, h1, sideSlope);
            double criticalAngle = CalculateCriticalAngle(radius, depth, sideSlope);
            area = radius * radius * (angle - Math.Sin(angle)) / 2 + 0.5 * (bPrime + b) * (depth - h1);
         }

         return area;
      }

      /// <summary>
      /// Computes the top width of the flow area given the radius and depth.
      /// </summary>
      /// <param name="radius">Radius of the bottom of the section.</param>
      /// <param name="depth">uniform flow depth.</param>
      /// <param name="sideSlope">The side slope.</param>
      /// <returns>Value of the Top Width.</returns>
      public static double CalculateTopWidth(double radius, double depth, double sideSlope)
      {
         // Valid possibilities for calling values.
         if (radius <= 0) { throw new System.Exception("Radius must be greater than zero."); }
         if (depth < 0) { throw new System.Exception("Depth must be positive."); }
         if (sideSlope <= 0) { throw new System.Exception("Side Slope must be greater than zero."); }

         if (depth == 0) { return 0.0; }

         double theta = CalculateTheta(radius, depth);
         double h1 = CalculateCriticalPoint(radius, sideSlope);
         double tw = 0;
         // tan(atan(sideSlope)) equals sideSlope, so this is (depth-h1)/sideSlope. Its value is
         // only used above h1.
         double height = (depth - h1) / Math.Tan(Math.Atan(sideSlope));
         if (depth <= h1)
         {
            tw = Math.Sin(theta) * radius;
         }
         else
         {
            double criticalAngle = CalculateCriticalAngle(radius, depth, sideSlope);
            tw = Math.Sin(criticalAngle) * radius + height;
         }
         return 2 * tw;
      }

      /// <summary>
      /// Critical Point Tester.
      /// </summary>
      /// <param name="radius">The radius.</param>
      /// <param name="sideSlope">The side slope.</param>
      /// <returns>Critical Point.</returns>
      public static double CriticalPointTester(double radius, double sideSlope)
      {
         return CalculateCriticalPoint(radius, sideSlope);
      }
      #endregion

      #region Private methods

      // Theta is the angle to the height calculated given the radius of curvature and the depth below the center.

      private static double CalculateTheta(double radius, double depth)
      {
         // assume that depth has been verified for proper values.
         return Math.Acos((radius - depth) / radius);
      }

      // the angle from the bottom of the triangle to the critical point.
      private static double CalculateCriticalAngle(double radius, double depth, double sideSlope)
      {
         // Valid possibilities for calling values.
         if (radius <= 0) { throw new System.Exception("Radius must be greater than zero."); }
         if (depth < 0) { throw new System.Exception("Depth must be positive."); }

         if (depth == 0)
         {
            return 0;
         }

         // The expression reduces to atan(sideSlope), because 2*atan(1) equals pi/2. It does not
         // depend on depth or radius beyond the zero check.
         return Math.PI / 2 - (2 * Math.Atan(1) - Math.Atan(sideSlope));
      }

      // the point where the round bottom changes to a straight line on the sides.
      private static double CalculateCriticalPoint(double radius, double sideSlope)
      {
         // Valid possibilities for calling values.
         if (radius <= 0) { throw new System.Exception("Radius must be greater than zero."); }

         // 2*atan(1) is pi/2, so h1 = r*(1 - sin(pi/2 - atan(sideSlope))). Example: a side slope
         // of 1 gives h1 of about 0.293*r.
         return radius - radius * Math.Sin(2 * Math.Atan(1) - Math.Atan(sideSlope));
      }
      #endregion
   }
}
