/*
 * Turns a link element that may carry a control structure at its upstream or downstream end into
 * SWMM input. InitializeBoundingNodeLabels first resolves the labels of the real end nodes and
 * registers the link in the network map. EstablishControlConnectivity then picks the layout and
 * fills NodeList with the two node labels the conduit runs between. Where a structure sits at one
 * end, it adds a surrogate junction on the link, and the shared ControlElementInputAdapter writes
 * the structure between the real node and that junction. Subclasses supply the overtopping-weir
 * test and the conduit rise. ResetState clears the per-element state before the next element is
 * processed.
 */
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.Domain;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects;
using static Syrofen.Domain.ModelingObjects.Dynamic.GarvivikLibrary;
using Syrofen.Support.Support;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public abstract class ControlStructureLinkSwmmInputAdapter2 : LinkSwmmInputAdapter2
    {
        /// <summary>
        /// Bulk chunk holding the initial-flow field for all links; read by MapInitialFlow and
        /// exposed as LinkFlowData.
        /// </summary>
        DataChunk _LinkDataChunk;
        /// <summary>
        /// Physical-alternative reader for the start/stop structure flags and IDs. The ID fields
        /// are read individually, and an invalid value raises the ControlStructureInvalid message.
        /// </summary>
        DataChunk _ControlStructureData;

        ControlElementInputAdapter m_ControlElementAdapter;
        #region Data Members
        /// <summary>
        /// Holds the upstream and downstream node labels of the conduit, in that order. Every
        /// connectivity path adds exactly two entries.
        /// </summary>
        private ArrayList m_NodeList = new ArrayList();
        private bool m_IsPhysicalConduit = true;
        private string m_stringStartNodeLabel;
        private string m_stringStopNodeLabel;
        private bool m_boolIsOnlyControlElements;

        /// <summary>
        /// -1 means no outfall has been found adjacent to this link.
        /// </summary>
        private int _boundingOutfallID = -1;
        private bool _ShouldSetRiseToBoundingOutfall;
        /// <summary>
        /// NaN until GetInvertAndOffsetHeight meets an outfall. SetRiseToBoundingOutfall resets it
        /// to NaN.
        /// </summary>
        double _InvertAdjacentToOutfall = double.NaN;

        #endregion

        protected abstract bool HasOvertoppingWeir();
        protected abstract double GetCurrentConduitRise();

        #region Constructor
        public ControlStructureLinkSwmmInputAdapter2(
            DynamicDomainDataSet domainDataSet,
            SwmmInputFile file,
            Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {
            // The data chunks are built once per adapter, in the constructor, and keyed by this
            // adapter's ElementType.
            InitializeDataChunks();
        }
        #endregion

        private void InitializeDataChunks()
        {
            DataManager linkDataManager = new DataManager();
            linkDataManager.AddEntry("InitialSettings_InitialFlow",
                 DomainElementType.BaseLinkElementManager, AlternativeType.InitialSettingsAlternative,
                 true, DataChunkletType.Bulk);

            _LinkDataChunk = SwmmDataHelper.Instance.GetDataChunk(linkDataManager);

            DataManager structureDataManager = new DataManager();
            structureDataManager.AddEntry("Physical_HasStartControlStructure",
                (DomainElementType)this.ElementType, AlternativeType.PhysicalAlternative, true,
                DataChunkletType.Bulk);
            structureDataManager.AddEntry("Physical_StartControlStructureID",
                (DomainElementType)this.ElementType, AlternativeType.PhysicalAlternative, false,
                DataChunkletType.Individual, MessageKeys.ControlStructureInvalid);
            structureDataManager.AddEntry("Physical_HasStopControlStructure",
                (DomainElementType)this.ElementType, AlternativeType.PhysicalAlternative, false,
                DataChunkletType.Bulk);
            structureDataManager.AddEntry("Physical_StopControlStructure",
                (DomainElementType)this.ElementType, AlternativeType.PhysicalAlternative, false,
                DataChunkletType.Individual, MessageKeys.ControlStructureInvalid);
            _ControlStructureData =
                SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(
                   structureDataManager, (DomainElementType)ElementType, AlternativeType.PhysicalAlternative);
        }

        #region Mapping Methods

        protected virtual void MapInitialFlow(SwmmInputRow row)
        {
            // Reads InitialSettings_InitialFlow in CFS and writes it to the row's InitFlow column
            // in the input file's units.
            MapUnitizedValueToSection(_LinkDataChunk, row,
                "InitialSettings_InitialFlow", "InitFlow",
                Unit.CFS);
        }

        /// <summary>
        /// Surrogate junction labels are derived from the link's own label, e.g. a link labelled
        /// "P-1" gets "P-1_Start" and "P-1_Stop", so they are unique per link.
        /// </summary>
        protected string StartSurrogateNodeLabel
        {
            get { return GetSwmmElementLabel() + "_Start"; }
        }

        protected string StopSurrogateNodeLabel
        {
            get { return GetSwmmElementLabel() + "_Stop"; }
        }

        protected void InitializeBoundingNodeLabels()
        {
            int startID = GetStartNodeID();
            NetworkNode node =
                SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(startID);

            // When the start node is a catch basin, the label comes from
            // GetCatchBasinConnectionData instead of the node; the second output value is
            // discarded.
            if (node.DomType == DomainElementType.CatchBasinElementManager)
            {               
                double dummy;
                GetCatchBasinConnectionData(
                    startID, out m_stringStartNodeLabel, out dummy, true);
            }
            else
            {
                m_stringStartNodeLabel= node.GetElementLabel();
            }

            int stopID = GetStopNodeID();
            NetworkNode stopNode =
                SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(stopID);

            //if there is no stop node then it may be a partial network
            if (stopNode == null &&
                DynamicDomainDataSet.DomainElementTypeID(stopID) == (int)DomainElementType.CatchmentElementManager)
            {

                SwmmValidatorLibrary.Instance[MessageKeys.PartialNetworkLinkStart].
                    ApplyUserNotificationWithoutValidating(
                        this.CurrentID, this.ElementType);
                return;
            }

            if (stopNode.DomType == DomainElementType.CatchBasinElementManager)
            {
                double dummy;
                GetCatchBasinConnectionData(
                    stopID, out  m_stringStopNodeLabel, out dummy, false);
            }
            else
            {
                m_stringStopNodeLabel = stopNode.GetElementLabel();
            }

            // The link is registered in the network map only after both end labels are resolved.
            SwmmDataHelper.Instance.NetworkMap.AddLink(
                 this.CurrentID, (DomainElementType)this.ElementType,
                startID, stopID);
        }

        /// <summary>
        /// Configures the shared control-element adapter and has it write its sections. The given
        /// labels are the structure's own ends, which can differ from the link's real start and
        /// stop nodes. StartID and StopID always take the link's real end node IDs.
        /// </summary>
        protected void BuildStructure(string startLabel, string stopLabel, int structureID, bool isStart, bool isDummy)
        {          
            ControlElementAdapter.StartLabel = startLabel;
            ControlElementAdapter.StopLabel = stopLabel;
            ControlElementAdapter.StartID = GetStartNodeID();
            ControlElementAdapter.StopID = GetStopNodeID();
            ControlElementAdapter.IsDummy = isDummy;
            ControlElementAdapter.Configuration =
                isStart ? 
                    ControlElementInputAdapter.StructureConfigurationEnum.StartStructure :
                    ControlElementInputAdapter.StructureConfigurationEnum.StopStructure;
            ControlElementAdapter.StructureID = structureID;

            ControlElementAdapter.BuildSwmmInputSections();
        }

        /// <summary>
        /// The base adapter never treats a link as a dummy; subclasses override this, and can use
        /// IsAStartDummy or IsAStopDummy.
        /// </summary>
        protected virtual bool IsADummy()
        {
            return false;
        }

        /// <summary>
        /// True only when the start flag is set and the start structure ID is non-null and
        /// non-zero, since GetControlStructure maps 0 to null.
        /// </summary>
        protected bool IsAStartDummy()
        {
            if ((bool)_ControlStructureData.GetValue("Physical_HasStartControlStructure",
                CurrentID))
            {
                return (GetStartControlStructure() != null);
            }

            return false;
        }

        protected bool IsAStopDummy()
        {
            if ((bool)_ControlStructureData.GetValue("Physical_HasStopControlStructure",
                CurrentID))
            {
                return (GetStopControlStructure() != null);
            }

            return false;
        }

        /// <summary>
        /// Requires InitializeBoundingNodeLabels to have run, because every branch uses the
        /// resolved end labels. Layout priority is: dummy, then both structures, start only, stop
        /// only, overtopping weir, and finally a plain conduit.
        /// </summary>
        protected virtual void EstablishControlConnectivity()
        {
            bool boolHasOvertoppingWeir = false;

            if (IsADummy())
            {
                this.HandleDummyLink();
                return;
            }

            m_IsPhysicalConduit = true;

            m_boolIsOnlyControlElements = false;

            boolHasOvertoppingWeir = HasOvertoppingWeir();

            bool hasStart = GetHasStartControlStructure();
            bool hasStop = GetHasStopConstrolStructure();

            // With structures at both ends the user is notified and no structure is built; the
            // conduit simply spans the real end nodes.
            if (hasStart && hasStop)
            {
                SwmmValidatorLibrary.Instance[MessageKeys.LinkStartAndStopControlStructures].ApplyUserNotificationWithoutValidating(CurrentID, ElementType);

                m_NodeList.Add(m_stringStartNodeLabel);
                m_NodeList.Add(m_stringStopNodeLabel);
            }
            else if (hasStart)
            {
                CreateStartControlStructureLink();
            }
            else if (hasStop)
            {
                CreateStopControlStructureLink();
            }
            else if (boolHasOvertoppingWeir)
            {
                CreateCulvertOvertoppingWeir();
            }
            else
            {
                m_NodeList.Add(m_stringStartNodeLabel);
                m_NodeList.Add(m_stringStopNodeLabel);      
            }
        }

        /// <summary>
        /// The conduit runs from the start surrogate to the real stop node, and the start structure
        /// links the real start node to the surrogate.
        /// </summary>
        protected virtual void CreateStartControlStructureLink()
        {
            m_NodeList.Add(StartSurrogateNodeLabel);
            m_NodeList.Add(m_stringStopNodeLabel);

            BuildSurrogateJunction(StartSurrogateNodeLabel, true);
            int? structureID = GetStartControlStructure();
            // A flagged start structure whose ID is 0 or null still gets the surrogate junction,
            // but no structure is written.
            if (structureID != null)
            {
                BuildStructure(m_stringStartNodeLabel, StartSurrogateNodeLabel,
                    structureID.Value, true, false);
            }
        }

        /// <summary>
        /// Mirror of the start case: the conduit ends at the stop surrogate, and the structure
        /// links the surrogate to the real stop node.
        /// </summary>
        protected virtual void CreateStopControlStructureLink()
        {
            m_NodeList.Add(m_stringStartNodeLabel);
            m_NodeList.Add(StopSurrogateNodeLabel);

            BuildSurrogateJunction(StopSurrogateNodeLabel, false);
            
            int? structureID = GetStopControlStructure();
            if (structureID != null)
            {
                BuildStructure(StopSurrogateNodeLabel, m_stringStopNodeLabel,
                    structureID.Value, false, false);
            }
        }

        /// <summary>
        /// The weir spans the real end nodes alongside the conduit. It is written with structure ID
        /// -1 and the start configuration, and no surrogate junction is created.
        /// </summary>
        protected virtual void CreateCulvertOvertoppingWeir()
        {
            m_NodeList.Add(m_stringStartNodeLabel);
            m_NodeList.Add(m_stringStopNodeLabel);

            int structureID = -1;
            BuildStructure(m_stringStartNodeLabel, m_stringStopNodeLabel, structureID, true, false);
        }

        /// <summary>
        /// Only a start structure yields a dummy structure. The stop-only and no-structure cases
        /// both fall back to a plain conduit between the real nodes.
        /// </summary>
        protected virtual void HandleDummyLink()
        {
            if (GetHasStartControlStructure())
            {
                // Value assumes the start structure ID is non-null. IsAStartDummy guarantees this
                // when it is the dummy test in use.
                BuildDummyStructure(true, GetStartControlStructure().Value);
            }
            else if (GetHasStopConstrolStructure())
            {
                BuildDummyWithNoControlStructures();
            }
            else
            {
                //this case shouldn't happen
                BuildDummyWithNoControlStructures();
            }
        }
        #endregion

        private void BuildDummyStructure(
            bool isStart, int structID)
        {
            m_NodeList.Add(m_stringStartNodeLabel);
            m_NodeList.Add(m_stringStopNodeLabel);

            BuildStructure(m_stringStartNodeLabel, m_stringStopNodeLabel,
                structID, isStart, true);

            // The dummy structure replaces the conduit entirely, so this link is reported as only
            // control elements and not as a physical conduit.
            m_boolIsOnlyControlElements = true;
            m_IsPhysicalConduit = false;
        }

        private void BuildDummyWithNoControlStructures()
        {
            m_NodeList.Add(m_stringStartNodeLabel);
            m_NodeList.Add(m_stringStopNodeLabel);
            m_IsPhysicalConduit = true;
            m_boolIsOnlyControlElements = false;
        }

        private bool GetHasStopConstrolStructure()
        {
            return (bool) _ControlStructureData.GetValue("Physical_HasStopControlStructure", CurrentID);
        }

        protected bool GetHasStartControlStructure()
        {
            return (bool)_ControlStructureData.GetValue(
                "Physical_HasStartControlStructure", CurrentID);
        }

        protected int? GetStopControlStructure()
        {
            return GetControlStructure("Physical_StopControlStructure");
        }

        protected int? GetStartControlStructure()
        {
            return GetControlStructure("Physical_StartControlStructureID");
        }

        /// <summary>
        /// Nullable lookup with validation; a stored 0 is normalized to null, so callers see "no
        /// structure" for both 0 and null.
        /// </summary>
        private int? GetControlStructure(string fieldName)
        {
            int? tempID = (int?)_ControlStructureData.GetValueAndValidate
                (fieldName, CurrentID, this.ElementType);

            if (tempID != null && tempID == 0)
            {
                return null;
            }

            return tempID;
        }

        public bool HasControlStructure()
        {
            return false;
        }

        public bool IsOnlyComplexControlStructure
        {
            get
            {
                return m_boolIsOnlyControlElements;
            }
        }

        /// <summary>
        /// Created lazily on first use and reused for the rest of this element. ResetState drops it
        /// so the next element gets a fresh adapter.
        /// </summary>
        public ControlElementInputAdapter ControlElementAdapter
        {
            get
            {
                if (m_ControlElementAdapter == null)
                {
                    m_ControlElementAdapter =
                        new ControlElementInputAdapter(DynamicDomainDataSet,
                            this.InputFile,
                            Builder, (DomainElementBase)IDomainElement);
                }

                return m_ControlElementAdapter;
            }
        }

        /// <summary>
        /// Writes a junction row and a coordinate row for a surrogate node. Invert and top are
        /// taken from the real end node on the same side as the surrogate.
        /// </summary>
        protected void BuildSurrogateJunction(string label, bool isStart)
        {
            SwmmJunctionInputSection juncSection =
                (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");
            SwmmInputRow row = juncSection.NewInputRow();

            double invert = 0.0;
            double max = 0.0;
            int nodeID;

            if (isStart)
            {
                nodeID = GetStartNodeID();
                // Both branches record the negated ID of this link element in Builder.Manholes.
                Builder.Manholes.Add(-IDomainElement.Id);
            }
            else
            {
                nodeID = GetStopNodeID();
                Builder.Manholes.Add(-IDomainElement.Id);
            }

            GarvivikLibrary.GetTopAndBottomOfNode(
                nodeID, DynamicDomainDataSet, DimensionWorkingUnit,
                out invert, out max);
            // The same fixed surcharge depth is written for every surrogate junction.
            double surcharge = 1000.0;

            row.SetValue("Name", label);
            row.SetValue("InitialDepth", "0");
            row.SetValue("Invert", invert.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Depth is measured from the invert, e.g. invert 100.0 and top 108.5 give MaxDepth
            // 8.5. Values use invariant culture, so the decimal separator is always a dot.
            row.SetValue("MaxDepth", (max - invert).ToString(System.Globalization.CultureInfo.InvariantCulture));
            row.SetValue("PondedArea", "0");
            row.SetValue("SurchargeDepth", surcharge.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // The surrogate is placed by interpolating between the first two points of the link's
            // geometry array.
            Array hmiGeomArray = (Array)IDomainElement.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(IDomainElement.Id);
            Syrofen.Support.Support.GeometryPoint point1 = (Syrofen.Support.Support.GeometryPoint)hmiGeomArray.GetValue(0);
            Syrofen.Support.Support.GeometryPoint point2 = (Syrofen.Support.Support.GeometryPoint)hmiGeomArray.GetValue(1);

            //place the surrogate node at the 25% mark for start, 75% for stop
            double nodeX = 0.0;
            double nodeY = 0.0;
            // With point1 (0,0) and point2 (100,40), a start surrogate lands at (25,10) and a stop
            // surrogate at (75,30).
            if (isStart)
            {
                nodeX = ((point2.X - point1.X) * 0.25) + point1.X;
                nodeY = ((point2.Y - point1.Y) * 0.25) + point1.Y;
            }
            else
            {
                nodeX = ((point2.X - point1.X) * 0.75) + point1.X;
                nodeY = ((point2.Y - point1.Y) * 0.75) + point1.Y;
            }

            //add the coordinates 
            SwmmCoordinateInputSection coordList =
                (SwmmCoordinateInputSection) InputFile.GetSection("COORDINATES");
            SwmmInputRow coordRow = coordList.NewInputRow();
            coordRow.SetValue("Node", label);
            // Coordinates are treated as feet and converted to the input file's unit system.
            coordRow.SetValue("X-Coord",
                nodeX, Unit.Feet, InputFile.UnitSystem);
            coordRow.SetValue("Y-Coord",
                nodeY, Unit.Feet, InputFile.UnitSystem);
        }

        #region Protected Helpers

        protected bool IsPhysicalConduit
        {
            get { return m_IsPhysicalConduit; }
        }

        protected ArrayList NodeList
        {
            get
            {
                return m_NodeList;
            }
        }


        protected int BoundingOutfallID
        {
            get { return _boundingOutfallID; }
        }
        #endregion

        /// <summary>
        /// Extends the base calculation to remember an adjacent outfall so its elevation can be
        /// adjusted later. When setInvertToAdjacent is true, the recorded invert is the one just
        /// computed; otherwise it is the adjacent invert passed in.
        /// </summary>
        protected override void GetInvertAndOffsetHeight(
            NetworkNode adjacentNode,
            bool setInvertToAdjacent,
            double adjacentInvert,
            bool isStart,
            out double invert,
            out double heightOffset)
        {
            base.GetInvertAndOffsetHeight(
                adjacentNode, setInvertToAdjacent, adjacentInvert, isStart,
                out invert, out heightOffset);

            if (adjacentNode.DomType == DomainElementType.OutfallElementManager)
            {
                _ShouldSetRiseToBoundingOutfall = true;

                _boundingOutfallID = adjacentNode.ID;
                _InvertAdjacentToOutfall = setInvertToAdjacent ?
                    invert : adjacentInvert;
            }
        }

        /// <summary>
        /// Must run after GetInvertAndOffsetHeight has seen the outfall and once the subclass can
        /// report the conduit rise. It applies the adjustment at most once, then clears the flag
        /// and the stored invert.
        /// </summary>
        protected void SetRiseToBoundingOutfall()
        {
            if (_ShouldSetRiseToBoundingOutfall)
            {
                Builder.OutfallAdapter.ApplyElevationToOutfallIfNeeded(
                    this.BoundingOutfallID, _InvertAdjacentToOutfall, this.GetCurrentConduitRise());

                _ShouldSetRiseToBoundingOutfall = false;
                _InvertAdjacentToOutfall = double.NaN;
            }
        }

        protected DataChunk LinkFlowData
        {
            get { return _LinkDataChunk; }
        }

        /// <summary>
        /// Clears the per-element state so this adapter can process the next link. The node list is
        /// replaced, not cleared, and the control-element adapter is dropped.
        /// </summary>
        protected override void ResetState()
        {
            base.ResetState();
            m_IsPhysicalConduit = true;
            m_NodeList = new ArrayList();
            m_ControlElementAdapter = null;
            m_boolIsOnlyControlElements = false;
            m_stringStopNodeLabel = null;
            m_stringStartNodeLabel = null;
            _boundingOutfallID = -1;
        }
    }
}
