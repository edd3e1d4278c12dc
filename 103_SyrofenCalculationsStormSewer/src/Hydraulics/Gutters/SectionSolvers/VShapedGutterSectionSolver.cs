/*
 * Answers spread and depth questions for a V-shaped gutter section. It passes the gutter width and
 * the curb, road and gutter cross slopes to a VShapedConventionalGutterSection calculator. Flow is
 * turned into spread using roughness and longitudinal slope, and depth from flow is derived from
 * that spread, so both answers based on flow rest on the same spread solve.
 */
using System;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers
{
    public class VShapedGutterSectionSolver : IGutterSectionCalculator
    {
        /// <summary>
        /// Spread is solved first and then converted to depth, so any change to
        /// ComputeSpreadFromFlow also changes this result.
        /// </summary>
        public double ComputeDepthFromFlow(IGutterSectionData section, double flow)
        {
            var vShapedSect = section as IVShapedGutterSection;
            double spread = ComputeSpreadFromFlow(section, flow);

            return _GutterSolver.CalculateDepthUsingSpread(spread, vShapedSect.GutterWidth, vShapedSect.CurbCrossSlope, vShapedSect.RoadCrossSlope, vShapedSect.GutterCrossSlope);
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
            var vShapedSect = section as IVShapedGutterSection;
            return _GutterSolver.CalculateSpreadUsingDepth(depth, vShapedSect.GutterWidth, vShapedSect.CurbCrossSlope,
                                                           vShapedSect.RoadCrossSlope, vShapedSect.GutterCrossSlope, 0, 0);

        }

        public double ComputeSpreadFromFlow(IGutterSectionData section, double flow)
        {
            var vShapedSect = section as IVShapedGutterSection;
            return _GutterSolver.CalculateVShapedSpread(vShapedSect.GutterWidth, vShapedSect.CurbCrossSlope,
                                                        vShapedSect.RoadCrossSlope, vShapedSect.GutterCrossSlope, vShapedSect.Roughness, flow,
                                                        vShapedSect.LongitudinalSlope);
        }

        private VShapedConventionalGutterSection _GutterSolver = new VShapedConventionalGutterSection();
    }
}
