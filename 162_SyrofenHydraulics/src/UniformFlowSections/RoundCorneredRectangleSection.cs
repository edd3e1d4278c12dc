using System;

using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
   /// <summary>
   /// Section class for a rectangle with rounded bottom corners.
   /// </summary>
   public class RoundCorneredRectangleSection : FreeSurfaceSection
   {
      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="RoundCorneredRectangleSection"/> class.
      /// </summary>
      public RoundCorneredRectangleSection()
      {
      }
      #endregion

      #region Public methods
      /// <summary>
      ///    round(r) (3.14159*r+(b-2*r)+2*(depth-r))*units
      /// </summary>
      /// <param name="depth">Flow depth.(m)</param>
      /// <param name="span">The rectangle width.(m)</param>
      /// <param name="cornerRadius">Radius or height of the round.(m)</param>
      /// <returns>The wetted perimeter.</returns>
      /// 
      /// <remarks>
      /// Calculates the wetted perimeter of a Round-Cornered Rectangle.
      /// </remarks>
      public static double CalculateWettedPerimeter(double depth, double span, double cornerRadius)
      {
         // Valid possibilities for calling values.
         if (depth < 0) { throw new System.Exception("Depth must be non negative."); }
         if (depth == 0) { return 0; }
         if (span <= 0) { throw new System.Exception("Span must be greater than zero."); }
         if (cornerRadius <= 0) { throw new System.ArgumentException("Corner Radius must be greater than zero."); }
         // The corner radius may be at most half the span. Otherwise the flat bottom width span-2r
         // would be negative.
         if (2 * cornerRadius > span) { throw new System.ArgumentException("Corner Radius is too large for the desired Span."); }

         double wp;

         double bottomRectangle = CalculateBottomRectangularSpan(span, cornerRadius);

         // Below the corner radius, only the flat bottom and the two partial arcs are wetted.
         // Example: span 2, r 0.5 and depth 0.5 gives 1 + 2*0.5*(pi/2), which is about 2.57.
         if (depth < cornerRadius)
         {
            // Arc Length = r*theta (theta is in Radians).
            wp = bottomRectangle + 2 * cornerRadius * CalculateTheta(cornerRadius, depth);
         }
         else
         {
            // The two quarter circles contribute pi*r, and the vertical walls contribute
            // 2*(depth-r).
            wp = Math.PI * cornerRadius + bottomRectangle + 2 * (depth - cornerRadius);
         }

         return wp;
      }

      /// <summary>
      /// (3.14159*((r**2)/2-((1+Tan(A)**2).5)*(r-d)**2/2)+b*d)*units
      /// </summary>
      /// <param name="depth">Flow depth</param>
      /// <param name="span">The rectangle width.</param>
      /// <param name="cornerRadius">Radius or height of the round.</param>
      /// <returns>The flow area.</returns>
      /// 
      /// <remarks>
      /// Calculates the cross-sectional flow area of a Round-Cornered Rectangle.
      /// </remarks>
      public static double CalculateFlowArea(double depth, double span, double cornerRadius)
      {
         // Valid possibilities for calling values.
         if (depth < 0) { throw new System.Exception("Depth must be non negative."); }
         if (depth == 0) { return 0; }
         if (span <= 0) { throw new System.Exception("Span must be greater than zero."); }
         if (cornerRadius <= 0) { throw new System.ArgumentException("Corner Radius must be greater than zero."); }
         if (2 * cornerRadius > span) { throw new System.ArgumentException("Corner Radius is too large for the desired Span"); }

         double area;

         double rectangleSpan = CalculateBottomRectangularSpan(span, cornerRadius);
         // Theta is computed before the depth branch, and it is only meaningful while depth is at
         // most cornerRadius.
         double theta = CalculateTheta(cornerRadius, depth);
         double halfChord = Math.Tan(theta) * (cornerRadius - depth);

         if (depth < cornerRadius)
         {
            double circularFlowArea = cornerRadius * cornerRadius * theta / 2;

            double greatTriangle = halfChord * (cornerRadius - depth) / 2;

            double flowArea = circularFlowArea - greatTriangle;
            double rectFlowingArea = rectangleSpan / 2 * depth;
            // The expression is doubled because flowArea and rectFlowingArea each describe one
            // half of the section about the centreline.
            area = 2 * (flowArea + rectFlowingArea);
         }
         else
         {
            // Corners are totally filled.
            area = rectangleSpan * cornerRadius + Math.PI * cornerRadius * cornerRadius / 2 + (depth - cornerRadius) * span;
         }

         return area;
      }

      /// <summary>
      /// b*2*0 
      /// b*2*(r-d)*Tan(A)+b
      /// b*2
      /// </summary>
      /// <param name="depth">The flow depth.</param>
      /// <param name="span">The rectangle width.</param>
      /// <param name="cornerRadius">Radius or height of the round.</param>
      /// <returns>The Top Width.</returns>
      /// 
      /// <remarks>
      /// Calculates the top width of a Round-Cornered Rectangle.
      /// </remarks>
      public static double CalculateTopWidth(double depth, double span, double cornerRadius)
      {
         // Valid possibilities for calling values.
         if (depth < 0) { throw new System.Exception("Depth must be non negative."); }
         if (depth == 0) { return 0; }
         if (span <= 0) { throw new System.Exception("Span must be greater than zero."); }
         if (cornerRadius <= 0) { throw new System.ArgumentException("Corner Radius must be greater than zero."); }
         if (2 * cornerRadius > span) { throw new System.ArgumentException("Corner Radius is too large for the desired Span"); }

         double topWidth;

         double rectangleSpan = CalculateBottomRectangularSpan(span, cornerRadius);
         double theta = CalculateTheta(cornerRadius, depth);
         double tanTheta = Math.Tan(theta);

         if (depth < cornerRadius)
         {
            // At depth equals cornerRadius, tan(theta) is multiplied by zero, so the top width
            // meets the span only in the limit. The else branch takes over at that point.
            topWidth = 2 * tanTheta * (cornerRadius - depth) + rectangleSpan;
         }
         else
         {
            // Corners are totally filled.
            topWidth = span;
         }

         return topWidth;
      }

      /// <summary>
      /// Calculates the Depth for Round-Cornered Rectangle Sections given a discharge.
      /// </summary>
      /// <param name="roughness">The Manning's coefficient.</param>
      /// <param name="frictionSlope">The friction slope.</param>
      /// <param name="cornerRadius">Radius or height of the round.</param>
      /// <param name="span">The span of the rectangle width.</param>
      /// <param name="discharge">The flow discharge.</param>
      /// <returns>Corresponding Depth.</returns>
      public double CalculateDepth(double roughness, double frictionSlope, double cornerRadius, double span, double discharge,
        double frictionFactor, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
      {
         if (frictionSlope <= 0)
         {
            return 0;
         }
         RootFindBrent root = RootFindBrent.Instance;

         // The frictionFactor parameter is accepted but not passed on. The bracket does not depend
         // on it.
         return root.Solve(BracketDepth(roughness, frictionSlope, cornerRadius, span, discharge, kinematicViscosity, frictionMethod), 0.001);
      }

      /// <summary>
      /// Calculates the critical depth in the Round-Cornered Rectangle section.
      /// </summary>
      /// <param name="depth">The Critical Depth</param>
      /// <param name="discharge">The discharge in the Section</param>
      /// <param name="topWidth">The Top Width of the flow area.</param>
      /// <returns>The critical depth.</returns>
      public double CalculateCriticalDepth(double roughness, double frictionSlope, double depth, double topWidth, double cornerRadius, double span,
        double discharge, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod, double kinematicViscosity)
      {
         RootFindBrent root = RootFindBrent.Instance;
         // There is no discharge or NaN guard here, so the caller must supply a usable depth for
         // the bracket.
         return root.Solve(BracketCriticalDepth(roughness, depth, discharge, topWidth, cornerRadius, span), 0.001);
      }

      #endregion

      #region Private methods
      private static double CalculateBottomRectangularSpan(double span, double cornerRadius)
      {
         return span - 2 * cornerRadius;
      }

      /// <summary>
      /// Calculate Theta in Radians.
      /// </summary>
      /// <param name="cornerRadius">The corner radius.</param>
      /// <param name="depth">The flow depth.</param>
      /// <returns>The angle in radians.</returns>
      private static double CalculateTheta(double cornerRadius, double depth)
      {
         // assume that CornerRadius and depth have been verified for proper values.
         return Math.Acos((cornerRadius - depth) / cornerRadius);
      }

      /// <summary>
      /// Bracket the depth for a Round Cornered Section.
      /// </summary>
      /// <param name="roughness">The roughness.</param>
      /// <param name="frictionSlope">The friction slope.</param>
      /// <param name="cornerRadius">The corner radius.</param>
      /// <param name="span">The span.</param>
      /// <param name="discharge">The discharge.</param>
      /// <param name="frictionMethod">The friction method.</param>
      /// <returns>The Zero Bracket.</returns>
      private Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket BracketDepth(double roughness, double frictionSlope, double cornerRadius, double span, double discharge, double kinematicViscosity,
        Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
      {
         double min, max;

         min = 0;
         // The upper bracket is fixed at 1 regardless of the section size, so roots above a depth
         // of 1 lie outside the search range.
         max = 1;

         var dScourPermImpactFunction = new RoundCorneredRectangleDepthFunction(span, cornerRadius, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
         var zeroBracket = new Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket(dScourPermImpactFunction);

         // Assign the range to the minimum and maximum depths.
         zeroBracket.AssignMinMax(min, max);

         return zeroBracket;
      }

      /// <summary>
      /// Bracket the critical depth for a Round Cornered section.
      /// </summary>
      /// <param name="roughness">The roughness.</param>
      /// <param name="currentDepth">The current depth.</param>
      /// <param name="discharge">The discharge.</param>
      /// <param name="topWidth">The top width.</param>
      /// <param name="cornerRadius">The corner radius.</param>
      /// <param name="span">The span.</param>
      /// <returns>The Zero Bracket.</returns>
      private Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket BracketCriticalDepth(double roughness, double currentDepth, double discharge, double topWidth, double cornerRadius, double span)
      {
         var dScourPermImpactFunction = new RoundCorneredRectangleSectionCriticalDepthFunction(discharge, span, cornerRadius);
         var zeroBracket = new Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket(dScourPermImpactFunction);
         double increment = currentDepth / 20;

         // Try some initial bracketing values.
         double min = MinimumSafeDepthBracket(currentDepth, increment);
         double max = MaximumSafeDepthBracket(currentDepth, increment);

         double flowArea = CalculateFlowArea(currentDepth, span, cornerRadius);
         double froudeNumCurrentDepth = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);
         if (froudeNumCurrentDepth > 1.0)
         {
            zeroBracket.AssignMinMax(min, max);
         }
         else
         {
            // In the subcritical case the upper bound stays at the local max, not at a section
            // height.
            zeroBracket.AssignMinMax(0, max);
         }

         return zeroBracket;
      }

      #endregion
   }
}
