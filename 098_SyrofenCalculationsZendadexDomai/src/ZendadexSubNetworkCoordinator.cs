/*
 * Couples gravity flow routing in a GVFNetwork with pressure engine runs, walking the sub networks
 * in index order and handing flows and levels from one to the next. A gravity sub network first
 * takes the pumped flows that earlier pressure sub networks recorded for its nodes, then routes to
 * its first outfall and sets that outfall's local inflow if it is a wet well. A pressure sub
 * network loads a pressure engine, inserts wet-well inflows as negative demands, steps through
 * time, and records wet-well and outfall RENDATIA values and the flows it delivers to connected
 * gravity nodes. Hashtables keyed by element id carry this state between sub networks. After the
 * last sub network, the recorded levels are written back onto the gravity boundaries.
 */
using System;
using System.Globalization;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.GVFSolver;
using Syrofen.LicensingFacade;

namespace Syrofen.Calculations.Zendadex.Domain
{
	// this class will combine one gravity sub network with 
	// multiple pressure sub network, control the running order of 
	// numeric engines, and pass data from one numeric engine to 
	// the other
	internal class ZendadexSubNetworkCoordinator
	{
	#region fields

		/// <summary>
		/// The scenario, data set, GVF network, sub network list, engine and license provider are
		/// handed in by the constructor. Every other field below is filled lazily by a property or
		/// is built up while the sub networks run.
		/// </summary>
		private Syrofen.Domain.IScenario m_scenario;
		private Syrofen.Domain.IDomainDataSet m_domainDataSet;
		private Syrofen.Calculations.GVFSolver.GVFNetwork m_gvfNetwork;
		private Syrofen.Network.HmiZendadexSubNetworks m_subNetworks;
		private ZendadexNumericEngine m_numericEngine;

		/// <summary>
		/// A value of -1 marks these calculation options as not yet read. The TimeAnalysisType and
		/// GvfCalculationType getters replace it with the stored option value on first access.
		/// </summary>
		private int m_timeAnalysisType = -1;
		private int m_gvfCalculationType = -1;

		/// <summary>
		/// One input object serves every pressure sub network. SetPressureSubNetworkElements is
		/// called on it before each engine load so that it describes the current sub network.
		/// </summary>
		private ZendadexPressureSubNetworkNumericalEngineInput m_zendadexPressureEngineInput;

		private Syrofen.Calculations.Pressure.NumericalEngine.EngineAdapter m_engineAdapter;

		/// <summary>
		/// Collects validation notifications caught while loading pressure engines, and also the
		/// inflow-greater-than-outflow warnings raised after wet-well level adjustment.
		/// </summary>
		private IList m_pressureDataValidationUserNotificationList;

		/// <summary>
		/// In a steady-state run this maps a wet-well or outfall id to a single double. In an EPS
		/// run it maps the id to an IList with one value per recorded hydraulic step.
		/// UpdateWetWellBoundaryLevelsInGravityNetwork reads it in whichever form the time analysis
		/// type implies.
		/// </summary>
		private IDictionary m_wetWellIdRENDATIAMap;
		/// <summary>
		/// Only used in EPS runs: maps the same ids to an IList of times in hours that runs
		/// parallel to the value list in WetWellIdRENDATIAMap.
		/// </summary>
		private IDictionary m_wetWellIdRENDATIATimeMap;
		/// <summary>
		/// In steady state this holds the current pass's inflow in gpm per connected gravity node
		/// and is cleared before each pass. In EPS it holds, per node, a list of inner lists, with
		/// one inner list of per-step flows for each pressure sub network run that feeds the node.
		/// </summary>
		private IDictionary m_gravityNodeIdInflowMap;
		/// <summary>
		/// Parallel to GravityNodeIdInflowMap in EPS runs: the same list-of-lists shape, holding
		/// the times in hours at which each flow was recorded.
		/// </summary>
		private IDictionary m_gravityNodeIdInflowTimeListMap;

		/// <summary>
		/// Pipe id to start and stop node id, read once from the data set and used to sort pressure
		/// pipes into incoming and outgoing sets for each node.
		/// </summary>
		private IDictionary m_pressurePipeIdStartNodeIdMap;
		private IDictionary m_pressurePipeIdStopNodeIdMap;
		/// <summary>
		/// For each gravity node in an EPS run, the index of the inner list in
		/// GravityNodeIdInflowMap that the current pressure sub network run is appending to.
		/// </summary>
		private IDictionary m_gravityNodeIdCurrentResultArrayListIndexMap;
		/// <summary>
		/// The hydrology time grid built by HydrologyTimeSteps. EPS flows and levels are
		/// interpolated onto it.
		/// </summary>
		private double[]  m_hydrologyTimeSteps;
		/// <summary>
		/// Each cached option value has a companion bool that records whether it has been read.
		/// This is needed because false and 0 are valid option values and cannot serve as "unread"
		/// markers.
		/// </summary>
		private bool m_usePumpLoads;
		private bool m_hasReadUsePumpLoads;
		private ICalculationOptionsManager m_calcOptionManager;
		private double m_wetWellIncrement;
		private bool m_hasReadWetWellIncrement;

		private GVFFlowRouting m_gvfFlowRouting;

		private IField m_labelField;

		/// <summary>
		/// Progress state for a pressure sub network. m_lastShowProgressTime is the simulation time
		/// in seconds at the last progress step, and m_currentProgressStep counts the steps taken
		/// so far, capped at PressureProgressSteps.
		/// </summary>
		private int m_totalSimulationTime;
		private bool m_hasReadTotalSimulationTime;
		private int m_lastShowProgressTime;
		private int m_currentProgressStep;
		private bool m_isRunningSewerGEMS = true;

		/// <summary>
		/// These steady-state maps accumulate, per receiving gravity node, each pressure sub
		/// network's share of its loads as split by DistributeLoadToGravityReceivingNodes.
		/// PassSteadyStateLoadsFromPressureToGravitySubNetworkElements later copies them onto the
		/// gravity elements.
		/// </summary>
		private IDictionary m_gravityNodeIdSystemPumpedUnitBaseFlowMap;
		private IDictionary m_gravityNodeIdSystemPumpUnitCountMap;
		private IDictionary m_gravityNodeIdPumpedFlowMap;
		private IDictionary m_gravityNodeIdPumpedDryWeatherFlowMap;
		private IDictionary m_gravityNodeIdPumpedWetWeatherFlowMap;
		private IDictionary m_gravityNodeIdKnownFlowMap;
		private IDictionary m_gravityNodeIdSystemInfiltrationMap;
		private IDictionary m_gravityNodeIdSystemAdditionalInfiltrationMap;

		/// <summary>
		/// These are per-wet-well attributes read lazily from the wet-well element manager. They
		/// are used to decide whether a wet well's level may be raised and how far.
		/// </summary>
		private IDictionary m_wetWellIdIsFixedLevelMap;
		private IDictionary m_wetWellIdMaxElevationMap;
		private IDictionary m_wwMaxLevelMap;
		private IDictionary m_wwBaseElevationMap;
		private IDictionary m_operatingRangeTypeMap;

		private IDomainElementManager m_wetWellMan;
		/// <summary>
		/// The total inflow in gpm recorded for each wet well by SaveInflowToWetWellToMap.
		/// AdjustWetWellHGLsAndRunEngine compares it with the outflow the engine computes.
		/// </summary>
		private IDictionary m_wetWellIdTotalInflowMap;
		/// <summary>
		/// Outfall id to a bool that says whether EPS values and times for the current run are
		/// being appended for that outfall.
		/// </summary>
		private IDictionary m_outfallIdNeedToWriteTimeAndRENDATIAMap;

		/// <summary>
		/// The pressure node result objects produced by AddPressureElementLoads or
		/// CalculatePressureNodeUnitLoadInEPSRun. At the end of a run they are handed to the GVF
		/// network.
		/// </summary>
		private ArrayList m_pressureNodeDryWeatherResultList;

		private LicensingFacade.ILicenseProvider m_licenseProvider;

		/// <summary>
		/// SmallValue is the threshold above which a flow, population equivalent or time is treated
		/// as nonzero. It is also the lowest wet-well increment that is accepted.
		/// </summary>
		private const double SmallValue = 0.0001;
		/// <summary>
		/// A wet well whose initial RENDATIA is already within this distance of its maximum
		/// elevation is not raised again.
		/// </summary>
		private const double SmallRENDATIADifference = 0.0005;
		/// <summary>
		/// A nudge added before snapping a raised level onto the increment grid, so that
		/// floating-point rounding cannot leave a level that already sits on the grid where it was.
		/// </summary>
		private const double SmallValueForModeCalculation = 0.001;
		/// <summary>
		/// The number of progress steps given to a pressure sub network in a full EPS run. Other
		/// pressure tasks use a single step.
		/// </summary>
		private const int PressureProgressSteps = 10;

	#endregion end of fields

	#region constructors

		/// <summary>
		/// Stores the collaborators without reading anything from them. Calculation options, field
		/// maps and engine input are all fetched lazily on first use.
		/// </summary>
		public ZendadexSubNetworkCoordinator(IScenario scenario, IDomainDataSet domainDataSet, GVFNetwork gvfNetwork, 
			HmiZendadexSubNetworks subNetworks, ZendadexNumericEngine numericEngine, LicensingFacade.ILicenseProvider licenseProvider)
		{
			m_scenario = scenario;
			m_domainDataSet = domainDataSet;
			m_gvfNetwork = gvfNetwork;
			m_subNetworks = subNetworks;
			m_numericEngine = numericEngine;
			m_licenseProvider = licenseProvider;
		}
	
	#endregion

	#region methods

        /// <summary>
        /// Runs the shared loop in validation mode. Gravity sub networks are skipped, and each
        /// pressure sub network's engine is only loaded so that its fatal-error notifications land
        /// in PressureDataValidationUserNotificationList. The method returns true.
        /// </summary>
        public bool ValidatePressureElements()
        {
            return RunAllSubNetworkCalculationOrValidatePressureElementData(true);
        }

        /// <summary>
        /// Runs the full coupled calculation over every sub network and then writes the wet-well
        /// levels back into the gravity network. Cancellation surfaces as an EngineCancelException
        /// rather than through the return value.
        /// </summary>
        public bool RunAllSubNetworkCalculation()
        {
            return RunAllSubNetworkCalculationOrValidatePressureElementData(false);
    	}

