/*
 * Writes one lateral link into a SWMM input file as a conduit row and a cross-section row. During
 * initialization it binds the lateral's physical fields and the tap-node topology, geometry and
 * connection-elevation fields into data chunks, then builds three lateral strategies that share
 * those chunks. Each build resets state, picks a strategy from the start and stop node types, adds
 * the ID to the builder's conduit list, and writes the cross-section row (shaped by the strategy)
 * and then the conduit row. Start and stop node IDs come from the chosen strategy, so it must be
 * chosen before either row is mapped. Inverts at tap nodes come from the tap itself; every other
 * node type is handled by the base adapter.
 */
using System.Linq;

using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;

using SwmmDataHelper = Syrofen.SwmmInputBuilder.SwmmDataHelper;


namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    using SwmmTopology = Calculations.SWMM5.InputBuilder.SwmmTopology;
    using SwmmValidation = Calculations.SWMM5.InputBuilder.SwmmValidation;


    /// <summary>
    /// Reports its element type as Lateral and overrides physical data, endpoint IDs and invert
    /// handling of the base link adapter.
    /// </summary>
    public class LateralSwmmInputAdapter3 : LinkSwmmInputAdapter2, IElementExporterAdapter
    {
        #region Constructors

        public LateralSwmmInputAdapter3(
            DynamicDomainDataSet domainDataSet,
            SwmmInputFile file,
            IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder) : base(domainDataSet, file, hhRunner, builder)
        { }

        #endregion

        #region Protected Properties

        protected override int ElementType
        {
            get { return (int)DomainElementType.Lateral; }
        }

        #endregion

        #region Initialization Overrides

        /// <summary>
        /// The base call runs first because the strategies created at the end take the base link
        /// data chunk. Invert flags and values are read in bulk, while diameter and Manning's N are
        /// read individually and carry the missing-data message key.
        /// </summary>
        protected override void InitializeFieldsAndMaps()
        {
            base.InitializeFieldsAndMaps();

            SwmmDataHelper.DataManager boundManager = new SwmmDataHelper.DataManager();

            boundManager.AddEntry("Physical_SetInvertToUpstream", DomainElementType.Lateral,
                AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);

            boundManager.AddEntry("Physical_UpstreamInvert", DomainElementType.Lateral,
                AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);

            boundManager.AddEntry("Physical_SetInvertToDownstream", DomainElementType.Lateral,
                AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);

            boundManager.AddEntry("Physical_DownstreamInvert", DomainElementType.Lateral,
                AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);

            boundManager.AddEntry("Physical_LateralDiameter", DomainElementType.Lateral,
                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual,
                MessageKeys.SWMMInputBuilder_MissingData);

            boundManager.AddEntry("Physical_LateralManningsN", DomainElementType.Lateral,
                AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual,
                MessageKeys.SWMMInputBuilder_MissingData);

            _LateralData = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(boundManager,
                DomainElementType.Lateral, AlternativeType.PhysicalAlternative);


            // The validation contract attaches the dependent-element-ignored and network-topology
            // message keys to the tap's reference-link entry only.
            SwmmDataHelper.DataManager topoManager = new SwmmDataHelper.DataManager();
            SwmmValidation.ValidationContract topoContract = new SwmmValidation.ValidationContract();
            topoContract.AddMessageKey(MessageKeys.SWMMInputBuilder_DependentElementIgnored);
            topoContract.AddMessageKey(MessageKeys.SWMMInputBuilder_NetworkTopology);

            topoManager.AddEntry("ZALVEBEXTopologyReferenceNodeLinkID",
                DomainElementType.TapNodeElementManager, AlternativeType.HMIDataSetTopologyAlternative, false,
                DataChunkletType.Bulk, topoContract, null);

            topoManager.AddEntry("ZALVEBEXGeometryReferenceNodeDistanceFromEndPoint",
                DomainElementType.TapNodeElementManager, AlternativeType.HmiDataSetGeometryAlternative, false,
                DataChunkletType.Individual);

            // This entry is named by result table and engine rather than by alternative, so the
            // connection elevation comes from derived gravity results.
            topoManager.AddEntry("TapNodeDerivedResults_ConnectionElevation", "TapNodeDerivedResults",
                "GravityDerivedEngine", false, DataChunkletType.Bulk);

            _TapData = SwmmDataHelper.Instance.GetDataChunk(topoManager);

            // The strategies are created once and reused for every lateral; the catch-basin one
            // also receives the lateral physical chunk, the other two only the link and tap
            // chunks.
            _CatchBasinToSplitManholeLateralMethod = new LateralMethodCatchBasinToSplitManhole(this.Builder,
                this.BaseLinkData, _TapData, _LateralData);

            _VirtualLinkLateralMethod = new LateralMethodVirtualLinkToEndNode(this.Builder,
                this.BaseLinkData, _TapData);

            _ManholeToSplitMethod = new LateralMethodVirtualLinkToSplitManhole(this.Builder,
                this.BaseLinkData, _TapData);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The order matters: state is reset, then the strategy is stored in _CurrentLateralMethod,
        /// and only then are rows mapped, since GetStartNodeID and GetStopNodeID delegate to that
        /// strategy.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            this.ResetState();

            _CurrentLateralMethod = GetLateralMethod();

            this.Builder.Conduits.Add(CurrentID);

            this.MapXSectionData();
            this.MapConduitData();
        }

        /// <summary>
        /// Adds the conduit data to the Conduit Section.
        /// </summary>
        private void MapConduitData()
        {
            SwmmInputRow row = this.ConduitSection.NewInputRow();

            row.SetValue("Name", GetElementLabel(this.CurrentID));

            this.EstablishConnectivity(row);
            this.MapLinkLength(row);

            // Manning's N is unitless, so the value is written without conversion.
            this.MapUnitizedValueToSection(_LateralData, row, "Physical_LateralManningsN",
                "ManningN", Syrofen.Support.Units.Unit.UnitlessUnit);

            this.MapLateralInverts(row);
        }

        private void MapLateralInverts(SwmmInputRow row)
        {
            // Inlet height is taken at the strategy's start node and outlet height at its stop
            // node, which may differ from the raw topology endpoints.
            MapLateralInvert(row, "InletHeight", "Physical_SetInvertToUpstream",
                true, "Physical_UpstreamInvert", GetStartNodeID());

            MapLateralInvert(row, "OutletHeight", "Physical_SetInvertToDownstream",
                false, "Physical_DownstreamInvert", GetStopNodeID());
        }

        /// <summary>
        /// Reads the set-to-adjacent flag and the user invert for this lateral from the lateral
        /// chunk, looks up the adjacent node in the shared network map, and writes only the
        /// computed offset height; the bottom invert is not used here.
        /// </summary>
        private void MapLateralInvert(SwmmInputRow row, string swmmLabel,
            string setInvertField, bool isStart, string invertFieldLabel, int adjacentNodeID)
        {
            var setInvertToAdjacent = (bool)this.PhysicalLinkData.GetValue(setInvertField, this.CurrentID);
            var adjacentInvert = (double)this.PhysicalLinkData.GetValue(invertFieldLabel, this.CurrentID);

            SwmmTopology.NetworkNode node = SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(adjacentNodeID);

            double bottomInvert;
            double value;
            GetInvertAndOffsetHeight(node, setInvertToAdjacent, adjacentInvert, isStart, out bottomInvert, out value);

            // The offset is computed in feet and converted to the input file's unit system as it
            // is written.
            row.SetValue(swmmLabel, value, Unit.Feet, InputFile.UnitSystem);
        }

        /// <summary>
        /// Tap nodes are resolved through the builder's tap elevation handler; all other node types
        /// fall through to the base calculation.
        /// </summary>
        protected override void GetInvertAndOffsetHeight(SwmmTopology.NetworkNode adjacentNode,
            bool setInvertToAdjacent, double adjacentInvert, bool isStart, out double invert, out double heightOffset)
        {
            if (adjacentNode.DomType == DomainElementType.TapNodeElementManager)
            {
                MapTapInvert(adjacentNode.ID, setInvertToAdjacent, adjacentInvert, out invert, out heightOffset);
                return;
            }

            base.GetInvertAndOffsetHeight(adjacentNode, setInvertToAdjacent,
                adjacentInvert, isStart, out invert, out heightOffset);
        }

        /// <summary>
        /// The invert is the tap's link invert at the pipe location, and the offset is measured
        /// from it. For example, with a tap elevation of 100.0 and a computed invert of 98.5, a set
        /// flag gives an offset of 1.5; with the flag clear and a user invert of 99.0 the offset is
        /// 0.5.
        /// </summary>
        private void MapTapInvert(int tapID, bool setInvertToAdjacent, double adjacentInvert,
            out double invert, out double offsetHeight)
        {
            SwmmTopology.TapNode tap = Builder.TapElevationHandler.GetTap(tapID);

            invert = tap.ComputeLinkInvertAtPipeLocation();

            if (setInvertToAdjacent)
            {
                double elev = tap.Elevation;

                offsetHeight = elev - invert;
            }
            else
            {
                offsetHeight = adjacentInvert - invert;
            }
        }

        /// <summary>
        /// Valid only after GetLateralMethod has stored the strategy for the current build.
        /// </summary>
        protected override int GetStartNodeID()
        {
            return _CurrentLateralMethod.GetStartNodeID();
        }

        protected override int GetStopNodeID()
        {
            return _CurrentLateralMethod.GetStopNodeID();
        }

        /// <summary>
        /// Adds the cross-sectional data to the Cross-Section Section.
        /// </summary>
        private void MapXSectionData()
        {
            SwmmInputRow row = this.CxSection.NewInputRow();

            row.SetValue("Link", GetElementLabel(this.IDomainElement.Id));

            // The strategy fills in the shape columns of the row for this lateral.
            _CurrentLateralMethod.BuildLateral(this.IDomainElement.Id, row);
        }

        /// <summary>
        /// Gets the physical data from the Domain Data Set.
        /// </summary>
        protected override SwmmDataHelper.DataChunk PhysicalLinkData
        {
            // Points the base adapter's physical reads, such as the invert fields, at the lateral
            // chunk instead of a generic link chunk.
            get { return _LateralData; }
        }

        /// <summary>
        /// Strategies are tested in a fixed order and the first match wins: catch basin to split
        /// manhole, then manhole to split manhole, with the virtual link to end node as the
        /// fallback.
        /// </summary>
        private LateralMethod GetLateralMethod()
        {
            int startNodeID = (int)this.BaseLinkData.GetValue("ZALVEBEXTopologyStartNodeID", this.CurrentID);
            DomainElementType startNodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID(startNodeID);

            int stopNodeID = (int)this.BaseLinkData.GetValue("ZALVEBEXTopologyStopNodeID", this.CurrentID);
            DomainElementType stopNodeType = SwmmDataHelper.Instance.GetDomainElementTypeForID(stopNodeID);

            // Registers the lateral with its raw start and stop node IDs in the shared network map
            // before any strategy is tested.
            SwmmDataHelper.Instance.NetworkMap.AddLink(this.CurrentID,
                DomainElementType.Lateral, startNodeID, stopNodeID);

            if (_CatchBasinToSplitManholeLateralMethod.IsValid(this.CurrentID, startNodeID, startNodeType,
                stopNodeID, stopNodeType))
            {
                return _CatchBasinToSplitManholeLateralMethod;
            }

            if (this._ManholeToSplitMethod.IsValid(this.CurrentID, startNodeID, startNodeType,
                stopNodeID, stopNodeType))
            {
                return _ManholeToSplitMethod;
            }

            // IsValid is still called on the fallback, with the domain element's ID, before that
            // strategy is returned.
            this._VirtualLinkLateralMethod.IsValid(this.IDomainElement.Id, startNodeID, startNodeType,
                stopNodeID, stopNodeType);

            return _VirtualLinkLateralMethod;
        }

        private SwmmConduitInputSection ConduitSection
        {
            get
            {
                // The section is looked up by name once and cached for later rows.
                if (_ConduitSection == null)
                {
                    _ConduitSection = (SwmmConduitInputSection)this.InputFile.GetSection("CONDUITS");
                }

                return _ConduitSection;
            }
        }

        private SwmmXSectionInputSection CxSection
        {
            get
            {
                if (_CxSection == null)
                {
                    _CxSection = (SwmmXSectionInputSection)this.InputFile.GetSection("XSECTIONS");
                }

                return _CxSection;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set at the start of each build; endpoint IDs and cross-section mapping read it.
        /// </summary>
        private LateralMethod _CurrentLateralMethod;

        /// <summary>
        /// Holds the tap reference link, reference distance and connection elevation, shared with
        /// all three strategies.
        /// </summary>
        private SwmmDataHelper.DataChunk _TapData;
        private SwmmDataHelper.DataChunk _LateralData;

        private LateralMethodCatchBasinToSplitManhole _CatchBasinToSplitManholeLateralMethod;
        private LateralMethodVirtualLinkToEndNode _VirtualLinkLateralMethod;
        private LateralMethodVirtualLinkToSplitManhole _ManholeToSplitMethod;

        private SwmmConduitInputSection _ConduitSection;
        private SwmmXSectionInputSection _CxSection;

        #endregion
    }
}
