/*
 * Answers spread and depth questions for a parabolic gutter section. It reads the section's
 * height, width, roughness and longitudinal slope and passes them to a ParabolicGutterSection
 * calculator. Depth from flow is found by first solving for spread and then converting that spread
 * to a depth.
 */
using System;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers
{
    public class ParabolicSectionSolver : IGutterSectionCalculator
    {

        /// <summary>
        /// Throws NotSupportedException on every call, so this shape cannot produce a section
        /// result record.
        /// </summary>
        public IGutterSectionDynamicResultRecord ComputeSectionForFlow(IGutterSectionData section, double flow, double roughness)
        {
            throw new NotSupportedException();
        }
        
        public double ComputeDepthFromFlow(IGutterSectionData section, double flow)
        {
            var parabolicSect = section as IParabolicGutterSection;
            double spread = _GutterSolver.CalculateSpread(parabolicSect.Height, parabolicSect.Width, parabolicSect.Roughness, flow, parabolicSect.LongitudinalSlope);

            return _GutterSolver.CalculateGutterDepth(spread, parabolicSect.Height, parabolicSect.Width);
        }

        public double ComputeSpreadFromDepth(IGutterSectionData section, double depth)
        {
            var parabolicSect = section as IParabolicGutterSection;

            return _GutterSolver.CalculateSpreadUsingDepth(depth, parabolicSect.Height, parabolicSect.Width, 0, 0);
        }

        public double ComputeSpreadFromFlow(IGutterSectionData section, double flow)
        {
            var parabolicSect = section as IParabolicGutterSection;
            return _GutterSolver.CalculateSpread(parabolicSect.Height, parabolicSect.Width, parabolicSect.Roughness, flow, parabolicSect.LongitudinalSlope);
        }

        /// <summary>
        /// Although declared last, this field is initialized at construction, before any method can
        /// use it.
        /// </summary>
        private ParabolicGutterSection _GutterSolver = new ParabolicGutterSection();
    }
}