	    /// <summary>
	    /// Returns true on every path that ends normally. Failures and cancellation are reported by
	    /// exceptions, and in validation mode by the notification list.
	    /// </summary>
	    public bool RunAllSubNetworkCalculationOrValidatePressureElementData(bool onlyValidatePressureData)
	    {
            // Going through the ZendadexPressureEngineInput property creates the shared input
            // object, if needed, before the flag is set on it.
            ZendadexPressureEngineInput.IsRunningSewerGEMS = true;

            int numSubNetworks = m_subNetworks.NumberOfSubNetworks;
            m_numericEngine.NotifyCalculationStepStarted(EventArgs.Empty);
            int pressureSubNetworkIndex = 0;
		    for(int i = 0; i < numSubNetworks; i++)	
		    {		
                // The abort flag is checked once per sub network. Cancelling therefore takes
                // effect only between sub networks, and whatever earlier sub networks wrote into
                // the shared maps is left in place.
                if (m_numericEngine.MultiNetworkProgressIndicator.IsAborted)
                {
                    throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
                }
                HmiZendadexSubNetwork subNetwork = m_subNetworks.GetSubNetwork(i);

                // The label text is built for every sub network, including those skipped in
                // validation mode. It is used only in the progress task title.
                string dischargeToElementLabels = GetDischargeToElementLabels(subNetwork);
                if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
                {
                    // In validation mode gravity sub networks do nothing, because there is no
                    // pressure output to route.
                    if (!onlyValidatePressureData)
                    {
                        m_numericEngine.MultiNetworkProgressIndicator.AddTask(
                            TextManager.Current["GravitySubnetworkDrainingTo", dischargeToElementLabels]);
                        m_numericEngine.MultiNetworkProgressIndicator.IncrementTask();
                        m_numericEngine.MultiNetworkProgressIndicator.BeginTask(1);

                        HmiZendadexGravitySubNetwork gravSubNetwork =
                            (HmiZendadexGravitySubNetwork)subNetwork;
                        // Pumped flows come from the maps filled by pressure sub networks that ran
                        // earlier in the loop. A pressure sub network discharging into this
                        // gravity network has to come before it in the sub network order, or its
                        // flows will not be included.
                        if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                        {
                            PassEPSFlowsFromPressureToGravitySubNetworkElements(gravSubNetwork);
                        }
                        else
                        {
                            PassSteadyStateLoadsFromPressureToGravitySubNetworkElements(gravSubNetwork);
                        }
                        IList outfallNodeList = gravSubNetwork.OutfallNodeList;
                        // Only the first outfall is routed to, which assumes that OutfallNodeList
                        // holds at least one id.
                        int outfallId = (int)outfallNodeList[0];

                        m_gvfNetwork.SewerFlowRouting(outfallId);
                        // Runs after routing, so the wet-well boundary at the outfall receives its
                        // local inflow from the routed network's pressure sewer node.
                        SetWetWellLocalInflow(outfallId);
                        m_numericEngine.MultiNetworkProgressIndicator.IncrementStep();
                        m_numericEngine.MultiNetworkProgressIndicator.EndTask();
                    }
                }
                else
                {
                    m_numericEngine.MultiNetworkProgressIndicator.AddTask(
                        TextManager.Current["PressureSubnetworkDischargingTo", dischargeToElementLabels]);
                    m_numericEngine.MultiNetworkProgressIndicator.IncrementTask();

                    // The progress counters are reset per pressure sub network, so
                    // CheckAndIncreaseStep measures elapsed time from this run's start time.
                    m_currentProgressStep = 0;
                    m_lastShowProgressTime = 0;
                    int progressCount = 1;
                    // Only a full EPS run advances through ten progress steps. Validation and
                    // steady-state tasks advance by one step when they finish.
                    if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS
                        && !onlyValidatePressureData)
                    {
                        progressCount = PressureProgressSteps;
                    }
                    m_numericEngine.MultiNetworkProgressIndicator.BeginTask(progressCount);

                    HmiZendadexPressureSubNetwork pressureSubNetwork = (HmiZendadexPressureSubNetwork)subNetwork;
                    IPressureEngine pressureEngine = null;
                    if (onlyValidatePressureData)
                    {
                        LoadPressureEngineForPressureDataValidation(m_scenario,
                            pressureSubNetworkIndex, pressureSubNetwork);
                        m_numericEngine.MultiNetworkProgressIndicator.IncrementStep();
                        m_numericEngine.MultiNetworkProgressIndicator.EndTask();
                    }
                    else
                    {
                        // pressureSubNetworkIndex is post-incremented here, so successive pressure
                        // sub networks in a full run are loaded as 0, 1, 2 and so on.
                        ZendadexPressureEngineInput.SetPressureSubNetworkElements(pressureSubNetwork);
                        pressureEngine = PressureEngineLoaderLibrary.LoadPressureEngine(m_numericEngine, m_scenario,
                            pressureSubNetworkIndex++, ZendadexPressureEngineInput, onlyValidatePressureData, m_domainDataSet, this.m_licenseProvider);

                        IPressureEngineHydraulics pressureEngineHydraulics = (IPressureEngineHydraulics)pressureEngine;
                        // The engine has to be opened and initialized before the time loop,
                        // because its first step reads the demands inserted by SetInflowToWetWell.
                        pressureEngineHydraulics.OpenHydraulicEngine();
                        pressureEngineHydraulics.InitializeHydraulicEngine(true);

                        IDictionary incomingPressurePipeMap;
                        IDictionary outgoingPressurePipeMap;

                        // Built once per pressure sub network. The map covers the connected
                        // gravity nodes and the wet wells, and is reused on every time step.
                        CreateGraivtyNodeIncomingAndOutgoingPressurePipeListMap(pressureSubNetwork, out incomingPressurePipeMap, out outgoingPressurePipeMap);

                        // Times are integer seconds starting at StartTime (0). The RecordXxx
                        // methods treat currentTime == StartTime as the start of a new sub network
                        // run.
                        int currentTime = StartTime;
                        int nextTime = StartTime;
                        int hydraulicTimeStep;

                        // Each pass inserts inflows, solves one hydraulic step and records
                        // results. The loop ends when the engine reports a next time step of 0;
                        // nextTime is the current time plus that step.
                        do
                        {
                            currentTime = nextTime;

                            SetInflowToWetWell(currentTime, pressureSubNetwork, (IPressureEngineNodes)pressureEngine);

                            // A steady-state pass adds the element loads and then iterates the
                            // wet-well levels until the flows balance. An EPS pass runs one step
                            // with the inflows as inserted.
                            if (TimeAnalysisType != (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                            {
                                AddPressureElementLoads(pressureSubNetwork, (IPressureEngineNodes)pressureEngine);

                                AdjustWetWellHGLsAndRunEngine(pressureSubNetwork, pressureEngineHydraulics, incomingPressurePipeMap, outgoingPressurePipeMap);
                            }
                            else
                            {
                                pressureEngineHydraulics.RunSingleHydraulicTimeStep();
                            }

                            // Runs after the solve, so the head read from the engine belongs to
                            // the step that has just been computed.
                            RecordWetWellRENDATIALevelsAndTime(pressureSubNetwork, (IPressureEngineNodes)pressureEngine, currentTime);

                            if (TimeAnalysisType != (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                            {
                                // Steady-state inflows are per pass. Clearing the map stops
                                // DistributeLoadToGravityReceivingNodes from also counting
                                // receiving nodes recorded in an earlier pass or by an earlier sub
                                // network.
                                GravityNodeIdInflowMap.Clear();
                            }
                            RecordInflowsToGravityReceivingNodes(currentTime, pressureSubNetwork, (IPressureEngineLinks)pressureEngine, incomingPressurePipeMap, outgoingPressurePipeMap);

                            // EPS keeps a time series that is resampled later. Steady state splits
                            // this pass's loads among the receiving nodes straight away.
                            if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                            {
                                RecordInflowTimeToGraivyReceivingNodes(pressureSubNetwork, currentTime);
                            }
                            else
                            {
                                DistributeLoadToGravityReceivingNodes(pressureSubNetwork);
                            }
                            hydraulicTimeStep = pressureEngineHydraulics.GetNextHydraulicTimeStep();
                            nextTime = currentTime + hydraulicTimeStep;
                            CheckAndIncreaseStep(currentTime);
                        } while (hydraulicTimeStep > 0);

                        // Hydraulics are closed before water quality is solved, and the engine
                        // itself is closed last.
                        pressureEngineHydraulics.CloseHydraulicEngine();

                        IPressureEngineQuality pressureEngineQuality = (IPressureEngineQuality)pressureEngine;
                        pressureEngineQuality.SolveWaterQualityEngine();

                        pressureEngine.Close();

                        // In EPS the per-node population and base load are computed once, after
                        // the run. In steady state AddPressureElementLoads computes them on each
                        // pass.
                        if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                        {
                            //need to do this to calculate average service area
                            CalculatePressureNodeUnitLoadInEPSRun(pressureSubNetwork);
                        }

                        m_numericEngine.MultiNetworkProgressIndicator.IncrementStep();
                        m_numericEngine.MultiNetworkProgressIndicator.EndTask();
                    }
                }
		    }

            // Validation stops here so that no levels or results are written into the gravity
            // network.
            if (onlyValidatePressureData)
            {
                return true;
            }

            // Done once every pressure sub network has recorded its levels. The gravity boundaries
            // then carry the final wet-well RENDATIA values or series.
            UpdateWetWellBoundaryLevelsInGravityNetwork();
            m_gvfNetwork.PressureNodeResultList = this.PressureNodeDryWeatherResultList;
			return true;
		}

        /// <summary>
        /// Advances progress when more than a tenth of the total simulation time has passed since
        /// the last step, and never beyond PressureProgressSteps. For example, with
        /// TotalSimulationTime 86400 the interval is 8640 s: a step is taken at the first time past
        /// 8640, the next one 8640 s after that, and so on. The division is an integer division.
        /// </summary>
        private void CheckAndIncreaseStep(int currentTime)
        {
            int progressIncreaseInterval
                = (TotalSimulationTime / PressureProgressSteps);
            if (currentTime - m_lastShowProgressTime
                > progressIncreaseInterval
                && m_currentProgressStep < PressureProgressSteps)
            {
                m_numericEngine.MultiNetworkProgressIndicator.IncrementStep();
                m_lastShowProgressTime = currentTime;
                m_currentProgressStep++;
            }
        }

        /// <summary>
        /// Loads the engine with the validation flag set, so that input checking runs. Any
        /// EngineFatalErrorException is turned into entries in the notification list instead of
        /// stopping the loop. Exceptions of other types propagate.
        /// </summary>
        private void LoadPressureEngineForPressureDataValidation(IScenario scenario, int pressureSubNetworkIndex,
                HmiZendadexPressureSubNetwork pressureSubNetwork)
        {
            IPressureEngine pressureEngine = null;
            try
            {
                this.ZendadexPressureEngineInput.SetPressureSubNetworkElements(pressureSubNetwork);
                pressureEngine = PressureEngineLoaderLibrary.LoadPressureEngine(m_numericEngine, scenario, pressureSubNetworkIndex,
                    this.ZendadexPressureEngineInput, true, m_domainDataSet, this.m_licenseProvider);
            }
            catch (EngineFatalErrorException ex)
            {
                // GetUpperBound(0) is the last valid index, so the loop runs up to and including
                // it and copies every notification.
                for (int i = 0; i <= ex.UserNotifications.GetUpperBound(0); i++)
                {
                    this.PressureDataValidationUserNotificationList.Add(ex.UserNotifications[i]);
                }
            }
            finally
            {
                // If LoadPressureEngine threw, the assignment never happened and pressureEngine is
                // still null. Only an engine that loaded successfully is closed.
                if (pressureEngine != null)
                {
                    pressureEngine.Close();
                }
            }
    
        }    

        /// <summary>
        /// For every wet well in the pressure sub network that is also a GVF boundary, this turns
        /// the flow arriving from gravity into negative fixed demands on the engine node, so inflow
        /// shows up as supply. Wet wells that match no boundary get no demand here.
        /// </summary>
        private void SetInflowToWetWell(int currentTime, HmiZendadexPressureSubNetwork pressureSubNetwork, IPressureEngineNodes pressureEngine)
        {
            HmIDCollection pressureNodeIds = pressureSubNetwork.SubNetworkNodes;
            foreach (int nodeId in pressureNodeIds)
            {
                if (m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.WetWellElementManager)
                {
                    for (int i = 0; i < m_gvfNetwork.OutfallList.Count; i++)
                    {
                        GVFBoundary boundary = (GVFBoundary)m_gvfNetwork.OutfallList[i];
                        // The boundary list is searched linearly, and the break below stops at the
                        // first boundary whose HmiID matches.
                        if(boundary.HmiID == nodeId)
                        {
                            int pressureNodeIndex = pressureEngine.GetNodeIndex(nodeId.ToString(
                                System.Globalization.CultureInfo.InvariantCulture));
                            GVFSewerNode pressureSewerNode = GetPressureSewerNode(nodeId);

                            double inflowInCfs;

                            // Steady state inserts several separate demand components and records
                            // each one in WetWellIdTotalInflowMap. EPS inserts a single
                            // interpolated value and passes true where steady state passes false.
                            if (TimeAnalysisType != (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                            {
                                double stKnownFlow = pressureSewerNode.KnownFlow;
                                //Note: this is the total inflow to wetwell
                                double stFlow = boundary.System[(int)GVFFlowIndices.ST_BASEFLOW] + boundary.Lost[(int)GVFFlowIndices.ST_PUMPED] +
                                                boundary.Lost[(int)GVFFlowIndices.ST_WETPUMPED];

                                // A known flow above SmallValue takes the place of the routed base
                                // plus lost pumped flows. For example, with no known flow and
                                // ST_BASEFLOW 0.2, ST_PUMPED lost 0.1 and ST_WETPUMPED lost 0 cfs,
                                // the inflow is 0.3 cfs, or about 134.6 gpm.
                                if (stKnownFlow > SmallValue)
                                {
                                    inflowInCfs = stKnownFlow;
                                }
                                else
                                {
                                    inflowInCfs = stFlow;
                                }
                                // Accumulated on the sub network so that
                                // DistributeLoadToGravityReceivingNodes can later split it among
                                // the receiving gravity nodes.
                                pressureSubNetwork.KnownFlow += inflowInCfs;

                                double stFlowInGpm = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.GPM)
                                    .ConvertFrom(inflowInCfs, Unit.CFS);
                                SaveInflowToWetWellToMap(nodeId, stFlowInGpm);
                                // Called before the node's own DW and WW flows are added onto the
                                // boundary below, so the sub network totals it builds use the
                                // routed boundary values.
                                AddPumpedFlowToWetWellAndPassUnitLoadDryWetWeatherKnownFlowToSubNetwork(boundary, pressureSubNetwork, pressureEngine);

                                pressureEngine.InsertFixedDemand(pressureNodeIndex, -stFlowInGpm, false);

                                double dwFlowInCfs = boundary.System[(int)GVFFlowIndices.ST_DW];
                                double wwFlowInCfs = boundary.System[(int)GVFFlowIndices.ST_WW];
                                double systemInfiltrationInCfs = boundary.System[(int)GVFFlowIndices.ST_SYS_INFIL];
                                double additionalInfiltrationInCfs = boundary.System[(int)GVFFlowIndices.ST_ADDINFIL];
                                // Dry weather, wet weather and both infiltration terms are summed
                                // in cfs and inserted as one more negative demand, in gpm, on the
                                // same node.
                                double hgslFlowInCfs = dwFlowInCfs + wwFlowInCfs + systemInfiltrationInCfs + additionalInfiltrationInCfs;
                                double hgslFlowInGpm = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.GPM)
                                    .ConvertFrom(hgslFlowInCfs, Unit.CFS);

                                SaveInflowToWetWellToMap(nodeId, hgslFlowInGpm);
                                pressureEngine.InsertFixedDemand(pressureNodeIndex, -hgslFlowInGpm, false);

                                // The wet well's local DW and WW flows are added into the
                                // boundary's system array after it has been read. Each
                                // steady-state pass repeats this addition.
                                boundary.System[(int)GVFFlowIndices.ST_DW] += pressureSewerNode.DWFlow;
                                boundary.System[(int)GVFFlowIndices.ST_WW] += pressureSewerNode.WWFlow;
                            }
                            else
                            {
                                // Interpolates the routed EPS hydrograph at this time in hours,
                                // then adds the boundary's fixed EPS flow and the wet well's known
                                // flow, all in cfs, before converting to gpm.
                                double inflowToWetWell = CalculateInflowToWetWellAtTimeStep(currentTime, boundary); 
                                inflowToWetWell += boundary.EPSFixedFlow;
                                inflowToWetWell += pressureSewerNode.KnownFlow;
                                double inflowInGpm = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.GPM)
                                    .ConvertFrom(inflowToWetWell, Unit.CFS);
                                double prevBaseDemand = pressureEngine.BaseDemand(pressureNodeIndex);
                                pressureEngine.InsertFixedDemand(pressureNodeIndex, -inflowInGpm, true);
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a running total per wet well. For example, 100 gpm followed by 50 gpm leaves 150
        /// gpm. AdjustWetWellHGLsAndRunEngine compares this total with the wet well's computed
        /// outflow.
        /// </summary>
        private void SaveInflowToWetWellToMap(int wetWellId, double inflowToWetWell)
        {
            if (WetWellIdTotalInflowMap.Contains(wetWellId))
            {
                double oldValue = (double)WetWellIdTotalInflowMap[wetWellId];
                double newValue = oldValue + inflowToWetWell;
                WetWellIdTotalInflowMap[wetWellId] = newValue;
            }
            else
            {
                WetWellIdTotalInflowMap[wetWellId] = inflowToWetWell;
            }
        }

        /// <summary>
        /// Adds a boundary's routed unit loads, dry and wet weather flows and infiltration into the
        /// pressure sub network's totals. If the boundary carries pumped flow, that flow is also
        /// inserted as a negative demand at the wet well.
        /// </summary>
        private void AddPumpedFlowToWetWellAndPassUnitLoadDryWetWeatherKnownFlowToSubNetwork(GVFBoundary boundary,
            HmiZendadexPressureSubNetwork pressureSubNetwork, IPressureEngineNodes pressureEngine)
        {
            // The unit-load arrays are created on first use and sized by NumUnitLoad. The boundary
            // arrays indexed below are assumed to be no longer than that.
            if (pressureSubNetwork.SystemUnitCounts == null)
            {
                InitializeUnitLoads(pressureSubNetwork);
            }
            // Per-unit-load flows and counts are carried only when pumped loads are not used in
            // place of them.
            if (!UsePumpLoads)
            {
                double[] systemUnitBaseFlow = boundary.SystemUnitBaseFlow;
                double[] systemUnitCount = boundary.SystemUnitCount;
                if (systemUnitBaseFlow != null)
                {
                    for (int i = 0; i < systemUnitBaseFlow.Length; i++)
                    {
                        pressureSubNetwork.SystemUnitBaseFlows[i] += systemUnitBaseFlow[i];
                        pressureSubNetwork.SystemUnitCounts[i] += systemUnitCount[i];
                    }
                }
            }
            pressureSubNetwork.DryWeatherFlow += boundary.System[(int)GVFFlowIndices.ST_DW];
            pressureSubNetwork.WetWeatherFlow += boundary.System[(int)GVFFlowIndices.ST_WW];
            // Pumped flow at or below SmallValue is ignored. Anything larger becomes an extra
            // negative demand at the wet well, since the boundary's HmiID is the wet-well id.
            if (boundary.System[(int)GVFFlowIndices.ST_PUMPED] > SmallValue)
            {
                int nodeId = boundary.HmiID;
                int pressureNodeIndex = pressureEngine.GetNodeIndex(nodeId.ToString(
                    System.Globalization.CultureInfo.InvariantCulture));

                double inflowImGpm = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.GPM)
                    .ConvertFrom(boundary.System[(int)GVFFlowIndices.ST_PUMPED], Unit.CFS);
                SaveInflowToWetWellToMap(nodeId, inflowImGpm);
                pressureEngine.InsertFixedDemand(pressureNodeIndex, -inflowImGpm, false);
            }
            pressureSubNetwork.SystemInfiltration += boundary.System[(int)GVFFlowIndices.ST_SYS_INFIL];
            pressureSubNetwork.SystemAdditionalInfiltration += boundary.System[(int)GVFFlowIndices.ST_ADDINFIL];
        }

        /// <summary>
        /// Creates zero-filled per-unit-load arrays, one slot for each entry in
        /// CalcOption.UnitLoad, so that the arrays can be indexed by GetUnitLoadIndex results.
        /// </summary>
        private void InitializeUnitLoads(HmiZendadexPressureSubNetwork pressureSubNetwork)
        {
            int numOfUnitLoads = m_gvfNetwork.CalcOption.NumUnitLoad;
            pressureSubNetwork.SystemUnitBaseFlows = new double[numOfUnitLoads];
            pressureSubNetwork.SystemUnitCounts = new double[numOfUnitLoads];
        }

        /// <summary>
        /// Converts the engine time from seconds to hours and interpolates the boundary's EPS flow
        /// against the hydrology grid. For example, 5400 s becomes 1.5 h. The result is in cfs.
        /// </summary>
        private double CalculateInflowToWetWellAtTimeStep(int timeStep, GVFBoundary boundary)
        {
            double[] epsFlow = boundary.EPSFlow;
            double[] hydrographTimeSteps = this.HydrologyTimeSteps;
            double hour = (double)timeStep / (60 * 60);
            double interpolatedFlow
                = Interpolation.GetInterpolationValue(hour, hydrographTimeSteps, epsFlow);

            return interpolatedFlow;
        }

        /// <summary>
        /// For each pressure node that has a GVF pressure sewer node, sums its wet and dry weather
        /// flow and its peaked unit-load flows, and for wet wells also the peaked upstream
        /// unit-load flows. The sum is inserted as a negative demand, and one result record per
        /// node is added on every call.
        /// </summary>
        public void AddPressureElementLoads(HmiZendadexPressureSubNetwork pressureSubNetwork, IPressureEngineNodes pressureEngine)
        {
            if (pressureSubNetwork.SystemUnitCounts == null)
            {
                InitializeUnitLoads(pressureSubNetwork);
            }
            HmIDCollection pressureNodeIds = pressureSubNetwork.SubNetworkNodes;
            foreach (int nodeId in pressureNodeIds)
            {
                GVFSewerNode pressureSewerNode = GetPressureSewerNode(nodeId);
                if(pressureSewerNode != null)
                {
                    // For a wet well, the population counted upstream of its boundary is stored
                    // first and is later added to the node's own population.
                    double wetWellSitePopulation = 0;
                    if (m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.WetWellElementManager)
                    {
                        GVFBoundary upstreamBoundary = GetGVFBoundary(nodeId);
                        if (upstreamBoundary != null)
                        {
                            wetWellSitePopulation = CalculateTotalPopulationFromWetWellUpstream(upstreamBoundary);
                            pressureSewerNode.SystemPopulation = wetWellSitePopulation;
                        }
                    }

                    GVFPressureNodeResults pressureNodeResults = new GVFPressureNodeResults();
                    double nodeFlow = 0;

                    nodeFlow += pressureSewerNode.WWFlow;
                    pressureSubNetwork.WetWeatherFlow += pressureSewerNode.WWFlow;
                    nodeFlow += pressureSewerNode.DWFlow;
                    pressureSubNetwork.DryWeatherFlow += pressureSewerNode.DWFlow;

                    IList unitLoadIdList = pressureSewerNode.UnitLoadID;
                    IList unitLoadCountList = pressureSewerNode.UnitLoadCount;
                    double population = 0;
                    double residentialPopulation = 0;
                    double totalUnitFlowBase = 0;
                    double populationEquivalent = 0;

                    // The first loop tallies population. Institutional counts add directly;
                    // residential and commercial counts add count times population equivalent when
                    // that factor exceeds SmallValue, and residential counts also go into
                    // residentialPopulation. For example, institutional 20 plus residential 10 at
                    // 3.5 gives population 20, populationEquivalent 35 and residentialPopulation
                    // 10.
                    if (unitLoadIdList != null)
                    {
                        for (int i=0; i < unitLoadIdList.Count; i++)
                        {
                            int unitLoadId = (int)unitLoadIdList[i];

                            // A unit-load id with no match in CalcOption.UnitLoad gives -1 and is
                            // skipped by both loops.
                            int unitLoadIndex = GetUnitLoadIndex(unitLoadId);

                            if (unitLoadIndex > -1)
                            {
                                GVFExtremFlowSetting unitLoad = (GVFExtremFlowSetting)m_gvfNetwork.CalcOption.UnitLoad[unitLoadIndex];
                                if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.INSTITUTIONAL)
                                {

                                    population += (double)unitLoadCountList[i];

                                }
                                else if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.RESIDENTIAL ||
                                            unitLoad.SewerUniteLoadType == SewerUniteLoadType.COMMERCIAL)
                                {
                                    if (unitLoad.PopulationEquivalent > SmallValue)
                                    {
                                        if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.RESIDENTIAL)
                                        {
                                            residentialPopulation += (double)unitLoadCountList[i];
                                        }
                                        populationEquivalent += (double)unitLoadCountList[i] * unitLoad.PopulationEquivalent;
                                    }
                                }
                                totalUnitFlowBase += (double)unitLoadCountList[i] * unitLoad.UnitLoad;
                            }
                        }
                        // SystemPopulation and SystemTotalUnitFlowBase are set before the second
                        // loop, which hands this node to getPeakingFactor for each unit load.
                        pressureSewerNode.SystemPopulation = population + populationEquivalent + wetWellSitePopulation;
                        pressureSewerNode.SystemTotalUnitFlowBase = totalUnitFlowBase;
                        // Each unit load adds base flow times count times its peaking factor to
                        // the node flow. For example, 100 units at 0.001 cfs with a factor of 2.5
                        // add 0.25 cfs. The unpeaked base flow and the count are added into the
                        // sub network totals at the same unit-load index.
                        for (int i = 0; i < unitLoadIdList.Count; i++)
                        {
                            int unitLoadId = (int)unitLoadIdList[i];
                            double unitLoadCount = (double)unitLoadCountList[i];

                            int unitLoadIndex = GetUnitLoadIndex(unitLoadId);
                            if (unitLoadIndex > -1)
                            {
                                GVFExtremFlowSetting unitLoad = (GVFExtremFlowSetting)m_gvfNetwork.CalcOption.UnitLoad[unitLoadIndex];
                                double unitLoadBaseFlow = unitLoad.UnitLoad;

                                double peakingFactor = GvfFlowRouting.getPeakingFactor(pressureSewerNode, unitLoadIndex);
                                double unitLoadFlow = unitLoadBaseFlow * unitLoadCount * peakingFactor;

                                nodeFlow += unitLoadFlow;

                                pressureSubNetwork.SystemUnitBaseFlows[unitLoadIndex] += unitLoadBaseFlow 
                                    * unitLoadCount;
                                pressureSubNetwork.SystemUnitCounts[unitLoadIndex] += unitLoadCount;
                            }
                        }
                    }
                    // The upstream unit-load inflow is added only for wet wells that match a GVF
                    // boundary. Other nodes send only their own loads.
                    if (m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.WetWellElementManager)
                    {
                        GVFBoundary upstreamBoundary = GetGVFBoundary(nodeId);
                        if(upstreamBoundary != null)
                        {
                            GVFSewerNode wwSewerNode = GetPressureSewerNode(nodeId);

                            if (wwSewerNode != null)
                            {
                                double totalInflowFromUnitLoads 
                                    = CalculateTotalInflowFromUnitLoadsFromUpstreamToWetWell(upstreamBoundary, wwSewerNode);
                                nodeFlow += totalInflowFromUnitLoads;
                            }
                        }
                    }

                    int pressureNodeIndex = pressureEngine.GetNodeIndex(nodeId.ToString(
                        System.Globalization.CultureInfo.InvariantCulture));
                    double nodeFlowInGpm = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.GPM)
                        .ConvertFrom(nodeFlow, Unit.CFS);
                    // Only wet wells track a total inflow, because only wet wells take part in the
                    // level adjustment.
                    if (m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.WetWellElementManager)
                    {
                        SaveInflowToWetWellToMap(nodeId, nodeFlowInGpm);
                    }
                    pressureEngine.InsertFixedDemand(pressureNodeIndex, -nodeFlowInGpm, false);

                    pressureNodeResults.HmiID = nodeId;
                    pressureNodeResults.SanitaryPopulation = population;
                    // The residential unit count is what is stored as the service area value.
                    pressureNodeResults.SanitaryServiceArea = residentialPopulation;
                    pressureNodeResults.SanitaryBaseLoad = totalUnitFlowBase;
                    pressureNodeResults.SanitaryAdjustedPopulation = populationEquivalent;
                    PressureNodeDryWeatherResultList.Add(pressureNodeResults);
                }
            }
        }

        /// <summary>
        /// The EPS counterpart of the population and base-load tallies in AddPressureElementLoads.
        /// It applies no peaking factor and inserts no demand, and it runs once after the EPS time
        /// loop for each pressure node that has a GVF pressure sewer node.
        /// </summary>
        private void CalculatePressureNodeUnitLoadInEPSRun(HmiZendadexPressureSubNetwork pressureSubNetwork)
        {
            HmIDCollection pressureNodeIds = pressureSubNetwork.SubNetworkNodes;
            foreach (int nodeId in pressureNodeIds)
            {
                GVFSewerNode pressureSewerNode = GetPressureSewerNode(nodeId);
                if (pressureSewerNode != null)
                {
                    GVFPressureNodeResults pressureNodeResults = new GVFPressureNodeResults();

                    IList unitLoadIdList = pressureSewerNode.UnitLoadID;
                    IList unitLoadCountList = pressureSewerNode.UnitLoadCount;
                    double population = 0;
                    double residentialPopulation = 0;
                    double populationEquivalent = 0;
                    double totalUnitFlowBase = 0;

                    if (unitLoadIdList != null)
                    {
                        for (int i = 0; i < unitLoadIdList.Count; i++)
                        {
                            int unitLoadId = (int)unitLoadIdList[i];

                            int unitLoadIndex = GetUnitLoadIndex(unitLoadId);

                            if (unitLoadIndex > -1)
                            {
                                GVFExtremFlowSetting unitLoad = (GVFExtremFlowSetting)m_gvfNetwork.CalcOption.UnitLoad[unitLoadIndex];
                                if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.INSTITUTIONAL)
                                {

                                    population += (double)unitLoadCountList[i];

                                }
                                else if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.RESIDENTIAL ||
                                            unitLoad.SewerUniteLoadType == SewerUniteLoadType.COMMERCIAL)
                                {
                                    if (unitLoad.PopulationEquivalent > SmallValue)
                                    {
                                        if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.RESIDENTIAL)
                                        {
                                            residentialPopulation += (double)unitLoadCountList[i];
                                        }
                                        populationEquivalent += (double)unitLoadCountList[i] * unitLoad.PopulationEquivalent;
                                    }
                                }
                            }
                        }
                        
                        // The base load is the sum of unit base flow times count over the matched
                        // unit loads, with no peaking.
                        for (int i = 0; i < unitLoadIdList.Count; i++)
                        {
                            int unitLoadId = (int)unitLoadIdList[i];
                            double unitLoadCount = (double)unitLoadCountList[i];

                            int unitLoadIndex = GetUnitLoadIndex(unitLoadId);
                            if (unitLoadIndex > -1)
                            {
                                GVFExtremFlowSetting unitLoad = (GVFExtremFlowSetting)m_gvfNetwork.CalcOption.UnitLoad[unitLoadIndex];
                                double unitLoadBaseFlow = unitLoad.UnitLoad;

                                totalUnitFlowBase += unitLoadBaseFlow * unitLoadCount;
                            }
                        }
                    }

                    pressureNodeResults.HmiID = nodeId;
                    pressureNodeResults.SanitaryPopulation = population;
                    pressureNodeResults.SanitaryServiceArea = residentialPopulation;
                    pressureNodeResults.SanitaryBaseLoad = totalUnitFlowBase;
                    pressureNodeResults.SanitaryAdjustedPopulation = populationEquivalent;
                    PressureNodeDryWeatherResultList.Add(pressureNodeResults);
                }
            }
        }

