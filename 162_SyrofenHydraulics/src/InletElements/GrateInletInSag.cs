/*
 * Models a grate inlet in a sag by combining orifice and weir behaviour. The water height across
 * the grate is built from cross slopes and local depression, and orifice and weir depths are
 * inverted from discharge. CalculateLength then searches for the grate length whose spread matches
 * a target. The search goes through InletInSagLengthFunction, which calls a new GrateInletInSag
 * for open area, active perimeter and the base-class CalculateDepth on each trial. The on-curb
 * flag lives in a static base field, so all instances share it.
 */
using System;

using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.InletElements
{
    public class GrateInletInSag : GrateInletInSagBase
    {
        public GrateInletInSag()
        {
            // Because IsOnCurb is static, this also sets it for every existing instance of any
            // GrateInletInSagBase subclass.
            IsOnCurb = true;
        }
        
        public double Clogging
        {
            get { return 0; }
        }

        public double CalculateLength(double spread, double discharge, double localDepression, double localDepressionWidth, double gutterWidth, double roadCrossSlope, double gutterCrossSlope, double clogging, double grateWidth, int grateType)
        {
            // Spread is the target of the length search, so a non-positive value is rejected
            // before any solving.
            if (spread <= 0)
            {
                throw new Exception("Spread must be greater than zero.");
            }

            InletInSagLengthFunction lengthCalculator = new InletInSagLengthFunction(spread, discharge, localDepression, localDepressionWidth, gutterWidth, roadCrossSlope, gutterCrossSlope, clogging, grateWidth, grateType);
            ZeroBracket bracket = new ZeroBracket(lengthCalculator);
            try
            {
                // Lengths are searched between 0 and 100; only an ArgumentOutOfRangeException from
                // bracketing is turned into the convergence message.
                bracket.AssignMinMax(0, 100);
            }
            catch (Exception e)
            {
                if (e is ArgumentOutOfRangeException)
                {
                    throw new Exception("Model not converging, check input variables.");
                }
            }
            RootFindBrent rootFinder = RootFindBrent.Instance;
            // Brent's method refines the bracket to a tolerance of 1e-5, returning the length at
            // which target spread minus computed spread is zero.
            return rootFinder.Solve(bracket, 0.00001);
        }

        /// <summary>
        /// Sums the rise across the grate: road slope times grate width, plus the extra gutter
        /// slope over the part of the grate inside the gutter, plus a share of the local
        /// depression. With grate width 2, road slope 0.02, gutter slope 0.06, gutter width 2,
        /// depression 0.1 and depression width 1.5, this gives 0.04 + 0.08 = 0.12, and then the
        /// full 0.1 for 0.22.
        /// </summary>
        public double CalculateHeightAcrossGrate(double grateWidth, double roadCrossSlope, double gutterCrossSlope, double gutterWidth, double localDepression, double localDepressionWidth)
        {
            double tempVariable, differentialSlope;
            double heightAcrossGrate = 0.0;
            tempVariable = grateWidth * roadCrossSlope;
            heightAcrossGrate += tempVariable;

            differentialSlope = gutterCrossSlope - roadCrossSlope;
            tempVariable = differentialSlope * Math.Min(grateWidth, gutterWidth);
            heightAcrossGrate += tempVariable;

            if (localDepressionWidth <= grateWidth)
            {
                tempVariable = localDepression;
                heightAcrossGrate += tempVariable;
                return heightAcrossGrate;
            }
            else if (localDepressionWidth <= gutterWidth)
            {
                // The depression lies only partly under the grate, so it is prorated; grate width
                // 1 over depression width 2 adds half of it.
                tempVariable = grateWidth / localDepressionWidth * localDepression;
                heightAcrossGrate += tempVariable;
                return heightAcrossGrate;
            }
            else
            {
                // When the depression extends past the gutter, the earlier sum is discarded and
                // the height becomes the average slope over the depression width times the grate
                // width. E.g. grate 2, gutter 2, depression width 3, depression 0.1 and slopes
                // 0.02 and 0.06 give 2 * (0.08 + 0.06 + 0.1) / 3 = 0.16.
                tempVariable = differentialSlope * gutterWidth + roadCrossSlope * localDepressionWidth + localDepression;
                heightAcrossGrate = grateWidth * (tempVariable / localDepressionWidth);
                return heightAcrossGrate;
            }
            
        }

        /// <summary>
        /// Uses the same depression rule as CalculateHeightAcrossGrate, but the base height is the
        /// depth ParabolicGutterSection returns for the grate width.
        /// </summary>
        public double CalculateParabolicHeightAcrossGrate(double grateWidth, double parabolicWidth, double parabolicHeight, double localDepression, double localDepressionWidth)
        {
            ParabolicGutterSection parabolicCalc = new ParabolicGutterSection();

            double halfGrateDepth = parabolicCalc.CalculateGutterDepth(grateWidth, parabolicHeight, parabolicWidth);
            double heightAcrossGrate = halfGrateDepth;
            double tempVariable = 0.0;

            if (localDepressionWidth <= grateWidth)
            {
                tempVariable = localDepression;
            }
            else
            {
                tempVariable = grateWidth / localDepressionWidth * localDepression;
            }
            heightAcrossGrate += tempVariable;
            return heightAcrossGrate;
        }

        /// <summary>
        /// Inverts the orifice equation for head, then adds half the height across the grate and
        /// subtracts the local depression. This is the reverse of the head that
        /// CalculateOrificeDischarge uses.
        /// </summary>
        public override double CalculateOrificeDepth(double discharge, double openingArea, double localDepression, double heightAcrossGrate)
        {
            double orificeTimeDepth;
            if (openingArea == 0)
            { 
                // A grate with no open area gives an infinite orifice depth, which then wins the
                // Math.Max in CalculateDepth.
                orificeTimeDepth = Double.PositiveInfinity;
            }
            else
            {
                orificeTimeDepth = ORIFICE_CONSTANT * Math.Pow(discharge / (ORIFICE_COEFFICIENT * openingArea), 2.0);
            }
            
            return orificeTimeDepth + 0.5 * heightAcrossGrate - localDepression;
        }

        public double CalculateOrificeDischarge(double aGrateLength, double aGrateWidth, double depth, double localDepression, double heightAcrossGrate, int aGrateType, double clogging)
        {
            double openGrateArea = CalculateOpenGrateArea(aGrateLength, aGrateWidth, clogging, aGrateType);
            double orificeCoefficient = .67;
            double discharge = 0.0;
            
            double tempdepth = depth + localDepression;

            // Head is measured from half the height across the grate and clamped at zero, so the
            // discharge is never negative and is zero until water reaches that level.
            tempdepth = Math.Max(tempdepth - 0.5 * heightAcrossGrate, 0.0);

            discharge = orificeCoefficient * openGrateArea * Math.Sqrt(64.32 * tempdepth);
             
            return discharge;
        }

        public override double CalculateWeirDepth(double discharge, double localDepression, double wettedPerimeter, double openingLength, double heightAcrossGrate)
        {
            double weirEpsilon = 0.0001;

            double BracketLowIn = 0.0;
            double BracketHighIn = 1.0;

            // The function returns target discharge minus weir discharge at a trial depth, so its
            // root in the 0 to 1 bracket is the weir depth.
            WeirDepthFunction weirCalc = new WeirDepthFunction(discharge, openingLength, wettedPerimeter, localDepression, heightAcrossGrate);
            ZeroBracket bracket = new ZeroBracket(weirCalc);
            try
            {
                bracket.AssignMinMax(BracketLowIn, BracketHighIn);
                RootFindBrent rootFinder = RootFindBrent.Instance;

                return rootFinder.Solve(bracket, weirEpsilon);

            }
            catch (Exception)
            {
                // Any failure to bracket or solve yields zero, which leaves the orifice depth to
                // decide the result in CalculateDepth.
                return 0.0;
            }
        }

        public override double CalculateWeirDischarge(double depth, double grateLength, double aActiveGratePerimeter, double localDepression, double heightAcrossGrate)
        {
            WeirDepthFunction weirCalc = new WeirDepthFunction(0, grateLength, aActiveGratePerimeter, localDepression, heightAcrossGrate);
            return weirCalc.CalculateWeirDischargeGivenDepth(depth);
        }

        public double WeirOrificeFlowRatio(double aGrateLength, double aGrateWidth, double clogging, int aGrateType, double aDepth, double aOpeningLength, double aOpeningWettedPerimeter, double aLocalDepression, double aHeightAcrossGrate)
        {
            double openGrateArea = CalculateOpenGrateArea(aGrateLength, aGrateWidth, clogging, aGrateType);
            double orificeDischarge = CalculateOrificeDischarge(aGrateLength, aGrateWidth, aDepth, aLocalDepression, aHeightAcrossGrate, aGrateType, clogging);
            // Returns zero instead of dividing by a zero orifice discharge, which happens whenever
            // the orifice head clamps to zero.
            if (orificeDischarge == 0)
            {
                return 0;
            }
            double weirDischarge = CalculateWeirDischarge(aDepth, aOpeningLength, aOpeningWettedPerimeter, aLocalDepression, aHeightAcrossGrate);
            return weirDischarge / orificeDischarge;
        }

        public double CalculateSpreadUsingDepth(double aDepth, double aLocalDepression, double aLocalDepressionWidth, double aGutterWidth, double aGutterSlope, double aRoadCrossSlope)
        {
            double spread;

            // On the curb, spread is depth divided by the combined depression and cross slope;
            // e.g. depth 0.2, depression 0.1 over width 2 and gutter slope 0.05 give slope 0.1 and
            // spread 2.
            if (IsOnCurb)
            {
                spread = aDepth / CalculateDepressionSlopeWithSection(aLocalDepression, aLocalDepressionWidth, aGutterWidth, aGutterSlope, aRoadCrossSlope);
            }
            else //the grate is in the depression and is determining spread.
            {
                spread = aLocalDepression;
            }

            // A spread wider than the depression width is reported as zero.
            if (spread <= aLocalDepressionWidth)
            {
                return spread;
            }

            return 0.0;
        }

        private double CalculateDepressionSlopeWithSection(double aLocalDepression, double aLocalDepressionWidth, double aGutterWidth, double aGutterCrossSlope, double aRoadCrossSlope)
        {
            double crossSlope;
            if (aGutterWidth > 0.0)
            {
                crossSlope = aGutterCrossSlope;
            }
            else
            {
                crossSlope = aRoadCrossSlope;
            }
            // Depressions under 1e-6 count as none, which also avoids dividing by a zero
            // depression width.
            if (aLocalDepression < 0.000001)
            {
                return crossSlope;
            }

            return aLocalDepression / aLocalDepressionWidth + crossSlope;
        }
    }
}
