/*
 * Answers depth and spread questions for a trapezoidal gutter section with a TrapezoidalSection
 * calculator. Depth from flow uses the section's roughness and longitudinal slope with the
 * Mannings friction method, and spread is the top width at a given depth.
 */
using System;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers
{
    public class TrapezoidalGutterSectionSolver : IGutterSectionCalculator
    {
        public double ComputeDepthFromFlow(IGutterSectionData section, double flow)
        {
            var trapezoidalSect = section as ITrapezoidalGutterSection;
            return _GutterSolver.CalculateDepth(section.Roughness, section.LongitudinalSlope,
                trapezoidalSect.BottomWidth, trapezoidalSect.LeftSideSlope, trapezoidalSect.RightSideSlope, flow, 0,
                Mannings.Instance);
        }

        /// <summary>
        /// Throws NotSupportedException on every call, so this shape cannot produce a section
        /// result record.
        /// </summary>
        public IGutterSectionDynamicResultRecord ComputeSectionForFlow(IGutterSectionData section, double flow, double roughness)
        {
            throw new NotSupportedException();
        }

        public double ComputeSpreadFromDepth(IGutterSectionData section, double depth)
        {
            var trapSect = section as ITrapezoidalGutterSection;
            return _GutterSolver.CalculateTopWidth(depth, trapSect.BottomWidth, trapSect.LeftSideSlope,
                                                   trapSect.RightSideSlope);
        }

        /// <summary>
        /// Chains the other two methods: it finds the depth for the flow, then the top width at
        /// that depth.
        /// </summary>
        public double ComputeSpreadFromFlow(IGutterSectionData section, double flow)
        {
            double depth = ComputeDepthFromFlow(section, flow);
            return ComputeSpreadFromDepth(section, depth);
        }

        private TrapezoidalSection _GutterSolver = new TrapezoidalSection();
    }
}
