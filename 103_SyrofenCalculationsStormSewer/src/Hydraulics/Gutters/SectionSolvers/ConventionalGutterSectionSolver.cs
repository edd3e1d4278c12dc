/*
 * Answers spread and depth questions for a conventional gutter section. It casts the section to
 * IConventionalGutterSection and passes its slopes, width and roughness to a
 * ConventionalGutterSection calculator. Answers based on flow first find the spread from flow,
 * roughness and longitudinal slope, and for depth then convert that spread back to a depth.
 */
using System;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers
{
    public class ConventionalGutterSectionSolver : IGutterSectionCalculator
    {
        private ConventionalGutterSection _GutterSolver = new ConventionalGutterSection();

        /// <summary>
        /// Throws NotSupportedException on every call. When the engine solves a section of this
        /// shape, the exception reaches CalculateGutters and the run returns false.
        /// </summary>
        public IGutterSectionDynamicResultRecord ComputeSectionForFlow(IGutterSectionData section, double flow, double roughness)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// A section of another type casts to null and the next line throws NullReferenceException.
        /// A non-depressed section is treated as a single plane at the road cross slope, while a
        /// depressed one also uses the gutter cross slope and gutter width.
        /// </summary>
        public double ComputeSpreadFromDepth(IGutterSectionData section, double depth)
        {
            var conventionalSect = section as IConventionalGutterSection;
            if (!conventionalSect.IsDepressed)
            {
                return _GutterSolver.CalculateSpread(depth, conventionalSect.RoadCrossSlope);
            }

            return _GutterSolver.CalculateSpread(depth, conventionalSect.GutterCrossSlope, conventionalSect.RoadCrossSlope, conventionalSect.GutterWidth);
        } 
        
        public double ComputeSpreadFromFlow(IGutterSectionData section, double flow)
        {

            var convSect = section as IConventionalGutterSection;

            // we will ignore the depressions for the conventional gutter because of limitations with our math library
            return _GutterSolver.CalculateSpread(convSect.GutterWidth, convSect.RoadCrossSlope, convSect.GutterCrossSlope, convSect.Roughness, flow, convSect.LongitudinalSlope);
        }

        public double ComputeDepthFromSpread(IGutterSectionData section, double spread)
        {
            var convSect = section as IConventionalGutterSection;

            return _GutterSolver.CalculateGutterDepth(spread, convSect.GutterWidth, convSect.RoadCrossSlope, convSect.GutterCrossSlope);
        }

        /// <summary>
        /// Gives the same result as ComputeSpreadFromFlow followed by ComputeDepthFromSpread, and
        /// neither of those reads IsDepressed.
        /// </summary>
        public double ComputeDepthFromFlow(IGutterSectionData section, double flow)
        {
            var convSect = section as IConventionalGutterSection;

            // we will ignore the depressions for the conventional gutter because of limitations with our math library
            double spread = _GutterSolver.CalculateSpread(convSect.GutterWidth, convSect.RoadCrossSlope, convSect.GutterCrossSlope, convSect.Roughness, flow, convSect.LongitudinalSlope);

            return _GutterSolver.CalculateGutterDepth(spread, convSect.GutterWidth, convSect.RoadCrossSlope, convSect.GutterCrossSlope);
        }
    }
}
