using System;

using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Implements hydraulic calculation for V-shaped gutter section(Triangular section)
    /// </summary>
    public class ConventionalGutterSection : FreeSurfaceSection, IGutterSectionCalculator
    {
        #region Constructors
        /// <summary>
        /// This is the 0.56 factor for US customary units; the literal 0.56 is also written inline
        /// in CalculateGutterDischarge, so the two must change together.
        /// </summary>
        private double MANNINGS_ADJUSTED_COEFFICIENT = 0.56;

        /// <summary>
        /// NaN defaults mean an unset gutter geometry passes NaN through the calculations rather
        /// than failing a validation check.
        /// </summary>
        private double m_GutterWidth = double.NaN;
        private double m_GutterCrossSlope = double.NaN;
        private double m_RoadCrossSlope = double.NaN;

        public ConventionalGutterSection()
            : base()
        {
        }
        #endregion

        #region IGutterSectionCalculator members

        public double ComputeGutterDepthGivenDischarge(double discharge)
        {
            // Writes FlowDischarge into the section, so this call changes the section's state as
            // well as returning the depth.
            FlowDischarge = discharge;
            return ComputeNormalDepthGivenDischarge();
        }

        public double ComputeSpreadGivenDepth(double gutterDepth)
        {
            FlowDepth = gutterDepth;
            return ComputeTopWidthGivenDepth();
        }
        #endregion

        #region Methods

        #region IFreeSurfaceSection members

        public override double ComputeNormalDepthGivenDischarge()
        {
            // Solves spread first and then converts it to depth, so normal depth depends on the
            // spread solver converging.
            double spread = CalculateSpread(m_GutterWidth, m_RoadCrossSlope,
                m_GutterCrossSlope, Roughness, FlowDischarge, ChannelSlope);

            double arg = CalculateGutterDepth(spread, m_GutterWidth, 
                m_RoadCrossSlope, m_GutterCrossSlope);

            return arg;
        }

        #endregion

        /// <summary>
        /// Calculates the gutter depression of a V-shaped gutter.
        /// </summary>
        /// <param name="GutterCrossSlope">The lateral slope of the gutter.</param>
        /// <param name="RoadCrossSlope">The lateral slope of the road.</param>
        /// <param name="GutterWidth">The width of the gutter.</param>
        public double CalculateGutterDepression(double GutterCrossSlope,
            double RoadCrossSlope, double GutterWidth)
        {
            // For example, a gutter slope of 0.083, road slope of 0.02 and width of 2 ft give a
            // depression of 0.126 ft.
            double depression = (GutterCrossSlope - RoadCrossSlope) * GutterWidth;
            return depression;
        }


        /// <summary>
        /// Calculates the spread given the dimensions of a gutter.
        /// </summary>
        /// <param name="gutterWidth">The gutter width.</param>
        /// <param name="roadCrossSlope">The cross slope of the road.</param>
        /// <param name="gutterCrossSlope">The cross slope of the gutter.</param>
        /// <param name="roughness">The Manning's roughness coefficient.</param>
        /// <param name="discharge">The discharge.</param>
        /// <param name="channelSlope">The slope of the gutter.</param>
        /// <returns></returns>
        public double CalculateSpread(
            double gutterWidth, double roadCrossSlope, double gutterCrossSlope,
            double roughness, double discharge, double channelSlope)
        {
            if (roughness <= 0)
            {
                throw new Exception("Roughness Coefficient: " + roughness.ToString() + " is not a valid value.");
            }

            if (channelSlope <= 0)
            {
                throw new Exception(TextManager.Current["fmChannelSlopeMustBeGreaterThanZero", new string[0]]);
            }

            if (discharge <= 0)
            {
                throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero", new string[0]]);
            }

            if (roadCrossSlope <= 0)
            {
                throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);

            }
            // A gutter slope is required only when the gutter has width; with zero width the
            // gutter slope is ignored.
            if ((gutterWidth > 0) && (gutterCrossSlope <= 0))
            {
                throw new Exception("Gutter Cross Slope must be greater than zero.");
            }

            if (gutterWidth < 0)
            {
                throw new Exception("Gutter Width must be greater than or equal zero.");
            }
            
            // Equal cross slopes or no gutter width reduce to a single straight triangle with a
            // closed-form depth; only a composite section uses the solver.
            if ((gutterCrossSlope == roadCrossSlope) || (gutterWidth == 0))
            {
                double depth1 = CalculateStraightSlopeGutterDepth(
                    roughness, discharge, roadCrossSlope, channelSlope);

                // The depth from the closed form is turned back into a spread with depth / road
                // cross slope.
                return CalculateSpread(depth1, roadCrossSlope);
            }
            else
            {
                // This ordering check runs only on the composite branch, so equal slopes never
                // reach it.
                if (gutterCrossSlope < roadCrossSlope)
                {
                    throw new Exception("Gutter Cross Slope must be equal to or greater than Road Cross Slope.");
                }

                // The bracket is fixed at 0 to 100, so a spread wider than 100 units has no root
                // inside it.
                ZeroBracket bracket = BracketSpread(gutterWidth, roadCrossSlope, gutterCrossSlope, 
                    roughness, discharge, channelSlope);

                RootFindBrent solver = RootFindBrent.Instance;
                
                // I see no reason why accuracy needs to be so high
                double nAccuracy = 0.00001;

                return solver.Solve(bracket, nAccuracy);
            }
        }

        /// <summary>
        /// Calculates the spread of a gutter given its depth, gap, cross slopes and width.
        /// </summary>
        /// <param name="depth">Flow depth of the gutter</param>
        /// <param name="gutterCrossSlope">The lateral slope of the gutter.</param>
        /// <param name="roadCrossSlope">The lateral slope of the road.</param>
        /// <param name="gutterWidth">The width of the gutter.</param>
        /// <returns>Spread (top width) of a V-shaped gutter.</returns>
        public double CalculateSpread(double depth, double gutterCrossSlope,
            double roadCrossSlope, double gutterWidth)
        {
            // Zero depression and zero depression width select the no-depression case.
            return this.CalculateSpreadUsingDepth(depth, 0,
                0, gutterCrossSlope, roadCrossSlope, gutterWidth);
        }

        /// <summary>
        /// Calculates the spread of a gutter given its depth, gap, slopes and width.
        /// </summary>
        /// <param name="depth">Flow depth of the gutter.</param>
        /// <param name="gutterCrossSlope">The lateral slope of the gutter.</param>
        /// <returns>Spread (top width) of a V-shaped gutter.</returns>
        public double CalculateSpread(double depth, double gutterCrossSlope)
        {
            // Passing the same slope for gutter and road with zero width gives depth / slope.
            return CalculateSpread(depth, gutterCrossSlope, gutterCrossSlope, 0.0);
        }


        /// <summary>
        /// Calculates the spread of a gutter with a depression given its depth, 
        /// depression width, gap, slopes and width.
        /// </summary>
        /// <param name="depth">Flow depth of the gutter.</param>
        /// <param name="localDepression">Depression depth.</param>
        /// <param name="localDepressionWidth">The depression width.</param>
        /// <param name="gutterCrossSlope">The lateral slope of the gutter.</param>
        /// <param name="roadCrossSlope">The lateral slope of the road.</param>
        /// <param name="gutterWidth">The width of the gutter.</param>
        /// <returns>Spread (top width) of a V-shaped gutter with a depression.</returns>
        public double CalculateSpreadUsingDepth(double depth,
            double localDepression, double localDepressionWidth,
            double gutterCrossSlope, double roadCrossSlope, double gutterWidth)
        {
            if ((gutterWidth > 0) && (gutterCrossSlope < 0))
            {
                throw new Exception("Gutter Cross Slope must be greater than zero.");
            }

            // A flat gutter with width returns the gutter width whatever the depth is.
            if ((gutterWidth > 0) && (gutterCrossSlope == 0))
            {
                return gutterWidth;
            }

            if (roadCrossSlope <= 0)
            {
                throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
            }

            if ((gutterCrossSlope > 0) && (gutterCrossSlope < roadCrossSlope))
            {
                throw new Exception("Gutter cross slope must be equal or greater than road cross slope.");
            }

            if ((localDepression > 0) && (localDepressionWidth == 0))
            {
                throw new Exception("Local Depression Width must be greater than zero.");
            }

            Double area1;

            if (localDepression == 0)
            {
                // Case 1 no depression
                area1 = gutterCrossSlope * gutterWidth;
                // Zero gutter slope or zero gutter width leaves only the road triangle.
                if (area1 == 0)
                {
                    return depth / roadCrossSlope;
                }
                else
                {
                    // While the water stays inside the gutter, spread is depth / gutter slope;
                    // above that, the extra depth spreads over the road. For example, with slope
                    // 0.08 and width 2, a depth of 0.2 gives 2 + (0.2 - 0.16) / roadCrossSlope.
                    return ((depth <= area1) ? depth / gutterCrossSlope
                        : gutterWidth + (depth - area1) / roadCrossSlope);
                }
            }
            else
            {
                Double depth2 = depth + localDepression;
                Double width1;
                // Case 2 with depression
                if (gutterWidth > 0)
                {
                    // The depression adds slope localDepression / localDepressionWidth on top of
                    // the cross slope over the depression width.
                    width1 = depth2 / (localDepression / localDepressionWidth + gutterCrossSlope);
                }
                else
                {
                    width1 = depth2 / (localDepression / localDepressionWidth + roadCrossSlope);
                }
                if (width1 <= localDepressionWidth)
                {
                    return width1;
                }
                else
                {
                    // Case 3 spread wider than the local depression width
                    area1 = gutterCrossSlope * gutterWidth;
                    if (area1 == 0)
                    {
                        return depth / roadCrossSlope;
                    }
                    else
                    {
                        return ((depth <= area1) ? depth / gutterCrossSlope
                           : gutterWidth + (depth - area1) / roadCrossSlope);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the gutter capacity.
        /// </summary>
        /// <param name="gutterWidth">Width of the gutter.</param>
        /// <param name="spread">Gutter spread.</param>
        /// <param name="gutterCrossSlope">Gutter slope from vertical.</param>
        /// <param name="roadCrossSlope">Road slope from vertical.</param>
        /// <param name="roughness">Roughness.</param>
        /// <param name="channelSlope">The Channel Slope. </param>
        /// <returns>The gutter discharge.</returns>
        public double CalculateGutterDischarge(
            double gutterWidth, double spread, double gutterCrossSlope,
            double roadCrossSlope, double roughness, double channelSlope)
        {
            if (roughness <= 0)
            {
                throw new Exception("Roughness Coefficient: " + roughness.ToString() + " is not a valid value.");
            }

            if (channelSlope <= 0)
            {
                throw new Exception("Channel Slope must be greater than zero.");
            }
            
            if (roadCrossSlope <= 0)
            {
                throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
            }

            if ((gutterWidth > 0) && (gutterCrossSlope < roadCrossSlope))
            {
                throw new Exception("Gutter Cross Slope must be equal to or greater than Road Cross Slope");
            }
            
            if (spread <= 0)
            {
                throw new Exception(TextManager.Current["fmSpreadMustBeGreaterThanZero", new string[0]]);
            }

            double gutterDischarge = 0;
            double roadDischarge = 0;

            // Only here is sRatio = spread / gutterWidth computed; a zero gutter width gives an
            // infinite ratio rather than a division error in this branch.
            if (gutterWidth < spread)
            {
                // This local variable holds a horizontal width, not a depth, and is not used.
                double depth = spread - gutterWidth;
                double sRatio = spread / gutterWidth;
                double mRatio = gutterCrossSlope / roadCrossSlope;
                // alpha is the share of total flow carried within the gutter width, derived from
                // the 8/3 power of the ratio of flow widths.
                double alpha = 1.0 / (1.0 + mRatio / (Math.Pow(1 + mRatio / (sRatio - 1), (8.0 / 3.0)) - 1));

                roadDischarge = 0.56 * Math.Pow(roadCrossSlope, 5.0 / 3.0) * Math.Sqrt(channelSlope) * Math.Pow((spread - gutterWidth), 8.0 / 3.0) / roughness;
                // Gutter flow is scaled up from road flow using Q_gutter / Q_road = alpha / (1 -
                // alpha).
                gutterDischarge = (alpha * roadDischarge) / (1 - alpha);
            }
            else
            {
                gutterDischarge = 0.56 * Math.Pow(gutterCrossSlope, 5.0 / 3.0) * Math.Sqrt(channelSlope) * Math.Pow(spread, 8.0 / 3.0) / roughness;
            }
            
            return roadDischarge + gutterDischarge;
        }
        

        /// <summary>
        /// Calculates the gutter depth given the spread, gutter width, and the cross slopes.
        /// </summary>
        /// <param name="spread">The gutter spread.</param>
        /// <param name="gutterWidth">The gutter width.</param>
        /// <param name="roadCrossSlope">The road cross slope.</param>
        /// <param name="gutterCrossSlope">The gutter cross slope.</param>
        /// <returns></returns>
        public double CalculateGutterDepth(
            double spread, double gutterWidth, double roadCrossSlope, double gutterCrossSlope)
        {
            if (roadCrossSlope <= 0)
            {
                throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);

            }
            if ((gutterWidth > 0) && (gutterCrossSlope < roadCrossSlope))
            {
                throw new Exception(TextManager.Current["fmGutterCrossSlopeMustBeEqualToOrGreaterThanRoadCrossSlope", new string[0]]);
            }
            
            if (spread <= 0)
            {
                return 0;
            }

            double gutterDepth;

            // With equal slopes the single-slope formula below covers both cases, so the composite
            // form is needed only for distinct slopes.
            if ((spread > gutterWidth) && (gutterCrossSlope != roadCrossSlope))
            {
                gutterDepth = gutterWidth * gutterCrossSlope + (spread - gutterWidth) * roadCrossSlope;
            }
            else
            {
                gutterDepth = spread * gutterCrossSlope;
            }

            return gutterDepth;
        }


        /// <summary>
        /// Finds the gutter depth for a straight cross fall gutter.
        /// </summary>
        /// <param name="roughnessCoefficient">Manning's roughness coefficient.</param>
        /// <param name="discharge">The flow.</param>
        /// <param name="roadCrossSlope">The cross slope of the road.</param>
        /// <param name="slope">The slope of the gutters.</param>
        /// <returns></returns>
        public double CalculateStraightSlopeGutterDepth(
            double roughnessCoefficient, double discharge, double roadCrossSlope, double slope)
        {
            if (slope == 0)
            {
                return 0;
            }

            // Dividing by sqrt(slope) turns discharge into conveyance before the closed-form
            // triangle relation is inverted.
            double sL = discharge / Math.Sqrt(slope);
            double exp = roughnessCoefficient * roadCrossSlope * sL / MANNINGS_ADJUSTED_COEFFICIENT;
            double power = 3.0 / 8.0;
            // Depth = (n * Sx * Q / (0.56 * sqrt(S)))^(3/8). Here n is roughness, Sx is the road
            // cross slope, Q is discharge and S is the channel slope. The 3/8 exponent undoes the
            // 8/3 power of spread in the triangle formula.
            return Math.Pow(exp, power);
        }


        /// <summary>
        /// Calculates the top width based on the specific gutter depth.
        /// </summary>
        /// <param name="depth"> The depth of the flow above the gutter.</param>
        /// <param name="roadCrossSlope"> The vertical/horizontal ratio of
        /// the road.</param>
        /// <param name="gutterCrossSlope">The vertical/horizontal ratio of
        /// the gutter.</param>
        /// <param name="gutterWidth"> The width of the gutter in feet.</param>
        /// <returns></returns>
        public double CalculateTopWidth(
            double depth, double gutterCrossSlope, double roadCrossSlope, double gutterWidth)
        {
            return CalculateSpread(depth, gutterCrossSlope, roadCrossSlope, gutterWidth);
        }

        /// <summary>
        /// Calculates the top width based on the specific gutter depth.
        /// </summary>
        /// <returns>The top width.</returns>
        public override double ComputeTopWidthGivenDepth()
        {
            return this.CalculateTopWidth(
               m_FlowDepth, m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth);
        }


        /// <summary>
        /// Calculates the flow area given a gutter depth.
        /// </summary>
        /// <param name="depth"></param>
        /// <param name="spread"></param>
        /// <param name="gutterWidth"></param>
        /// <param name="roadCrossSlope"></param>
        /// <param name="gutterCrossSlope"></param>
        /// <returns></returns>
        public double CalculateFlowArea(
            double depth, double spread, double gutterWidth, double roadCrossSlope, double gutterCrossSlope)
        {
            if (roadCrossSlope <= 0)
            {
                throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
            }

            // The depth parameter is unused; the area is built entirely from spread and slopes.
            if (spread <= 0)
            {
                return 0;
            }
            double area1 = 0;
            double area2 = 0;
            double area3 = 0;

            if (spread > gutterWidth)
            {
                double flowOffset = spread - gutterWidth;
                // area1 is the road triangle, area2 is the strip of road depth over the gutter
                // width, and area3 is the gutter triangle.
                area1 = 0.5 * flowOffset * flowOffset * roadCrossSlope;
                area2 = gutterWidth * flowOffset * roadCrossSlope;
                area3 = 0.5 * gutterWidth * gutterWidth * gutterCrossSlope;
            }
            else
            {
                area3 = 0.5 * spread * spread * gutterCrossSlope;
            }
            return area1 + area2 + area3;
        }

        /// <summary>
        /// Calculates the discharge given spread through the section.
        /// </summary>
        /// <param name="gutterWidth">The width of the gutter.</param>
        /// <param name="roadCrossSlope">The cross slope of the road.</param>
        /// <param name="gutterCrossSlope">The cross slope of the gutter.</param>
        /// <param name="spread">The spread.</param>
        /// <param name="roughnessCoefficient">Mannings roughness. </param>
        /// <param name="slope">The longitudinal slope of the gutter.</param>
        /// <returns></returns>
        public double CalculateDischargeGivenSpread(
             double gutterWidth,
             double roadCrossSlope,
             double gutterCrossSlope,
             double spread,
             double roughnessCoefficient,
             double slope)
        {
            if (roadCrossSlope <= 0)
            {
                throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero", new string[0]]);
            }

            if ((gutterWidth > 0) && (gutterCrossSlope < roadCrossSlope))
            {
                throw new Exception(TextManager.Current["fmGutterCrossSlopeMustBeEqualToOrGreaterThanRoadCrossSlope", new string[0]]);
            }

            if (spread <= 0)
            {
                throw new Exception(TextManager.Current["fmSpreadMustBeGreaterThanZero", new string[0]]);
            }

            // roadConvenyance is the depth at the gutter edge, (spread - gutterWidth) * Sx, and is
            // zero while the flow stays inside the gutter.
            double roadConvenyance = Math.Max(0.0, (spread - gutterWidth) * roadCrossSlope);

            double gutterConvenyance;
            if ((spread <= gutterWidth) || (gutterCrossSlope == roadCrossSlope))
            {
                gutterConvenyance = spread * gutterCrossSlope;
            }
            else
            {
                // This is the depth at the curb: the edge depth plus the extra depth from the
                // steeper gutter slope.
                gutterConvenyance = roadConvenyance + gutterWidth * gutterCrossSlope;
            }
            // Gutter conveyance is the difference of two triangle terms, the one from the curb
            // depth minus the one from the gutter-edge depth. The roughnessCoefficient *
            // gutterCrossSlope divisor is zero if the gutter slope is zero.
            double gutterConveyance = MANNINGS_ADJUSTED_COEFFICIENT * 
                (Math.Pow(gutterConvenyance, 8.0 / 3.0) - Math.Pow(roadConvenyance, 8.0 / 3.0)) / (roughnessCoefficient * gutterCrossSlope);
            double roadConveyance = MANNINGS_ADJUSTED_COEFFICIENT * Math.Pow(roadConvenyance, 8.0 / 3.0) / (roughnessCoefficient * roadCrossSlope);
            double totConveyance = (gutterConveyance + roadConveyance) * Math.Sqrt(slope);

            return totConveyance;
        }

        #region IGutterSection members

        public double LongitudinalSlope
        {
            get { return ChannelSlope; }
            set { ChannelSlope = value; }
        }

        /// <summary>
        /// Width of the gutter.
        /// </summary>
        public double GutterWidth
        {
            get { return m_GutterWidth; }
            set { m_GutterWidth = value; }
        }

        /// <summary>
        /// The gutter cross slope.
        /// </summary>
        public double GutterCrossSlope
        {
            get { return m_GutterCrossSlope; }
            set { m_GutterCrossSlope = value; }
        }

        /// <summary>
        /// The road cross slope.
        /// </summary>
        public double RoadCrossSlope
        {
            get { return m_RoadCrossSlope; }
            set { m_RoadCrossSlope = value; }
        }

        #endregion

        private ZeroBracket BracketSpread(
            double gutterWidth, double roadCrossSlope, double gutterCrossSlope,
            double roughness, double discharge, double channelSlope)
        {
            IOneDimensionalFunction function =
                new GutterSectionSpreadFunction(
                gutterWidth, roadCrossSlope, gutterCrossSlope, roughness, discharge,
                channelSlope);

            ZeroBracket bracket = new ZeroBracket(function);
            // Spread is searched from 0 to 100; the bracket does not grow for larger flows.
            bracket.AssignMinMax(0.0, 100.0);

            return bracket;
        }
        
        #endregion
    }
}
