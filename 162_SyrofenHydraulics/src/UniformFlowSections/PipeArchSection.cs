/*
 * Computes uniform-flow hydraulics for a closed pipe-arch section whose outline is a bottom arc,
 * two corner arcs and a top arc, with span, rise, radii and bottom distance held in inches and the
 * full area in square feet. CalculateAREAAndWPGivenDepth is the geometric core: it splits a depth
 * into up to three horizontal bands, integrates each band's circle in MARQUE, and returns wetted
 * perimeter, area and top width in feet, and most other methods read one or more of those outputs.
 * Normal depth is solved with RootFindBisect, and critical depth and slope-given-velocity with
 * RootFindBrent, each over a ZeroBracket wrapping a function object seeded with this section's
 * geometry. Many Compute methods read the inherited discharge, depth, slope, roughness, viscosity
 * and friction-method fields, and some write the discharge or depth fields, so later calls see
 * those values. Most methods catch exceptions and return NaN.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.NumericalMethods;
using Syrofen.Hydraulics.FrictionMethods;


namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Span and rise live in the inherited m_Span and m_Rise, in inches; this class adds the four
    /// arc lengths and the full area.
    /// </summary>
    public class PipeArchSection : ClosedSection
    {
        /// <summary>
        /// These four lengths are stored in inches; the feet-valued constructor arguments and
        /// properties multiply or divide by 12 on the way in and out, so a 5 ft radius is held as
        /// 60.
        /// </summary>
        private double m_BottomRadiusInInches;
        private double m_BottomDistanceInInches;
        private double m_CornerRadiusInInches;
        private double m_TopRadiusInInches;
        /// <summary>
        /// Full-barrel area in square feet, taken as given rather than derived from the arcs;
        /// full-flow discharge, full slope and the fallback hydraulic radius read it, but the
        /// partial-depth geometry does not.
        /// </summary>
        private double m_FullAreaInSqFeet;

        //*****************************************************************************************
        public PipeArchSection()
            : base()
        {

        }//end method
        //*****************************************************************************************
        public PipeArchSection(double spanInInches,
                               double riseInInches,
                               double fullAreaInSqFeet,
                               double bottomDistanceInFeet,
                               double bottomRadiusInFeet,
                               double cornerRadiusInFeet,
                               double topRadiusInFeet)
        {

            // Span and rise arrive already in inches and are stored unchanged, unlike the four arc
            // measurements below.
            m_Span = spanInInches;
            m_Rise = riseInInches;
            m_FullAreaInSqFeet = fullAreaInSqFeet;

            // Each arc measurement is supplied in feet and stored in inches, e.g. a bottom
            // distance of 2.5 ft becomes 30 in.
            m_BottomDistanceInInches = bottomDistanceInFeet * 12.0;
            m_BottomRadiusInInches = bottomRadiusInFeet * 12.0;
            m_CornerRadiusInInches = cornerRadiusInFeet * 12.0;
            m_TopRadiusInInches = topRadiusInFeet * 12.0;

            m_SectionType = SectionType.PipeArch;

        }//end method
        //*****************************************************************************************
        public override double ComputeSlopeGivenVelocity(Double velocity)
        {
            // Forwards the current geometry and the inherited discharge, roughness, viscosity and
            // friction method; the feet-valued properties supply the radii and bottom distance,
            // while rise and span stay in inches.
            return CalculateSlopeGivenVelocity(RiseInInches,
                                               SpanInInches,
                                               FullFlowAreaInSqFeet,
                                               BottomRadiusInFeet,
                                               BottomDistanceInFeet,
                                               CornerRadiusInFeet,
                                               TopRadiusInFeet,
                                               Roughness,
                                               velocity,
                                               FlowDischarge,
                                               KinematicViscosity,
                                               FrictionMethod);

        }//end method
        //*****************************************************************************************        
        public double CalculateSlopeGivenVelocity(  Double riseInInches, 
                                                    Double spanInInches,
                                                    Double fullFlowArea,
                                                    Double bottomRadius,
                                                    Double bottomDistance,
                                                    Double cornerRadius,
                                                    Double topRadius,
                                                    Double roughness,
                                                    Double velocity, 
                                                    Double discharge, 
                                                    Double kinematicViscosity,
                                                    IFrictionMethod frictionMethod)
        {                        

            // The chain runs slope estimate, then normal depth, then hydraulic radius, then
            // friction slope; any exception along it yields NaN instead of propagating.
            try
            {

                // The Brent root finder seeks where the slope-given-velocity function changes sign
                // inside the bracket built below, passing 0.001 to Solve.
                RootFindBrent rf = RootFindBrent.Instance;
                double slopeEstimate = rf.Solve(BracketSlopeGivenVelocity(  riseInInches,
                                                                            spanInInches,
                                                                            fullFlowArea,
                                                                            bottomDistance,
                                                                            bottomRadius,
                                                                            cornerRadius,
                                                                            topRadius,
                                                                            roughness,
                                                                            velocity, 
                                                                            discharge,
                                                                            kinematicViscosity,
                                                                            frictionMethod),
                                                                            0.001);

                // X1 receives the wetted perimeter, X2 the area and X3 the top width, all in feet,
                // so X2 / X1 below is area over wetted perimeter.
                double X1, X2, X3;
                // The estimated slope becomes a normal depth for the given discharge; a slope
                // estimate of zero or below makes CalculateDepth return NaN.
                double depthEstimate = CalculateDepth(roughness, slopeEstimate, discharge, kinematicViscosity, frictionMethod);
                //compute A and X
                CalculateAREAAndWPGivenDepth(depthEstimate, out X1, out X2, out X3);

                //compute radius
                double HydraulicRadius = X2 / X1;

                // The returned value is the friction slope for the requested velocity at the
                // hydraulic radius of the solved depth, not the bracketed slope estimate itself.
                return CalculateFrictionSlope(velocity, 
                                   roughness, 
                                   HydraulicRadius, 
                                   frictionMethod, 
                                   kinematicViscosity);

            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        private ZeroBracket BracketSlopeGivenVelocity(  Double riseInInches,
                                                        Double spanInInches,
                                                        Double fullFlowArea,
                                                        Double bottomDistance,
                                                        Double bottomRadius,
                                                        Double cornerRadius,
                                                        Double topRadius,
                                                        Double roughness,
                                                        Double velocity,
                                                        Double discharge,
                                                        Double kinematicViscosity,
                                                        IFrictionMethod frictionMethod)
        {

            double lowerLimit, upperLimit;
            // The function object is built from the explicit arguments, so it carries whatever
            // geometry the caller passed; only the lower bracket limit comes from instance fields,
            // through ComputeSlopeFull.
            PipeArchSlopeGivenVelocityFunction func = 
                new PipeArchSlopeGivenVelocityFunction( riseInInches,
                                                        spanInInches,
                                                        fullFlowArea,
                                                        bottomDistance,
                                                        bottomRadius,
                                                        cornerRadius,
                                                        topRadius,
                                                        frictionMethod,
                                                        discharge,
                                                        velocity, 
                                                        roughness, 
                                                        kinematicViscosity);

            // The bracket runs from the full-flow slope for the current instance state up to a
            // slope of 1.0; any exception the solver raises is turned into NaN by
            // CalculateSlopeGivenVelocity.
            ZeroBracket zeroBracket = new ZeroBracket(func);

            //set the lower limit
            lowerLimit = ComputeSlopeFull();

            //set the upper limit
            upperLimit = 1.0;
            

            //assign the min and max values for the zero bracket instance
            zeroBracket.AssignMinMax(lowerLimit, upperLimit);

            return zeroBracket;
        }//end method

        //*****************************************************************************************
        public void  ComputeCriticalDepthConditions_AtQFull(out Double Yc_ft, 
                                                                out Double flowAreaAtYc_ft2,
                                                                    out Double velAtYc_ftPerSec)
        {

            // Call order matters: the full discharge goes into m_FlowDischarge first because
            // ComputeCriticalDepth reads that field, and the critical depth then goes into
            // m_FlowDepth because ComputeFlowAreaGivenDepth reads it. Both fields keep these
            // values after the method returns.
            double qFull = ComputeFullDischarge();
            m_FlowDischarge = qFull;

            Yc_ft = ComputeCriticalDepth();
            m_FlowDepth = Yc_ft;

            flowAreaAtYc_ft2 = ComputeFlowAreaGivenDepth();

            // Velocity at critical depth is the full discharge divided by the flow area at that
            // depth.
            velAtYc_ftPerSec = CalculateVelocityGivenDischarge(m_FlowDischarge, flowAreaAtYc_ft2);

        }//end method
        //*****************************************************************************************
        public Double CalculateFullArea()
        {
            // Returns the stored full area unchanged; nothing here recomputes it from the arc
            // radii.
            return m_FullAreaInSqFeet;
        }//end method
        //*****************************************************************************************
        public Double CalculateFullPerimeter(Double depth, 
                                             Double BottomRadius, 
                                             Double TopRadius, 
                                             Double CornerRadius, 
                                             Double Span)
        {
        	//
	        //======================================================
	        //     COMPUTE PIPE ARCH WETTED PERIMETER
	        //======================================================
	        //
            try
            {
                double WetPerimeter, Area, Width;
                // Passing m_Rise as the depth gives the geometry routine a depth of rise × 12
                // inches, above the crown; MARQUE caps the top arc angle there, so the wetted
                // perimeter returned spans the whole outline, built from the instance fields.
                CalculateAREAAndWPGivenDepth(m_Rise, out WetPerimeter, out Area, out Width);

                return WetPerimeter;

            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public double CalculateDepth(double roughness, double slope, double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
        {

            //
            //-----------------------------------------------------------
            //     COMPUTE FLOW DEPTH FOR A PIPE ARCH
            //-----------------------------------------------------------
            //
            //       USES BISECTION BETWEEN A SMALL DEPTH AND THE MAX DISCHARGE DEPTH
            //

            try
            {
                // Slopes of zero or below return NaN before any bracket or maximum-discharge depth
                // is computed.
                if (slope <= 0)
                {
                    return double.NaN;
                }

                // A new bisection solver searches BracketDepth's range, from 0.1% of the rise up
                // to just under the maximum-discharge depth, passing 0.001 to Solve.
                RootFindBisect rf = new RootFindBisect();
                return rf.Solve(this.BracketDepth(roughness, slope, discharge, kinematicViscosity, frictionMethod), 0.001);
            }
            catch
            {
                return double.NaN;
            }
        }//end method
        //*****************************************************************************************
        public double CalculateNormalDepthConj(double roughness, double slope, double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
        {

            //
            //-----------------------------------------------------------
            //     COMPUTE FLOW DEPTH FOR A PIPE ARCH

            //  Linked to computation of Conjugate depth of flow. 

            //       USES BISECTION AND DEPTH BOUNDARIES DEFINED AS [0.985*RISE-----> 0.9999*RISE]
            //

            try
            {
                if (slope <= 0)
                {
                    return double.NaN;
                }

                // Same depth function as CalculateDepth, but bisection is confined to 98.5%–99.99%
                // of the rise, so only a root close to the crown can be returned; a 36 in rise
                // gives 2.955 to 2.9997 ft.
                RootFindBisect rf = new RootFindBisect();
                return rf.Solve(this.BracketConjDepth(roughness, slope, discharge, kinematicViscosity, frictionMethod), 0.001);
            }
            catch
            {
                return double.NaN;
            }
        }//end method
        //*****************************************************************************************
        public double CalculateCriticalDepth(double discharge)
        {

            //
            //===================================================
            //     COMPUTE CRITICAL DEPTH IN PIPE ARCH SECTION
            //     CRITICAL DEPTH IS LIMITED TO THE RISE
            //===================================================
            //
            try
            {
                // Zero discharge gives zero critical depth without a root search; the test is
                // exact equality, so any nonzero discharge still goes to the solver.
                if (discharge == 0f)
                {
                    return 0f;
                }

                RootFindBrent rf = RootFindBrent.Instance;
                // The Brent result is capped at the rise in feet, e.g. 3.0 ft for a 36 in rise, so
                // a root above the crown is reported as the full rise.
                return Math.Min( rf.Solve(this.BracketCriticalDepth(discharge), 0.001), m_Rise / 12 );
                
            }
            catch
            {
                return double.NaN;
            }
        }//end method
        //*****************************************************************************************
        public double SpanInInches
        {
            // Span and rise are exposed in inches with no conversion, and these two properties
            // have no setter.
            get { return m_Span; }
        }//end method
        //*****************************************************************************************
        public double RiseInInches
        {
            get { return m_Rise; }
        }//end method
        //*****************************************************************************************
        public double FullFlowAreaInSqFeet
        {
            // Read and written in square feet unchanged; the partial-depth area routine does not
            // read it.
            get { return m_FullAreaInSqFeet; }
            set { m_FullAreaInSqFeet = value; }
        }
        //*****************************************************************************************
        public double BottomRadiusInFeet
        {
            // The feet-valued properties divide or multiply by 12 so the backing fields stay in
            // inches; setting 4 ft stores 48 in.
            get { return m_BottomRadiusInInches / 12.0; }
            set { m_BottomRadiusInInches = value * 12.0; }
        }
        //*****************************************************************************************
        public double TopRadiusInFeet
        {
            get { return m_TopRadiusInInches / 12.0; }
            set { m_TopRadiusInInches = value * 12.0; }
        }
        //*****************************************************************************************
        public double CornerRadiusInFeet
        {
            get { return m_CornerRadiusInInches / 12.0; }
            set { m_CornerRadiusInInches = value * 12.0; }
        }
        //*****************************************************************************************
        public double BottomDistanceInFeet
        {
            get { return m_BottomDistanceInInches / 12.0; }
            set { m_BottomDistanceInInches = value * 12.0; }
        }
        //*****************************************************************************************

        #region private methods
        //*****************************************************************************************
        public double CalculateTopWidthGivenDepth(double depth, 
                                                               double BottomRadius, 
                                                               double TopRadius, 
                                                               double CornerRadius, 
                                                               double Span)
        {
            try
            {
                double WetPerimeter, Area, Width;
                // The width is the third output of the shared area routine and depends on the
                // depth and the instance geometry; any exception, such as a rise not below the
                // span, yields NaN.
                CalculateAREAAndWPGivenDepth(depth, out WetPerimeter, out Area, out Width);
                return Width;
            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        private void CalculateAREAAndWPGivenDepthImpl(int lineNumber, 
                                                       double A2, double A3, 
                                                       double B1, double B2, double B3, 
                                                       double Y1, double Y2, double Y3, 
                                                       double AK1, double AK2, double AK3, 
                                                       double RAD1, double RAD2, double RAD3, 
                                                       ref double X1, ref double X2, ref double X3, 
                                                       ref double XX1, ref double XX2,
                                                       ref double ASUB1, ref double ASUB2, ref double ASUB3,
                                                       ref double AREA1, ref double AREA2, ref double AREA3, 
                                                       ref double WP1, ref double WP2, ref double WP3)
        {
            // Each case fills one horizontal band: 325 the top arc, 345 the corner arcs, 367 the
            // bottom arc. In each, the squared half-width (or squared corner offset) is a
            // quadratic A + B·y − y² in the depth y, MARQUE integrates its square root between the
            // band limits, and the factor 2 covers both sides of the centreline. ASUB and XX are
            // shared refs, so each band overwrites the previous band's values.
            switch (lineNumber)
            {
                case 325:
			        // X3 is the top arc's squared half-width at the upper limit Y3, the depth; the
			        // absolute value keeps the later square root defined when that quadratic goes
			        // negative above the crown.
			        X3 = Math.Abs(A3 + B3 * Y3 - Y3 * Y3);
			        double TEMP0 = (A3 + B3 * Y2 - Y2 * Y2);
			        MARQUE(Y3, Y2, B3, X3, TEMP0, AK3, RAD3, ref ASUB1, ref ASUB2, ref XX1, ref XX2);
			        // Area is twice the antiderivative difference between the depth and Y2; the
			        // wetted perimeter is the top radius times the arcsine difference, doubled for
			        // both sides.
			        AREA3 = 2 * (ASUB1 - ASUB2);
			        WP3 = 2 * m_TopRadiusInInches * (XX1 - XX2);
                    break;
                case 345:
			        // X2 is the squared horizontal offset from the corner circle's centre at Y2;
			        // it later sets the top width when the water surface lies in this band.
			        X2 = A2 + B2 * Y2 - Y2 * Y2;
			        double TEMP1 = (A2 + B2 * Y1 - Y1 * Y1);
			        MARQUE(Y2, Y1, B2, X2, TEMP1, AK2, RAD2, ref ASUB1, ref ASUB2, ref XX1, ref XX2);
			        // ASUB3 adds the rectangle between the centreline and the corner-circle
			        // centres, whose half-width is span/2 − corner radius, over the band height Y2
			        // − Y1; span 72 in, corner 18 in and a 10 in band give 18 × 10 = 180 sq in per
			        // side.
			        ASUB3 = (m_Span / 2f - m_CornerRadiusInInches) * Y2 - (m_Span / 2f - m_CornerRadiusInInches) * Y1;
			        AREA2 = 2 * (ASUB1 - ASUB2 + ASUB3);
			        WP2 = 2 * m_CornerRadiusInInches * (XX1 - XX2);
                    break;
                case 367:
			        // The bottom arc's quadratic has no constant term, so it is zero at the invert
			        // and the band integrates from 0 to Y1.
			        X1 = B1 * Y1 - Y1 * Y1;
			        double TEMP2 = 0;
			        MARQUE(Y1, 0, B1, X1, TEMP2, AK1, RAD1, ref ASUB1, ref ASUB2, ref XX1, ref XX2);
			        AREA1 = 2 * (ASUB1 - ASUB2);
			        WP1 = 2 * m_BottomRadiusInInches * (XX1 - XX2);
                    break;
            }
        }//end method
        //*****************************************************************************************
        public void CalculateAREAAndWPGivenDepth(  double depthInFeet,
                                                        out double wettedPerimeterInFeet, 
                                                        out double flowAreaInSquareFeet, 
                                                        out double topWidthInFeet)

        {

            // Outputs start at zero so the early return for a non-positive depth yields zero area,
            // perimeter and width.
            flowAreaInSquareFeet = 0.0;
            wettedPerimeterInFeet = 0.0;
            topWidthInFeet = 0.0;

            //
            //***************************************************
            //     PIPE ARCH WATER PERIMETER, WATER AREA, AND WATER WIDTH
            //***************************************************
            //

            //     AREA AND TOP ARE GIVEN AT INFLECTION POINTS
            //     FOR CALCULATING THE PARTICULAR WATER DEPTH. AREA
            //     AND WP ARE OBTAINED FROM SUBROUTINE CALLS MADE IN
            //     THIS PROGRAM AND THEN SUMMED.
            //

            if (m_Rise >= m_Span)
            {
                // A rise not less than the span is rejected: outputs become NaN and an exception
                // is thrown, which most callers here catch and turn into NaN.
                wettedPerimeterInFeet = double.NaN;
                flowAreaInSquareFeet = double.NaN;
                topWidthInFeet = double.NaN;
                throw new System.Exception("Invalid Pipe-Arch dimensions.");
            }

            // Depths of zero or below return the zero outputs, but only after the rise/span check
            // above.
            if (depthInFeet <= 0)
            {
                return;
            }

            //Reads depth as ft in calling function and then converts to inches.
            double bottomDistance = m_BottomDistanceInInches;

            // All geometry below works in inches, so the depth is converted once: 1.5 ft becomes
            // GAMMA = 18 in.
            double GAMMA = depthInFeet * 12;
            double SE = (m_Span / 2.0 - m_CornerRadiusInInches) / (m_BottomRadiusInInches - m_CornerRadiusInInches);
            double EFGH = (m_Span / 2.0 - m_CornerRadiusInInches) / (bottomDistance - (m_Rise - m_TopRadiusInInches));
            // ALFA is the arcsine of SE, written as an arctangent; Y1 = Rb(1 − cos ALFA) is the
            // depth where the bottom band ends. With Rb = 60 in and SE = 0.5, ALFA is 30° and Y1 ≈
            // 60 × 0.134 ≈ 8.04 in. An SE above 1 makes ALFA NaN.
            double ALFA = Math.Atan(SE / Math.Sqrt(1.0 - SE * SE));
            double BETA = Math.Atan(EFGH);
            double Y1 = m_BottomRadiusInInches - m_BottomRadiusInInches * Math.Cos(ALFA);
            // Y2 is the depth where the corner band ends: the bottom distance plus the corner
            // radius times cos BETA, with BETA the arctangent of the offset ratio EFGH.
            double Y2 = bottomDistance + m_CornerRadiusInInches * Math.Cos(BETA);
            double AREA1 = 0.0;
            double AREA2 = 0.0;
            double AREA3 = 0.0;
            double WP1 = 0.0;
            double WP2 = 0.0;
            double CX = 0.0;
            double RZ = 0.0;
            double Y = 0.0;
            double WP3 = 0.0;
            double ASUB1 = 0.0;
            double ASUB2 = 0.0;
            double ASUB3 = 0.0;
            double XX1 = 0.0;
            double XX2 = 0.0;
            // Each band's circle is written as A + B·y − y²: B1 = 2Rb with no constant for the
            // bottom arc, B2 and A2 expand a corner circle centred at the bottom-distance height,
            // and B3 and A3 expand a top circle centred Rise − Rt above the invert.
            double B1 = 2 * m_BottomRadiusInInches;
            double AK1 = 1.0 / (m_BottomRadiusInInches * m_BottomRadiusInInches);
            // Each RAD equals twice its radius, since B² + 4A reduces to 4r² (e.g. B2² + 4A2 =
            // 4Rc²); AK is 1/r², so 1/(2·AK) in MARQUE is r²/2.
            double RAD1 = Math.Sqrt(B1 * B1);
            double B2 = 2 * bottomDistance;
            double A2 = m_CornerRadiusInInches * m_CornerRadiusInInches - bottomDistance * bottomDistance;
            double AK2 = 1.0 / (m_CornerRadiusInInches * m_CornerRadiusInInches);
            double RAD2 = Math.Sqrt(B2 * B2 - 4 * A2 * -1.0);
            double B3 = 2 * (m_Rise - m_TopRadiusInInches);
            double A3 = 2.0 * m_Rise * m_TopRadiusInInches - m_Rise * m_Rise;
            double AK3 = 1.0 / (m_TopRadiusInInches * m_TopRadiusInInches);
            double RAD3 = Math.Sqrt(B3 * B3 - 4 * A3 * -1.0);
            if (GAMMA >= Y2)
            {
                // At or above Y2 the top band runs from Y2 up to the depth, then the corner band
                // covers its full height from Y1 to Y2.
                CalculateAREAAndWPGivenDepthImpl(325, 
                                      A2, A3, B1, B2, B3, Y1, Y2, GAMMA, AK1, AK2, AK3, RAD1, RAD2, RAD3, 
                                      ref CX, ref RZ, ref Y, ref XX1, ref XX2, ref ASUB1, ref ASUB2, ref ASUB3,
                                      ref AREA1, ref AREA2, ref AREA3, ref WP1, ref WP2, ref WP3);
                CalculateAREAAndWPGivenDepthImpl(345, 
                                      A2, A3, B1, B2, B3, Y1, Y2, GAMMA, AK1, AK2, AK3, RAD1, RAD2, RAD3,
                                      ref CX, ref RZ, ref Y, ref XX1, ref XX2, ref ASUB1, ref ASUB2, ref ASUB3,
                                      ref AREA1, ref AREA2, ref AREA3, ref WP1, ref WP2, ref WP3);
            }
            else
            {
                // Below Y2 the corner band's upper limit is cut to the depth by overwriting Y2;
                // this also steers the top-width choice below to case 13.
                Y2 = GAMMA;
                if (GAMMA >= Y1)
                {
                    CalculateAREAAndWPGivenDepthImpl(345, 
                                          A2, A3, B1, B2, B3, Y1, Y2, GAMMA, AK1, AK2, AK3, RAD1, RAD2, RAD3,
                                          ref CX, ref RZ, ref Y, ref XX1, ref XX2, ref ASUB1, ref ASUB2, ref ASUB3,
                                          ref AREA1, ref AREA2, ref AREA3, ref WP1, ref WP2, ref WP3);
                }
                else
                {
                    // Below Y1 the bottom band's limit becomes the depth, so only case 367
                    // contributes and the top-width choice falls to case 15.
                    Y1 = GAMMA;
                    if (!(GAMMA > 0))
                    {
                        CalculateAREAAndWPGivenDepthImpl(325, 
                                              A2, A3, B1, B2, B3, Y1, Y2, GAMMA, AK1, AK2, AK3, RAD1, RAD2, RAD3,
                                              ref CX, ref RZ, ref Y, ref XX1, ref XX2, ref ASUB1, ref ASUB2, ref ASUB3,
                                              ref AREA1, ref AREA2, ref AREA3, ref WP1, ref WP2, ref WP3);
                        CalculateAREAAndWPGivenDepthImpl(345, 
                                              A2, A3, B1, B2, B3, Y1, Y2, GAMMA, AK1, AK2, AK3, RAD1, RAD2, RAD3,
                                              ref CX, ref RZ, ref Y, ref XX1, ref XX2, ref ASUB1, ref ASUB2, ref ASUB3,
                                              ref AREA1, ref AREA2, ref AREA3, ref WP1, ref WP2, ref WP3);
                    }
                }
            }

            
            // The bottom band runs on every positive depth, from 0 to Y1 (possibly cut to the
            // depth above); bands not reached keep their zero area and perimeter.
            CalculateAREAAndWPGivenDepthImpl(367, 
                                  A2, A3, B1, B2, B3, Y1, Y2, GAMMA, AK1, AK2, AK3, RAD1, RAD2, RAD3,
                                  ref CX, ref RZ, ref Y, ref XX1, ref XX2, ref ASUB1, ref ASUB2, ref ASUB3,
                                  ref AREA1, ref AREA2, ref AREA3, ref WP1, ref WP2, ref WP3);
            // Sums are in square inches and inches until the conversion at the end.
            double ARE = AREA1 + AREA2 + AREA3;
            double WPEQ = WP1 + WP2 + WP3;
            double TOP;
            // CX, RZ and Y hold X1, X2 and X3 from the band routines: the bottom arc's squared
            // half-width at Y1, the corner offset squared at Y2, and the top arc's squared
            // half-width at the depth. The branch picks which one sets the water-surface width.
            if (GAMMA > Y2)
            {
                TOP = CalcTopWidthImpl(110, CX, RZ, Y);
            }
            else if (GAMMA <= Y2 && GAMMA > Y1)
            {
                TOP = CalcTopWidthImpl(13, CX, RZ, Y);
            }
            else if (GAMMA <= Y1 && GAMMA > 0)
            {
                // Example: with a 60 in bottom radius and a 6 in depth below Y1, X1 = 120 × 6 − 36
                // = 684, so the top width is 2√684 ≈ 52.3 in, about 4.36 ft.
                TOP = CalcTopWidthImpl(15, CX, RZ, Y);
            }
            else
            {
                TOP = CalcTopWidthImpl(110, CX, RZ, Y);
            }
             
            // Converts back: square inches / 144 to square feet and inches / 12 to feet, e.g. 2880
            // sq in is 20 sq ft.
            flowAreaInSquareFeet = ARE / 144.0;
            wettedPerimeterInFeet = WPEQ / 12.0;
            topWidthInFeet = TOP / 12.0;
            

        }//end method
        //*****************************************************************************************
        private double CalcTopWidthImpl(int lineNumber, double X1, double X2, double X3)
        {
            double value;
            // Case 13 adds the corner-circle offset √X2 to the flat half-width span/2 − Rc and
            // doubles it; 110 uses the top arc's X3; any other code, here 15, uses the bottom
            // arc's X1.
            switch (lineNumber)
            {
                case 13:
                    // Math.Max treats a negative X2 as zero so the square root stays defined.
                    value = 2.0 * (Math.Sqrt(Math.Max(X2, 0.0)) + (m_Span / 2.0 - m_CornerRadiusInInches));
                    break;
                default:
                    if (lineNumber == 110)
                    {
                        value = 2.0 * Math.Sqrt(X3);
                    }
                    else
                    {
                        value = 2.0 * Math.Sqrt(X1);
                    }
                    break;
                
            }
            return value;
        }//end method
        //*****************************************************************************************
        private void  MARQUE(double UL, 
                                  double LL, 
                                  double BB,
                                  double UX, 
                                  double LX, 
                                  double AK, 
                                  double RAD, 
                                  ref double ASUB1, 
                                  ref double ASUB2,
                                  ref double XX1, 
                                  ref double XX2)
                                  
        {

		    //
		    //     CALCULATION OF QUADRATIC FORMULA WITH PARTS

            XX1 = (UL * 2 - BB) / RAD;
            //Preventing error related to "Math.Asin" of argument greater than 1.
            if (Math.Abs(XX1) > 1.0)
            {
                // Any argument magnitude above 1, negative included, is replaced by +1, giving an
                // angle of π/2; this is what lets a depth past the crown take in the whole top
                // arc.
                XX1 = 1.0;
            }


            XX1 = Math.Asin(XX1);
            // ASUB1 is the antiderivative of √(A + B·y − y²) at the upper limit: (2y − B)/4 · √Q +
            // (r²/2) · asin((2y − B)/2r). When UX is negative it is not assigned and keeps the
            // value already in the caller's ref variable.
            if (UX >= 0)
            {
                ASUB1 = (-UL * 2 + BB) * Math.Sqrt(UX) * -0.25 + 1.0 / (2.0 * AK) * XX1;
            }

            // The lower-limit angle is not clamped; an out-of-range argument gives NaN from
            // Math.Asin, which is replaced by 0.
            XX2 = Math.Asin((LL * 2 - BB) / RAD);
            //Preventing error related to "Asin" of argument greater than 1.
            if (double.IsNaN(XX2))
            {
                XX2 = 0.0;
            }

            // Same antiderivative at the lower limit; the arc length per side is r × (XX1 − XX2),
            // which the band code doubles.
            if (LX >= 0)
            {
                ASUB2 = (-LL * 2 + BB) * Math.Sqrt(LX) * -0.25 + 1.0 / (2.0 * AK) * XX2;
            }

        }//end method
        #endregion private methods
        //*****************************************************************************************
        public override double ComputeNormalDischargeGivenDepth()
        {
            //
            //-----------------------
            //Computes normal discharge given the normal depth (flow depth).
            //-----------------------

            //
            //****************************************
            //     DISCHARGE BETWEEN MAX Q AND MANNING FULL FLOW
            //     PIPE ARCH SECTION
            //****************************************
            //
            //

            try
            {
                double wettedPerimeter, flowArea, topWidth;
                // Works on a local copy so the stored m_FlowDepth is left unchanged even when
                // clipped.
                double flowDepth = m_FlowDepth;

                //PipeArch Section has Max Depth = Rise
                if (m_FlowDepth > m_Rise / 12.0) //Depth is read in feet.
                {
                    // Depths above the crown are clipped to the rise in feet, e.g. 3.2 ft becomes
                    // 3.0 ft for a 36 in rise.
                    flowDepth = m_Rise / 12.0;
                }

                CalculateAREAAndWPGivenDepth(flowDepth, out wettedPerimeter, out flowArea, out topWidth);

                //compute radius
                double HydraulicRadius = flowArea / wettedPerimeter;

                //compute mannings v
                double Velocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, HydraulicRadius, m_KinematicViscosity, m_FrictionMethod);

                // Discharge is velocity times area at the clipped depth, with velocity from the
                // inherited slope, roughness, viscosity and friction method.
                double normalDischarge = Velocity * flowArea;

                return normalDischarge;

            }
            catch
            {
                return double.NaN;
            }

        }//end method

        //*****************************************************************************************
        public override double ComputeCriticalDepth()
        {

            //
            //---------------
            //COMPUTES CRITICAL DEPTH

            //-----------------------------------------------------------
            //     COMPUTE CRITICAL FLOW PIPE ARCH
            //-----------------------------------------------------------
            //
            try
            {

                // With a positive slope and a set discharge above the magnitude of the maximum
                // discharge, critical depth is reported as the full rise instead of being solved
                // for; a NaN maximum fails the comparison, so the solver still runs.
                double maxDischarge = this.ComputeMaxDischarge();

                if (m_ChannelSlope > 0 && m_FlowDischarge > System.Math.Abs(maxDischarge))
                {
                    return m_Rise / 12.0;
                }

                double criticalDepth = CalculateCriticalDepth(m_FlowDischarge);
                return criticalDepth;
            }
            catch
            {

                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public override double ComputeCriticalSlope()
        {

            //
            //---------------
            //COMPUTES CRITICAL SLOPE

            //*****************************************************************
            //      PIPE-ARCH DEPTH ANALYSIS
            //        COMPUTES CRITICAL SLOPE
            //*****************************************************************
            //
            try
            {

                double criticalDepth = ComputeCriticalDepth();

                double area, width, wettedPerimeter;
                // The first output is the wetted perimeter, so the variable named width holds it
                // and wettedPerimeter holds the top width; radius below is therefore area over
                // wetted perimeter.
                CalculateAREAAndWPGivenDepth(criticalDepth, out width, out area, out wettedPerimeter);

                // Velocity is the set discharge over the area at critical depth, and the friction
                // slope for that velocity and radius is returned as the critical slope.
                double V = this.FlowDischarge / area;
                double radius = area / width;

                return CalculateFrictionSlope(V, this.Roughness, radius, this.FrictionMethod, this.KinematicViscosity);

            }
            catch
            {

                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public override double ComputeFullDischarge()
        {
            //
            //*****************************************
            //          CALCULATE FULL DISCHARGE
            //*****************************************
            //
            try
            {

                // NOTE:
                // INSTREAM CALCULATE FULL DISCHARGE
                // OBTAIN AREA & WIDTH & QFULL IS COMPUTED
                // OTHERWISE, COMPUTE Q FOR ARBITRARILY SMALL JUST
                // LESS THAN FULL DEPTH
                // Determine full flow hydraulic radius or flow area or wetted perimeter.
                // =======================================================
                double area, width, wettedPerimeter;
                // With the rise in inches as the depth the whole outline is wetted, as in
                // CalculateFullPerimeter. The first output is the wetted perimeter, so the
                // variable named area carries the full wetted perimeter and width carries the
                // computed area.
                CalculateAREAAndWPGivenDepth(m_Rise, out area, out width, out wettedPerimeter);

                // The stored full area and that full wetted perimeter go to the inherited
                // full-discharge routine together with the rise, slope, roughness and friction
                // method.
                double Qfull = CalculateDischargeFull(  m_Rise,
                                                        m_FullAreaInSqFeet,
                                                        area,
                                                        m_ChannelSlope,
                                                        m_Roughness,
                                                        0,
                                                        m_FrictionMethod);

                return Qfull;
            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public override double ComputeMaxDischarge()
        {
            //
            //============================================
            //     COMPUTE Q AT MAX DEPTH
            //     FOR PIPE ARCH SECTION
            //============================================
            //
            try
            {
                // A rise not below the span returns NaN before the maximum-discharge depth is
                // sought.
                if (m_Rise >= m_Span)
                {
                    return double.NaN;
                }

                double flowArea, wettedPerimeter, topWidth;
                double DEPT2 = this.ComputeMaxDischargeDepth();

                // The first output lands in topWidth, so HR is area over wetted perimeter; the
                // maximum discharge is the velocity at that radius times the area at the
                // maximum-discharge depth.
                CalculateAREAAndWPGivenDepth(DEPT2, out topWidth, out flowArea, out wettedPerimeter);
                double HR = flowArea / topWidth;
                double maxDischarge = CalculateDischarge(CalculateVelocityGivenHydraulicRadius
                                    (m_ChannelSlope, m_Roughness, HR, m_KinematicViscosity, m_FrictionMethod), flowArea);

                return maxDischarge;
            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public void TestCompute100Flows(out Double[] Q_array, out double[] vel_array)
        {

            // Arrays hold 101 entries so index i maps to i percent of the rise, with index 0 fixed
            // at zero flow.
            Q_array = new Double[101];
            vel_array = new Double[101];
            Q_array[0] = 0;
            vel_array[0] = 0;

            for (int i = 1; i <= 100; i++)
            {
                // Example: a 36 in rise and i = 50 give a depth of 1.5 ft.
                double depthInFeet = i / 100.0 * (this.RiseInInches / 12.0);
                // FlowDepth is assigned before the two calls below, which read the stored depth;
                // the value assigned for i = 100, the full rise, is the one left behind.
                this.FlowDepth = depthInFeet;

                double Q = this.ComputeNormalDischargeGivenDepth();
                Q_array[i] = Q;

                double A = this.ComputeFlowAreaGivenDepth();
                // Velocity is the discharge over the area at the same depth; that discharge was
                // computed at the depth clipped to the rise.
                double V = CalculateVelocityGivenDischarge(Q, A);
                vel_array[i] = V;
            }

        }//end method
        //*****************************************************************************************
        protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
        {
            // Rise and span go in as stored, in inches, while the four arc lengths are converted
            // back to feet; all are passed as doubles, so later field changes do not reach a
            // function object already built.
            PipeArchMaxDischargeDepthFunction maxDischargeDepthFunction = 
                new PipeArchMaxDischargeDepthFunction(  m_Roughness,
                                                        m_KinematicViscosity,
                                                        m_ChannelSlope,
                                                        m_FrictionMethod,
                                                        m_Rise,
                                                        m_Span,
                                                        m_FullAreaInSqFeet,
                                                        m_BottomDistanceInInches / 12.0,
                                                        m_BottomRadiusInInches / 12.0,
                                                        m_CornerRadiusInInches / 12.0,
                                                        m_TopRadiusInInches / 12.0);

            return maxDischargeDepthFunction;
        }//end method
        //*****************************************************************************************
        public double ComputeNormalDepthConj()
        {
            // Uses the stored roughness, slope, discharge, viscosity and friction method; the
            // depth is searched for only between 98.5% and 99.99% of the rise.
            return CalculateNormalDepthConj(m_Roughness, m_ChannelSlope, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);

        }//end method
        //***********************************************************************************
        public override double ComputeNormalDepthGivenDischarge()
        {
            //
            //--------------------------
            //       COMPUTES NORMAL DEPTH GIVEN DISCHARGE
            //--------------------------
            //

            if (m_ChannelSlope <= 0)
            {
                return double.NaN;
            }

            if (m_Rise >= m_Span)
            {
                return double.NaN;
            }

            try
            {
                double maxDischarge = this.ComputeMaxDischarge();
                // Discharges above the maximum return NaN instead of being searched for; a NaN
                // maximum fails the comparison and the search proceeds.
                if (m_FlowDischarge > maxDischarge)
                {
                    return double.NaN;
                }
                // The bisection bracket ends at 99.9% of the maximum-discharge depth, so the depth
                // returned lies on the rising part of the discharge curve below that point.
                double normalDepth = CalculateDepth(m_Roughness, m_ChannelSlope, m_FlowDischarge, m_KinematicViscosity, m_FrictionMethod);
                return normalDepth;
            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public override double ComputeFlowAreaGivenDepth()
        {

            try
            {
                double W, A, WP;
                // W receives the wetted perimeter and WP the top width; only the area A is
                // returned.
                CalculateAREAAndWPGivenDepth(m_FlowDepth, out W, out A, out WP);
                return A;
            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public override double ComputeTopWidthGivenDepth()
        {
            // The stored depth in feet is passed, and the width comes from the instance geometry
            // through the shared area routine.
            double width = CalculateTopWidthGivenDepth( m_FlowDepth, 
                                                        m_BottomRadiusInInches, 
                                                        m_TopRadiusInInches, 
                                                        m_CornerRadiusInInches, 
                                                        m_Span);
            return width;
        }//end method
        //*****************************************************************************************
        public override double ComputeWettedPerimeterGivenDepth()
        {

            try
            {
                double W, A, WP;
                // Here the output names match their contents: WP gets the wetted perimeter in
                // feet.
                CalculateAREAAndWPGivenDepth(m_FlowDepth, out WP, out A, out W);
                return WP;
            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public override double ComputeSlopeFull()
        {
            try
            {
                double flowDischarge = m_FlowDischarge;

                // The full wetted perimeter comes from evaluating the geometry at the rise; the
                // full-flow slope then follows from the stored full area, that perimeter, the set
                // discharge and the roughness.
                double Pw = CalculateFullPerimeter(m_Rise, m_BottomRadiusInInches, m_TopRadiusInInches, m_CornerRadiusInInches, m_Span);

                double slopeFull = CalculateSlopeFull(m_Rise, m_FullAreaInSqFeet, Pw, flowDischarge, m_Roughness, 0.000010804, m_FrictionMethod);
                return slopeFull;
            }
            catch
            {
                return double.NaN;
            }

        }//end method
        //*****************************************************************************************
        public override double ComputeFullArea()
        {
            // Full area is the stored value, not derived from the arcs.
            double area = this.CalculateFullArea();
            return area;
        }//end method
        //*****************************************************************************************
        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
        	//Find Flow Area for given Depth i.e. A
        	//Find wettedPerimeter for given depth

            double A, W, WP;
            // Fallback radius is the full area over twice the span in feet: 22 sq ft and a 72 in
            // span give 12 × 22 / 144 ≈ 1.83 ft.
            double fullHydraulicRadius = 12.0 * m_FullAreaInSqFeet / (2.0 * m_Span);

            // The depth is compared with the stored rise less 0.0001; at or below that threshold
            // the radius is area over wetted perimeter from the geometry routine, otherwise the
            // fallback is returned. There is no catch here, so a rise not below the span throws to
            // the caller.
            if (depth <= m_Rise - 0.0001) //Small Gap to deal with radical difference in values.
            {
                CalculateAREAAndWPGivenDepth(depth, out WP, out A, out W);
                fullHydraulicRadius = A / WP;
            }
            return fullHydraulicRadius;

        }//end method
        //*****************************************************************************************
        #region private methods
        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
        {

            double lowerLimit, upperLimit;
            // The depth function carries rise and span as stored and the arc lengths in feet, with
            // the discharge, slope, roughness and viscosity passed in.
            PipeArchDepthFunction func = new PipeArchDepthFunction(      m_Rise,
                                                                        m_Span,
                                                                        m_FullAreaInSqFeet,
                                                                        m_BottomDistanceInInches / 12.0,
                                                                        m_BottomRadiusInInches / 12.0,
                                                                        m_CornerRadiusInInches / 12.0,
                                                                        m_TopRadiusInInches / 12.0,
                                                                        frictionMethod,
                                                                        discharge,
                                                                        frictionSlope,
                                                                        roughness,
                                                                        kinematicViscosity);

            // The lower limit is 0.1% of the rise in feet and the upper limit 99.9% of the
            // maximum-discharge depth; a 36 in rise gives 0.003 ft, and a 2.8 ft maximum-discharge
            // depth gives 2.7972 ft.
            ZeroBracket zeroBracket = new ZeroBracket(func);

            //Approx depth for Q=0 when slope = 0.
            lowerLimit = m_Rise / 12.0 * 0.001;

            //Upper limit just below the max discharge depth
            upperLimit = this.ComputeMaxDischargeDepth() * 0.999;

            //assign the min and max values for the zero bracket instance
            zeroBracket.AssignMinMax(lowerLimit, upperLimit);

            return zeroBracket;
        }//end method
        //*******************************************************************************************
        private ZeroBracket BracketConjDepth(double roughness, double frictionSlope, double discharge, double kinematicViscosity, Syrofen.Hydraulics.FrictionMethods.IFrictionMethod frictionMethod)
        {

            double lowerLimit, upperLimit;
            PipeArchDepthFunction func = new PipeArchDepthFunction(       m_Rise,
                                                                        m_Span,
                                                                        m_FullAreaInSqFeet,
                                                                        m_BottomDistanceInInches / 12.0,
                                                                        m_BottomRadiusInInches / 12.0,
                                                                        m_CornerRadiusInInches / 12.0,
                                                                        m_TopRadiusInInches / 12.0,
                                                                        frictionMethod,
                                                                        discharge,
                                                                        frictionSlope,
                                                                        roughness,
                                                                        kinematicViscosity);

            ZeroBracket zeroBracket = new ZeroBracket(func);

            //Approx depth as close to rise
            lowerLimit = this.RiseInInches / 12.0 * 0.985;

            // Confining the bracket to 98.5%–99.99% of the rise keeps the search near the crown; a
            // 48 in rise gives 3.94 to 3.9996 ft.
            upperLimit = this.RiseInInches / 12.0 * 0.9999;

            //assign the min and max values for the zero bracket instance
            zeroBracket.AssignMinMax(lowerLimit, upperLimit);

            return zeroBracket;
        }//end method
        //*******************************************************************************************
        private ZeroBracket BracketCriticalDepth(double discharge)
        {

            double lowerLimit, upperLimit, MinSafeDepth, MaxSafeDepth;

            PipeArchSectionCriticalDepthFunction func =
                    new PipeArchSectionCriticalDepthFunction(   discharge,
                                                                m_Rise,
                                                                m_Span,
                                                                m_FullAreaInSqFeet,
                                                                m_BottomDistanceInInches / 12.0,
                                                                m_BottomRadiusInInches / 12.0,
                                                                m_CornerRadiusInInches / 12.0,
                                                                m_TopRadiusInInches / 12.0);

            ZeroBracket zeroBracket = new ZeroBracket(func);

            // Example: a 36 in rise gives a gap of 0.15 ft and a centre of 1.5 ft.
            double Gap = m_Rise / 12.0 / 20.0;
            // Both safe limits come from inherited helpers given the half-rise centre and the 5%
            // gap.
            MinSafeDepth = MinimumSafeDepthBracket(m_Rise / 12.0 / 2.0, Gap);
            MaxSafeDepth = MaximumSafeDepthBracket(m_Rise / 12.0 / 2.0, Gap);
            double wettedPerimeter, flowArea, topWidth;

            // The Froude number at half the rise, for the given discharge, decides the bracket:
            // above 1 the narrower safe bracket around half the rise is used.
            CalculateAREAAndWPGivenDepth(m_Rise / 12.0 / 2.0, out wettedPerimeter, out flowArea, out topWidth); 
            double FrNum = CalculateFroudeNumberGivenDepth(    m_Rise / 12.0 / 2.0,
                                                                discharge,
                                                                topWidth,
                                                                flowArea);

            if (FrNum > 1)
            {
                zeroBracket.AssignMinMax(MinSafeDepth, MaxSafeDepth);
            }
            else
            {
                // Otherwise the search spans the whole depth, from zero to the rise in feet, e.g.
                // 0 to 3.0 ft for a 36 in rise.
                zeroBracket.AssignMinMax(0.0, m_Rise / 12.0);
            }
            return zeroBracket;

        }//end method
        //*******************************************************************************************
        #endregion private methods
        //*******************************************************************************************



    }//end class
}//end namespace
