/*
 * Runs a time-stepped calculation over every gutter whose cross sections vary along its length,
 * and writes per-section results and per-gutter statistics to a results file. ComputeScenario
 * stores the scenario, file name and step count that the other members read. It then calls
 * CalculateGutters, which loops over the time steps. On each step ComputeGuttersAtTime asks the
 * flow generator for each gutter's flow data and hands it to the NonPrismaticGutterSolver. The
 * first step's results shape the statistics records, and every step's results update those
 * statistics and are written out, while a progress form is shown for the length of the run.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Domain.StormSewer.Domain.Physical;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Hydraulics.Gutters
{
    public class NonPrismaticGutterEngine
    {
        /// <summary>
        /// Loads the gutter list on first read and keeps it for the life of the engine, so a later
        /// ComputeScenario with another scenario ID still sees the first list. Loading reads
        /// _ScenarioID, so the first read must come after that field is set.
        /// </summary>
        protected IList<IGutter> Gutters
        {
            get
            {
                if (_Gutters == null)
                {
                    LoadGutterData();
                }

                return _Gutters;
            }
        }

        private IGutterFlowGenerator FlowGenerator { get; set; }
        /// <summary>
        /// Set when the progress form raises ProcessFailed, and cleared at the start of each
        /// CalculateGutters run.
        /// </summary>
        private bool UpdateGutterCrossSectionRunCancelled { get; set; }

        private IList<IGutter> _Gutters = null;
        private IGutterFlowGenerator _FlowDataGenerator;
        /// <summary>
        /// One solver instance serves every gutter and every time step.
        /// </summary>
        private NonPrismaticGutterSolver _Solver = new NonPrismaticGutterSolver();

        private string _FileName;
        private int _TimeStepCount;
        private int _ScenarioID;
        private IDomainDataSet _DataSet;

        public NonPrismaticGutterEngine(IDomainDataSet dataSet, IGutterFlowGenerator flowGenerator)
        {
            _FlowDataGenerator = flowGenerator;
            _DataSet = dataSet;
        }

        /// <summary>
        /// Returns true only when at least one gutter exists and every time step was computed and
        /// written. With no gutters it returns false without opening the progress form or the file,
        /// and any exception, including one thrown while loading the gutters, also gives false.
        /// </summary>
        public bool ComputeScenario(int scenarioID, string fileName, int timeStepCount)
        {
            // These must be stored before GetGutterCount runs, since the first gutter load reads
            // _ScenarioID and CalculateGutters reads the file name and step count.
            _ScenarioID = scenarioID;
            _FileName = fileName;
            _TimeStepCount = timeStepCount;

            try
            {
                return GetGutterCount() > 0 && CalculateGutters();
            }
            catch
            {
                return false;
            }

        }

        private void LoadGutterData()
        {
            // Asks the loader only for gutters with variable sections, for the stored data set and
            // scenario.
            var gutterDataFactory = new GutterEngineDataFactory(_DataSet, _ScenarioID);
            _Gutters = gutterDataFactory.GutterLoader.GetGuttersWithVariableSections();
        }

        public int GetGutterCount()
        {
            return Gutters.Count;
        }

        private bool CalculateGutters()
        {
            // Text of the total step count, used as the denominator in every progress message.
            var timestepString = _TimeStepCount.ToString();

            UpdateGutterCrossSectionRunCancelled = false;
            var progressForm = new GenericProcessInProgress("ComputeGutterCrossSections", TextManager.Current["RunningComputeGutterCrossSections"], true)
            {
                ProgressValue = 0,
                ProgressDescription = TextManager.Current["ComputingGutterCrossSectionsAction_Progress", "0", timestepString]
            };
            progressForm.ProcessFailed += HandleProgress_ProcessFailedEvent;
            var progressFormUI = new EyeCandyProgressForm(progressForm)
                {
                    CancelWarningMessage = TextManager.Current["CancelComputeGutterCrossSectionsMessage"]
                };

            progressFormUI.Show();
            progressFormUI.Refresh();

            try
            {
                // The writer is opened with an int array sized to the step count, and the using
                // block disposes it even when a step throws.
                using (GutterResultsWriter resultsWriter = new GutterResultsWriter(_FileName, new int[_TimeStepCount]))
                {
                    // computed once and reused
                    IGutterLinkStatsResultRecord[] gutterLinkStats = null;
                    for (int timeStep = 0; timeStep < _TimeStepCount; timeStep++)
                    {
                        if (progressForm != null)
                        {
                            // Progress is reported one-based: with 10 steps, the pass with
                            // timeStep 4 shows step 5 of 10.
                            progressForm.ProgressValue = MathLibrary.ComputePercentage(timeStep + 1, _TimeStepCount);
                            progressForm.ProgressDescription = TextManager.Current["ComputingGutterCrossSectionsAction_Progress", (timeStep + 1).ToString(), timestepString];
                        }

                        var computedGutterLinks = ComputeGuttersAtTime(timeStep);

                        // The statistics records are shaped from the first step's results. Later
                        // steps must therefore keep the same number of gutters and the same number
                        // of sections per gutter, because UpdateGutterStatsAtTime indexes the
                        // records in parallel with the results.
                        if (timeStep == 0)
                        {
                            gutterLinkStats = InitGutterLinkStatsResultRecords(computedGutterLinks);
                        }

                        UpdateGutterStatsAtTime(computedGutterLinks, gutterLinkStats, timeStep);

                        resultsWriter.WriteDynamicResultsAtTime(computedGutterLinks, timeStep);
                    }

                    // Statistics are handed to the writer once, after all steps. With a step count
                    // of zero the loop never runs and Close receives null.
                    resultsWriter.Close(gutterLinkStats);
                }
            }
            catch
            {
                // Any failure in computing or writing ends the run with false, and the finally
                // block still detaches the handler and closes the forms.
                return false;
            }
            finally
            {
                if (progressForm != null)
                {
                    progressForm.ProcessFailed -= HandleProgress_ProcessFailedEvent;
                    // Closes every form held by the form manager, which takes down the progress
                    // display.
                    FormManager.Current.CloseAll();
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one empty statistics record per computed gutter, copying its IDs and design
        /// thresholds, with one section statistics record per computed section. Reading Gutters
        /// with the same index i relies on ComputeGuttersAtTime returning its results in Gutters
        /// order.
        /// </summary>
        private IGutterLinkStatsResultRecord[] InitGutterLinkStatsResultRecords(IGutterLinkDynamicResultRecord[] computedGutters)
        {
            var gutterLinkStats = new GutterLinkStatsResultRecord[computedGutters.Length];
            for (int i = 0; i < computedGutters.Length; i++)
            {
                gutterLinkStats[i] = new GutterLinkStatsResultRecord();
                gutterLinkStats[i].HmiID = computedGutters[i].HmiID;
                gutterLinkStats[i].StartNodeID = computedGutters[i].StartNodeID;
                gutterLinkStats[i].StopNodeID = computedGutters[i].StopNodeID;
                gutterLinkStats[i].DesignDepthThreshold = this.Gutters[i].DesignDepth;
                gutterLinkStats[i].DesignSpreadThreshold = this.Gutters[i].DesignSpread;

                var gutterLinkRecord = gutterLinkStats[i];
                // an array of IGutterSectionStatsResultRecord per section
                gutterLinkRecord.GutterSectionStats = Enumerable.Range(0, computedGutters[i].GutterSections.Length)
                    .Select(index => new GutterSectionStatsResultRecord())
                    .ToArray();
            }

            return gutterLinkStats;
        }

        /// <summary>
        /// Folds one time step's results into the running statistics, pairing the i-th result with
        /// the i-th record.
        /// </summary>
        private void UpdateGutterStatsAtTime(IGutterLinkDynamicResultRecord[] computedGutterLinks,
            IGutterLinkStatsResultRecord[] gutterLinkStats, int timeStep)
        {
            for(int i =0; i < computedGutterLinks.Length; i++)
            {
                GutterResultsWriterHelper.UpdateIndGutterStatsAtTime(computedGutterLinks[i], gutterLinkStats[i], timeStep);
            }
        
        }

        /// <summary>
        /// Produces one result per gutter in the same order as Gutters. Flow data is requested from
        /// the generator again for every gutter on every step.
        /// </summary>
        private IGutterLinkDynamicResultRecord[] ComputeGuttersAtTime(int timeStep)
        {
            var allGutterResults = new IGutterLinkDynamicResultRecord[Gutters.Count];

            for (int gutterIndex = 0; gutterIndex < Gutters.Count; gutterIndex++)
            {
                allGutterResults[gutterIndex] = _Solver.CalculateGutterAtTime(Gutters[gutterIndex],
                    GetFlowDataForGutter(Gutters[gutterIndex]), timeStep);
            }

            return allGutterResults;
        }

        private IGutterFlowData GetFlowDataForGutter(IGutter gutter)
        {
            return _FlowDataGenerator.GetFlowDataForGutter(gutter);
        }

        /// <summary>
        /// Handles the progress form's ProcessFailed event and only records the failure in the
        /// flag.
        /// </summary>
        private void HandleProgress_ProcessFailedEvent(object sender, ExceptionEventArgs e)
        {
            UpdateGutterCrossSectionRunCancelled = true;
        }
    }
}
