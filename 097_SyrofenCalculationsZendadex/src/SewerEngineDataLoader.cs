/*
 * Gathers the data a gravity-flow sewer solver needs from one scenario and returns it as a single
 * keyed table. Load drives the sequence: calculation options, gravity nodes, boundary nodes and
 * conduits come from element-specific readers, and JoinLists regroups their keyed lists into the
 * lists stored under GVFNetworkDataTypes keys. Each reader is built lazily on first access,
 * receives this loader and the engine input, and is kept for later calls. Between the load parts
 * CheckEngineLoadingStep reports progress and throws EngineCancelException when the indicator
 * reports a cancel, so a cancelled load ends in an exception rather than a partial table.
 */
namespace Syrofen.Calculations.Zendadex
{
    using Domain;
    using Domain.ModelingObjects;
    using Domain.StormSewer;
    using Syrofen.Domain;
    using Syrofen.Support.Support;
    using Hydraulics;
    using Network;
    using Calculations.HydrologyHydraulics.Calculations;
    using StormSewer;
    using Support;
    using Calculations.Support;
    using System;
    using System.Collections;
    using Syrofen.Calculations.GVFSolver;

    public class SewerEngineDataLoader : EngineDataLoaderBase, ISewerEngineDataLoader
    {
        private IElementDataReader m_readerGlobalConstraints;
        private ICalculationOptionsDataReader m_dataReaderCalcOptions;
        private IConduitDataReader m_dataReaderConduit;
        private IGravityStructureDataReader m_dataReaderJunctionChamber;
        private IGravitySurfaceStructureDataReader m_dataReaderManhole;
        private IOutfallDataReader m_dataReaderOutfall;
        private IGravityNodeDataReader m_dataReaderWetWell;
        private INodeDataReader m_dataReaderPressureJunction;
        /// <summary>
        /// Cached on first read of ActiveNodeMap and never refreshed, so a loader reflects the
        /// active topology as it stood at that first read.
        /// </summary>
        private IHmIDToObjectDictionary m_mapActiveNode;
        private IPatternDataReader m_readerPattern;
        /// <summary>
        /// Set only from outside through Progress; nothing in this class increments it, so each
        /// check reports whatever value was last assigned.
        /// </summary>
        private int m_intProgress;
        /// <summary>
        /// Supplies outgoing edges for PipeIdsConnectedToNodeId; it is not consulted by Load
        /// itself.
        /// </summary>
        private HmiNetwork m_network;
        private HydrologyHydraulicsRunner m_hhRunner;

        public SewerEngineDataLoader(INumericalEngineInput engineInput, IGVFPressureEngineLoadingProgress progressIndicator, HmiNetwork network)
            : base(engineInput, progressIndicator)
        {
            // The engine input and progress indicator go to the base, so ProgressIndicator and
            // EngineInput used below come from there.
            m_network = network;
        }

        public override void CheckEngineLoadingStep()
        {
            // A fresh event object per check: the indicator marks IsCanceled on it, and that flag
            // is copied into CancelledByUser before the throw.
            EngineLoadProgressEventArgs e = new EngineLoadProgressEventArgs();
            e.Progress = Progress;
            ((IGVFPressureEngineLoadingProgress)ProgressIndicator).IncrementLoadStatus(e);
            CancelledByUser = e.IsCanceled;
            if (CancelledByUser)
            {
                throw new EngineCancelException(TextManager.Current["CalculationCancelledByUserMsg"]);
            }
        }

        public override void UpdateLoadStatus(EngineLoadStepStartedEventArgs e)
        {
            ((IGVFPressureEngineLoadingProgress)ProgressIndicator).UpdateLoadStatus(e);
        }

        public HmIDCollection PipeIdsConnectedToNodeId(int nodeId)
        {
            // Returns only the edges leaving the vertex, so pipes that merely end at this node are
            // not included.
            return m_network.GetOutEdgesOfVertex(nodeId);
        }

        public int Progress
        {
            get
            {
                return m_intProgress;
            }
            set
            {
                m_intProgress = value;
            }
        }

