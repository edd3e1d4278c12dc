/*
 * Rebuilds pump stations as individual pumps across a schema update. RunPreUpdate reads
 * pump-station data into _PumpStations. RunPostUpdate, which must come after it, turns each
 * station into a PumpGroup, builds operational and initial-settings alternatives, and writes the
 * pump data. It then rewires conduit start and stop nodes onto the pumps and clones incoming and
 * downstream links for every pump of a multi-pump group. Finally it remaps selection sets and
 * switches off surplus pumps in child active-topology alternatives. The two ID maps, the field
 * handles and _PumpGroups are shared state between these steps, so their order matters.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PumpToStandardPumpUpdate : SchemaUpdaterBase
    {
        #region Fields

        /// <summary>
        /// Maps each source pump-station ID to its group's lead pump ID. SetPumpData fills it and
        /// UpdateSelectionSets reads it. Two groups with the same station ID would make
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<int, int> _OldPumpIDNewPumpID = new Dictionary<int, int>();
        /// <summary>
        /// Holds the links and nodes created for each new pump ID. AddPumpConnectivityData creates
        /// an entry on first use and updates it on later calls.
        /// </summary>
        private Dictionary<int, PumpConnectivityObject> _NewPumpIDToConnectivityObject = new Dictionary<int, PumpConnectivityObject>();
        /// <summary>
        /// Set at the end of RunPreUpdate and exposed through HasBeenRun.
        /// </summary>
        private bool _HasBeenRun;
        /// <summary>
        /// Set to true once FixStartAndStopIDsForExistingPumps finds any group with more than one
        /// pump. Nothing here resets it.
        /// </summary>
        private bool _HasMultiplePumps;
        /// <summary>
        /// Created by InitializeLinkCloners and used only through CloneLink.
        /// </summary>
        private ConduitCloner _ConduitCloner;
        private IDomainDataSet _DataSet;
        /// <summary>
        /// This handle and the two node-ID handles below stay null until
        /// InitializeLinkTopologyFields runs. Every topology step must therefore come after it.
        /// </summary>
        private IEditField _PumpDownstreamLinkField;
        private IEditField _StartNodeIDField;
        private IEditField _StopNodeIDField;
        /// <summary>
        /// Station snapshot taken in RunPreUpdate. It is the only input ConstructPumpGroups reads.
        /// </summary>
        private List<PumpStationData> _PumpStations;
        private List<PumpGroup> _PumpGroups;
        /// <summary>
        /// Kept as a field so SetPumpData can pass the same splitter to PumpDataSetter after
        /// ConstructInitialSettingsAlternatives has run it.
        /// </summary>
        private AlternativeSplitter _Splitter;
        private ISupportElementManager _PumpStationManager;
        /// <summary>
        /// Conduit geometry field, read when an incoming link is cloned for the second and later
        /// pumps of a group.
        /// </summary>
        private IField _LinkGeometryField;


        #endregion Fields

        #region Constructors

        /// <summary>
        /// Passes a fixed schema version to the base, together with the data set type and progress
        /// indicator.
        /// </summary>
        public PumpToStandardPumpUpdate(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(new SchemaVersion(2, 4, 0, 29), dataSetType, progressIndicator)
        {

        }

        #endregion Constructors

        #region Methods

        // Public Methods

        public override void RunPreUpdate(IDomainDataSet dataSet)
        {
            ((GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = true;
            // Station data is read while the field manager's schema-updating flag is set. The flag
            // is cleared again right after.
            PumpStationDataGetter dataGetter = new PumpStationDataGetter(dataSet);
            _PumpStations = dataGetter.GetData();

            // Marks the pre-update pass as done. RunPostUpdate depends on the _PumpStations list
            // produced here.
            _HasBeenRun = true;
            ((GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = false;
        }

        /// <summary>
        /// Steps run in a required order. Fields and helpers are prepared first, then alternatives
        /// and pump data are built, then topology is rewired, and finally selections and scenarios
        /// are adjusted.
        /// </summary>
        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            ((GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = true;
            // Must be assigned first, because the DataSet property and every helper below read
            // _DataSet.
            _DataSet = dataSet;
            // Needed by CreatePumpStations, which reads _PumpStationManager.
            InitializeSupportElementManager();
            // Must run before any CloneLink call in the topology steps.
            InitializeLinkCloners();
            // Iterates _PumpStations, so RunPreUpdate must already have filled it.
            ConstructPumpGroups();

            // The returned map goes from physical to operational alternative ID and is passed to
            // PumpDataSetter.
            Dictionary<int, int> physicalToOperationalMap = ConstructOperationalAlternatives();
            // Must come before SetPumpData, which hands the _Splitter created here to the setter.
            ConstructInitialSettingsAlternatives();
            // Also fills _OldPumpIDNewPumpID, which UpdateSelectionSets relies on.
            SetPumpData(dataSet, physicalToOperationalMap);

            // Must come before the next two calls, which read and write conduit start and stop
            // nodes through these handles.
            InitializeLinkTopologyFields(dataSet);
            // Besides rewiring, this sets the downstream and incoming surrogate nodes.
            // CreateBoundingLinksForNewPumps later dereferences those nodes.
            FixStartAndStopIDsForExistingPumps(dataSet);
            CreateBoundingLinksForNewPumps(dataSet);

            // Uses the old-to-new pump map filled by SetPumpData.
            UpdateSelectionSets();
            // Runs last so that each pump's incoming, additional and downstream link IDs are
            // already recorded when surplus pumps are turned off.
            CycleThroughScenariosAdjustingIsActiveBasedOnPumpCounts();

            ((GarvivikFieldManager)dataSet.FieldManager).IsSchemaUpdating = false;
        }

        // Protected Methods

        protected virtual void MakeVirtual(int linkID)
        {
            // A new enforcer is built on every call and applied to the single link given.
            ConduitVirtualEnforcer enforcer = new ConduitVirtualEnforcer(DataSet);
            enforcer.EnforceVirtuality(linkID);
        }

        /// <summary>
        /// On the incoming side, a pond suction element gets a pond-outlet surrogate tied to the
        /// suction ID, and any other type gets a manhole surrogate. The outgoing side always gets a
        /// manhole. linkID is not read. When isIncoming is true, the station must have a suction
        /// element ID, because a null value cannot be unboxed to int.
        /// </summary>
        protected virtual SurrogateNode GetNewSurrogateNode(int linkID, PumpStationData data, bool isIncoming)
        {
            SurrogateNode newNode = null;
            if (isIncoming)
            {
                int suctionID = (int)data.GetSuctionElementID();
                DomainElementType suctionType = (DomainElementType)DataSet.DomainElementTypeID(suctionID);
                if (suctionType == DomainElementType.PondElementManager)
                {
                    newNode = new SurrogateNodePondOutlet(data, DataSet, suctionID);
                }
                else
                {
                    newNode = new SurrogateNodeManhole(data, DataSet);
                }
            }
            else
            {
                newNode = new SurrogateNodeManhole(data, DataSet);
            }

            // The node is created and filled only here, so the returned node already carries a
            // usable ID and geometry point.
            newNode.CreateNodeAndPopulate();

            return newNode;
        }

        protected virtual void InitializeLinkCloners()
        {
            _ConduitCloner = new ConduitCloner(_DataSet);
        }

        /// <summary>
        /// Delegates to the conduit cloner. The extender is a name suffix, as callers pass "-in",
        /// "1" or "2-in".
        /// </summary>
        protected virtual int CloneLink(int linkID, string extender, int startID, int stopID, GeometryPoint[] points)
        {
            return _ConduitCloner.CloneLink(linkID, extender, startID, stopID, points);
        }

        /// <summary>
        /// The first call for a pump creates its connectivity object, using the old downstream link
        /// ID or -1 when that is null. Later calls reuse the object, so their oldDownstreamLinkID
        /// is ignored. Each call records one element value.
        /// </summary>
        protected void AddPumpConnectivityData(int pumpID, PumpConnectivityObject.PumpConnectivityElementEnum pumpConnectivityElement, int ID, object oldDownstreamLinkID)
        {
            PumpConnectivityObject pco;
            if (_NewPumpIDToConnectivityObject.ContainsKey(pumpID))
            {
                pco = _NewPumpIDToConnectivityObject[pumpID];
            }
            else
            {
                // For example, a boxed 57 gives lastID 57, while null gives -1.
                int lastID = oldDownstreamLinkID != null ? (int)oldDownstreamLinkID : -1;
                pco = new PumpConnectivityObject(pumpID, lastID);
                _NewPumpIDToConnectivityObject.Add(pumpID, pco);
            }
            pco.SetValue(pumpConnectivityElement, ID);
        }

        // Private Methods

        private void InitializeSupportElementManager()
        {
            // Looks up the pump-station support element manager. CreatePumpStations adds stations
            // through it.
            _PumpStationManager = _DataSet.SupportElementManager((int)DomainElementType.PumpStationElementManager);
        }

        /// <summary>
        /// The helper derives operational alternatives from the physical ones, using "Operational"
        /// as the label text. It then applies them to the scenarios. The list of new IDs is
        /// received but not used further here.
        /// </summary>
        private Dictionary<int, int> ConstructOperationalAlternatives()
        {
            IList<int> newAlternativeIDs;

            Dictionary<int, int> physicalAlternativeIDToOperationalMap = SchemaUpdateHelper.BuildAlternativesFromSourceAlternatives(
                _DataSet, AlternativeType.PhysicalAlternative, AlternativeType.OperationalAlternative, "Operational", out newAlternativeIDs);

            SchemaUpdateHelper.ApplyAlternativesForAlternatives(AlternativeType.PhysicalAlternative, AlternativeType.OperationalAlternative,
                physicalAlternativeIDToOperationalMap, _DataSet.ScenarioManager);

            return physicalAlternativeIDToOperationalMap;
        }

        private void ConstructInitialSettingsAlternatives()
        {
            // Splits physical alternatives into initial-settings alternatives. The splitter is
            // kept for PumpDataSetter.
            _Splitter = new AlternativeSplitter(_DataSet, AlternativeType.PhysicalAlternative, AlternativeType.InitialSettingsAlternative);
            _Splitter.SplitAlternatives();
        }

        /// <summary>
        /// Builds one group per station, in the same order as _PumpStations. Each group's Pumps
        /// list decides how many pumps and links are created later.
        /// </summary>
        private void ConstructPumpGroups()
        {
            _PumpGroups = new List<PumpGroup>();
            foreach (PumpStationData data in _PumpStations)
            {
                PumpGroup pumpGroup = new PumpGroup(data);
                _PumpGroups.Add(pumpGroup);
            }
        }

        private void SetPumpData(IDomainDataSet dataSet, Dictionary<int, int> physToOpMap)
        {
            // The setter receives the physical-to-operational map and, on the next line, the
            // splitter.
            PumpDataSetter setter = new PumpDataSetter(dataSet, physToOpMap);
            setter.SetSplitter(_Splitter);
            foreach (PumpGroup pumpGroup in _PumpGroups)
            {
                setter.SetPumpData(pumpGroup.Pumps);
                // Reads the lead pump after the setter has run for this group. A repeated station
                // ID would throw here.
                _OldPumpIDNewPumpID.Add(pumpGroup.SourceStation.ID, pumpGroup.GetLeadPumpMemento().ID);
            }
        }

        private void FixStartAndStopIDsForExistingPumps(IDomainDataSet dataSet)
        {
            foreach (PumpGroup pumpGroup in _PumpGroups)
            {
                // Groups with several pumps need surrogate nodes so that every pump can share the
                // station's connections. A single pump takes the station's place directly.
                if (pumpGroup.Pumps.Count > 1)
                {                    
                    _HasMultiplePumps = true;
                    EstablishLinkTopologyForGroupsWithMultiplePumps(pumpGroup);
                }
                else
                {
                    EstablishLinkTopologyForGroupsWithOnePump(pumpGroup);
                }
            }
        }

        /// <summary>
        /// When the station has a downstream surrogate, a manhole surrogate replaces the station's
        /// end of the downstream link. The replaced end is the start node when that node equals the
        /// station ID, otherwise the stop node. For example, if link 40 starts at station 12, its
        /// start becomes the surrogate's ID.
        /// </summary>
        private void EstablishLinkTopologyForGroupsWithMultiplePumps(PumpGroup group)
        {
            if (group.SourceStation.HasDownstreamSurrogateNode)
            {
                group.SourceStation.DownstreamSurrogateNode = GetNewSurrogateNode((int)group.SourceStation.DownstreamID, group.SourceStation, false);
                int jsonStartNodeID = (int)_StartNodeIDField.GetValue((int)group.SourceStation.DownstreamID);
                if (jsonStartNodeID == group.SourceStation.ID)
                {
                    _StartNodeIDField.SetValue((int)group.SourceStation.DownstreamID, group.SourceStation.DownstreamSurrogateNode.ID);
                }
                else
                {
                    _StopNodeIDField.SetValue((int)group.SourceStation.DownstreamID, group.SourceStation.DownstreamSurrogateNode.ID);
                }
            }
               
            // Stays Unknown when the suction ID is not an int, for example when it is null. That
            // keeps the pond checks below false.
            object sucionElementID = group.SourceStation.GetSuctionElementID();
            DomainElementType sucionElementType = DomainElementType.Unknown;
            if (sucionElementID is int)
            {
                int id = (int)sucionElementID;
                sucionElementType = (DomainElementType)DataSet.DomainElementTypeID(id);            
            }

            int actualLinkID = -1;
            // Only the boolean result is used in this method.
            bool incomingLinkIsConnectedToSuctionElement = IncomingLinkIsConnectedToSuctionElement(group.SourceStation.GetSuctionElementID(),
                group.SourceStation.AllIncomingLinks, out actualLinkID);
            // Each incoming link is made virtual, and the end that pointed at the station is moved
            // to the lead pump.
            if (group.SourceStation.HasIncomingSurrogateNode)
            {                
                //Set Start And Stop Nodes For All Incoming Links
                foreach (int linkID in group.SourceStation.AllIncomingLinks)
                {
                    PumpMemento lead = group.GetLeadPumpMemento();
                    MakeVirtual(linkID);
                    int jsonStartNodeID = (int)_StartNodeIDField.GetValue(linkID);
                    if (jsonStartNodeID == group.SourceStation.ID)
                    {
                        _StartNodeIDField.SetValue(linkID, lead.ID);
                    }
                    else
                    {
                        _StopNodeIDField.SetValue(linkID, lead.ID);
                    }
                }

                // A pond suction element that no incoming link reaches gets a pond-outlet
                // surrogate node. Manhole and catch-basin suction elements count as connected, so
                // they never get here.
                if(!incomingLinkIsConnectedToSuctionElement && sucionElementType == DomainElementType.PondElementManager)
                {
                    group.SourceStation.IncomingSurrogateNode = GetNewSurrogateNode(-1, group.SourceStation, true);
                }                
            }
            else if (sucionElementType == DomainElementType.PondElementManager)
            {
                // A station without an incoming surrogate still gets a pond-outlet surrogate when
                // it draws from a pond. CreateBoundingLinksForNewPumps needs that node.
                group.SourceStation.IncomingSurrogateNode = GetNewSurrogateNode(-1, group.SourceStation, true);
            }                
        }

        /// <summary>
        /// Acts only when the pump's downstream ID is an int that exists in the data set. The pump
        /// then takes over the station's link ends, and any link other than the downstream one
        /// counts as a remaining local link.
        /// </summary>
        private void EstablishLinkTopologyForGroupsWithOnePump(PumpGroup group)
        {
            PumpMemento pump = group.GetLeadPumpMemento();
            PumpStationData data = group.SourceStation;
            if (pump.DownstreamID is int)
            {
                if (DataSet.Exists((int)pump.DownstreamID))
                {
                    // Records the existing downstream link on the pump element itself.
                    _PumpDownstreamLinkField.SetValue(pump.ID, pump.DownstreamID);

                    bool localDownstreamLink = false;
                    List<int> remainingLinks = new List<int>();                    
                    foreach (int id in data.LinksWithStartPump)
                    {
                        _StartNodeIDField.SetValue(id, pump.ID);

                        // A link other than the downstream link becomes a candidate incoming link
                        // for the suction check below.
                        if (pump.DownstreamID != null && id != (int)pump.DownstreamID) //Determine if there is a remaingLink
                        {
                            localDownstreamLink = true;
                            remainingLinks.Add(id);
                        }
                    }

                    foreach (int id in data.LinksWithStopPump)
                    {
                        _StopNodeIDField.SetValue(id, pump.ID);

                        if (pump.DownstreamID != null && id != (int)pump.DownstreamID) //Determine if there is a remaingLink
                        {
                            localDownstreamLink = true;
                            remainingLinks.Add(id);
                        }
                    }

                    int actualLinkID = -1;
                    bool incomingLinkIsConnectedToSuctionElement = IncomingLinkIsConnectedToSuctionElement(data.GetSuctionElementID(),
                        remainingLinks, out actualLinkID);
                    // No new incoming link is cloned when a remaining link exists and the suction
                    // check succeeds. For example, if the downstream link 40 is the only link,
                    // remainingLinks is empty and one is cloned.
                    if (!(localDownstreamLink && incomingLinkIsConnectedToSuctionElement))
                    {
                        if (data.GetSuctionElementID() != null)
                        {
                            int suctionElementID = (int)data.GetSuctionElementID();
                            DomainElementType sucionElementType = (DomainElementType)DataSet.DomainElementTypeID(suctionElementID);

                            GeometryPoint[] points = null;
                            if (sucionElementType == DomainElementType.PondElementManager)
                            {
                                SurrogateNode surrogate = GetNewSurrogateNode(-1, group.SourceStation, true);
                                group.SourceStation.IncomingSurrogateNode = surrogate;

                                // With a pond suction, the new link is cloned from the downstream
                                // link with suffix "-in". It runs from the surrogate node to the
                                // pump, and both the link and the surrogate are recorded for the
                                // pump.
                                points = new GeometryPoint[] { surrogate.GeometryPoint, pump.Geometry };
                                pump.InomingLinkID = CloneLink((int)pump.DownstreamID, "-in", surrogate.ID, pump.ID, points);
                                AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingLink, pump.InomingLinkID, group.SourceStation.DownstreamID);

                                AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingNodeID, surrogate.ID, group.SourceStation.DownstreamID);
                            }
                            else if (pump.DownstreamID != null)
                            {
                                // For other suction types, the link runs straight from the suction
                                // node's geometry to the pump.
                                points = new GeometryPoint[] { GetNodeGeometry(suctionElementID), pump.Geometry };
                                pump.InomingLinkID = CloneLink((int)pump.DownstreamID, "-in", suctionElementID, pump.ID, points);
                                AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingLink, pump.InomingLinkID, group.SourceStation.DownstreamID);
                            }
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// Returns true at once for manhole or catch-basin suction. For other types, it returns
        /// true at the first link whose start or stop node equals the suction ID and sets
        /// actualLinkID to that link. It returns false for a null suction ID or when no link
        /// matches. Example: links [40, 41], suction 9, and link 41 stops at 9 give true with
        /// actualLinkID 41.
        /// </summary>
        private bool IncomingLinkIsConnectedToSuctionElement(object suctionElement, List<int> allIncomingLinkIDs, out int actualLinkID)
        {
            actualLinkID = -1;
            if (suctionElement != null)
            {
                DomainElementType type = (DomainElementType)DataSet.DomainElementTypeID((int)suctionElement);
                if (type == DomainElementType.ManholeElementManager || type == DomainElementType.CatchBasinElementManager)
                {
                    return true;
                }
                else
                {
                    int pondElementID = (int)suctionElement;
                    foreach (int linkID in allIncomingLinkIDs)
                    {
                        // Reads the topology fields, so InitializeLinkTopologyFields must have run
                        // first.
                        int startID = (int)_StartNodeIDField.GetValue(linkID);
                        if (startID == pondElementID)
                        {
                            actualLinkID = linkID;
                            return true;
                        }
                        else
                        {
                            int stopID = (int)_StopNodeIDField.GetValue(linkID);
                            if (stopID == pondElementID)
                            {
                                actualLinkID = linkID;
                                return true;
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    return false;
                }                
            }
            else
            {
                return false;
            }                        
        }

        private void InitializeLinkTopologyFields(IDomainDataSet dataSet)
        {
            // Start and stop node fields are looked up by name for conduits in the topology
            // alternative. The downstream-link field is looked up for element type 68, the same
            // type TurnOffUnusedPumps uses for the pump is-active field.
            _StartNodeIDField = (IEditField)dataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
            _StopNodeIDField = (IEditField)dataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);            
            _PumpDownstreamLinkField = (IEditField)dataSet.FieldManager.DomainElementField("HMITopologyDownstreamLinkID", (int)AlternativeType.HMIDataSetTopologyAlternative, 68);
            _LinkGeometryField = dataSet.FieldManager.DomainElementField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.ConduitElementManager);
        }

        /// <summary>
        /// Adds one pump-station support element per group and copies the source label. It fills
        /// the MemberPumps collection with the group's pump IDs in list order and writes the
        /// collection back. It needs _PumpStationManager and _PumpGroups, which are set in
        /// RunPostUpdate.
        /// </summary>
        public void CreatePumpStations(IDomainDataSet dataSet)
        {
            IEditField collectionField = (IEditField)_PumpStationManager.SupportElementField("MemberPumps");
            IEditField labelField = (IEditField)_PumpStationManager.ModelingElementField("Label");
            foreach (PumpGroup group in _PumpGroups)
            {
                int pumpStationID = _PumpStationManager.Add();
                labelField.SetValue(pumpStationID, group.SourceStation.Label);
                ICollectionFieldListManager collection = (ICollectionFieldListManager)collectionField.GetValue(pumpStationID);
                IEditField pumpIDField = (IEditField)collection.Field("MemberPumps_PumpID");

                foreach (PumpMemento memento in group.Pumps)
                {
                    // Add returns the row index, which then receives the pump ID.
                    int index = collection.Add();
                    pumpIDField.SetValue(index, memento.ID);
                }
                // Writing the collection back stores the added rows on the new station.
                collectionField.SetValue(pumpStationID, collection);
            }
        }

        /// <summary>
        /// Handles only groups with more than one pump. A first pass builds each pump's incoming
        /// links and a second pass builds its downstream links, so every pump gets its own
        /// connections around the shared surrogate nodes.
        /// </summary>
        private void CreateBoundingLinksForNewPumps(IDomainDataSet dataSet)
        {
            foreach (PumpGroup group in _PumpGroups)
            {
                if (group.Pumps.Count > 1)
                {
                    PumpMemento lead = group.GetLeadPumpMemento();

                    bool hasIncomingLink = false;
                    int incomingStartNode = -1, incomingStopNode = -1;
                    // The endpoints come from the lead's incoming link when it has one. Otherwise
                    // they default to the pair of suction element and lead pump.
                    if (lead.InomingLinkID != -1)
                    {
                        hasIncomingLink = true;
                        incomingStartNode = (int)_StartNodeIDField.GetValue(lead.InomingLinkID);
                        incomingStopNode = (int)_StopNodeIDField.GetValue(lead.InomingLinkID);
                    }
                    else if (group.SourceStation.GetSuctionElementID() != null)
                    {
                        incomingStartNode = (int)group.SourceStation.GetSuctionElementID();
                        incomingStopNode = lead.ID;
                    }

                    bool hasDownstreamLink = false;
                    int downstreamStartNode = -1, downstreamStopNode = -1;
                    if (lead.DownstreamID != null)
                    {
                        hasDownstreamLink = true;
                        downstreamStartNode = (int)_StartNodeIDField.GetValue((int)lead.DownstreamID);
                        downstreamStopNode = (int)_StopNodeIDField.GetValue((int)lead.DownstreamID);
                    }

                    int startID, stopID;
                    int actualLinkID = -1;
                    bool incomingLinkIsConnectedToSuctionElement = IncomingLinkIsConnectedToSuctionElement(group.SourceStation.GetSuctionElementID(), 
                        group.SourceStation.AllIncomingLinks, out actualLinkID);
                    // Pumps are named by position. The name extender is i + 1, so links get
                    // suffixes "1", "2" and so on.
                    for (int i = 0; i < group.Pumps.Count; i++)
                    {
                        PumpMemento pump = group.Pumps[i];
                        // Defaults to a zero-length point pair at the pump's location.
                        GeometryPoint[] points = new GeometryPoint[] { pump.Geometry, pump.Geometry };
                        int dynamicModelsNameExtender = i + 1;

                        if (hasIncomingLink)
                        {
                            // The first pump keeps the existing incoming link. Every later pump
                            // gets a clone of the station's IncomingLinkID with that link's
                            // geometry. The clone keeps the original direction: if the lead was
                            // the start node, the clone starts at this pump.
                            if (i > 0)
                            {
                                points = (GeometryPoint[])_LinkGeometryField.GetValue(group.SourceStation.IncomingLinkID);
                                if (incomingStartNode == lead.ID)
                                {
                                    startID = pump.ID;
                                    // The non-short-circuit & evaluates both operands. The
                                    // surrogate replaces the far end only when it exists and the
                                    // incoming link reaches the suction element; otherwise the
                                    // original stop node is kept.
                                    stopID = group.SourceStation.IncomingSurrogateNode != null & incomingLinkIsConnectedToSuctionElement ?
                                        group.SourceStation.IncomingSurrogateNode.ID : incomingStopNode;
                                }
                                else
                                {
                                    startID = group.SourceStation.IncomingSurrogateNode != null & incomingLinkIsConnectedToSuctionElement ?
                                        group.SourceStation.IncomingSurrogateNode.ID : incomingStartNode;
                                    stopID = pump.ID;
                                }

                                pump.InomingLinkID = CloneLink(group.SourceStation.IncomingLinkID, dynamicModelsNameExtender.ToString(),
                                        startID, stopID, points);
                                AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingLink, pump.InomingLinkID, group.SourceStation.DownstreamID);
                                if (group.SourceStation.IncomingSurrogateNode != null)
                                {
                                    AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingNodeID, group.SourceStation.IncomingSurrogateNode.ID, group.SourceStation.DownstreamID);
                                }
                            }

                            // When the incoming link does not reach the suction element, a bridge
                            // link is cloned from the downstream link for each pump. It has a
                            // suffix such as "2-in" and runs from the suction element, or from its
                            // pond surrogate, to the pump. It is stored in AdditionalIncomingLinks
                            // so that TurnOffUnusedPumps can deactivate it.
                            if (!incomingLinkIsConnectedToSuctionElement && hasDownstreamLink)
                            {
                                startID = (int)group.SourceStation.GetSuctionElementID();
                                stopID = pump.ID;
                                GeometryPoint[] bridgePoints = null;
                                DomainElementType suctionElementType = (DomainElementType)DataSet.DomainElementTypeID(startID);
                                if (suctionElementType == DomainElementType.PondElementManager)
                                {
                                    // Relies on the pond surrogate set for pond suctions by
                                    // EstablishLinkTopologyForGroupsWithMultiplePumps.
                                    bridgePoints = new GeometryPoint[] { group.SourceStation.IncomingSurrogateNode.GeometryPoint, pump.Geometry };
                                    startID = group.SourceStation.IncomingSurrogateNode.ID;
                                }
                                else
                                {
                                    bridgePoints = new GeometryPoint[] { GetNodeGeometry(startID), pump.Geometry };
                                }

                                int bridgeSourceLinkID = CloneLink((int)group.SourceStation.DownstreamID, dynamicModelsNameExtender.ToString() + "-in",
                                    startID, stopID, bridgePoints);

                                pump.AdditionalIncomingLinks.Add(bridgeSourceLinkID);
                            }
                        }
                        else if (group.SourceStation.GetSuctionElementID() != null & hasDownstreamLink)
                        {
                            int suctionElementID = (int)group.SourceStation.GetSuctionElementID();
                            int pumpID = pump.ID;
                            GeometryPoint[] gps = null;
                            DomainElementType suctionElementType = (DomainElementType)DataSet.DomainElementTypeID(suctionElementID);
                            if (suctionElementType == DomainElementType.PondElementManager)
                            {
                                gps = new GeometryPoint[] { group.SourceStation.IncomingSurrogateNode.GeometryPoint, pump.Geometry };
                                suctionElementID = group.SourceStation.IncomingSurrogateNode.ID;
                                AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingNodeID, group.SourceStation.IncomingSurrogateNode.ID, group.SourceStation.DownstreamID);
                            }
                            else
                            {
                                gps = new GeometryPoint[] { GetNodeGeometry(suctionElementID), pump.Geometry };
                            }

                            pump.InomingLinkID = CloneLink((int)group.SourceStation.DownstreamID, dynamicModelsNameExtender.ToString() + "-in",
                                    suctionElementID, pumpID, gps);
                            AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingLink, pump.InomingLinkID, group.SourceStation.DownstreamID);
                        }
                    }

                    // Every pump, including the lead, gets a new downstream link cloned from the
                    // station's downstream link. It runs from the pump to the downstream surrogate
                    // node and is stored on the pump element and in its connectivity data.
                    for (int i = 0; i < group.Pumps.Count; i++)
                    {
                        PumpMemento pump = group.Pumps[i];
                        GeometryPoint[] points = new GeometryPoint[] { pump.Geometry, pump.Geometry };
                        int dynamicModelsNameExtender = i + 1;
                        if (hasDownstreamLink)
                        {
                            pump.DownstreamID = CloneLink((int)group.SourceStation.DownstreamID, dynamicModelsNameExtender.ToString(),
                                    pump.ID, group.SourceStation.DownstreamSurrogateNode.ID, points);
                            _PumpDownstreamLinkField.SetValue(pump.ID, pump.DownstreamID);
                            AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.DownstreamLink, (int)pump.DownstreamID, group.SourceStation.DownstreamID);
                            AddPumpConnectivityData(pump.ID, PumpConnectivityObject.PumpConnectivityElementEnum.DownstreamNode, group.SourceStation.DownstreamSurrogateNode.ID, group.SourceStation.DownstreamID);
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Always reads the geometry field registered for manholes, whatever the node's actual
        /// type.
        /// </summary>
        private GeometryPoint GetNodeGeometry(int nodeID)
        {
            IField geometryField = DataSet.FieldManager.DomainElementField("HMIGeometry", (int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.ManholeElementManager);
            return (GeometryPoint)geometryField.GetValue(nodeID);
        }

        /// <summary>
        /// Replaces old station IDs in every selection set with the lead pump ID. A set is written
        /// back only when something changed. Example: set [12, 30] with the map 12→85 becomes [85,
        /// 30].
        /// </summary>
        private void UpdateSelectionSets()
        {
            HmIDCollection ids = _DataSet.SelectionSetManager.ElementIDs();
            IEditField subsetIDs = (IEditField)_DataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
            foreach (int selectionSetID in ids)
            {
                HmIDCollection subIds = (HmIDCollection)subsetIDs.GetValue(selectionSetID);
                bool changed = false;
                for (int j = 0; j < subIds.Count; j++)
                {
                    int id = subIds[j];
                    if (_OldPumpIDNewPumpID.ContainsKey(id))
                    {
                        subIds[j] = _OldPumpIDNewPumpID[id];
                        changed = true;
                    }
                }
                if (changed)
                {
                    subsetIDs.SetValue(selectionSetID, subIds);
                }
                changed = false;
            }
        }

        /// <summary>
        /// A scenario whose physical alternative has groups with a variable pump count gets a child
        /// of its current active-topology alternative, in which surplus pumps are turned off.
        /// Children are cached by physical alternative and source active-topology alternative, so
        /// scenarios sharing both reuse one child.
        /// </summary>
        private void CycleThroughScenariosAdjustingIsActiveBasedOnPumpCounts()
        {
            IScenarioManager scenarioManager = _DataSet.ScenarioManager;
            HmIDCollection scenarioIDs = scenarioManager.ElementIDs();

            Dictionary<int, Dictionary<int, int>> cachedActiveTopologyAlternativeIDs =
                new Dictionary<int, Dictionary<int, int>>();
            foreach (int scenarioID in scenarioIDs)
            {
                IScenario scenario = (IScenario)scenarioManager.Element(scenarioID);
                int physAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);

                int hydAltID = scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative);
                // 0 means no cached child. TryGetValue leaves it at 0 when nothing is found.
                int activeTopAltID = 0;
                Dictionary<int, int> sourceTopIDActiveTopID = null;
                if (cachedActiveTopologyAlternativeIDs.TryGetValue(physAltID, out sourceTopIDActiveTopID))
                {
                    sourceTopIDActiveTopID.TryGetValue(hydAltID, out activeTopAltID);                    
                }

                if (activeTopAltID != 0)
                {
                    scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative, activeTopAltID);
                }
                else
                {
                    List<PumpGroup> groupsWithVariablePumpCounts = GetPumpGroupsWithVariablePumpCounts(physAltID);
                    if (groupsWithVariablePumpCounts.Count > 0)
                    {
                        int sourceActiveTopologyAlternativeID = hydAltID;
                        activeTopAltID = CreateActiveTopologyAlternative(sourceActiveTopologyAlternativeID, physAltID);
                        if (sourceTopIDActiveTopID == null)
                        {
                            sourceTopIDActiveTopID = new Dictionary<int, int>();
                            cachedActiveTopologyAlternativeIDs.Add(physAltID, sourceTopIDActiveTopID);
                        }
                        // The pair is known to be absent here, because a cached child would have
                        // taken the branch above.
                        sourceTopIDActiveTopID.Add(sourceActiveTopologyAlternativeID, activeTopAltID);

                        scenario.AlternativeID((int)AlternativeType.HMIActiveTopologyAlternative, activeTopAltID);
                        foreach (PumpGroup group in groupsWithVariablePumpCounts)
                        {
                            TurnOffUnusedPumps(activeTopAltID, physAltID, group);                            
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Collects, in _PumpGroups order, the groups that report a variable pump count for this
        /// physical alternative.
        /// </summary>
        private List<PumpGroup> GetPumpGroupsWithVariablePumpCounts(int physAltID)
        {
            List<PumpGroup> groups = new List<PumpGroup>();
            foreach (PumpGroup group in _PumpGroups)
            {
                if (group.IsVariableCountForAlternativeID(physAltID))
                {
                    groups.Add(group);
                }
            }

            return groups;
        }

        /// <summary>
        /// Adds the child under parentID. Its label is built from a text resource that includes the
        /// physical alternative's label.
        /// </summary>
        private int CreateActiveTopologyAlternative(int parentID, int sourcePhysAltID)
        {
            IAlternativeManager physicalAltManager = _DataSet.AlternativeManager((int)AlternativeType.PhysicalAlternative);
            IAlternative physicalAlt = (IAlternative)physicalAltManager.Element(sourcePhysAltID);

            IAlternativeManager activeTopologyAltManager = _DataSet.AlternativeManager((int)AlternativeType.HMIActiveTopologyAlternative);
            int childID = activeTopologyAltManager.Add(parentID);
            IAlternative childAlternative = (IAlternative)activeTopologyAltManager.Element(childID);
            string label = TextManager.Current["ChildActiveTopologyAltLabelFromPhysicalSchemaUpdate", physicalAlt.Label];
            childAlternative.Label = label;
            return childID;
        }

        /// <summary>
        /// Pumps from index count to the end are switched off in the given alternative. This covers
        /// each pump's incoming link, additional incoming links, pump element and downstream link.
        /// Each record is made local first, so the override affects only this alternative. Example:
        /// count 2 with 4 pumps turns off indices 2 and 3.
        /// </summary>
        private void TurnOffUnusedPumps(int activeTopologyAlternativeID, int physAltID, PumpGroup group)
        {
            // The indexer throws unless the group has a count for this physical alternative.
            int count = group.PhysAltIDToCount[physAltID];

            IAlternativeField isActiveField = (IAlternativeField)_DataSet.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.ConduitElementManager, activeTopologyAlternativeID);

            // Uses the same field name as above, but for element type 68, which is the type that
            // holds pump IDs.
            IAlternativeField isProductiveField = (IAlternativeField)_DataSet.FieldManager.AlternativeField(
                "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, 68, activeTopologyAlternativeID);

            for (int i = count; i < group.Pumps.Count; i++)
            {
                // Despite its name, this variable holds the pump at index i, not the group's lead.
                PumpMemento lead = group.Pumps[i];
                if (lead.InomingLinkID != -1)
                {
                    if (!isActiveField.AlternativeRecord().IsLocal(lead.InomingLinkID))
                    {
                        isActiveField.AlternativeRecord().MakeLocal(lead.InomingLinkID);
                    }
                    ((IEditField)isActiveField).SetValue(lead.InomingLinkID, false);

                    foreach (int linkID in lead.AdditionalIncomingLinks)
                    {
                        if (!isActiveField.AlternativeRecord().IsLocal(linkID))
                        {
                            isActiveField.AlternativeRecord().MakeLocal(linkID);
                        }
                        ((IEditField)isActiveField).SetValue(linkID, false);       
                    }
                }

                if (!isProductiveField.AlternativeRecord().IsLocal(lead.ID))
                {
                    isProductiveField.AlternativeRecord().MakeLocal(lead.ID);
                }

                ((IEditField)isProductiveField).SetValue(lead.ID, false);
                if (lead.DownstreamID != null)
                {
                    if (!isActiveField.AlternativeRecord().IsLocal((int)lead.DownstreamID))
                    {
                        isActiveField.AlternativeRecord().MakeLocal((int)lead.DownstreamID);
                    }
                    ((IEditField)isActiveField).SetValue((int)lead.DownstreamID, false);
                }
            }
        }        

        #endregion Methods
        /// <summary>
        /// Exposes the station-to-lead-pump map filled by SetPumpData.
        /// </summary>
        public Dictionary<int, int> OldPumpIDToNewPumpIDMap
        {
            get { return _OldPumpIDNewPumpID; }
        }

        /// <summary>
        /// Exposes the connectivity objects collected while links were cloned.
        /// </summary>
        public Dictionary<int, PumpConnectivityObject> NewPumpIDToConnectivityObject
        {
            get { return _NewPumpIDToConnectivityObject; }
        }

        /// <summary>
        /// Null until RunPostUpdate assigns _DataSet.
        /// </summary>
        protected IDomainDataSet DataSet
        {
            get { return _DataSet; }
        }

        public bool HasBeenRun
        {
            get { return _HasBeenRun; }
        }

        /// <summary>
        /// True only after the post-update finds a multi-pump group.
        /// </summary>
        public bool HasMultiplePumps
        {
            get { return _HasMultiplePumps; }
        }
    }
}
