/*
 * Models an egg-shaped closed conduit defined only by its rise R. The static geometry splits depth
 * into three zones: a bottom arc of radius R/6 up to R/15, two side arcs of radius R up to 2R/3,
 * and a top semicircle of radius R/3. From these zones it gives area, wetted perimeter and top
 * width. Instance methods feed these into inherited friction and discharge helpers, and solve
 * normal depth, critical depth and slope with the shared Brent root finder over brackets built
 * here. The Compute methods read depth, discharge, slope and roughness from inherited fields
 * rather than from parameters.
 */
using System;

namespace Syrofen.Hydraulics.UniformFlowSections
{
  using System;


  //************************************************************************************************
  public class EggSection : SWMMConvergingTopClosedSection
  {

    //----------------------------------------------------------------------------------------------
    public EggSection()
    {
      //for serialization
    }

    //----------------------------------------------------------------------------------------------
    public EggSection(double riseInFeet) : base()
    {
      // The rise is stored both in m_Rise, which every geometry call in this class uses, and in
      // the inherited m_SizeData collection.
      m_Rise = riseInFeet;
      m_SectionType = SectionType.Egg;
      m_SizeData.Add(m_Rise);

    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeNormalDischargeGivenDepth()
    {
      // Uses m_ChannelSlope as the friction slope for this discharge.
      double a = CalculateFlowArea(m_Rise, m_FlowDepth);
      double P = CalculateWettedPerimeter(m_Rise, m_FlowDepth);

      // At zero depth both area and perimeter are 0, so this ratio is 0/0, which is NaN in double
      // arithmetic.
      double R = a / P;

      // Velocity comes from the inherited friction helper with the chosen friction method, and
      // discharge is V·A; for example V = 2 over A = 1.5 gives 3.
      double aVelocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope,
                                                               m_Roughness,
                                                               R,
                                                               m_KinematicViscosity,
                                                               m_FrictionMethod);
      double aDischarge = aVelocity * a;

      return aDischarge;

    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeFullDischarge()
    {
      // Full flow uses depth equal to the rise, so area and perimeter are those of the whole
      // closed section.
      double a = CalculateFlowArea(m_Rise, m_Rise);
      double P = CalculateWettedPerimeter(m_Rise, m_Rise);

      // The inherited helper receives the rise with the full area and perimeter, while slope,
      // roughness, viscosity and friction method come from the instance.
      double aDischarge = CalculateDischargeFull(m_Rise,
                                                 a,
                                                 P,
                                                 m_ChannelSlope,
                                                 m_Roughness,
                                                 m_KinematicViscosity,
                                                 m_FrictionMethod);
      return aDischarge;
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeMaxDischarge()
    {
      // The depth of peak discharge comes from the inherited solver using the instance roughness,
      // viscosity, channel slope and friction method; area and perimeter are then taken at that
      // depth.
      double d = CalculateDepthAtMaxDischarge(m_Roughness,
                                              m_KinematicViscosity,
                                              m_ChannelSlope,
                                              m_FrictionMethod,
                                              m_Rise);
      double wp = CalculateWettedPerimeter(m_Rise, d);
      double a = CalculateFlowArea(m_Rise, d);

      // This value, not ComputeFullDischarge, is the ceiling that ComputeNormalDepthGivenDischarge
      // tests discharges against.
      double aMaxDischarge = CalculateMaxDischarge(d,
                                                   a,
                                                   wp,
                                                   m_ChannelSlope,
                                                   m_Roughness,
                                                   m_KinematicViscosity,
                                                   m_FrictionMethod);
      return aMaxDischarge;
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeNormalDepthGivenDischarge()
    {
      // The peak is recomputed from the current fields on every call, and a larger discharge is
      // answered with NaN before any depth search.
      double aMaxDischarge = ComputeMaxDischarge();
      if (m_FlowDischarge > aMaxDischarge)
      {
        return double.NaN;
      }
      
      // CalculateDepth searches only [0.001, 0.999·peak depth] (see BracketDepth), so this returns
      // the depth below the peak. m_ChannelSlope serves as the friction slope, and a slope at or
      // below zero yields depth 0.
      double aDepth = CalculateDepth(m_Roughness,
                                     m_ChannelSlope,
                                     m_Rise,
                                     m_FlowDischarge,
                                     m_KinematicViscosity,
                                     m_FrictionMethod);

      
      return aDepth;
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeSlopeFull()
    {
      // The full-section area and perimeter are passed with m_FlowDischarge, so the result depends
      // on the current discharge and not on m_ChannelSlope.
      double a = CalculateFlowArea(m_Rise, m_Rise); 
      double P = CalculateWettedPerimeter(m_Rise, m_Rise);

      double aSlopeFull = CalculateSlopeFull(m_Rise,
                                             a,
                                             P,
                                             m_FlowDischarge,
                                             m_Roughness,
                                             m_KinematicViscosity,
                                             m_FrictionMethod);
      return aSlopeFull;
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeFlowAreaGivenDepth()
    {
      // Depths at or above the rise are clamped to the full area; for example, with rise 3 a depth
      // of 3.5 returns the area at 3. A NaN depth fails both tests, so m_FlowArea keeps its
      // previous value.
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

    //----------------------------------------------------------------------------------------------
    public override double ComputeWettedPerimeterGivenDepth()
    {
      // The perimeter is kept in a local, so m_FlowArea still holds an area after this call.
      double aWettedPerimeter = double.NaN;
      // Depths at or above the rise give the full perimeter. A NaN depth fails both tests, and NaN
      // is returned.
      if (m_FlowDepth >= m_Rise)
      {
        aWettedPerimeter = CalculateWettedPerimeter(m_Rise, m_Rise);
      }
      if (m_FlowDepth < m_Rise)
      {
        aWettedPerimeter = CalculateWettedPerimeter(m_Rise, m_FlowDepth);
      }
      return aWettedPerimeter;
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeCriticalDepth()
    {
      // The normal depth serves as the starting guess, and the top width at it is what
      // BracketCriticalDepth uses for its Froude test. If the discharge exceeds the peak, this
      // depth is NaN and CalculateCriticalDepth falls back to a start of 1.0.
      double aDepth = ComputeNormalDepthGivenDischarge();
      double aTopWidth = CalculateTopWidth(m_Rise, aDepth);

      return CalculateCriticalDepth(aDepth, m_FlowDischarge, aTopWidth, m_Rise);
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeCriticalSlope()
    {
      // Area and perimeter are evaluated at the critical depth. That depth is passed for both
      // depth arguments of the inherited slope helper, along with the instance discharge,
      // roughness, slope and friction method.
      double aCriticalDepth = ComputeCriticalDepth();
      double aFlowArea = CalculateFlowArea(m_Rise, aCriticalDepth);
      double aWettedPerimeter = CalculateWettedPerimeter(m_Rise, aCriticalDepth);
      
      return CalculateCriticalSlopeGivenDischarge(m_FlowDischarge,
                                                  m_Roughness,
                                                  aCriticalDepth,
                                                  aCriticalDepth,
                                                  m_ChannelSlope,
                                                  m_FrictionMethod,
                                                  aFlowArea,
                                                  aWettedPerimeter,
                                                  m_KinematicViscosity);
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeFullArea()
    {
      // This is the same full-depth area that ComputeFlowAreaGivenDepth clamps to, but it leaves
      // m_FlowArea untouched.
      return CalculateFlowArea(m_Rise, m_Rise);
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeHydraulicRadiusGivenDepth(double depth)
    {
      // Defaults to the full-section A / P when depth is within 0.0001 of the rise or above.
      double anArea = 0.0;
      double aWP = 0.0;
      // The full-section radius is computed first as the fallback. With rise 3, a depth of 2.99995
      // keeps it, while 2.9999 takes the partial-depth branch.
      double aRadius = CalculateFlowArea(m_Rise, m_Rise) / CalculateWettedPerimeter(m_Rise, m_Rise);
      
      // A depth of 0 or below gives area and perimeter 0, so the radius becomes 0/0 = NaN.
      if (depth <= m_Rise - 0.0001)
      {
        anArea = CalculateFlowArea(m_Rise, depth);
        aWP = CalculateWettedPerimeter(m_Rise, depth);
        aRadius = anArea / aWP;
      }
      return aRadius;
    }

    //----------------------------------------------------------------------------------------------
    public override double ComputeTopWidthGivenDepth()
    {
      // There is no clamp here. Any depth above the rise falls into CalculateTopWidth's top-arc
      // branch, which clamps it to the rise.
      double aTopWidth = CalculateTopWidth(m_Rise, m_FlowDepth);
      return aTopWidth;
    }

    //----------------------------------------------------------------------------------------------
    public double CalculateSlopeGivenVelocity(double roughness,
                                              double velocity,
                                              double rise,
                                              double discharge,
                                              double kinematicViscosity,
                                              FrictionMethods.IFrictionMethod frictionMethod)
    {
      if (rise <= 0.0)
      {
        throw new Exception("Rise must be greater than zero.");
      }

      // The solver is the static RootFindBrent.Instance, the same object CalculateDepth and
      // CalculateCriticalDepth use.
      Support.NumericalMethods.RootFinding.RootFindBrent aSolver = Support.NumericalMethods.RootFinding.RootFindBrent.Instance;
      double aDepth = double.NaN;
      try
      {
        // Brent's method runs on the slope bracket from BracketSlopeGivenVelocity with tolerance
        // 0.00019, and the value returned is the root of the slope function.
        aDepth = aSolver.Solve(BracketSlopeGivenVelocity(roughness,
                                                         velocity,
                                                         rise,
                                                         discharge,
                                                         kinematicViscosity,
                                                         frictionMethod), 0.00019);
      }
      catch (Exception)
      {
        // Any exception from building the bracket or from solving is reported as NaN rather than
        // rethrown.
        return double.NaN;
      }
      return aDepth;
    }

    //----------------------------------------------------------------------------------------------
    public static double CalculateTopWidth(double rise, double depth)
    {
      // Rise must be positive because every radius is derived from it, while a depth at or below
      // zero is dry and has zero width.
      if (rise <= 0.0)
      {
        throw new Exception("Rise must be greater than zero.");
      }

      if (depth <= 0.0)
      {
        return 0.0;
      }

      // Z is two-thirds of the rise. The bottom arc has radius Z/4 = R/6, the side arcs 1.5Z = R,
      // and the top semicircle Z/2 = R/3. With rise 3: Z = 2, and the radii are 0.5, 3 and 1.
      double theSmallRadius_Z = (2.0 * rise) / 3.0;
      // center points of all radii
      double theTheta = Math.Atan(theSmallRadius_Z / (0.75 * theSmallRadius_Z));
      // theTheta = atan(4/3), so its cosine is 0.6 and its sine 0.8. That makes Y1 = 0.1Z = R/15
      // (the top of the bottom arc), Y2 = 0.6R and Y3 = 0.5R. With rise 3: Y1 = 0.2, Y2 = 1.8, Y3
      // = 1.5.
      double Y1 = 0.25 * theSmallRadius_Z - 0.25 * theSmallRadius_Z * Math.Cos(theTheta);
      double Y2 = rise - Y1 - theSmallRadius_Z / 2.0;
      double Y3 = rise - 0.25 * theSmallRadius_Z - theSmallRadius_Z / 2.0;

      double theBottomRadiusDepth_DL = Y1;
      double smallAndLargeRadiusAngle;
      double largeRadiusHypotenuse = 1.5 * theSmallRadius_Z;
      double theHalfTopSpan;
      double largeRadius_Y;

      // In the bottom arc, the half-width is the horizontal leg of a right triangle with
      // hypotenuse R/6 and vertical leg R/6 − depth. With rise 3 and depth 0.2: y = 0.3, angle =
      // acos(0.6), half-width 0.4, width 0.8.
      if ((depth <= theBottomRadiusDepth_DL))
      {
        double y = 0.25 * theSmallRadius_Z - depth;
        double anAngle = Math.Acos(y / (0.25 * theSmallRadius_Z));
        double x = 0.25 * theSmallRadius_Z * Math.Sin(anAngle);

        return 2.0 * x;
      }

      // Compute smallAndLargeRadiusAngle.
      smallAndLargeRadiusAngle = Math.Atan(Y3 / theSmallRadius_Z);

      // The side arcs end and the top semicircle begins at 2R/3. theHalfTopSpan equals the bottom
      // arc's half-width at Y1, 2R/15 (0.4 for rise 3).
      largeRadius_Y = rise - theSmallRadius_Z / 2.0;
      theHalfTopSpan = 0.25 * theSmallRadius_Z * Math.Sin(theTheta);


      if (depth <= largeRadius_Y)
      {
        // Depth is re-measured from Y1, and smallY = R·cos(atan 0.75) = 0.8R. With rise 3 and
        // depth 2: depth' = 1.8, smallAngle = 0, smallX = 3, width = 2(0.4 + 3 − 2.4) = 2. That
        // equals the top semicircle's diameter, so the zones meet without a jump.
        depth = depth - theBottomRadiusDepth_DL;

        double smallY = largeRadiusHypotenuse * Math.Cos(smallAndLargeRadiusAngle);
        double smallAngle = Math.Asin((Y2 - depth) / largeRadiusHypotenuse);
        double smallX = largeRadiusHypotenuse * Math.Cos(smallAngle);

        return 2.0 * (theHalfTopSpan + smallX - smallY);
      }
      // for depths greater than largeRadius_Y
      if (depth > rise)
      {
        depth = rise;
      }
      depth = depth - largeRadius_Y;

      return SemiCircleSection.CalculateTopWidth(theSmallRadius_Z / 2.0, depth);
    }

    //----------------------------------------------------------------------------------------------
    public static double CalculateWettedPerimeter(double rise, double depth)
    {
      if (rise <= 0.0)
      {
        throw new Exception("Rise must be greater than zero.");
      }

      if (depth <= 0.0)
      {
        return 0.0;
      }
      // The zone boundaries are the same as in CalculateTopWidth: bottom arc to R/15, side arcs to
      // 2R/3, and the top semicircle above.
      double theSmallRadius_Z = (2.0 * rise) / 3.0;
      // center points of all radii
      double theTheta = Math.Atan(theSmallRadius_Z / (.75 * theSmallRadius_Z));
      double Y1 = 0.25 * theSmallRadius_Z - 0.25 * theSmallRadius_Z * Math.Cos(theTheta);
      double Y2 = rise - Y1 - theSmallRadius_Z / 2.0;
      double Y3 = rise - 0.25 * theSmallRadius_Z - theSmallRadius_Z / 2.0;

      double theBottomRadiusDepth_DL = Y1;
      double smallAndLargeRadiusAngle;
      double largeRadiusHypotenuse;
      double wettedPerimeterBottomLargeRadius;
      double largeRadius_Y;

      if ((depth <= theBottomRadiusDepth_DL))
      {
        // The bottom-arc perimeter is two arcs of radius Z/4, each spanning the angle from the
        // invert, so it is angle·Z/2. With rise 3 and depth 0.2, angle = acos(0.6) ≈ 0.927 and the
        // perimeter ≈ 0.927.
        double y = 0.25 * theSmallRadius_Z - depth;
        double theStrangeArcAngle = Math.Acos(y / (0.25 * theSmallRadius_Z));

        return 0.5 * theStrangeArcAngle * theSmallRadius_Z;
      }
      // Compute smallAndLargeRadiusAngle.
      smallAndLargeRadiusAngle = Math.Atan(Y3 / theSmallRadius_Z);
      // wettedPerimeterBottomLargeRadius is the whole bottom arc, 2θ·Z/4 (≈ 0.927 for rise 3), and
      // it is carried into every higher zone.
      wettedPerimeterBottomLargeRadius = 2.0 * theTheta * theSmallRadius_Z * 0.25;
      largeRadius_Y = rise - theSmallRadius_Z / 2.0;
      double theHalfTopSpan = 0.25 * theSmallRadius_Z * Math.Sin(theTheta);
      largeRadiusHypotenuse = 1.5 * theSmallRadius_Z;
      double smallY = largeRadiusHypotenuse * Math.Cos(smallAndLargeRadiusAngle);

      if (depth <= largeRadius_Y)
      {
        depth = depth - theBottomRadiusDepth_DL;
        double smallAngle = Math.Asin((Y2 - depth) / largeRadiusHypotenuse);
        // remainingArcAngle is 0 at Y1, since asin(0.6) + θ = π/2, and rises to atan(0.75) ≈ 0.644
        // at 2R/3. There it matches the side-arc angle used in the top zone, so the perimeter is
        // continuous.
        double remainingArcAngle = Math.PI / 2.0 - smallAngle - theTheta;

        return wettedPerimeterBottomLargeRadius + 2.0 * remainingArcAngle * largeRadiusHypotenuse;
      }
      // For depth greater than largeRadius_Y
      double wettedPerimeter_DepthLargerThanLargeRadius_Y = wettedPerimeterBottomLargeRadius + 2.0 * smallAndLargeRadiusAngle * largeRadiusHypotenuse;
      if (depth > rise)
      {
        depth = rise;
      }
      depth = depth - largeRadius_Y;
      return wettedPerimeter_DepthLargerThanLargeRadius_Y + SemiCircleSection.CalculateWettedPerimeter(theSmallRadius_Z / 2.0, depth);
    }

    //----------------------------------------------------------------------------------------------
    public static double CalculateFlowArea(double rise, double depth)
    {
      if (rise <= 0.0)
      {
        throw new Exception("Rise must be greater than zero.");
      }

      if (depth <= 0.0)
      {
        return 0.0;
      }
      double theSmallRadius_Z = (2.0 * rise) / 3.0;
      // center points of all radii
      double theTheta = Math.Atan(theSmallRadius_Z / (.75 * theSmallRadius_Z));
      double Y1 = 0.25 * theSmallRadius_Z - 0.25 * theSmallRadius_Z * Math.Cos(theTheta);
      double Y2 = rise - Y1 - theSmallRadius_Z / 2.0;
      double Y3 = rise - 0.25 * theSmallRadius_Z - theSmallRadius_Z / 2.0;

      double theBottomRadiusDepth_DL = Y1;
      double flowArea_Bottom;
      double flowAngle;
      double largeRadiusHypotenuse;
      double theHalfTopSpan;
      double flowArea_BottomTillSmallRadiusLargeRadiusJoin;
      double _smallAndLargeRadiusAngle_;
      double largeRadius_Y;
      double result_flowArea;
      double flowAreaBottom_LargeRadius;
      double flowAreaToCenterSemicircle;
      double flowAreaRemainingSemiCircleToDepth;

      if (depth <= theBottomRadiusDepth_DL)
      {
        // Solve with 2 areas, a sector of radius theSmallRadius_Z / 4 minus a triangle.
        double _y_ = 0.25 * theSmallRadius_Z - depth;
        double theStrangeSectorAngle = Math.Acos(_y_ / (0.25 * theSmallRadius_Z));
        // The sector term angle·(Z/4)² covers both half-sectors, and x·y is two right triangles
        // with legs x and y, leaving the circular segment below the depth. With rise 3 and depth
        // 0.2: 0.927·0.25 − 0.4·0.3 ≈ 0.112.
        double theStrangeSectorArea = 0.0625 * theStrangeSectorAngle * theSmallRadius_Z * theSmallRadius_Z;
        double theTriangleBase = 0.25 * theSmallRadius_Z * Math.Sin(theStrangeSectorAngle);
        double theTriangleHeight = _y_;
        double theTriangleArea = theTriangleBase * theTriangleHeight;
        double theStrangeArea = theStrangeSectorArea - theTriangleArea;
        return theStrangeArea;
      }

      // Smaller radius area bottom.
      flowArea_Bottom = theTheta * (0.25 * theSmallRadius_Z) * (0.25 * theSmallRadius_Z) - 0.25 * theSmallRadius_Z * Math.Sin(theTheta) * (Y2 - Y3);
      flowAngle = Math.Atan(Y3 / theSmallRadius_Z);

      largeRadiusHypotenuse = 1.5 * theSmallRadius_Z;
      largeRadius_Y = rise - theSmallRadius_Z / 2.0;
      theHalfTopSpan = 0.25 * theSmallRadius_Z * Math.Sin(theTheta);

      if (depth <= largeRadius_Y)
      {
        depth = depth - theBottomRadiusDepth_DL;
        // The helper's result for the depth above Y1 is doubled and added to the bottom segment.
        flowArea_BottomTillSmallRadiusLargeRadiusJoin =
          SWMMSection.CalculateFlowAreaOfStrangeArcSection(Y2, depth, theHalfTopSpan, flowAngle, largeRadiusHypotenuse, out _smallAndLargeRadiusAngle_, out _smallAndLargeRadiusAngle_);
        result_flowArea = flowArea_Bottom + 2.0 * flowArea_BottomTillSmallRadiusLargeRadiusJoin;
        return result_flowArea;
      }
      // Evaluating the same helper at Y2, the full side height above Y1, gives the fixed area
      // below 2R/3 that every top-zone depth starts from.
      flowAreaBottom_LargeRadius =
        flowArea_Bottom + 2.0 * SWMMSection.CalculateFlowAreaOfStrangeArcSection(Y2, Y2, theHalfTopSpan, flowAngle, largeRadiusHypotenuse, out _smallAndLargeRadiusAngle_, out _smallAndLargeRadiusAngle_);
      // Area above the large radius
      // Compute the total depth from the large radius center and add the area

      if (depth > rise)
      {
        depth = rise; // for circle area purposes
      }
      depth = depth - largeRadius_Y;
      // The depth above 2R/3 goes to SemiCircleSection with radius Z/2, and that area is added on
      // top.
      flowAreaToCenterSemicircle = SemiCircleSection.CalculateFlowArea(theSmallRadius_Z / 2.0, depth);
      flowAreaRemainingSemiCircleToDepth = flowAreaBottom_LargeRadius + flowAreaToCenterSemicircle;

      return flowAreaRemainingSemiCircleToDepth;
    }

    //----------------------------------------------------------------------------------------------
    public double CalculateDepth(double roughness,
                                 double frictionSlope,
                                 double rise,
                                 double discharge,
                                 double kinematicViscosity,
                                 FrictionMethods.IFrictionMethod frictionMethod)
    {
      if (rise <= 0.0)
      {
        throw new Exception("Rise must be greater than zero.");
      }

      // A flat or adverse friction slope returns depth 0 without solving. Otherwise Brent searches
      // the BracketDepth interval to tolerance 0.001.
      if (frictionSlope <= 0.0)
      {
        return 0.0;
      }

      Support.NumericalMethods.RootFinding.RootFindBrent aSolver = Support.NumericalMethods.RootFinding.RootFindBrent.Instance;

      return aSolver.Solve(BracketDepth(roughness,
                                        frictionSlope,
                                        rise,
                                        discharge,
                                        kinematicViscosity,
                                        frictionMethod), 0.001);
    }

    //----------------------------------------------------------------------------------------------
    public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double rise)
    {
      // Zero discharge has critical depth 0. A NaN or zero starting depth is replaced by 1.0, so
      // the bracket step (depth/20) and the Froude test get a usable value.
      if (discharge == 0.0)
      {
        return 0.0;
      }
      if (double.IsNaN(depth) || depth == 0.0)
      {
        depth = 1.0;
      }
      Support.NumericalMethods.RootFinding.RootFindBrent aSolver = Support.NumericalMethods.RootFinding.RootFindBrent.Instance;

      // The root is capped at the rise; for example, a root of 3.2 with rise 3 returns 3.
      return Math.Min(aSolver.Solve(BracketCriticalDepth(depth, discharge, topWidth, rise), 0.001), rise);
    }

    //----------------------------------------------------------------------------------------------
    protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
    {
      // This override hands the base class an egg-specific max-discharge depth function built from
      // the instance roughness, viscosity, friction slope, friction method and rise.
      EggMaxDischargeDepthFunction aMaxEggDischargeDepthFunction = new EggMaxDischargeDepthFunction(m_Roughness, m_KinematicViscosity, m_FrictionSlope, m_FrictionMethod, m_Rise);
      return aMaxEggDischargeDepthFunction;
    }

    //----------------------------------------------------------------------------------------------
    protected override NormalDepthFunction InitiateNormalDepthFunction(double roughness,
                                                                       double frictionSlope,
                                                                       double rise,
                                                                       double discharge,
                                                                       double kinematicViscosity,
                                                                       FrictionMethods.IFrictionMethod frictionMethod)
    {
      // Arguments go in EggDepthFunction's order (rise, friction method, discharge, slope,
      // roughness, viscosity), not this method's. Swapping two doubles would still compile but
      // build a different function.
      NormalDepthFunction aNormalDepthFunction = new EggDepthFunction(rise, 
                                                                      frictionMethod, 
                                                                      discharge, 
                                                                      frictionSlope, 
                                                                      roughness, 
                                                                      kinematicViscosity);
      return aNormalDepthFunction;
    }

    //----------------------------------------------------------------------------------------------
    protected override Support.NumericalMethods.RootFinding.ZeroBracket BracketConjugateDepth(
                                                                                    double rise,
                                                                                    double frictionSlope,
                                                                                    double discharge,
                                                                                    double roughness,
                                                                                    FrictionMethods.IFrictionMethod frictionMethod,
                                                                                    double kinematicViscosity)
    {
      double max_depth;
      double min_depth;

      NormalDepthFunction normalDepthFunction = InitiateNormalDepthFunction(roughness,
                                                                            frictionSlope,
                                                                            rise,
                                                                            discharge,
                                                                            kinematicViscosity,
                                                                            frictionMethod);

      Support.NumericalMethods.RootFinding.ZeroBracket normalDepthBracket = new Support.NumericalMethods.RootFinding.ZeroBracket(normalDepthFunction);
      double maxDischargeDepth = CalculateDepthAtMaxDischarge(roughness, kinematicViscosity, frictionSlope, frictionMethod, rise);

      // The interval runs from just above the peak-discharge depth up to the rise. For example, a
      // peak depth of 2.7 with rise 3 gives [2.7027, 3].
      min_depth = 1.001 * maxDischargeDepth;
      max_depth = rise;

      normalDepthBracket.AssignMinMax(min_depth, max_depth);

      return normalDepthBracket;
    }

    //----------------------------------------------------------------------------------------------
    protected override Support.NumericalMethods.RootFinding.ZeroBracket BracketDepth(double roughness,
                                                                                      double frictionSlope,
                                                                                      double rise,
                                                                                      double discharge,
                                                                                      double kinematicViscosity,
                                                                                      FrictionMethods.IFrictionMethod frictionMethod)
    {
      double max_depth;
      double min_depth;

      NormalDepthFunction normalDepthFunction = InitiateNormalDepthFunction(roughness,
                                                                            frictionSlope,
                                                                            rise,
                                                                            discharge,
                                                                            kinematicViscosity,
                                                                            frictionMethod);

      Support.NumericalMethods.RootFinding.ZeroBracket normalDepthBracket = new Support.NumericalMethods.RootFinding.ZeroBracket(normalDepthFunction);

      double maxDischargeDepth = CalculateDepthAtMaxDischarge(roughness, kinematicViscosity, frictionSlope, frictionMethod, rise);

      // The lower bound 0.001 avoids zero depth, where area and perimeter are both 0, and the
      // 0.999 factor keeps the search below the peak. For example, a peak depth of 2.7 gives
      // [0.001, 2.6973].
      min_depth = 0.001;
      max_depth = 0.999 * maxDischargeDepth;

      normalDepthBracket.AssignMinMax(min_depth, max_depth);

      return normalDepthBracket;
    }

    //----------------------------------------------------------------------------------------------
    private 
    Support.NumericalMethods.RootFinding.ZeroBracket BracketCriticalDepth(double currentDepth,
                                                                          double discharge, 
                                                                          double topWidth, 
                                                                          double rise)
    {
      double max_depth;
      double min_depth;

      // A new EggCriticalDepthFunction, carrying only discharge and rise, is made for each solve.
      EggCriticalDepthFunction aCriticalDepthFunction = new EggCriticalDepthFunction(discharge, rise);

      Support.NumericalMethods.RootFinding.ZeroBracket anEggCriticalBracket = new Support.NumericalMethods.RootFinding.ZeroBracket(aCriticalDepthFunction);
      // The narrow-bracket bounds come from the inherited safe-bracket helpers, using a step of
      // one twentieth of the current depth; for example, depth 2 gives a step of 0.1.
      double aDelta = currentDepth / 20.0;
      min_depth = MinimumSafeDepthBracket(currentDepth, aDelta);
      max_depth = MaximumSafeDepthBracket(currentDepth, aDelta);
      double flowArea = CalculateFlowArea(rise, currentDepth);
      double aFroude = CalculateFroudeNumberGivenDepth(currentDepth, discharge,topWidth, flowArea);

      // Only a Froude number above 1 gets the narrow bracket. A subcritical, exactly critical or
      // NaN Froude number searches the whole section from 0 to the rise.
      if (aFroude > 1.0)
      {
        anEggCriticalBracket.AssignMinMax(min_depth,max_depth);
      }
      else
      {
        anEggCriticalBracket.AssignMinMax(0.0, rise);
      }
      return anEggCriticalBracket;
    }

    //----------------------------------------------------------------------------------------------
    private 
    Support.NumericalMethods.RootFinding.ZeroBracket BracketSlopeGivenVelocity(double roughness,
                                                                   double velocity,
                                                                   double rise,
                                                                   double discharge,
                                                                   double kinematicViscosity,
                                                                   FrictionMethods.IFrictionMethod frictionMethod)
    {
      double max_slope;
      double min_slope;

               EggSlopeGivenVelocityFunction aSlopeGivenVelocityFunction = 
                new EggSlopeGivenVelocityFunction(rise, 
                                                  frictionMethod, 
                                                  discharge, 
                                                  velocity, 
                                                  roughness, 
                                                  kinematicViscosity);

      Support.NumericalMethods.RootFinding.ZeroBracket slopeGivenVelocityFunctionBracket = new Support.NumericalMethods.RootFinding.ZeroBracket(aSlopeGivenVelocityFunction);
      // The lower bound is the full-flow slope from ComputeSlopeFull, which reads the instance
      // rise and m_FlowDischarge rather than this method's rise and discharge. The upper bound is
      // a slope of 1.0.
      double maxDischargeSlope = ComputeSlopeFull();
      
      min_slope = maxDischargeSlope;
      max_slope = 1.0;

      slopeGivenVelocityFunctionBracket.AssignMinMax(min_slope,max_slope);

      return slopeGivenVelocityFunctionBracket;
    }
  }
}