        public override IHmIDToObjectDictionary ActiveNodeMap
        {
            get
            {
                if (m_mapActiveNode == null)
                {
                    // Read once from the domain data set's field and cast to the dictionary type;
                    // later reads reuse the cached map.
                    m_mapActiveNode = (IHmIDToObjectDictionary)EngineInput.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, 20).GetValues();
                }
                return m_mapActiveNode;
            }
        }

        public override ICalculationOptionsDataReader CalculationOptionsDataReader
        {
            get
            {
                if (m_dataReaderCalcOptions == null)
                {
                    // The active scenario decides which calculation options record is used; the
                    // options ID is looked up under the same engine name that keys the options in
                    // Load's result.
                    IScenario scenario = (IScenario)EngineInput.DomainDataSet.ScenarioManager.Element(EngineInput.ActiveScenario);
                    m_dataReaderCalcOptions = new SewerCalculationOptionsDataReader(scenario.CalculationOptionsID(CalcOptionEngineName), this, EngineInput, CalcOptionEngineName, false);
                }
                return m_dataReaderCalcOptions;
            }
        }

        public override IConduitDataReader ConduitDataReader
        {
            get
            {
                if (m_dataReaderConduit == null)
                {
                    // Like every reader property here, the reader is built on first use and then
                    // reused, so repeated Load calls share reader instances.
                    m_dataReaderConduit = new SewerConduitDataReader(this, EngineInput, 3);
                }
                return m_dataReaderConduit;
            }
        }

        public override IGravityStructureDataReader JunctionChamberDataReader
        {
            get
            {
                if (m_dataReaderJunctionChamber == null)
                {
                    m_dataReaderJunctionChamber = new SewerJunctionChamberDataReader(this, EngineInput);
                }
                return m_dataReaderJunctionChamber;
            }
        }

        public override IGravitySurfaceStructureDataReader ManholeDataReader
        {
            get
            {
                if (m_dataReaderManhole == null)
                {
                    m_dataReaderManhole = new SewerManholeDataReader(this, EngineInput, 1, CalcOptionEngineName);
                }
                return m_dataReaderManhole;
            }
        }

        public override IOutfallDataReader OutfallDataReader
        {
            get
            {
                if (m_dataReaderOutfall == null)
                {
                    m_dataReaderOutfall = new OutfallDataReader(this, EngineInput);
                }
                return m_dataReaderOutfall;
            }
        }

        public IGravityNodeDataReader WetWellDataReader
        {
            get
            {
                if (m_dataReaderWetWell == null)
                {
                    m_dataReaderWetWell = new SewerWetWellDataReader(this, EngineInput, CalcOptionEngineName);
                }
                return m_dataReaderWetWell;
            }
        }

        public INodeDataReader PressureJunctionDataReader
        {
            get
            {
                if (m_dataReaderPressureJunction == null)
                {
                    m_dataReaderPressureJunction = new PressureJunctionDataReader(this, EngineInput, CalcOptionEngineName);
                }
                return m_dataReaderPressureJunction;
            }
        }

        public override IElementDataReader GlobalConstraintDataReader
        {
            get
            {
                if (m_readerGlobalConstraints == null)
                {
                    // Fully qualified, so this is the storm sewer design reader rather than any
                    // other GlobalConstraintDataReader in the imported namespaces.
                    m_readerGlobalConstraints = new Syrofen.Calculations.StormSewer.Design.GlobalConstraintDataReader(this, EngineInput, 20, false);
                }
                return m_readerGlobalConstraints;
            }
        }

        public IPatternDataReader PatternDataReader
        {
            get
            {
                if (m_readerPattern == null)
                {
                    m_readerPattern = new PatternDataReader(this, EngineInput, CalcOptionEngineName);
                }
                return m_readerPattern;
            }
        }

        /// <summary>
        /// Only stored and returned here; nothing in this class reads it.
        /// </summary>
        public HydrologyHydraulicsRunner HhRunner
        {
            get
            {
                return m_hhRunner;
            }
            set
            {
                m_hhRunner = value;
            }
        }

