/*
 * Provides two network-kind contexts and an abstract initializer that uses one of them to prepare
 * a pressure network before tracing. Each context resolves domain element managers and fields from
 * an IDomainDataSet on first use and caches them. Each context also answers element-type tests and
 * valve-setting queries, and the gas context mostly returns fixed answers. NetworkInitializerBase
 * reads field values through its context and writes into the vertex and edge data of m_network. It
 * marks valve vertices closable, records the isolation valves along each pipe in distance order,
 * and reverses pipes that carry a wye check valve so their direction follows the valve's setting.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Network;

namespace Syrofen.NetworkBuilder.Water
{
    #region <IdahoNetworkBuilderAppContext.cs>
    /// <summary>
    /// Water-side context. Each manager property looks itself up by name or by DomainElementType id
    /// on first read and stores the result, so later reads return the same instance. A null lookup
    /// result is not stored, so it is looked up again on the next read.
    /// </summary>
    public class IdahoNetworkBuilderAppContext : NetworkBuilderAppContextBase
    {
        /// <summary>
        /// Filled on first read of PipeHasCheckValveField and reused by both check-valve queries
        /// and by GetPipeHasCheckValveValues.
        /// </summary>
        private IField m_pipeHasCheckValveField;

        private IDomainElementManager m_gpvMan;
        private IDomainElementManager m_fcvMan;
        private IDomainElementManager m_tcvMan;
        private IDomainElementManager m_psvMan;
        private IDomainElementManager m_prvMan;
        private IDomainElementManager m_pbvMan;
        private IDomainElementManager m_turbineMan;
        private IDomainElementManager m_checkValveMan;
        private IDomainElementManager m_orificeBetweenTwoPipesMan;
        private IDomainElementManager m_valveWithLinearAreaChangeMan;
        private IDomainElementManager m_standardPumpMan;
        private IDomainElementManager m_pumpBatteryMan;
        private IDomainElementManager m_surgeTankMan;
        private IDomainElementManager m_periodicHeadFlowMan;

        /// <summary>
        /// Maps a valve element-type id to that type's "ValveSetting" initial-settings field. A
        /// missing key reads as null, which is what triggers the lookup in
        /// GetValveInitialSettingsField.
        /// </summary>
        private Hashtable m_valveInitialSettingFieldsMap = new Hashtable();

        public IdahoNetworkBuilderAppContext(IDomainDataSet dataSet)
            : base(dataSet)
        {
        }

        /// <summary>
        /// Overrides the base member, so base-class code that asks for check valves gets the
        /// "CheckValve" manager of this data set.
        /// </summary>
        public override IDomainElementManager CheckValveManager
        {
            get
            {
                if (m_checkValveMan == null)
                {
                    m_checkValveMan = m_dataSet.DomainElementManager("CheckValve");
                }
                return m_checkValveMan;
            }

        }

        public IDomainElementManager GpvManager
        {
            get
            {
                if (m_gpvMan == null)
                {
                    m_gpvMan = m_dataSet.DomainElementManager("GPV");
                }
                return m_gpvMan;
            }
        }

        public IDomainElementManager TurbineManager
        {
            get
            {
                if (m_turbineMan == null)
                {
                    m_turbineMan = m_dataSet.DomainElementManager("Turbine");
                }
                return m_turbineMan;
            }
        }

        public IDomainElementManager OrificeBetweenTwoPipesManager
        {
            get
            {
                if (m_orificeBetweenTwoPipesMan == null)
                {
                    m_orificeBetweenTwoPipesMan = m_dataSet.DomainElementManager("OrificeBetweenTwoPipes");
                }
                return m_orificeBetweenTwoPipesMan;
            }
        }

        public IDomainElementManager ValveWithLinearAreaChangeManager
        {
            get
            {
                if (m_valveWithLinearAreaChangeMan == null)
                {
                    m_valveWithLinearAreaChangeMan = m_dataSet.DomainElementManager("ValveWithLinearAreaChange");
                }
                return m_valveWithLinearAreaChangeMan;
            }
        }

        public IDomainElementManager FcvManager
        {
            get
            {
                if (m_fcvMan == null)
                {
                    m_fcvMan = m_dataSet.DomainElementManager("FCV");
                }
                return m_fcvMan;
            }
        }

        public IDomainElementManager TcvManager
        {
            get
            {
                if (m_tcvMan == null)
                {
                    m_tcvMan = m_dataSet.DomainElementManager("TCV");
                }
                return m_tcvMan;
            }
        }

        public IDomainElementManager PsvManager
        {
            get
            {
                if (m_psvMan == null)
                {
                    m_psvMan = m_dataSet.DomainElementManager("PSV");
                }
                return m_psvMan;
            }
        }

        public IDomainElementManager PrvManager
        {
            get
            {
                if (m_prvMan == null)
                {
                    m_prvMan = m_dataSet.DomainElementManager("PRV");
                }
                return m_prvMan;
            }
        }

        public IDomainElementManager PbvManager
        {
            get
            {
                if (m_pbvMan == null)
                {
                    m_pbvMan = m_dataSet.DomainElementManager("PBV");
                }
                return m_pbvMan;
            }
        }

        public IDomainElementManager StandardPumpManager
        {
            get
            {
                if (m_standardPumpMan == null)
                {
                    m_standardPumpMan = m_dataSet.DomainElementManager("StandardPump");
                }
                return m_standardPumpMan;
            }
        }

        public IDomainElementManager PumpBatteryManager
        {
            get
            {
                if (m_pumpBatteryMan == null)
                {
                    // Resolved by casting a DomainElementType value to its numeric id rather than
                    // by name, like the surge tank and periodic head-flow managers below.
                    m_pumpBatteryMan = m_dataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager);
                }
                return m_pumpBatteryMan;
            }
        }

        public IDomainElementManager SurgeTankManager
        {
            get
            {
                if (m_surgeTankMan == null)
                {
                    m_surgeTankMan = m_dataSet.DomainElementManager((int)DomainElementType.SurgeTank);
                }
                return m_surgeTankMan;
            }
        }

        public IDomainElementManager PeriodicHeadFlowManager
        {
            get
            {
                if (m_periodicHeadFlowMan == null)
                {
                    m_periodicHeadFlowMan = m_dataSet.DomainElementManager((int)DomainElementType.PeriodicHeadFlow);
                }
                return m_periodicHeadFlowMan;
            }
        }

        /// <summary>
        /// Compares the raw element-type id with one fixed number, so only that one type counts as
        /// a pipe here.
        /// </summary>
        public override bool IsPipeType(int elementType)
        {
            return (elementType == 69);
        }

        /// <summary>
        /// Three distinct type ids are treated as pumps; any other id, including the pump
        /// battery's, is only a pump if it is one of these.
        /// </summary>
        public override bool IsPumpType(int elementType)
        {
            return (elementType == 68 ||
                    elementType == 72 ||
                    elementType == 300);
        }

        public override bool IsOrificeBetweenTwoPipesType(int elementType)
        {
            return elementType == 307;
        }

        /// <summary>
        /// Reads one pipe's value through the lazily resolved field. Unboxing to bool throws if the
        /// stored value is null or not a bool.
        /// </summary>
        public override bool GetPipeHasCheckValve(int elementId)
        {
            return (bool)PipeHasCheckValveField.GetValue(elementId);
        }

        /// <summary>
        /// Reads from a map fetched earlier with GetPipeHasCheckValveValues, which avoids a field
        /// read per pipe. An id missing from the map yields no bool, so the cast fails.
        /// </summary>
        public override bool GetPipeHasCheckValve(IDictionary getValuesMap, int elementId)
        {
            return (bool)getValuesMap[elementId];
        }

        /// <summary>
        /// Uses the cached per-type setting field and compares the stored int with
        /// ValveSetting.ValveClosed. Together with GetValveIsInitiallyActive, a setting that is
        /// neither value answers false to both.
        /// </summary>
        public override bool GetValveIsInitiallyClosed(int elementTypeId, int valveId)
        {
            int isoSetting = (int)GetValveInitialSettingsField(elementTypeId).GetValue(valveId);

            return isoSetting == (int)ValveSetting.ValveClosed;
        }

        /// <summary>
        /// Returns the values of every pipe in one call, keyed by pipe id, for use with the
        /// two-argument GetPipeHasCheckValve.
        /// </summary>
        public override IDictionary GetPipeHasCheckValveValues()
        {
            return PipeHasCheckValveField.GetValues();
        }

        public override bool GetValveIsInitiallyActive(int elementTypeId, int valveId)
        {
            int isoSetting = (int)GetValveInitialSettingsField(elementTypeId).GetValue(valveId);

            return isoSetting == (int)ValveSetting.ValveActive;
        }

        /// <summary>
        /// Asks the data set on every call; nothing is cached at this level.
        /// </summary>
        protected override IDomainElementManager GetPipeManager()
        {
            return m_dataSet.DomainElementManager("IdahoPipe");
        }

        protected override IField GetPipeInitialSettingField()
        {
            // Resolved through PipeManager, so the pipe manager must be available before this
            // field is requested.
            return PipeManager.DomainElementField("PipeStatus", "InitialSettings");
        }

        private IField GetValveInitialSettingsField(int elementTypeId)
        {
            // Worked case: the first call for type id T looks up T's manager, fetches its
            // "ValveSetting" field and stores it under T. A second call for T skips the lookup.
            // Despite the local's name, any valve type id is served the same way.
            if (m_valveInitialSettingFieldsMap[elementTypeId] == null)
            {
                IDomainElementManager gpvManager = m_dataSet.DomainElementManager(elementTypeId);
                IField gpvInitialSettings = gpvManager.DomainElementField("ValveSetting", "InitialSettings");
                m_valveInitialSettingFieldsMap[elementTypeId] = gpvInitialSettings;
            }
            return (IField)m_valveInitialSettingFieldsMap[elementTypeId];
        }

        private IField PipeHasCheckValveField
        {
            get
            {
                if (m_pipeHasCheckValveField == null)
                {
                    // Looked up once and then reused for every per-pipe query.
                    m_pipeHasCheckValveField = PipeManager.DomainElementField("Physical_HasCheckValve", "Physical");
                }
                return m_pipeHasCheckValveField;
            }
        }
    }
    #endregion
}

namespace Syrofen.NetworkBuilder.Water
{
    #region <GasNetworkBuilderAppContext.cs>
    /// <summary>
    /// Gas-side context. It resolves node, regulating-valve and pipe managers by name. Check
    /// valves, pumps, orifices and valve initial-setting queries all give fixed negative or empty
    /// answers.
    /// </summary>
    public class GasNetworkBuilderAppContext : NetworkBuilderAppContextBase
    {
        private IDomainElementManager m_nodeMgr;
        private IDomainElementManager m_regulatingValveMgr;

        public GasNetworkBuilderAppContext(IDomainDataSet dataSet)
            : base(dataSet)
        {
        }

        /// <summary>
        /// Gets the Node Domain Element Manager.
        /// </summary>
        public IDomainElementManager NodeManager
        {
            get 
            {
                if (m_nodeMgr == null)
                {
                    // Cached after the first non-null lookup, in the same way as the water
                    // context's managers.
                    m_nodeMgr = m_dataSet.DomainElementManager("GasNode");
                }

                return m_nodeMgr; 
            }
        }

        /// <summary>
        /// Gets the Regulating Valve Domain Element Manager.
        /// </summary>
        public IDomainElementManager RegulatingValveManager
        {
            get
            {
                if (m_regulatingValveMgr == null)
                {
                    m_regulatingValveMgr = m_dataSet.DomainElementManager("GasRegulatingValve");
                }

                return m_regulatingValveMgr;
            }
        }

        /// <summary>
        /// Callers must cope with a null manager.
        /// InitializePipeStatusForCheckValvesWithWyeDirection only reads it after finding a
        /// non-empty wye list.
        /// </summary>
        public override IDomainElementManager CheckValveManager
        {
            // Currently check-valves are not supported in the gas network as a
            // transmission main or distribution main
            get { return null; }
        }

        public override bool IsPipeType(int elementType)
        {
            // A single fixed type id identifies gas pipes.
            return (elementType == 603);
        }

        public override bool IsPumpType(int elementType)
        {
            // currently no pumps
            return false;
        }

        public override bool IsOrificeBetweenTwoPipesType(int elementType)
        {
            // Currently orifice's are not supported in the gas network
            return false;
        }

        /// <summary>
        /// A new empty Hashtable is returned on each call, so no pipe id is ever found in it.
        /// </summary>
        public override IDictionary GetPipeHasCheckValveValues()
        {
            // Currently check-valves are not supported in the gas network as a
            // transmission main or distribution main
            return new Hashtable();
        }

        public override bool GetPipeHasCheckValve(int elementId)
        {
            // Currently check-valves are not supported in the gas network as a
            // transmission main or distribution main
            return false;
        }

        public override bool GetPipeHasCheckValve(IDictionary getValuesMap, int elementId)
        {
            // Currently check-valves are not supported in the gas network as a
            // transmission main or distribution main
            return false;
        }

        /// <summary>
        /// Because both initial-setting queries return false, the initial-setting modes of
        /// InitializeClosableValveStatus mark no gas valve closable.
        /// </summary>
        public override bool GetValveIsInitiallyClosed(int elementTypeId, int valveId)
        {
            // currently not supported
            return false;
        }

        public override bool GetValveIsInitiallyActive(int elementTypeId, int valveId)
        {
            // currently not supported
            return false;
        }

        protected override IDomainElementManager GetPipeManager()
        {
            return m_dataSet.DomainElementManager("GasPipe");
        }

        protected override IField GetPipeInitialSettingField()
        {
            // Gas pipes keep their initial setting under a differently named field than the water
            // pipes' "PipeStatus".
            return PipeManager.DomainElementField("GasPipeInitialSetting", "InitialSettings");
        }
    }
    #endregion
}

namespace Syrofen.NetworkBuilder.Water
{
    #region <NetworkInitializerBase.cs>
    /// <summary>
    /// Base for initializers that prepare m_network for tracing. Subclasses supply
    /// InitializeNetwork, the default closability rule, the default isolation status and the rule
    /// for excluding an isolation valve. The protected helpers read field values through
    /// ApplicationContext and write closability, open state, valve lists and direction into the
    /// network's vertex and edge data.
    /// </summary>
    public abstract class NetworkInitializerBase
    {
        protected IDomainDataSet m_dataSet;
        protected HmiIdahoNetwork m_network;
        protected NetworkBuilderAppContextBase m_appContext;
        /// <summary>
        /// Passed to ShouldExcludeIsolationValve so the subclass rule can keep valves listed here
        /// in the trace.
        /// </summary>
        protected HmIDCollection m_overrideUseInTraceIsoValveList;
        /// <summary>
        /// A valve listed here is left out of a pipe's valve list even when
        /// ShouldExcludeIsolationValve would keep it.
        /// </summary>
        protected HmIDCollection m_overrideNotUseInTraceIsoValveList;
        /// <summary>
        /// May be null, and every use tests for null first. Only the UseClosableValveStatus branch
        /// of InitializeClosableValveStatus and the isolation-valve pass consult it.
        /// </summary>
        protected HmIDCollection m_excludedValveIds;

        /// <summary>
        /// Upon construction this should be populated with all edges not having an end node
        /// </summary>
        public HmIDCollection EdgesWithoutEndNode { get; set; }

        public abstract void InitializeNetwork();
        public abstract DefaultIsClosable GetDefaultEdgeIsClosable();
        
        /// <summary>
        /// Get the default isolation valve setting of the network
        /// </summary>
        protected abstract int GetDefaultIsolationValveStatus();
        
        /// <summary>
        /// Determine if the isolation valve should be excluded from trace
        /// </summary>
        protected abstract bool ShouldExcludeIsolationValve(int isoStatus, int valveId, IDictionary isoValveSettingDic, 
            HmIDCollection overrideUseInTraceIsoValveList);

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="excludedValveIds">
        /// this is a list of valves that we don't want to use to mark a pipe as closable -- currently all isolation valves are "closable",
        /// but valves closed by Flexnet simulation loop are also "closeable"; but Flexnet valves do not participate in network skeletionization, 
        /// so we need to prevent them from setting "closability" of a pipe (Pipe Gamut Ids are supposed to remain unchanged between traces 
        /// of the same scenario)
        /// </param>
        public NetworkInitializerBase(IDomainDataSet adataset, HmiIdahoNetwork network, 
            NetworkBuilderAppContextBase appContext, HmIDCollection excludedValveIds)
        {
            m_dataSet = adataset;
            m_network = network;
            m_appContext = appContext;
            // Starts null, and null means the isolation-valve pass skips no pipe for lacking an
            // end node.
            EdgesWithoutEndNode = null;
            m_excludedValveIds = excludedValveIds;
            // Both override lists start empty, so by default only ShouldExcludeIsolationValve
            // decides which valves are left out.
            m_overrideUseInTraceIsoValveList = new HmIDCollection();
            m_overrideNotUseInTraceIsoValveList = new HmIDCollection();
        }

        /// <summary>
        /// Initializes the "closable" valve status
        /// </summary>
        protected void InitializeClosableValveStatus(IDomainElementManager valveManager, int valveStatus)
        {
            // Sets IsClosable on the vertex data of every element of the given manager, according
            // to the mode in valveStatus. In UseClosableValveStatus mode every valve is written,
            // true unless excluded. The other modes only ever set true and leave unmatched valves
            // as they were. A mode value matching no case changes nothing.
            int valveTypeId = valveManager.DomainElementType().Id;
            HmIDCollection valveIds = valveManager.ElementIDs();

            switch (valveStatus)
            {
                case (int)NetworkClosablePipeDetermination.UseClosableValveStatus:
                    for (int i = 0; i < valveIds.Count; i++)
                    {
                        HmiIdahoVertexData idahoVertexData = (HmiIdahoVertexData)(m_network.GetVertexData(valveIds[i]));

                        // Writing false here also clears a closable flag an earlier call may have
                        // set for an excluded valve.
                        if (m_excludedValveIds != null && m_excludedValveIds.Contains(valveIds[i]))
                        {
                            idahoVertexData.IsClosable = false;
                        }
                        else
                        {
                            idahoVertexData.IsClosable = true;
                        }
                    }
                    break;

                case (int)NetworkClosablePipeDetermination.InitialSettingClosedAndClosableValveStatus:
                    for (int i = 0; i < valveIds.Count; i++)
                    {
                        int valveId = valveIds[i];
                        // The type id read once above selects the cached initial-setting field
                        // inside the context for every valve of this manager.
                        if (ApplicationContext.GetValveIsInitiallyClosed(valveTypeId, valveId))
                        {
                            HmiIdahoVertexData idahoVertexData =
                                (HmiIdahoVertexData)(m_network.GetVertexData(valveId));
                            idahoVertexData.IsClosable = true;
                        }
                    }
                    break;

                case (int)NetworkClosablePipeDetermination.InitialSettingActiveAndClosableValveStatus:

                    for (int i = 0; i < valveIds.Count; i++)
                    {
                        int valveId = valveIds[i];
                        if (ApplicationContext.GetValveIsInitiallyActive(valveTypeId, valveId))
                        {
                            HmiIdahoVertexData idahoVertexData =
                                (HmiIdahoVertexData)(m_network.GetVertexData(valveIds[i]));
                            idahoVertexData.IsClosable = true;
                        }
                    }
                    break;

                case (int)NetworkClosablePipeDetermination.InitialSettingNotUnknownAndClosableValveStatus:
                    for (int i = 0; i < valveIds.Count; i++)
                    {
                        int valveId = valveIds[i];
                        // Example: a valve whose setting is ValveActive passes the first test and
                        // is marked closable. A valve whose setting is neither active nor closed
                        // fails both tests and keeps its current flag.
                        if (ApplicationContext.GetValveIsInitiallyActive(valveTypeId, valveId) 
                            || ApplicationContext.GetValveIsInitiallyClosed(valveTypeId, valveId))
                        {
                            HmiIdahoVertexData idahoVertexData =
                                (HmiIdahoVertexData)(m_network.GetVertexData(valveIds[i]));
                            idahoVertexData.IsClosable = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Initialize the Pipe Status of edges that have isolation valves. The valves initial setting
        /// determines if the pipe is initially open.
        /// </summary>

        protected void InitializePipeStatusForIsolationValves()
        {
            // Reads every needed field as a whole dictionary before looping, then makes two
            // passes. The first pass filters the isolation valves and groups the kept ones by pipe
            // with their distances from the pipe start. The second pass sorts each group by
            // distance and stores it on the pipe's edge data.
            IDomainElementManager domainManager = ApplicationContext.IsolationValveManager;

            // Get the nodeIds to which the valves are attached
            IField nodeSettingField = domainManager.DomainElementField("HMIGeometryReferenceNode",
                                                                                     "HmiDataSetGeometry");
            // Get the edge ids 
            IField edgeIdField = domainManager.DomainElementField("HMITopologyReferenceNodeLinkID",
                                                                             "HMIDataSetTopology");
            IDictionary edgeIdValues = edgeIdField.GetValues();

            // Drives the valve loop; each value is the valve's GeometryReferenceNode, which is
            // read again at the distance step.
            IDictionary isolationValveNodeValues = nodeSettingField.GetValues();

            // get the edge lengths
            IField pipeLengthField = ApplicationContext.PipeManager.DomainElementField("HMIGeometryScaledLength",
                                                                                 "HmiDataSetGeometry");

            //get the isolation valve initial settings
            IField initialSettingField = domainManager.DomainElementField("IsolationValveInitialSetting",
                                                                          "InitialSettings");

            // Read once and used three times per valve: the open test, the closed test and the
            // exclusion rule.
            IDictionary isoValveSettingDic = initialSettingField.GetValues();

            // get the isolation valve operability
            IField isOperableField = domainManager.DomainElementField("Physical_IsOperable",
                                                                      "Physical");
            IDictionary isoValveIsOperableDic = isOperableField.GetValues();

            //get the valve element active field

            IField activeTopologyField = domainManager.DomainElementField("HMIActiveTopologyIsActive",
                                                                          "HMIActiveTopology");

            IDictionary valvesActiveDictionary = activeTopologyField.GetValues();

            IField pipeActiveTopologyField =
                ApplicationContext.PipeManager.DomainElementField("HMIActiveTopologyIsActive",
                                                            "HMIActiveTopology");

            // Keyed by pipe id. A pipe missing from it is treated as inactive because of the
            // Contains check before the cast.
            IDictionary pipeActiveDictionary = pipeActiveTopologyField.GetValues();

            // hash table to hold the valve ids for each edge and maintain
            // dictionary of pipe to valves list
            Hashtable pipeToListOfValves = new Hashtable();
            // Parallel to pipeToListOfValves. Each kept valve is appended to both lists of its
            // pipe together, so index i of one matches index i of the other. The mismatch
            // exceptions enforce that a pipe key is in both tables or in neither.
            Hashtable pipeToListOfdistances = new Hashtable();

            // Fetched once and passed unchanged to every ShouldExcludeIsolationValve call.
            int isoStatus = GetDefaultIsolationValveStatus();
            IDictionaryEnumerator valveEnumerator = isolationValveNodeValues.GetEnumerator();
            IDomainElementManager pipeManager = ApplicationContext.PipeManager;
            while (valveEnumerator.MoveNext())
            {
                // Inactive valves are skipped entirely. The bool cast throws if a valve has no
                // entry in the active dictionary.
                int isolationValve = (int)valveEnumerator.Key;

                // first check to see if the valve is initially active
                if ((bool)valvesActiveDictionary[isolationValve])
                {
                    // Walk through each of the isolation valves.

                    // if it is operable or its initial setting is not open and it is not excluded,
                    // determine the edge that it is associated with

                    if (((bool)isoValveIsOperableDic[isolationValve] 
                        || (IsolationValveSetting)isoValveSettingDic[isolationValve] != IsolationValveSetting.IsolationValveOpen) 
                        && (m_excludedValveIds == null || !m_excludedValveIds.Contains(isolationValve)))
                    {
                        // Reaching here needs an operable valve or a valve not set open, and the
                        // valve must not be excluded. For example, an inoperable valve set open is
                        // dropped, while an inoperable closed valve continues. A missing pipe
                        // reference becomes 0.
                        int edgeId = (edgeIdValues[isolationValve] != null) ? (int)edgeIdValues[isolationValve] : 0;

                        // A reference to a pipe the pipe manager does not hold is also turned into
                        // 0, so the next test rejects it.
                        if (!pipeManager.Exists(edgeId))
                        {
                            edgeId = 0;
                        }
                        if (edgeId != 0 && pipeActiveDictionary.Contains(edgeId)
                            && (bool)pipeActiveDictionary[edgeId])
                        {
                            // ignore those edges which have no end node

                            if (EdgesWithoutEndNode == null || !EdgesWithoutEndNode.Contains(edgeId))
                            {
                                // The edge id doubles as the network edge key, so the pipe's
                                // element id addresses its edge data directly.
                                IPressureEdgeData pressureEdgeData = m_network.GetEdgeData(edgeId);

                                // if the valve is initially closed, then set the pipe as not initially open
                                if ((IsolationValveSetting)isoValveSettingDic[isolationValve] == IsolationValveSetting.IsolationValveClosed)
                                {
                                    // Applied before the closability and exclusion checks, so a
                                    // closed valve closes its pipe even when it is left out of the
                                    // pipe's valve list.
                                    pressureEdgeData.IsInitialOpen = false;
                                }

                                // for pressure pipes previously initialized base on closable isolation valves, now we need this
                                // to figure out whether this pipe is closable so we can declare it as a source
                                if (!pressureEdgeData.IsClosable)
                                {
                                    // and if we should not exclude the valve from TRACE
                                    if (!ShouldExcludeIsolationValve(isoStatus, isolationValve, isoValveSettingDic, m_overrideUseInTraceIsoValveList))
                                    {
                                        // and if user did not specifically ask to exclude the valve from TRACE
                                        if (!m_overrideNotUseInTraceIsoValveList.Contains(isolationValve))
                                        {
                                            ArrayList valveListForPipe;
                                            ArrayList valveDistanceListForPipe;
                                            // The first kept valve of a pipe creates both lists.
                                            // Later valves of the same pipe append to the existing
                                            // ones.
                                            if (!pipeToListOfValves.Contains(edgeId))
                                            {
                                                if (pipeToListOfdistances.Contains(edgeId))
                                                {
                                                    throw new Exception("Mismatch of pipe valves and pipe distances");
                                                }
                                                valveListForPipe = new ArrayList();
                                                pipeToListOfValves.Add(edgeId, valveListForPipe);

                                                valveDistanceListForPipe = new ArrayList();
                                                pipeToListOfdistances.Add(edgeId, valveDistanceListForPipe);
                                            }
                                            else
                                            {
                                                if (!pipeToListOfdistances.Contains(edgeId))
                                                {
                                                    throw new Exception("Mismatch of pipe valves and pipe distances");
                                                }
                                                valveListForPipe = (ArrayList)pipeToListOfValves[edgeId];
                                                valveDistanceListForPipe = (ArrayList)pipeToListOfdistances[edgeId];
                                            }
                                            valveListForPipe.Add(isolationValve);
                                            // The enumerator's current value is the same
                                            // GeometryReferenceNode whose key is this valve.
                                            GeometryReferenceNode subObject = ((GeometryReferenceNode)((DictionaryEntry)valveEnumerator.Current).Value);

                                            double valveDistance;

                                            // Distances are normalised to the pipe's start.
                                            // Example: a 120-long pipe with a valve 30 from the
                                            // end reference gives 120 - 30 = 90.
                                            if (subObject.IsRefStartPoint)
                                            {
                                                valveDistance = subObject.DistanceFromRefPoint;
                                            }
                                            else
                                            {
                                                double pipeLength = (double)pipeLengthField.GetValue(edgeId);
                                                valveDistance = pipeLength - subObject.DistanceFromRefPoint;
                                            }
                                            valveDistanceListForPipe.Add(valveDistance);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The second pass checks the context's PipeIsActiveDictionary, a separate source from
            // the pipe active field read above, so a pipe may be grouped yet not written.
            IDictionaryEnumerator pipeValvesEnumerator = pipeToListOfValves.GetEnumerator();
            while (pipeValvesEnumerator.MoveNext())
            {
                int edgeId = (int)pipeValvesEnumerator.Key;
                if (ApplicationContext.PipeIsActiveDictionary.Contains(edgeId) 
                    && (bool)ApplicationContext.PipeIsActiveDictionary[edgeId])
                {
                    ArrayList valveIds = (ArrayList)pipeValvesEnumerator.Value;
                    ArrayList distances = (ArrayList)pipeToListOfdistances[edgeId];

                    // ToArray with an element type gives typed arrays, which the casts and
                    // Array.Sort need.
                    int[] valveIdsArray = (int[])valveIds.ToArray(typeof(int));
                    double[] distancesArray = (double[])distances.ToArray(typeof(double));

                    if (valveIdsArray.Length > 1)
                    {
                        // Sorts the distances ascending and moves the valve ids in step. Example:
                        // valves [7, 3] at [80, 15] become [3, 7] at [15, 80]. Equal distances may
                        // come out in either order.
                        Array.Sort(distancesArray, valveIdsArray);
                    }

                    // this object needs a special method as it is a digraph sub object
                    HmiIdahoEdgeData hmiPipeData = (HmiIdahoEdgeData)m_network.GetEdgeData(edgeId);
                    // Valves and distances are added in sorted order. Any pipe with at least one
                    // valve ends up divisible.
                    for (int i = 0; i < valveIdsArray.Length; i++)
                    {
                        hmiPipeData.AddValveId(valveIdsArray[i]);
                        hmiPipeData.AddValveDistance(distancesArray[i]);
                        hmiPipeData.IsDivisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Initialize the Pipe Status of edges that have check valves which use the wye direction
        /// </summary>
        protected void InitializePipeStatusForCheckValvesWithWyeDirection()
        {
            // Returning early on an empty list keeps CheckValveManager unread, which matters for a
            // context that returns null for it.
            if (ApplicationContext.CheckValveNodeWithWyeList.Count == 0)
            {
                return;
            }

            IDomainElementManager checkValveManager = ApplicationContext.CheckValveManager;

            // Get the edgeIds to which the valves are attached
            IField pipeIdField = checkValveManager.DomainElementField("Physical_CheckValvePipeWithWye",
                                                                      "Physical");

            // Holds each wye check valve's setting, read as AtWyeLandaVioion below.
            IField landaVioionField = checkValveManager.DomainElementField("CheckValveLandaVioion",
                                                                             "Physical");

            foreach (int checkValveWithWyeId in ApplicationContext.CheckValveNodeWithWyeList)
            {
                object pipeIdValue = pipeIdField.GetValue(checkValveWithWyeId);
                
                // A wye check valve with no pipe reference is skipped without changing anything.
                if (pipeIdValue == null)
                {
                    // No pipe attached to wye check valve...skip, Next!
                    continue;
                }

                int edgeId = (int)pipeIdValue;
                // Unboxing the stored value to the enum throws if it is null or of another type.
                AtWyeLandaVioion landaVioion = (AtWyeLandaVioion)landaVioionField.GetValue(checkValveWithWyeId);

                // for all vertices (only 2 vertices arranged in a T) find those edges containing the
                // check value edge and hence determine the flow direction

                HmIDCollection edges = m_network.GetAllEdgesOfVertex(checkValveWithWyeId);

                // Only a pipe actually joined to the valve vertex is oriented. A reference to a
                // pipe elsewhere is ignored.
                if (edges.Contains(edgeId))
                {
                    int startNode = m_network.GetEdgeStartId(edgeId);
                    int stopNode = m_network.GetEdgeStopId(edgeId);

                    // After this step a TowardsWye valve always sits at the stop end of its pipe
                    // and an AwayFromWye valve at the start end. For example, a valve at the start
                    // with TowardsWye is reversed so that the valve becomes the stop node.
                    if (startNode == checkValveWithWyeId)
                    {
                        if (landaVioion == AtWyeLandaVioion.TowardsWye)
                        {
                            m_network.ReverseEdge(edgeId);
                        }
                    }
                    else if (stopNode == checkValveWithWyeId)
                    {
                        if (landaVioion == AtWyeLandaVioion.AwayFromWye)
                        {
                            m_network.ReverseEdge(edgeId);
                        }
                    }

                    // Set for every joined pipe, including one whose end ids match neither case
                    // above and so is not reversed.
                    HmiIdahoEdgeData hmiPipeData = (HmiIdahoEdgeData)m_network.GetEdgeData(edgeId);
                    hmiPipeData.HasCheckValve = true;
                }
            }
        }


        /// <summary>
        /// Exposes the context passed to the constructor unchanged; all helpers read their managers
        /// and fields through it.
        /// </summary>
        protected NetworkBuilderAppContextBase ApplicationContext
        {
            get
            {
                return m_appContext;
            }
        }

    }
    #endregion
}
