/*
 * Computes uniform-flow hydraulics for a horseshoe conduit from its rise alone, using three
 * stacked geometric bands. The bottom band is a circular segment of radius equal to the rise, up
 * to CalculateCriticalPoint1. The middle band on each side runs up to half the rise and comes from
 * CalculateFlowAreaOfStrangeArcSection. Above it sits a semicircle of radius rise/2.
 * CalculateFlowArea, CalculateWettedPerimeter and CalculateTopWidth evaluate that geometry, and
 * the Compute methods read the inherited state (m_Rise, m_FlowDepth, m_FlowDischarge,
 * m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod) and pass the geometry to
 * the base-class flow formulas. Normal depth, critical depth and slope are found with Brent root
 * finding over brackets built from the same geometry, so the state fields must be set before any
 * Compute call.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
   {
   public class HorseshoeArchSection : SWMMConvergingTopClosedSection
      {
      /// <summary>
      /// This constructor sets no rise, and every geometry method here throws when the rise is not
      /// above zero.
      /// </summary>
      public HorseshoeArchSection()
         {
         }

      /// <summary>
      /// The rise is also added to m_SizeData as the section's single size value.
      /// </summary>
      public HorseshoeArchSection(double riseInFeet)
         {
         m_Rise = riseInFeet;
         m_SizeData.Add(m_Rise);
         SectionType = SectionType.Horseshoe;
         }

      #region Public Members

      /// <summary>
      /// Computes discharge at the current flow depth; velocity is evaluated with the channel slope.
      /// </summary>
      public override double ComputeNormalDischargeGivenDepth()
         {
         double flowAreaTrial;
         double wettedPerimeterTrial;

         // The depth is not clamped here, but the top-band paths of the geometry methods cap it at
         // the rise; at zero depth both area and perimeter are 0, so the hydraulic radius becomes
         // 0/0.
         flowAreaTrial = CalculateFlowArea(m_Rise, m_FlowDepth);
         wettedPerimeterTrial = CalculateWettedPerimeter(m_Rise, m_FlowDepth);

         double hydraulicRadiusTrial;
         hydraulicRadiusTrial = flowAreaTrial / wettedPerimeterTrial;

         double velocityTrial;
         // The friction method gives a velocity at the channel slope, and multiplying by the area
         // yields Q = V·A.
         velocityTrial = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, hydraulicRadiusTrial, m_KinematicViscosity, m_FrictionMethod);

         double dischargeTrial;
         dischargeTrial = velocityTrial * flowAreaTrial;

         return dischargeTrial;
         }

      public override double ComputeFullDischarge()
         {
         double flowAreaFull;
         double wettedPerimeterFull;
         double hydraulicRadiusFull;

         // Both full values are taken at a depth equal to the rise, which includes the whole
         // semicircular top, and the base-class call returns the full-flow discharge.
         flowAreaFull = CalculateFlowArea(m_Rise, m_Rise);
         wettedPerimeterFull = CalculateWettedPerimeter(m_Rise, m_Rise);

         hydraulicRadiusFull = CalculateDischargeFull(m_Rise, flowAreaFull, wettedPerimeterFull, m_ChannelSlope, m_Roughness, m_KinematicViscosity, m_FrictionMethod);

         return hydraulicRadiusFull;
         }

      public override double ComputeMaxDischarge()
         {
         // The depth of greatest discharge is a fixed fraction of the rise, the same factor
         // ComputeMaxDischargeDepthFactor returns; for a rise of 10 it is about 9.375.
         double maxDischargeDepth = 0.9375146054240353 * m_Rise;

         double maxDischargeWettedPerimeter = CalculateWettedPerimeter(m_Rise, maxDischargeDepth);
         double maxDischargeFlowArea = CalculateFlowArea(m_Rise, maxDischargeDepth);

         double maxDischarge = CalculateMaxDischarge(maxDischargeDepth,
                                                     maxDischargeFlowArea,
                                                     maxDischargeWettedPerimeter,
                                                     m_ChannelSlope,
                                                     m_Roughness,
                                                     m_KinematicViscosity,
                                                     m_FrictionMethod);

         return maxDischarge;
         }

      public override double ComputeMaxDischargeDepthFactor()
         { 	
         // Kept equal to the factor used in ComputeMaxDischarge.
         return 0.9375146054240353;
         }

      public override double ComputeNormalDepthGivenDischarge()
         {
         double maxDischarge = ComputeMaxDischarge();
         // A discharge above the maximum returns NaN without running the root search, while a
         // discharge exactly equal to it still goes to the solver.
         if (m_FlowDischarge > maxDischarge)
            {
            return double.NaN;
            }

         // m_ChannelSlope is passed as the friction slope, and a slope of zero or less makes
         // CalculateDepth return 0.
         double depth = CalculateDepth(m_Roughness, m_ChannelSlope, m_Rise, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);

         return depth;
         }

      public override double ComputeSlopeFull()
         {
         double flowAreaFull = CalculateFlowArea(m_Rise, m_Rise);
         double wettedPerimeterFull = CalculateWettedPerimeter(m_Rise, m_Rise);

         double slopeValue = CalculateSlopeFull(m_Rise, flowAreaFull, wettedPerimeterFull, m_FlowDischarge, m_Roughness, m_KinematicViscosity, m_FrictionMethod);

         return slopeValue;
         }

      public override double ComputeFlowAreaGivenDepth()
         {
         // Depths at or above the rise are clamped to the full area, and the result is also stored
         // in m_FlowArea.
         if (m_FlowDepth >= m_Rise)
            {
            m_FlowArea = CalculateFlowArea(m_Rise, m_Rise);
            }

         if (m_FlowDepth < m_Rise)
            {
            m_FlowArea = CalculateFlowArea(m_Rise, m_FlowDepth);
            }

         return m_FlowArea;
         }

      public override double ComputeWettedPerimeterGivenDepth()
         {
         // Depths at or above the rise use the full perimeter, including the whole semicircle.
         if (m_FlowDepth >= m_Rise)
            {
            m_FlowArea = CalculateWettedPerimeter(m_Rise, m_Rise);
            }

         if (m_FlowDepth < m_Rise)
            {
            m_FlowArea = CalculateWettedPerimeter(m_Rise, m_FlowDepth);
            }
         return m_FlowArea;
         }
      public override double ComputeCriticalDepth()
         {
         // The normal depth serves as the starting guess and sets the top width for the bracket.
         // It is NaN when the discharge exceeds the maximum, and CalculateCriticalDepth then
         // replaces the guess with 1.
         double normalDepth = ComputeNormalDepthGivenDischarge();
         double computedTopWidth = CalculateTopWidth(m_Rise, normalDepth);

         return CalculateCriticalDepth(normalDepth, m_FlowDischarge, computedTopWidth, m_Rise);
         }

      public override double ComputeCriticalSlope()
         {
         // The critical depth fills both depth arguments of the base-class call, and the area and
         // perimeter are evaluated at that same depth.
         double computedCriticalDepth = ComputeCriticalDepth();

         double computedFlowArea = CalculateFlowArea(m_Rise, computedCriticalDepth);
         double computedWettedPerimeter = CalculateWettedPerimeter(m_Rise, computedCriticalDepth);

         double criticalSlope = CalculateCriticalSlopeGivenDischarge(m_FlowDischarge,
                                                                     m_Roughness,
                                                                     computedCriticalDepth,
                                                                     computedCriticalDepth,
                                                                     m_ChannelSlope,
                                                                     m_FrictionMethod,
                                                                     computedFlowArea,
                                                                     computedWettedPerimeter,
                                                                     m_KinematicViscosity);
         return criticalSlope;
         }

      public override double ComputeFullArea()
         {
         return CalculateFlowArea(m_Rise, m_Rise);
         }

      /// <summary>
      /// Within 0.0001 of the rise this returns the full area over the full perimeter.
      /// </summary>
      public override double ComputeHydraulicRadiusGivenDepth(double depth)
         {
         double flowArea = 0;
         double wettedPerimeter = 0;
         // Starting from the full-section ratio means any depth above rise − 0.0001, including
         // depths past the rise, skips the band geometry; with a rise of 10, a depth of 9.99995
         // returns the full value.
         double hydraulicRadius = CalculateFlowArea(m_Rise, m_Rise) / CalculateWettedPerimeter(m_Rise, m_Rise);
         if (depth <= m_Rise - 0.0001)
            {
            flowArea = CalculateFlowArea(m_Rise, depth);
            wettedPerimeter = CalculateWettedPerimeter(m_Rise, depth);
            hydraulicRadius = flowArea / wettedPerimeter;
            }
         return hydraulicRadius;
         }

      public override double ComputeTopWidthGivenDepth()
         {
         // Passes the shared m_FlowDepth as it stands, and CalculateTopWidth clamps it to the
         // range 0.001 to rise.
         double topWidth = CalculateTopWidth(m_Rise, m_FlowDepth);

         return topWidth;
         }

      public double CalculateTopWidth(double rise, double depth)
         {
         if (rise <= 0)
            {
            throw new Exception("Rise must be greater than 0.");
            }

         if (depth < 0)
            {
            throw new Exception("Depth must be positive.");
            }

         if (depth > rise)
            {
            depth = rise;
            }

         // The 0.001 floor keeps the width positive on a dry bed. With a rise of 10, depth 0
         // becomes 0.001, θ = acos(0.9999) ≈ 0.01414 and the width is about 0.283, whereas area
         // and perimeter return 0 at zero depth.
         if (depth < 0.001)
            {
            depth = 0.001;
            }

         // Calculate critical points
         double criticalPoint1 = CalculateCriticalPoint1(rise);
         // In the bottom band the wall is an arc of radius equal to the rise, centred one rise
         // above the invert, so the width is the chord 2·rise·sinθ with cosθ = (rise −
         // depth)/rise; for rise 10 and depth 0.5, θ = acos(0.95) ≈ 0.3176 and the width is about
         // 6.24.
         if (depth <= criticalPoint1)
            {
            double numerator = rise - depth;
            double theta = Math.Acos(numerator / rise);

            return 2.0 * rise * Math.Sin(theta);
            }

         double criticalPoint2 = CalculateCriticalPoint2(rise);

         // psi is the half-angle of the bottom arc at criticalPoint1, rc is the radius of the top
         // semicircle, and xi and rise·sin(psi) are passed to the middle-band helper.
         double psi = 0.424031039491;
         double d = rise;
         double rc = d / 2.0;
         double r = d * Math.Cos(psi);
         // u equals criticalPoint1 and q equals the middle band's height, criticalPoint2 −
         // criticalPoint1, so q/d is at most 1/2 and Asin stays defined.
         double u = d - r;
         double q = d * 0.5 - u;
         double xi = Math.Asin(q / d);
         double topWidth;

         if (depth <= criticalPoint2)
            {
            // The depth is re-measured from the top of the bottom band, and the helper's first out
            // value, doubled for the two mirrored sides, is the width.
            depth = depth - criticalPoint1;

            double topWidthStrangeArc, perimeterStrangeArc;
            double area = CalculateFlowAreaOfStrangeArcSection(criticalPoint2 - criticalPoint1, depth,
                                                               rise * Math.Sin(psi), xi, d,
                                                               out topWidthStrangeArc, out perimeterStrangeArc);
            return 2 * topWidthStrangeArc;
            }
         else
            {
            if (depth > rise)
               {
               depth = rise;
               }
            // Above half the rise only the semicircle of radius rise/2 remains, so the depth is
            // re-measured from criticalPoint2 before the semicircle formula.
            depth = depth - criticalPoint2;
            topWidth = SemiCircleSection.CalculateTopWidth(rc, depth);
            }
         return topWidth;
         }

      public double CalculateWettedPerimeter(double rise, double depth)
         {
         if (rise <= 0)
            {
            throw new Exception("Rise must be greater than 0");
            }

         if (depth < 0)
            {
            throw new Exception("Depth must be greater than 0");
            }

         // Zero depth returns 0 before any trigonometry, with no 0.001 floor as in
         // CalculateTopWidth; a depth above the rise is clamped only in the top band.
         if (depth == 0)
            {
            return 0;
            }

         // Calculate critical point depth
         double criticalPoint1 = CalculateCriticalPoint1(rise);

         if (depth <= criticalPoint1)
            {
            double numerator =  rise - depth;
            double theta = Math.Acos(numerator/rise);

            // The bottom-band perimeter is the arc 2θ·rise; for rise 10 and depth 0.5, θ ≈ 0.3176
            // gives about 6.35.
            return 2.0 * theta * rise;
            }

         double criticalPoint2 = CalculateCriticalPoint2(rise);

         double psi = 0.424031039491;
         double d = rise;

         // t is the full bottom arc length 2·psi·rise and is added whole in both higher bands.
         double t = 2 * psi * d;

         double rc = d / 2.0;
         double r = d * Math.Cos(psi);
         double u = d - r;
         double q = d * 0.5 - u;
         double xi = Math.Asin(q / d);
         double wettedPerimeter;


         if (depth <= criticalPoint2)
            {
            depth = depth - criticalPoint1;

            double areaStrangeArc, perimeterStrangeArc;
            double area = CalculateFlowAreaOfStrangeArcSection(criticalPoint2 - criticalPoint1, depth, rise * Math.Sin(psi), xi, d, 
                                                               out areaStrangeArc, out perimeterStrangeArc);

            // The helper's second out value, doubled for both sides, is the wetted wall of the
            // partly filled middle band.
            wettedPerimeter = t + (2.0 * perimeterStrangeArc);

            return wettedPerimeter;
            }
         else
            {
            double areaStragenArcPartial, wettedPerimeterStrangeArc;
            // The middle band is evaluated at its full height so its whole wall length is counted,
            // and the semicircle's perimeter for the depth above half the rise is then added.
            double areaStrangeArc = CalculateFlowAreaOfStrangeArcSection(criticalPoint2 - criticalPoint1, criticalPoint2 - criticalPoint1,
                                                                         rise * Math.Sin(psi), xi, d,
                                                                         out areaStragenArcPartial, out wettedPerimeterStrangeArc);

            double wettedPerimeterOfStrangeArcSection = 2.0 * wettedPerimeterStrangeArc;

            if (depth > rise)
               {
               depth = rise;
               }
            depth = depth - criticalPoint2;

            wettedPerimeter = t + wettedPerimeterOfStrangeArcSection + SemiCircleSection.CalculateWettedPerimeter(rc, depth);

            return wettedPerimeter;
            }
         }

      public double CalculateFlowArea(double rise, double depth)
         {
         if (rise <= 0)
            {
            throw new Exception("Rise must be greater than 0");
            }

         if (depth < 0)
            {
            throw new Exception("Depth must be greater than 0");
            }

         if (depth == 0)
            {
            return 0;
            }

         double criticalPoint1 = CalculateCriticalPoint1(rise);

         // Check if depth is between O and critical point depth
         if (depth <= criticalPoint1)
            {
            double numerator = rise - depth;
            double theta = Math.Acos(numerator/rise);

            // This is the area of a circular segment of radius rise with half-angle θ, θ·rise² −
            // rise·sinθ·rise·cosθ.
            double top = theta * rise * rise - rise * Math.Sin(theta) * rise * Math.Cos(theta);

            return top;
            }

         double criticalPoint2 = CalculateCriticalPoint2(rise);

         // Calculate the constants
         double psi = 0.424031039491;
         double d = rise;
         // t is the same segment formula at half-angle psi, which gives the area of the full
         // bottom band.
         double t = psi * rise * rise - rise * Math.Sin(psi) * rise * Math.Cos(psi);
         double rc = d / 2.0;

         double r = d * Math.Cos(psi);
         double u = d - r;
         double q = d * 0.5 - u;
         double xi = Math.Asin(q / d);

         //2-case: Depth is between the two critical points
         if (depth <= criticalPoint2)
            {
            depth = depth - criticalPoint1;

            double areaStrangeArc, perimeterStrangeArc;

            // Unlike the width and perimeter paths, area uses the helper's return value, which is
            // doubled for both sides.
            double area = CalculateFlowAreaOfStrangeArcSection(criticalPoint2 - criticalPoint1, depth, rise * Math.Sin(psi), xi, d, 
                                                               out areaStrangeArc, out perimeterStrangeArc);
            double flow = t + 2 * area;

            return flow;
            }
         else
            {
            //depth is greater than second part of horseshoe
            double areaStragenArcPartial, wettedPerimeterStrangeArc;
            // The middle band is taken at full height and doubled, then a semicircle area for the
            // depth above half the rise is added; at depth = rise this matches ComputeFullArea.
            double areaStrangeArc = 2.0 * CalculateFlowAreaOfStrangeArcSection(criticalPoint2 - criticalPoint1, criticalPoint2 - criticalPoint1,
                                                                               rise * Math.Sin(psi), xi, d,
                                                                               out areaStragenArcPartial, out wettedPerimeterStrangeArc);

            if (depth > rise)
               {
               depth = rise;
               }

            //Subtract from total depth
            depth = depth - criticalPoint2;

            //flow area is the sum of bottom segment, 2 times strange arc, and semicircle section
            return t + areaStrangeArc + SemiCircleSection.CalculateFlowArea(rc, depth);
            }
         }
      /// <summary>
      /// A zero or negative slope returns depth 0 without solving; otherwise Brent's method
      /// searches the bracket from BracketDepth to a tolerance of 0.001.
      /// </summary>
      public double CalculateDepth(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
         {
         if (rise <= 0)
            {
            throw new Exception("Rise must be greater than zero.");
            }

         if (frictionSlope <= 0)
            {
            return 0;
            }

         RootFindBrent solver = RootFindBrent.Instance;
         return solver.Solve(BracketDepth(roughness, frictionSlope, rise, discharge, kinematicViscosity, frictionMethod), 0.001);
         }

      /// <summary>
      /// diameter is the rise here. Zero discharge gives a critical depth of 0, a NaN or zero
      /// starting depth is replaced by 1 before bracketing, and the solved depth is capped at the
      /// rise.
      /// </summary>
      public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double diameter)
         {
         if (discharge == 0)
            {
            return 0;
            }

         if (double.IsNaN(depth) || depth == 0)
            {
            depth = 1;
            }

         RootFindBrent solver = RootFindBrent.Instance;
         return Math.Min(solver.Solve(BracketCriticalDepth(depth, discharge, topWidth, diameter), 0.001), diameter);
         }

      protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
         {
         // Built from the current roughness, viscosity, friction slope, friction method and rise,
         // so these fields must be set before this is invoked.
         HorseshoeArchMaxDischargeDepthFunction maxQDepthFunction = new HorseshoeArchMaxDischargeDepthFunction(m_Roughness, m_KinematicViscosity, m_FrictionSlope, m_FrictionMethod, m_Rise);
         return maxQDepthFunction;
         }

      protected override NormalDepthFunction InitiateNormalDepthFunction(double roughness, double frictionSlope, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
         {
         // Reorders the arguments into HorseshoeArchDepthFunction's constructor order, with the
         // rise first.
         return new HorseshoeArchDepthFunction(rise, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity);
         }

      public double CalculateSlopeGivenVelocity(double roughness, double velocity, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
         {
         if (rise <= 0)
            {
            throw new Exception("Rise must be greater than zero.");
            }

         RootFindBrent solver = RootFindBrent.Instance;

         double slope = double.NaN;
         try
            {
            // Any exception from building the bracket or from the solver, which uses a tolerance
            // of 0.00019, is returned as NaN.
            slope = solver.Solve(BracketSlopeGivenVelocity(roughness, velocity, rise, discharge, kinematicViscosity, frictionMethod), 0.00019);
            }
         catch (Exception)
            {
            return double.NaN;
            }

         return slope;
         }

      private ZeroBracket BracketSlopeGivenVelocity(double roughness, double velocity, double rise, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
         {
         HorseshoeArchSlopeGivenVelocityFunction slopeVFunction = new HorseshoeArchSlopeGivenVelocityFunction(rise,
                                                                                                               frictionMethod,
                                                                                                               discharge,
                                                                                                               velocity,
                                                                                                               roughness,
                                                                                                               kinematicViscosity);
         ZeroBracket slopeBracket = new ZeroBracket(slopeVFunction);
         // The slope is searched between ComputeSlopeFull, which reads m_FlowDischarge rather than
         // the discharge argument, and 1.0.
         slopeBracket.AssignMinMax(ComputeSlopeFull(), 1.0);
         return slopeBracket;
         }
      #endregion

      #region Private Helpers

      private double CalculateCriticalPoint1(double rise)
         {
         // The angle works out to about 0.4240, the same as psi in the geometry methods, so
         // criticalPoint1 = rise·(1 − cos psi) marks the top of the bottom arc; for a rise of 10
         // it is about 0.886.
         double angle = Math.Acos(Math.Sqrt(2.0) / 4.0) + Math.Asin(1.0 / Math.Sqrt(2.0)) - Math.PI / 2.0;
         double criticalPoint1 = rise - (rise * Math.Cos(angle));

         return criticalPoint1;
         }

      private double CalculateCriticalPoint2(double rise)
         {
         // Half the rise is where the middle band meets the semicircular top.
         double criticalPoint2 = rise / 2.0;

         return criticalPoint2;
         }

      private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, double rise)
         {
         HorseshoeArchSectionCriticalDepthFunction HorseShoeCriticalDepthFunction = new HorseshoeArchSectionCriticalDepthFunction(discharge, rise);
         ZeroBracket depthBracket = new ZeroBracket(HorseShoeCriticalDepthFunction);

         // depthFactor is one twentieth of the starting depth, so a starting depth of 4 gives 0.2
         // for the safe-bracket helpers.
         double depthFactor = currentDepth / 20.0;
         double minDepthBracket = MinimumSafeDepthBracket(currentDepth, depthFactor);
         double maxDepthBracket = MaximumSafeDepthBracket(currentDepth, depthFactor);

         double flowArea = CalculateFlowArea(rise, currentDepth);
         double Froude = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);

         // Supercritical flow at the starting depth narrows the search to the window from the
         // safe-bracket helpers; otherwise the whole range from 0 to the rise is searched.
         if (Froude > 1.0)
            {
            depthBracket.AssignMinMax(minDepthBracket, maxDepthBracket);
            }
         else
            {
            depthBracket.AssignMinMax(0, rise);
            }

         return depthBracket;
         }
      #endregion
      }
   }
