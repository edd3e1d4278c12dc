/*
 * Models an elliptical closed conduit for uniform-flow work: partial and full flow area, wetted
 * perimeter, top width, discharge, normal, conjugate and critical depth, and slope. Area and top
 * width come from closed-form ellipse geometry, while partial wetted perimeter comes from degree-4
 * polynomials fitted to a chord-summed arc length, split into lower, middle and upper bands of
 * relative depth and cached lazily per instance. Root searches use RootFindBrent over brackets
 * built here, and the depth of maximum discharge comes from a golden-section search whose function
 * is built from instance fields. CalculateDepthAtMaxDischarge writes its arguments into those
 * fields, and several other Calculate methods call it, so calling them changes what the
 * parameterless Compute methods see later.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.NumericalMethods.DataModeling;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Depths are measured up from the invert, 0 at the bottom of the ellipse and Rise at the
    /// crown; the geometry helpers place the centre at the origin and shift by half the rise.
    /// </summary>
    public class EllipseSection : ClosedSection, IConvergingTopClosedSection
    {
        #region Initialization

        /// <summary>
        /// Segment count for the low-resolution coefficient set and for the set built in
        /// CalculateWettedPerimeterGivenDepth, whose middle band uses a fifth of it, 10 segments.
        /// </summary>
        public const int NUMBER_OF_SAMPLES = 50;
        /// <summary>
        /// Band width for the high-resolution fits: relative depth up to 0.002 uses the lower fit,
        /// 0.998 and above the upper fit, everything between the middle fit.
        /// </summary>
        public const double UPPER_LOWER_HIGH_THRESHOLD = 0.002;
        /// <summary>
        /// Band width for the low-resolution and _WP fits, so the lower band covers relative depth
        /// 0 to 0.02 and the upper band 0.98 to 1.
        /// </summary>
        public const double UPPER_LOWER_THRESHOLD = 0.02;

        /// <summary>
        /// High-resolution fits from 1000 segments, built by Init_PolynomialCoefficients; read them
        /// through the lazy properties below so a null field triggers the build.
        /// </summary>
        private double[] m_LowerPolyCoefficients_HighPoints = null;
        private double[] m_MiddlePolyCoefficients_HighPoints = null;
        private double[] m_UpperPolyCoefficients_HighPoints = null;

        /// <summary>
        /// Low-resolution fits from NUMBER_OF_SAMPLES segments; only the slope-given-velocity
        /// bracket reads them.
        /// </summary>
        private double[] m_LowerPolyCoefficients_LowPoints = null;
        private double[] m_MiddlePolyCoefficients_LowPoints = null;
        private double[] m_UpperPolyCoefficients_LowPoints = null;

        /// <summary>
        /// Each is built on its first use inside CalculateWettedPerimeterGivenDepth from the rise
        /// and span of that call, then reused by every later call on this instance whatever rise
        /// and span those calls pass.
        /// </summary>
        private double[] m_LowerPolyCoefficients_WP = null;
        private double[] m_MiddlePolyCoefficients_WP = null;
        private double[] m_UpperPolyCoefficients_WP = null;

        /// <summary>
        /// Cached depth of maximum discharge, NaN meaning not yet computed.
        /// CalculateDepthAtMaxDischarge overwrites it on every call, whatever arguments it
        /// receives.
        /// </summary>
        private double m_DepthOfMaxDischarge_ft = double.NaN;

        /// <summary>
        /// Each of these six properties returns its field after running Init_PolynomialCoefficients
        /// if the field is null; that call fills both resolution sets from the m_Rise and m_Span
        /// current at that moment, and nothing here rebuilds them if those fields change
        /// afterwards.
        /// </summary>
        private double[] LowerPolyCoeff_HighRes
        {
            get
            {
                if (m_LowerPolyCoefficients_HighPoints == null)
                {
                    Init_PolynomialCoefficients();
                }
                return m_LowerPolyCoefficients_HighPoints;
            }
        }

        private double[] LowerPolyCoeff_LowRes
        {
            get
            {
                if (m_LowerPolyCoefficients_LowPoints == null)
                {
                    Init_PolynomialCoefficients();
                }
                return m_LowerPolyCoefficients_LowPoints;
            }
        }

        private double[] MiddlePolyCoeff_HighRes
        {
            get
            {
                if (m_MiddlePolyCoefficients_HighPoints == null)
                {
                    Init_PolynomialCoefficients();
                }
                return m_MiddlePolyCoefficients_HighPoints;
            }
            
        }

        private double[] MiddlePolyCoeff_LowRes
        {
            get
            {
                if (m_MiddlePolyCoefficients_LowPoints == null)
                {
                    Init_PolynomialCoefficients();
                }
                return m_MiddlePolyCoefficients_LowPoints;
            }

        }

        private double[] UpperPolyCoeff_HighRes
        {
            get
            {
                if (m_UpperPolyCoefficients_HighPoints == null)
                {
                    Init_PolynomialCoefficients();
                }
                return m_UpperPolyCoefficients_HighPoints;
            }
        }

        private double[] UpperPolyCoeff_LowRes
        {
            get
            {
                if (m_UpperPolyCoefficients_LowPoints == null)
                {
                    Init_PolynomialCoefficients();
                }
                return m_UpperPolyCoefficients_LowPoints;
            }
        }

        #endregion

        /// <summary>
        /// A zero-sized section; CalculateSlopeGivenVelocity throws for it until real dimensions
        /// are stored, because it rejects a non-positive rise or span.
        /// </summary>
        public EllipseSection()
            : this(0, 0)
        {
        }

        /// <param name="Span">Maximum diameter</param>
        /// <param name="Rise">Diameter in the Vertical</param>
        public EllipseSection(double Span, double Rise)
        {
            // These are the dimensions Init_PolynomialCoefficients fits against on first property
            // access, unless m_Rise and m_Span are changed before then.
            this.m_Span = Span;
            this.m_Rise = Rise;
            this.m_SectionType = Syrofen.Hydraulics.UniformFlowSections.SectionType.Elliptical;

            //Add the size data
            m_SizeData.Add(this.m_Span);
            // Span goes into m_SizeData first and Rise second.
            m_SizeData.Add(this.m_Rise);

            m_LowerPolyCoefficients_HighPoints = null;
            m_MiddlePolyCoefficients_HighPoints = null;
            m_UpperPolyCoefficients_HighPoints = null;

            m_LowerPolyCoefficients_LowPoints = null;
            m_MiddlePolyCoefficients_LowPoints = null;
            m_UpperPolyCoefficients_LowPoints = null;


        }

        /// <summary>
        /// Returns the depth of maximum discharge as a fraction of Rise, e.g. 3.75 in a rise of 4
        /// gives 0.9375. It uses the cached depth from ComputeMaxDischargeDepth, so the value
        /// reflects whatever slope and roughness were in the fields when that cache was filled.
        /// </summary>
        public double ComputeMaxDischargeDepthFactor()
        {
            double depthOfMaxDischarge_ft = ComputeMaxDischargeDepth();
            if (double.IsNaN(depthOfMaxDischarge_ft))
            {
                // A NaN search result is reported as the fixed fraction 0.9999.
                return 0.9999;
            }
            return depthOfMaxDischarge_ft / Rise;
        }

            public override double ComputeSlopeGivenVelocity(double velocity)
        {
            // Reads roughness, discharge, viscosity and friction method from the instance and
            // hands them to the parameterised version.
            return CalculateSlopeGivenVelocity(Roughness, velocity, Rise, Span, FlowDischarge, KinematicViscosity, FrictionMethod);
            
        }

        /// <summary>
        /// Throws when either dimension is not positive; otherwise Brent's method searches for the
        /// slope to tolerance 0.00019.
        /// </summary>
        public double CalculateSlopeGivenVelocity(double roughness, double velocity, double rise, double span, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            if (span <= 0 || rise <= 0)
            {
                throw new Exception("Rise and Span must be greater than zero.");
            }

            RootFindBrent solver = RootFindBrent.Instance;
            double slopeGivenVelocity_ft_ft = double.NaN;
            try
            {
                // Any exception thrown while building the bracket or solving ends the method with
                // NaN rather than propagating.
                slopeGivenVelocity_ft_ft = solver.Solve(BracketSlopeGivenVelocity(roughness, velocity, rise, span, discharge, kinematicViscosity, frictionMethod), 0.00019);
            }
            catch (Exception e)
            {
                return double.NaN;
            }

            return slopeGivenVelocity_ft_ft;
        }

        /// <summary>
        /// The search runs from the full-flow slope up to a slope of 1, using the low-resolution
        /// fits with their matching 0.02 band width.
        /// </summary>
        private ZeroBracket BracketSlopeGivenVelocity(double roughness, double velocity, double rise, double span, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod)
        {
            double MaxSearchBoundForSlope;
            double MinSearchBoundForSlope;
            EllipseSlopeGivenVelocityFunction slopeFunction = new EllipseSlopeGivenVelocityFunction(span, rise, frictionMethod, discharge, velocity, roughness, kinematicViscosity, UPPER_LOWER_THRESHOLD, LowerPolyCoeff_LowRes, MiddlePolyCoeff_LowRes, UpperPolyCoeff_LowRes);
            ZeroBracket bracket = new ZeroBracket(slopeFunction);
            // ComputeSlopeFull reads m_Rise, m_Span, m_FlowDischarge and the other instance
            // fields, not the arguments of this method, so the lower bound always reflects the
            // instance's own section.
            double computedSlopeFull = ComputeSlopeFull();
            MinSearchBoundForSlope = computedSlopeFull;
            MaxSearchBoundForSlope = 1;
            bracket.AssignMinMax(MinSearchBoundForSlope, MaxSearchBoundForSlope);

            return bracket;
        }

        /// <summary>
        /// Pi times the two semi-axes: rise 4 and span 6 give pi * 2 * 3, about 18.85.
        /// </summary>
        public double CalculateFullArea(double rise, double span)
        {
            double a = rise / 2;
            double b = span / 2;
            return (Math.PI) * a * b;
        }

        /// <summary>
        /// Closed-form area of the ellipse segment below the given depth: a circle segment of
        /// diameter rise stretched horizontally by span / rise. With rise 4 and span 6, depth 0
        /// gives asin(-1), so the first term cancels the third and the area is 0; depth 2 gives (0
        /// + 0 + 16 pi) * 1.5 / 8 = 3 pi, half the full 6 pi; depth 4 gives 6 pi.
        /// </summary>
        public double CalculateFlowAreaGivenDepth(double depth, double rise, double span)
        {
            double area = double.NaN;
            depth = depth > rise ? rise : depth; // Can't be more than the rise obviously.
            double div = (2 * depth - rise) / rise; // Division factor
            double asinDiv = Math.Asin(div); // ASIN component of equation
            double a = 2 * asinDiv * Math.Pow(rise, 2); // First term in numerator
            double b = 4 * (2 * depth - rise) * Math.Sqrt(-depth * (depth - rise)); // Second term in numerator
            double c = (rise * rise) * Math.PI; // Third term in numerator
            double numerator = (a + b + c) * (span / rise) / 8; // Final shabang
            area = numerator; // Full Equasion

            // A negative depth pushes the arcsine argument below -1 and the square-root argument
            // below 0, and the resulting NaN is reported as zero area.
            if (double.IsNaN(area))
            {
                return 0;
            }
            return area;
        }

        /// <summary>
        /// Approximation for the perimeter of an ellipse
        /// </summary>
        /// <param name="rise">Critical dimension</param>
        /// <param name="span">Non-Critical dimension</param>
        /// <returns></returns>
        public double CalculateFullWettedPerimeter(double rise, double span)
        {
            // Semi-axes are half the span and half the rise. For rise = span = 2 it gives 2 pi,
            // the exact circle; for rise 2 and span 4 it gives 2 pi * sqrt(2.5), about 9.93.
            double a = span / 2;
            double b = rise / 2;
            double perimeter = Math.PI * 2 * Math.Sqrt((0.5) * (a * a + b * b)); // Root-mean-square radius approximation
            return perimeter;
        }
        
        /// <summary>
        /// Returns a perimeter length in the units of rise and span, because each fit was made to
        /// cumulative arc length, not to a ratio. Relative depth is clipped to 1 above the crown
        /// and exactly 0 returns 0. The band is chosen by relative depth, its fit built and cached
        /// on first use, and a NaN evaluation falls back to a freshly fitted full-range polynomial.
        /// </summary>
        public double CalculateWettedPerimeterGivenDepth(double depth, double rise, double span)
        {
            double relativeDepthFactor = 0;
            relativeDepthFactor = depth <= rise ? depth / rise : 1;

            double[] a;
            double upperLowerThreshold = UPPER_LOWER_THRESHOLD;
            int num = NUMBER_OF_SAMPLES;
            if (relativeDepthFactor == 0) // If the depth is 0
            {
                return relativeDepthFactor; // Return PerimeterFactor = 0
            }
            // Lower band: (int)(50 * 0.02) is 1, which keeps fewer than four points, so
            // CalculateCoefficientsWithinRange repeats the sampling at 20 times the resolution.
            // The relative depth is then divided by the band width, e.g. 0.01 becomes 0.5.
            if (relativeDepthFactor <= upperLowerThreshold) // If it's lower than the IndexLowerThreshold
            {
                if (m_LowerPolyCoefficients_WP == null)
                {
                    m_LowerPolyCoefficients_WP = CalculateCoefficientsWithinRange(rise, span, 0, (int)(num * upperLowerThreshold), num);
                }
                a = m_LowerPolyCoefficients_WP; // Assign coefficients to low coefficient rank
                relativeDepthFactor = relativeDepthFactor / upperLowerThreshold; // Divide PerimeterFactor by upper low threshold
            }
            else if (relativeDepthFactor >= (1 - upperLowerThreshold)) // If it's higher than the IndexUpperThreshold
            {
                if (m_UpperPolyCoefficients_WP == null)
                {
                    m_UpperPolyCoefficients_WP = CalculateCoefficientsWithinRange(rise, span, (int)(num * (1 - upperLowerThreshold)), num, num);
                }
                a = m_UpperPolyCoefficients_WP;
                // Upper band: the distance above 0.98 is divided by the band width, so relative
                // depth 0.99 becomes 0.5 and a depth at or above the crown becomes 1.
                relativeDepthFactor = (relativeDepthFactor - (1 - upperLowerThreshold)) / upperLowerThreshold;
            }
            else
            {
                if (m_MiddlePolyCoefficients_WP == null)
                {
                    // The middle fit spans relative depth 0 to 1 with num / 5 = 10 segments and is
                    // evaluated at the unscaled relative depth.
                    m_MiddlePolyCoefficients_WP = CalculateCoefficients(rise, span, num / 5);
                }
                
                a = m_MiddlePolyCoefficients_WP;
            }

            Polynomial poly = new Polynomial(a); // Initialize polynomial using low IndexLower coefficients
            double perimFactor = poly.FGivenX(relativeDepthFactor); // Get the relative flow area
            if (double.IsNaN(perimFactor)) // Return if it's a Nan
            {
                // The fallback ignores the cached fits and refits on every call; it can itself
                // return NaN.
                return CalculateWettedPerimeterGivenDepthWithMoreSegments(depth, rise, span);
            }
            return perimFactor;
        }

        /// <summary>
        /// Same banding as CalculateWettedPerimeterGivenDepth, but the caller supplies the band
        /// width and the three arrays, so they need to come from fits made with that same width.
        /// Span is not needed because it is built into the coefficients, and here a NaN evaluation
        /// returns 0 instead of refitting.
        /// </summary>
        public double CalculateWettedPerimeterGivenCoefficients(double depth, double rise, double upperLowerThreshold, 
            double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients)
        {
            double relativeDepthFactor = 0;
            relativeDepthFactor = depth <= rise ? depth / rise : 1;

            if (relativeDepthFactor == 0) // If the depth is 0
            {
                return relativeDepthFactor; // Return PerimeterFactor = 0
            }
            double[] a;
            if (relativeDepthFactor <= upperLowerThreshold) // If it's lower than the IndexLowerThreshold
            {
                a = lowerCoefficients; // Assign coefficients to low coefficient rank
                relativeDepthFactor = relativeDepthFactor/upperLowerThreshold; // Divide PerimeterFactor by upper low threshold
            }
            else if (relativeDepthFactor >= (1 - upperLowerThreshold)) // If it's higher than the IndexUpperThreshold
            {
                a = upperCoefficients;
                relativeDepthFactor = (relativeDepthFactor - (1 - upperLowerThreshold)) / upperLowerThreshold;
            }
            else
            {
                a = middleCoefficients;
            }

            Polynomial poly = new Polynomial(a); // Initialize polynomial using low IndexLower coefficients
            double perimFactor = poly.FGivenX(relativeDepthFactor); // Get the relative flow area
            if (double.IsNaN(perimFactor)) // Return if it's a Nan
            {
                return 0;
            }
            return perimFactor;
        }

        /// <summary>
        /// Walks up from the invert in steps of precision, adding twice the chord from the previous
        /// right-side point to the next, so the sum approximates the wet arc on both sides. Heights
        /// tried are 0, precision, 2 * precision and so on while below depth: depth 0.5 with
        /// precision 0.25 sums chords only up to height 0.25. Precision must be positive; with zero
        /// the counter never reaches a positive depth.
        /// </summary>
        public double CalculateWettedPerimeterGivenPrecision(double depth, double rise, double span, double precision)
        {
            if (rise < 0)
            {
                return 0;
            }
            double a, b, y;
            b = rise / 2;
            a = span / 2;
            double yi = -b;
            double yitemp = 0;
            double q = 0;
            double WettedPerim = 0;
            Point Lmost = new Point(0, yi); // The leftmost wet point at the bottom of the shape always has an x position of 0.  Initialize the point with its y position.
            // The first pass, at height 0, lands on the starting point itself and adds a
            // zero-length chord.
            for (; yitemp < depth; yitemp = yitemp + precision)
            {
                yi = -b + yitemp;
                y = getX(yi, a, b); // Solve for the x position of the ellipse using the y position
                Point Rx2 = new Point(y, yi); // The rightmost point at an increment of the given precision from the leftmost point
                q = Distance(Rx2, Lmost); // Take the distance between the right and leftmost points
                WettedPerim = WettedPerim + 2 * (q); // Distance of hypotenuse times two (reflect to see why)
                Lmost = Rx2; // End of the loop, so if the loop repeats, we need to move Rx2 to become Lmost
            }
            if (double.IsNaN(WettedPerim))
            {
                return 0;
            }
            return WettedPerim;
        }

        /// <summary>
        /// Converts to inches, finds the horizontal half-width at the water surface from its
        /// vertical distance to the centre, doubles it and converts back, so the result is in the
        /// input unit. Rise 4, span 6, depth 2: offset 0, half-width 36 inches, top width 6, the
        /// full span. At depth 0 or at the crown the offset equals the half-rise and the width is
        /// 0.
        /// </summary>
        public double CalculateTopWidthGivenDepth(double depth, double rise, double span)
        {
            double topWidth = double.NaN;

            double y3 = depth * 12; // Convert to inches
            double aflr = rise * 12;
            double afls = span * 12;
            double aflrHalf = aflr / 2;
            double aflsHalf = afls / 2;

            // Both branches pass the absolute distance of the surface from the centre line, so
            // depths d and rise - d give the same width; above the crown sqrtSafely turns the
            // negative root into a width of 0.
            if (y3 > aflrHalf)
            {
                topWidth = 2 * (this.x1UsingY(y3 - aflrHalf, aflrHalf, aflsHalf)) / 12;
            }
            else
            {
                topWidth = 2 * (this.x1UsingY(aflrHalf - y3, aflrHalf, aflsHalf)) / 12;
            }

            if (double.IsNaN(topWidth)) // Should have never happened
            {
                return 0;
            }
            return topWidth;
        }

        /// <summary>
        /// Brent search, tolerance 0.001, for the normal depth on the branch below the depth of
        /// maximum discharge, using the supplied coefficient set. A non-positive slope returns 0
        /// and a non-positive span throws. Building the bracket calls CalculateDepthAtMaxDischarge,
        /// which writes rise, span, slope, roughness, friction method and viscosity into the
        /// instance fields and replaces the cached depth.
        /// </summary>
        public double CalculateDepth(double roughness, double frictionSlope, double span, double rise, double discharge, double kinematicViscosity, 
            double upperLowerThreshold, double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients, IFrictionMethod frictionMethod)
        {
            if (span <= 0)
            {
                throw new Exception("span must be greater than zero.");
            }

            if (frictionSlope <= 0)
            {
                return 0;
            }

            RootFindBrent solver = RootFindBrent.Instance;

            return solver.Solve(BracketDepth(roughness, frictionSlope, span, rise, discharge, kinematicViscosity, upperLowerThreshold, lowerCoefficients, middleCoefficients, upperCoefficients, frictionMethod), 0.001);
        }

        /// <summary>
        /// Brent search for critical depth to tolerance 0.001, with zero discharge returning 0. The
        /// depth argument only seeds the bracket.
        /// </summary>
        public double CalculateCriticalDepth(double depth, double discharge, double topWidth, double span, double rise)
        {
            if (discharge == 0)
            {
                return 0;
            }

            // A NaN or zero seed, such as a failed normal-depth result, becomes 1, so the bracket
            // half-width depth / 20 is a real, non-zero number.
            if (double.IsNaN(depth) || depth == 0)
            {
                depth = 1;
            }

            RootFindBrent solver = RootFindBrent.Instance;
            return solver.Solve(BracketCriticalDepth(depth, discharge, topWidth, span, rise), 0.001);
        }


        /// <summary>
        /// Full-flow discharge. The cumulative perimeter fit is read at half the rise and doubled,
        /// because the ellipse is symmetric about its horizontal axis and the arc up to the centre
        /// is half the whole. Hydraulic radius flowArea / perimeter feeds the friction method for
        /// velocity.
        /// </summary>
        public double CalculateDischargeFullEllipse(double flowArea, double depth, double rise, double span, 
            double frictionSlope, double roughnessCoefficient, double frictionfactor, IFrictionMethod frictionMethod, 
            double kinematicViscosity,
            double upperLowerThreshold, double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients)
        {
            double wetPerimeter = CalculateWettedPerimeterGivenCoefficients(rise / 2, rise, upperLowerThreshold, lowerCoefficients, middleCoefficients, upperCoefficients);
            wetPerimeter = 2 * wetPerimeter;
            double velocity = frictionMethod.SolveForVelocity(frictionSlope, roughnessCoefficient, flowArea / wetPerimeter, kinematicViscosity);

            // Test to see if it's reverse flow and dump out if necessary.
            double tempdir = 0;

            // The product is multiplied by the sign of the slope, +1, -1 or 0, so a zero slope
            // gives 0 and a negative slope a negative discharge.
            if (frictionSlope > 0)
            {
                tempdir = 1;
            }
            else if (frictionSlope < 0)
            {
                tempdir = -1;
            }

            if (velocity == 0)
            {
                return 0;
            }

            return velocity * flowArea * tempdir;
        }
        
        /// <summary>
        /// Chains the depth of maximum discharge from the high-resolution fits, then area and
        /// perimeter at that depth, hydraulic radius, velocity and Q = V * A. The perimeter here
        /// comes from CalculateWettedPerimeterGivenDepth and its 50-sample fits, not the
        /// high-resolution set, and the depth search writes the arguments into the instance fields.
        /// </summary>
        public double CalculateMaxDischarge(double rise, double span, 
            double frictionSlope, double roughnessCoefficient, IFrictionMethod frictionMethod, double kinematicViscocity)
        {

            double depthAtMaxDischarge = CalculateDepthAtMaxDischarge(rise, span, frictionSlope, roughnessCoefficient, frictionMethod, kinematicViscocity,
                UPPER_LOWER_HIGH_THRESHOLD, LowerPolyCoeff_HighRes, MiddlePolyCoeff_HighRes, UpperPolyCoeff_HighRes);
            double flowAreaAtMaxDischarge = CalculateFlowAreaGivenDepth(depthAtMaxDischarge, rise, span);
            double WettedPerimeterAtMaxDischarge = CalculateWettedPerimeterGivenDepth(depthAtMaxDischarge, rise, span);
            double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowAreaAtMaxDischarge, WettedPerimeterAtMaxDischarge);
            double velocity = CalculateVelocityGivenHydraulicRadius(frictionSlope, roughnessCoefficient, hydraulicRadius, kinematicViscocity, frictionMethod);

            double maxDischarge = CalculateDischarge(velocity, flowAreaAtMaxDischarge);
            return maxDischarge;
            
        }

        /// <summary>
        /// Returns the cached depth when there is one; otherwise runs the search from the current
        /// instance fields. No method here sets the cache back to NaN, so a later change of slope
        /// or roughness is seen only after something calls CalculateDepthAtMaxDischarge again.
        /// </summary>
        public override double ComputeMaxDischargeDepth()
        {
            if (!double.IsNaN(m_DepthOfMaxDischarge_ft))
                return m_DepthOfMaxDischarge_ft;
            m_DepthOfMaxDischarge_ft = CalculateDepthAtMaxDischarge(m_Rise, m_Span,
                                                                    m_FrictionSlope, m_Roughness, m_FrictionMethod,
                                                                    m_KinematicViscosity,
                                                                    UPPER_LOWER_HIGH_THRESHOLD, LowerPolyCoeff_HighRes,
                                                                    MiddlePolyCoeff_HighRes, UpperPolyCoeff_HighRes);
            return m_DepthOfMaxDischarge_ft;
        }
        
        /// <summary>
        /// Copies its arguments into the instance fields before building the bracket;
        /// InitiateMaxDischargeDepthFunction reads those same six fields, so afterwards they
        /// describe the section last searched. The golden-section search starts from 0.001 and its
        /// X becomes the new cached depth.
        /// </summary>
        public double CalculateDepthAtMaxDischarge(double rise, double span, 
            double frictionSlope,
            double roughnessCoefficient, IFrictionMethod frictionMethod, double kinematicViscocity,
            double upperLowerThreshold, double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients)
        {
            m_Rise = rise;
            m_Span = span;
            m_FrictionSlope = frictionSlope;
            m_Roughness = roughnessCoefficient;
            m_FrictionMethod = frictionMethod;
            m_KinematicViscosity = kinematicViscocity;

            double initialGuessForXMax = 0.001;
            MaximumBracket averageAreaFunction = BracketMaxDischargeDepthFunction();
            m_DepthOfMaxDischarge_ft = GoldenSectionSearch.Solve(averageAreaFunction, initialGuessForXMax).X;
            
            return m_DepthOfMaxDischarge_ft;
        }

        /// <summary>
        /// Built from the instance fields at the moment of the call, so it reflects whatever
        /// CalculateDepthAtMaxDischarge or other code last stored there.
        /// </summary>
        protected override MaxDischargeDepthFunction InitiateMaxDischargeDepthFunction()
        {
            return new EllipseMaxDischargeDepthFunction(m_Roughness, m_KinematicViscosity, m_FrictionSlope,
                                                        m_FrictionMethod, m_Rise, m_Span);
        }


        /// <summary>
        /// Conjugate normal depth, above the depth of maximum discharge, for a flow between the
        /// full-flow and maximum discharges. Both limits are computed first, even when the flow is
        /// then rejected, and computing the maximum writes m_ChannelSlope into m_FrictionSlope
        /// along with the other fields.
        /// </summary>
        public double ComputeNormalDepthConjGivenDischarge()
        {
            double maxDischarge = ComputeMaxDischarge();
            double fullDischarge = ComputeFullDischarge();

            if (m_FlowDischarge <= 0)
            {
                return double.NaN;
            }

            // A flow is solved only when it lies more than 0.003 inside both limits: with full 10
            // and maximum 10.5, only 10.003 to 10.497 is accepted, anything else gives NaN.
            if (m_FlowDischarge > maxDischarge - 0.003)
            {
                return double.NaN;
            }

            if (m_FlowDischarge < fullDischarge + 0.003)
            {
                return double.NaN;
            }

            // The bracket is made of depths, from the depth of maximum discharge to 0.997 of the
            // rise, so the result is a depth in the units of rise.
            double depthRatio = CalculateEllipseNormalDepthConjugateImpl(m_Rise, m_Span,
                                                              m_ChannelSlope, m_Roughness, m_FrictionMethod,
                                                              m_KinematicViscosity,
                                                              UPPER_LOWER_HIGH_THRESHOLD, LowerPolyCoeff_HighRes,
                                                              MiddlePolyCoeff_HighRes, UpperPolyCoeff_HighRes, m_FlowDischarge);

            return depthRatio;

        }

        /// <summary>
        /// Throws for a non-positive rise or span, then runs Brent's method to tolerance 1e-4.
        /// </summary>
        public double CalculateEllipseNormalDepthConjugateImpl(double rise, double span, double frictionSlope, double roughnessCoefficient, IFrictionMethod frictionMethod,
            double kinematicViscocity, 
            double upperLowerThreshold, double[] lowerCoefficients,
            double[] middleCoefficients, double[] upperCoefficients, double discharge)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (span <= 0)
            {
                throw new Exception("Span must be greater than zero.");
            }

            RootFindBrent solver = RootFindBrent.Instance;
            return solver.Solve(
                                    BracketConjugateDepth(rise, span, frictionSlope, roughnessCoefficient,
                                                          frictionMethod, kinematicViscocity, upperLowerThreshold,
                                                          lowerCoefficients, middleCoefficients, upperCoefficients,
                                                          discharge), 1.0E-04);
        }

        private ZeroBracket BracketConjugateDepth(double rise, double span, double frictionSlope, double roughnessCoefficient, IFrictionMethod frictionMethod,
            double kinematicViscocity,
            double upperLowerThreshold, double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients, double discharge)
        {

            double MaxSearchBoundForDepth;
            double MinSearchBoundForDepth;
            EllipseDepthFunction depthFunction = new EllipseDepthFunction(span, rise, frictionMethod, discharge, frictionSlope, roughnessCoefficient, kinematicViscocity,
                                                                          upperLowerThreshold, lowerCoefficients, middleCoefficients, upperCoefficients);
            ZeroBracket bracket = new ZeroBracket(depthFunction);
            // The lower bound is the depth of maximum discharge, recomputed here and written into
            // the instance fields; the upper bound stops short of the crown at 0.997 of the rise,
            // 3.988 for a rise of 4.
            MinSearchBoundForDepth = CalculateDepthAtMaxDischarge(rise, span,
                                                                  frictionSlope, roughnessCoefficient,
                                                                  frictionMethod, kinematicViscocity, upperLowerThreshold,
                                                                  lowerCoefficients, middleCoefficients,
                                                                  upperCoefficients);
            MaxSearchBoundForDepth = rise * 0.997;
            bracket.AssignMinMax(MinSearchBoundForDepth, MaxSearchBoundForDepth);
            return bracket;

        }

        /// <summary>
        /// Uses the current m_FlowDepth and m_ChannelSlope. At zero depth both area and perimeter
        /// are 0, so the hydraulic radius is 0 / 0, NaN.
        /// </summary>
        public override double ComputeNormalDischargeGivenDepth()
        {
            double fa = CalculateFlowAreaGivenDepth(m_FlowDepth, m_Rise, m_Span);
            double wp = CalculateWettedPerimeterGivenDepth(m_FlowDepth, m_Rise, m_Span);
            double r = fa / wp; // Compute Hydraulic Radius
            double vel = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, m_Roughness, r, m_KinematicViscosity, m_FrictionMethod); // Iterate Velocity
            double Q = vel * fa; // Compute Q
            return Q;
        }

        public override double ComputeFullDischarge()
        {
            double flowArea = CalculateFullArea(m_Rise, m_Span);
            // Depth and rise are both m_Rise, roughness fills both roughness arguments, and the
            // perimeter comes from the high-resolution fits.
            double fullDischarge = CalculateDischargeFullEllipse(flowArea, // flow Area
                                                                 m_Rise, // Depth
                                                                 m_Rise, // Rise
                                                                 m_Span, // Span
                                                                 m_ChannelSlope, // Slope
                                                                 m_Roughness, // Rough
                                                                 m_Roughness, // Rough
                                                                 m_FrictionMethod, // friciton m
                                                                 m_KinematicViscosity, // Visc
                                                                 UPPER_LOWER_HIGH_THRESHOLD,
                                                                 LowerPolyCoeff_HighRes, MiddlePolyCoeff_HighRes,
                                                                 UpperPolyCoeff_HighRes);
            return fullDischarge;
        }

        /// <summary>
        /// Uses the channel slope as friction slope, which CalculateDepthAtMaxDischarge then stores
        /// in m_FrictionSlope.
        /// </summary>
        public override double ComputeMaxDischarge()
        {
            double maxDischarge = CalculateMaxDischarge(m_Rise, m_Span, m_ChannelSlope, m_Roughness, m_FrictionMethod,
                                                        m_KinematicViscosity);
            return maxDischarge;
        }

        /// <summary>
        /// A flow above the maximum has no normal depth and gives NaN; otherwise the search returns
        /// the depth below the depth of maximum discharge, never the conjugate one.
        /// </summary>
        public override double ComputeNormalDepthGivenDischarge()
        {
            double maximumDischarge = ComputeMaxDischarge();
            if (m_FlowDischarge > maximumDischarge)
            {
                return double.NaN;
            }
            
            double normDepth = CalculateDepth(m_Roughness, m_ChannelSlope, m_Span, m_Rise, m_FlowDischarge, m_KinematicViscosity, UPPER_LOWER_HIGH_THRESHOLD, LowerPolyCoeff_HighRes, MiddlePolyCoeff_HighRes, UpperPolyCoeff_HighRes, m_FrictionMethod);
            return normDepth;
        }

        /// <summary>
        /// Fills 101 slots with discharge and velocity at depths from 1% to 100% of the rise, slot
        /// 0 staying 0; for i = 25 the depth is 0.25 * Rise.
        /// </summary>
        public void TestCompute100Flows(out double[] Q_array, out double[] vel_array)
        {
            Q_array = new double[(100)+1];
            vel_array = new double[(100) + 1];

            Q_array[(0)] = 0;
            vel_array[(0)] = 0;

            for (int i = 1; i <= 100; i++)
            {
                double percentageOfRise = i / 100.0;
                // Setting FlowDepth on each pass leaves it equal to Rise when the loop ends.
                FlowDepth = percentageOfRise * Rise;
                double Q = ComputeNormalDischargeGivenDepth();
                Q_array[i] = Q;
                double A = ComputeFlowAreaGivenDepth();
                double V = CalculateVelocityGivenDischarge(Q, A);
                vel_array[i] = V;
            }
        }

        /// <summary>
        /// The full-flow slope uses the whole-ellipse area and the closed-form perimeter
        /// approximation, not the polynomial fits.
        /// </summary>
        public override double ComputeSlopeFull()
        {
            double flowAreaFull = CalculateFullArea(m_Rise, m_Span);
            double hydRadFull = CalculateFullWettedPerimeter(m_Rise, m_Span);
            double slopeFull = CalculateSlopeFull(m_Rise, flowAreaFull, hydRadFull, m_FlowDischarge, m_Roughness, m_KinematicViscosity, m_FrictionMethod);
            return slopeFull;
        }

        /// <summary>
        /// At or above the rise the whole area is used, below it the segment area; the result is
        /// also kept in m_FlowArea.
        /// </summary>
        public override double ComputeFlowAreaGivenDepth()
        {
            if (m_FlowDepth >= m_Rise) 
                m_FlowArea = CalculateFullArea(m_Rise, m_Span); 
            if (m_FlowDepth < m_Rise)
                m_FlowArea = CalculateFlowAreaGivenDepth(m_FlowDepth, m_Rise, m_Span);
            return m_FlowArea;
        }

        /// <summary>
        /// At or above the rise this uses the closed-form full perimeter, below it the banded
        /// polynomial fits.
        /// </summary>
        public override double ComputeWettedPerimeterGivenDepth()
        {
            if (m_FlowDepth >= m_Rise) 
                m_FlowArea = CalculateFullWettedPerimeter(m_Rise, m_Span);
            if (m_FlowDepth < m_Rise)
                m_FlowArea = CalculateWettedPerimeterGivenDepth(m_FlowDepth, m_Rise, m_Span);
            return m_FlowArea;
        }

        /// <summary>
        /// The normal depth seeds the critical-depth bracket and gives the top width for its Froude
        /// test; when the normal-depth search gives NaN, the top width becomes 0 and
        /// CalculateCriticalDepth seeds from depth 1.
        /// </summary>
        public override double ComputeCriticalDepth()
        {
            double depth = ComputeNormalDepthGivenDischarge();
            double topWidth = CalculateTopWidthGivenDepth(depth, m_Rise, m_Span);
            return CalculateCriticalDepth(depth, m_FlowDischarge, topWidth, m_Span, m_Rise);
        }

        /// <summary>
        /// Sets m_FlowDischarge to the full-flow discharge and m_FlowDepth to the resulting
        /// critical depth, and neither is restored before returning, so later Compute calls see
        /// those values. The top width of 0 only feeds the Froude test in BracketCriticalDepth.
        /// </summary>
        public void ComputeCriticalDepthConditions_AtQFull(out double Yc_ft, out double flowAreaAtYc_ft2, out double velAtYc_ftPerSec)
        {
            double fullFlow = ComputeFullDischarge();
            m_FlowDischarge = fullFlow; // Override flow Q with Qfull (temporarilly!)
            double depth = Rise;
            Yc_ft = CalculateCriticalDepth(depth, m_FlowDischarge, 0, m_Span, m_Rise);
            m_FlowDepth = Yc_ft;
            flowAreaAtYc_ft2 = ComputeFlowAreaGivenDepth(); // ft2
            velAtYc_ftPerSec = CalculateVelocityGivenDischarge(m_FlowDischarge, flowAreaAtYc_ft2); // ft/s
        }

        /// <summary>
        /// The critical depth from ComputeCriticalDepth is passed for both depth arguments, with
        /// the area and perimeter at that depth.
        /// </summary>
        public override double ComputeCriticalSlope()
        {
            double depth = ComputeCriticalDepth();
            double flowArea = CalculateFlowAreaGivenDepth(depth, m_Rise, m_Span);
            double wettedPerim = CalculateWettedPerimeterGivenDepth(depth, m_Rise, m_Span);
            return CalculateCriticalSlopeGivenDischarge(m_FlowDischarge, m_Roughness, depth, depth, m_ChannelSlope, m_FrictionMethod, flowArea, wettedPerim, m_KinematicViscosity);
        }

        /// <summary>
        /// Same value as CalculateFullArea(m_Rise, m_Span).
        /// </summary>
        public override double ComputeFullArea()
        {
            double fullArea = Math.PI * m_Rise * 0.5 * m_Span * 0.5;
            return fullArea;
        }

        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double fa = 0;
            double wp = 0;
            // The full-section value divides the full area by the polynomial perimeter at relative
            // depth 1, read from the upper band, not by the closed-form approximation.
            double hydRad = CalculateFlowAreaGivenDepth(m_Rise, m_Rise, m_Span) / CalculateWettedPerimeterGivenDepth(m_Rise, m_Rise, m_Span);
            // Within 0.0001 of full depth, or above it, the method returns the hydraulic radius of a
            // full section.
            if (depth <= m_Rise - 0.0001)
            {
                fa = CalculateFlowAreaGivenDepth(depth, m_Rise, m_Span);
                wp = CalculateWettedPerimeterGivenDepth(depth, m_Rise, m_Span);
                hydRad = fa / wp;
            }
            return hydRad;
        }

        public override double ComputeTopWidthGivenDepth()
        {
            return CalculateTopWidthGivenDepth(m_FlowDepth, m_Rise, m_Span);
        }

        #region Support Functions

        /// <summary>
        /// Given some y position, solve for the x position
        /// </summary>
        /// <param name="y"></param>
        /// <param name="rise"></param>
        /// <param name="span"></param>
        /// <returns></returns>
        private double x1UsingY(double y, double rise, double span)
        {
            // Half-width of an ellipse with semi-axes rise and span, as named here, at vertical
            // offset y from the centre: span / rise * sqrt(rise^2 - y^2). Semi-axes 24 and 36 at
            // offset 0 give 36; offsets beyond the semi-axis give 0 through sqrtSafely.
            double tst = span / rise * sqrtSafely(rise * rise - y * y);
            return tst;
        }

        /// <summary>
        /// Given an x and y value, compute the flow area
        /// </summary>
        /// <param name="aflXInInches"></param>
        /// <param name="aflYInInches"></param>
        /// <param name="rise"></param>
        /// <param name="span"></param>
        /// <returns></returns>
        private double area1UsingX(double aflXInInches, double aflYInInches, double rise, double span)
        {
            // Uses the larger dimension as radius r: (x * sqrt(r^2 - x^2) + r^2 * asin(x / r)) / 2
            // is the area under a circle of radius r from 0 to x, the axis ratio stretches it to
            // the ellipse, the rectangle x * y is subtracted and the result doubled for both
            // sides.
            if (rise > span)
            {
                return 2*
                       (span/rise*
                        ((aflXInInches*sqrtSafely(rise*rise - aflXInInches*aflXInInches) +
                          rise*rise*arcSinSafely(aflXInInches/rise))/2) - aflXInInches*aflYInInches);
            }
            double a = 2* (rise/span*
                        ((aflXInInches* sqrtSafely(span* span - aflXInInches* aflXInInches) 
                        + span* span* arcSinSafely(aflXInInches/span))/2) 
                        - aflXInInches* aflYInInches);
            
            return a;
        }

        /// <summary>
        /// Finds the half-width at offset y and passes it with y to area1UsingX.
        /// </summary>
        private double area1UsingY(double aflYInInches, double rise, double span)
        {
            return area1UsingX(x1UsingY(aflYInInches, rise, span), aflYInInches, rise, span);
        }

        /// <summary>
        /// Clamps to [-1, 1], so an argument just outside the range gives plus or minus pi / 2
        /// instead of NaN.
        /// </summary>
        private double arcSinSafely(double aFloat)
        {
            double input = aFloat;
            if (input < -1)
            {
                input = -1;
            }
            if (input > 1)
            {
                input = 1;
            }
            return Math.Asin(input);
        }

        /// <summary>
        /// Negative arguments give 0 rather than NaN, which is how offsets beyond the ellipse turn
        /// into zero widths.
        /// </summary>
        private double sqrtSafely(double aValue)
        {
            if (aValue < 0)
            {
                return 0;
            }
            return Math.Sqrt(aValue);
        }

        /// <summary>
        /// Straight-line length between two points, the chord used by every perimeter sum here.
        /// </summary>
        private double Distance(Point point1, Point point2)
        {
            return Math.Sqrt(Math.Pow(point1.X - point2.X, 2) + Math.Pow(point1.Y - point2.Y, 2));
        }

        /// <summary>
        /// Given some y position on an ellipse with half-axes a and b, solve for the x position
        /// </summary>
        private double getX(double y, double a, double b)
        {
            // x = a * sqrt(|1 - (y / b)^2|); the absolute value keeps |y| > b from giving NaN.
            // With a = 3, b = 2: y = -2 gives 0 and y = 0 gives 3.
            return Math.Sqrt(Math.Pow(a, 2) * Math.Abs(1 - Math.Pow(y / b, 2)));
        }

        /// <summary>
        /// Fits one full-range polynomial, with no bands, and evaluates it at the unscaled relative
        /// depth; relative depth 0 returns 0 at once.
        /// </summary>
        private double CalculateWettedPerimeterGivenDepthWithMoreSegments(double depth, double rise, double span)
        {
            double relativeDepthFactor = 0;
            relativeDepthFactor = depth <= rise ? depth / rise : 1;

            if (relativeDepthFactor == 0)
            {
                return relativeDepthFactor;
            }

            int num = 1000;
            double retValue = 0;
            // A value is returned only when the 1000-segment fit gives a positive number;
            // otherwise a second fit at 10000 segments runs, num then reaches 100000 and the
            // method returns NaN.
            while (double.IsNaN(retValue) || retValue <= 0)
            {
                double[] a = CalculateCoefficients(rise, span, num);
                Polynomial poly = new Polynomial(a); // Initialize polynomial using low IndexLower coefficients
                retValue = poly.FGivenX(relativeDepthFactor);
                num = num*10;

                if (num >= 100000)
                    return double.NaN;
            }
            return retValue;
        }

        //Bracket the depth solution.
        private ZeroBracket BracketDepth(double roughness, double frictionSlope, double span, double rise, double discharge, double kinematicViscosity,
            double upperLowerThreshold, double[] lowerCoefficients, double[] middleCoefficients, double[] upperCoefficients,
                IFrictionMethod frictionMethod)
        {
            // The lower bound 0.001 keeps the search above zero depth; the upper bound is the
            // depth of maximum discharge, so only the lower of two depths carrying the same flow
            // can be found. Computing that bound writes the arguments into the instance fields.
            double MaxSearchBoundForDepth;
            double MinSearchBoundForDepth;
            EllipseDepthFunction depthFunction = new EllipseDepthFunction(span, rise, frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity,
                                                                          upperLowerThreshold, lowerCoefficients, middleCoefficients, upperCoefficients);

            ZeroBracket bracket = new ZeroBracket(depthFunction);
            MinSearchBoundForDepth = 0.001;
            MaxSearchBoundForDepth = CalculateDepthAtMaxDischarge(rise, span, frictionSlope, roughness,
                                                                  frictionMethod, kinematicViscosity, upperLowerThreshold,
                                                                  lowerCoefficients, middleCoefficients,
                                                                  upperCoefficients);
            bracket.AssignMinMax(MinSearchBoundForDepth, MaxSearchBoundForDepth);
            return bracket;
        }

        private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, double span, double rise)
        {
            double MaxSearchBoundForDepth;
            double MinSearchBoundForDepth;
            EllipseCriticalDepthFunction depthFunction = new EllipseCriticalDepthFunction(discharge, span, rise);
            ZeroBracket bracket = new ZeroBracket(depthFunction);

            // The half-width of the bracket is a twentieth of the seed depth, e.g. seed 2 gives
            // 0.1; MinimumSafeDepthBracket and MaximumSafeDepthBracket turn it into the bounds.
            double tolerance = currentDepth/20;
            MinSearchBoundForDepth = MinimumSafeDepthBracket(currentDepth, tolerance);
            MaxSearchBoundForDepth = MaximumSafeDepthBracket(currentDepth, tolerance);

            double flowArea = CalculateFlowAreaGivenDepth(currentDepth, rise, span);
            double froudeNumber = CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea);

            // A Froude number above 1 at the seed depth keeps the narrow bracket around it;
            // otherwise the search spans 0 to the span.
            if (froudeNumber > 1)
            {
                bracket.AssignMinMax(MinSearchBoundForDepth, MaxSearchBoundForDepth);
    
            }
            else
            {
                    bracket.AssignMinMax(0,span); // Assign an initial bracket expansion 
                
            }
            
            return bracket;
        }
        #endregion

        #region Coefficient Creation and Usage

        /// <summary>
        /// Fits a degree-4 polynomial to cumulative wetted perimeter against relative depth over
        /// the whole height, sampled at num + 1 evenly spaced depths from the invert. Each step
        /// adds twice the chord between successive right-side points, so with num = 10 the x values
        /// are 0, 0.1, ... 1 and the last y value approximates the whole perimeter.
        /// </summary>
        public double[] CalculateCoefficients(double rise, double span, int num)
        {
            double y, Aw, Dx, Dy, yi;
          
        
            Dx = span / 2;
            Dy = rise / 2;

            yi = -Dy;
            double AwTemp = 0;
            double ListStep = 0;
          
            Point LA = new Point(0, yi); // The leftmost wet point at the bottom of the shape always has an x position of 0.  Initialize the point with its y position.
            double[] wetArray = new double[num + 1];
            double[] depthArray = new double[num + 1];
            Aw = 0;
            wetArray[0] = Aw;

            for (int i = 1; i <= num; i++)
            {
                AwTemp = i * rise / num;
                yi = -Dy + AwTemp;
                y = getX(yi, Dx, Dy); // Solve for the x position of the ellipse using the y position
                Point ra = new Point(y, yi); // The rightmost point at an increment of the given precision from the leftmost point
                double q = Distance(ra, LA); // Take the distance between the right and left-most points
                Aw = Aw + 2 * (q); // Distance of hypotenuse times two (reflect to see why)
                LA = ra;
                wetArray[i] = Aw;
            }

            // Integer division: (num + 1) / num is 1 for any num above 1, so the loop fills every
            // index with j / num.
            ListStep = wetArray.Length / num;

            int j = 0;
            while (j < wetArray.Length)
            {
                depthArray[j] = j / (num * ListStep);
                j = j + (int)ListStep;
            }
            PolynomialCurveFit c = new PolynomialCurveFit(4, depthArray, wetArray); // The degree of the polynomial must be less than the number of values in the arrays
            double[] a = c.getCoefficients();
            // Reverses the fitted coefficients in place; this reversed order is what every
            // Polynomial built in this class receives.
            for (int k = 0; k < a.Length / 2; k++)
            {
                double x_temp = a[k];
                a[k] = a[a.Length - 1 - k];
                a[a.Length - 1 - k] = x_temp;
            }
            return a;
        }

        /// <summary>
        /// Same sampling as CalculateCoefficients, but only indices begin to end are fitted, and
        /// their x values stay absolute relative depths (index / num), not rescaled to 0..1.
        /// </summary>
        public double[] CalculateCoefficientsWithinRange(double rise, double span, int begin, int end, int num)
        {

            double[] wettedPerimetersWithinRange, depthArray;
            CalculateCoefficientsWithinRangeImpl(rise, span, begin, end, num, out wettedPerimetersWithinRange, out depthArray);
            

            // Fewer than four points repeats the sampling at 20 times the resolution over the same
            // depth range: begin 0, end 2 of 1000 becomes begin 0, end 40 of 20000, giving 41
            // points.
            if (wettedPerimetersWithinRange.Length < 4)
            {
                CalculateCoefficientsWithinRangeImpl(rise, span, begin*20, end*20, num*20, out wettedPerimetersWithinRange,
                                                     out depthArray);
            }

            PolynomialCurveFit c = new PolynomialCurveFit(4, depthArray, wettedPerimetersWithinRange); // The degree of the polynomial must be less than the number of values in the arrays
            double[] a = c.getCoefficients();
            for (int k = 0; k < a.Length / 2; k++)
            {
                double x_temp = a[k];
                a[k] = a[a.Length - 1 - k];
                a[a.Length - 1 - k] = x_temp;
            }
            return a;
        }

        /// <summary>
        /// Builds both sets from m_Rise and m_Span. Each set is rebuilt only when its lower array
        /// is null, and its three arrays are always assigned together; the literals 0.002 and 0.02
        /// in the upper-band bounds equal the two band constants.
        /// </summary>
        private void Init_PolynomialCoefficients()
        {
            
            if (m_LowerPolyCoefficients_HighPoints == null)
            {
                int numSegments = 1000;
                m_LowerPolyCoefficients_HighPoints = CalculateCoefficientsWithinRange(m_Rise, m_Span, 0, (int)(numSegments * UPPER_LOWER_HIGH_THRESHOLD), numSegments);
                m_MiddlePolyCoefficients_HighPoints = CalculateCoefficients(m_Rise, m_Span, numSegments);
                m_UpperPolyCoefficients_HighPoints = CalculateCoefficientsWithinRange(m_Rise, m_Span, (int)(numSegments * (1 - 0.002)), numSegments, numSegments);
            }

            if (m_LowerPolyCoefficients_LowPoints == null)
            {
                int numSegments = NUMBER_OF_SAMPLES;
                m_LowerPolyCoefficients_LowPoints = CalculateCoefficientsWithinRange(m_Rise, m_Span, 0, (int)(numSegments * UPPER_LOWER_THRESHOLD), numSegments);
                m_MiddlePolyCoefficients_LowPoints = CalculateCoefficients(m_Rise, m_Span, numSegments);
                m_UpperPolyCoefficients_LowPoints = CalculateCoefficientsWithinRange(m_Rise, m_Span, (int)(numSegments * (1 - 0.02)), numSegments, numSegments);
            }
        }

        /// <summary>
        /// Computes the cumulative perimeter at all num + 1 depths, then copies the slice from
        /// begin to end inclusive.
        /// </summary>
        private void CalculateCoefficientsWithinRangeImpl(double rise, double span, int begin, int end, int num,
                                                          out double[] wettedPerimetersWithinRange, out double[] depthArray)
        {
            double y, Aw, Dx, Dy, yi;

            Dx = span/2;
            Dy = rise/2;

            yi = -Dy;
            double AwTemp = 0;
            double ListStep = 0;


            // Keep in mind that at the same time we are looking at the wet perimeter arc length, we are also interpolating 
            // the depth of the flow, whenever we hit that wet perimeter.  The 'AwTemp = i * rise / num' equation holds this 
            // logic, where it increments the depth a static quantity calculated by the rise and the num parameter.
            Point LA = new Point(0, yi);
                // The leftmost wet point at the bottom of the shape always has an x position of 0.  Initialize the point with its y position.
            double[] wetArray2 = new double[num + 1];
            Aw = 0;
            wetArray2[0] = Aw;

            for (int i = 1; i <= num; i++)
            {
                AwTemp = i*rise/num;
                yi = -Dy + AwTemp;
                y = getX(yi, Dx, Dy);
                    // Solve for the x position of the ellipse using the y position @ an increment in the depth of flow
                Point ra = new Point(y, yi);
                    // The rightmost point @ an increment in the depth of flow from the leftmost point
                double q = Distance(ra, LA);
                    // Take the distance between the right and left-most points (this is a little arc of the total wet perimeter)
                Aw = Aw + 2*(q);
                    // Distance of hypotenuse times two (reflect to see why)  (This is the totalized wet perimeter for loop iteration i)
                LA = ra;
                wetArray2[i] = Aw;
            }

            //Now, depending on the size of the ellipse, and the size of the 'num' parameter, the wet perimeter array may be too big. 
            //We only care about the wet perimeter in the range of the begin, and end indexes, so that is what this next chunk of code
            //does. It literally trims the array down to the desired length.
            depthArray = null;
            wettedPerimetersWithinRange = null;
            // When end is not greater than begin, both outputs are left null.
            if (end > begin)
            {
                wettedPerimetersWithinRange = new double[end - begin + 1];
            }
            else
            {
                return; // Just gonna leave them for now I guess.
            }

            int jj;
            for (jj = 0; jj < wettedPerimetersWithinRange.Length; jj++)
            {
                wettedPerimetersWithinRange[jj] = wetArray2[begin + jj];
            }

            // As in CalculateCoefficients, integer division makes ListStep 1 for num above 1.
            ListStep = wetArray2.Length/num;

            depthArray = new double[wettedPerimetersWithinRange.Length];
            int k = 0;
            while (k < wettedPerimetersWithinRange.Length)
            {
                // Each x value is (k + begin) / num: with begin 980 and num 1000 they run from
                // 0.98 to 1.
                depthArray[k] = (k + begin) / (num * ListStep);
                k = k + (int)ListStep;
            }
            return;
        }
        #endregion
    }
}
