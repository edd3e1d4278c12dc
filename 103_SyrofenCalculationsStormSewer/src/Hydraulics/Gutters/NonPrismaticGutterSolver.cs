/*
 * Turns one gutter and its flow into a result record for one time step. The gutter's IDs are
 * copied into a link record, and each cross section, in the order of gutter.Sections, is solved by
 * the calculator the factory picks for that section's shape. NonPrismaticGutterTestSolver follows
 * the same path but applies one fixed flow to every section, instead of flow data that varies by
 * station and time.
 */
using System.Linq;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Domain.StormSewer.Library.Gutters;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public class NonPrismaticGutterSolver
    {
        /// <summary>
        /// Protected so the test solver can reach it. The factory builds a new calculator for each
        /// section solved.
        /// </summary>
        protected IGutterSectionCalculatorFactory Factory = new GutterSectionSolverFactory();  

        public IGutterLinkDynamicResultRecord CalculateGutterAtTime(IGutter gutter, IGutterFlowData flowData, int timeStep)
        {
            var gutterResult = new GutterLinkDynamicResultRecord
                {
                    HmiID = gutter.ID,
                    StartNodeID = gutter.StartID,
                    StopNodeID = gutter.StopID
                };
            gutterResult.GutterSections = CalculateGutterResultsAtTime(gutter, flowData, timeStep);
            return gutterResult;
        }

        private IGutterSectionDynamicResultRecord[] CalculateGutterResultsAtTime(IGutter gutter, IGutterFlowData flowData, int timeStep)
        {
            return gutter.Sections.Select(sect => CalculateGutterSectionResultsAtTime(sect, flowData, gutter.Roughness, timeStep)).ToArray();
        }

        /// <summary>
        /// Flow is looked up at the section's own station for the given step. The gutter's
        /// roughness is passed rather than the section's, so every section of one gutter uses the
        /// same roughness value.
        /// </summary>
        private IGutterSectionDynamicResultRecord CalculateGutterSectionResultsAtTime(IGutterSectionData gutterSection, IGutterFlowData flowData, double mannings, int timeStep)
        {
            return Factory.GetSectionCalculatorForGutterShape(gutterSection.GutterShape).ComputeSectionForFlow(gutterSection,
                                                                                              flowData.ComputeFlowAtStation(
                                                                                                  gutterSection.Station,
                                                                                                  timeStep), mannings);
        }
    }

    public class NonPrismaticGutterTestSolver : NonPrismaticGutterSolver
    {
        /// <summary>
        /// This is an overload, not an override: it takes a single flow value and ignores timeStep,
        /// so every section is solved for that same flow.
        /// </summary>
        public IGutterLinkDynamicResultRecord CalculateGutterAtTime(IGutter gutter, double aTestFlow, int timeStep)
        {
            var gutterResult = new GutterLinkDynamicResultRecord
            {
                HmiID = gutter.ID,
                StartNodeID = gutter.StartID,
                StopNodeID = gutter.StopID
            };
            gutterResult.GutterSections = CalculateGutterResultsAtTime(gutter, aTestFlow);
            return gutterResult;
        }

        private IGutterSectionDynamicResultRecord[] CalculateGutterResultsAtTime(IGutter gutter, double aTestFlow)
        {
            return gutter.Sections.Select(sect => CalculateGutterSectionResultsAtTime(sect, aTestFlow, gutter.Roughness)).ToArray();
        }

        private IGutterSectionDynamicResultRecord CalculateGutterSectionResultsAtTime(IGutterSectionData gutterSection, double aTestFlow, double mannings)
        {
            return Factory.GetSectionCalculatorForGutterShape(gutterSection.GutterShape).ComputeSectionForFlow(gutterSection, aTestFlow, mannings);
        }
    }
}