        /// <summary>
        /// Loads the whole sewer network for the solver (the base declares it, and its callers,
        /// 098's engine, read the result): the calculation options under the
        /// engine's name, the gravity nodes, the boundaries (outfalls and wet wells), the conduits,
        /// the sewer loading nodes of manholes and junction chambers, and those of the pressure
        /// junctions and wet wells, each under its GVFNetworkDataTypes key, and the global constraint
        /// ("Design"); a design run also gets the design catalog lists. The engine loading step is
        /// checked between the parts, so a cancel stops the load.
        /// </summary>
        public override IDictionary Load(bool isValidating, IEngineLoadingProgress progressIndicator)
        {
            IDictionary result = new Hashtable();
            IHmIDToObjectDictionary options = LoadCalculationOptions(isValidating);
            // Each entry overwrites the same key, so if the options reader returns several
            // records, only the last one enumerated stays in the result.
            IHmIDToObjectDictionaryEnumerator optionsEnumerator = options.GetEnumerator();
            while (optionsEnumerator.MoveNext())
            {
                result[CalcOptionEngineName] = optionsEnumerator.Value;
            }
            CheckEngineLoadingStep();

            IHmIDToObjectDictionary nodes = LoadNodes(isValidating);
            CheckEngineLoadingStep();
            IHmIDToObjectDictionary boundaries = LoadBoundaryNodes(isValidating);
            CheckEngineLoadingStep();
            IHmIDToObjectDictionary links = LoadConduits(isValidating);
            CheckEngineLoadingStep();

            // The key order here, not the order in which LoadNodes filled them, sets the list
            // order: with 3, 2, 0, 1 and 4 entries under keys 1, 9, 2, 810 and 15, the junction
            // chamber entries of key 15 land at indices 6 to 9.
            result[(int)GVFNetworkDataTypes.GeneralNodes] = JoinLists(nodes, 1, 9, 2, 810, 15);
            result[(int)GVFNetworkDataTypes.Conduits] = JoinLists(links, 3, 4);
            result[(int)GVFNetworkDataTypes.Diversions] = JoinLists(links, 21);
            // Outfall entries of key 5 come first, then the wet wells' key-12 entries that
            // LoadBoundaryNodes copied in.
            result[(int)GVFNetworkDataTypes.InitialCondition] = JoinLists(boundaries, 5, 12);
            // The gravity sewer nodes stand index for index with the general nodes; the wet wells'
            // go with the pressure junctions', where the sub-network coordinator looks them up.
            result[(int)GVFNetworkDataTypes.OutfallWaterSurfaceElevations] = JoinLists(nodes, 100);
            ArrayList pressureSewerNodes = JoinLists(nodes, 13);
            // Pressure junction nodes come first and wet well nodes follow, so a wet well's index
            // is offset by the number of pressure junctions.
            pressureSewerNodes.AddRange(JoinLists(boundaries, 100));
            result[(int)GVFNetworkDataTypes.PressurePipeNodes] = pressureSewerNodes;
            // No reader of this loader gives pressure nodes to solve as gravity nodes, nor inflow or
            // output structures: those lists stay empty.
            result[(int)GVFNetworkDataTypes.PressurePipeList] = new ArrayList();
            result[(int)GVFNetworkDataTypes.InflowStructures] = new ArrayList();
            result[(int)GVFNetworkDataTypes.OutputStructures] = new ArrayList();

            // The engine reads the global constraint's variant cover on every run.
            result["Design"] = FirstValue(GlobalConstraintDataReader.Load(isValidating));
            // GvfCalculationType and DesignCatalogConduitDataReader come from the base; an
            // analysis run leaves CrossSectionList absent from the table.
            if (GvfCalculationType == GVFCalculationType.Design)
            {
                result[(int)GVFNetworkDataTypes.CrossSectionList] = FirstValue(DesignCatalogConduitDataReader.Load(isValidating));
            }
            return result;
        }

