using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

// The criticality form's model, which OpenCriticalityAction builds, on the criticality engine
// (092's CriticalityNumericalEngine, CriticalityResultDataConnection and CriticalityRecordDataBroker): it
// lists the segmentation model's segments, runs the criticality engine on the segmentation's
// scenario and reads the results back through the engine's result record broker.
namespace Syrofen.Water.Forms.Support.Actions.Analysis
{
    public class CriticalityParentFormModel : SyrofenFormModel
    {
        /// <summary>
        /// The record type whose fields the criticality result broker serves.
        /// </summary>
        public const string ResultRecordTypeName = "HmiScenarioResultRecord";

        private DataTable m_segmentsTable;
        private DataTable m_resultsTable;

        public CriticalityParentFormModel(ICriticalitySegmentationModel criticalitySegmentationModel, IDomainApplicationModel applicationModel,
            CriticalityComponentModel criticalityComponentModel)
            : base("CriticalityParentFormModel", applicationModel)
        {
            CriticalitySegmentationModel = criticalitySegmentationModel;
            CriticalityComponentModel = criticalityComponentModel;
        }

        #region Events

        /// <summary>
        /// Raised when a run has filled the results table.
        /// </summary>
        public event EventHandler ResultsChanged;

        #endregion

        #region Properties

        public ICriticalitySegmentationModel CriticalitySegmentationModel { get; private set; }

        public CriticalityComponentModel CriticalityComponentModel { get; private set; }

        public IScenario Scenario
        {
            get { return CriticalitySegmentationModel.Scenario; }
        }

        public string ScenarioLabel
        {
            get { return Scenario == null ? string.Empty : Scenario.Label; }
        }

        /// <summary>
        /// One row per segment of the segmentation model: its id and how many elements it holds.
        /// </summary>
        public DataTable SegmentsTable
        {
            get
            {
                if (m_segmentsTable == null)
                {
                    m_segmentsTable = new DataTable("Segments");
                    m_segmentsTable.Columns.Add("Segment", typeof(int));
                    m_segmentsTable.Columns.Add("Elements", typeof(int));
                    foreach (int segmentID in CriticalitySegmentationModel.SegmentIDs.ToArray())
                    {
                        m_segmentsTable.Rows.Add(segmentID, CriticalitySegmentationModel.SegmentElementIDs(segmentID).Count);
                    }
                }
                return m_segmentsTable;
            }
        }

        /// <summary>
        /// One row per segment outage of the last run; empty before a run.
        /// </summary>
        public DataTable ResultsTable
        {
            get
            {
                if (m_resultsTable == null)
                {
                    m_resultsTable = new DataTable("CriticalityResults");
                    m_resultsTable.Columns.Add("Segment", typeof(int));
                    m_resultsTable.Columns.Add("Balanced", typeof(bool));
                    m_resultsTable.Columns.Add("Satisfied", typeof(bool));
                    m_resultsTable.Columns.Add("System Supplied", typeof(double));
                    m_resultsTable.Columns.Add("System Shortfall (%)", typeof(double));
                }
                return m_resultsTable;
            }
        }

        public double AverageSystemShortfallPercent { get; private set; } = double.NaN;

        public double LargestSystemShortfallPercent { get; private set; } = double.NaN;

        private IDomainDataSet DomainDataSet
        {
            get { return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the criticality engine on the segmentation's scenario, with the application's
        /// licence handed to the engine as the water compute does, and fills the results table
        /// from the engine's results. Returns false when the engine gave no results.
        /// </summary>
        public bool RunCriticality()
        {
            IDomainDataSet dataSet = DomainDataSet;
            INumericalEngine engine = dataSet.NumericalEngine(StandardCalculationOptionFieldName.CriticalityNumericalEngine);

            if (engine is ILicensedNumericalEngineEx)
            {
                ((ILicensedNumericalEngineEx)engine).SetLicensingInfo(
                    new PressureEngineLicenseProvider(LicensedFeatureSet.GetActiveLicense(), FeatureTrackingGUIDs.AnalysisCriticality, FeatureTrackingGUIDs.AnalysisComputeSCADA));
            }

            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(Scenario);
            engine.Run(scenarios);

            return ReadResults(engine.ResultDataConnection);
        }

        #endregion

        #region Private Methods

        private bool ReadResults(IResultDataConnection connection)
        {
            int scenarioID = Scenario.Id;
            ResultsTable.Rows.Clear();
            AverageSystemShortfallPercent = double.NaN;
            LargestSystemShortfallPercent = double.NaN;

            if (!connection.HasResults(scenarioID))
            {
                OnResultsChanged();
                return false;
            }
            if (!connection.IsActive(scenarioID))
            {
                connection.Open(scenarioID);
            }

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker(ResultRecordTypeName);
            HmIDCollection segments = broker.GetValue(0, scenarioID, "CritSegmentCollection", 0) as HmIDCollection;
            if (segments != null)
            {
                AverageSystemShortfallPercent = Convert.ToDouble(broker.GetValue(0, scenarioID, "HmiScenarioResultRecord_CritAverageSysShortfallPercent", 0));
                LargestSystemShortfallPercent = Convert.ToDouble(broker.GetValue(0, scenarioID, "HmiScenarioResultRecord_CritLargestSysShortfallPercent", 0));

                foreach (int segmentID in segments.ToArray())
                {
                    // The broker's per-segment fields take the outage's id from the segment collection.
                    ResultsTable.Rows.Add(
                        segmentID,
                        (bool)broker.GetValue(segmentID, scenarioID, "HmiScenarioResultRecord_CritIsBalanced", 0),
                        (bool)broker.GetValue(segmentID, scenarioID, "HmiScenarioResultRecord_CriticalitySatisfied", 0),
                        Convert.ToDouble(broker.GetValue(segmentID, scenarioID, "HmiScenarioResultRecord_CritSysSuppliedFlow", 0)),
                        Convert.ToDouble(broker.GetValue(segmentID, scenarioID, "HmiScenarioResultRecord_CritSysShortfallPercent", 0)));
                }
            }

            OnResultsChanged();
            return segments != null;
        }

        private void OnResultsChanged()
        {
            if (ResultsChanged != null)
            {
                ResultsChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
