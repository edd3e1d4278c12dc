/*
 * Gathers flow time series for a set of elements of one scenario and loads them, with the
 * scenario's time steps, into a totalizing flow meter details manager. ProcessIds reads the time
 * steps once, chooses a result field for each element by its domain element type, and reads that
 * field's values over time in cubic feet per second. When the number of values differs from the
 * number of time steps, ProcessFlowValues lines them up. Reading the time steps and lining up the
 * flows both switch off two time-step flags on a translating result connection and restore them in
 * a finally block. The result fields are virtual properties that a subclass can replace.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.Water.Forms.Support.Components.Curves
{
    public class TotalizingFlowMeterDetailsProcessor
    {
        #region Data
        private IDomainDataSet m_domainDataSet;
        private HmIDCollection m_elementIds;
        private IProgressIndicator m_progressIndicator;
        private int m_scenarioId;
        /// <summary>
        /// Set to null at the start of each ProcessIds call and stays null when the scenario has no
        /// results.
        /// </summary>
        private double[] m_doubleTimeInSeconds;

        #endregion

        #region Contructor

        /// <summary>
        /// Only stores the inputs; nothing is read until ProcessIds.
        /// </summary>
        public TotalizingFlowMeterDetailsProcessor(IDomainDataSet domainDataSet, HmIDCollection elementIds
                                                   , IProgressIndicator progressIndicator, int scenarioId)
        {
            m_domainDataSet = domainDataSet;
            m_elementIds = elementIds;
            m_progressIndicator = progressIndicator;
            m_scenarioId = scenarioId;
        }
        #endregion

        #region Public Properties
        public double[] TimeInSeconds
        {
            get
            {
                return m_doubleTimeInSeconds;
            }
        }
        #endregion

        #region Public Functions
        public void ProcessIds(TotalizingFlowMeterElementDetailsManager tfmDetailsManager)
        {            
            // Cancelling is turned off before any work starts.
            ProgressIndicator.CanCancel = false;

            IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioId) as IScenario;
            INumericalEngine engine = DomainDataSet.NumericalEngine(
                scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));

            m_doubleTimeInSeconds = null;
            string activeNumericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
            // Without results the call returns before Clear, so the manager keeps its earlier
            // rows.
            if (!engine.ResultDataConnection.HasResults(ScenarioId))
                return;

            tfmDetailsManager.Clear();

            ProgressIndicator.AddTask(TextManager.Current["TFMProcessingElementIds"]);

            bool resultDataConnection_UseHydrologicTimeSteps = false;
            bool resultDataConnection_UseReportingHydraulicTimeSteps = false;
            INumericalEngine resultDataConnection_ActiveNumericalEngine = null;
            // For a translating connection, both flags are saved and set false so the time steps
            // are read with them off; the finally block restores them even if reading throws.
            if (engine is ICompositeNumericalEngine)
            {
                resultDataConnection_ActiveNumericalEngine = ((ICompositeNumericalEngine)engine).GetActiveNumericalEngine(scenario.Id);
                if (resultDataConnection_ActiveNumericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    resultDataConnection_UseHydrologicTimeSteps =
                        ((ITranslatingTimeStepsResultDataConnection)resultDataConnection_ActiveNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps;
                    resultDataConnection_UseReportingHydraulicTimeSteps =
                        ((ITranslatingTimeStepsResultDataConnection)resultDataConnection_ActiveNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps;

                    ((ITranslatingTimeStepsResultDataConnection)resultDataConnection_ActiveNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps
                        = false;
                    ((ITranslatingTimeStepsResultDataConnection)resultDataConnection_ActiveNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps
                        = false;
                }
            }
            try
            {
                m_doubleTimeInSeconds = engine.ResultDataConnection.TimeStepsInSeconds(ScenarioId);
            }
            finally
            {
                if (resultDataConnection_ActiveNumericalEngine != null
                    && resultDataConnection_ActiveNumericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    ((ITranslatingTimeStepsResultDataConnection)resultDataConnection_ActiveNumericalEngine.ResultDataConnection).UseHydrologicTimeSteps =
                        resultDataConnection_UseHydrologicTimeSteps;
                    ((ITranslatingTimeStepsResultDataConnection)resultDataConnection_ActiveNumericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps =
                        resultDataConnection_UseReportingHydraulicTimeSteps;
                }
            }

            // The first task is finished once the time steps are read; the next has one step per
            // element.
            ProgressIndicator.IncrementTask();        
            ProgressIndicator.BeginTask(ElementIds.Count);

            for (int i = 0; i < ElementIds.Count; i++)
            {
                int elementID = ElementIds[i];
                int elementTypeId = DomainDataSet.DomainElementTypeID(elementID);

                IField activeField = null;

                // Types not listed, and the listed group at the end, leave activeField null, so
                // those elements get no row, though progress still advances.
                switch((DomainElementType)elementTypeId)
                {
                    case DomainElementType.IdahoJunctionElementManager:
                    case DomainElementType.IdahoElementTee:
                    case DomainElementType.IdahoElementSource:
                    case DomainElementType.BaseIdahoNodeElementManager:
                    {
                        activeField = NodeDemandField;
                        break;
                    }

                    case DomainElementType.DemandCenter :
                    {
                        activeField = CalculatedLoadField;
                        break;
                    }

                    case DomainElementType.PRVElementManager:
                    case DomainElementType.PSVElementManager:
                    case DomainElementType.PBVElementManager:
                    case DomainElementType.FCVElementManager:
                    case DomainElementType.TCVElementManager:
                    case DomainElementType.IdahoValvePSOV:
                    {
                        activeField = ValveDischargeField;
                        break;
                    }

                    case DomainElementType.StandardPumpElementManager:
                    case DomainElementType.IdahoPumpStation:
                    {
                        activeField = PumpAbsoluteFlowField;
                        break;
                    }

                    case DomainElementType.IdahoPipeElementManager:
                    case DomainElementType.IdahoConduitPump:
                    {
                        activeField = PipeDischargeField;
                        break;
                    }

                    case DomainElementType.IdahoConnectionJoukowskyConstant:
                    case DomainElementType.IdahoTankElementManager:
                    case DomainElementType.IdahoReservoirElementManager:
                    case DomainElementType.IdahoJunctionPMA:
                    case DomainElementType.IdahoFireFlowNodeManager:
                    case DomainElementType.IdahoConnectionMassInjection:
                    case DomainElementType.IdahoHeadControlValveElement:
                    case DomainElementType.IdahoPressureControlValveElement:
                    {
                        break;
                    }
                }

                if (activeField != null)
                {
                    ((IUnitizedField)activeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                    // The working unit is set to cubic feet per second so the values match the
                    // per-second times the calculator multiplies them by.
                    double[] multipleDoubleDataPerNode = (double[])((IResultTimeVariantField)activeField).GetValuesOverTime(
                        elementID, ScenarioId);

                    /// create a translated list for both ITranslatingTimeStepsResultDataConnection and other resultdataconnections.
                    if (multipleDoubleDataPerNode.Length != TimeInSeconds.Length
                        && Math.Abs(multipleDoubleDataPerNode.Length - TimeInSeconds.Length) > 0)
                    {  
                        // Uses the active engine's connection when the engine is composite,
                        // otherwise the main engine's.
                        multipleDoubleDataPerNode = ProcessFlowValues(multipleDoubleDataPerNode, TimeInSeconds, elementID, resultDataConnection_ActiveNumericalEngine != null ? resultDataConnection_ActiveNumericalEngine.ResultDataConnection : engine.ResultDataConnection);
                    }

                    // Each row gets the element id, its flows and the same time array instance
                    // shared by every element.
                    TotalizingFlowMeterElementDetails element = (TotalizingFlowMeterElementDetails)
                            tfmDetailsManager.Add(new object[] { elementID, multipleDoubleDataPerNode, TimeInSeconds });

                }

                ProgressIndicator.IncrementStep();
            }

            ProgressIndicator.EndTask();
        }        
        #endregion

        #region Functional extension points

        protected IDomainDataSet DomainDataSet
        {
            get 
            {
                return m_domainDataSet;
            }
        }
        #endregion

        #region Functional extension points for SCADA overrides

        protected virtual IField NodeDemandField
        {
            get
            {
               // Each field is resolved by name under the current engine type name, which
               // NumericalEngineTypeName finds again on every read.
               return DomainDataSet.FieldManager.ResultField("IdahoDemandNodeResults_NodeDemand", NumericalEngineTypeName, "IdahoDemandNodeResults");
            }
        }

        protected virtual IField CalculatedLoadField
        {
            get
            {
                return DomainDataSet.FieldManager.ResultField("PressureSystemLoadableNodeResults_CalculatedLoad", NumericalEngineTypeName, "PressureSystemLoadableNodeResults");
            }
        }

        protected virtual IField ValveDischargeField
        {
            get
            {
                return DomainDataSet.FieldManager.ResultField("IdahoValveResults_ValveDischarge", NumericalEngineTypeName, "IdahoValveResults");
            }
        }

        protected virtual IField PipeDischargeField
        {
            get
            {
                return DomainDataSet.FieldManager.ResultField("IdahoPipeResults_PipeDischarge", NumericalEngineTypeName, "IdahoPipeResults");
            }
        }

        protected virtual IField PumpAbsoluteFlowField
        {
            get
            {
                return DomainDataSet.FieldManager.ResultField("IdahoPumpResults_PumpAbsoluteFlow", NumericalEngineTypeName, "IdahoPumpResults");
            }
        }

        protected virtual string NumericalEngineTypeName
        {
            get
            {
                // Resolves the scenario and engine again on each read rather than caching them.
                IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioId) as IScenario;
                INumericalEngine engine = DomainDataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord"));
                string numericalEngineTypeName = engine.NumericalEngineTypeName;
                return numericalEngineTypeName;
            }
        }

        #endregion

        /// <summary>
        /// Lines flows up with the time steps for a translating connection: each time step asks for
        /// its translated index, and -1 gives NaN while any other value takes the next unused flow
        /// in order.
        /// </summary>
        private double[] ProcessFlowValues(double[] flowsInCFS, double[] timeInSeconds, int elementID, IResultDataConnection resultDataConnection)
        {
            if (resultDataConnection is ITranslatingTimeStepsResultDataConnection)
            {
                double[] flowsProcessed = new double[timeInSeconds.Length];

                ITranslatingTimeStepsResultDataConnection connection = (ITranslatingTimeStepsResultDataConnection)resultDataConnection;
                bool resultDataConnection_UseHydrologicTimeSteps = connection.UseHydrologicTimeSteps;
                bool resultDataConnection_UseReportingHydraulicTimeSteps = connection.UseReportingHydraulicTimeSteps;

                // Both flags are switched off during the lookups and restored in finally even if a
                // lookup throws.
                connection.UseHydrologicTimeSteps = false;
                connection.UseReportingHydraulicTimeSteps = false;
                try
                {
                    int flowIndex = 0;
                    for (int i = 0; i < timeInSeconds.Length; i++)
                    {
                        int timeStepIndex = connection.GetTranslatedTimeStepIndex(ScenarioId, elementID, i, false);

                        if (timeStepIndex == -1)
                        {
                            flowsProcessed[i] = double.NaN;
                        }
                        else
                        {
                            // flowIndex advances only on matched steps. E.g. four time steps whose
                            // translated indices are [0, -1, 3, -1] with flows [5, 7] give [5,
                            // NaN, 7, NaN].
                            flowsProcessed[i] = flowsInCFS[flowIndex];
                            flowIndex++;
                        }
                    }

                    return flowsProcessed;
                }
                finally
                {
                    connection.UseHydrologicTimeSteps = resultDataConnection_UseHydrologicTimeSteps;
                    connection.UseReportingHydraulicTimeSteps = resultDataConnection_UseReportingHydraulicTimeSteps;
                }
            }

            // For other connections the flows come back unchanged, so their length can still
            // differ from the time steps.
            return flowsInCFS;
        }

        #region Private Properties
        private HmIDCollection ElementIds
        {
            get
            {
                return m_elementIds;
            }
        }

        private IProgressIndicator ProgressIndicator
        {
            get
            {
                return m_progressIndicator;
            }
        }

        private int ScenarioId
        {
            get
            {
                return m_scenarioId;
            }
        }

        #endregion
    }
}
