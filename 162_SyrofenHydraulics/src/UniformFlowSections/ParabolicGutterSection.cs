using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// ParabolicGuttersection calculates various values pertaining to normal depth of flow and roadway cross slopes.  ParabolicGuttersection calculates normal depth flow, a function relating spread to depth, 
    /// conveyance and other values that are dependent upon the crown and parabolic width of the roadway section.
    /// </summary>
    public class ParabolicGutterSection : FreeSurfaceSection, IGutterSectionCalculator
    {

        //Section Properties
        double m_ParabolicWidth = double.NaN;	//Parabolic width of Gutter (ft)
        double m_ParabolicHeight = double.NaN;	//Parabolic Height of Gutter (ft)

        #region Constructors

        /// <summary>
        /// Instantiate an instance of the <see cref="ParabolicGutterSection"/> class.
        /// </summary>
        public ParabolicGutterSection()
        {
        }

        #endregion Constructors

        #region Interface Methods

        /// <summary>
        /// Method to compute normal depth in the gutter with the discharge.
        /// </summary>
        /// <param name="discharge">Discharge entering the gutter. (cfs)</param>
        /// <returns>Normal depth in the gutter given the discharge.</returns>
        public double ComputeGutterDepthGivenDischarge(double discharge)
        {
            FlowDischarge = discharge;

            return ComputeNormalDepthGivenDischarge();
        }

        /// <summary>
        /// Method to compute the water spread.
        /// </summary>
        /// <param name="gutterDepth">Gutter flow depth. </param>
        /// <returns>Water spread in the gutter. (ft)</returns>
        public double ComputeSpreadGivenDepth(double gutterDepth)
        {
            FlowDepth = gutterDepth;

            return ComputeTopWidthGivenDepth();
        }

        #endregion Interface Methods

        #region FreeSurfaceSection Virtual Methods

        /// <summary>
        /// Calculate Gutter Depth
        /// </summary>
        /// <returns>Normal Depth (ft).</returns>
        public override double ComputeNormalDepthGivenDischarge()
        {
            // Compute the water spread given the discharge using the solve function.
            double spread = CalculateSpread(m_ParabolicHeight, m_ParabolicWidth, this.Roughness, this.FlowDischarge, this.ChannelSlope);

            // Compute the gutter depth given the spread.
            double gutterDepth = CalculateGutterDepth(spread, m_ParabolicHeight, m_ParabolicWidth);

            return gutterDepth;
        }

        #endregion FreeSurfaceSection Virtual Methods

        #region Calculation Methods

        /// <summary>
        /// Calculate the depth of flow near the gutter when spread is given.
        /// </summary>
        /// <param name="spread">Area of flow to the right of the crown. (ft)</param>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <returns>Depth of flow. (ft)</returns>
        public double CalculateGutterDepth(double spread, double parabolicHeightH, double parabolicWidthB)
        {
            // Depth at a distance s from the crown is y = 2H/B·s − H/B²·s², reaching H at s = B.
            // Example: H = 0.5 and B = 20 give a = 0.05 and b = 0.00125, so s = 10 gives 0.5 −
            // 0.125 = 0.375.
            double a = (2.0 * parabolicHeightH) / (parabolicWidthB);
            double b = (parabolicHeightH) / ((parabolicWidthB) * (parabolicWidthB));
            return (a * spread) - (b * spread * spread);
        }

        /// <summary>
        /// Calculate spread for a given discharge
        /// </summary>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <param name="roughness">Roadway roughness. </param>
        /// <param name="discharge">Discharge through the gutter. (cfs)</param>
        /// <param name="channelSlope">Roadway channel slope. </param>
        /// <returns>Spread for a Given Discharge and Crown Height. (ft)</returns>
        public double CalculateSpread(double parabolicHeightH, double parabolicWidthB, double roughness, double discharge, double channelSlope)
        {
            // Negative discharge gives no answer.
            if (discharge <= 0.0001)
                return 0.0;

            // Compute the maximum conveyance for this cross slope for max spread (parabolicWidth).
            double conveyance = CalculateMaxConveyanceGivenSpread(parabolicHeightH, parabolicWidthB, roughness, discharge, channelSlope, parabolicWidthB);

            // Compute the required conveyance for the design discharge.
            double requiredConveyance = 0.0;
            // A zero slope leaves the required conveyance at zero, so the check below never caps
            // it.
            if (channelSlope != 0)
                requiredConveyance = discharge / Math.Sqrt(Math.Abs(channelSlope));

            // Check to see if the required conveyance is greater than the maximum conveyance for this cross slope.  In that case the maximum spread is the width of the parabola.
            if (requiredConveyance > conveyance)
                return parabolicWidthB;

            // Get a bracket around the number so we can solve for the depth.
            ZeroBracket bracket = BracketParabolicSpread(parabolicHeightH, parabolicWidthB, roughness, discharge, channelSlope);
            RootFindBrent brent = RootFindBrent.Instance;
            // Brent's method solves over the range from 0.001·B to B with a tolerance of 1e-5.
            return brent.Solve(bracket, 1e-05);
        } //end CalculateSpread

        /// <summary>
        /// Calculate conveyance at maximum spread.
        /// </summary>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <param name="roughness">Roadway roughness.</param>
        /// <param name="discharge">Discharge entering the gutter. (cfs)</param>
        /// <param name="channelSlope">Gutter cross slope.</param>
        /// <param name="aSpread">Spread to calculate conveyance down. (ft)</param>
        /// <returns>Conveyance value. (ft3/s)</returns>
        private double CalculateMaxConveyanceGivenSpread(double parabolicHeightH, double parabolicWidthB, double roughness, double discharge, double channelSlope, double aSpread)
        {

            // Set up coefficients for parabola
            double a = (2.0 * parabolicHeightH) / (parabolicWidthB);
            double b = (parabolicHeightH) / ((parabolicWidthB) * (parabolicWidthB));

            // depths[0] stays zero, the depth at the crown, so the first slice averages from zero.
            double[] depths = new double[11];

            // Calculate the conveyance by integrating the velocities across the entire spread
            double conveyance = 0.0;

            // Ten equal slices run from the crown to aSpread. Each depth on the parabola is
            // evaluated at i/10 of the spread.
            for (int i = 1; i <= 10; ++i)
            {
                // aSpread is maximum spread that we are calculating conveyance down
                depths[i] = (i / 10.0) * aSpread;

                // Parabolic equation to calculate depth as its integrated down the roadway
                depths[i] = a * depths[i] - b * (depths[i] * depths[i]);
            }

            // Loop through the numbers and integrate horizontally.
            for (int i = 0; i < 10; ++i)
            {
                // Slice width across roadway
                double dx = aSpread / 10.0;

                // Average depths
                double d = (depths[i + 1] + depths[i]) / 2;

                // Hydraulic Radius
                double hydraulicRadius = d; // Assume all but the last slice is filled.  Therefore R = Depth.

                // Calculate conveyance
                conveyance = conveyance + (1.49 / roughness) * dx * Math.Pow(hydraulicRadius, 5.0 / 3.0);
            }

            return conveyance;
        } //end CalculateMaxConveyanceGivenSpread

        /// <summary>
        /// Get the value of the spread function power function used in the secant method to calculate spread, given a potential spread.
        /// </summary>
        /// <param name="pondingDepthft">Ponding depth at the curb line. (ft)</param>
        /// <param name="parabolicHeightHft">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthBft">Width of the parabola. (ft)</param>
        /// <param name="localDepressionHeightft">Local Depression height. (ft)</param>
        /// <param name="localDepressionWidthft">Local Depression Width. {ft}</param>
        /// <returns>The value of the function.</returns>
        private double CalculateSpreadUsingDepthAndLocalDepressionImpl(double pondingDepthft, double parabolicHeightHft, double parabolicWidthBft, double localDepressionHeightft, double localDepressionWidthft)
        {
            double dd = pondingDepthft;

            // This means that none of the water is on the cross slope.
            if (dd >= parabolicHeightHft)
                return parabolicWidthBft;

            // Define parabola
            double a = -parabolicHeightHft / (parabolicWidthBft * parabolicWidthBft);
            double b = (2 * parabolicHeightHft) / parabolicWidthBft;

            // Set up function
            double c = -(pondingDepthft);

            // Solve for the slope we need of the local depression to make this work.  The equation is the derivative of the velocity equation.
            double dydx1 = Math.Abs(-localDepressionWidthft * ((a * (localDepressionWidthft)) + b));
            double dydx = dydx1 / localDepressionWidthft;
            double slope = dydx + localDepressionHeightft / localDepressionWidthft;
            // This is a trial spread from a linear slope through the depression; if it fits within
            // the depression width, it is returned as is.
            double s = (pondingDepthft + localDepressionHeightft) / slope;
            double ret = s;

            // Make sure the spread is greater than the local depression, otherwise we are dealing with a different problem. (Depth of flow but no curb face flow
            if (s <= localDepressionWidthft)
                return s;

            //now find x intercept on parabola
            c = -(pondingDepthft + localDepressionHeightft);

            // Quad formula
            double s1 = (-b + Math.Sqrt((b * b) - 4 * a * c)) / (2 * a);
            double s2 = (-b - Math.Sqrt((b * b) - 4 * a * c)) / (2 * a);
            double spread = parabolicWidthBft;

            // Test to see if we have positive values.
            if (s2 < 0)
                spread = s1;

            if (s1 > parabolicWidthBft)
                spread = s2;

            // If they are still too big, then spread is equal to the parabolicWidth
            if (spread > parabolicWidthBft)
                return parabolicWidthBft;

            //add local depression spread to parabola spread
            return localDepressionWidthft + spread;
        }

        /// <summary>
        /// The equivalent function of the ponding depth to the secant method to calculate the spread.
        /// </summary>
        /// <param name="depthForSpread">The ponding depth at the curb line. (ft)</param>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <returns></returns>
        private double CalculateSpreadUsingDepthImpl(double depthForSpread, double parabolicHeightH, double parabolicWidthB)
        {
            if (depthForSpread >= parabolicHeightH)
                return parabolicWidthB;

            // Define parabola
            double a = -parabolicHeightH / (parabolicWidthB * parabolicWidthB);
            double b = (2 * parabolicHeightH) / parabolicWidthB;

            // Set up function
            double c = -depthForSpread;

            // Quad formula
            double spread1 = (-b + Math.Sqrt((b * b) - 4 * a * c)) / (2.0 * a);
            double spread2 = (-b - Math.Sqrt((b * b) - 4 * a * c)) / (2.0 * a);
            // spread1 is the default; the check on spread2 below leaves it unchanged.
            double spread = spread1;

            // Check to see which to return
            if (spread2 < 0)
                spread = spread1;

            // If spread1 lies beyond B, the other root is taken, and a result still above B is
            // capped at B.
            if (spread1 > parabolicWidthB)
                spread = spread2;

            // If they are still too big, then spread is equal to the parabolicWidth
            if (spread > parabolicWidthB)
                return parabolicWidthB;

            return spread;
        }

        #endregion Calculation Methods

        /// <summary>
        /// Calculate spread at the water surface/gutter intersection.
        /// </summary>
        /// <returns>Spread at the water surface/gutter cross-section intersection. (ft)</returns>
        public override double ComputeTopWidthGivenDepth()
        {
            // Calculate compound section.  If the depth is not greater than the gutter depression, just use a depth of 0 for both the local depression
            // and for the calculation of spread.
            return CalculateSpreadUsingDepth(this.m_FlowDepth, m_ParabolicHeight, m_ParabolicWidth, 0.0, 0.0);
        }

        /// <summary>
        /// Calculate spread given depth
        /// </summary>
        /// <param name="depthInGutterFt">Depth of flow in the gutter.</param>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <param name="localDepression">depression next to the curb face. (ft)</param>
        /// <param name="localDepressionWidth">Width of the depression next to the curb face. (ft)</param>
        /// <returns></returns>
        public double CalculateSpreadUsingDepth(double depthInGutterFt, double parabolicHeightH, double parabolicWidthB, double localDepression, double localDepressionWidth)
        {
            // The plain parabola spread is always computed; it is returned when there is no
            // depression or when the depression result goes past the depression width.
            double notUsed = CalculateSpreadUsingDepthImpl(depthInGutterFt, parabolicHeightH, parabolicWidthB);
            if (localDepression == 0.0) return notUsed;

            double used = CalculateSpreadUsingDepthAndLocalDepressionImpl(depthInGutterFt, parabolicHeightH, parabolicWidthB, localDepression, localDepressionWidth);
            // The depression-based result is used only when it stays within the depression width.
            if (used <= localDepressionWidth) return used;

            return notUsed;
        }

        #region Helper Methods
        /// <summary>
        /// Calculate the cross sectional area of the water's flow, given the water depth and water spread.
        /// </summary>
        /// <remarks>
        /// Returns the cross sectional area of the water's flow near the gutter when given the water depth and water spread.
        /// </remarks>
        /// <param name="depth">Depth of flow in the gutter. (ft)</param>
        /// <param name="spread">Spread of the water to the right of the crown. (ft)</param>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <returns>Flow area of the water's flow near the gutter. (ft2)</returns>
        public double CalculateFlowArea(double depth, double spread, double parabolicHeightH, double parabolicWidthB)
        {
            // Given the depth of the gutter find the spread of the water increasing down the the right of the crown.
            // Calculate the cross sectional area of the water's flow near the gutter given the depth and parabola.
            double a = (2.0 * parabolicHeightH) / (parabolicWidthB);
            double b = (parabolicHeightH) / ((parabolicWidthB) * (parabolicWidthB));
            // Area is depth·spread minus the integral of the bed profile, a·s²/2 − b·s³/3. Because
            // of the nested parentheses, the b term is added rather than subtracted.
            double ret = (depth * spread) - ((a / 2.0) * Math.Pow(spread, 2.0) - ((b / 3.0) * Math.Pow(spread, 3.0)));
            return ret;
        }
        #endregion Helper Methods

        #region Public Properties

        /// <summary>
        /// Gets or sets the gutter longitudinal slope. (ft/ft)
        /// </summary>
        /// <value>
        /// The gutter longitudinal slope. (ft/ft)
        /// </value>
        public double LongitudinalSlope
        {
            get { return ChannelSlope; }
            set { ChannelSlope = value; }
        }

        /// <summary>
        /// Gets or sets the parabolic width of Gutter. (ft)
        /// </summary>
        /// <value>
        /// The parabolic width of Gutter. (ft)
        /// </value>
        public double ParabolicWidth
        {
            get { return m_ParabolicWidth; }
            set { m_ParabolicWidth = value; }
        }

        /// <summary>
        /// Gets or sets the height of the parabolic gutter. (ft)
        /// </summary>
        /// <value>
        /// The height of the parabolic gutter. (ft)
        /// </value>
        public double ParabolicHeight
        {
            get { return m_ParabolicHeight; }
            set { m_ParabolicHeight = value; }
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Create a bracket for calculate the spread function in the parabolic gutter section.
        /// </summary>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <param name="roughness">Flow roughness.</param>
        /// <param name="discharge">Discharge. (cfs)</param>
        /// <param name="channelSlope">flow Cross slope. (ft/ft)</param>
        /// <returns>A bounded number to solve for an answer in the given range.</returns>
        private ZeroBracket BracketParabolicSpread(double parabolicHeightH, double parabolicWidthB, double roughness, double discharge, double channelSlope)
        {
            // Create the function
            IOneDimensionalFunction func = new ParabolicGutterSectionSpreadFunction(parabolicHeightH, parabolicWidthB, roughness, discharge, channelSlope);
            ZeroBracket bracket = new ZeroBracket(func);

            // Bracket the function. Min 0.001 * parabolicWidthB to parabolicWidthB
            bracket.AssignMinMaxAbsMin(0.001 * parabolicWidthB, parabolicWidthB, 0.0, 20);

            return bracket;
        }

        /// <summary>
        /// Create a bracket to for calculating spread using the Parabolic Gutter Section.
        /// </summary>
        /// <param name="parabolicHeightH">Height of the parabola. (ft)</param>
        /// <param name="parabolicWidthB">Width of the parabola. (ft)</param>
        /// <param name="depth"></param>
        /// <returns>A bounded number to solve for an answer in the given range.</returns>
        private ZeroBracket BracketParabolicSpreadGivenDepth(double parabolicHeightH, double parabolicWidthB, double depth)
        {
            // Create the function
            IOneDimensionalFunction func = new ParabolicGutterSectionSpreadGivenDepthFunction(parabolicHeightH, parabolicWidthB, depth);
            ZeroBracket bracket = new ZeroBracket(func);

            // Bracket the function.     
            bracket.AssignMinMax(0.001 * parabolicHeightH, parabolicHeightH);

            return bracket;
        }
        #endregion Private Helpers
    }
}
