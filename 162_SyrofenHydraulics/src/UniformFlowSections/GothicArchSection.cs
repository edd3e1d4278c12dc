using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// This section has circular property but represented with
    /// analytical calculation rather than table based
    /// </summary>
    public class GothicArchSection : SWMMSection
    {
        #region Constructors
        /// <summary>
        /// Adds no state of its own; every geometric quantity below is computed from the rise and
        /// depth passed in, using the arc radius from CalculateR.
        /// </summary>
        public GothicArchSection()
            : base() 
        {
        }
        #endregion
        #region Methods
        public double CalculateWettedPerimeter(double rise, double depth)
        {
            // Rise is checked before depth is clamped, so a zero or negative rise always throws
            // rather than being clamped.
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than 0.");
            }

            if (depth < 0)
            {
                throw new Exception("Depth must be positive.");
            }

            // Depths above the crown are clamped to the rise, so a surcharged depth returns the
            // full-section perimeter instead of throwing.
            if (depth > rise)
            {
                depth = rise;
            }

            // Handle the case for a zero flow depth.
            if (depth == 0)
            {
                return 0;
            }

            // The radius depends only on the rise: r = rise / sin(60°), so a rise of 1.0 gives r
            // of about 1.1547.
            double r = this.CalculateR(rise, depth);
            double theta1 = this.CalculateTheta1(r, depth);

            // One radius r plus two arcs of length r * theta1, where theta1 = asin(depth / r) is
            // in radians.
            return r + 2 * r * theta1;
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

            // A dry section is floored at 0.0001 rather than returning zero, so the top width
            // stays positive; the critical-depth bracket divides by top width through the Froude
            // number.
            if (depth < .0001)
            {
                depth = .0001;
            }

            double r = this.CalculateR(rise, depth);
            double theta1 = this.CalculateTheta1(r, depth);
            // i is the horizontal offset of the arc at this depth; k is the half width left after
            // taking i from r / 2.
            double i = r - r * Math.Cos(theta1);
            double k = (r / 2) - i;

            return 2 * k;
        }

        public override double ComputeTopWidthGivenDepth()
        {
            return this.CalculateTopWidth(Rise, FlowDepth);
        }


        public double CalculateFlowArea(double rise, double depth)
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

            // Handle the case for a zero flow depth.
            if (depth == 0)
            {
                return 0;
            }

            double r = CalculateR(rise, depth);
            double theta1 = CalculateTheta1(r, depth);
            double i = r - r * Math.Cos(theta1);
            double k = (r / 2) - i;
            // h is computed but never used in the returned area.
            double h = Math.Sqrt(depth * depth + i * i);

            double a = r * r * theta1 / 2;
            double b = r * depth / 2;
            double c = a - b;
            double d = i * depth / 2;
            double e = k * depth;

            // The half-section pieces c, d and e are summed and doubled because the arch is
            // symmetric about its centre line.
            return 2 * (c + d + e);
        }


        /// <summary>
        /// Calculates the depth in the open channel given discharge and
        /// channel friction slope.
        /// </summary>
        /// <param name="roughness">Manning's roughness coefficient.</param>
        /// <param name="frictionSlope">The channel friction slope.</param>
        /// <param name="rise">Rise of the gothic arch conduit.</param>
        /// <param name="discharge">The discharge in the channel.</param>
        /// <param name="accuracy">The accuracy of the answer in feet.</param>
        /// <returns>The depth in the channel.</returns>
        public double CalculateDepth(
            double roughness,
            double frictionSlope,
            double rise,
            double discharge,
            double kinematicViscosity,
            IFrictionMethod frictionMethod,
            double accuracy)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            // Zero discharge returns depth zero before roughness or slope are checked, so invalid
            // roughness is not reported when there is no flow.
            if (discharge == 0)
            {
                return 0;
            }

            if (roughness <= 0)
            {
                throw new Exception("Roughness must be positive.");
            }

            // A flat or adverse friction slope returns zero instead of throwing, unlike a
            // non-positive roughness.
            if (frictionSlope <= 0)
            {
                return 0;
            }

            if (accuracy <= 0)
            {
                throw new Exception("Accuracy must be positive.");
            }

            RootFindBrent solver = RootFindBrent.Instance;
            // Brent's method needs the depth function to change sign between 0 and rise; a
            // discharge above what the full arch can carry has no root in that bracket.
            return solver.Solve(
                this.BracketDepth(
                    roughness,
                    frictionSlope,
                    rise,
                    discharge,
                    kinematicViscosity,
                    frictionMethod),
                accuracy);
        }


        /// <summary>
        /// Calculates the critical depth of the channel.
        /// </summary>
        /// <param name="currentDepth">The current depth.</param>
        /// <param name="rise">Rise of the gothic arch conduit.</param>
        /// <param name="discharge">The discharge in the channel in CFS.</param>
        /// <param name="accuracy">The accuracy of the answer.</param>
        /// <returns>The critical depth in feet.</returns>
        public double CalculateCriticalDepth(
            double currentDepth,
            double discharge,
            double rise,
            double accuracy)
        {
            if (rise <= 0)
            {
                throw new Exception("Rise must be greater than zero.");
            }

            if (discharge == 0)
            {
                return 0;
            }

            // Zero discharge is tested first, so a non-positive starting depth throws only when
            // there is flow.
            if (currentDepth <= 0)
            {
                throw new Exception("Depth must be positive.");
            }

            if (currentDepth > rise)
            {
                currentDepth = rise;
            }

            // By this point a zero depth has already thrown, so this fallback to 1.0 can only be
            // reached by NaN.
            if (double.IsNaN(currentDepth) || (currentDepth == 0))
            {
                currentDepth = 1.0;
            }

            RootFindBrent solver = RootFindBrent.Instance;
            double result = solver.Solve(
                this.BracketCriticalDepth(currentDepth, discharge, rise),
                accuracy);

            // For critical depth calculations, from the iterations the solver can
            // return a higher depth than the theoretical depth.
            return Math.Min(result, rise);
        }


        #endregion
        #region Private Methods
        private double CalculateR(double rise, double depth)
        {
            if (depth <= 0)
            {
                return 0;
            }

            // The depth argument only guards against dry flow; otherwise the radius is independent
            // of depth.
            return rise / Math.Sin(Math.PI / 3.0);
        }


        private double CalculateTheta1(double r, double depth)
        {
            if ((depth <= 0) || (r <= 0))
            {
                return 0;
            }

            // depth / r is at most sin(60°), about 0.866, because depth is clamped to the rise, so
            // Asin always gets a valid argument.
            return Math.Asin(depth / r);
        }

        /// <summary>
        /// Brackets the depth in the open channel given discharge and
        /// channel friction slope.
        /// </summary>
        /// <param name="roughness">Manning's roughness coefficient.</param>
        /// <param name="frictionSlope">The channel friction slope.</param>
        /// <param name="rise">Rise of the gothic arch conduit.</param>
        /// <param name="discharge">The discharge in the channel.</param>
        /// <returns>The new bracket for the depth solver.</returns>
        private ZeroBracket BracketDepth(
            double roughness,
            double frictionSlope,
            double rise,
            double discharge,
            double kinematicViscosity,
            IFrictionMethod frictionMethod)
        {
            GothicArchDepthFunction function = new GothicArchDepthFunction(
                rise,
                frictionMethod,
                discharge,
                frictionSlope,
                roughness,
                kinematicViscosity);

            ZeroBracket bracket = new ZeroBracket(function);
            double minimum = 0.0;
            // The search spans the whole section from invert to crown.
            double maximum = rise;
            bracket.AssignMinMax(minimum, maximum);

            return bracket;
        }


        /// <summary>
        /// Brackets the critical depth of the channel.
        /// </summary>
        /// <param name="currentDepth">The current depth.</param>
        /// <param name="rise">Rise of the gothic arch conduit.</param>
        /// <param name="discharge">The discharge in the channel in CFS.</param>
        /// <returns>The new bracket for the critical depth solver.</returns>
        private ZeroBracket BracketCriticalDepth(
            double currentDepth,
            double discharge,
            double rise)
        {
            // The narrow bracket reaches one twentieth of the current depth on each side of it.
            int bracketScale = 20;

            GothicArchCriticalDepthFunction function =
                new GothicArchCriticalDepthFunction(
                discharge,
                rise);

            ZeroBracket bracket = new ZeroBracket(function);

            // Compute a lower bracket value that avoids a divide-by-zero exception
            // in CalculateFroudeNumber().
            double increment = currentDepth / bracketScale;
            double lowerBracketValue = MinimumSafeDepthBracket(
                currentDepth, increment);

            double upperBracketValue = MaximumSafeDepthBracket(
                currentDepth, increment);

            // Check where the criticalDepth lies
            double topWidth = CalculateTopWidth(rise, currentDepth);
            double area = CalculateFlowArea(rise, currentDepth);
            double froudeNumber = CalculateFroudeNumberGivenDepth(currentDepth,
                discharge, topWidth, area);

            // Supercritical flow at the current depth uses the narrow bracket around it; otherwise
            // the whole section from 0 to rise is searched.
            if (froudeNumber > 1.0)
            {
                bracket.AssignMinMax(lowerBracketValue, upperBracketValue);
            }
            else
            {
                bracket.AssignMinMax(0.0, rise);
            }

            return bracket;
        }
        #endregion
    }
}