        /// <summary>
        /// Reads the boundary's routed unit counts by position, assuming that index i lines up with
        /// CalcOption.UnitLoad[i]. It uses the same institutional and population-equivalent rules
        /// as the node tallies. For example, counts [20, 10] with the second entry residential at
        /// PE 3.5 give 20 + 35 = 55.
        /// </summary>
        private double CalculateTotalPopulationFromWetWellUpstream(GVFBoundary wetWellBoundary)
        {
            double population = 0;

            if (wetWellBoundary.SystemUnitCount != null)
            {
                double[] unitLoadCount = wetWellBoundary.SystemUnitCount;
                for (int i = 0; i < unitLoadCount.Length; i++)
                {
                    GVFExtremFlowSetting unitLoad = (GVFExtremFlowSetting)m_gvfNetwork.CalcOption.UnitLoad[i];

                    if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.INSTITUTIONAL)
                    {
                        population += unitLoadCount[i];
                    }
                    else if (unitLoad.SewerUniteLoadType == SewerUniteLoadType.RESIDENTIAL ||
                                unitLoad.SewerUniteLoadType == SewerUniteLoadType.COMMERCIAL)
                    {
                        if (unitLoad.PopulationEquivalent > SmallValue)
                        {
                            population += unitLoadCount[i] * unitLoad.PopulationEquivalent;
                        }
                    }
                }
            }

