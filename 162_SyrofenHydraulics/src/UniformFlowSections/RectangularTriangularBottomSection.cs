using System;

using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
   /// <summary>
   /// Section Type for Rectangular shape with a triangular bottom.
   /// </summary>
   public class RectangularTriangularBottomSection : ClosedSection
   {
      // Private fields.
      private double m_TriangleHeight = Double.NaN;
      /// <summary>
      /// The full depth is rise plus triangle height, so it is larger than the rise whenever the
      /// triangle height is positive.
      /// </summary>
      private double m_MaxDepth = Double.NaN;

      #region Constructor
      /// <summary>
      /// Initializes a new instance of the <see cref="RectangularTriangularBottomSection"/> class.
      /// </summary>
      public RectangularTriangularBottomSection()
      {
         m_SectionType = SectionType.RectangularTriangle;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="RectangularTriangularBottomSection"/> class.
      /// </summary>
      /// <param name="rise">The rise (m).</param>
      /// <param name="span">The span (m).</param>
      /// <param name="triangleHeight">Height of the triangle (m).</param>
      public RectangularTriangularBottomSection(double rise, double span, double triangleHeight)
      {
         m_SectionType = SectionType.RectangularTriangle;

         m_Rise = rise;
         m_Span = span;
         m_TriangleHeight = triangleHeight;
         // Example: rise 2.0 and triangleHeight 0.5 give m_MaxDepth 2.5. The area and perimeter
         // helpers clamp depth at rise, so using 2.5 yields the same values as using 2.0.
         m_MaxDepth = m_Rise + m_TriangleHeight;

         // The size data is stored in the order rise, span, triangle height. Consumers that read
         // m_SizeData rely on this order.
         m_SizeData.Add(m_Rise);
         m_SizeData.Add(m_Span);
         m_SizeData.Add(m_TriangleHeight);
      }
      #endregion

      #region Public methods
      /// <summary>
      /// Computes the normal discharge given a flow depth.
      /// </summary>
      /// <returns>the resulting discharge.</returns>
      public override double ComputeNormalDischargeGivenDepth()
      {
         double flowArea = CalculateFlowArea(Rise, Span, m_TriangleHeight, FlowDepth);
         double wettedPerimeter = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, FlowDepth);
         double hydraulicRadius = flowArea / wettedPerimeter;
         // The velocity here uses ChannelSlope, as do the full and maximum discharge methods.
         double velocity = CalculateVelocityGivenHydraulicRadius(ChannelSlope, Roughness, hydraulicRadius, KinematicViscosity, FrictionMethod);
         double discharge = velocity * flowArea;
         return discharge;
      }

      /// <summary>
      /// Computes the normal discharge when flowing full.
      /// </summary>
      /// <returns>The discharge when flowing full.</returns>
      public override double ComputeFullDischarge()
      {
         double flowArea = CalculateFlowArea(Rise, Span, m_TriangleHeight, m_MaxDepth);
         double wettedPerimeter = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, m_MaxDepth);
         double discharge = this.CalculateDischargeFull(Rise, flowArea, wettedPerimeter, ChannelSlope, Roughness, KinematicViscosity, FrictionMethod);
         return discharge;
      }

      /// <summary>
      /// Computes the maximum discharge in the rectangular section.
      /// </summary>
      /// <returns>The maximum possible discharge.</returns>
      public override double ComputeMaxDischarge()
      {
         // Scaling by 0.9999 keeps the depth just below the full depth. Example: m_MaxDepth 2.5
         // gives 2.49975.
         double maxDepth = 0.9999 * m_MaxDepth;
         double wettedPerimeter = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, maxDepth);
         double flowArea = CalculateFlowArea(Rise, Span, m_TriangleHeight, maxDepth);
         double maxDischarge = CalculateMaxDischarge(maxDepth, flowArea, wettedPerimeter, ChannelSlope, Roughness, KinematicViscosity, FrictionMethod);
         return maxDischarge;
      }

      /// <summary>
      /// Computes the normal depth given a flow discharge in a rectangular section.
      /// </summary>
      /// <returns>The resulting depth.</returns>
      public override double ComputeNormalDepthGivenDischarge()
      {
         double maxDischarge = ComputeMaxDischarge();

         // Discharges above the maximum have no normal-depth solution, so the method returns NaN
         // instead of calling the root finder with a bracket that may not change sign.
         if (FlowDischarge > maxDischarge)
         {
            // return no solution.
            return Double.NaN;
         }

         // safe to assume we will find a solution.
         double dnormal = CalculateDepth(Roughness, ChannelSlope, Rise, Span, m_TriangleHeight, FlowDischarge, KinematicViscosity, FrictionMethod);

         return dnormal;
      }

      /// <summary>
      /// Computes the required slope when flowing full in the rectangular section.
      /// </summary>
      /// <returns>The slope when flowing full.</returns>
      public override double ComputeSlopeFull()
      {
         double flowArea = CalculateFlowArea(Rise, Span, m_TriangleHeight, m_MaxDepth);
         double wettedPerimeter = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, m_MaxDepth);
         double slopeFull = CalculateSlopeFull(Rise, flowArea, wettedPerimeter,FlowDischarge, Roughness, KinematicViscosity, FrictionMethod);
         return slopeFull;
      }

      /// <summary>
      /// Computes the flow area given the flow depth for a RectangularTriangularBottomSection.
      /// </summary>
      /// <returns>The corresponding flow area.</returns>
      public override double ComputeFlowAreaGivenDepth()
      {
         // Both branches make the same call, so the result does not depend on whether the depth is
         // above or below the rise. CalculateFlowArea clamps depth at rise itself.
         if (FlowDepth >= Rise)
         {
            this.m_FlowArea = CalculateFlowArea(Rise, Span, m_TriangleHeight, FlowDepth);
         }
         if (FlowDepth < Rise)
         {
            this.m_FlowArea = CalculateFlowArea(Rise, Span, m_TriangleHeight, FlowDepth);
         }
         return this.m_FlowArea;
      }

      /// <summary>
      /// Computes the wetted perimeter given the flow depth for a RectangularTriangularBottomSection.
      /// </summary>
      /// <returns>The corresponding wetted perimeter.</returns>
      public override double ComputeWettedPerimeterGivenDepth()
      {
         // The wetted perimeter is stored in m_FlowArea, so a call to this method overwrites any
         // flow area cached there.
         if (FlowDepth >= Rise)
         {
            this.m_FlowArea = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, Rise);
         }
         if (FlowDepth < Rise)
         {
            this.m_FlowArea = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, FlowDepth);
         }
         return this.m_FlowArea;
      }

      /// <summary>
      /// Computes the critical depth in a Rectangular Section.
      /// </summary>
      /// <returns>Resulting critical depth.</returns>
      public override double ComputeCriticalDepth()
      {
         // The normal depth is the starting point for the critical-depth bracket. If it is NaN
         // because the discharge exceeds the maximum, CalculateCriticalDepth falls back to a depth
         // of 1.
         double currentDepth = ComputeNormalDepthGivenDischarge();
         double topWidth = CalculateTopWidth(Rise, Span, m_TriangleHeight, currentDepth);
         return this.CalculateCriticalDepth(currentDepth, FlowDischarge, topWidth, Rise, Span, m_TriangleHeight);
      }

      /// <summary>
      /// Computes the critical slope in the rectangular section.
      /// </summary>
      /// <returns>The critical slope.</returns>
      public override double ComputeCriticalSlope()
      {
         double critDepth = ComputeCriticalDepth();
         double areaCritDepth = CalculateFlowArea(Rise, Span, m_TriangleHeight, critDepth);
         double wpCritDepth = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, critDepth);

         return CalculateCriticalSlopeGivenDischarge(FlowDischarge,
           Roughness, critDepth, critDepth, ChannelSlope, FrictionMethod, areaCritDepth, wpCritDepth, KinematicViscosity);
      }

      /// <summary>
      /// Computes the full area for the RectangularTriangularBottom section.
      /// </summary>
      /// <returns>The area when flowing full.</returns>
      public override double ComputeFullArea()
      {
         // Full area is taken at the rise, whereas ComputeFullDischarge passes m_MaxDepth. Because
         // of clamping at rise, both produce the same area.
         return CalculateFlowArea(Rise, Span, m_TriangleHeight, Rise);
      }

      /// <summary>
      /// Computes the hydraulic radius of a cross section according to the supplied depth.
      /// </summary>
      /// <param name="depth">The flow depth.</param>
      /// <returns>The resultling hydraulic radius.</returns>
      public override double ComputeHydraulicRadiusGivenDepth(double depth)
      {
         double area = 0.0;
         double wp = 0.0;

         double hydraulicRadius = CalculateFlowArea(Rise, Span, m_TriangleHeight, Rise) / CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, Rise);
         // The 0.0001 margin means depths within 0.0001 of the rise, and all depths above it,
         // return the full area divided by the full perimeter.
         if (depth <= m_Rise - .0001)
         {
            area = CalculateFlowArea(Rise, Span, m_TriangleHeight, depth);
            wp = CalculateWettedPerimeter(Rise, Span, m_TriangleHeight, depth);
            hydraulicRadius = area / wp;
         }
         return hydraulicRadius;
      }

      /// <summary>
      /// Calculates the top width of a RectangularTriangularBottom Section based upon the specified depth.
      /// </summary>
      /// <returns>The top width.</returns>
      public override double ComputeTopWidthGivenDepth()
      {
         double tw = CalculateTopWidth(Rise, Span, m_TriangleHeight, FlowDepth);
         return tw;
      }

      /// <summary>
      /// Computes the wetted perimeter of the Rectangular Triangular Bottom section according to the specified depth.
      /// </summary>
      /// <param name="rise">The rise (m).</param>
      /// <param name="span">The span (m).</param>
      /// <param name="triangleHeight">The triangle Height (m).</param>
      /// <param name="depth">The flow depth(m).</param>
      /// <returns>The corresponding wetted perimeter.</returns>
      public double CalculateWettedPerimeter(double rise, double span, double triangleHeight, double depth)
      {
         // are the user inputs valid
         if (!IsValidConfiguration(rise, span, triangleHeight))
         {
            return Double.NaN;
         }
         if (depth <= 0)
         {
            return 0.0;
         }

         // In the triangle each wetted side has length depth / cos(atan(halfSpan/triangleHeight)).
         // Example: span 2 and height 1 give a 45 degree angle, so depth 0.5 gives a perimeter of
         // about 1.414.
         if (depth <= triangleHeight)
         {
            // a single equation will do the calculation
            return 2 * depth / Math.Cos(Math.Atan((0.5 * span) / triangleHeight));
         }

         // Since this calculation is used for both linear and non-linear models, the wetted perimeter must never decrease 
         // with increasing depth.
         // Thus, once we reach rise, there should be no change in wetted perimeter.
         if (depth > rise)
         {
            // Depth is clamped at the rise so the perimeter stays constant above the rise. Without
            // it, depths above rise would keep adding vertical wall length.
            depth = rise;
         }

         double rectHeight = depth - triangleHeight;
         // The perimeter is the two full triangle sides plus two vertical walls. Example: span 2,
         // triangle height 1, depth 1.5 gives 2*1.414 + 2*0.5 = 3.83.
         return 2 * Math.Sqrt(triangleHeight * triangleHeight + 0.5 * span * (0.5 * span)) + 2 * rectHeight;
      }

      /// <summary>
      /// Computes the flow area of the Rectangular Triangular Bottom section according to the specified depth.
      /// </summary>
      /// <param name="rise">The rise (m).</param>
      /// <param name="span">The span (m).</param>
      /// <param name="triangleHeight">The triangle Height (m).</param>
      /// <param name="depth">The flow depth(m).</param>
      /// <returns>The corresponding flow area.</returns>
      public double CalculateFlowArea(double rise, double span, double triangleHeight, double depth)
      {
         if (!IsValidConfiguration(rise, span, triangleHeight)) { return Double.NaN; }
         if (depth <= 0.0) { return 0.0; }

         if (depth <= triangleHeight)
         {
            // tan(atan(x)) returns x, so the half top width is depth*halfSpan/triangleHeight. The
            // triangle area is depth times that half width.
            double unknownSideLength = depth * Math.Tan(Math.Atan((0.5 * span) / triangleHeight));

            return depth * unknownSideLength;
         }

         // Since this calculation is used for both linear and non-linear models, the flow area must never decrease 
         // with increasing depth.
         // Thus, once we reach rise, there should be no change in flow area.
         if (depth > rise)
         {
            depth = rise;
         }

         double rectHeight = depth - triangleHeight;
         // The area is the full triangle plus a rectangle of width span. Example: span 2, triangle
         // height 1, depth 1.5 gives 1 + 1 = 2.
         return triangleHeight * (0.5 * span) + span * (rectHeight);
      }

      /// <summary>
      /// Calculates the top width of a RectangularTriangularBottom Section based upon the specified depth.
      /// </summary>
      /// <param name="rise">The rise.</param>
      /// <param name="span">The span.</param>
      /// <param name="triangleHeight">Height of the triangle.</param>
      /// <param name="depth">The depth.</param>
      /// <returns>The top width.</returns>
      public double CalculateTopWidth(double rise, double span, double triangleHeight, double depth)
      {
         if (!IsValidConfiguration(rise, span, triangleHeight))
         {
            return Double.NaN;
         }
         if (depth <= 0.0)
         {
            return 0.0;
         }

         if (depth <= triangleHeight)
         {
            // The top width grows linearly to reach span exactly at depth equals triangleHeight,
            // so the function is continuous with the constant branch below.
            double topWidth = 2 * depth * Math.Tan(Math.Atan((0.5 * span) / triangleHeight));

            return topWidth;
         }

         // when depth is above the triangle height, topWidth is constant.  Return the max span value.
         return span;
      }

      #endregion

      #region Private methods
      private bool IsValidConfiguration(double rise, double span, double triangleHeight)
      {
         // The triangle must fit inside the rise. Every helper returns NaN for a configuration
         // that fails these checks.
         if (rise < triangleHeight)
         {
            return false;
         }
         if (rise <= 0 || span <= 0)
         {
            return false;
         }
         if (triangleHeight <= 0)
         {
            return false;
         }
         return true;
      }

      /// <summary>
      /// Calculates the Depth for RectangularTriangularBottom Section given a discharge.
      /// </summary>
      /// <param name="roughness">The Manning's coefficient.</param>
      /// <param name="frictionSlope">The friction slope.</param>
      /// <param name="rise">The Rise of the rectangular section.</param>
      /// <param name="span">The span of the rectangular section.</param>
      /// <param name="triangleHeight">The height of the Triangule for this configuration.</param>
      /// <param name="discharge">The discharge.</param>
      /// <param name="kinematicViscosity">The kinematic viscosity.</param>
      /// <param name="frictionMethod">The friction method.</param>
      /// <returns>Resulting depth.</returns>
      public double CalculateDepth(double roughness, double frictionSlope, double rise, double span, double triangleHeight,
        double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
      {
         if (triangleHeight <= 0)
         {
            return double.NaN;
         }

         // A zero or negative slope short-circuits to depth 0 and never reaches the root finder.
         if (frictionSlope <= 0)
         {
            return 0;
         }

         RootFindBrent root = RootFindBrent.Instance;
         // The root is searched between 0 and rise with a tolerance of 0.001. Depths in the
         // triangle-top region above the rise are never returned.
         return root.Solve(BracketDepth(roughness, frictionSlope, rise, span, triangleHeight, discharge, kinematicViscosity, frictionMethod), 0.001);
      }

      /// <summary>
      /// Calculates the critical depth in the Rectangular section.
      /// </summary>
      /// <param name="depth">The Critical Depth</param>
      /// <param name="discharge">The discharge in the Section</param>
      /// <param name="topWidth">The Top Width of the flow area.</param>
      /// <returns>The critical depth.</returns>
      public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double rise, double span, double triangleHeight)
      {
         // Cases where we don't even need to bother calculating.
         if (discharge <= 0)
         {
            return 0;
         }
         if (double.IsNaN(depth) || depth == 0)
         {
            depth = 1;
         }

         RootFindBrent root = RootFindBrent.Instance;
         var soln = root.Solve(BracketCriticalDepth(depth, discharge, topWidth, rise, span, triangleHeight), 0.001);
         // The solution is capped at the rise, even though the section's full depth is rise plus
         // triangle height.
         return Math.Min(soln, rise);
      }

      /// <summary>
      /// Bracket the depth for RectangularTriangularBottom solutions.
      /// </summary>
      /// <param name="roughness">The roughness.</param>
      /// <param name="frictionSlope">The friction slope.</param>
      /// <param name="rise">The rise.</param>
      /// <param name="span">The span.</param>
      /// <param name="triangleHeight">The triangle height.</param>
      /// <param name="discharge">The discharge.</param>
      /// <returns>The Zero Bracket.</returns>
      private Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket BracketDepth(double roughness, double frictionSlope, double rise, double span, double triangleHeight,
        double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
      {
         double max = rise;
         double min;

         var dScourPermImpactFunction = new RectangularTriangularBottomDepthFunction(rise, span, triangleHeight, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
         var zeroBracket = new Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket(dScourPermImpactFunction);

         min = 0;
         max = rise;

         // Assign the range to the minimum and maximum depths.
         zeroBracket.AssignMinMax(min, max);

         return zeroBracket;
      }

      /// <summary>
      /// Bracket the critical depth for RectangularTriangularBottom solutions.
      /// </summary>
      /// <param name="discharge">The discharge.</param>
      /// <returns>The Zero Bracket.</returns>
      private Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, double rise, double span, double triangleHeight)
      {
         var dScourPermImpactFunction = new RectangularTriangularBottomCriticalDepthFunction(discharge, rise, span, triangleHeight);
         var zeroBracket = new Syrofen.Support.NumericalMethods.RootFinding.ZeroBracket(dScourPermImpactFunction);
         // The local bracket is one twentieth of the current depth on each side. Example: a depth
         // of 1 gives an increment of 0.05.
         double increment = currentDepth / 20;

         // Try some initial bracketing values.
         double min = MinimumSafeDepthBracket(currentDepth, increment);
         double max = MaximumSafeDepthBracket(currentDepth, increment);

         var Area = CalculateFlowArea(rise, span, triangleHeight, currentDepth);
         double froudeNumCurrentDepth = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, Area);
         // A Froude number above 1 means the current depth is supercritical, and the tight bracket
         // around it is used. Otherwise the full range from 0 to rise is searched.
         if (froudeNumCurrentDepth > 1.0)
         {
            zeroBracket.AssignMinMax(min, max);
         }
         else
         {
            zeroBracket.AssignMinMax(0, rise);
         }

         return zeroBracket;
      }
      #endregion
   }
}
