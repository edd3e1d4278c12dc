/*
 * Computes geometry and critical-flow values for the channel and culvert shapes used by outlet
 * structures. Trapezoids and circles are worked out in closed form here, while arches and ellipses
 * delegate to uniform flow section objects, with GetArchSection choosing between a table-based
 * generic arch and a full pipe-arch description. The geometry methods return area, top width,
 * wetted perimeter and hydraulic depth through out or ref parameters. CalcCritFlowCir reuses the
 * circular geometry method, and each call builds its own section object, so no state is shared
 * between calls.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
    [ExcludeFromCodeCoverage]
    public static class HydraulicsGeometryLibrary
    {
        public static double CalcConveyance(double N, double FlowArea, double R)
        {
            // Conveyance is K = 1.485919·A·R^(2/3)/n, and a roughness of zero or less returns 0
            // instead of being divided by.
            const double manningsCoefInUSUnits = 1.485919;
            return N > 0 ? manningsCoefInUSUnits*FlowArea*Math.Pow(R, 2d/3d)/N : 0;
        }

        public static void CHANgetGeometryTRAPZ
        (
            double Depth,
            double Rss,
            double Lss,
            double BaseW,
            out double Area,
            out double TopW,
            out double Wp,
            out double HydD
        )
        {
            double vert, vang, hor, hang;
            hang = 0;
            vang = 0;

            // Rss and Lss are horizontal run per unit depth on each side. For example, depth 2,
            // Rss 3, Lss 1 and base 4 give hor 6, vert 2, top width 12, area 16, wetted perimeter
            // about 13.15 and hydraulic depth about 1.33.
            hor = Rss * Depth;
            vert = Lss * Depth;
            TopW = hor + BaseW + vert;
            vang = Math.Sqrt(Math.Pow(Depth, 2d) + Math.Pow(vert, 2d));
            hang = Math.Sqrt(Math.Pow(Depth, 2d) + Math.Pow(hor, 2d));
            Wp = vang + hang + BaseW;
            Area = Depth * BaseW + 0.5 * hor * Depth + 0.5 * vert * Depth;
            HydD = Area/TopW;
        }

        public static void CHANgetGeometryCIR
        (
            double Depth,
            double Diam,
            out double Area,
            out double TopW,
            out double Wp,
            out double HydD,
            out double AreaFull,
            out double Radius
        )
        {
            Radius = Diam/2;
            AreaFull = (Math.PI*Math.Pow(Diam, 2d)/4);

            // Fully pressurized
            if (Math.Round(Depth, 4, MidpointRounding.AwayFromZero) >= Diam)
            {
                // Depth is rounded to four decimals before it is compared, so a depth within
                // rounding of the diameter counts as full. Full flow has no free surface, which
                // gives zero top width and a very large hydraulic depth.
                Area = AreaFull;
                Wp = Math.PI*Diam;
                TopW = 0;
                HydD = 1.00000001E+08;
                return;
            }

            // da is the signed distance of the water surface from the centre, capped at the
            // radius, and its magnitude theta is the distance from the centre to the surface
            // chord.
            double da = Depth - Radius;
            if (da > Radius)
            {
                da = Radius;
            }

            double theta, epsilon, mArea;
            theta = Math.Abs(da);
            epsilon = .0001;
            mArea = 0;

            // Within 0.0001 of the centre the section is treated as exactly half full.
            if (Math.Abs(da) <= epsilon)
            {	//FLOW DEPTH IS EQUAL (OR CLOSE TO) TRADIAL DATUM
                Area = (Math.PI*Math.Pow(Diam, 2d)/8);
                Wp = (Math.PI*Diam/2);
            }
            else if (da < epsilon)
            {	//FLOW DEPTH IS ABOVE TRADIAL DATUM
                // A negative da means the surface lies below the centre. The area is then the
                // circular segment R²·acos(θ/R) − θ·√(R²−θ²), written with atan, and the wetted
                // perimeter is its arc. For example, diameter 2 and depth 0.5 give θ 0.5, area
                // about 0.614, perimeter about 2.094 and top width about 1.732.
                if (Depth > 0)
                {
                    Area = Math.Pow(Radius, 2d)*Math.Atan(Math.Pow(Math.Pow(Radius, 2d) - Math.Pow(theta, 2d), .5)/
                                                          theta) -
                           theta*Math.Pow(Math.Pow(Radius, 2d) - Math.Pow(theta, 2d), .5);

                    Wp = Radius*2*Math.Atan(Math.Pow(Math.Pow(Radius, 2d) - Math.Pow(theta, 2d), .5)/theta);
                }
                else
                {
                    // A zero or negative depth returns an empty section.
                    Area = 0;
                    Wp = 0;
                    TopW = 0;
                    HydD = 0;
                    return;
                }
            }
            else
            { //FLOW DEPTH IS BELOW TRADIAL DATUM
                // Above the centre, the dry segment above the surface is subtracted from the full
                // area, and the wetted arc is the circumference minus the dry arc.
                mArea = Math.Pow(Radius, 2d)*Math.Atan(Math.Pow(Math.Pow(Radius, 2d) - Math.Pow(theta, 2d), .5)/theta) -
                        theta*Math.Pow(Math.Pow(Radius, 2d) - Math.Pow(theta, 2d), .5);
                Area = AreaFull - mArea;

                Wp = Radius*2*(Math.PI - Math.Atan(Math.Pow(Math.Pow(Radius, 2d) - Math.Pow(theta, 2d), .5)/theta));
            }

            // Top width is the length of the chord at distance theta from the centre.
            TopW = 2*Math.Sqrt(Math.Pow(Radius, 2d) - Math.Pow(theta, 2d));
            HydD = Area/TopW;
        }

        public static void CHANgetGeometryArch
        (
            double depth,
            double rise,
            double span,
            double aFull,
            double botDist,
            double botRad,
            double cornRad,
            double topRad,
            out double Area,
            out double TopW,
            out double Wp,
            out double HydD
        )
        {
            var pipeArch = GetArchSection(rise, span, aFull, botDist, botRad, cornRad, topRad);

            pipeArch.FlowDepth = depth;
            TopW = pipeArch.ComputeTopWidthGivenDepth();
            Area = pipeArch.ComputeFlowAreaGivenDepth();
            Wp = pipeArch.ComputeWettedPerimeterGivenDepth();
            // Hydraulic depth here divides the area by the span.
            HydD = Area/span;
        }

        private static UniformFlowSectionBase GetArchSection(
            double rise,
            double span,
            double aFull,
            double botDist,
            double botRad,
            double cornRad,
            double topRad)
        {
            // A NaN bottom distance selects the table-based generic arch, built from rise and span
            // only. Otherwise the pipe-arch section receives span and rise, in that order, each
            // multiplied by 12, along with the remaining dimensions unscaled.
            if (double.IsNaN(botDist))
            {
                return new GenericArchTableBasedSection(rise,span);
            }

            return new PipeArchSection(span*12, rise*12, aFull, botDist, botRad, cornRad, topRad);
        }

        public static void CHANgetGeometryEllipse
        (
            double depth,
            double rise,
            double span,
            ref double Area,
            ref double TopW,
            ref double Wp,
            ref double HydD
        )
        {
            var ellipseSection = new EllipseSection(span, rise);

            ellipseSection.FlowDepth = depth;
            TopW = ellipseSection.ComputeTopWidthGivenDepth();
            Area = ellipseSection.ComputeFlowAreaGivenDepth();
            Wp = ellipseSection.ComputeWettedPerimeterGivenDepth();
            // As for arches, hydraulic depth divides the area by the span. All four outputs are
            // ref parameters and every one is overwritten.
            HydD = Area/span;
        }

        public static void CalcCritFlowCir
        (
            double Depth,
            double Diam,
            ref double CritArea,
            ref double CritVel,
            ref double CritQ,
            ref double CritD
        )
        {
            double a, b, c, d, radius;
            double overLoadFactor = 0;
            radius = 0;
            a = 0;
            b = 0;
            c = 0;
            d = 0;
            double da = 0;


            // Only the flow area and radius are kept from the circular geometry, and the other
            // outputs go to throwaway locals.
            CHANgetGeometryCIR(Depth, Diam, out CritArea, out a, out b, out c, out d, out radius);

            overLoadFactor = Depth - radius;
            da = Math.Abs(overLoadFactor);


            // Critical velocity comes from a Froude number of 1, V = √(g·A/T), where g = 32.174
            // ft/s² and T is the chord width 2·√(R²−da²) recomputed from Depth − radius.
            CritVel = Math.Pow((CritArea*32.174)
                               /(Math.Pow(Math.Pow(radius, 2d) - Math.Pow(da, 2d), .5)*2),
                               .5);
            
            CritQ = CritArea*CritVel;
            // The input depth is returned unchanged as the critical depth.
            CritD = Depth;
        }

        /// <summary>
        /// NOTE: Dimensions are in feet (funtionluckit doesn't play nice with 
        /// units*)
        /// </summary>
        public static void CalcCritFlowEllipse(double depth,
            double span,
            double rise,
            double Manning,
            double Slope,
            ref double CritArea,
            ref double CritVel,
            ref double CritQ,
            ref double CritD)
        {
            var ellipseSection = new EllipseSection(span, rise);

            ellipseSection.FlowDepth = depth;
            ellipseSection.FrictionMethod = Mannings.Instance;
            ellipseSection.Roughness = Manning;
            ellipseSection.ChannelSlope = Slope;

            // The section computes critical depth, area and velocity itself, replacing the passed
            // depth in CritD, and discharge is then velocity times area.
            ellipseSection.ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);

            CritQ = CritVel*CritArea;
        }

        public static void CalcCritFlowArch(
            double depth,
            double rise,
            double span,
            double aFull,
            double botDist,
            double botRad,
            double cornRad,
            double topRad,
            double Manning,
            double Slope,
            ref double CritArea,
            ref double CritVel,
            ref double CritQ,
            ref double CritD)
        {
            // CritD starts as the input depth but is overwritten by whichever section computes the
            // critical conditions.
            CritD = depth;
            var pipeArch = GetArchSection(rise, span, aFull, botDist, botRad, cornRad, topRad);

            pipeArch.FrictionMethod = Mannings.Instance;
            pipeArch.Roughness = Manning;
            pipeArch.ChannelSlope = Slope;
            pipeArch.FlowDepth = depth;

            // The runtime type returned by GetArchSection decides which concrete
            // ComputeCriticalDepthConditions_AtQFull is called.
            if (pipeArch is GenericArchTableBasedSection)
            {
                ((GenericArchTableBasedSection)pipeArch).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea,out CritVel);
            }
            else
            {
                ((PipeArchSection)pipeArch).ComputeCriticalDepthConditions_AtQFull(out CritD, out CritArea, out CritVel);
            }

            CritQ = CritVel * CritArea;
        }


    }
}