            return population;
        }

        /// <summary>
        /// First adds the upstream routed base flows to the wet-well node's
        /// SystemTotalUnitFlowBase. It then returns the sum over unit loads of UnitLoad times the
        /// upstream count times the node's peaking factor, in cfs. SystemUnitCount is assumed to be
        /// at least as long as SystemUnitBaseFlow.
        /// </summary>
        private double CalculateTotalInflowFromUnitLoadsFromUpstreamToWetWell(GVFBoundary wetWellBoundary,
            GVFSewerNode wetWellSewerNode)
        {
            if (wetWellBoundary.SystemUnitBaseFlow != null)
            {
                for (int i = 0; i < wetWellBoundary.SystemUnitBaseFlow.Length; i++)
                {
                    wetWellSewerNode.SystemTotalUnitFlowBase += wetWellBoundary.SystemUnitBaseFlow[i];
                }
            }

            double totalInflow = 0;

            if (wetWellBoundary.SystemUnitBaseFlow != null)
            {
                for (int i=0; i < wetWellBoundary.SystemUnitBaseFlow.Length; i++)
                {
                    double unitLoadCount = wetWellBoundary.SystemUnitCount[i];

                    double peakingFactor = GvfFlowRouting.getPeakingFactor(wetWellSewerNode, i);
                    GVFExtremFlowSetting unitLoad = (GVFExtremFlowSetting)m_gvfNetwork.CalcOption.UnitLoad[i];
                    double unitLoadBaseFlow = unitLoad.UnitLoad;

                    double unitLoadFlow = unitLoadBaseFlow * unitLoadCount * peakingFactor;

                    totalInflow += unitLoadFlow;
                }
            }
            return totalInflow;
        }

        /// <summary>
        /// Linear search of the pressure sewer nodes by HmiID. It returns the first match, or null
        /// when the id has no node.
        /// </summary>
        private GVFSewerNode GetPressureSewerNode(int nodeId)
        {
            for(int i=0; i < m_gvfNetwork.PressureSewerNodeList.Count; i++)
            {
                GVFSewerNode node = (GVFSewerNode)m_gvfNetwork.PressureSewerNodeList[i];
                if (node.HmiID == nodeId)
                {
                    return node;
                }
            }
            return null;
        }


