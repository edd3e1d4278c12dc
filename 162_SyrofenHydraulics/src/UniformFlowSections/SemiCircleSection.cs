using System;

using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
   /// <summary>
   /// Section class that defines a SWMM defined section.
   /// </summary>
   public class SemiCircleSection : SWMMSection
   {
      #region Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="SemiCircleSection"/> class.
      /// </summary>
      public SemiCircleSection()
      {
      }
      #endregion
      #region Public methods
      /// <summary>
      /// Calculates the TopWidth of the SemiCircle given the radius and depth.
      /// </summary>
      /// <param name="radius">Radius of the semi-circle.</param>
      /// <param name="depth">Flow depth.</param>
      /// <returns>The resulting top width.</returns>
      public static double CalculateTopWidth(double radius, double depth)
      {
         // Depth is measured from the flat top down, with the curved side facing down. Depths
         // above the radius make acos return NaN.
         double theta = Math.Acos(depth / radius);
         double topWidthSide = radius * Math.Sin(theta);
         return 2 * topWidthSide;
      }

      /// <summary>
      /// Computes the wetted perimeter of the SemiCicle according to the radius and depth.
      /// </summary>
      /// <param name="radius">Radius of the semi-circle.</param>
      /// <param name="depth">Flow depth.</param>
      /// <returns>The wetted perimeter.</returns>
      public static double CalculateWettedPerimeter(double radius, double depth)
      {
         // theta2 is the angle wetted on each side. Example: depth 0 gives theta2 0 and a
         // perimeter of 0, and depth r gives pi*r.
         double theta = Math.Acos(depth / radius);
         double theta2 = Math.PI / 2 - theta;
         double wp2 = theta2 * radius;
         return 2 * wp2;
      }

      /// <summary>
      /// Computes the Flow Area of the SemiCircle according to the radius and depth.
      /// </summary>
      /// <param name="radius">Radius of the semi-circle.</param>
      /// <param name="depth">Flow depth.</param>
      /// <returns>The flow area.</returns>
      public static double CalculateFlowArea(double radius, double depth)
      {
         double theta = Math.Acos(depth / radius);
         double theta2 = Math.PI / 2 - theta;
         double multiplier = radius * Math.Sin(theta);

         // The area is a sector term plus a triangle with base width r*sin(theta) and height
         // depth. Depth r gives pi*r^2/2.
         return theta2 * radius * radius + depth * multiplier;
      }

      /// <summary>
      /// Calculates the Depth for SemiCircle section given a Discharge
      /// </summary>
      /// <param name="roughness">The Manning's coefficient.</param>
      /// <param name="frictionSlope">The friction slope.</param>
      /// <param name="radius">Radius of the semi-circle.</param>
      /// <param name="discharge">Level of flow in the semi-circle.</param>
      /// <returns>Corresponding Depth.</returns>
      public double CalculateDepth(double roughness, double frictionSlope, double radius, double discharge,
        double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
      {
         // Valid possibilities for calling values.
         if (radius <= 0) { throw new System.Exception("Radius must be greater than zero."); }

         if (frictionSlope <= 0)
         {
            return 0;
         }
         RootFindBrent root = RootFindBrent.Instance;

         return root.Solve(BracketDepth(roughness, frictionSlope, radius, discharge, kinematicViscosity, frictionMethod), 0.001);
      }

      /// <summary>
      /// Calculates the critical depth in the SemiCircle section.
      /// </summary>
      /// <param name="depth">The Critical Depth</param>
      /// <param name="discharge">The dischage in the Section</param>
      /// <param name="topWidth">The Top Width of the flow area.</param>
      /// <returns>The critical depth.</returns>
      public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double radius)
      {
         // Cases where we don't even need to bother calculating:
         if (discharge == 0) { return 0; }
         // With a depth of 0, the increment of depth/20 would collapse the bracket, so 1 is used
         // in its place.
         if (double.IsNaN(depth) || depth == 0) { depth = 1; }

         RootFindBrent root = RootFindBrent.Instance;
         var soln = root.Solve(BracketCriticalDepth(depth, discharge, topWidth, radius), 0.001);
         return Math.Min(soln, radius); // The critical depth must be no greater than the radius.
      }

      #endregion

      #region Private methods
      /// <summary>
      /// Bracket the depth for Semi Circle section given a discharge.
      /// </summary>
      /// <param name="roughness">The Manning's roughness.</param>
      /// <param name="frictionSlope">The friction slope.</param>
      /// <param name="radius">Radius of the semi-circle.</param>
      /// <param name="discharge">The level of flow in the SemiCircle section.</param>
      /// <returns>The Zero Bracket.</returns>
      private Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket BracketDepth(double roughness, double frictionSlope, double radius, double discharge,
        double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
      {
         double min, max;

         var dScourPermImpactFunction = new SemiCircleDepthFunction(radius, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
         var zeroBracket = new Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket(dScourPermImpactFunction);

         min = 0;
         max = radius;

         // Assign the range to the minimum and maximum depths.
         zeroBracket.AssignMinMax(min, max);

         return zeroBracket;
      }

      private Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, double radius)
      {
         var dScourPermImpactFunction = new SemiCircleCriticalDepthFunction(discharge, radius);
         var zeroBracket = new Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket(dScourPermImpactFunction);
         double increment = currentDepth / 20;

         // Try some initial bracketing values.
         double min = MinimumSafeDepthBracket(currentDepth, increment);
         double max = MaximumSafeDepthBracket(currentDepth, increment);

         var Area = CalculateFlowArea(radius, currentDepth);
         double froudeNumCurrentDepth = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, Area);
         if (froudeNumCurrentDepth > 1.0)
         {
            zeroBracket.AssignMinMax(min, max);
         }
         else
         {
            // The subcritical search runs over the whole semicircle height, from 0 to the radius.
            zeroBracket.AssignMinMax(0, radius);
         }

         return zeroBracket;
      }

      #endregion
   }
}
