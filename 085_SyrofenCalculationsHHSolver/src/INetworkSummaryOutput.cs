/*
 * Summarises one network run by joining the link and node executive summaries with the modified
 * rational grand summary, and adds storm labels, ICPM tolerance settings and timing. Each Set or
 * Store method takes the values that the matching read-only properties return. StartTime and
 * EndTime are long values, while RunTime is a double, so elapsed time is exposed in a different
 * type from the raw start and end stamps.
 */
namespace Syrofen.Calculations.HHSolver
{
    using Syrofen.Support.Support;
    using Syrofen.Calculations.HHSolver.Domain;

    public interface INetworkSummaryOutput : ILinkExecutiveSummaryOutput, 
        INodeExecutiveSummaryOutput, 
        IModifiedRationalGrandSummaryOutput
    {
        int NetworkType { get; }

        void SetNetworkSummaryResults(string returnEventTag, 
            double totalDepth,
            string rainfallType,
            string stormEventLabel);

        string ReturnEventTag { get; }

        double TotalDepth { get; }

        string RainfallType { get; }

        string StormEventLabel { get; }

        string ScenarioLabel { get; }

        double OutputIncrement { get; }

        double Duration { get; }

        int GlobalStormGroupID { get; }

        /// <summary>
        /// The hasICPMResults flag is passed together with the tolerances, so a caller reports
        /// whether ICPM results exist in the same call that records convergence target, iteration
        /// cap, time steps and end time.
        /// </summary>
        void StoreICPMCalculationTolerances(
            bool hasICPMResults,
            double targetConvergence, 
            int maxIterations,
            double icpmTimeStep, 
            double outputTimeStep,
            double icpmEndTime);

        bool HasICPMResults { get; }

        double TargetConvergence { get; }

        int MaxIterations { get; }

        /// <summary>
        /// This getter, ICPRMTimeStep, is the one that matches the icpmTimeStep parameter above,
        /// even though its spelling differs.
        /// </summary>
        double ICPRMTimeStep { get; }

        double OutputTimeStep { get; }

        double ICPMEndTime { get; }

        void SetStartingComputationTime(long start);

        void StoreRunTime(long end);

        long RunCompleted { get; }

        long StartTime { get; }

        long EndTime { get; }

        double RunTime { get; }
    }
}