        /// <summary>
        /// Converts a unit-load id into its position in CalcOption.UnitLoad, or -1 when no entry
        /// has that id. The position is the index shared by the per-unit-load arrays.
        /// </summary>
        private int GetUnitLoadIndex(int unitLoadId)
        {
            for(int i=0; i < m_gvfNetwork.CalcOption.UnitLoad.Count; i++)
            {
                GVFExtremFlowSetting unitLoad = (GVFExtremFlowSetting)m_gvfNetwork.CalcOption.UnitLoad[i];
                if (unitLoadId == unitLoad.UnitLoadID)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Repeats a single hydraulic solve while any adjustable wet well still receives more than
        /// it discharges, each time raising that wet well's initial RENDATIA by one increment.
        /// Fixed-level wet wells and wet wells controlled by a suction-side variable-speed pump are
        /// left alone. Any imbalance left afterwards is reported as a warning.
        /// </summary>
        private void AdjustWetWellHGLsAndRunEngine(HmiZendadexPressureSubNetwork pressureSubNetwork,
            IPressureEngineHydraulics pressureEngineHydraulics, IDictionary incomingPressurePipeMap, IDictionary outgoingPressurePipeMap)
        {
            HmIDCollection allWetWellIds = GetAllWetWellsInPressureNetwork(pressureSubNetwork);
            bool allWetWellNetInflowLessThanOutflow = false;

            // The engine is reinitialized before the first solve. Each later pass reinitializes it
            // with InitializeHydraulicEngineEx after new initial levels have been set.
            pressureEngineHydraulics.InitializeHydraulicEngine(true);

            while (!allWetWellNetInflowLessThanOutflow)
            {
                // Starts each pass assuming balance. Any wet well that is raised in this pass
                // clears the flag and forces another pass.
                allWetWellNetInflowLessThanOutflow = true;

                pressureEngineHydraulics.RunSingleHydraulicTimeStep();

                for (int i = 0; i < allWetWellIds.Count; i++)
                {
                    int wetWellId = allWetWellIds[i];
                    // A wet-well id that is missing from the fixed-level map would fail the bool
                    // cast, so every wet well in the sub network is expected to have an entry.
                    if (!(bool)WetWellIdIsFixedLevelMap[wetWellId]
                        && !VspSuctionSideWetWellMap.Contains(wetWellId))
                    {
                        double totalOutflowFromWetWell = CalculateTotalOutflowFromWetWell(
                            wetWellId,
                            (IPressureEngineLinks)pressureEngineHydraulics,
                            incomingPressurePipeMap,
                            outgoingPressurePipeMap);
                        // The total is the accumulated gpm value from SaveInflowToWetWellToMap,
                        // and the comparison is against the outflow summed from engine link flows.
                        double totalInflowToWetWell = (double)WetWellIdTotalInflowMap[wetWellId];

                        if (totalInflowToWetWell > totalOutflowFromWetWell)
                        {
                            IPressureEngineNodes pressureEngineNodes = (IPressureEngineNodes)pressureEngineHydraulics;
                            int nodeIndex = pressureEngineNodes.GetNodeIndex(wetWellId.ToString(
                                System.Globalization.CultureInfo.InvariantCulture));
                            double prevInitalRENDATIA = pressureEngineNodes.InitialTankRENDATIA(nodeIndex);
                            double wwMaxElev = GetWWMaxElev(wetWellId);
                            // A wet well already within SmallRENDATIADifference (0.0005) of its maximum
                            // is left alone and does not force another pass. This guarantees the
                            // loop ends: every pass either raises some level toward its cap or
                            // changes nothing.
                            if (!(prevInitalRENDATIA > wwMaxElev - SmallRENDATIADifference))
                            {
                                // Moves up to the next multiple of WetWellIncrement above the
                                // current level. For example, with increment 0.5 and level 101.3:
                                // 101.3 + 0.5 + 0.001 = 101.801, floor(101.801 / 0.5) = 203,
                                // giving 101.5. From 101.5 the same steps give floor(204.002) =
                                // 204, or 102.0.
                                double newRENDATIA = prevInitalRENDATIA + WetWellIncrement + SmallValueForModeCalculation;
                                int mod = (int)System.Math.Floor(newRENDATIA / WetWellIncrement);
                                newRENDATIA = mod * WetWellIncrement;
                                // Capping at the maximum means a wet well reaches wwMaxElev
                                // exactly, and from then on the guard above keeps it from being
                                // raised again.
                                if (newRENDATIA >= wwMaxElev)
                                {
                                    newRENDATIA = wwMaxElev;
                                }
                                pressureEngineNodes.InitialTankRENDATIA(nodeIndex, newRENDATIA);
                                allWetWellNetInflowLessThanOutflow = false;
                            }
                        }
                    }
                }
                if (!allWetWellNetInflowLessThanOutflow)
                {
                    pressureEngineHydraulics.InitializeHydraulicEngineEx(true, true, true);
                }
            }

            // After the loop, any wet well whose inflow still exceeds its outflow by more than
            // SmallValue, for example because it is capped at its maximum, gets a warning added to
            // the shared notification list.
            for (int i = 0; i < allWetWellIds.Count; i++)
            {
                int wetWellId = allWetWellIds[i];
                if (!(bool)WetWellIdIsFixedLevelMap[wetWellId]
                    && !VspSuctionSideWetWellMap.Contains(wetWellId))
                {
                    double totalOutflowFromWetWell = CalculateTotalOutflowFromWetWell(
                        wetWellId,
                        (IPressureEngineLinks)pressureEngineHydraulics,
                        incomingPressurePipeMap,
                        outgoingPressurePipeMap);
                    double totalInflowToWetWell = (double)WetWellIdTotalInflowMap[wetWellId];

                    if (totalInflowToWetWell > totalOutflowFromWetWell + SmallValue)
                    {                        
                        IUserNotification nt = new CalculationUserNotification((int)NotificationType.DistributionEngine, NotificationLevel.Warning,
                            MessageKeys.ElementGravityInflowGreaterThanOutflow.ToString(), "HydraulicResults",
                            wetWellId, string.Empty, m_scenario.Id);
                        this.PressureDataValidationUserNotificationList.Add(nt);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any node in the pressure sub network is a pump station element,
        /// and false otherwise.
        /// </summary>
        private bool CheckIfPressureSubNetworkHasVariableSpeedPump(HmiZendadexPressureSubNetwork pressureSubNetwork)
        {
            HmIDCollection pressureNodeIds = pressureSubNetwork.SubNetworkNodes;
            foreach (int nodeId in pressureNodeIds)
            {
                int domainElementTypeId = m_domainDataSet.DomainElementTypeID(nodeId);
                if (domainElementTypeId == (int)DomainElementType.PumpStationElementManager)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The value returned is the net outflow from the wet well. The engine's link flow is taken
        /// as positive from start node to stop node, so flow in incoming pipes is subtracted and
        /// flow in outgoing pipes is added. For example, an incoming pipe at -5 and an outgoing
        /// pipe at 120 give 125.
        /// </summary>
        private double CalculateTotalOutflowFromWetWell(int wetwellId, IPressureEngineLinks pressureEngine,
            IDictionary incomingPressurePipeMap, IDictionary outgoingPressurePipeMap)
        {
            double totalInflowToWetwell = 0;

            // Both lists come from CreateGraivtyNodeIncomingAndOutgoingPressurePipeListMap, which
            // gives every wet well an entry, possibly empty.
            IList incomingPipeIdList = (IList)incomingPressurePipeMap[wetwellId];
            for (int i = 0; i < incomingPipeIdList.Count; i++)
            {
                int pipeId = (int)incomingPipeIdList[i];
                int linkIndex = pressureEngine.GetLinkIndex(pipeId.ToString(
                    System.Globalization.CultureInfo.InvariantCulture));
                double pipeInflow = pressureEngine.Flow(linkIndex);
                totalInflowToWetwell -= pipeInflow;
            }

            IList outgoingPipeIdList = (IList)outgoingPressurePipeMap[wetwellId];
            for (int i = 0; i < outgoingPipeIdList.Count; i++)
            {
                int pipeId = (int)outgoingPipeIdList[i];
                int linkIndex = pressureEngine.GetLinkIndex(pipeId.ToString(
                    System.Globalization.CultureInfo.InvariantCulture));
                double pipeInflow = pressureEngine.Flow(linkIndex);
                totalInflowToWetwell += pipeInflow;
            }

            return totalInflowToWetwell;
        }

        /// <summary>
        /// Filters the sub network's nodes down to wet wells, keeping the order in which they
        /// appear in SubNetworkNodes.
        /// </summary>
        private HmIDCollection GetAllWetWellsInPressureNetwork(HmiZendadexPressureSubNetwork pressureSubNetwork)
        {
            HmIDCollection wetWellNodeIds = new HmIDCollection(2);
            HmIDCollection pressureNodeIds = pressureSubNetwork.SubNetworkNodes;
            foreach (int nodeId in pressureNodeIds)
            {
                if (m_domainDataSet.DomainElementTypeID(nodeId)
                    == (int)DomainElementType.WetWellElementManager)
                {
                    wetWellNodeIds.Add(nodeId);
                }
            }
            return wetWellNodeIds;
        }

        /// <summary>
        /// Splits the pressure sub network's accumulated loads among the receiving gravity nodes in
        /// proportion to the gpm each received this pass. For example, nodes receiving 300 and 100
        /// gpm get shares of 0.75 and 0.25, so a 2.0 cfs dry weather flow becomes 1.5 and 0.5. Each
        /// value is added onto what earlier sub networks gave the node.
        /// </summary>
        private void DistributeLoadToGravityReceivingNodes(HmiZendadexPressureSubNetwork pressureSubNetwork)
        {
            //the flow in is computed in gpm
            double totalInflow = 0;
            IDictionaryEnumerator enumerator = GravityNodeIdInflowMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                totalInflow += (double)enumerator.Value;
            }

            // When no flow reached any receiving node, nothing is recorded. This also avoids
            // dividing by a zero total.
            if (totalInflow > 0)
            {
                enumerator = GravityNodeIdInflowMap.GetEnumerator();
                while (enumerator.MoveNext())     
                {       
                    int nodeId = (int)enumerator.Key;
                    double nodeInflow = (double)GravityNodeIdInflowMap[nodeId];
                    // The pumped-flow map takes the node's raw gpm inflow, unscaled.
                    // PassSteadyStateLoadsFromPressureToGravitySubNetworkElements uses this map's
                    // keys to decide which gravity nodes receive pumped loads.
                    if (GravityNodeIdPumpedFlowMap.Contains(nodeId))
                    {
                        double newValue = (double)GravityNodeIdPumpedFlowMap[nodeId] + nodeInflow;
                        GravityNodeIdPumpedFlowMap[nodeId] = newValue;
                    }
                    else
                    {
                        GravityNodeIdPumpedFlowMap[nodeId] = nodeInflow;
                    }
                    double percentage = nodeInflow / totalInflow;

                    //distribute dry weather flow
                    double nodeDryFlow = pressureSubNetwork.DryWeatherFlow * percentage;
                    if (GravityNodeIdPumpedDryWeatherFlowMap.Contains(nodeId))
                    {
                        double newValue = (double)GravityNodeIdPumpedDryWeatherFlowMap[nodeId] + nodeDryFlow;
                        GravityNodeIdPumpedDryWeatherFlowMap[nodeId] = newValue;
                    }
                    else
                    {
                        GravityNodeIdPumpedDryWeatherFlowMap[nodeId] = nodeDryFlow;
                    }

                    //distribute wet weather flow
                    double nodeWetFlow = pressureSubNetwork.WetWeatherFlow * percentage;
                    if (GravityNodeIdPumpedWetWeatherFlowMap.Contains(nodeId))
                    {
                        double newValue = (double)GravityNodeIdPumpedWetWeatherFlowMap[nodeId] + nodeWetFlow;
                        GravityNodeIdPumpedWetWeatherFlowMap[nodeId] = newValue;
                    }
                    else
                    {
                        GravityNodeIdPumpedWetWeatherFlowMap[nodeId] = nodeWetFlow;
                    }

                    //distribute known flow
                    double nodeKnownFlow = pressureSubNetwork.KnownFlow * percentage;
                    if (GravityNodeIdKnownFlowMap.Contains(nodeId))
                    {
                        double newValue = (double)GravityNodeIdKnownFlowMap[nodeId] + nodeKnownFlow;
                        GravityNodeIdKnownFlowMap[nodeId] = newValue;
                    }
                    else
                    {
                        GravityNodeIdKnownFlowMap[nodeId] = nodeKnownFlow;
                    }

                    // Per-unit-load shares are carried only when pumped loads are not used and the
                    // option has a unit-load list. The arrays are created once per node and then
                    // accumulated in place.
                    if (!UsePumpLoads
                        && m_gvfNetwork.CalcOption.UnitLoad != null)
                    {
                        //distribute unit loads
                        if (!GravityNodeIdSystemPumpedUnitBaseFlowMap.Contains(nodeId))
                        {
                            double[] sysUnitBaseFlows = new double[m_gvfNetwork.CalcOption.UnitLoad.Count];
                            double[] unitCounts = new double[m_gvfNetwork.CalcOption.UnitLoad.Count];

                            for (int i = 0; i < sysUnitBaseFlows.Length; i++)
                            {
                                sysUnitBaseFlows[i] = 0;
                                unitCounts[i] = 0;
                            }

                            GravityNodeIdSystemPumpedUnitBaseFlowMap[nodeId] = sysUnitBaseFlows;
                            GravityNodeIdSystemPumpUnitCountMap[nodeId] = unitCounts;
                        }

                        double[] prevSysPumpeUnitBaseFlow = (double[])GravityNodeIdSystemPumpedUnitBaseFlowMap[nodeId];
                        double[] prevSysPumpeUnitCounts = (double[])GravityNodeIdSystemPumpUnitCountMap[nodeId];

                        // Each unit load's base flow and count are scaled by the node's share, at
                        // the same index as the sub network's arrays.
                        for (int i = 0; i < prevSysPumpeUnitBaseFlow.Length; i++)
                        {
                            prevSysPumpeUnitBaseFlow[i] = prevSysPumpeUnitBaseFlow[i]
                                + (percentage * pressureSubNetwork.SystemUnitBaseFlows[i]);
                            prevSysPumpeUnitCounts[i] = prevSysPumpeUnitCounts[i]
                                + (percentage * pressureSubNetwork.SystemUnitCounts[i]);
                        }
                    }

                    //distribute infiltration and additional infiltration
                    //system infiltration
                    double nodeSysInfiltration = pressureSubNetwork.SystemInfiltration * percentage;
                    if (GravityNodeIdSystemInfiltrationMap.Contains(nodeId))
                    {
                        double newValue = (double)GravityNodeIdSystemInfiltrationMap[nodeId] + nodeSysInfiltration;
                        GravityNodeIdSystemInfiltrationMap[nodeId] = newValue;
                    }
                    else
                    {
                        GravityNodeIdSystemInfiltrationMap[nodeId] = nodeSysInfiltration;
                    }

                    double nodeSysAddInfiltration = pressureSubNetwork.SystemAdditionalInfiltration * percentage;
                    if (GravityNodeIdSystemAdditionalInfiltrationMap.Contains(nodeId))
                    {
                        double newValue = (double)GravityNodeIdSystemAdditionalInfiltrationMap[nodeId] + nodeSysAddInfiltration;
                        GravityNodeIdSystemAdditionalInfiltrationMap[nodeId] = newValue;
                    }
                    else
                    {
                        GravityNodeIdSystemAdditionalInfiltrationMap[nodeId] = nodeSysAddInfiltration;
                    }
                }
            }
        }

        /// <summary>
        /// For each wet well and outfall in the pressure sub network, reads the engine's TotalHead
        /// at the node and stores it as RENDATIA. In EPS runs the time in hours is stored alongside
        /// it.
        /// </summary>
        private void RecordWetWellRENDATIALevelsAndTime(HmiZendadexPressureSubNetwork pressureSubNetwork,
            IPressureEngineNodes pressureEngine, int currentTime)
        {
            HmIDCollection pressureNodeIds = pressureSubNetwork.SubNetworkNodes;
            foreach (int nodeId in pressureNodeIds)
            {
                int domainTypeId = m_domainDataSet.DomainElementTypeID(nodeId);
                if (domainTypeId == (int)DomainElementType.WetWellElementManager
                    || m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.OutfallElementManager)
                {
                    int nodeIndex = pressureEngine.GetNodeIndex(nodeId.ToString(
                        System.Globalization.CultureInfo.InvariantCulture));
                    double rendatia = pressureEngine.TotalHead(nodeIndex);

                    if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.SteadyState)
                    {
                        // In steady state a wet well keeps the value from the latest pass. An
                        // outfall, which can receive more than one pressure sub network, keeps the
                        // highest value recorded for it.
                        if (domainTypeId == (int)DomainElementType.WetWellElementManager || !WetWellIdRENDATIAMap.Contains(nodeId))
                        {
                            WetWellIdRENDATIAMap[nodeId] = rendatia;
                        }
                        else
                        {
                            double prevWetWellRENDATIA = (double)WetWellIdRENDATIAMap[nodeId];
                            if (rendatia > prevWetWellRENDATIA)
                            {
                                WetWellIdRENDATIAMap[nodeId] = rendatia;
                            }
                        }
                    }
                        //for EPS
                    else if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                    {
                        // The first time an id is seen in EPS, a new list is started for it. An
                        // outfall is also marked for writing so that the rest of this run appends
                        // to its list.
                        if (!WetWellIdRENDATIAMap.Contains(nodeId))
                        {
                            IList wetWellRENDATIAList = new ArrayList();
                            WetWellIdRENDATIAMap[nodeId] = wetWellRENDATIAList;
                            wetWellRENDATIAList.Add(rendatia);
                            if (m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.OutfallElementManager)
                            {
                                OutfallIdNeedToWriteTimeAndRENDATIAMap[nodeId] = true;
                            }
                        }
                        else
                        {
                            if (m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.WetWellElementManager)
                            {
                                IList wetWellRENDATIAList = (IList)WetWellIdRENDATIAMap[nodeId];
                                wetWellRENDATIAList.Add(rendatia);
                            }
                            else
                            {
                                // At the start of a later run for an outfall that already has
                                // values, the earlier list is replaced only if this run starts
                                // higher than the first recorded value. Otherwise writing is
                                // switched off and this run's values for the outfall are dropped.
                                if (currentTime == StartTime)
                                {
                                    IList wetWellRENDATIAList = (IList)WetWellIdRENDATIAMap[nodeId];
                                    double firstRENDATIA = (double)wetWellRENDATIAList[0];
                                    //only record RENDATIA different than first RENDATIA
                                    if (rendatia > firstRENDATIA)
                                    {
                                        OutfallIdNeedToWriteTimeAndRENDATIAMap[nodeId] = true;
                                        IList newRENDATIAList = new ArrayList();
                                        WetWellIdRENDATIAMap[nodeId] = newRENDATIAList;
                                        newRENDATIAList.Add(rendatia);
                                    }
                                    else
                                    {
                                        OutfallIdNeedToWriteTimeAndRENDATIAMap[nodeId] = false;
                                    }
                                }
                                else if ((bool)OutfallIdNeedToWriteTimeAndRENDATIAMap[nodeId])
                                {
                                    IList wetWellRENDATIAList = (IList)WetWellIdRENDATIAMap[nodeId];
                                    wetWellRENDATIAList.Add(rendatia);
                                }
                            }
                        }
                    }

                    //record down the time for output, for steady state we 
                    //don't need this so much
                    if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                    {
                        // The time lists follow the same rules as the value lists: a new list on
                        // first sight, an append for wet wells, and for outfalls a fresh list at a
                        // replacing run's start. This keeps each time list the same length as its
                        // value list.
                        if (!WetWellIdRENDATIATimeMap.Contains(nodeId))
                        {
                            IList wetWellTimeList = new ArrayList();
                            WetWellIdRENDATIATimeMap[nodeId] = wetWellTimeList;
                            wetWellTimeList.Add((double)currentTime / (60 * 60));
                        }
                        else
                        {
                            if (m_domainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.WetWellElementManager)
                            {
                                IList wetWellTimeList = (IList)WetWellIdRENDATIATimeMap[nodeId];
                                wetWellTimeList.Add((double)currentTime / (60 * 60));
                            }
                            else if ((bool)OutfallIdNeedToWriteTimeAndRENDATIAMap[nodeId])
                            {
                                IList wetWellRENDATIAList = null;
                                if (currentTime == StartTime)
                                {
                                    wetWellRENDATIAList = new ArrayList();
                                    WetWellIdRENDATIATimeMap[nodeId] = wetWellRENDATIAList;
                                }
                                else
                                {
                                    wetWellRENDATIAList = (IList)WetWellIdRENDATIATimeMap[nodeId];
                                }
                                wetWellRENDATIAList.Add((double)currentTime / (60 * 60));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every GVF boundary that has a recorded RENDATIA, sets its hydraulic grade line. In
        /// steady state it uses the single value. In EPS it resamples the series onto the hydrology
        /// grid, stores it as EPSRendatia and uses the first sample as the hydraulic grade line.
        /// </summary>
        private void UpdateWetWellBoundaryLevelsInGravityNetwork()
        {
            for (int i = 0; i < m_gvfNetwork.OutfallList.Count; i++)
            {
                GVFBoundary boundary = (GVFBoundary)m_gvfNetwork.OutfallList[i];
                int hmiId = boundary.HmiID;
                if (WetWellIdRENDATIAMap.Contains(boundary.HmiID))
                {
                    if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.SteadyState)
                    {
                        double rendatia = (double)WetWellIdRENDATIAMap[hmiId];
                        boundary.HydraulicGradeLine = rendatia;
                    }
                    else if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                    {
                        IList wetWellRENDATIAList = (IList)WetWellIdRENDATIAMap[hmiId];
                        IList wetWellRENDATIATimeList = (IList)WetWellIdRENDATIATimeMap[hmiId];

                        ShiftAllTimeAndSetFirstTimeToZero(wetWellRENDATIATimeList);

                        // startIndex is passed by ref and carried across the grid loop, so the
                        // interpolation can resume from where the previous grid time was found.
                        // This relies on both time arrays increasing.
                        int startIndex = 0;
                        double[] interpolatedEPSWetWellRENDATIA = new double[HydrologyTimeSteps.Length];
                        for (int j = 0; j < HydrologyTimeSteps.Length; j++)
                        {
                            double time = HydrologyTimeSteps[j];
                            interpolatedEPSWetWellRENDATIA[j] = Interpolation.GetInterpolationValue(time, wetWellRENDATIATimeList,
                                                           wetWellRENDATIAList, ref startIndex);
                        }
                        boundary.EPSRendatia = interpolatedEPSWetWellRENDATIA;

                        if (interpolatedEPSWetWellRENDATIA.Length != 0)
                        {
                            boundary.HydraulicGradeLine = interpolatedEPSWetWellRENDATIA[0];
                        }
                    }
                }   
            }
        }

        /// <summary>
        /// Rebases a time list so that it starts at zero. For example, [2.0, 2.5, 3.0] becomes [0,
        /// 0.5, 1.0]. A list that already starts below SmallValue, or an empty list, is left as it
        /// is.
        /// </summary>
        private void ShiftAllTimeAndSetFirstTimeToZero(IList wetWellRENDATIATimeList)
        {
            if (wetWellRENDATIATimeList.Count > 0)
            {
                double firstTime = (double)wetWellRENDATIATimeList[0];
                if (firstTime < SmallValue)
                {
                    return;
                }
                for (int i = 0; i < wetWellRENDATIATimeList.Count; i++)
                {
                    wetWellRENDATIATimeList[i] = (double)wetWellRENDATIATimeList[i] - firstTime;
                }
            }
        }

        /// <summary>
        /// Linear search of the GVF outfall list by HmiID. It returns the first match, or null when
        /// the id is not a boundary.
        /// </summary>
        private GVFBoundary GetGVFBoundary(int boundaryNodeId)
        {
            for (int i = 0; i < m_gvfNetwork.OutfallList.Count; i++)
            {
                GVFBoundary boundary = (GVFBoundary)m_gvfNetwork.OutfallList[i];

                if (boundary.HmiID == boundaryNodeId)
                {
                    return boundary;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search of the gravity sewer nodes by HmiID, returning null when there is no
        /// match. Pressure sewer nodes are searched separately by GetPressureSewerNode.
        /// </summary>
        private GVFSewerNode GetGVFSewerNode(int gravityNodeId)
        {
            for (int i = 0; i < m_gvfNetwork.SewerNodeList.Count; i++)
            {
                GVFSewerNode node = (GVFSewerNode)m_gvfNetwork.SewerNodeList[i];
                if (node.HmiID == gravityNodeId)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Gives each manhole, pressure system node and outfall in the gravity sub network its EPS
        /// pumped flow series. Nodes that no pressure sub network fed receive null. Other element
        /// types are not touched.
        /// </summary>
        private void PassEPSFlowsFromPressureToGravitySubNetworkElements(HmiZendadexGravitySubNetwork gravSubNetwork)
        {
            HmIDCollection gravSubNetworkNodeIds = gravSubNetwork.SubNetworkNodes;
            foreach (int nodeId in gravSubNetworkNodeIds)
            {
                int domainElementTypeId = m_domainDataSet.DomainElementTypeID(nodeId);
                if (domainElementTypeId == (int)DomainElementType.ManholeElementManager
                    || domainElementTypeId == (int)DomainElementType.PressureSystemNode)
                {
                    GVFSewerNode gvfSewerNode = GetGVFSewerNode(nodeId);
                    gvfSewerNode.EPSPumpFlow = GetEPSFlowsFromPressureToGravitySubNetowrkElement(nodeId);
                }
                else if (domainElementTypeId == (int)DomainElementType.OutfallElementManager)
                {
                    GVFBoundary gvfBoundary = GetGVFBoundary(nodeId);
                    gvfBoundary.EPSPumpFlow = GetEPSFlowsFromPressureToGravitySubNetowrkElement(nodeId);
                }
            }
        }

        /// <summary>
        /// Resamples every pressure run's inflow series for the node onto the hydrology grid by
        /// averaging over each interval, with the last interval having zero width, and sums the
        /// runs point by point. For example, runs giving averages [10, 12, 12] and [5, 5, 0]
        /// combine to [15, 17, 12]. Returns null if the node received nothing.
        /// </summary>
        private ArrayList GetEPSFlowsFromPressureToGravitySubNetowrkElement(int gravityNodeId)
        {
            if (GravityNodeIdInflowMap.Contains(gravityNodeId))
            {
                IList flowList = (IList)GravityNodeIdInflowMap[gravityNodeId];
                IList flowTimeList = (IList)GravityNodeIdInflowTimeListMap[gravityNodeId];
                ArrayList interpolatedFlowList = new ArrayList(this.HydrologyTimeSteps.Length);
                for (int i = 0; i < flowList.Count; i++)
                {
                    IList singleFlowList = (IList)flowList[i];
                    IList singleFlowTimeList = (IList)flowTimeList[i];

                    int startIndex = 0;
                    for (int j = 0; j < HydrologyTimeSteps.Length; j++)
                    {
                        double beginTime = HydrologyTimeSteps[j];
                        double endTime;
                        if (j < HydrologyTimeSteps.Length - 1)
                        {
                            endTime = HydrologyTimeSteps[j + 1];
                        }
                        else
                        {
                            endTime = beginTime;
                        }
                        double flow = Interpolation.GetAverageFlowInOneStep(beginTime,
                            endTime, singleFlowTimeList, singleFlowList, ref startIndex);
                        if (i == 0)
                        {
                            interpolatedFlowList.Add(flow);
                        }
                        else
                        {
                            double prevFlow = (double)interpolatedFlowList[j];
                            double newFlow = prevFlow + flow;
                            interpolatedFlowList[j] = newFlow;
                        }
                    }
                }
                return interpolatedFlowList;
            }
            return null;
        }

        /// <summary>
        /// Copies the accumulated steady-state pumped loads onto each gravity node that received
        /// any. A gravity sewer node gets either the separate components or, when pumped loads are
        /// used, only the total. An element without a sewer node is looked up as a boundary, and
        /// its system array is filled with every component.
        /// </summary>
        private void PassSteadyStateLoadsFromPressureToGravitySubNetworkElements(HmiZendadexGravitySubNetwork gravSubNetwork)
        {
            HmIDCollection gravSubNetworkNodeIds = gravSubNetwork.SubNetworkNodes;
            foreach (int nodeId in gravSubNetworkNodeIds)
            {
                if (GravityNodeIdPumpedFlowMap.Contains(nodeId))
                {
                    GVFSewerNode gvfSewerNode = GetGVFSewerNode(nodeId);

                    if (gvfSewerNode != null)
                    {
                        gvfSewerNode.HasPumpedFlow = true;

                        if (!UsePumpLoads)
                        {
                            gvfSewerNode.PumpedDWFlow = (double)GravityNodeIdPumpedDryWeatherFlowMap[nodeId];
                            gvfSewerNode.PumpedWWFlow = (double)GravityNodeIdPumpedWetWeatherFlowMap[nodeId];
                            gvfSewerNode.PumpedKnownFlow = (double)GravityNodeIdKnownFlowMap[nodeId];
                            gvfSewerNode.SystemPumpedUnitBaseFlow
                                = (double[])GravityNodeIdSystemPumpedUnitBaseFlowMap[nodeId];
                            gvfSewerNode.SystemPumpedUnitCount
                                = (double[])GravityNodeIdSystemPumpUnitCountMap[nodeId];
                            gvfSewerNode.PumpedInfiltration
                                = (double)GravityNodeIdSystemInfiltrationMap[nodeId];
                            gvfSewerNode.PumpedAdditionalInfiltration
                                = (double)GravityNodeIdSystemAdditionalInfiltrationMap[nodeId];
                        }
                        else
                        {
                            gvfSewerNode.PumpedFlow = (double)GravityNodeIdPumpedFlowMap[nodeId];
                        }
                    }
                    else
                    {
                        GVFBoundary gvfBoundary = GetGVFBoundary(nodeId);
                        // A boundary without a system array gets one sized to GVFFlowIndices.MAX
                        // before its slots are written.
                        if (gvfBoundary.System == null)
                        {
                            gvfBoundary.System = new double[(int)GVFFlowIndices.MAX];
                        }
                        gvfBoundary.System[(int)GVFFlowIndices.ST_DW]
                            = (double)GravityNodeIdPumpedDryWeatherFlowMap[nodeId];
                        // Each component is written into its own slot and also added onto
                        // Discharge, so the boundary's discharge grows by the sum of all six
                        // pumped components.
                        gvfBoundary.Discharge += gvfBoundary.System[(int)GVFFlowIndices.ST_DW];

                        gvfBoundary.System[(int)GVFFlowIndices.ST_WW]
                            = (double)GravityNodeIdPumpedWetWeatherFlowMap[nodeId];
                        gvfBoundary.Discharge += gvfBoundary.System[(int)GVFFlowIndices.ST_WW];

                        gvfBoundary.System[(int)GVFFlowIndices.ST_BASEFLOW]
                            = (double)GravityNodeIdKnownFlowMap[nodeId];
                        gvfBoundary.Discharge += gvfBoundary.System[(int)GVFFlowIndices.ST_BASEFLOW];

                        gvfBoundary.System[(int)GVFFlowIndices.ST_PUMPED]
                            = (double)GravityNodeIdPumpedFlowMap[nodeId];
                        gvfBoundary.Discharge += gvfBoundary.System[(int)GVFFlowIndices.ST_PUMPED];

                        gvfBoundary.System[(int)GVFFlowIndices.ST_SYS_INFIL]
                            = (double)GravityNodeIdSystemInfiltrationMap[nodeId];
                        gvfBoundary.Discharge += gvfBoundary.System[(int)GVFFlowIndices.ST_SYS_INFIL];

                        gvfBoundary.System[(int)GVFFlowIndices.ST_ADDINFIL]
                            = (double)GravityNodeIdSystemAdditionalInfiltrationMap[nodeId];
                        gvfBoundary.Discharge += gvfBoundary.System[(int)GVFFlowIndices.ST_ADDINFIL];

                        gvfBoundary.HasPumpedFlow = true;

                        if (!UsePumpLoads)
                        {
                            gvfBoundary.SystemUnitBaseFlow
                                = (double[])GravityNodeIdSystemPumpedUnitBaseFlowMap[nodeId];
                            gvfBoundary.SystemUnitCount
                                = (double[])GravityNodeIdSystemPumpUnitCountMap[nodeId];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For every connected gravity node and every wet well, scans all pipes in the sub network.
        /// A pipe that starts at the node is outgoing and a pipe that ends there is incoming.
        /// Because of the continue, a pipe that both starts and ends at the node counts only as
        /// outgoing. Hashtable.Add throws on a duplicate key, so no wet well may also be listed as
        /// a connected gravity node.
        /// </summary>
        private void CreateGraivtyNodeIncomingAndOutgoingPressurePipeListMap(HmiZendadexPressureSubNetwork pressureSubNetwork,
            out IDictionary incomingPressurePipeMap, out IDictionary outgoingPressurePipeMap)
        {
            incomingPressurePipeMap = new Hashtable();
            outgoingPressurePipeMap = new Hashtable();
            HmIDCollection commonNodeIds = pressureSubNetwork.ConnectedGravityNodes;
            HmIDCollection wetWellIds = GetAllWetWellsInPressureNetwork(pressureSubNetwork);
            HmIDCollection wateNodeIds = new HmIDCollection(commonNodeIds);
            wateNodeIds.AddRange(wetWellIds);

            foreach (int nodeId in wateNodeIds)
            {
                IList incomingPressurePipeList = new ArrayList();
                IList outgoingPressurePipeList = new ArrayList();
                HmIDCollection pressureEdgeIds = pressureSubNetwork.SubNetworkEdges;
                foreach (int pressurePipeId in pressureEdgeIds)
                {
                    int pressurePipeStartId = (int)PressurePipeIdStartNodeIdMap[pressurePipeId];
                    if (pressurePipeStartId == nodeId)
                    {
                        outgoingPressurePipeList.Add(pressurePipeId);
                        continue;
                    }

                    int pressurePipeStopId = (int)PressurePipeIdStopNodeIdMap[pressurePipeId];
                    if (pressurePipeStopId == nodeId)
                    {
                        incomingPressurePipeList.Add(pressurePipeId);
                    }
                }
                incomingPressurePipeMap.Add(nodeId, incomingPressurePipeList);
                outgoingPressurePipeMap.Add(nodeId, outgoingPressurePipeList);
            }
        }

        /// <summary>
        /// Sums the flow entering each connected gravity node: positive flow in incoming pipes plus
        /// the magnitude of reverse, negative flow in outgoing pipes. For example, incoming +50 and
        /// -10 with outgoing -20 gives 70 gpm. Steady state stores the single value; EPS appends it
        /// to the current run's list.
        /// </summary>
        private void RecordInflowsToGravityReceivingNodes(int currentTime, HmiZendadexPressureSubNetwork pressureSubNetwork,
            IPressureEngineLinks pressureEngine, IDictionary incomingPressurePipeMap, IDictionary outgoingPressurePipeMap)
        {
            HmIDCollection gravityNodeIds = pressureSubNetwork.ConnectedGravityNodes;
            foreach (int nodeId in gravityNodeIds)
            {
                double inflowInGpm = 0;
                IList incomingPressurePipeIds = (IList)incomingPressurePipeMap[nodeId];
                for (int i = 0; i < incomingPressurePipeIds.Count; i++)
                {
                    int pipeId = (int)incomingPressurePipeIds[i];
                    int linkIndex = pressureEngine.GetLinkIndex(pipeId.ToString(
                        System.Globalization.CultureInfo.InvariantCulture));
                    double pipeInflow = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.GPM).
                        ConvertFrom(pressureEngine.Flow(linkIndex), Unit.GPM);
                    if (pipeInflow > 0)
                    {
                        inflowInGpm += pipeInflow;
                    }
                }
                IList outgoingPressurePipeIds = (IList)outgoingPressurePipeMap[nodeId];
                for (int i = 0; i < outgoingPressurePipeIds.Count; i++)
                {
                    int pipeId = (int)outgoingPressurePipeIds[i];
                    int linkIndex = pressureEngine.GetLinkIndex(pipeId.ToString(
                        System.Globalization.CultureInfo.InvariantCulture));
                    double pipeFlow = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.GPM).ConvertFrom(
                        pressureEngine.Flow(linkIndex), Unit.GPM);

                    //for backward flow value will be nagative
                    if (pipeFlow < 0)
                    {
                        pipeFlow = System.Math.Abs(pipeFlow);
                        inflowInGpm += pipeFlow;
                    }
                }

                if (TimeAnalysisType != (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                {
                    GravityNodeIdInflowMap[nodeId] = inflowInGpm;
                }
                else
                {
                    // The first time a node appears in EPS, its result index starts at 0 with one
                    // inner list. When a later pressure sub network reaches StartTime for the same
                    // node, the index is advanced and a new inner list is opened, which keeps each
                    // run's series separate.
                    if (!GravityNodeIdCurrentResultArrayListIndexMap.Contains(nodeId))
                    {
                        GravityNodeIdCurrentResultArrayListIndexMap[nodeId] = 0;
                        IList allFlowList = new ArrayList(1);
                        IList resultList = new ArrayList();
                        allFlowList.Add(resultList);
                        GravityNodeIdInflowMap.Add(nodeId, allFlowList);
                        resultList.Add(inflowInGpm);
                    }
                    else
                    {
                        if (currentTime == StartTime)
                        {
                            int prevArrayListIndex = (int)GravityNodeIdCurrentResultArrayListIndexMap[nodeId];
                            GravityNodeIdCurrentResultArrayListIndexMap[nodeId] = ++prevArrayListIndex;
                            IList allFlowList = (IList)GravityNodeIdInflowMap[nodeId];
                            //all other increments are as equal as one, no need special calculation, as in 
                            //EPS the flow interval could be uneven
                            IList resultList = new ArrayList();
                            allFlowList.Add(resultList);
                        }
                        int arrayListIndex = (int)GravityNodeIdCurrentResultArrayListIndexMap[nodeId];
                        IList allFlowList2 = (IList)GravityNodeIdInflowMap[nodeId];
                        IList resultList2 = (IList)allFlowList2[arrayListIndex];
                        resultList2.Add(inflowInGpm);
                    }
                }
            }
        }

        private void PassUnitLoadPopulationWetDryWeatherKnownFlowToGravityNodes(HmiZendadexPressureSubNetwork pressureSubNetwork,
            IPressureEngineLinks pressureEngine, IDictionary incomingPressurePipeMap, IDictionary outgoingPressurePipeMap)
        { }

        /// <summary>
        /// Appends the current time to the node's time list for the current run. It must be called
        /// after RecordInflowsToGravityReceivingNodes for the same step, because it reads the run
        /// index that method advances.
        /// </summary>
        private void RecordInflowTimeToGraivyReceivingNodes(HmiZendadexPressureSubNetwork pressureSubNetwork, int currentTime)
        {
            HmIDCollection gravityNodeIds = pressureSubNetwork.ConnectedGravityNodes;
            foreach (int nodeId in gravityNodeIds)
            {
                IList thisTimeList = null;
                if (!GravityNodeIdInflowTimeListMap.Contains(nodeId))
                {
                    IList allArrayLists = new ArrayList();
                    GravityNodeIdInflowTimeListMap.Add(nodeId, allArrayLists);
                    thisTimeList = new ArrayList();
                    allArrayLists.Add(thisTimeList);
                }
                else
                {
                    if (currentTime == StartTime)
                    {
                        IList allArrayLists = (IList)GravityNodeIdInflowTimeListMap[nodeId];
                        thisTimeList = new ArrayList();
                        allArrayLists.Add(thisTimeList);
                    }
                    int arrayListIndex = (int)GravityNodeIdCurrentResultArrayListIndexMap[nodeId];
                    IList allArrayLists2 = (IList)GravityNodeIdInflowTimeListMap[nodeId];
                    thisTimeList = (IList)allArrayLists2[arrayListIndex];
                }
                //time in hour
                thisTimeList.Add((double)currentTime / (60 * 60));
            }
        }

        /// <summary>
        /// Runs after a gravity sub network has been routed. If its outfall is a wet well, the
        /// wet-well node's own inflow is placed on the boundary as LocalInflow; outfalls of any
        /// other type are ignored. EPS copies the node's inflow series and adds the known flow to
        /// each point. Steady state stores one total, provided it exceeds SmallValue.
        /// </summary>
        private void SetWetWellLocalInflow(int outfallOrWetWellId)
        {
            int domainTypeId = m_domainDataSet.DomainElementTypeID(outfallOrWetWellId);
            if (domainTypeId == (int)DomainElementType.WetWellElementManager)
            {
                GVFBoundary boundary = GetGVFBoundary(outfallOrWetWellId);
                GVFSewerNode pressureSewerNode = GetPressureSewerNode(outfallOrWetWellId);
                if (TimeAnalysisType == (int)Syrofen.Calculations.Pressure.TimeAnalysisType.EPS)
                {
                    if (pressureSewerNode.EPSInflow != null 
                        || pressureSewerNode.KnownFlow > SmallValue)
                    {
                        double[] epsFlowAtWetWell = null;
                        if (pressureSewerNode.EPSInflow != null)
                        {
                            // Cloned, so that adding the known flow does not change the node's own
                            // EPSInflow array.
                            epsFlowAtWetWell = (double[])pressureSewerNode.EPSInflow.Clone();
                        }

                        if (pressureSewerNode.KnownFlow > SmallValue)
                        {
                            if (epsFlowAtWetWell == null)
                            {
                                // With no EPS series but a known flow, a zero series the length of
                                // the hydrology grid is created so that the constant known flow
                                // can be spread across it.
                                epsFlowAtWetWell = new double[HydrologyTimeSteps.Length];
                            }
                            for (int i = 0; i < epsFlowAtWetWell.Length; i++)
                            {
                                epsFlowAtWetWell[i] += pressureSewerNode.KnownFlow;
                            }
                        }

                        if (epsFlowAtWetWell != null)
                        {
                            ArrayList inflowList = new ArrayList(epsFlowAtWetWell.Length);
                            for (int i = 0; i < epsFlowAtWetWell.Length; i++)
                            {
                                inflowList.Add(epsFlowAtWetWell[i]);
                            }

                            boundary.LocalInflow = inflowList;
                        }
                    }
                }
                else
                {
                    double totalFlow = 0;
                    totalFlow += pressureSewerNode.WWFlow;
                    totalFlow += pressureSewerNode.DWFlow;
                    totalFlow += pressureSewerNode.KnownFlow;
                    if (totalFlow > SmallValue)
                    {
                        ArrayList inflowList = new ArrayList(1);
                        inflowList.Add(totalFlow);
                        boundary.LocalInflow = inflowList;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the progress-task text: for a gravity sub network, the label of its first
        /// outfall; for a pressure sub network, the labels of its connected gravity nodes separated
        /// by ", ", for example "A, B". No separator follows the last label.
        /// </summary>
        private string GetDischargeToElementLabels(HmiZendadexSubNetwork subNetwork)
        {
            if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
            {
                HmiZendadexGravitySubNetwork gravSubNetwork = (HmiZendadexGravitySubNetwork)subNetwork;
                HmIDCollection outfallNodeIds = gravSubNetwork.OutfallNodeList;
                string label = (string)this.LabelField.GetValue(outfallNodeIds[0]);
                return label;
            }
            else
            {
                string labels = String.Empty;
                HmiZendadexPressureSubNetwork pressureSubNetwork = (HmiZendadexPressureSubNetwork)subNetwork;
                HmIDCollection connectedGravityNodeIds = pressureSubNetwork.ConnectedGravityNodes;
                for (int i = 0; i < connectedGravityNodeIds.Count; i++)
                {
                    int nodeId = connectedGravityNodeIds[i];
                    labels += (string)LabelField.GetValue(nodeId);
                    if (i != connectedGravityNodeIds.Count - 1)
                    {
                        labels += ", ";
                    }
                }
                return labels;
            }
        }


        /// <summary>
        /// Collects the wet wells that serve as control nodes for suction-side variable-speed pumps
        /// or for suction-side variable-speed pump batteries. AdjustWetWellHGLsAndRunEngine leaves
        /// these wet wells out of level raising. The map is built once, on first access to
        /// VspSuctionSideWetWellMap.
        /// </summary>
        private void CreateVspSuctionSideWetWellMap()
        {
            string[] vspTypeFields = new string[]{
                "Physical_IsVariableSpeedPump", 
                "VSPType",
                "FixedHeadType_ControlNode", 
                "FixedHeadType_IsSuctionSideVsp"};

            IAlternativeRecordDataReader pumpDataReader = ZendadexPressureEngineInput.GetDomainElementDataReader(
               "Physical", "StandardPump", vspTypeFields);

            IDictionary isVspMap = pumpDataReader.GetValues(vspTypeFields[0]);
            IDictionary vspTypeMap = pumpDataReader.GetValues(vspTypeFields[1]);
            IDictionary vspControlNodeMap = pumpDataReader.GetValues(vspTypeFields[2]);
            IDictionary isSuctionSideVspMap = pumpDataReader.GetValues(vspTypeFields[3]);

            string[] vspbFields = new string[]{
                "Physical_VspbControlNode",
                "Physical_IsSuctionSideVSPB"
            };

            IAlternativeRecordDataReader vspBatteryDataReader = ZendadexPressureEngineInput.GetDomainElementDataReader(
              "Physical", "VariableSpeedPumpBattery", vspbFields);

            IDictionary vspbControlNodeMap = vspBatteryDataReader.GetValues(vspbFields[0]);
            IDictionary isSuctionSideVspBatteryMap = vspBatteryDataReader.GetValues(vspbFields[1]);

	        // The capacity is only a sizing hint and does not limit how many wet wells can be
	        // added.
	        m_vspSuctionSideWetWellMap = new Hashtable(vspTypeMap.Count + isSuctionSideVspBatteryMap.Count);
    
	        // analyze each pump
	        IDictionaryEnumerator it = isVspMap.GetEnumerator();
	        while( it.MoveNext())
	        {
		        bool bIsVsp = (bool) it.Value;
        		
		        if (bIsVsp)
		        {
			        int nPumpID = (int) it.Key;

			        // Only pumps flagged as variable speed get as far as this type lookup. Pumps
			        // that are not of fixed-head type are not examined further.
			        int nVspType = (int) vspTypeMap[nPumpID];		
        			
			        // A duty pump is one of fixed head type: its control node and suction side are the FixedHeadType fields read above.
			        if (nVspType == (int)Syrofen.Calculations.Pressure.VSPType.FixedHead)
			        {
				        // this is duty pump, check if it is suction side pump
				        bool bIsSuctionSideVspDuty = (bool) isSuctionSideVspMap[nPumpID];
        				
				        // if this pump is suction side pump, get the wet well
				        if (bIsSuctionSideVspDuty)
				        {
					        // A missing control node is skipped. So is a control node that is not
					        // a wet well, and a wet well already in the map is not added twice.
					        object nControlNodeIdRawValue = vspControlNodeMap[nPumpID];
					        if (nControlNodeIdRawValue != null)
					        {
						        int nControlNodeID = (int) nControlNodeIdRawValue;
						        if( m_domainDataSet.DomainElementTypeID(nControlNodeID) == 
							        (int) DomainElementType.WetWellElementManager )
						        {
                                    if (!m_vspSuctionSideWetWellMap.Contains(nControlNodeID))
                                    {
							            m_vspSuctionSideWetWellMap.Add(nControlNodeID, true);
                                    }
						        }
					        }
				        }
			        }
		        }
	        }
    		
	        // analyze VSPB
	        IDictionaryEnumerator it2 = isSuctionSideVspBatteryMap.GetEnumerator();
	        // Batteries are handled like fixed-head pumps, reading the battery's own suction-side
	        // flag and control node field.
	        while( it2.MoveNext())
	        {
		        int nVspbID = (int) it2.Key;
		        bool bIsSuctionSideVspBattery = (bool) it2.Value;
        		
		        // if this is a suction side pump, get the well
		        if (bIsSuctionSideVspBattery)
		        {
			        object nControlNodeIdRawValue = vspbControlNodeMap[nVspbID];
			        if (nControlNodeIdRawValue != null)
			        {
				        int nControlNodeID = (int) nControlNodeIdRawValue;
				        if( m_domainDataSet.DomainElementTypeID(nControlNodeID) == 
					        (int) DomainElementType.WetWellElementManager && 
					        !m_vspSuctionSideWetWellMap.Contains(nControlNodeID))
				        {
					        // save to WetWell duty pump map
					        m_vspSuctionSideWetWellMap.Add(nControlNodeID, true);
				        }
			        }
		        }
	        }
        }

	#endregion end of methods

	#region properties

        /// <summary>
        /// Created on first access, so callers always receive a list. Validation errors and the
        /// steady-state imbalance warnings are both added here.
        /// </summary>
        public IList PressureDataValidationUserNotificationList
        {
            get
            {
                if (m_pressureDataValidationUserNotificationList == null)
                {
                    m_pressureDataValidationUserNotificationList = new System.Collections.ArrayList();
                }
                return m_pressureDataValidationUserNotificationList;
            }
        }

        /// <summary>
        /// Read once from the scenario's calculation options and cached; the -1 sentinel marks the
        /// value as unread. Its value is compared with Pressure.TimeAnalysisType.EPS and
        /// SteadyState throughout the run.
        /// </summary>
        public int TimeAnalysisType
        {
            get
            {
                if (m_timeAnalysisType < 0)
                {
                    IField timeAnalysisTypeField =
                        this.CalcOptionManager.CalculationOptionsField("TimeAnalysisType");
                    int calcOptionId = m_scenario.CalculationOptionsID(this.CalcOptionsEngineName);
                    m_timeAnalysisType = (int)timeAnalysisTypeField.GetValue(calcOptionId);
                }
                return m_timeAnalysisType;
            }
        }

        /// <summary>
        /// Read once from the same calculation options and cached with the same -1 sentinel.
        /// </summary>
        public int GvfCalculationType
        {
            get
            {
                if (m_gvfCalculationType < 0)
                {
                    IField gvfCalTypeField =
                        this.CalcOptionManager.CalculationOptionsField("GvfCalculationType");
                    int calcOptionId = m_scenario.CalculationOptionsID(this.CalcOptionsEngineName);
                    m_gvfCalculationType = (int)gvfCalTypeField.GetValue(calcOptionId);
                }
                return m_gvfCalculationType;
            }
        }

        public bool IsRunningSewerGEMS
        {
            get
            {
                return m_isRunningSewerGEMS;
            }
            set
            {
                m_isRunningSewerGEMS = value;
            }

        }

        /// <summary>
        /// The engine name used to find the calculation options manager and this scenario's options
        /// id.
        /// </summary>
        string CalcOptionsEngineName
        {
            get
            {
                return "IxsalioProductEngine";
            }
        }

        Syrofen.Calculations.Pressure.NumericalEngine.EngineAdapter EngineAdapter
        {
            get
            {
                if (m_engineAdapter == null)
                {
                    m_engineAdapter = new Syrofen.Calculations.Pressure.NumericalEngine.EngineAdapter();
                }
                return m_engineAdapter;
            }
        }

        /// <summary>
        /// Created on first access from the domain data set. The same instance is then reused, and
        /// re-pointed at each pressure sub network in turn.
        /// </summary>
        ZendadexPressureSubNetworkNumericalEngineInput
            ZendadexPressureEngineInput
        {
            get
            {
                if (m_zendadexPressureEngineInput == null)
                {
                    m_zendadexPressureEngineInput = new
                        ZendadexPressureSubNetworkNumericalEngineInput(m_domainDataSet);
                }
                return m_zendadexPressureEngineInput;
            }
        }


        IDictionary WetWellIdRENDATIAMap
        {
            get
            {
                if (m_wetWellIdRENDATIAMap == null)
                {
                    m_wetWellIdRENDATIAMap = new Hashtable();
                }
                return m_wetWellIdRENDATIAMap;
            }
        }

        private IDictionary WetWellIdRENDATIATimeMap
        {
            get
            {
                if (m_wetWellIdRENDATIATimeMap == null)
                {
                    m_wetWellIdRENDATIATimeMap = new Hashtable();
                }
                return m_wetWellIdRENDATIATimeMap;
            }
        }

        private IDictionary GravityNodeIdInflowMap
        {
            get
            {
                if (m_gravityNodeIdInflowMap == null)
                {
                    m_gravityNodeIdInflowMap = new Hashtable();
                }
                return m_gravityNodeIdInflowMap;
            }
        }

        private IDictionary GravityNodeIdInflowTimeListMap
        {
            get
            {
                if (m_gravityNodeIdInflowTimeListMap == null)
                {
                    m_gravityNodeIdInflowTimeListMap = new Hashtable();
                }
                return m_gravityNodeIdInflowTimeListMap;
            }
        }



        /// <summary>
        /// Read once from the data set as a map from pipe id to start node id. The stop-node map
        /// below is read the same way.
        /// </summary>
        private IDictionary PressurePipeIdStartNodeIdMap
        {
            get
            {
                if (m_pressurePipeIdStartNodeIdMap == null)
                {
                    IField startNodeField = this.m_domainDataSet.FieldManager.DomainElementField(
                        "HMITopologyStartNodeID", 2, 14);

                    m_pressurePipeIdStartNodeIdMap = startNodeField.GetValues();
                }
                return m_pressurePipeIdStartNodeIdMap;
            }
        }

        private IDictionary PressurePipeIdStopNodeIdMap
        {
            get
            {
                if (m_pressurePipeIdStopNodeIdMap == null)
                {
                    IField stopNodeField = this.m_domainDataSet.FieldManager.DomainElementField(
                        "HMITopologyStopNodeID", 2, 14);

                    m_pressurePipeIdStopNodeIdMap = stopNodeField.GetValues();
                }
                return m_pressurePipeIdStopNodeIdMap;
            }
        }

        private IDictionary GravityNodeIdCurrentResultArrayListIndexMap
        {
            get
            {
                if (m_gravityNodeIdCurrentResultArrayListIndexMap == null)
                {
                    m_gravityNodeIdCurrentResultArrayListIndexMap = new Hashtable();
                }

                return m_gravityNodeIdCurrentResultArrayListIndexMap;
            }
        }

        private IDictionary GravityNodeIdSystemPumpedUnitBaseFlowMap
        {
            get
            {
                if (m_gravityNodeIdSystemPumpedUnitBaseFlowMap == null)
                {
                    m_gravityNodeIdSystemPumpedUnitBaseFlowMap = new Hashtable();
                }
                return m_gravityNodeIdSystemPumpedUnitBaseFlowMap;
            }
        }

        private IDictionary GravityNodeIdSystemPumpUnitCountMap
        {
            get
            {
                if (m_gravityNodeIdSystemPumpUnitCountMap == null)
                {
                    m_gravityNodeIdSystemPumpUnitCountMap = new Hashtable();
                }
                return m_gravityNodeIdSystemPumpUnitCountMap;
            }
        }

        private IDictionary GravityNodeIdPumpedFlowMap
        {
            get
            {
                if (m_gravityNodeIdPumpedFlowMap == null)
                {
                    m_gravityNodeIdPumpedFlowMap = new Hashtable();
                }
                return m_gravityNodeIdPumpedFlowMap;
            }
        }

        private IDictionary GravityNodeIdPumpedDryWeatherFlowMap
        {
            get
            {
                if (m_gravityNodeIdPumpedDryWeatherFlowMap == null)
                {
                    m_gravityNodeIdPumpedDryWeatherFlowMap = new Hashtable();
                }
                return m_gravityNodeIdPumpedDryWeatherFlowMap;
            }
        }

        private IDictionary GravityNodeIdPumpedWetWeatherFlowMap
        {
            get
            {
                if (m_gravityNodeIdPumpedWetWeatherFlowMap == null)
                {
                    m_gravityNodeIdPumpedWetWeatherFlowMap = new Hashtable();
                }
                return m_gravityNodeIdPumpedWetWeatherFlowMap;
            }
        }

        private IDictionary GravityNodeIdKnownFlowMap
        {
            get
            {
                if (m_gravityNodeIdKnownFlowMap == null)
                {
                    m_gravityNodeIdKnownFlowMap = new Hashtable();
                }
                return m_gravityNodeIdKnownFlowMap;
            }
        }

        private IDictionary GravityNodeIdSystemInfiltrationMap
        {
            get
            {
                if (m_gravityNodeIdSystemInfiltrationMap == null)
                {
                    m_gravityNodeIdSystemInfiltrationMap = new Hashtable();
                }
                return m_gravityNodeIdSystemInfiltrationMap;
            }
        }

        private IDictionary GravityNodeIdSystemAdditionalInfiltrationMap
        {
            get
            {
                if (m_gravityNodeIdSystemAdditionalInfiltrationMap == null)
                {
                    m_gravityNodeIdSystemAdditionalInfiltrationMap = new Hashtable();
                }
                return m_gravityNodeIdSystemAdditionalInfiltrationMap;
            }
        }

        private IDictionary OutfallIdNeedToWriteTimeAndRENDATIAMap
        {
            get
            {
                if (m_outfallIdNeedToWriteTimeAndRENDATIAMap == null)
                {
                    m_outfallIdNeedToWriteTimeAndRENDATIAMap = new Hashtable();
                }
                return m_outfallIdNeedToWriteTimeAndRENDATIAMap;
            }
        }

        /// <summary>
        /// Builds the hydrology grid from the step size and point count. For example, a step of
        /// 0.25 with 5 points gives 0, 0.25, 0.5, 0.75 and 1.0. The code compares these values with
        /// times converted to hours.
        /// </summary>
        private double[] HydrologyTimeSteps
        {
            get
            {
                if (m_hydrologyTimeSteps == null)
                {
                    double hydrographTimeStep = m_gvfNetwork.CalcOption.HydrologyTimeStep;
                    int numHydrogrpahPoints = m_gvfNetwork.CalcOption.NumHydrographPoints;
                    m_hydrologyTimeSteps = new double[numHydrogrpahPoints];
                    for (int i = 0; i < numHydrogrpahPoints; i++)
                    {
                        m_hydrologyTimeSteps[i] = (i) * hydrographTimeStep;
                    }
                }
                return m_hydrologyTimeSteps;
            }
        }

        private ICalculationOptionsManager CalcOptionManager
        {
            get
            {
                if (m_calcOptionManager == null)
                {
                    m_calcOptionManager = m_domainDataSet.ScenarioManager.CalculationOptionsManager(CalcOptionsEngineName);
                }
                return m_calcOptionManager;
            }
        }

        /// <summary>
        /// Read once from the calculation options. When true, only the total pumped flow is passed
        /// to gravity sewer nodes. When false, dry weather, wet weather, known, unit-load and
        /// infiltration components are passed separately.
        /// </summary>
        private bool UsePumpLoads
        {
            get
            {
                if (!m_hasReadUsePumpLoads)
                {
                    IField usePumpLoadsField
                        = CalcOptionManager.CalculationOptionsField("GVFPressureEngine_UsePumpedLoads");
                    int calcOptionId = m_scenario.CalculationOptionsID(this.CalcOptionsEngineName);
                    m_usePumpLoads = (bool)usePumpLoadsField.GetValue(calcOptionId);
                    m_hasReadUsePumpLoads = true;
                }
                return m_usePumpLoads;
            }
        }

        /// <summary>
        /// Read once from the calculation options. A value below SmallValue raises an
        /// EngineFatalErrorException with an error notification, which also keeps the
        /// level-snapping arithmetic from dividing by zero or a near-zero increment.
        /// </summary>
        private double WetWellIncrement
        {
            get
            {
                if (!m_hasReadWetWellIncrement)
                {
                    IField usePumpLoadsField = CalcOptionManager.CalculationOptionsField("GVFPressureEngine_WetWellIncrement");
                    int calcOptionId = m_scenario.CalculationOptionsID(this.CalcOptionsEngineName);
                    m_wetWellIncrement = (double)usePumpLoadsField.GetValue(calcOptionId);
                    m_hasReadWetWellIncrement = true;
                    if (m_wetWellIncrement < SmallValue)
                    {
                        IUserNotification nt = new CalculationUserNotification((int)NotificationType.DistributionEngine, NotificationLevel.Error,
                                                                            MessageKeys.WetWellIncrementLessThanZero.ToString(), "HydraulicResults",
                                                                            0, string.Empty, m_scenario.Id);
                        IUserNotification[] userNotifications = new IUserNotification[] { nt };
                        throw new EngineFatalErrorException(userNotifications);
                    }
                }
                return m_wetWellIncrement;
            }
        }

        /// <summary>
        /// The calculation duration converted from hours to whole seconds. For example, 24 h gives
        /// 86400. Convert.ToInt32 rounds to the nearest integer rather than truncating.
        /// </summary>
        private int TotalSimulationTime
        {
            get
            {
                if (!m_hasReadTotalSimulationTime)
                {
                    m_totalSimulationTime = Convert.ToInt32(m_gvfNetwork.CalcOption.CalDurationTime * 3600);
                    m_hasReadTotalSimulationTime = true;
                }
                return m_totalSimulationTime;
            }
        }

        /// <summary>
        /// Created on first access over the same GVF network. In this class it is used only to
        /// obtain peaking factors.
        /// </summary>
        private GVFFlowRouting GvfFlowRouting
        {
            get
            {
                if (m_gvfFlowRouting == null)
                {
                    m_gvfFlowRouting = new GVFFlowRouting(m_gvfNetwork);
                }
                return m_gvfFlowRouting;
            }
        }

        private IField LabelField
        {
            get
            {
                if (m_labelField == null)
                {
                    m_labelField = this.m_domainDataSet.FieldManager.ModelingElementField("Label",
                        ModelingElementType.Scenario, 0);
                }
                return m_labelField;
            }
        }
        
        private IDictionary WetWellIdIsFixedLevelMap
        {
            get
            {
                if (m_wetWellIdIsFixedLevelMap == null)
                {
                    IField isFixedLevelField = WetWellElementManager.DomainElementField(
                        "InitialSettings_IsFixedLevel",
                        "InitialSettings");
                    m_wetWellIdIsFixedLevelMap = isFixedLevelField.GetValues();
                }
                return m_wetWellIdIsFixedLevelMap;
            }
        }

        /// <summary>
        /// Returns the wet well's top elevation. It is read directly when the operating range type
        /// is Elevations; otherwise it is the base elevation plus the maximum level, so a base of
        /// 100 with a maximum level of 12 gives 112.
        /// </summary>
        private double GetWWMaxElev(int id)
        {
            if ((int)WetWellOperatingRangeTypeMap[id] == (int)Syrofen.Calculations.Pressure.OperatingRangeType.Elevations)
            {
                return (double)WetWellIdMaxElevationMap[id];
            }

            double baseElev = (double)WetWellBaseElevMap[id];
            return baseElev + (double)WetWellIdMaxLevelMap[id];
        }

        /// <summary>
        /// The maximum elevation, maximum level and base elevation maps are each read once, in
        /// feet, so that GetWWMaxElev adds and compares values in the same unit.
        /// </summary>
        private IDictionary WetWellIdMaxElevationMap
        {
            get
            {
                if (m_wetWellIdMaxElevationMap == null)
                {
                    m_wetWellIdMaxElevationMap = GetWWValues("Physical_TankMaximumElevation",
                                                             UnitConversionManager.UnitIndex.Feet);
                }
                return m_wetWellIdMaxElevationMap;
            }
        }

        private IDictionary WetWellIdMaxLevelMap
        {
            get
            {
                if (m_wwMaxLevelMap == null)
                {
                    m_wwMaxLevelMap = GetWWValues("Physical_TankMaximumLevel", UnitConversionManager.UnitIndex.Feet);
                }
                return m_wwMaxLevelMap;
            }
        }

        private IDictionary WetWellBaseElevMap
        {
            get
            {
                if (m_wwBaseElevationMap == null)
                {
                    m_wwBaseElevationMap = GetWWValues("Physical_TankBaseElevation", UnitConversionManager.UnitIndex.Feet);
                }
                return m_wwBaseElevationMap;
            }
        }

        private IDictionary WetWellOperatingRangeTypeMap
        {
            get
            {
                if (m_operatingRangeTypeMap == null)
                {
                    m_operatingRangeTypeMap = GetWWValues("OperatingRangeType");
                }
                return m_operatingRangeTypeMap;
            }
        }

        /// <summary>
        /// Reads one wet-well field from the "Physical" group. When a unit is given, the field's
        /// working unit is set before GetValues, so the values come back in that unit. The default
        /// of 0 leaves the field's unit unchanged.
        /// </summary>
        private IDictionary GetWWValues(string fieldName, UnitConversionManager.UnitIndex unitIndex = 0)
        {
            IField wwField = WetWellElementManager.DomainElementField(fieldName, "Physical");

            if (unitIndex != 0)
            {
                ((IUnitizedField)wwField).WorkingUnitIndex = unitIndex;
            }

            return wwField.GetValues();
        }

        private IDomainElementManager WetWellElementManager
        {
            get
            {
                if (m_wetWellMan == null)
                {
                    m_wetWellMan = m_domainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager);
                }
                return m_wetWellMan;
            }
        }

        /// <summary>
        /// Created on first use and added to by SaveInflowToWetWellToMap.
        /// AdjustWetWellHGLsAndRunEngine reads from it.
        /// </summary>
        private IDictionary WetWellIdTotalInflowMap
        {
            get
            {
                if (m_wetWellIdTotalInflowMap == null)
                {
                    m_wetWellIdTotalInflowMap = new Hashtable();
                }
                return m_wetWellIdTotalInflowMap;
            }
        }

        /// <summary>
        /// Created on first use. At the end of a full run it is handed to the GVF network as
        /// PressureNodeResultList.
        /// </summary>
        private ArrayList PressureNodeDryWeatherResultList
        {
            get
            {
                if (m_pressureNodeDryWeatherResultList == null)
                {
                    m_pressureNodeDryWeatherResultList = new ArrayList();
                }
                return m_pressureNodeDryWeatherResultList;
            }
        }



        /// <summary>
        /// The run start time in seconds. The time loop starts here, and the record methods use a
        /// match with it to detect that a new pressure sub network run has begun.
        /// </summary>
        private int StartTime
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Built on first access by CreateVspSuctionSideWetWellMap. Only the keys are used, as a
        /// set of wet-well ids.
        /// </summary>
        private IDictionary VspSuctionSideWetWellMap
        {
            get
            {
                if (m_vspSuctionSideWetWellMap == null)
                {
                    CreateVspSuctionSideWetWellMap();
                }
                return m_vspSuctionSideWetWellMap;
            }
        }
        private IDictionary m_vspSuctionSideWetWellMap;
	#endregion end of properties

    }
}
