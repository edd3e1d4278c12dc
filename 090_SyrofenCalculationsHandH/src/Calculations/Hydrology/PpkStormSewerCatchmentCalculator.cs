/*
 * Runs, validates and checks catchment hydrology for the active scenario. Calculate and Validate
 * first select the catchments whose active-topology flag is true and succeed without running
 * anything when there are none. Otherwise they wrap the scenario as one modeling element and hand
 * it to RunPpkStormSewerEngine or ValidatePpkStormSewerEngine. Calculate also skips the run when
 * the active sub-engine is "SwmmEngine" and every active catchment uses the SCS curve number
 * method. Result checks look for the scenario's hydrograph file and then ask
 * CatchmentOutputReader, built by NewOutputReader, about each active catchment. After each run the
 * engine's LID output manager is kept in a private property.
 */
using System;
using System.IO;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.HandH.OutputReader.Hydrology;
using Syrofen.Calculations.SWMM5;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HandH.OutputReader;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HandH.Calculations.Hydrology
{
    /// <summary>
    /// Catchment calculator that adds hydrology result checks and the "PondPackNumericalEngine" LID
    /// output handling to the shared storm sewer calculator base.
    /// </summary>
    public class PpkStormSewerCatchmentCalculator : PpkStormSewerCalculatorBase, ICatchmentCalculator 
    {
        #region Constructor

        public PpkStormSewerCatchmentCalculator(IDomainDataSet domainDataSet, object ownerWindow, License license)
            : base(domainDataSet, ownerWindow, license)
        {
        }

        #endregion Constructor

        #region Methods (6)

        #region Public Methods (8) 

        /// <summary>
        /// Quick result check for the active scenario: it only tests whether the hydrograph file
        /// exists, without the per-catchment check that CheckHydrology does.
        /// </summary>
        public bool HasHydrologyResults()
        {
            IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            // Counts every catchment, active or not, so a model with no catchments at all counts
            // as having results.
            if (catchmentManager.Count == 0)
            {
                return true;
            }

            string hydrographFilename = OutputFileLibrary.HydrographFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);
            if (File.Exists(hydrographFilename) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports whether the given scenario has hydrograph results for every active catchment.
        /// With no active catchments it closes and deactivates the engine's result connection for
        /// that scenario and reports true.
        /// </summary>
        public bool CheckHydrology(int scenarioId)
        {
            bool hasResults = false;
            try
            {
                IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
                HmIDCollection activeCatchmentIds;
                // hasResults starts as "there are active catchments" and stays true unless the
                // loop below finds a catchment without results.
                hasResults = HasActiveCatchments(catchmentManager, out activeCatchmentIds);
                if(hasResults == false)
                {
                    INumericalEngine hydrologyEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
                    hydrologyEngine.ResultDataConnection.Close(scenarioId);
                    hydrologyEngine.ResultDataConnection.Deactivate(scenarioId);
                    return true;
                }

                // With no hydrograph file there is nothing for the reader to open, so the
                // per-catchment check is skipped.
                if(File.Exists(OutputFileLibrary.HydrographFileName(DomainDataSet, scenarioId)) == false)
                {
                    return false;
                }

                for (int catchmentIdx = 0; catchmentIdx < activeCatchmentIds.Count; catchmentIdx++)
                {
                    // The first catchment without hydrograph results decides the answer, so the
                    // loop stops there.
                    if (!CatchmentOutputReader.HasHydrographResults(activeCatchmentIds[catchmentIdx], scenarioId))
                    {
                        hasResults = false;
                        break;
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early returns and exceptions, so the reader
                // never keeps the scenario's output open.
                CatchmentOutputReader.Close(scenarioId);
            }
            return hasResults;
        }

        /// <summary>
        /// Runs catchment hydrology for the active scenario. The elements argument is not passed
        /// on; the engine gets a collection holding only the scenario element.
        /// </summary>
        public override bool Calculate(ModelingElementCollection elements, Framework.Manager.IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            HmIDCollection activeCatchmentIds;
            if (false == HasActiveCatchments(catchmentManager, out activeCatchmentIds))
            {
                return true;
            }
            int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
            // IsEpAOnly reads the active scenario itself, before any scenario id passed in
            // parameters is looked at.
            if (IsEpAOnly())
            {
                bool silentMode = false;
                // Only a single parameter is read. A bool sets silent mode and an int replaces the
                // scenario id; any other type or count is ignored. Because this happens inside the
                // EPA-only branch, the int only changes the scenario named in the warning.
                if (null != parameters && 1 == parameters.Length)
                {
                    if (parameters[0] is bool)
                    {
                        silentMode = (bool)parameters[0];
                    }
                    else if (parameters[0] is int)
                    {
                        scenarioId = (int)parameters[0];
                    }

                } 
                // In silent mode the skipped run is reported by throwing an
                // EngineWarningsException that carries one warning. Otherwise the method returns
                // true with no notice.
                if (true == silentMode)
                {
                    IUserNotification userNotification = new CalculationUserNotification(
                        (int)EngineWarningCode.WarningCode,
                        NotificationLevel.Warning,
                        "CatchmentsEPASWMMOnlyComputeEntireModel",
                        "HydrologyValidationSource",
                        scenarioId,
                        string.Empty,
                        scenarioId);

                    throw new EngineWarningsException(new IUserNotification[] { userNotification });
                } 
                return true;
            }

            IScenario activeScenario = DomainDataSet.ScenarioManager.Element(scenarioId) as IScenario;
            // The scenario is wrapped with DataType.FRMCOMPUTE as the single modeling element to
            // compute.
            IStormSewerHHModelingElement activeScenarioMe = new StormSewerHHModelingElement(scenarioId, (int)ModelingElementType.Scenario,
                DomainDataSet.ScenarioManager, activeScenario.Label, activeScenario.Notes, DataType.FRMCOMPUTE);
            ModelingElementCollection scenarioMeCollection = new ModelingElementCollection();
            scenarioMeCollection.Add(activeScenarioMe);
            // Clears messages left by an earlier run so that only this run's notifications are
            // reported.
            UserNotifications.Clear();
            try
            {
                return RunPpkStormSewerEngine(userNotificationManager, scenarioMeCollection);
            }
            finally
            {
                // Done in finally so the LID output manager is picked up even when the run returns
                // false or throws. If the cast fails, the previous manager is kept.
                IStormSewerHHNumericalEngine pondPackNumEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine") as IStormSewerHHNumericalEngine;
                if (null != pondPackNumEngine)
                {
                    LIDOutputManager = pondPackNumEngine.LIDOutputManager; ///set the LID output manager to be used for the LID mitigation worksheet
                }
            }
        }
        /// <summary>
        /// Validates like Calculate builds its input: same active-catchment check and scenario
        /// wrapping. It always uses the active scenario, ignores parameters and does no EPA
        /// SWMM-only check.
        /// </summary>
        public override bool Validate(ModelingElementCollection elements, Framework.Manager.IUserNotificationManager userNotificationManager, params object[] parameters)
        {
            IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            HmIDCollection activeCatchmentIds;
            if (false == HasActiveCatchments(catchmentManager, out activeCatchmentIds))
            {
                return true;
            }
            IScenario activeScenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            IStormSewerHHModelingElement activeScenarioMe = new StormSewerHHModelingElement(activeScenario.Id, (int)ModelingElementType.Scenario,
                DomainDataSet.ScenarioManager, activeScenario.Label, activeScenario.Notes, DataType.FRMCOMPUTE);
            ModelingElementCollection scenarioMeCollection = new ModelingElementCollection();
            scenarioMeCollection.Add(activeScenarioMe);
            UserNotifications.Clear();
            return ValidatePpkStormSewerEngine(userNotificationManager, scenarioMeCollection);
        }
        /// <summary>
        /// Refreshes the engine's LID result connection so that later result requests read current
        /// data.
        /// </summary>
        public void ProcessLIDOutputResults(int scenarioID)
        {
            IStormSewerHHNumericalEngine  pondPackNumEngine = DomainDataSet.NumericalEngine("PondPackNumericalEngine") as IStormSewerHHNumericalEngine;
            pondPackNumEngine.ResetLIDOutputManager();//needs to be called to refresh LID result connection before results are requested again
        }
        #endregion Public Methods 

        #region Protected Methods (1) 

        /// <summary>
        /// Supplies the catchment-specific reader that CatchmentOutputReader exposes by casting
        /// OutputReader.
        /// </summary>
        protected override IPpkStormSewerOutputReader NewOutputReader()
        {
            return new HandH.OutputReader.Hydrology.CatchmentOutputReader(DomainDataSet);
        }

        #endregion Protected Methods 

        #region Private Methods (2) 

        /// <summary>
        /// ids is always assigned: it is empty when the manager has no elements or no catchment is
        /// active. Example: 5 catchments with 3 active gives 3 ids and true.
        /// </summary>
        private bool HasActiveCatchments(IDomainElementManager catchmentManager, out HmIDCollection ids)
        {
            bool active = false;
            if (0 == catchmentManager.Count)
            {
                ids = new HmIDCollection();
                return active;
            }

            IField catchmentTopologyActiveField = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            FilterContextCollection catchmentTopologyActiveFc = new FilterContextCollection();
            catchmentTopologyActiveFc.Add(catchmentTopologyActiveField, ComparisonOperator.EqualTo, true);
            // The delayed collection is disposed at the end of this block, so its ids are copied
            // into an array first.
            using (IHmIDDelayedCollection activeCatchmentIds = catchmentManager.SelectElementIDs(new SortContextCollection(), catchmentTopologyActiveFc))
            {
                ids = new HmIDCollection(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<int>(activeCatchmentIds)));
                active = (ids.Count > 0);
            }

            return active;
        }
        /// <summary>
        /// Check if only EPA SWMM engine can be used to compute catchment hydrology
        /// -Return true if the active hydrology sub-engine is EPA SWMM and all active catchments use the SCS runoff method
        /// </summary>
        private bool IsEpAOnly()
        {          
            // The finally block disposes this input's caches on every path, including the early
            // return of true.
            INumericalEngineInput numInput = new GenericNumericalEngineInput(DomainDataSet, false); ;
            try
            {
                numInput.SetActiveScenario(DomainDataSet.ScenarioManager.ActiveScenarioID, null);
                // The active sub-engine id comes from the scenario's calculation options and is
                // compared with the id of the "SwmmEngine" engine type.
                int activeSubNumEngineTypeId = (int)numInput.GetCalculationOptionsValue("IxsalioProductEngine", "HmiActiveSubNumericalEngine");
                INumericalEngineType ppkNumEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType("SwmmEngine");
                if (activeSubNumEngineTypeId == ppkNumEngineType.Id)
                {
                    IDomainElementManager catchmentManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
                    IField catchmentTopologyActiveField = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                    // Counts the active catchments. The filter is then cleared and rebuilt with an
                    // extra runoff-method condition to count the active SCS curve number
                    // catchments.
                    int allActiveCatchmentCount = 0;
                    FilterContextCollection catchmentTopologyActiveFc = new FilterContextCollection();
                    catchmentTopologyActiveFc.Add(catchmentTopologyActiveField, ComparisonOperator.EqualTo, true);
                    using (IHmIDDelayedCollection allActiveCatchmentIds = catchmentManager.SelectElementIDs(new SortContextCollection(), catchmentTopologyActiveFc))
                    {
                        allActiveCatchmentCount = allActiveCatchmentIds.Count;
                    }
                    catchmentTopologyActiveFc.Clear();
                    IField catchmentRunoffMethodField = catchmentManager.DomainElementField("RunoffMethodType", "Hydrologic");
                    catchmentTopologyActiveFc.Add(catchmentTopologyActiveField, ComparisonOperator.EqualTo, true);
                    catchmentTopologyActiveFc.Add(catchmentRunoffMethodField, ComparisonOperator.EqualTo, (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.ScsCurveNumber);
                    int scsRunoffActiveCatchmentCount = 0;
                    using (IHmIDDelayedCollection scsRunoffActiveCatchmentIds = catchmentManager.SelectElementIDs(new SortContextCollection(), catchmentTopologyActiveFc))
                    {
                        scsRunoffActiveCatchmentCount = scsRunoffActiveCatchmentIds.Count;
                    }      
                    // Equal counts mean every active catchment uses SCS. Example: 4 active and 4
                    // SCS gives true, while 4 active and 3 SCS gives false. With 0 active the
                    // result is also true, but Calculate only calls this method after finding
                    // active catchments.
                    if (allActiveCatchmentCount == scsRunoffActiveCatchmentCount)
                    {
                        return true;
                    }
                }
            }
            finally
            {
                numInput.DisposeCaches();
                numInput = null;
            }
            return false;
        }

        #endregion Private Methods 
        /// <summary>
        /// Set after each Calculate from the engine, for use by the LID mitigation worksheet.
        /// </summary>
        private ILIDOutputManager LIDOutputManager { get; set; } 
        #endregion Methods 

        #region Properties (1) 

        /// <summary>
        /// Returns null when OutputReader does not implement ICatchmentOutputReader.
        /// </summary>
        public ICatchmentOutputReader CatchmentOutputReader
        {
            get { return OutputReader as ICatchmentOutputReader; }
        }
        #endregion Properties 
    }
}