        /// <summary>
        /// One list of the entries of the given keys' lists, in key order; a key with no list adds
        /// nothing.
        /// </summary>
        private static ArrayList JoinLists(IHmIDToObjectDictionary lists, params int[] keys)
        {
            // A fresh list each time, so callers may extend the result without altering any
            // reader's own list.
            ArrayList joined = new ArrayList();
            foreach (int key in keys)
            {
                // The as-cast turns a missing key, a null entry or a value that is not a list into
                // a skip instead of an error.
                IList list = lists[key] as IList;
                if (list != null)
                {
                    joined.AddRange(list);
                }
            }
            return joined;
        }

        private static object FirstValue(IHmIDToObjectDictionary dictionary)
        {
            IHmIDToObjectDictionaryEnumerator enumerator = dictionary.GetEnumerator();
            // Null on an empty dictionary, so a reader that loads nothing yields a null entry in
            // the result rather than a failure.
            return enumerator.MoveNext() ? enumerator.Value : null;
        }

        protected override IHmIDToObjectDictionary LoadCalculationOptions(bool isValidating)
        {
            return CalculationOptionsDataReader.Load(isValidating);
        }

        protected override IHmIDToObjectDictionary LoadNodes(bool isValidating)
        {
            // Done first, ahead of the node readers' loads, with the same engine name the readers
            // receive.
            Library.InflowSanitaryLoadsLibrary.SetCalcOptionEngineName(CalcOptionEngineName);
            IHmIDToObjectDictionary dictionary = ManholeDataReader.Load(isValidating);
            IHmIDToObjectDictionary dictionary2 = JunctionChamberDataReader.Load(isValidating);
            IHmIDToObjectDictionary dictionary3 = new HmIDToObjectHashtable();
            // Keys 1, 9, 2, 810 and 100 are taken from the manhole reader and key 15 from the
            // junction chamber reader; these are the keys that Load later joins.
            dictionary3[1] = dictionary[1];
            dictionary3[9] = dictionary[9];
            dictionary3[15] = dictionary2[15];
            dictionary3[2] = dictionary[2];
            dictionary3[810] = dictionary[810];
            dictionary3[100] = dictionary[100];
            IList list = (IList)dictionary2[100];
            // Junction chamber key-100 nodes are appended to the manhole list only when both
            // exist; if the manhole list is absent, those junction chamber nodes are dropped, and
            // the cast requires an ArrayList.
            if (list != null && dictionary3[100] != null)
            {
                ((ArrayList)dictionary3[100]).AddRange(list);
            }
            IHmIDToObjectDictionary dictionary4 = PressureJunctionDataReader.Load(isValidating);
            IList list2 = (IList)dictionary4[100];
            // Key 13 is not set before this line, so Add meets no existing entry; it carries the
            // pressure junction nodes that Load puts ahead of the wet wells.
            dictionary3.Add(13, list2);
            return dictionary3;
        }

        protected override IHmIDToObjectDictionary LoadConduits(bool isValidating)
        {
            return ConduitDataReader.Load(isValidating);
        }

        protected override IHmIDToObjectDictionary LoadBoundaryNodes(bool isValidating)
        {
            IHmIDToObjectDictionary dictionary = OutfallDataReader.Load(isValidating);
            IHmIDToObjectDictionary dictionary2 = WetWellDataReader.Load(isValidating);
            // The outfall reader's dictionary is returned as the boundary set, extended with the
            // wet wells' key-12 and key-100 lists for Load to split into initial conditions and
            // pressure nodes.
            dictionary.Add(12, dictionary2[12]);
            dictionary.Add(100, dictionary2[100]);
            return dictionary;
        }

        protected string CalcOptionEngineName
        {
            get
            {
                // This name keys the options in the result, selects the scenario's options record
                // and is passed to the readers and the sanitary loads library, so all of them must
                // agree on it.
                return "IxsalioProductEngine";
            }
        }

        private int GetCount(IHmIDToObjectDictionary[] elementData)
        {
            int num = 0;
            for (int i = 0; i < elementData.Length; i++)
            {
                IHmIDToObjectDictionaryEnumerator enumerator = elementData[i].GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (enumerator.Value is IList)
                    {
                        IList list = (IList)enumerator.Value;
                        num += list.Count;
                    }
                }
            }
            return num;
        }
    }
}
