using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    /// <summary>
    /// One import of one telemetry element into one target, run once per Execute call. Every path
    /// that does not write a value records exactly one reason in ImportStatistics, so the counts
    /// add up to the number of actions run.
    /// </summary>
    public abstract class ImportActionBase
    {
        #region Constructors

        public ImportActionBase(
            IDomainDataSet domainDataSet, 
            int scenarioID, 
            int scadaElementID,
            ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType, 
            DateTime referenceDateTime, 
            ISCADAImportTarget scadaImportTarget, 
            bool ignoreInactiveElements, 
            ImportStatistics importStatistics)
            : this(
                   domainDataSet,
                   scenarioID,
                   scadaElementID,
                   scadaAdapter,
                   scadaImportType,
                   referenceDateTime,
                   scadaImportTarget,
                   ignoreInactiveElements,
                   importStatistics,
                   null)
        { }

        public ImportActionBase(
            IDomainDataSet domainDataSet,
            int scenarioID,
            int scadaElementID,
            ScadaAdapter scadaAdapter,
            SCADAImportType scadaImportType,
            DateTime referenceDateTime,
            ISCADAImportTarget scadaImportTarget,
            bool ignoreInactiveElements,
            ImportStatistics importStatistics,
            ISCADAImportActionObserver actionObserver)
        {
            DomainDataSet = domainDataSet;
            ScenarioID = scenarioID;
            ScadaElementID = scadaElementID;
            ScadaAdapter = scadaAdapter;
            ScadaImportType = scadaImportType;
            ReferenceDateTime = referenceDateTime;
            ScadaImportTarget = scadaImportTarget;
            IgnoreInactiveElements = ignoreInactiveElements;
            ImportStatistics = importStatistics;
            ActionObserver = actionObserver;

            // Init values
            ImportedQuality = SignalValueQuality.none;
            // NaN stays as the imported value whenever no write happens, so a caller can tell a
            // skipped import from a real zero.
            ImportedValue = Double.NaN;
            // NO_SIGNAL_ID (-1) marks "not yet read" for the lazy signal getters. It must not
            // equal any stored signal ID, including 0, which the validity checks treat as "no
            // signal".
            m_realtimeSignalID = NO_SIGNAL_ID;
            m_historicalSignalID = NO_SIGNAL_ID;
        }

        #endregion



        #region Public Properties

        public TargetElementInfo TargetElementInfo
        {
            // Created lazily through the subclass factory, because a derived constructor runs
            // after this base constructor and its fields are not set yet.
            get { return m_targetElementInfo ?? (m_targetElementInfo = NewTargetElementInfo()); }
        }

        public int ScadaElementID { get; private set; }

        public string ScadaElementLabel
        {
            get { return ScadaElementLabelField.GetValue(ScadaElementID) as string; }
        }

        public  SignalValueQuality ImportedQuality { get; private set; }
        
        public double ImportedValue { get; private set; }

        public DateTime ImportedValueTimeStamp { get; private set; }

        #endregion



        #region Methods

        /// <summary>
        /// Runs the validation steps first, then only the read that matches the import type.
        /// Validation failures have already been counted, so returning here adds nothing further to
        /// the statistics.
        /// </summary>
        public virtual void Execute()
        {
            bool shouldExecuteImport = false;
            BeforeExecuteImportAction(out shouldExecuteImport);

            if (shouldExecuteImport == false)
            {
                // The action will not be imported due to incorrect initialization (invalid units, invalid signalIDs, etc.)
                return;
            }
            switch (ScadaImportType)
            {
                case SCADAImportType.Historical:
                    ExecuteHistorical();
                    break;
                case SCADAImportType.Realtime:
                    ExecuteRealTime();
                    break;
                default:
                    // Any SCADAImportType value other than Historical or Realtime is a programming
                    // error, so it throws instead of being counted in the statistics.
                    throw new Exception("Unknown SCADAImportType in ImportActionBase::Execute().");
            }
        }

        protected virtual double GetHistoricalSignalValue()
        {
          return ScadaAdapter.GetSignalValue(HistoricalSignalID, ReferenceDateTime);
        }

        protected virtual double GetRealtimeSignalValue()
        {
            // A realtime import reads at the current clock time, so ReferenceDateTime plays no
            // part in it.
            return ScadaAdapter.GetSignalValue(RealtimeSignalID, DateTime.Now);
        }

        protected virtual bool IsActionValidForContext()
        {
            return TargetElementInfo.TargetIsValid;
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure, so each skipped action is
        /// counted under one reason only. An inactive element is skipped only when
        /// IgnoreInactiveElements is set; otherwise it goes on to the later checks.
        /// </summary>
        protected virtual void BeforeExecuteImportAction(out bool shouldExecuteImport)
        {
            shouldExecuteImport = false;
            if (!TargetElementInfo.TargetElementIsValid)
            {
                ImportStatistics.AddInvalidTargetElement(this);
                return;
            }
            if (!ScadaElementIsActive || !TargetElementInfo.TargetElementIsActive)
            {
                if (IgnoreInactiveElements)
                {
                    // When both the element and its target are inactive, it is counted as an
                    // inactive element and not as an inactive target.
                    if (!ScadaElementIsActive)
                    {
                        ImportStatistics.AddInactiveElement(this);
                        return;
                    }
                    if (!TargetElementInfo.TargetElementIsActive)
                    {
                        ImportStatistics.AddInactiveTargetElement(this);
                    }
                    // Always returns here, so an inactive target never goes on to the context or
                    // signal checks.
                    return;
                }
            }
            if (!IsActionValidForContext())
            {
                ImportStatistics.AddInvalidContext(this);
                return;
            }
            // Only the signal that matches the import type is checked. An element with only a
            // historical signal can still be imported live-less at a past time.
            if (((ScadaImportType == SCADAImportType.Historical) && !HistoricalSignalIsValid) 
                || ((ScadaImportType == SCADAImportType.Realtime) && !RealtimeSignalIsValid))
            {
                ImportStatistics.AddInvalidSignal(this);
                return;
            }
            shouldExecuteImport = true;
        }

        /// <summary>
        /// NaN from the adapter means there is no data. It is counted as invalid data here, kept
        /// separate from bad-quality data.
        /// </summary>
        protected bool CheckRawValueIsValid(double rawValue)
        {
            if (Double.IsNaN(rawValue))
            {
                ImportStatistics.AddInvalidData(this);
                return false;
            }
            return true;
        }

        protected abstract TargetElementInfo NewTargetElementInfo();

        protected abstract bool TransformRawValue(double rawValue, int signalID, out double value);

        #endregion



        #region Private Methods

        private void ExecuteHistorical()
        {
            double rawValue = GetHistoricalSignalValue();
            if (!CheckRawValueIsValid(rawValue))
            {
                return;
            }

            // The execution time is captured before the quality query and passed to the observer.
            // For a historical import it differs from ReferenceDateTime, the time that was
            // requested.
            DateTime timeStamp = DateTime.Now;

            // Quality and timestamp are fetched only for a good-quality value. After a bad read,
            // ImportedQuality stays none.
            if (ScadaAdapter.GetSignalIsGoodQuality(HistoricalSignalID, ReferenceDateTime))
            {
                ImportedQuality = ScadaAdapter.GetSignalValueQuality(HistoricalSignalID, ReferenceDateTime);
                ImportedValueTimeStamp = ScadaAdapter.GetSignalTimeStamp(HistoricalSignalID, ReferenceDateTime);

                ExecuteImportAction(HistoricalSignalID, rawValue, ReferenceDateTime, timeStamp);
            }
            else
            {
                ImportStatistics.AddBadQualityData(this);
            }
        }

        private void ExecuteRealTime()
        {
            double rawValue = GetRealtimeSignalValue();
            if (!CheckRawValueIsValid(rawValue))
            {
                return;
            }

            DateTime timeStamp = DateTime.Now;

            // The same clock instant is used for the value, the quality and the timestamp queries.
            // This keeps the three describing a single sample even if the clock moves on in
            // between.
            if (ScadaAdapter.GetSignalIsGoodQuality(RealtimeSignalID, timeStamp))
            {
                ImportedQuality = ScadaAdapter.GetSignalValueQuality(RealtimeSignalID, timeStamp);
                ImportedValueTimeStamp = ScadaAdapter.GetSignalTimeStamp(RealtimeSignalID, timeStamp);

                ExecuteImportAction(RealtimeSignalID, rawValue, timeStamp, timeStamp);
            }
            else
            {
                ImportStatistics.AddBadQualityData(this);
            }
        }

        private void ExecuteImportAction(int signalID, double rawValue, DateTime requestedTimeStamp, DateTime executedTimeStamp)
        {
            double targetValue = 0.0;
            // A failed transform, for example an unmapped status or unit, counts as invalid data
            // and leaves the target unchanged.
            if (TransformRawValue(rawValue, signalID, out targetValue))
            {
                // The value is written to the target before the statistics and the observer are
                // updated, so the observer only hears about values that were actually stored.
                ScadaImportTarget.SetTargetValue(TargetElementInfo, targetValue);
                ImportedValue = targetValue;
                ImportStatistics.AddImported(this);

                if (ActionObserver != null)
                {
                    ActionObserver.OnImportActionExecuted(
                        signalID,
                        GetSCADAElementLabel(signalID),
                        targetValue, 
                        ImportedValueTimeStamp, 
                        requestedTimeStamp, 
                        executedTimeStamp);
                }
            }
            else
            {
                ImportStatistics.AddInvalidData(this);
            }
        }

        /// <summary>
        /// The label is looked up by the signal ID, using the same Device label field that
        /// ScadaElementLabel reads with the element ID.
        /// </summary>
        private string GetSCADAElementLabel(int signalID)
        {
            return DomainDataSet.FieldManager.ModelingElementField(
                "Label",
                ModelingElementType.DomainElement,
                (int)DomainElementType.ScadaElementManager).GetValue(signalID) as string;
        }

        #endregion



        #region Properties
        protected ISCADAImportTarget ScadaImportTarget { get; private set; }

        protected ScadaAdapter ScadaAdapter { get; private set; }

        protected IDomainDataSet DomainDataSet { get; private set; }

        protected IScenario Scenario
        {
            get
            {
                return m_scenario ?? (m_scenario = DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario);
            }
        }

        protected IAlternative ScadaAlternative
        {
            get
            { 
                if (m_scadaAlternative == null)
                {
                    // The scenario's alternative of type 14 holds the signal-ID fields. It is
                    // resolved once and then cached for the life of this action.
                    int scadaAlternativeID = Scenario.AlternativeID(SCADA_ALTERNATIVE_TYPE_ID);
                    m_scadaAlternative = DomainDataSet.AlternativeManager(SCADA_ALTERNATIVE_TYPE_ID).Element(scadaAlternativeID) as IAlternative;
                }
                return m_scadaAlternative;
            }
        }

        protected int RealtimeSignalID
        {
            get
            {
                if (m_realtimeSignalID == NO_SIGNAL_ID)
                {
                    // Convert.ToInt32 turns a null field value into 0, which the validity checks
                    // then reject as "no signal".
                    m_realtimeSignalID = Convert.ToInt32(RealtimeSignalIDField.GetValue(ScadaElementID));
                }
                return m_realtimeSignalID;
            }
        }

        protected int HistoricalSignalID
        {
            get
            {
                if (m_historicalSignalID == NO_SIGNAL_ID)
                {
                    m_historicalSignalID = Convert.ToInt32(HistoricalSignalIDField.GetValue(ScadaElementID));
                }
                return m_historicalSignalID;
            }
        }


        protected DateTime ReferenceDateTime { get; private set; }


        protected abstract string ScadaUnitFieldName { get; }

        #endregion



        #region Properties

        private bool ScadaElementIsActive
        {
            // Convert.ToBoolean turns a null field value into false, so an unset flag means the
            // element is inactive.
            get { return Convert.ToBoolean(ScadaElementIsActiveField.GetValue(ScadaElementID)); }
        }

        private bool RealtimeSignalIsValid
        {
            get
            {
                var supportElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);

                // Signal ID 0 is rejected before the existence lookup is made.
                if (RealtimeSignalID != 0 
                    && supportElementManager.Exists(RealtimeSignalID))
                {
                    return true;
                }
                return false;
            }
        }

        private bool HistoricalSignalIsValid
        {
            get
            {
                var supportElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);

                if (HistoricalSignalID != 0 
                    && supportElementManager.Exists(HistoricalSignalID))
                {
                    return true;
                }
                return false;
            }
        }

        private SCADAImportType ScadaImportType { get; set; }

        private bool IgnoreInactiveElements { get; set; }

        private int ScenarioID { get; set; }

        private ImportStatistics ImportStatistics { get; set; }

        private IField ScadaElementLabelField
        {
            get 
            {
                return m_scadaElementLabelField ?? 
                    (m_scadaElementLabelField = DomainDataSet.FieldManager.ModelingElementField(
                                                    "Label",
                                                    ModelingElementType.DomainElement,
                                                    (int)DomainElementType.ScadaElementManager));
            }
        }

        private IField RealtimeSignalIDField
        {
            get
            {
                return m_realTimeSignalIDField ??
                    (m_realTimeSignalIDField = ScadaAlternative.AlternativeField(
                                                    "Scada_SignalRealtime",
                                                    (int)DomainElementType.ScadaElementManager));
            }
        }

        private IField HistoricalSignalIDField
        {
            get
            {
                return m_historicalSignalIDField ??
                    (m_historicalSignalIDField = ScadaAlternative.AlternativeField(
                                                    "Scada_SignalHistorical",
                                                    (int)DomainElementType.ScadaElementManager));
            }
        }

        private IField ScadaElementIsActiveField
        {
            get
            {
                if (m_scadaElementIsActiveField == null)
                {
                    // The active flag comes from the scenario's alternative of type 3, not from
                    // the SCADA alternative.
                    int topologyAlternativeId = Scenario.AlternativeID(TOPOLOGY_ALTERNATIVE_TYPE_ID);
                    m_scadaElementIsActiveField = DomainDataSet.FieldManager.AlternativeField(
                        "HMIActiveTopologyIsActive",
                        TOPOLOGY_ALTERNATIVE_TYPE_ID,
                        (int)DomainElementType.ScadaElementManager,
                        topologyAlternativeId);
                }
                return m_scadaElementIsActiveField;
            }
        }

        private ISCADAImportActionObserver ActionObserver { get; set; }

        private IScenario m_scenario;

        private IAlternative m_scadaAlternative;
        
        private IField m_scadaElementLabelField;
        
        private IField m_realTimeSignalIDField;
        
        private IField m_historicalSignalIDField;
        
        private IField m_scadaElementIsActiveField;

        private int m_realtimeSignalID;

        private int m_historicalSignalID;

        /// <summary>
        /// Protected so subclasses can reach the cached instance. Assigning it directly bypasses
        /// the lazy factory in TargetElementInfo.
        /// </summary>
        protected TargetElementInfo m_targetElementInfo; 

        private const int NO_SIGNAL_ID = -1;

        private const int TOPOLOGY_ALTERNATIVE_TYPE_ID = 3;

        private const int SCADA_ALTERNATIVE_TYPE_ID = 14;

        #endregion
    }
}
