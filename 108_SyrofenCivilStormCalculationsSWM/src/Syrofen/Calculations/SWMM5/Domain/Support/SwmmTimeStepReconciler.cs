using System;

namespace Syrofen.Calculations.SWMM5.Domain.Support
{
    /// <summary>
    ///     SWMM5 writes results on a time-stamp to the OUT-file.  The hydraulic solution (given a time-stamp)
    ///     will process the results of a scenario on a time-step -- for example, the 5th time-step.  The engine 
    ///     must match-up a time-stamp (from SWMM 5) with a time-step index (from HHSolver) in order to make upstream
    ///     and downstream decisions.  This class keeps track of all of scenario start/end times that it can in
    ///     order to make this translation.
    /// </summary>
    public class SwmmTimeStepReconciler
    {
        const int NOT_SET = -1;

        public int ScenarioID { get; set; }
        public double OutputTimeStep { get; set; }
        public DateTime SimulationStartTime { get; set; }
        public DateTime SimulationEndTime { get; set; }
        public DateTime ReportStartDateTime { get; set; }

        /// <summary>
        /// NOT_SET marks the index as not yet computed, so it is computed on first read and cached.
        /// Setting the times after that first read does not recompute it.
        /// </summary>
        int _HydroStartIndex = NOT_SET;
        /// <summary>
        /// Offsets a 0-based index into the reported results by the first reported hydrology step.
        /// </summary>
        public int GetHydrologyIndexFromSwmmIndex( int swmmIndex )
        {
            return HydroStartIndex + swmmIndex;
        }

        public int HydroStartIndex
        {
            get
            {
                if (_HydroStartIndex == NOT_SET )
                {
                    InitializeHydroStartIndex();
                }

                return _HydroStartIndex;
            }
        }

        void InitializeHydroStartIndex()
        {
            //
            // Note that the HydroStartIndex index is 1-based in time.
            //
            if (RequiresTranslation)
            {
                TimeSpan timeSpan = ReportStartDateTime - SimulationStartTime;
                // Rounds up so a report start that falls between output steps maps to the next
                // step. Example: report start 1 h after the simulation start with a 300 s output
                // step gives ceil(3600 / 300) + 1 = 13.
                _HydroStartIndex = Convert.ToInt32( Math.Ceiling( timeSpan.TotalSeconds / OutputTimeStep ) ) + 1;
            }
            else
            {
                // A report start at or before the simulation start, or at or after its end, needs
                // no offset.
                _HydroStartIndex = 1;
            }
        }

        bool RequiresTranslation
        {
            get
            {
                return  ReportStartDateTime > SimulationStartTime &&
                        ReportStartDateTime < SimulationEndTime;
            }
        }
    }
}
