/*
 * Runs and checks combined gravity and pressure sewer networks for one or more scenarios, and
 * computes system head curves for a pump. RunImpl loops over the scenarios: it checks the licence,
 * runs hydrology through a HydrologyHydraulicsRunner when the scenario's time analysis type is
 * GVFAndHH, and then calls RunScenario. RunScenario builds the node-and-link network and splits it
 * into gravity and pressure sub-networks. It loads element data with a SewerEngineDataLoader,
 * fills a GVFNetwork, has a ZendadexSubNetworkCoordinator run all sub-networks, and finally checks
 * results read back from the output file. Validate follows the same loading path through
 * ValidateScenario but computes nothing. Problems travel as user notifications gathered into lists
 * and reach callers as EngineFatalErrorException or EngineWarningsException, while progress
 * reaches listeners through the engine's events or the MultiNetworkProgressIndicator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Zendadex.Validation;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.NumericalEngine.SystemHeadCurves;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain.Library;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.CivilStorm.Calculations;
using DWParser=Syrofen.Calculations.Dynamic.DWNetworkParser;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Hydraulics;
using Syrofen.Domain.ModelingObjects;
// The engine's load events are the sewer engine interface's (103's IGVFPressureNumericalEngine), not
// the water engine's types of the same names (092).
using EngineLoadStepStartedEventArgs = Syrofen.Calculations.StormSewer.EngineLoadStepStartedEventArgs;
using EngineLoadProgressEventArgs = Syrofen.Calculations.StormSewer.EngineLoadProgressEventArgs;
using EngineLoadStepStartedEventHandler = Syrofen.Calculations.StormSewer.EngineLoadStepStartedEventHandler;
using EngineLoadProgressEventHandler = Syrofen.Calculations.StormSewer.EngineLoadProgressEventHandler;

namespace Syrofen.Calculations.Zendadex.Domain
{
   /// <summary>
   /// The instance is passed as this to the data loader, the sub-network coordinator, the pressure
   /// engine loader and the network data Load call, so those objects can reach its progress,
   /// cancellation and load-event members.
   /// </summary>
   public class ZendadexNumericEngine : NumericalEngineBase, IGVFPressureNumericalEngine, IGVFPressureEngineLoadingProgress, IEngineLoadingProgress, ISystemHeadCurveGenerator, IWaterCurveGenerator, IValidatingNumericalEngine, ILicensedNumericalEngine, ILicensedNumericalEngineEx
   {
      #region Event Declarations

      /// <summary>
      /// These events are raised only through the protected On... raisers further down, which check
      /// for subscribers before invoking.
      /// </summary>
      public event EventHandler EngineLoadStarted;
      public event EventHandler EngineLoadFinished;
      public event EventHandler EngineSimulationStarted;
      public event EventHandler EngineSimulationFinished;
      public event EventHandler EngineResultsPersistStarted;
      public event EventHandler EngineResultsPersistFinished;
      /// <summary>
      /// Load step and progress events use the sewer engine's argument types. Handlers can set
      /// IsCanceled on the progress arguments, and NextStepIsCanceled and
      /// Network_SewerProfileProgress read that flag back after raising.
      /// </summary>
      public event EngineLoadStepStartedEventHandler EngineLoadStepStarted;
      public event EngineLoadProgressEventHandler EngineLoadProgress;
      public event EngineLoadProgressEventHandler EngineSimulationStep;
      /// <summary>
      /// Validate builds one PondRouteCalculator for all its scenarios, while RunImpl builds a new
      /// one for each scenario over that scenario's engine input. ValidatePonds and the GVF network
      /// use it, and RunImpl collects its Messages after each run.
      /// </summary>
      private IPondRouteCalculator m_pondRouteCalculator;

      #endregion

      #region Private member variables

      /// <summary>
      /// Starts as a NullProgressIndicator rather than null, so the sewer profile handlers fall
      /// back to raising engine events only if a caller sets the property to null.
      /// </summary>
      private IProgressIndicator m_multiNetworkProgressIndicator = new NullProgressIndicator();
      /// <summary>
      /// Flow arrays (x) and head arrays (y) from the last system head curve calculation, keyed by
      /// curve time step. Both maps are created lazily by XValuesMap and YValuesMap and cleared
      /// once the pressure engine for a new curve has loaded.
      /// </summary>
      private IDictionary<int, double[]> m_xValuesMap;
      private IDictionary<int, double[]> m_yValuesMap;
      /// <summary>
      /// Gates the unsupported-element, pump connectivity and variable speed pump checks in
      /// ValidateScenario and RunScenario. It starts true, and this class never clears it.
      /// </summary>
      protected bool m_isRunningSewerGEMS = true;
      /// <summary>
      /// Backs WarningUserNotifications. RunImpl sets it to null at the start and to the full
      /// notification list just before throwing the warnings or errors exception, and
      /// ValidateScenario also sets it to null.
      /// </summary>
      private IList m_masterUserNotifications;
      /// <summary>
      /// m_totalSteps and m_currentStep feed GetCurrentPercentStep. RunImpl resets m_currentStep to
      /// 0 at the start of each scenario, and NextStepIsCanceled advances it.
      /// </summary>
      private int m_totalSteps;
      private int m_currentStep;
      private IField m_labelField;
      private EngineAdapter m_engineAdapter;
      /// <summary>
      /// These two fields hold the curve state only while CalculateSystemHeadCurve runs; its
      /// finally block puts them back to 0 and false.
      /// </summary>
      private int m_intNumberOfCurveTimeSteps;
      private bool m_boolIsCurveCalculation;
      /// <summary>
      /// When this is false and stored hydrology results exist, RunHydrology calls CheckHydrology
      /// before deciding whether to recompute.
      /// </summary>
      private bool m_boolComputeHydrology = true;
      private int m_elementIdentifierFormat;
      /// <summary>
      /// Elevation tolerance used when picking which end of a looped conduit to report and when
      /// comparing the RENDATIA results with a pressure pipe crown; differences of 0.00001 or less
      /// are not reported.
      /// </summary>
      private const double SmallValue = 0.00001;
      /// <summary>
      /// Holds the sub-networks of the network RunScenario last built.
      /// SetSewerNodeHasPumpedFlowProperty and the coordinator use them during that run, and the
      /// public SubNetworks property exposes them afterwards.
      /// </summary>
      HmiZendadexSubNetworks m_subNetworks;
      /// <summary>
      /// RunImpl creates a new manager at the start of each run. Hydrology calculation and
      /// validation write into it, and RunImpl copies its contents into the run's notification
      /// list.
      /// </summary>
      IUserNotificationManager m_managerUserNotifications;
      /// <summary>
      /// In RunHydrology, this forces stored hydrology to be recomputed even when CheckHydrology
      /// returned true, but only on the path where ComputeHydrology is true. With ComputeHydrology
      /// false, a true result returns early before this flag is read.
      /// </summary>
      private bool m_boolComputeHydrologyOverride;
      /// <summary>
      /// Read by ValidateHydrology: when it is false, earlier hydrology validation notifications
      /// for the active scenario are removed before validating again.
      /// </summary>
      private bool m_boolIsBatchRun;
      object m_objectOwnerWindow;

      #endregion
      /// <summary>
      /// m_license is the licence passed to the HH runners, the culvert calculators and
      /// LicenseLibrary.ValidateLicense. m_licenseProvider, when set, goes to the pressure engine
      /// loader and the sub-network coordinator.
      /// </summary>
      private License m_license;
      private ILicenseProvider m_licenseProvider;
      /// <summary>
      /// Stores only the licence and leaves any provider as it was. If no provider has been set,
      /// CalculateSystemHeadCurve later builds one from this licence.
      /// </summary>
      public void SetLicensingInfo(License license)
      {
         m_license = license;
      }
      /// <summary>
      /// Keeps the provider and replaces m_license with the provider's active licence, so both
      /// describe the same licence at the time of this call.
      /// </summary>
      public void SetLicensingInfo(ILicenseProvider licenseProvider)
      {
         m_licenseProvider = licenseProvider;
         m_license = licenseProvider.GetActiveLicense();
      }
      /// <summary>
      /// Keeps nothing: the run's licence check (LicenseLibrary.ValidateLicense) reads the License,
      /// so a key alone enables nothing.
      /// </summary>
      public void SetLicenseKey(string licenseKey)
      {
      }
      /// <summary>
      /// This engine always checks its licence.
      /// </summary>
      public bool IgnoreLicensing
      {
         get { return false; }
      }

      /// <summary>
      /// Warms the pressure engine as soon as the engine object is constructed, before any run or
      /// curve request.
      /// </summary>
      public ZendadexNumericEngine(IDomainDataSet domainDataSet, string numericEngineTypeName)
         : base(domainDataSet, numericEngineTypeName)
      {
         PressureEngineLoaderLibrary.WarmPressureEngine();
         m_totalSteps = 11; // this is the total number of steps in the DW EpsCalculationRunner
      }

      #region IGravityEngine Members
      /// <summary>
      /// return GVFPressureCalculationType
      /// </summary>
      /// <returns></returns>
      public GVFPressureCalculationType GetCalculationType()
      {
         return GetCalculationType(DomainDataSet.ScenarioManager.ActiveScenarioID);
      }

      /// <summary>
      /// Reads the TimeAnalysisType field of the calculation options record the scenario uses for
      /// CalcOptionsEngineName and casts it to GVFPressureCalculationType. GVFAndHH turns on
      /// hydrology in Validate and RunImpl and selects the time-series output readers in the result
      /// checks.
      /// </summary>
      public GVFPressureCalculationType GetCalculationType(int scenarioId)
      {
         IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
         int optionsId = activeScenario.CalculationOptionsID(CalcOptionsEngineName);
         ICalculationOptionsManager calcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(CalcOptionsEngineName);
         IField calcOptionsField = calcOptionsManager.CalculationOptionsField("TimeAnalysisType");
         GVFPressureCalculationType calcType = (GVFPressureCalculationType)calcOptionsField.GetValue(optionsId);
         return calcType;
      }

      #endregion

      #region INumericalEngine2 Members

      /// <summary>
      /// Checks the scenarios without computing them. For each scenario it selects it, builds an HH
      /// runner only for GVFAndHH, and lets ValidateScenario load the network and throw
      /// EngineFatalErrorException with what it found. Nothing here catches that exception, so the
      /// first scenario rejected this way ends the loop; the finally still raises
      /// CalculationFinished, but EngineLoadFinished is not raised.
      /// </summary>
      public virtual void Validate(ModelingElementCollection scenarios)
      {
         // An empty collection returns before any event is raised, so listeners never see a start
         // without a finish.
         if (scenarios.Count == 0)
         {
            return;
         }

         OnCalculationStarted(EventArgs.Empty);
         try
         {
            // Update Tap elevations and conduit cover first before calculation!!!
            this.UpdateTapElevationsAndConduitCover(scenarios);
            // One engine input serves every scenario in the loop: SetActiveScenario switches it,
            // and the pond route calculator built over it is shared too.
            INumericalEngineInput engineInput = new GenericNumericalEngineInput(DomainDataSet);

            m_pondRouteCalculator = new Calculations.HandH.Calculations.Hydraulics.Routing.PondRouteCalculator(DomainDataSet, engineInput);
            OnEngineLoadStarted(EventArgs.Empty);
            // A single argument object is reused. It is raised before each scenario with Progress
            // set to the previous scenario's index, so three scenarios report 0, 0 and 1; the
            // value is an index, not a percentage.
            EngineLoadProgressEventArgs eventArgs = new EngineLoadProgressEventArgs();
            eventArgs.Progress = 0;

            for (int scenarioIndex = 0; scenarioIndex < scenarios.Count; scenarioIndex++)
            {
               OnEngineLoadProgress(eventArgs);
               IScenario scenario = (IScenario)scenarios[scenarioIndex];

               if (ResultDataConnection.IsActive(scenario.Id))
               {
                  // results connection might have been used, make sure to reopen it
                  ResultDataConnection.Close(scenario.Id);
               }

               engineInput.SetActiveScenario(scenario.Id, new int[0]);
               
               if (ResultDataConnection.IsActive(scenario.Id))
               {
                  // results connection might have been used, make sure to reopen it
                  ResultDataConnection.Close(scenario.Id);
               }
               // Hydrology takes part only for GVFAndHH. In every other case hhRunner stays null,
               // and ValidateScenario's hydrology check then adds nothing.
               GVFPressureCalculationType calcType = GetCalculationType(scenario.Id);
               HydrologyHydraulicsRunner hhRunner = null;
               if (calcType == GVFPressureCalculationType.GVFAndHH)
               {
                  hhRunner = new HydrologyHydraulicsRunner(DomainDataSet, OwnerWindow, License);
               }
               ValidateScenario(scenario, engineInput, hhRunner);
               if (hhRunner != null)
               {
                  hhRunner.Close(scenario.Id);
                  hhRunner.Dispose();
               }

               eventArgs.Progress = scenarioIndex;
            }
            OnEngineLoadFinished(EventArgs.Empty);
         }
         finally
         {
            OnCalculationFinished(EventArgs.Empty);
         }
      }

      /// <summary>
      /// Advances the step counter, raises EngineLoadProgress with the percentage from
      /// GetCurrentPercentStep, and returns the IsCanceled value a handler left on the arguments.
      /// Example: after RunImpl resets the counter, the fifth call reports 5 * 100 / 11 = 45.
      /// </summary>
      public bool NextStepIsCanceled()
      {
         m_currentStep++;
         int currentPercentStep = GetCurrentPercentStep();

         EngineLoadProgressEventArgs eventArgs = new EngineLoadProgressEventArgs();
         eventArgs.Progress = currentPercentStep;
         this.OnEngineLoadProgress(eventArgs);

         return eventArgs.IsCanceled;
      }

      /// <summary>
      /// These three forward to the base class raisers, so objects holding the engine through its
      /// interfaces can raise calculation events on its behalf.
      /// </summary>
      public void NotifyCalculationStepStarted(EventArgs e)
      {
         OnCalculationStepStarted(e);
      }

      public void NotifyCalculationStarted(EventArgs e)
      {
         OnCalculationStarted(e);
      }

      public void NotifyCalculationFinished(EventArgs e)
      {
         OnCalculationFinished(e);
      }

      #endregion

      #region IWarningsCalculator Members

      /// <summary>
      /// Returns the notifications the last run reported through its exception. When RunImpl or
      /// ValidateScenario has reset the field to null, a new empty list is created here instead.
      /// </summary>
      public IList WarningUserNotifications
      {
         get
         {
            if (m_masterUserNotifications == null)
            {
               m_masterUserNotifications = new ArrayList();
            }
            return m_masterUserNotifications;
         }
      }

      #endregion

      #region ISystemHeadCurveGenerator Members

      /// <summary>
      /// RunScenario uses the indicator for the design task, and the sewer profile handlers use it
      /// for profile progress. Its IsAborted flag decides whether RunScenario deletes the output
      /// file and throws a cancel exception.
      /// </summary>
      public IProgressIndicator MultiNetworkProgressIndicator
      {
         get
         {
            return m_multiNetworkProgressIndicator;
         }
         set
         {
            m_multiNetworkProgressIndicator = value;
         }
      }

      /// <summary>
      /// Same as the overload below with an empty pump station array, which makes it initialize the
      /// head curve engine for the single pump.
      /// </summary>
      public void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps)
      {
         CalculateSystemHeadCurve(pumpId, maximumFlow, numberOfIntervals, timeSteps, new int[0]);
      }

      /// <summary>
      /// Finds the pressure sub-network that holds the pump and loads a pressure engine for that
      /// sub-network alone. It then runs the SystemHeadCurveEngine once per curve time step,
      /// storing flows as x values and heads as y values. If no sub-network holds the pump, nothing
      /// is computed, the finish events still fire, and an ApplicationException follows once the
      /// finally block has run.
      /// </summary>
      public void CalculateSystemHeadCurve(int pumpId, double maximumFlow, int numberOfIntervals, int[] timeSteps, int[] pumpStationPumpIds)
      {
         // Without a provider, the licence set through SetLicensingInfo(License) is wrapped in a
         // PressureEngineLicenseProvider. SetLicensingInfo then also refreshes m_license from it,
         // and later calls keep this provider.
         if (m_licenseProvider == null)
         {
            PressureEngineLicenseProvider engLicProvider = new PressureEngineLicenseProvider(License, FeatureTrackingGUIDs.AnalysisCompute, FeatureTrackingGUIDs.AnalysisComputeSCADA);
            SetLicensingInfo(engLicProvider);
         }
         SystemHeadCurveEngine systemHeadCurveEngine = null;
         IPressureEngine pressureEngine = null;
         int iPumpedSubNetworkElementId = -1;
         try
         {
            // While the curve runs, these values are visible through NumberOfCurveTimeSteps and
            // IsCurveCalculation, for example to code called back through this engine; the finally
            // block resets them.
            m_intNumberOfCurveTimeSteps = timeSteps.Length;
            m_boolIsCurveCalculation = true;
            // The network and its sub-networks are rebuilt from the active scenario's data for
            // every curve request; m_subNetworks is not used here.
            ZendadexNetworkBuilder networkBuilder = new ZendadexNetworkBuilder(DomainDataSet);
            HmiNetwork ZendadexNetwork = networkBuilder.CreateNetwork();
            HmiZendadexSubNetworks subNetworks = new HmiZendadexSubNetworks(ZendadexNetwork);
            subNetworks.CreateSubNetworks();
            // FindElementID returns a sub-network index, not an element id. A value of -1 means no
            // sub-network of the kind chosen for the element's type holds it, or a lookup threw.
            iPumpedSubNetworkElementId = FindElementID(subNetworks, pumpId);
            if (iPumpedSubNetworkElementId > -1)
            {
               systemHeadCurveEngine = new SystemHeadCurveEngine();
               systemHeadCurveEngine.PreValidateInput(pumpId, maximumFlow, numberOfIntervals, timeSteps);
               var activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID);
               // The cast relies on the id being a pump, pressure pipe, pressure junction or wet
               // well, the types for which FindElementID searches only pressure sub-networks.
               HmiZendadexPressureSubNetwork pumpedSubNetwork = (HmiZendadexPressureSubNetwork)subNetworks.GetSubNetwork(iPumpedSubNetworkElementId);
               ZendadexPressureSubNetworkNumericalEngineInput engInput = new ZendadexPressureSubNetworkNumericalEngineInput(DomainDataSet);
               engInput.SetPressureSubNetworkElements(pumpedSubNetwork);
               // Loads a pressure engine covering only the pumped sub-network, with this engine
               // for callbacks and the current licence provider.
               pressureEngine = PressureEngineLoaderLibrary.LoadPressureEngine(this, activeScenario, iPumpedSubNetworkElementId, engInput, false, DomainDataSet, m_licenseProvider);
               // For a plain GVF scenario the gravity side is loaded too. The full sewer data set
               // is read, a GVFNetwork is built with no output file name, and the coordinator adds
               // pressure element loads to the pressure engine's nodes for the pumped sub-network.
               // Other calculation types skip this block.
               if (GetCalculationType(activeScenario.Id) == GVFPressureCalculationType.GVF)
               {
                  INumericalEngineInput engineInput = new GenericNumericalEngineInput(DomainDataSet, false);
                  engineInput.SetActiveScenario(engInput.ActiveScenario, new int[0]);
                  IEngineDataLoader engineLoader = new SewerEngineDataLoader(engineInput, this, ZendadexNetwork);
                  ((SewerEngineDataLoader)engineLoader).IsRunningSewerGEMS = true;
                  IDictionary engineData = engineLoader.Load(false, this);
                  ArrayList GeneralNodes_nodes = (ArrayList)engineData[(int)GVFNetworkDataTypes.GeneralNodes];
                  ArrayList Conduits = (ArrayList)engineData[(int)GVFNetworkDataTypes.Conduits];
                  // Pressure pipe list entries are appended to the general nodes, and output
                  // structures to the inflow structures, before both lists go to SetNetwork, as
                  // RunScenario does.
                  GeneralNodes_nodes.AddRange((ArrayList)engineData[(int)GVFNetworkDataTypes.PressurePipeList]);
                  ArrayList outfloww = (ArrayList)engineData[(int)GVFNetworkDataTypes.OutfallWaterSurfaceElevations];
                  ArrayList pressureSewerNodes = (ArrayList)engineData[(int)GVFNetworkDataTypes.PressurePipeNodes];
                  GVFCalOptions gvfOptions = (GVFCalOptions)engineData["IxsalioProductEngine"];
                  ArrayList inOneFormOrAnotherFlows = (ArrayList)engineData[(int)GVFNetworkDataTypes.InflowStructures];
                  ArrayList outputFlows = (ArrayList)engineData[(int)GVFNetworkDataTypes.OutputStructures];
                  inOneFormOrAnotherFlows.AddRange(outputFlows);
                  ArrayList Boundaries = (ArrayList)engineData[(int)GVFNetworkDataTypes.InitialCondition];
                  GVFNetwork gvfnetwork = new GVFNetwork();
                  gvfnetwork.PressureSewerNodeList = pressureSewerNodes;
                  gvfnetwork.IsSewerCAD = true;
                  gvfnetwork.SetNetwork(Conduits, GeneralNodes_nodes, null, null, Boundaries, inOneFormOrAnotherFlows, outfloww, null, gvfOptions, string.Empty);
                  ZendadexSubNetworkCoordinator subNetworkCoordinator = new ZendadexSubNetworkCoordinator(activeScenario, DomainDataSet, gvfnetwork, subNetworks, this, m_licenseProvider);
                  subNetworkCoordinator.AddPressureElementLoads(pumpedSubNetwork, (IPressureEngineNodes)pressureEngine);
                  engineInput.DisposeCaches();
               }
               // With pump station pump ids, the curve engine is initialized for the station's
               // pumps; with the empty array the four-argument overload passes, it is initialized
               // for the single pump.
               if (pumpStationPumpIds.Length > 0)
               {
                  systemHeadCurveEngine.Initialize(pressureEngine, pumpId, maximumFlow, numberOfIntervals, timeSteps, pumpStationPumpIds);
               }
               else
               {
                  systemHeadCurveEngine.Initialize(pressureEngine, pumpId, maximumFlow, numberOfIntervals, timeSteps);
               }

               // Results of an earlier curve are dropped only here, after loading succeeded, so a
               // failed load or an unknown pump leaves the previous curves readable.
               XValuesMap.Clear();
               YValuesMap.Clear();

               OnScenarioCalculationStarted(EventArgs.Empty);

               OnEngineSimulationStarted(EventArgs.Empty);

               // Each pass computes one curve. RunSingleSystemHeadCurve's return value becomes the
               // first argument of the step progress event, and the loop stops when
               // GetNextSystemHeadCurveTimeStep returns 0 or less.
               do
               {
                  OnCalculationStepStarted(EventArgs.Empty);
                  CalculationStepProgressEventArgs eventArgs = new CalculationStepProgressEventArgs(systemHeadCurveEngine.RunSingleSystemHeadCurve(),
                                          TextManager.Current["hcp.info.CalculatingSystemHeadCurve"], false);
                  OnCalculationStepProgress(eventArgs);
                  // When a listener cancels the step, the pressure engine is closed and
                  // EngineCancelException is thrown; the finally block then does its own clean-up
                  // as well.
                  if (eventArgs.Cancel)
                  {
                     pressureEngine.Close();
                     OnCalculationFinished(EventArgs.Empty);
                     throw new EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
                  }

                  // Flows and heads are stored under the curve engine's current time step.
                  // Dictionary.Add throws ArgumentException if the same step is reported twice
                  // within one calculation.
                  XValuesMap.Add(systemHeadCurveEngine.CurrentCurveTimeStep, systemHeadCurveEngine.Flows);
                  YValuesMap.Add(systemHeadCurveEngine.CurrentCurveTimeStep, systemHeadCurveEngine.Heads);

               } while (systemHeadCurveEngine.GetNextSystemHeadCurveTimeStep() > 0);
            }
         }
         finally
         {
            // Runs on success, cancellation and failure alike: it resets the curve flags, closes
            // the pressure engine if one was loaded, and raises the finish events, including when
            // the pump was not found.
            m_intNumberOfCurveTimeSteps = 0;
            m_boolIsCurveCalculation = false;
            if (pressureEngine != null)
            {
               pressureEngine.Close();
            }
            systemHeadCurveEngine = null;
            pressureEngine = null;
            OnEngineSimulationFinished(EventArgs.Empty);

            OnCalculationFinished(EventArgs.Empty);
            OnScenarioCalculationFinished(EventArgs.Empty);
         }
         // Thrown only after the finally block has raised the finish events; reaching this point
         // with -1 means no sub-network held the pump.
         if (iPumpedSubNetworkElementId == -1)
         {
            throw new ApplicationException(TextManager.Current["SystemHeadCurveFailed"]);
         }
      }

      /// <summary>
      /// Lazily created maps. Callers outside the curve calculation read them through
      /// GetXValuesForTime and GetYValuesForTime.
      /// </summary>
      private IDictionary<int, double[]> XValuesMap
      {
         get
         {
            if (m_xValuesMap == null)
            {
               m_xValuesMap = new Dictionary<int, double[]>();
            }
            return m_xValuesMap;
         }
      }

      private IDictionary<int, double[]> YValuesMap
      {
         get
         {
            if (m_yValuesMap == null)
            {
               m_yValuesMap = new Dictionary<int, double[]>(); ;
            }
            return m_yValuesMap;
         }
      }

      /// <summary>
      /// Returns the flows stored for a curve time step, or a zero-length array when the last
      /// calculation did not store that step. For example, if steps 0 and 3 were stored, asking for
      /// step 1 returns an empty array rather than throwing.
      /// </summary>
      public double[] GetXValuesForTime(int timeStep)
      {
         if (XValuesMap.ContainsKey(timeStep))
         {
            return m_xValuesMap[timeStep];
         }
         return new double[0];
      }

      /// <summary>
      /// Heads counterpart of GetXValuesForTime. A step present in one map is present in the other,
      /// because both are filled in the same loop pass.
      /// </summary>
      public double[] GetYValuesForTime(int timeStep)
      {
         if (YValuesMap.ContainsKey(timeStep))
         {
            return m_yValuesMap[timeStep];
         }
         return new double[0];
      }

      /// <summary>
      /// number of curve time steps
      /// </summary>
      public int NumberOfCurveTimeSteps
      {
         get
         {
            return m_intNumberOfCurveTimeSteps;
         }
      }

      public bool IsCurveCalculation
      {
         get
         {
            return m_boolIsCurveCalculation;
         }
      }

      #endregion

      /// <summary>
      /// property IsRunningSewerGEMS 
      /// </summary>
      public bool IsRunningSewerGEMS
      {
         get
         {
            return m_isRunningSewerGEMS;
         }
      }

      /// <summary>
      /// RunScenario sets this to the sub-networks of the scenario it is running, and its next run
      /// replaces whatever a caller assigned here.
      /// </summary>
      public HmiZendadexSubNetworks SubNetworks
      {
         get
         {
            return m_subNetworks;
         }
         set
         {
            m_subNetworks = value;
         }
      }

      /// <summary>
      /// The licence from the last SetLicensingInfo call, or null if none was made.
      /// </summary>
      public License License
      {
         get
         {
            return m_license;
         }
      }

      #region IEngineLoadingProgress Members

      /// <summary>
      /// These members let the loader and other callers raise the engine's load events.
      /// UpdateLoadStatus arrives as EngineLoadStepStarted through OnUpdateLoadStatus.
      /// </summary>
      public void LoadingStarted()
      {
         OnEngineLoadStarted(EventArgs.Empty);
      }

      public void LoadingFinished()
      {
         OnEngineLoadFinished(EventArgs.Empty);
      }

      public void IncrementLoadStatus(EngineLoadProgressEventArgs e)
      {
         OnEngineLoadProgress(e);
      }

      public void UpdateLoadStatus(EngineLoadStepStartedEventArgs e)
      {
         OnUpdateLoadStatus(e);
      }

      #endregion

      #region Protected Run Implementation


      /// <summary>
      /// Runs the scenarios in turn and records a summary status and completion time for each one
      /// that gets past the licence check. Licence failures in a batch of several scenarios, and
      /// EngineFatalErrorException from a scenario, are collected and the loop moves on. Other
      /// exceptions leave the loop after the per-scenario finally has closed the HH runner. After
      /// the loop, tap elevations and conduit cover are updated, and the collected notifications
      /// are thrown as EngineFatalErrorException if any is an error, otherwise as
      /// EngineWarningsException.
      /// </summary>
      protected override void RunImpl(ModelingElementCollection scenarios)
      {
         // An empty collection returns before any notification state is reset or any event is
         // raised.
         if (scenarios.Count == 0)
         {
            return;
         }
         // A fresh notification manager for this run; hydrology calculation and validation write
         // into it through UserNotifications.
         m_managerUserNotifications = new UserNotificationManager(null, null, false);
         m_masterUserNotifications = null;
         OnCalculationStarted(EventArgs.Empty);

         INumericalEngineInput engineInput = null;
         // Gathers notifications from all scenarios of the run; the final exception carries this
         // list.
         ArrayList allValidationUserNotifications = new ArrayList();
         EngineSummaryStatus summaryStatus = EngineSummaryStatus.SummaryNoProblem;

         // Count of notifications already covered by a warnings status. Only notifications added
         // after this mark can mark a later scenario as having warnings.
         int numberOfUserNotificationsBeforeSimulation = 0;
         // SimulationDurationLibrary is reset once per run, not once per scenario.
         SimulationDurationLibrary.Reset();

         try
         {
            for (int scenarioIndex = 0; scenarioIndex < scenarios.Count; scenarioIndex++)
            {
               IScenario currentScenario = (IScenario)scenarios[scenarioIndex];
               // The licence is checked only outside test-unit runs. When several scenarios run, a
               // licence notification is collected and that scenario is skipped without a status
               // write.
               if (!TestUnitPermission.IsTestUnitRunning())
               {
                  IUserNotification userNotification = LicenseLibrary.ValidateLicense(DomainDataSet, License, currentScenario.Id, scenarios.Count > 1);
                  if (scenarios.Count > 1 && userNotification != null)
                  {
                     // batched run with multiple scenarios and has license error, skip it and go to other scenarios
                     allValidationUserNotifications.Add(userNotification);
                     continue;
                  }
               }

               // Each scenario gets its own engine input tagged GenericEngineSource and a pond
               // route calculator built over it. m_currentStep restarts at 0 so load percentages
               // start over.
               engineInput = new GenericNumericalEngineInput(DomainDataSet);
               engineInput.SetErrorSource("GenericEngineSource");
               m_pondRouteCalculator = new Calculations.HandH.Calculations.Hydraulics.Routing.PondRouteCalculator(DomainDataSet, engineInput);
               m_currentStep = 0;

               if (ResultDataConnection.IsActive(currentScenario.Id))
               {
                  // results connection might have been used, make sure to reopen it
                  ResultDataConnection.Close(currentScenario.Id);
               }

               engineInput.SetActiveScenario(currentScenario.Id, null);

               GVFPressureCalculationType calcType = GetCalculationType(currentScenario.Id);
               HydrologyHydraulicsRunner hhRunner = null;
               if (calcType == GVFPressureCalculationType.GVFAndHH)
               {
                  hhRunner = new HydrologyHydraulicsRunner(DomainDataSet, OwnerWindow, License);
               }

               try
               {
                  // RunHydrology returns true at once when there is no HH runner. A false result
                  // skips storing options, the hydraulic run and the diversion check for this
                  // scenario, but the status is still written below.
                  if (RunHydrology(currentScenario, hhRunner, new ArrayList()))
                  {

                     // Hydrology notifications held by the run's manager are copied in before the
                     // hydraulic run.
                     if (UserNotifications != null && UserNotifications.Count > 0)
                     {
                        allValidationUserNotifications.AddRange(UserNotifications.Elements());
                     } // if

                     // The scenario's calculation options are written to their own storage file
                     // before the hydraulic run starts.
                     StoreCalculationOptions(currentScenario);

                     // RunScenario returns the loader's notification list, which by now holds
                     // validation, design, pressure and result-check entries; any entry gives the
                     // scenario a warnings status.
                     IList validationUserNotifications = RunScenario(currentScenario, engineInput, hhRunner);
                     allValidationUserNotifications.AddRange(validationUserNotifications);

                     // Pond routing messages are collected here but do not affect the status set
                     // just below.
                     if (PondRouteCalculator != null)
                     {
                        allValidationUserNotifications.AddRange(PondRouteCalculator.Messages);
                     }

                     if (validationUserNotifications.Count > 0)
                     {
                        summaryStatus = EngineSummaryStatus.SummaryWarningsGenerated;
                     }
                     else
                     {
                        summaryStatus = EngineSummaryStatus.SummaryNoProblem;
                     }
                     ((GravityResultDataConnectionBase)ResultDataConnection).RunValidateDiversionLinksFlowIntoHEC22Node(currentScenario.Id, allValidationUserNotifications);
                  }
               }
               catch (Exception genericException)
               {
                  // Only the three exception types below are handled here. Any other exception is
                  // passed on to the caller.
                  if (genericException is EngineFatalErrorException)
                  {
                     //we still need to show any error message for hydrology or out module failures
                     if (((EngineFatalErrorException)genericException).UserNotifications != null)
                     {
                        // The fatal exception's own notifications are added first, then everything
                        // held in the run's notification manager.
                        allValidationUserNotifications.AddRange(((EngineFatalErrorException)genericException).UserNotifications);
                     }

                     if (UserNotifications.Count > 0)
                     {
                        allValidationUserNotifications.AddRange(UserNotifications.Elements());
                     }

                     // The exception is not rethrown, so the loop goes on to the next scenario
                     // with this one marked as having errors.
                     summaryStatus = EngineSummaryStatus.SummaryErrorsGenerated;
                  }
                  else if (genericException is InvalidLengthException)
                  {
                     // The exception is turned into one error notification carrying its message
                     // and rethrown as EngineFatalErrorException. That leaves the scenario loop,
                     // so the status write and the tap elevation update are skipped.
                     var description = "InvalidUpstreamDepthExceptionMsg"; //this should have been handled at the UI level, but just in case it is called from API
                     IUserNotification invalidUpstreamLengthNotification = new CalculationUserNotification(-1, NotificationLevel.Error, description, "GenericEngineSource", -1, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { genericException.Message }, new Unit[] { Unit.None }, new string[] { string.Empty });
                     throw new EngineFatalErrorException(invalidUpstreamLengthNotification);
                  }
                  else if (genericException is InvalidNumberOfStepsException) //we need to stop the calculation also if the number of intervals is too big
                  {
                     // Handled like InvalidLengthException: one error notification carrying the
                     // exception message, rethrown so that the whole run ends.
                     var description = "InvalidNumberOfStepsExceptionMsg";
                     IUserNotification stepsNotification = new CalculationUserNotification(-1, NotificationLevel.Error, description, "GenericEngineSource", -1, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { genericException.Message }, new Unit[] { Unit.None }, new string[] { string.Empty });
                     throw new EngineFatalErrorException(stepsNotification);
                  }
                  else
                  {
                     throw;
                  }
               }
               finally
               {
                  // Raised for every scenario that got past the licence check, failed ones
                  // included, before the HH runner is closed and disposed.
                  this.OnScenarioCalculationFinished(new ScenarioCalculationEventArgs(currentScenario.Id));
                  if (hhRunner != null)
                  {
                     hhRunner.Close(currentScenario.Id);
                     hhRunner.Dispose();
                     hhRunner = null;
                  }
               }

               // A scenario without errors gets a warnings status when notifications were added
               // since the last mark, and the mark moves only in this branch. Example: after
               // scenario one, 2 notifications set the mark to 2; if scenario two adds 1, then 3 -
               // 2 = 1 > 0 and it gets warnings too.
               if ((summaryStatus != EngineSummaryStatus.SummaryErrorsGenerated) && (allValidationUserNotifications.Count - numberOfUserNotificationsBeforeSimulation) > 0)
               {
                  summaryStatus = EngineSummaryStatus.SummaryWarningsGenerated;
                  numberOfUserNotificationsBeforeSimulation = allValidationUserNotifications.Count;
               }

               // The cast requires the result connection's scenario record broker to be a
               // GravityScenarioRecordDataBroker.
               GravityScenarioRecordDataBroker recordDataBroker = (GravityScenarioRecordDataBroker)ResultDataConnection.ResultRecordDataBroker("HmiScenarioResultRecord");
               recordDataBroker.SetScenarioSummaryResult(currentScenario.Id, summaryStatus);
               recordDataBroker.SetScenarioRunCompleted(currentScenario.Id, DateTime.Now);
            }
            // Tap elevations and conduit cover are updated for all scenarios after the loop;
            // Validate does the same before it loads anything.
            UpdateTapElevationsAndConduitCover(scenarios);
         }
         finally
         {
            this.OnCalculationFinished(EventArgs.Empty);
         }

         // In test-unit runs the collected notifications are not thrown. Otherwise the run ends
         // with an exception whenever anything was collected, even if every entry is only
         // information.
         if (!TestUnitPermission.IsTestUnitRunning() && allValidationUserNotifications.Count > 0)
         {
            //if there are some warnings or errors, show them.
            m_masterUserNotifications = allValidationUserNotifications;
            // One Error-level entry anywhere is enough for EngineFatalErrorException; otherwise
            // the warning and information entries are thrown as EngineWarningsException.
            if (CheckIfThereIsErrorUserNotification(allValidationUserNotifications))
            {
               throw new EngineFatalErrorException((IUserNotification[])allValidationUserNotifications.ToArray(typeof(IUserNotification)));
            }
            else
            {
               throw new EngineWarningsException((IUserNotification[])allValidationUserNotifications.ToArray(typeof(IUserNotification)));
            }
         }
      }


      #region Update Tap Elevation & Conduit Cover calculation

      // Update Tap elevations and conduit cover for all scenarios
      private void UpdateTapElevationsAndConduitCover(ModelingElementCollection scenarios)
      {
         // A separate engine named GravityDerivedEngine does this work. It first receives this
         // engine's DTM reader so both use the same terrain, runs for the whole collection, and
         // then runs its conduit cover step for the scenario ids.
         INumericalEngine gravityNumericalEngine = DomainDataSet.NumericalEngine("GravityDerivedEngine");
         ((INumericalEngineDTM)gravityNumericalEngine).DTMSurfaceReader = this.DTMSurfaceReader;

         gravityNumericalEngine.Run(scenarios);

         IList<int> scenarioIDs = this.ConvertScenariosToScenarioIDs(scenarios);
         ((INumericalEngineDTM)gravityNumericalEngine).RunConduitCoverCalculation(scenarioIDs);
      }
      #endregion



      #endregion

      #region IGVFPressureEngineLoadingProgress Members

      /// <summary>
      /// These three flags report conditions this engine never has, so each returns false.
      /// </summary>
      public bool HasNonSolvableCurvePoints
      {
         get
         {
            return false;
         }
      }

      public bool HasPDDWithThresholdPressure
      {
         get
         {
            return false;
         }
      }

      public bool HasUnbalancedCurvePoints
      {
         get
         {
            return false;
         }
      }
      #endregion

      #region IGravityNumericalEngineEx Members

      /// <summary>
      /// Passed to ZendadexNetworkValidator in ValidateScenario and RunScenario; this class only
      /// stores the value.
      /// </summary>
      public int ElementIdentifierFormat
      {
         get
         {
            return m_elementIdentifierFormat;
         }
         set
         {
            m_elementIdentifierFormat = value;
         }
      }

      #endregion

      #region Protected methods

      /// <summary>
      /// RunImpl casts the connection to GravityResultDataConnectionBase for the diversion link
      /// check and reads its scenario record broker.
      /// </summary>
      protected override IResultDataConnection NewResultDataConnection()
      {
         return new ZendadexResultDataConnection(DomainDataSet, this);
      }

      #endregion

      #region Private methods

      /// <summary>
      /// Returns true at the first Error-level entry; warning and information entries never count.
      /// Calls with an ArrayList argument bind to this overload, other lists to the IList one
      /// below, which works the same way.
      /// </summary>
      private bool CheckIfThereIsErrorUserNotification(ArrayList validationUserNotifications)
      {
         int total = validationUserNotifications.Count;
         if (total == 0)
         {
            return false;
         }

         for (int i = 0; i < total; ++i)
         {
            IUserNotification userNotification = (IUserNotification)validationUserNotifications[i];
            if (userNotification.Level == NotificationLevel.Error)
            {
               return true;
            }
         }

         return false;
      }

      private void StoreCalculationOptions(IScenario scenario)
      {
         // The file name comes from CSDResultDataConnectionBase.GetFileName, which is given the
         // scenario id and "cop".
         IStorageFile storageFile = new BinaryStorageFileBase("Gravity Pressure Calculation Options", CSDResultDataConnectionBase.GetFileName(DomainDataSet, scenario.Id, "cop"));
         IStorageManager storageManager = new StorageManagerBase(storageFile, 1);
         // Only the options record the scenario uses for CalcOptionsEngineName is registered and
         // written.
         IStorageElement storageElement = new GvfPressureCalculationOptionsResultsStorageElement(scenario.Id, DomainDataSet.ScenarioManager.CalculationOptionsManager(CalcOptionsEngineName),
                                      scenario.CalculationOptionsID(CalcOptionsEngineName));
         storageManager.Register(storageElement);
         storageManager.Write(new StorageWriteContext(11, new Version(1, 0, 0, 0), string.Empty));
      }
      // The options of the product engine, which the sewer loader (097) and the sub-network coordinator read too.
      public virtual string CalcOptionsEngineName { get { return "IxsalioProductEngine"; } }

      /// <summary>
      /// Loads one scenario the way RunScenario does but gathers findings instead of computing.
      /// Unlike RunScenario, it carries on after same start and stop node, outfall pressure pipe
      /// and topology findings. It builds and checks a GVFNetwork only when the loader has no
      /// errors and topology passed. If the coordinator's pressure validation fails it returns
      /// without throwing; otherwise any gathered notification, whatever its level, ends it with
      /// EngineFatalErrorException.
      /// </summary>
      private void ValidateScenario(IScenario scenario, INumericalEngineInput engineInput, HydrologyHydraulicsRunner hhRunner)
      {
         IEngineDataLoader engineLoader = null;
         try
         {
            IList currentValidationUserNotifications = new ArrayList();
            if (m_isRunningSewerGEMS)
            {
               ValidateUnsupportedElementsForGVFEngine(engineInput.DomainDataSet, scenario.Id, currentValidationUserNotifications);
               ValidateConnectivity(engineInput.DomainDataSet, scenario.Id, currentValidationUserNotifications);
               ValidateVSPBIgnoreOnOffElevation(engineInput.DomainDataSet, scenario.Id, currentValidationUserNotifications);
            }

            // If error level has validation messages, no need to create networks
            if (currentValidationUserNotifications.Count > 0)
            {
               if (CheckIfThereIsErrorUserNotification(currentValidationUserNotifications))
               {
                  throw new EngineFatalErrorException((IUserNotification[])((ArrayList)currentValidationUserNotifications).ToArray(typeof(IUserNotification)));
               }
            }

            // Hydrology findings (only with an HH runner) and pond findings join the list before
            // the network is built.
            ValidateHydrology(scenario, hhRunner, currentValidationUserNotifications);
            ValidatePonds(PondRouteCalculator, currentValidationUserNotifications);
            // Clears the previous run's warning list, so WarningUserNotifications starts empty for
            // this validation.
            m_masterUserNotifications = null;

            ZendadexNetworkBuilder networkBuilder = new ZendadexNetworkBuilder(engineInput.DomainDataSet);
            HmiNetwork ZendadexNetwork = networkBuilder.CreateNetwork();

            // check if there are links with same start and stop node.
            HmIDCollection linkIdsWithSameStartNodeAndStopNode = networkBuilder.EdgesWithSameStartStopNode;
            // Unlike RunScenario, these findings are only recorded here, and validation goes on to
            // find more.
            if (linkIdsWithSameStartNodeAndStopNode != null && linkIdsWithSameStartNodeAndStopNode.Count > 0)
            {
               ValidateLinkWithSameStartStopNode(scenario.Id, engineInput.DomainDataSet, linkIdsWithSameStartNodeAndStopNode, currentValidationUserNotifications);
            }

            // check if there are pressure pipes connected to elements of type outfall
            HmIDCollection pressurePipesWithInvalidStopNodes = networkBuilder.PressurePipesConnectedToBoundaryElementTypeOutfall;
            if (pressurePipesWithInvalidStopNodes != null && pressurePipesWithInvalidStopNodes.Count > 0)
            {
               ValidatePressurePipeConnectToBoundaryElementTypeOutfall(scenario.Id, engineInput.DomainDataSet, pressurePipesWithInvalidStopNodes, currentValidationUserNotifications);
            }

            // The loader is given every finding so far, so one list holds all of them when the
            // final throw is made.
            HmiZendadexSubNetworks subNetworks = new HmiZendadexSubNetworks(ZendadexNetwork);
            subNetworks.CreateSubNetworks();
            engineLoader = new SewerEngineDataLoader(engineInput, this, ZendadexNetwork);
            if (currentValidationUserNotifications.Count > 0)
            {
               for (int userNotificationIndex = 0; userNotificationIndex < currentValidationUserNotifications.Count; userNotificationIndex++)
               {
                  engineLoader.ValidationUserNotifications.Add(currentValidationUserNotifications[userNotificationIndex]);
               }
            }
            ((SewerEngineDataLoader)engineLoader).IsRunningSewerGEMS = true;
            ZendadexNetworkValidator validator = new ZendadexNetworkValidator(engineInput.DomainDataSet);
            validator.ElementIdentifierFormat = ElementIdentifierFormat;
            // topological errors don't stop the validation; the engine import still has to finish
            bool networkValidationSuccess = validator.ValidateNetwork(subNetworks);

            ZendadexPressurePipeInvertValidator invertValidator = new ZendadexPressurePipeInvertValidator(engineInput.DomainDataSet);
            invertValidator.ValidatePressurePipeInverts(engineLoader.ValidationUserNotifications, true);

            // EngineLoadFinished is raised only after the data load, which also receives this
            // engine as its callback.
            IDictionary networkData = engineLoader.Load(true, this);

            OnEngineLoadFinished(EventArgs.Empty);

            ArrayList GeneralNodes_nodes = (ArrayList)networkData[(int)GVFNetworkDataTypes.GeneralNodes];
            ArrayList Conduits = (ArrayList)networkData[(int)GVFNetworkDataTypes.Conduits];
            GeneralNodes_nodes.AddRange((IList)networkData[(int)GVFNetworkDataTypes.PressurePipeList]);
            ArrayList outfloww = (ArrayList)networkData[(int)GVFNetworkDataTypes.OutfallWaterSurfaceElevations];
            ArrayList pressureSewerNodes = (ArrayList)networkData[(int)GVFNetworkDataTypes.PressurePipeNodes];


            ArrayList inOneFormOrAnotherFlows = (ArrayList)networkData[(int)GVFNetworkDataTypes.InflowStructures];
            ArrayList Boundaries = (ArrayList)networkData[(int)GVFNetworkDataTypes.InitialCondition];
            GVFCalOptions gvfOptions = (GVFCalOptions)networkData[CalcOptionsEngineName];
            // Stays null when the loader found errors or topology failed; the loop, slope,
            // benching and culvert checks below then do not run.
            GVFNetwork gvfnetwork = null;

            //Even though it's wrong, there are cases that even if the network has topological error, we'd like
            //to finish the engine import, so that the the bad link won't be ignored silently in model/se
            if (!engineLoader.CheckIfThereIsErrorUserNotification() & networkValidationSuccess)
            {
               // This GVFNetwork gets no output file name; it is built for its parser and culvert
               // calculator, which the checks below use.
               gvfnetwork = new GVFNetwork();
               gvfnetwork.DTMSurfaceReader = this.DTMSurfaceReader;
               gvfnetwork.IsSewerCAD = true;
               gvfnetwork.CulvertCalculator = new Calculations.HandH.Calculations.Hydraulics.OutletStructures.GVFCulvertCalculator(DomainDataSet, License);
               gvfnetwork.PressureSewerNodeList = pressureSewerNodes;
               gvfnetwork.SetNetwork(Conduits, GeneralNodes_nodes, null, null, Boundaries, inOneFormOrAnotherFlows, outfloww, null, gvfOptions, string.Empty);

               GVFNetworkParser networkParser = gvfnetwork.GVFNetworkParser;
               DWParser network = networkParser.DWNetworkParser;

               //validate loops inside the network
               if (network.ContainsLoop)
               {
                  // When loops are present, only the loop findings are recorded; the adverse slope
                  // and benching checks run only in the other branch.
                  ValidateLoopsInGravityNetworks(scenario.Id, network, gvfnetwork, engineLoader);
               }
               else
               {
                  engineLoader.NetworkValidation.ValidateNodePipeInvertWithBenchingTypeInValidation(engineLoader, gvfnetwork);
                  ((ZendadexConduitValidation)engineLoader.ConduitValidation).ValidateConduitAdverseSlopes(network, (SewerEngineDataLoader)engineLoader, false);
               }

               IList<IUserNotification> userNotifications = gvfnetwork.CulvertCalculator.ValidateCulverts();
               if (userNotifications != null)
               {
                  for (int i = 0; i < userNotifications.Count; i++)
                  {
                     engineLoader.ValidationUserNotifications.Add(userNotifications[i]);
                  }
               }
            }

            // the topological error should also be shown to users.
            if (!networkValidationSuccess)
            {
               // Topology findings are added here, and in that case the pressure element
               // validation below is skipped.
               IList validatorUserNotifications = validator.UserNotificationList;
               for (int userNotificationListIndex = 0; userNotificationListIndex < validatorUserNotifications.Count; userNotificationListIndex++)
               {
                  engineLoader.ValidationUserNotifications.Add(validatorUserNotifications[userNotificationListIndex]);
               }
            }
            else //validate pressure element, it will check loop
            {
               ZendadexSubNetworkCoordinator subNetworkCoordinator = new ZendadexSubNetworkCoordinator(scenario, DomainDataSet, gvfnetwork, subNetworks, this, m_licenseProvider);
               subNetworkCoordinator.IsRunningSewerGEMS = true;
               // Validate engine input separately from creating nodes/links in the pressure engine
               bool pressureValidationSuccess = subNetworkCoordinator.ValidatePressureElements();
               // When pressure validation fails, the method returns without throwing, so the
               // caller's loop moves on; when it succeeds, the coordinator's notifications join
               // the loader's list.
               if (!pressureValidationSuccess)
               {
                  return;
               }
               else
               {
                  ((ArrayList)engineLoader.ValidationUserNotifications).AddRange(subNetworkCoordinator.PressureDataValidationUserNotificationList);
               }
            }

            // Any finding at all, error or not, ends validation with EngineFatalErrorException;
            // only a scenario with no findings returns normally.
            if (engineLoader.ValidationUserNotifications.Count > 0)
            {  
               throw new EngineFatalErrorException((IUserNotification[])((ArrayList)engineLoader.ValidationUserNotifications).ToArray(typeof(IUserNotification)));
            }
         }
         finally
         {
            // The loader is disposed on every exit, and EngineSimulationFinished fires even though
            // no simulation ran.
            if (engineLoader != null)
            {
               engineLoader.Dispose();
            }
            this.OnEngineSimulationFinished(EventArgs.Empty);
         }
      }

      /// <summary>
      /// Builds, checks and computes one scenario and returns the loader's notification list.
      /// Failures found before the computation throw EngineFatalErrorException at once, and user
      /// cancellation throws EngineCancelException. After the computation, the output file named by
      /// GravityResultDataConnectionBase.ResultFileName is read back for the pipe crown and pond
      /// checks. The finally block repeats the DTM ground point reversal, detaches the profile
      /// handlers and disposes the loader; if the progress indicator was aborted, it deletes the
      /// output file and throws a cancel exception.
      /// </summary>
      private IList RunScenario(IScenario scenario, INumericalEngineInput engineInput, HydrologyHydraulicsRunner hhRunner)
      {
         OnEngineLoadStarted(EventArgs.Empty);
         IEngineDataLoader engineLoader = null;
         string gvfOutputFileName = string.Empty;
         GVFPressureCalculationType calculationType;
         IDomainDataSet dataSet = engineInput.DomainDataSet;
         IList validationUserNotifications = new ArrayList();
         // Pumps and variable speed pump batteries linked to anything but pressure pipes are
         // errors. A variable speed pump that does not ignore on/off elevations adds only an
         // information note, which the error checks let through.
         if (m_isRunningSewerGEMS)
         {
            ValidateUnsupportedElementsForGVFEngine(dataSet, scenario.Id, validationUserNotifications);
            ValidateConnectivity(dataSet, scenario.Id, validationUserNotifications);
            ValidateVSPBIgnoreOnOffElevation(engineInput.DomainDataSet, scenario.Id, validationUserNotifications);
            if (CheckIfThereIsErrorUserNotification(validationUserNotifications))
            {
               throw new EngineFatalErrorException((IUserNotification[])((ArrayList)validationUserNotifications).ToArray(typeof(IUserNotification)));
            }
         }

         if (CheckIfThereIsErrorUserNotification(validationUserNotifications))
         {
            throw new EngineFatalErrorException((IUserNotification[])((ArrayList)validationUserNotifications).ToArray(typeof(IUserNotification)));
         }

         bool dtmGroundPointsReversed = false;
         // The GVFNetwork gets its DTM reader and culvert calculator before loading starts.
         GVFNetwork gvfNetwork = new GVFNetwork();
         gvfNetwork.DTMSurfaceReader = this.DTMSurfaceReader;
         gvfNetwork.CulvertCalculator = new Calculations.HandH.Calculations.Hydraulics.OutletStructures.GVFCulvertCalculator(DomainDataSet, License);

         // Load progress is set to 50 when network creation starts and to 100 once the
         // sub-networks exist.
         EngineLoadStepStartedEventArgs stepStartedArgs = new EngineLoadStepStartedEventArgs();
         stepStartedArgs.Description = TextManager.Current["SWRCLoading_CreatingNetworks"];
         OnEngineLoadStepStarted(stepStartedArgs);
         EngineLoadProgressEventArgs progressArgs = new EngineLoadProgressEventArgs();
         progressArgs.Progress = 50;
         OnEngineLoadProgress(progressArgs);

         ZendadexNetworkBuilder networkBuilder = new ZendadexNetworkBuilder(engineInput.DomainDataSet);
         HmiNetwork zendadexNetwork = networkBuilder.CreateNetwork();

         // check if there are links with same start and stop node.
         HmIDCollection linkIdsWithSameStartNodeAndStopNode = networkBuilder.EdgesWithSameStartStopNode;
         // Each of these two topology findings throws at once, carrying the notifications gathered
         // so far.
         if (linkIdsWithSameStartNodeAndStopNode != null && linkIdsWithSameStartNodeAndStopNode.Count > 0)
         {
            ValidateLinkWithSameStartStopNode(scenario.Id, engineInput.DomainDataSet, linkIdsWithSameStartNodeAndStopNode, validationUserNotifications);
            throw new EngineFatalErrorException((IUserNotification[])((ArrayList)validationUserNotifications).ToArray(typeof(IUserNotification)));
         }

         // check if there are pressure pipes connected to elements of type outfall
         HmIDCollection pressurePipesWithInvalidStopNodes = networkBuilder.PressurePipesConnectedToBoundaryElementTypeOutfall;
         if (pressurePipesWithInvalidStopNodes != null && pressurePipesWithInvalidStopNodes.Count > 0)
         {
            ValidatePressurePipeConnectToBoundaryElementTypeOutfall(scenario.Id, engineInput.DomainDataSet, pressurePipesWithInvalidStopNodes, validationUserNotifications);
            throw new EngineFatalErrorException((IUserNotification[])((ArrayList)validationUserNotifications).ToArray(typeof(IUserNotification)));
         }

         HmIDCollection tapNodesReferencePressurePipe = networkBuilder.TapNodesReferencePressurePipe;
         // ValidateTapNodeReferencePressurePipe throws at the first tap node that exists and is
         // active; missing or inactive tap nodes pass.
         if (tapNodesReferencePressurePipe != null && tapNodesReferencePressurePipe.Count > 0)
         {
            ValidateTapNodeReferencePressurePipe(scenario.Id, tapNodesReferencePressurePipe, validationUserNotifications);
         }

         // Stored on the engine, so SetSewerNodeHasPumpedFlowProperty and the coordinator below
         // work on the same sub-networks, and SubNetworks exposes them afterwards.
         m_subNetworks = new HmiZendadexSubNetworks(zendadexNetwork);
         m_subNetworks.CreateSubNetworks();
         ZendadexNetworkValidator validator = new ZendadexNetworkValidator(engineInput.DomainDataSet);
         validator.ElementIdentifierFormat = ElementIdentifierFormat;

         progressArgs = new EngineLoadProgressEventArgs();
         progressArgs.Progress = 100;
         OnEngineLoadProgress(progressArgs);

         bool networkValidationSuccess = validator.ValidateNetwork(m_subNetworks);
         // A failed topology check stops the run unless the validator reports loops in the gravity
         // network; loops are reported later, after parsing, by ValidateLoopsInGravityNetworks.
         if (!networkValidationSuccess && !validator.HasLoopsInGravityNetwork)
         {
            throw new EngineFatalErrorException((IUserNotification[])((ArrayList)validator.UserNotificationList).ToArray(typeof(IUserNotification)));
         }

         // The loader gets the HH runner, which is null unless the scenario is GVFAndHH, and a
         // copy of the notifications gathered so far.
         engineLoader = new SewerEngineDataLoader(engineInput, this, zendadexNetwork);
         ((SewerEngineDataLoader)engineLoader).HhRunner = hhRunner;
         if (validationUserNotifications.Count > 0)
         {
            foreach (IUserNotification validationUserNotification in validationUserNotifications)
            {
               engineLoader.ValidationUserNotifications.Add(validationUserNotification);
            }
         }
         ((SewerEngineDataLoader)engineLoader).IsRunningSewerGEMS = true;

         try
         {
            try
            {
               ZendadexPressurePipeInvertValidator invertValidator = new ZendadexPressurePipeInvertValidator(engineInput.DomainDataSet);
               invertValidator.ValidatePressurePipeInverts(engineLoader.ValidationUserNotifications, false);

               IDictionary networkData = engineLoader.Load(false, this);

               // EngineLoadFinished, CalculationFinished and EngineSimulationFinished are all
               // raised right after the data load, before any computing.
               OnEngineLoadFinished(EventArgs.Empty);
               OnCalculationFinished(EventArgs.Empty);
               OnEngineSimulationFinished(EventArgs.Empty);

               ArrayList conduits = (ArrayList)networkData[(int)GVFNetworkDataTypes.Conduits];
               ArrayList generalNodes = (ArrayList)networkData[(int)GVFNetworkDataTypes.GeneralNodes];
               // The check reads the boundaries (outfalls and wet wells), which the loader gives apart from the general nodes.
               ValidateMultipleConduitConnectedToOutfall(scenario.Id, (IList)networkData[(int)GVFNetworkDataTypes.InitialCondition], zendadexNetwork, engineInput.DomainDataSet, engineLoader);
               // Pressure pipe list entries join the general nodes. If the combined list is empty,
               // the loader's no-outfall notification is created and the run stops; a null list is
               // not caught by this check.
               generalNodes.AddRange((IList)networkData[(int)GVFNetworkDataTypes.PressurePipeList]);
               ArrayList sewerNodes = (ArrayList)networkData[(int)GVFNetworkDataTypes.OutfallWaterSurfaceElevations];
               ArrayList pressureSewerNodes = (ArrayList)networkData[(int)GVFNetworkDataTypes.PressurePipeNodes];

               if (generalNodes != null && generalNodes.Count == 0)
               {
                  engineLoader.NetworkValidation.CreateNoOutfallUserNotification();
                  throw new EngineFatalErrorException((IUserNotification[])((ArrayList)engineLoader.ValidationUserNotifications).ToArray(typeof(IUserNotification)));
               }

               ArrayList inOneFormOrAnotherFlows = (ArrayList)networkData[(int)GVFNetworkDataTypes.InflowStructures];
               ArrayList outputFlows = (ArrayList)networkData[(int)GVFNetworkDataTypes.OutputStructures];
               // Output structures are appended to the inflow structures so SetNetwork receives
               // both in one list.
               inOneFormOrAnotherFlows.AddRange(outputFlows);
               ArrayList boundaries = (ArrayList)networkData[(int)GVFNetworkDataTypes.InitialCondition];
               GVFCalOptions gvfOptions = (GVFCalOptions)networkData["IxsalioProductEngine"];

               // These handlers are detached in the finally block on every exit from the try.
               gvfNetwork.SewerProfileStarted += new EventHandler(Network_SewerProfileStarted);
               gvfNetwork.SewerProfileProgress += new GVFCalculationProgressDelegate(Network_SewerProfileProgress);
               gvfNetwork.SewerProfileFinished += new EventHandler(Network_SewerProfileFinished);
               gvfNetwork.IsSewerCAD = true;
               // The design constraint and the cross-section lists come from the loaded data,
               // under the "Design" key and the CrossSectionList entry.
               gvfNetwork.Designer.GlobalConstraint = (Calculations.GVFSolver.Design.GlobalConstraint)networkData["Design"];
               gvfNetwork.Designer.CrosssectionListArray = (IList[,])networkData[(int)GVFNetworkDataTypes.CrossSectionList];

               // With variant cover on, one note is added about the terrain source: a warning when
               // no DTM reader is set, a warning when its data is not valid, and otherwise an
               // information note naming the terrain model label.
               if (gvfNetwork.Designer.GlobalConstraint.ConduitGlobalConstraint.UseVariantCover)
               {
                  if (gvfNetwork.DTMSurfaceReader == null)
                  {
                     IUserNotification noTerrainNotification = new CalculationUserNotification((int)DomainElementType.NetworkInputData, NotificationLevel.Warning,
                        MessageKeys.VariantCoverNoTerrainModel.ToString(), "HydraulicsValidationSource");
                     engineLoader.ValidationUserNotifications.Add(noTerrainNotification);
                  }
                  else if (gvfNetwork.DTMSurfaceReader != null && !gvfNetwork.DTMSurfaceReader.HasValidDTMData)
                  {
                     IUserNotification invalidTerrainNotification = new CalculationUserNotification((int)DomainElementType.NetworkInputData, NotificationLevel.Warning,
                        MessageKeys.VariantCoverInvalidTerrainModel.ToString(), "HydraulicsValidationSource");
                     engineLoader.ValidationUserNotifications.Add(invalidTerrainNotification);
                  }
                  else
                  {
                     string terrainModelLabel = gvfNetwork.DTMSurfaceReader.TerrainModelLabel;
                     IUserNotification terrainNotification = new CalculationUserNotification((int)DomainElementType.NetworkInputData, NotificationLevel.Information,
                        MessageKeys.VariantCoverTerrainModelUsed.ToString(), "HydraulicsValidationSource", 0, string.Empty, engineInput.ActiveScenario, new object[] { terrainModelLabel });
                     engineLoader.ValidationUserNotifications.Add(terrainNotification);
                  }
               }

               // Design runs add two things. In test-unit runs only, a GVFEngine_LiquidLabel
               // starting with UseLinkDTM swaps in a LinkDTMElevationReader for both the network
               // and the engine. Separately, an information note is added when the catch basin
               // manager holds any element.
               if (engineLoader.GvfCalculationType == GVFCalculationType.Design)
               {
                  if (TestUnitPermission.IsTestUnitRunning())
                  {
                     int calcOptionsId = scenario.CalculationOptionsID("IxsalioProductEngine");
                     ICalculationOptionsManager calcOptionsManager = engineInput.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
                     ICalculationOptions calcOptions = (ICalculationOptions)calcOptionsManager.Element(calcOptionsId);
                     IField liquidLabelField = calcOptions.CalculationOptionsField("GVFEngine_LiquidLabel");
                     string liquidLabel = (string)liquidLabelField.GetValue(calcOptionsId);
                     if (liquidLabel.StartsWith("UseLinkDTM"))
                     {
                        IDTMSurfaceReader linkDTMReader = new Calculations.StormSewer.Support.LinkDTMElevationReader(liquidLabel);
                        gvfNetwork.DTMSurfaceReader = linkDTMReader;
                        // The engine's own reader is replaced too, because the DTM reversal below
                        // and its repeat in the finally block test this.DTMSurfaceReader.
                        this.DTMSurfaceReader = linkDTMReader;
                     }
                  }

                  gvfNetwork.Designer.CrosssectionListArray = (IList[,])networkData[(int)GVFNetworkDataTypes.CrossSectionList];
                  if (DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).Count > 0)
                  {
                     IUserNotification catchBasinNotification = new CalculationUserNotification((int)DomainElementType.NetworkInputData, NotificationLevel.Information,
                        MessageKeys.DesignIgnoresCatchBasins.ToString(), "HydraulicsValidationSource", -1, string.Empty, scenario.Id);
                     engineLoader.ValidationUserNotifications.Add(catchBasinNotification);
                  }
               }

               // This must run before SetNetwork, so that the pumped flow flags are on the nodes
               // when the network is built. SetNetwork takes the pipes, nodes, inlets, catchments,
               // outfalls and diversions in that order (the structures go in the diversions' place).
               SetSewerNodeHasPumpedFlowProperty(m_subNetworks, sewerNodes);
               // The output file name is fixed before SetNetwork receives it, which also lets the
               // finally block delete that file after an abort.
               gvfOutputFileName = GravityResultDataConnectionBase.ResultFileName(DomainDataSet, engineInput.ActiveScenario);
               gvfNetwork.PressureSewerNodeList = pressureSewerNodes;
               gvfNetwork.SetNetwork(conduits, generalNodes, null, null, boundaries, inOneFormOrAnotherFlows, sewerNodes, null, gvfOptions, gvfOutputFileName);

               // With a DTM reader set, the ground points of conduits whose start and stop were
               // reverted are reversed for the run, and the flag makes the finally block call the
               // same method again.
               if (this.DTMSurfaceReader != null && gvfNetwork != null)
               {
                  gvfNetwork.ReverseDTMGroundPointsForConduitsWithStartAndStopReverted();
                  dtmGroundPointsReversed = true;
               }

               // The network receives the pond route calculator that RunImpl built for this
               // scenario.
               gvfNetwork.SetPondRouteCalculator(PondRouteCalculator);
               GVFNetworkParser networkParser = gvfNetwork.GVFNetworkParser;
               DWParser network = networkParser.DWNetworkParser;

               // Cancellation is polled through the loader twice, after parsing and after the
               // gravity checks, and either poll can throw EngineCancelException.
               engineLoader.CheckEngineLoadingStep();
               if (engineLoader.CancelledByUser)
               {
                  throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
               }

               // A failed parse is still accepted when the parser found no isolated edges and no
               // isolated nodes. Example: 0 isolated edges and 2 isolated nodes leave
               // parsingSuccess false, so the disconnected-element notification is created and the
               // run stops.
               bool parsingSuccess = networkParser.ParsingSuccess;
               if (!parsingSuccess && network.NumberOfIsolatedEdges == 0 && network.NumberOfIsolatedNodes == 0)
               {
                  parsingSuccess = true;
               }

               if (!parsingSuccess)
               {
                  engineLoader.NetworkValidation.CreateDisconnectedElementUserNotification(engineLoader, network);
                  throw new EngineFatalErrorException((IUserNotification[])((ArrayList)engineLoader.ValidationUserNotifications).ToArray(typeof(IUserNotification)));
               }

               //validate loops inside the network
               if (network.ContainsLoop)
               {
                  // Unlike in ValidateScenario, loops are fatal here: one notification per loop,
                  // then EngineFatalErrorException.
                  ValidateLoopsInGravityNetworks(scenario.Id, network, gvfNetwork, engineLoader);
                  throw new EngineFatalErrorException((IUserNotification[])((ArrayList)engineLoader.ValidationUserNotifications).ToArray(typeof(IUserNotification)));
               }

               ((ZendadexConduitValidation)engineLoader.ConduitValidation).ValidateConduitAdverseSlopes(network, (SewerEngineDataLoader)engineLoader, false);
               engineLoader.NetworkValidation.ValidateNodePipeInvertWithBenchingTypeInValidation(engineLoader, gvfNetwork);
               gvfNetwork.HasRationalFlow = false;

               engineLoader.CheckEngineLoadingStep();
               if (engineLoader.CancelledByUser)
               {
                  throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
               }

               // The coordinator computes the gravity and pressure sub-networks, and a false
               // result is treated as a user cancel. Its TimeAnalysisType decides which output
               // reader the result checks use.
               ZendadexSubNetworkCoordinator subNetworkCoordinator = new ZendadexSubNetworkCoordinator(scenario, DomainDataSet, gvfNetwork, m_subNetworks, this, m_licenseProvider);
               subNetworkCoordinator.IsRunningSewerGEMS = true;
               calculationType = (GVFPressureCalculationType)subNetworkCoordinator.TimeAnalysisType;
               bool calculationSuccess = subNetworkCoordinator.RunAllSubNetworkCalculation();
               if (!calculationSuccess)
               {
                  throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
               }

               // Design runs only for plain GVF scenarios in design mode: the designer runs as a
               // single progress task, then DesignResultWriter writes the results, all before the
               // sewer profile is computed.
               if (subNetworkCoordinator.TimeAnalysisType == (int)GVFPressureCalculationType.GVF && subNetworkCoordinator.GvfCalculationType == (int)GVFCalculationType.Design)
               {
                  MultiNetworkProgressIndicator.AddTask(TextManager.Current["GravityNetworkDesign"]);
                  MultiNetworkProgressIndicator.IncrementTask();
                  MultiNetworkProgressIndicator.BeginTask(1);
                  gvfNetwork.Designer.DesignRun(false);
                  MultiNetworkProgressIndicator.IncrementStep();
                  MultiNetworkProgressIndicator.EndTask();

                  Calculations.StormSewer.Design.DesignResultWriter designResultWriter = new Calculations.StormSewer.Design.DesignResultWriter(DomainDataSet, gvfNetwork);
                  designResultWriter.IsStormCADDesign = false;
                  designResultWriter.ProgressIndicator = MultiNetworkProgressIndicator;
                  designResultWriter.WriteDesignResults();
               }

               // While the sewer profile is computed, the attached handlers forward its progress
               // and cancellation to the progress indicator or to the engine events.
               gvfNetwork.SewerProfile();

               if (subNetworkCoordinator.TimeAnalysisType == (int)GVFPressureCalculationType.GVF && subNetworkCoordinator.GvfCalculationType == (int)GVFCalculationType.Design)
               {
                  gvfNetwork.ClearNodeElementUpstreamPipeAndNodeList();
               }

               // In analysis mode the designer still checks the computed results, and in either
               // mode its warning list becomes notifications.
               if (gvfNetwork.CalcOption.RunMode == RunMode.Analysis)
               {
                  gvfNetwork.Designer.ValidateAnalysisResults();
               }

               ((SewerEngineDataLoader)engineLoader).CreateDesignResultsValidationUserNotification(gvfNetwork.Designer.DesignWarningList);

               if (subNetworkCoordinator.PressureDataValidationUserNotificationList.Count > 0)
               {
                  ((ArrayList)engineLoader.ValidationUserNotifications).AddRange(subNetworkCoordinator.PressureDataValidationUserNotificationList);
               }

               // Both result checks read the output file just written, using the time-series
               // readers for GVFAndHH and the single-step readers otherwise.
               ValidateManholeRENDATIAHigherThanPressurePipeCrown(scenario.Id, calculationType, gvfOutputFileName, engineLoader.ValidationUserNotifications);
               ValidatePondResults(scenario.Id, gvfNetwork, calculationType, gvfOutputFileName, engineLoader.ValidationUserNotifications);

               // RunImpl treats any entry in the returned list as a warning for the scenario
               // status.
               return engineLoader.ValidationUserNotifications;
            }
            catch (ArgumentOutOfRangeException outOfRangeException)
            {
               // An out-of-range argument during loading is reported as an invalid element
               // reference. The exception's ActualValue, when present, is cast to int and used as
               // the element id, otherwise -1.
               int invalidElementId = -1;
               if (outOfRangeException.ActualValue != null)
               {
                  invalidElementId = (int)outOfRangeException.ActualValue;
               }
               IUserNotification outOfRangeNotification = new CalculationUserNotification((int)DomainElementType.NetworkInputData, NotificationLevel.Error,
                  MessageKeys.InvalidElementIdReference.ToString(), "HydraulicsValidationSource", invalidElementId, string.Empty, scenario.Id);
               engineLoader.ValidationUserNotifications.Add(outOfRangeNotification);
               throw new EngineFatalErrorException((IUserNotification[])((ArrayList)engineLoader.ValidationUserNotifications).ToArray(typeof(IUserNotification)));
            }
         }
         finally
         {
            // The non-short-circuit & evaluates both sides, and the reversal is repeated only when
            // the try set dtmGroundPointsReversed.
            if ((gvfNetwork != null && this.DTMSurfaceReader != null) & dtmGroundPointsReversed)
            {
               gvfNetwork.ReverseDTMGroundPointsForConduitsWithStartAndStopReverted();
            }

            // Removing a handler that was never added leaves the event unchanged, so these lines
            // also run after a throw that came before the handlers were attached.
            gvfNetwork.SewerProfileStarted -= new EventHandler(Network_SewerProfileStarted);
            gvfNetwork.SewerProfileProgress -= new GVFCalculationProgressDelegate(Network_SewerProfileProgress);
            gvfNetwork.SewerProfileFinished -= new EventHandler(Network_SewerProfileFinished);

            if (engineLoader != null)
            {
               engineLoader.Dispose();
            }

            // The aborted flag is read before Done is called. A true value deletes the partial
            // output file and throws EngineCancelException, which replaces any exception already
            // leaving the try.
            bool isAborted = MultiNetworkProgressIndicator.IsAborted;
            MultiNetworkProgressIndicator.Done();
            if (isAborted)
            {
               if (System.IO.File.Exists(gvfOutputFileName))
               {
                  System.IO.File.Delete(gvfOutputFileName);
               }
               throw new EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
            }

            // Raised again on every exit that gets past the abort check; listeners already
            // received EngineSimulationFinished after the data load.
            OnEngineSimulationFinished(EventArgs.Empty);
         }
      }

      /// <summary>
      /// Checks pumps first, then variable speed pump batteries, adding both sets of findings to
      /// the same list.
      /// </summary>
      private void ValidateConnectivity(IDomainDataSet dataSet, int scenarioId, IList userNotificationList)
      {
         ValidatePumpOrVSPBConnectedLinks(DomainElementType.PumpElementManager, dataSet, scenarioId, userNotificationList);
         ValidatePumpOrVSPBConnectedLinks(DomainElementType.VariableSpeedPumpBatteryElementManager, dataSet, scenarioId, userNotificationList);
      }

      /// <summary>
      /// For each element of the given type that is active in the scenario's topology, every
      /// incoming and outgoing link that is not a pressure pipe gets one error naming that link.
      /// Example: an active pump between a pressure pipe and a conduit yields one error, for the
      /// conduit.
      /// </summary>
      private void ValidatePumpOrVSPBConnectedLinks(DomainElementType elementType, IDomainDataSet dataSet, int scenarioId, IList userNotificationList)
      {
         IDomainElementManager elementManager = dataSet.DomainElementManager((int)elementType);
         IField pumpIsActiveBridgingField = elementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         HmIDCollection pumpIds = elementManager.ElementIDs();

         foreach (int id in pumpIds)
         {
            if ((bool)pumpIsActiveBridgingField.GetValue(id))
            {
               //check link connectivity
               HmIDCollection incomingLinkIds = ((IDomainDataSetSearch)dataSet).GetIncomingLinkIDsToNode(id);
               HmIDCollection outcomingLinkIds = ((IDomainDataSetSearch)dataSet).GetOutcomingLinkIDsFromNode(id);
               incomingLinkIds.AddRange(outcomingLinkIds);

               foreach (int linkId in incomingLinkIds)
               {
                  int linkElementTypeID = dataSet.DomainElementTypeID(linkId);
                  if (linkElementTypeID != (int)DomainElementType.PressurePipeElementManager)
                  {
                     var userNotification = new CalculationUserNotification(linkElementTypeID, NotificationLevel.Error, MessageKeys.PumpOrVSPAWithNonPipeLink.ToString(), "HydraulicsValidationSource", linkId, string.Empty, scenarioId);
                     userNotificationList.Add(userNotification);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Adds one information note per variable speed pump that does not ignore on/off elevations,
      /// filed under the battery element type with an empty source. Because it is not an Error, the
      /// error checks in RunScenario let the run continue.
      /// </summary>
      private void ValidateVSPBIgnoreOnOffElevation(IDomainDataSet dataSet, int scenarioId, IList userNotificationList)
      {
         var ignoreOnOffElevationsField = dataSet.FieldManager.DomainElementField("Operational_IgnoreOnOffElevations", (int)AlternativeType.OperationalAlternative, (int)DomainElementType.PumpElementManager);
         var isVsfpField = dataSet.FieldManager.DomainElementField("Physical_IsVariableSpeedPump", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PumpElementManager);
         var pumpIds = dataSet.DomainElementManager((int)DomainElementType.PumpElementManager).ElementIDs();

         foreach (var id in pumpIds) 
         {
            if ((bool)isVsfpField.GetValue(id) && !(bool)ignoreOnOffElevationsField.GetValue(id))
            {
               IUserNotification userNotification = new CalculationUserNotification((int)DomainElementType.VariableSpeedPumpBatteryElementManager,
                  NotificationLevel.Information,
                  MessageKeys.PumpIgnoreOnOffElevationValueChange.ToString(),
                  string.Empty,
                  id,
                  string.Empty,
                  scenarioId);
               userNotificationList.Add(userNotification);
            }
         }
      }

      /// <summary>
      /// Hook for derived engines to add unsupported-element findings; this class adds none.
      /// Error-level findings from it stop validation and runs before any network is built.
      /// </summary>
      protected virtual void ValidateUnsupportedElementsForGVFEngine(IDomainDataSet dataSet, int scenarioId, IList userNotificationList)
      {
      }

      /// <summary>
      /// Percentage of load steps done, by integer division, with the counter capped at
      /// m_totalSteps. Example: 3 of 11 gives 300 / 11 = 27, and a 14th call is capped to 11 and
      /// gives 100.
      /// </summary>
      private int GetCurrentPercentStep()
      {
         if (m_currentStep > m_totalSteps)
         {
            m_currentStep = m_totalSteps;
         }

         return (m_currentStep * 100) / m_totalSteps;
      }

      /// <summary>
      /// Adds one error per loop the parser found, naming a node of the loop's first edge.
      /// </summary>
      private void ValidateLoopsInGravityNetworks(int scenarioId, DWParser dwParser, GVFNetwork network, IEngineDataLoader engineLoader)
      {
         for (int i = 0; i < dwParser.NumberOfLoops; i++)
         {
            Calculations.Dynamic.IHBranch loop = dwParser.GetLoop(i);
            int edgeId = loop.GetEdgeID(0);
            GVFConduit gvfConduit = GetGVFConduit(network, edgeId);

            // The start node is reported unless the stop invert is higher by at least SmallValue.
            // Example: start 100.0 and stop 100.000005 reports the start node, while start 99.0
            // and stop 100.0 reports the stop node.
            double startInvert = gvfConduit.StartInvertElevation;
            double stopInvert = gvfConduit.StopInvertElevation;
            int problemNodeID;
            // report the higher node of the first looped conduit
            if (startInvert + ZendadexNumericEngine.SmallValue > stopInvert)
            {
               problemNodeID = gvfConduit.StartNodeID;
            }
            else
            {
               problemNodeID = gvfConduit.StopNodeID;
            }

            IUserNotification userNotification = new CalculationUserNotification((int)DomainElementType.NetworkInputData, NotificationLevel.Error, MessageKeys.GravityNetworkLooped.ToString(), "HydraulicsValidationSource", problemNodeID, string.Empty, scenarioId);
            engineLoader.ValidationUserNotifications.Add(userNotification);
         }
      }

      /// <summary>
      /// Adds one error per link, whose message arguments are the upstream and downstream
      /// description strings ConduitValidation builds from the link's start and stop node ids.
      /// </summary>
      private void ValidateLinkWithSameStartStopNode(int scenarioId, IDomainDataSet domainDataSet, HmIDCollection linkIds, IList userNotificationList)
      {
         for (int j = 0; j < linkIds.Count; j++)
         {
            int linkId = linkIds[j];
            int startNodeId = (int)domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID",
               (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager).GetValue(linkId);
            int stopNodeId = (int)domainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID",
               (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager).GetValue(linkId);

            string upstreamElementInfoString = string.Empty;
            string downstreamElementInfoString = string.Empty;

            Calculations.StormSewer.Validation.ConduitValidation.GetLoopedLinkStartAndStopNodeInfoString(domainDataSet, linkId, startNodeId, stopNodeId,
                        ref upstreamElementInfoString, ref downstreamElementInfoString);

            IUserNotification userNotification = new CalculationUserNotification(domainDataSet.DomainElementTypeID(linkId), NotificationLevel.Error, MessageKeys.LinkStartNodeAndStopNodeSame.ToString(),
               "HydraulicsValidationSource", linkId, string.Empty, scenarioId, new object[] { upstreamElementInfoString, downstreamElementInfoString});
            userNotificationList.Add(userNotification);
         }
      }

      /// <summary>
      /// Adds one error per pressure pipe, filed under the pressure pipe type with the pipe's id.
      /// </summary>
      private void ValidatePressurePipeConnectToBoundaryElementTypeOutfall(int scenarioId, IDomainDataSet domainDataSet, HmIDCollection pressurePipeIds, IList userNotificationList)
      {
         for (int j = 0; j < pressurePipeIds.Count; j++)
         {
            int pressurePipeId = pressurePipeIds[j];

            IUserNotification userNotification = new CalculationUserNotification((int)DomainElementType.PressurePipeElementManager, NotificationLevel.Error, MessageKeys.PressurePipeConnectedToBoundaryElementTypeOutfall.ToString(),
               "HydraulicsValidationSource", pressurePipeId);
            userNotificationList.Add(userNotification);
         }
      }

      /// <summary>
      /// Stops at the first tap node that exists and is active: it adds that one error and throws
      /// EngineFatalErrorException carrying the whole list, including entries added before this
      /// call. Missing or inactive tap nodes add nothing.
      /// </summary>
      private void ValidateTapNodeReferencePressurePipe(int scenarioId, HmIDCollection tapNodes, IList userNotificationList)
      {
         foreach (int tapNode in tapNodes)
         {
            IField activeTopologyIsActiveField = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "TapNode");
            //Check if the TapNode is existing in the current scenario active topology.
            if (DomainDataSet.Exists(tapNode))
            {
               bool isActive = (bool)activeTopologyIsActiveField.GetValue(tapNode);
               if (isActive)
               {
                  IUserNotification notification = new CalculationUserNotification((int)DomainElementType.TapNodeElementManager, NotificationLevel.Error, MessageKeys.TapNodeReferencePressurePipe.ToString(),
                     "HydraulicsValidationSource", tapNode);
                  userNotificationList.Add(notification);
                  throw new EngineFatalErrorException((IUserNotification[])((ArrayList)userNotificationList).ToArray(typeof(IUserNotification)));
               }
            }
         }
      }

      /// <summary>
      /// Searches the network's pipe list in order by HmiID and returns null when no conduit has
      /// that id.
      /// </summary>
      private GVFConduit GetGVFConduit(GVFNetwork network, int conduitId)
      {
         for (int i = 0; i < network.PipeList.Count; i++)
         {
            GVFConduit gvfConduit = (GVFConduit)network.PipeList[i];
            if (gvfConduit.HmiID == conduitId)
            {
               return gvfConduit;
            }
         }
         return null;
      }

      /// <summary>
      /// Warns once for each outfall with a fixed boundary type that has more than one conduit
      /// among its edges; other link types are not counted. Example: edges conduit, pressure pipe,
      /// conduit give one warning at the second conduit, and the edge loop stops there.
      /// </summary>
      private void ValidateMultipleConduitConnectedToOutfall(int scenarioId, IList boundaryNodes,
         HmiNetwork zendadexNetwork, IDomainDataSet domainDataSet,
         IEngineDataLoader engineLoader)
      {
         for (int boundaryNodeIndex = 0; boundaryNodeIndex < boundaryNodes.Count; boundaryNodeIndex++)
         {
            GVFBoundary boundaryNode = (GVFBoundary)boundaryNodes[boundaryNodeIndex];

            //only check those outfall which link to 1 boundary node
            if (boundaryNode.aBoundaryType == BoundaryConditionTypeEnum.Fixed)
            {
               int outfallId = boundaryNode.HmiID;
               HmIDCollection edgeIds = zendadexNetwork.GetAllEdgesOfVertex(outfallId);
               bool hasConduit = false;
               for (int edgeIndex = 0; edgeIndex < edgeIds.Count; edgeIndex++)
               {
                  int id = edgeIds[edgeIndex];
                  if (domainDataSet.DomainElementTypeID(id) == (int)DomainElementType.ConduitElementManager)
                  {
                     if (!hasConduit)
                     {
                        hasConduit = true;
                     }
                     else
                     {
                        IUserNotification cuserNotification = new CalculationUserNotification((int)DomainElementType.NetworkInputData, NotificationLevel.Warning, MessageKeys.MultipleConduitConnectedToOutfall.ToString(), "HydraulicsValidationSource", outfallId, string.Empty, scenarioId);
                        engineLoader.ValidationUserNotifications.Add(cuserNotification);
                        break;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Reads the output file and warns about overflowing manholes. GVFAndHH results use the EPS
      /// reader and the hydraulic step count from its header; other results use the single-step
      /// reader, and the count stays 0.
      /// </summary>
      public void ValidateManholeOverflow(GVFPressureCalculationType calculationType, string gvfOutputFileName,
          int scenarioId, IList userNotificationList)
      {
         GravityOutputReaderBase outputReader;

         if (calculationType == GVFPressureCalculationType.GVFAndHH)
         {
            outputReader = new SewerGravityEPSOutputReader();
         }
         else
         {
            outputReader = new SewerGravityOutputReader();
         }

         outputReader.Open(gvfOutputFileName);

         int numOfHydraulicSteps = 0;
         if (calculationType == GVFPressureCalculationType.GVFAndHH)
         {
            numOfHydraulicSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
         }

         IDictionary gravityNodeIdToIndexMap = outputReader.Header.GravityNodeIdToIndexMap;
         IDictionaryEnumerator enumerator = gravityNodeIdToIndexMap.GetEnumerator();
         // Only node ids present in the output's gravity node map are examined, and only the
         // manholes among them.
         while (enumerator.MoveNext())
         {
            int nodeId = (int)enumerator.Key;

            if (DomainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.ManholeElementManager)
            {
               ValidateOneNodeOverflow(nodeId, calculationType, outputReader, scenarioId, numOfHydraulicSteps, userNotificationList);
            }
         }

         outputReader.Close();
      }

      /// <summary>
      /// For EPS results, the last step's EverOverflowing flag is read first, and only a 1 there
      /// leads to reading IsOverflowing for every step, with one warning per overflowing step.
      /// Example: 4 steps flagged 0, 1, 1, 0 give warnings for steps 1 and 2. For single-step
      /// results, one IsOverflowing value at step 0 gives at most one warning.
      /// </summary>
      private void ValidateOneNodeOverflow(int nodeId, GVFPressureCalculationType calculationType, GravityOutputReaderBase outputReader,
          int scenarioId, int numOfHydraulicSteps, IList userNotificationList)
      {
         if (calculationType == GVFPressureCalculationType.GVFAndHH)
         {
            int overflowingResult = ((SewerGravityEPSOutputReader)outputReader).GetInt32Result(
                numOfHydraulicSteps - 1, ElementResultType.GravityNode, nodeId,
                "BasicOverflowingResults_EverOverflowing");

            if (overflowingResult == 1)
            {
               int[] overFlows = ((SewerGravityEPSOutputReader)outputReader).GetInt32sOverTime(ElementResultType.GravityNode, nodeId,
                   "BasicOverflowingResults_IsOverflowing");
               for (int timeStepIndex = 0; timeStepIndex < numOfHydraulicSteps; timeStepIndex++)
               {
                  if (overFlows[timeStepIndex] == 1)
                  {
                     IUserNotification userNotification = new CalculationUserNotification(
                         (int)DomainElementType.NetworkInputData, NotificationLevel.Warning,
                         MessageKeys.ManholeOverflow.ToString(), "HydraulicResults", nodeId,
                         string.Empty, scenarioId, new object[] { }, new Unit[] { }, new string[] { }, timeStepIndex);
                     userNotificationList.Add(userNotification);
                  }
               }
               return;
            }
         }
         else
         {
            if (DomainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.ManholeElementManager)
            {
               int overflowingResult = ((SewerGravityOutputReader)outputReader).GetInt32Result(0, ElementResultType.GravityNode, nodeId, "BasicOverflowingResults_IsOverflowing");
               if (overflowingResult == 1)
               {
                  IUserNotification userNotification = new CalculationUserNotification(
                      (int)DomainElementType.NetworkInputData, NotificationLevel.Warning,
                      MessageKeys.ManholeOverflow.ToString(), "HydraulicResults", nodeId,
                      string.Empty, scenarioId);
                  userNotificationList.Add(userNotification);
               }
            }

         }
      }

      /// <summary>
      /// Walks the network's node list, casting each node to GVFManhole, and checks only ponds that
      /// have an outlet. A pond can get two warnings: one when its computed elevation is below its
      /// BenchingCorrectionFactor, and one when its out invert is above the computed outlet
      /// structure elevation. The output reader is opened before the loop and closed in finally.
      /// </summary>
      private void ValidatePondResults(int scenarioId, GVFNetwork gvfNetwork, GVFPressureCalculationType calculationType, string gvfOutputFileName,
          IList userNotificationList)
      {
         GravityOutputReaderBase outputReader;

         if (calculationType == GVFPressureCalculationType.GVFAndHH)
         {
            outputReader = new SewerGravityEPSOutputReader();
         }
         else
         {
            outputReader = new SewerGravityOutputReader();
         }

         outputReader.Open(gvfOutputFileName);
         try
         {
            int nodeCount = gvfNetwork.NodeList.Count;
            for (int i = 0; i < nodeCount; i++)
            {
                GVFManhole gvfNode = (GVFManhole)gvfNetwork.NodeList[i];
                if (gvfNode.IsPond && gvfNode.HasPondOutlet)
                {
                   double eltop = gvfNode.ComputedElevation;
                   double benching = gvfNode.BenchingCorrectionFactor;
                   if (eltop < benching)
                   {
                      IUserNotification userNotification = new CalculationUserNotification(
                          (int)DomainElementType.NetworkInputData, NotificationLevel.Warning,
                          MessageKeys.PondTopElevationLessThanWaterLevel.ToString(), "HydraulicsValidationSource", gvfNode.HmiID,
                          44034.ToString(), scenarioId);
                      userNotificationList.Add(userNotification);
                   }

                   double invert = gvfNode.OutInvertElevation;
                   double stsElev = gvfNode.ComputedPondOutletStructureElevation;
                   // Double.Equals, unlike ==, treats NaN as equal to NaN, so a pond whose outlet
                   // structure elevation is NaN is skipped. Example: invert 101.2 and structure
                   // 100.8 give a warning showing both values in feet with the manhole invert
                   // field's formatter.
                   if (!stsElev.Equals(Double.NaN) && invert > stsElev)
                   {
                      IDomainField invertElevation = (IDomainField)DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("Physical_InvertElevation", "Physical");
                      IUserNotification userNotification = new CalculationUserNotification(
                          (int)DomainElementType.PondElementManager, NotificationLevel.Warning,
                          MessageKeys.PondOutletLinkRefersToBadInvertElevation.ToString(), "HydraulicsValidationSource", gvfNode.HmiID,
                          44034.ToString(), scenarioId, new object[] { stsElev, invert }, new Unit[] { Unit.Feet, Unit.Feet },
                          new string[] { invertElevation.FieldType.NumericFormatterName, invertElevation.FieldType.NumericFormatterName }, 0);
                      userNotificationList.Add(userNotification);
                   }
                }
            }
        }
        finally
        {
            outputReader.Close();
        }
      }


      /// <summary>
      /// For each active pressure pipe, the stop node is used if it is a manhole, otherwise the
      /// start node if that is a manhole. A warning is added at the first output time step where
      /// that manhole's HydraulicGradeLineIn result exceeds the pipe crown plus SmallValue.
      /// </summary>
      private void ValidateManholeRENDATIAHigherThanPressurePipeCrown(int scenarioId, GVFPressureCalculationType calculationType, string gvfOutputFileName,
         IList userNotificationList)
      {
         GravityOutputReaderBase outputReader;

         if (calculationType == GVFPressureCalculationType.GVFAndHH)
         {
            outputReader = new SewerGravityEPSOutputReader();
         }
         else
         {
            outputReader = new SewerGravityOutputReader();
         }

         outputReader.Open(gvfOutputFileName);
         try
         {
            var dataSet = ResultDataConnection.DomainDataSet;
            IDomainElementManager pipeManager = dataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);
            //In the link manager, we only need to find one pressure pipe.
            //For the pressure pips connected to two manholes, just find one that meets the criteria.
            IField linkActivatedInCurrentScenario = pipeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            FilterContextCollection contexts = new FilterContextCollection();
            contexts.Add(linkActivatedInCurrentScenario, ComparisonOperator.EqualTo, true);
            HmIDCollection tempPressurePipeIds1 = null;
            HmIDCollection tempPressurePipeIds = null;
            try
            {
                // The selected ids are copied before the selection is disposed, so the copy stays
                // usable after the finally block.
                tempPressurePipeIds1 = (HmIDCollection)pipeManager.SelectElementIDs(new SortContextCollection(), contexts);
                tempPressurePipeIds = new HmIDCollection(tempPressurePipeIds1);
            }
            finally
            {
                DisposeLibrary.SafeDispose<HmIDCollection>(ref tempPressurePipeIds1);
            }

            IField startNodeField = pipeManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeField = pipeManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            // Start and stop node ids of all the pipes are fetched in two batch reads; a missing
            // or non-integer entry makes the loop skip that pipe.
            IDictionary startNodes = startNodeField.GetValues(tempPressurePipeIds);
            IDictionary stopNodes = stopNodeField.GetValues(tempPressurePipeIds);

            for (int i = 0; i < tempPressurePipeIds.Count; i++)
            {
               int id = tempPressurePipeIds[i];

               //find the structure id and the stop node id
               //m0 - p1 - m2, p1 stop == m0 or p2 stop == m2
               object tempStopNodeIdObject = stopNodes[id];
               // A pipe whose stop node is missing or not an int is skipped even if its start node
               // is a manhole.
               if (tempStopNodeIdObject == null || !(tempStopNodeIdObject is int))
               {
                  continue;
               }
               int stopNodeId = (int)stopNodes[id];
               int manholeId;
               if (dataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.ManholeElementManager)
               {
                  manholeId = stopNodeId;
               }
               else
               {
                  tempStopNodeIdObject = startNodes[id];
                  //the node is null for invalid pressure pipe
                  if (tempStopNodeIdObject == null || !(tempStopNodeIdObject is int))
                  {
                     continue;
                  }
                  int startNodeId = (int)startNodes[id];
                  if (dataSet.DomainElementTypeID(startNodeId) != (int)DomainElementType.ManholeElementManager)
                  {
                     continue;
                  }

                  manholeId = startNodeId;
               }

               // Example: a crown of 101.5 and results 100.9, 101.50001, 101.6. The middle value
               // is not above 101.50001 but the last one is, so one warning is added at step 2 and
               // the time step loop stops.
               double pressurePipeCrownElevation = GetPressurePipeCrown(id, manholeId, stopNodeId);
               double[] rendatiaInFromManhole = outputReader.GetDoublesOverTime(ElementResultType.GravityNode, manholeId,
                   "GVFGravityNodeResults_HydraulicGradeLineIn");
               for (int ts = 0; ts < rendatiaInFromManhole.Length; ts++)
               {
                  double rendatia = rendatiaInFromManhole[ts];
                  if (rendatia > pressurePipeCrownElevation + SmallValue)
                  {
                     IUserNotification userNotification = new CalculationUserNotification(
                         (int)DomainElementType.NetworkInputData, NotificationLevel.Warning,
                         MessageKeys.GVFGravityNodeRENDATIAExceedsPressurePipeCrown.ToString(), "HydraulicResults", manholeId,
                         string.Empty, scenarioId, new object[] { }, new Unit[] { }, new string[] { }, ts);
                     userNotificationList.Add(userNotification);
                     break;
                  }
               }
            }
         }
         finally
         {
            outputReader.Close();
         }
      }

      /// <summary>
      /// The crown is the pipe diameter in feet plus an invert. When the manhole is the pipe's stop
      /// node, Physical_SetInvertToDownstream chooses between the manhole invert and the pipe's
      /// downstream invert; when it is the start node, Physical_SetInvertToUpstream chooses between
      /// the manhole invert and the upstream invert. Example: a 0.5 ft pipe set to a manhole invert
      /// of 100.0 ft gives 100.5.
      /// </summary>
      private double GetPressurePipeCrown(int pressurePipeId, int manholeId, int stopNodeId)
      {
         IField diameterField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("Physical_PipeDiameter",
            (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
         ((IUnitizedField)diameterField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
         double diameter = (double)diameterField.GetValue(pressurePipeId);
         if (manholeId == stopNodeId)
         {
            IField prefDownstreamField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("Physical_SetInvertToDownstream",
         (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
            if ((bool)prefDownstreamField.GetValue(pressurePipeId))
            {
               return diameter + GetManholeInvert(manholeId);
            }
            else
            {
               IField downstreamElevationField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField(
                  "Physical_DownstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
               ((IUnitizedField)downstreamElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
               double downstreamElevation = (double)downstreamElevationField.GetValue(pressurePipeId);
               return diameter + downstreamElevation;
            }
         }
         else
         {
            IField prefDownstreamField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("Physical_SetInvertToUpstream",
         (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
            if ((bool)prefDownstreamField.GetValue(pressurePipeId))
            {
               return diameter + GetManholeInvert(manholeId);
            }
            else
            {
               IField upstreamElevationField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField(
                  "Physical_UpstreamInvert", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressurePipeElementManager);
               ((IUnitizedField)upstreamElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
               double upstreamElevation = (double)upstreamElevationField.GetValue(pressurePipeId);
               return diameter + upstreamElevation;
            }
         }
      }

      /// <summary>
      /// Reads the manhole invert with the field's working unit set to feet, matching the units
      /// GetPressurePipeCrown uses.
      /// </summary>
      private double GetManholeInvert(int manholeId)
      {
         IField invertElevationField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
            (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ManholeElementManager);
         ((IUnitizedField)invertElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
         return (double)invertElevationField.GetValue(manholeId);
      }

      private void DebugSubNetworkParsing(INumericalEngineInput engineInput)
      {
         ZendadexNetworkBuilder networkBuilder = new ZendadexNetworkBuilder(engineInput.DomainDataSet);
         HmiNetwork ZendadexNetwork = networkBuilder.CreateNetwork();

         HmiZendadexSubNetworks subNetworks = new HmiZendadexSubNetworks(ZendadexNetwork);
         subNetworks.CreateSubNetworks();
         int numberOfSubNetworks = subNetworks.NumberOfSubNetworks;
         for (int i = 0; i < numberOfSubNetworks; i++)
         {
            HmiZendadexSubNetwork subNetwork = subNetworks.GetSubNetwork(i);
            WriteSubNetworkInfo(subNetwork);
         }
      }
      /// <summary>
      /// IList counterpart of the overload above; an empty list returns false because the loop body
      /// never runs.
      /// </summary>
      private bool CheckIfThereIsErrorUserNotification(IList userNotificationList)
      {
         int total = userNotificationList.Count;
         for (int i = 0; i < total; ++i)
         {
            IUserNotification errorNotification = (IUserNotification)userNotificationList[i];
            if (errorNotification.Level == NotificationLevel.Error)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Validates each pond that is active in the scenario's topology with the pond route
      /// calculator, then appends all of the calculator's Messages to the list. The id selection is
      /// disposed on every exit.
      /// </summary>
      private void ValidatePonds(IPondRouteCalculator pondRouteCalculator, IList userNotificationList)
      {
         IDomainElementManager pondManager = DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager);
         IField pondIsActiveField = pondManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         FilterContextCollection contexts = new FilterContextCollection();
         contexts.Add(pondIsActiveField, ComparisonOperator.EqualTo, true);
         HmIDCollection pondIds = null;
         try
         {
            pondIds = (HmIDCollection)pondManager.SelectElementIDs(new SortContextCollection(), contexts);
            for (int i = 0; i < pondIds.Count; i++)
            {
               pondRouteCalculator.Validate(pondIds[i]);
            }
            ((ArrayList)userNotificationList).AddRange(pondRouteCalculator.Messages);
         }
         finally
         {
            DisposeLibrary.SafeDispose<HmIDCollection>(ref pondIds);
         }
      }
      #endregion

      #region Private Development Support Methods

      private void WriteSubNetworkInfo(HmiZendadexSubNetwork subNetwork)
      {
         string title;
         if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
         {
            title = "Gravity SubNetwork";
         }
         else
         {
            title = "Pressure SubNetwork";
         }

         if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
         {
            WriteGravitySubNetworkInfo((HmiZendadexGravitySubNetwork)subNetwork);
         }
         else
         {
            WritePressureSubNetworkInfo((HmiZendadexPressureSubNetwork)subNetwork);
         }
      }

      private void WriteGravitySubNetworkInfo(HmiZendadexGravitySubNetwork gravSubNetwork)
      {
         var tailNode = gravSubNetwork.OutfallNodeList;
         HmIDCollection subNetworkNodes = gravSubNetwork.SubNetworkNodes;
         HmIDCollection subNetworkEdges = gravSubNetwork.SubNetworkEdges;
         WriteElementIds(subNetworkNodes);
         WriteElementIds(subNetworkEdges);
         WriteElementIds(tailNode);
      }

      private void WritePressureSubNetworkInfo(HmiZendadexPressureSubNetwork pressSubNetwork)
      {
         HmIDCollection connectedGravityNodes = pressSubNetwork.ConnectedGravityNodes;
         HmIDCollection subNetworkNodes = pressSubNetwork.SubNetworkNodes;
         HmIDCollection subNetworkEdges = pressSubNetwork.SubNetworkEdges;
         WriteElementIds(subNetworkNodes);
         WriteElementIds(subNetworkEdges);
         WriteElementIds(connectedGravityNodes);
      }

      private void WriteElementIds(HmIDCollection ids)
      {
         int idsCount = ids.Count;
         for (int i = 0; i < idsCount; i++)
         {
         }
      }
      #endregion

      #region Find Element Methods

      /// <summary>
      /// The element's type decides which sub-networks are searched: pressure junctions, wet wells,
      /// pressure pipes and pumps are looked up among pressure sub-networks, anything else among
      /// gravity ones. Returns the index of the first matching sub-network whose nodes, then edges,
      /// contain the id, or -1 when none does or when any step throws, since the empty catch
      /// swallows every exception.
      /// </summary>
      private int FindElementID(HmiZendadexSubNetworks subNetworks, int elementId)
      {
         try
         {
            HmiZendadexSubNetworkTypes subNetworkType;
            DomainElementType type = (DomainElementType)DomainDataSet.DomainElementTypeID(elementId);
            if (type == DomainElementType.PressureJunctionElementManager || type == DomainElementType.WetWellElementManager
                || type == DomainElementType.PressurePipeElementManager || type == DomainElementType.PumpElementManager)
            {
               subNetworkType = HmiZendadexSubNetworkTypes.PressureSubNetwork;
            }
            else
            {
               subNetworkType = HmiZendadexSubNetworkTypes.GravitySubNetwork;
            }

            for (int subNetIndex = 0; subNetIndex < subNetworks.NumberOfSubNetworks; subNetIndex++)
            {
               HmiZendadexSubNetwork subNetwork = subNetworks.GetSubNetwork(subNetIndex);
               if (subNetwork.SubNetworkType == subNetworkType)
               {
                  for (int i = 0; i < subNetwork.SubNetworkNodes.Count; i++)
                  {
                     if (subNetwork.SubNetworkNodes[i] == elementId)
                     {
                        return subNetIndex;
                     }
                  }
                  for (int j = 0; j < subNetwork.SubNetworkEdges.Count; j++)
                  {
                     if (subNetwork.SubNetworkEdges[j] == elementId)
                     {
                        return subNetIndex;
                     }
                  }
               }
            }
         }
         catch
         { }
         return -1;
      }

      /// <summary>
      /// Marks the sewer nodes that pressure sub-networks connect to as receiving pumped flow. The
      /// connected gravity node ids of all pressure sub-networks are gathered into a Hashtable used
      /// as a set. Each GVFSewerNode whose HmiID is in that set gets HasPumpedFlow = true, and
      /// other nodes are left as they were rather than set to false.
      /// </summary>
      private void SetSewerNodeHasPumpedFlowProperty(HmiZendadexSubNetworks subNetworks, IList sewerNodes)
      {
         int numberOfSubNetworks = subNetworks.NumberOfSubNetworks;
         IDictionary hasPumpedFlowNodes = new Hashtable(numberOfSubNetworks);

         for (int index = 0; index < numberOfSubNetworks; index++)
         {
            HmiZendadexSubNetwork subNetwork = subNetworks.GetSubNetwork(index);
            if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.PressureSubNetwork)
            {
               HmiZendadexPressureSubNetwork pressureSubNetwork = (HmiZendadexPressureSubNetwork)subNetwork;
               HmIDCollection connectedNodes = pressureSubNetwork.ConnectedGravityNodes;

               foreach (int connectedNode in connectedNodes)
               {
                  if (!hasPumpedFlowNodes.Contains(connectedNode))
                  {
                     hasPumpedFlowNodes.Add(connectedNode, true);
                  }
               }
            }
         }

         if (sewerNodes != null)
         {
            int sewerNodesCount = sewerNodes.Count;
            for (int i = 0; i < sewerNodesCount; i++)
            {
               GVFSewerNode sNode = (GVFSewerNode)sewerNodes[i];
               int hmiID = sNode.HmiID;
               if (hasPumpedFlowNodes.Contains(hmiID))
               {
                  sNode.HasPumpedFlow = true;
               }
            }
         }
      }
      #endregion

      #region Properties

      private EngineAdapter EngineAdapter
      {
         get
         {
            if (m_engineAdapter == null)
            {
               m_engineAdapter = new EngineAdapter();
               if (m_licenseProvider != null)
               {
               m_engineAdapter.SetLicensingInfo(m_licenseProvider, FeatureTrackingGUIDs.AnalysisCompute);
               }
               else
               {
                  m_engineAdapter.SetLicensingInfo(m_license, FeatureTrackingGUIDs.AnalysisCompute);
               }
            }
            return m_engineAdapter;
         }
      }

      private IField LabelField
      {
         get
         {
            if (m_labelField == null)
            {
               m_labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
            }
            return m_labelField;
         }
      }

      /// <summary>
      /// Each raiser checks for subscribers first, so raising an event with none attached does
      /// nothing.
      /// </summary>
      protected void OnEngineLoadStarted(EventArgs e)
      {
         if (EngineLoadStarted != null)
         {
            EngineLoadStarted(this, e);
         }
      }

      protected void OnEngineLoadFinished(EventArgs e)
      {
         if (EngineLoadFinished != null)
         {
            EngineLoadFinished(this, e);
         }
      }

      protected void OnEngineSimulationStarted(EventArgs e)
      {
         if (EngineSimulationStarted != null)
         {
            EngineSimulationStarted(this, e);
         }
      }

      protected void OnEngineSimulationFinished(EventArgs e)
      {
         if (EngineSimulationFinished != null)
         {
            EngineSimulationFinished(this, e);
         }
      }

      protected void OnEngineResultsPersistStarted(EventArgs e)
      {
         if (EngineResultsPersistStarted != null)
         {
            EngineResultsPersistStarted(this, e);
         }
      }

      protected void OnEngineResultsPersistFinished(EventArgs e)
      {
         if (EngineResultsPersistFinished != null)
         {
            EngineResultsPersistFinished(this, e);
         }
      }

      protected void OnEngineLoadStepStarted(EngineLoadStepStartedEventArgs e)
      {
         if (EngineLoadStepStarted != null)
         {
            EngineLoadStepStarted(this, e);
         }
      }

      protected void OnEngineLoadProgress(EngineLoadProgressEventArgs e)
      {
         if (EngineLoadProgress != null)
         {

            EngineLoadProgress(this, e);
         }
      }

      /// <summary>
      /// Load status updates arrive as step-started events, so UpdateLoadStatus and
      /// OnEngineLoadStepStarted reach the same handlers.
      /// </summary>
      protected void OnUpdateLoadStatus(EngineLoadStepStartedEventArgs e)
      {
         OnEngineLoadStepStarted(e);
      }

      private void OnEngineSimulationStep(EngineLoadProgressEventArgs e)
      {
         if (EngineSimulationStep != null)
         {
            EngineSimulationStep(this, e);
         }
      }

      /// <summary>
      /// The GVF network passes the maximum step count as the sender. With a progress indicator
      /// set, this opens a ComputingSewerProfile task of that many steps; otherwise it raises
      /// EngineSimulationStarted. The indicator starts as a NullProgressIndicator, so the event
      /// path is taken only after a caller sets it to null.
      /// </summary>
      private void Network_SewerProfileStarted(object maxProgressStepCount, EventArgs e)
      {
         if (MultiNetworkProgressIndicator != null)
         {
            MultiNetworkProgressIndicator.AddTask(TextManager.Current["ComputingSewerProfile"]);
            MultiNetworkProgressIndicator.IncrementTask();
            MultiNetworkProgressIndicator.BeginTask((int)maxProgressStepCount);
         }
         else
         {
            OnEngineSimulationStarted(e);
         }
      }

      /// <summary>
      /// Turns each profile progress report into one indicator step, or into an
      /// EngineSimulationStep event carrying the EPS time and progress. It writes the abort or
      /// cancel flag back into e.IsCancelled so the profile calculation can stop.
      /// </summary>
      private void Network_SewerProfileProgress(GVFCalculationProgressEventArgs e)
      {
         if (MultiNetworkProgressIndicator != null)
         {
            MultiNetworkProgressIndicator.IncrementStep();
            e.IsCancelled = MultiNetworkProgressIndicator.IsAborted;
         }
         else
         {
            EngineLoadProgressEventArgs eventArgs = new EngineLoadProgressEventArgs();
            eventArgs.EPSTime = e.Time;
            eventArgs.Progress = e.Progress;
            OnEngineSimulationStep(eventArgs);
            e.IsCancelled = eventArgs.IsCanceled;
         }
      }

      /// <summary>
      /// Ends the indicator task, or raises EngineSimulationFinished when no indicator is set.
      /// </summary>
      private void Network_SewerProfileFinished(object sender, EventArgs e)
      {
         if (MultiNetworkProgressIndicator != null)
         {
            MultiNetworkProgressIndicator.EndTask();
         }
         else
         {
            OnEngineSimulationFinished(e);
         }
      }

      /// <summary>
      /// Passed to each HydrologyHydraulicsRunner built in Validate and RunImpl.
      /// </summary>
      public object OwnerWindow
      {
         get { return m_objectOwnerWindow; }
         set { m_objectOwnerWindow = value; }
      }

      /// <summary>
      /// Decides whether hydrology is reused or computed, and returns false to skip the hydraulic
      /// run. With no runner it passes. With no stored results it computes them; with stored
      /// results it calls CheckHydrology and recomputes when that returns false or
      /// ComputeHydrologyOverride is set. An EngineWarningsException from Calculate counts as
      /// success, and the final return also fails when the process was cancelled.
      /// </summary>
      private bool RunHydrology(IScenario ascenario, HydrologyHydraulicsRunner hhRunner, IList userNotificationsList)
      {
         if (hhRunner == null)
         {
            return true;
         }
         bool bPassed = true;

         // check the hydrology
         bool bFoundHydrologyResults = hhRunner.CatchmentCalculator.HasHydrologyResults();

         bool invalidHydroFromFile = false;
         bool hasValidFileBasedHydrology = false;

         // Stored results with ComputeHydrology off are checked first, and a true result returns
         // at once. Example: with stored results, ComputeHydrology false and CheckHydrology false,
         // hasValidFileBasedHydrology becomes true, so the later branch skips the second check and
         // recomputes because invalidHydroFromFile is false.
         if (bFoundHydrologyResults && !ComputeHydrology)
         {
            invalidHydroFromFile = hhRunner.CatchmentCalculator.CheckHydrology(ascenario.Id);
            hasValidFileBasedHydrology = true;
            if (invalidHydroFromFile)
            {
               // don't recompute hydrology and hydraulics external files are valid
               return bPassed;
            }
         }

         // no hydrology results in database OR has valid sets of results but detected
         // invalid hydrologic results in file on second pass.

         if (!bFoundHydrologyResults)
         {
            // A failed computation adds validation messages and fails, unless the user cancelled,
            // in which case validation is skipped and the final return fails the run anyway.
            bool hydrologyResult = false;
            try
            {
               hydrologyResult = hhRunner.CatchmentCalculator.Calculate(null, UserNotifications);
            }
            catch (EngineWarningsException)
            {
               hydrologyResult = true;
            }

            if (!hydrologyResult)
            {
               if (!hhRunner.CatchmentCalculator.ProcessCancelled) // no need to do validation if the user cancels a process
               {
                  ValidateHydrology(ascenario, hhRunner, userNotificationsList);
                  bPassed = false;
               }
            }
            else if (hhRunner.CatchmentCalculator.ProcessCancelled)
            {
               bPassed = false;			    		
            }
         }
         else
         {
            // With ComputeHydrology on, the stored results are checked here for the first time.
            if (!hasValidFileBasedHydrology)
            {
               invalidHydroFromFile = hhRunner.CatchmentCalculator.CheckHydrology(ascenario.Id);
            }

            if (!invalidHydroFromFile || ComputeHydrologyOverride)
            {
               bool hydrologyResult = false;
               try
               {
                  hydrologyResult = hhRunner.CatchmentCalculator.Calculate(null, UserNotifications);
               }
               catch (EngineWarningsException)
               {
                  hydrologyResult = true;
               }

               if (!hydrologyResult)
               {
                  ValidateHydrology(ascenario, hhRunner, userNotificationsList);  // do validation to retain the messages somewhere
                  bPassed = false;
               }
            }
         }

         return bPassed && !hhRunner.CatchmentCalculator.ProcessCancelled;
      }

      /// <summary>
      /// Outside batch runs, earlier HydrologyValidationSource notifications for the active
      /// scenario are removed before the runner validates again. Everything in the notification
      /// manager, not only the new entries, is then copied into the given list. UserNotifications
      /// is assigned only in RunImpl, so before the first run this method adds nothing.
      /// </summary>
      private void ValidateHydrology(IScenario ascenario, HydrologyHydraulicsRunner hhRunner, IList userNotificationsList)
      {
         if (!IsBatchRun)
         {
            if (UserNotifications != null)
            {
               UserNotifications.RemoveRange("HydrologyValidationSource", DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
         }
         if (hhRunner != null && UserNotifications != null)
         {
            hhRunner.CatchmentCalculator.Validate(null, UserNotifications);

            for (int i = 0; i < UserNotifications.Count; ++i)
            {
               userNotificationsList.Add(UserNotifications.Elements()[i] as IUserNotification);
            }
         }
      }

      /// <summary>
      /// property ComputeHydrology 
      /// </summary>
      public bool ComputeHydrology
      {
         get
         {
            return m_boolComputeHydrology;
         }
         set
         {
            m_boolComputeHydrology = value;
         }
      }

      /// <summary>
      /// Returns the manager created at the start of RunImpl, or null before the first run.
      /// </summary>
      public IUserNotificationManager UserNotifications
      {
         get
         {
            return m_managerUserNotifications;
         }
         set
         { }
      }

      /// <summary>
      /// property ComputeHydrologyOverride 
      /// </summary>
      public bool ComputeHydrologyOverride
      {
         get
         {
            return m_boolComputeHydrologyOverride;
         }
         set
         {
            m_boolComputeHydrologyOverride = value;
         }
      }

      private void OnCalculationCancelled()
      {
      }

      private bool IsBatchRun
      {
         get
         {
            return m_boolIsBatchRun;
         }
         set
         {
            m_boolIsBatchRun = value;
         }
      }

      /// <summary>
      /// Null until Validate or RunImpl builds a calculator. RunScenario passes it to the network,
      /// and RunImpl reads its Messages.
      /// </summary>
      private IPondRouteCalculator PondRouteCalculator
      {
         get
         {
            return m_pondRouteCalculator;
         }
      }

      #endregion
   }
}
