/*
 * Solves irregular gutter sections that are described by a list of cross-section points. The
 * points are split into parallel X and Y arrays and passed to IrregularSection. That class finds
 * flow depth, top width and velocity for a given flow, or the top width for a given depth, and top
 * width is reported as the spread. This is the calculator whose ComputeSectionForFlow produces the
 * per-section records the engine writes.
 */
using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers
{
    public class IrregularGutterSectionSolver : IGutterSectionCalculator
    {
        // point indices
        private const int X_INDEX = 0;
        /// <summary>
        /// These are the positions of the X and Y arrays in the pair returned by
        /// ConvertPointsToArrays.
        /// </summary>
        private const int Y_INDEX = 1;

        /// <summary>
        /// Uses the section's own roughness, unlike ComputeSectionForFlow, which takes roughness as
        /// an argument.
        /// </summary>
        public double ComputeDepthFromFlow(IGutterSectionData section, double flow)
        {
            double flowDepth, topWidth, velocity;
            ComputeValuesFromFlow(section, flow, section.Roughness, out flowDepth, out topWidth, out velocity);

            return flowDepth;
        }

        /// <summary>
        /// Station and invert come straight from the section. Depth, spread (the top width) and
        /// velocity all come from one solve for the given flow and roughness.
        /// </summary>
        public IGutterSectionDynamicResultRecord ComputeSectionForFlow(IGutterSectionData section, double flow, double roughness)
        {
            double flowDepth, topWidth, velocity;
            ComputeValuesFromFlow(section, flow, roughness, out flowDepth, out topWidth, out velocity);

            var record = new GutterSectionDynamicResultRecord
            {
                DistanceFromStart = section.Station,
                InvertElevation = section.Invert,
                DepthOut_Computed = flowDepth,
                SpreadOut_Computed = topWidth,
                Flow = flow,
                VelocityOut_Computed = velocity,
            };

            return record;
        } 

        /// <summary>
        /// The solver is built with the points, the section roughness and the Pavlovskii friction
        /// method, then asked for the top width at the set depth; no flow or slope is involved.
        /// </summary>
        public double ComputeSpreadFromDepth(IGutterSectionData section, double depth)
        {
            var irregularSect = section as IIrregularGutterSection;
            var pointArray = ConvertPointsToArrays(irregularSect.Points);

            var gutterSolver = new IrregularSection(pointArray[X_INDEX], pointArray[Y_INDEX], section.Roughness, Pavlovskii.Instance);
            gutterSolver.FlowDepth = depth;
            var spread = gutterSolver.ComputeTopWidthGivenDepth();

            return spread;
        } 

        public double ComputeSpreadFromFlow(IGutterSectionData section, double flow)
        {
            double flowDepth;
            double topWidth;
            double velocity;

            ComputeValuesFromFlow(section, flow, section.Roughness, out flowDepth, out topWidth, out velocity);

            return topWidth;
        }

        /// <summary>
        /// One Manning's call gives all three values. A section that is not an
        /// IIrregularGutterSection casts to null and fails when Points is read.
        /// </summary>
        private void ComputeValuesFromFlow(IGutterSectionData section, double flow, double roughness, out double depth, out double topWidth, out double velocity)
        {
            var irregularSect = section as IIrregularGutterSection;
            var pointArray = ConvertPointsToArrays(irregularSect.Points);

            IrregularSection gutterSolver = new IrregularSection();
            depth = gutterSolver.CalculateDepthUsingMannings(section.LongitudinalSlope, flow, roughness, pointArray[X_INDEX], pointArray[Y_INDEX], out topWidth, out velocity);
        }

        /// <summary>
        /// Keeps point order, so X[i] and Y[i] belong to the same point. An empty list gives two
        /// empty arrays.
        /// </summary>
        private double[][] ConvertPointsToArrays(IList<GeometryPoint> points)
        {
            var xValues = new double[points.Count];
            var yValues = new double[points.Count];

            for (int i = 0; i < points.Count; i++)
            {
                xValues[i] = points[i].X;
                yValues[i] = points[i].Y;
            }

            return new []
            {
                xValues,
                yValues
            };
        }
    }
}
