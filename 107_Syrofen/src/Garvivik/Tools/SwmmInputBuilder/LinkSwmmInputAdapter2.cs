/*
 * Turns one storm or sewer link into SWMM input. The constructor reads topology, length, invert,
 * maximum-flow and H2S values into three data chunks. Derived adapters then use the mapping
 * helpers to fill rows. Connectivity turns the start and stop node IDs into SWMM node labels; for
 * a catch basin it picks the surface or subsurface node by comparing the link's invert with the
 * rim. Invert and offset height are measured against the adjacent node, or against that node's
 * target when it has one. The IDs stored by EstablishConnectivity live in CurrentStartID and
 * CurrentStopID until ResetState puts them back to INVALID_NODE_ID, while invert and catch-basin
 * reads are keyed by CurrentID.
 */
using System;
using System.Globalization;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;
using SwmmTopologyNetworkNode = Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology.NetworkNode;
using Syrofen.Support.Units;
using SwmmValidationValidatorArgs = Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.ValidatorArgs;
using SwmmValidationValidatorLibrary = Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public abstract class LinkSwmmInputAdapter2 : GarvivikElementSwmmInputAdapter
    {
        #region Fields and Properties

        /// <summary>
        /// Holds the start node ID from the last EstablishConnectivity call; it is -1
        /// (INVALID_NODE_ID) before that call and after ResetState.
        /// </summary>
        private int m_intCsdStartNodeID = -1;
        private int m_intCsdStopNodeID = -1;

        /// <summary>
        /// A single chunk that gathers fields from three sources: the topology alternative, the
        /// physical alternative and the geometry and active-topology fields.
        /// InitializeFieldsAndMaps adds each group into this same chunk.
        /// </summary>
        private SwmmDataHelper.DataChunk _BaseLinkData;
        private SwmmDataHelper.DataChunk _PhysicalLinkData;
        private IField m_HeadwallNetworkElementTypeField;

        /// <summary>
        /// Marks an unset start or stop node ID; ResetState writes it and the ID fields start with
        /// the same value.
        /// </summary>
        public const int INVALID_NODE_ID = -1;

        protected SwmmDataHelper.DataChunk WaterQualityData
        {
            get
            {
                return _WaterQualityData;
            }
        }
        protected int CurrentStartID 
        {
            get { return m_intCsdStartNodeID; }
            set { m_intCsdStartNodeID = value; }
        }

        protected int CurrentStopID 
        {
            get { return m_intCsdStopNodeID; }
            set { m_intCsdStopNodeID = value; }
        }

        protected SwmmDataHelper.DataChunk BaseLinkData
        {
            get
            {
                return _BaseLinkData;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply the chunk that GetInvertValue and
        /// GetCatchBasinConnectionData read the invert flags and values from.
        /// </summary>
        protected virtual SwmmDataHelper.DataChunk PhysicalLinkData
        {
            get
            {
                return _PhysicalLinkData;
            }
        }

        private SwmmDataHelper.DataChunk _WaterQualityData;
        private H2SLinkSwmmInputSection _H2SInputSection;

        #endregion

        #region Construction

        /// <summary>
        /// InitializeFieldsAndMaps is virtual and called from this base constructor, so an override
        /// runs before the deriving class's own constructor body and cannot rely on fields that
        /// body sets.
        /// </summary>
        public LinkSwmmInputAdapter2(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {
            InitializeFieldsAndMaps();
            m_HeadwallNetworkElementTypeField = DynamicDomainDataSet.FieldManager.ResultField("HeadwallBoundaryType",
                                                                                          "GravityDerivedEngine",
                                                                                          "HeadwallNodeDerivedResults");
        }

        #endregion
            
        #region Initialization

        /// <summary>
        /// Builds three chunks. _BaseLinkData is created from the topology reader, and the physical
        /// and geometry/active entries are then applied into it. _PhysicalLinkData and
        /// _WaterQualityData are each created from one reader of the physical-link type.
        /// </summary>
        protected virtual void InitializeFieldsAndMaps()
        {
            SwmmDataHelper.DataManager baseLinkDataMgr = new SwmmDataHelper.DataManager();
            baseLinkDataMgr.AddEntry("HMITopologyStartNodeID", 
                                     DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, 
                                     true, DataChunkletType.Bulk);
            baseLinkDataMgr.AddEntry("HMITopologyStopNodeID", 
                                     DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, 
                                     true, DataChunkletType.Bulk);
            _BaseLinkData = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(baseLinkDataMgr, DomainElementType.BaseLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative);

            // A new manager is created for each further group, so only that group's entries are
            // applied to the existing chunk.
            baseLinkDataMgr = new SwmmDataHelper.DataManager();
            baseLinkDataMgr.AddEntry("Physical_IsUserDefinedLength",
                                     DomainElementType.BaseLinkElementManager, AlternativeType.PhysicalAlternative,
                                     true, DataChunkletType.Bulk);
            baseLinkDataMgr.AddEntry("Physical_UserDefinedLength",
                                     DomainElementType.BaseLinkElementManager, AlternativeType.PhysicalAlternative,
                                     true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyAlternativeReaderToDataChunk(baseLinkDataMgr, DomainElementType.BaseLinkElementManager, AlternativeType.PhysicalAlternative, _BaseLinkData);

            baseLinkDataMgr = new SwmmDataHelper.DataManager();
            baseLinkDataMgr.AddEntry("HMIGeometryScaledLength", DomainElementType.BaseLinkElementManager, AlternativeType.HmiDataSetGeometryAlternative,
                                     true, DataChunkletType.Bulk);
            baseLinkDataMgr.AddEntry("HMIActiveTopologyIsActive", DomainElementType.BaseLinkElementManager, AlternativeType.HMIActiveTopologyAlternative,
                                     true, DataChunkletType.Bulk);
            SwmmDataHelper.Instance.ApplyToDataChunk(baseLinkDataMgr, _BaseLinkData);

            // The inverts, maximum flow and H2S fields are the physical link type's (the conduits' and
            // channels' parent; the water product's pipe type is no storm or sewer link).
            SwmmDataHelper.DataManager dataMgr = new SwmmDataHelper.DataManager();
            dataMgr.AddEntry("Physical_SetInvertToUpstream",
                             DomainElementType.PhysicalLinkElementManager, AlternativeType.PhysicalAlternative,
                             true, DataChunkletType.Bulk);
            dataMgr.AddEntry("Physical_UpstreamInvert", DomainElementType.PhysicalLinkElementManager,
                             AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            dataMgr.AddEntry("Physical_SetInvertToDownstream",
                             DomainElementType.PhysicalLinkElementManager, AlternativeType.PhysicalAlternative,
                             true, DataChunkletType.Bulk);
            dataMgr.AddEntry("Physical_DownstreamInvert", DomainElementType.PhysicalLinkElementManager,
                             AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            dataMgr.AddEntry("Physical_MaximumFlow",
                             DomainElementType.PhysicalLinkElementManager, AlternativeType.PhysicalAlternative, true,
                             DataChunkletType.Bulk, MessageKeys.SwmmInputBuilder_ManholeReallyHighValue);
            _PhysicalLinkData = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(dataMgr, DomainElementType.PhysicalLinkElementManager, AlternativeType.PhysicalAlternative);
            
            SwmmDataHelper.DataManager dataMgrWQ = new SwmmDataHelper.DataManager();
            dataMgrWQ.AddEntry("WaterQuality_H2SFluxCoefficient", DomainElementType.PhysicalLinkElementManager,
                             AlternativeType.WaterQualityAlternative, true, DataChunkletType.Bulk);
            dataMgrWQ.AddEntry("WaterQuality_H2SLossFactor", DomainElementType.PhysicalLinkElementManager,
                               AlternativeType.WaterQualityAlternative, true, DataChunkletType.Bulk);
            dataMgrWQ.AddEntry("WaterQuality_H2STemperature", DomainElementType.PhysicalLinkElementManager,
                               AlternativeType.WaterQualityAlternative, true, DataChunkletType.Bulk);
            _WaterQualityData = SwmmDataHelper.Instance.GetAlternativeReaderDataChunk(dataMgrWQ, DomainElementType.PhysicalLinkElementManager, AlternativeType.WaterQualityAlternative);
        }

        /// <summary>
        /// At this level every link is accepted as valid.
        /// </summary>
        public override bool IsValidElement()
        {
            return true;
        }
        #endregion

        #region Map Data helpers
        /// <summary>
        /// Writes the raw value using the invariant culture, so the decimal separator is always '.'
        /// whatever the machine's locale.
        /// </summary>
        protected double MapDoubleValueToGeometryField(int elementID, int elementType, SwmmDataHelper.DataChunk dataChunk, string fieldName, string swmmFieldName, SwmmInputRow row)
        {
            double value = (double)dataChunk.GetValueAndValidate(fieldName, elementID, elementType);
            MapValueToSection(value.ToString(CultureInfo.InvariantCulture), row, swmmFieldName);
            return value;
        }

        protected double MapDoubleValueToGeometryField(int elementID, int elementType, SwmmDataHelper.DataChunk dataChunk, string fieldName, string swmmFieldName, SwmmInputRow row, Unit valueUnit, Unit swmmUnit)
        {
            double value = (double)dataChunk.GetValueAndValidate(fieldName, elementID, elementType);
            return MapDoubleValueToGeometryField(value, swmmFieldName, row, valueUnit, swmmUnit);
        }

        /// <summary>
        /// Converts only when both units are given. It returns the input value, not the written
        /// one: 10 ft with swmmUnit meters writes 3.048 but returns 10.
        /// </summary>
        protected double MapDoubleValueToGeometryField(double value, string swmmFieldName, SwmmInputRow row, Unit valueUnit = null, Unit swmmUnit = null)
        {
            double returnValue = valueUnit == null || swmmUnit == null ? value : swmmUnit.ConvertFrom(value, valueUnit);
            MapValueToSection(returnValue.ToString(CultureInfo.InvariantCulture), row, swmmFieldName);
            return value;
        }
        #endregion


        /// <summary>
        /// Picks the user-defined length when the flag is set and otherwise the scaled geometry
        /// length. Both are read as feet and written to "Length", and the result of
        /// MapUnitizedValueToSection for the chosen field is returned.
        /// </summary>
        protected double MapLinkLength(SwmmInputRow row)
        {
            bool isUseUserDefinedLength = (bool)BaseLinkData.GetValue("Physical_IsUserDefinedLength", this.IDomainElement.Id);
            if (isUseUserDefinedLength)
            {
                return MapUnitizedValueToSection(BaseLinkData, row, "Physical_UserDefinedLength", "Length", Unit.Feet);
            }
            else
            {
                return MapUnitizedValueToSection(BaseLinkData, row, "HMIGeometryScaledLength", "Length", Unit.Feet);
            }
        }

        protected virtual void MapMaxFlow(SwmmInputRow row)
        {
            MapUnitizedValueToSection(_PhysicalLinkData, row, "Physical_MaximumFlow", "MaximumFlow", Unit.CFS);
        }

        /// <summary>
        /// Writes the SWMM node label for one end: "*" when the ID is not in the network map, the
        /// surface or subsurface label for a catch basin, and otherwise the node's own label. The
        /// catch basin height is computed but discarded here.
        /// </summary>
        protected virtual void EstablishConnectivity(int id, SwmmInputRow row, string fieldLabel)
        {
            SwmmTopologyNetworkNode node = Syrofen.SwmmInputBuilder.SwmmDataHelper.Instance.NetworkMap.GetNodeIfExists(id);

            string catchBasinConnectorID = "*";

            if (node != null)
            {
                if (node.DomType == DomainElementType.CatchBasinElementManager)
                {
                    double catchBasinAppurtenanceHeight;
                    // fieldLabel is only ever "InletNode" or "OutletNode" here, so this comparison
                    // treats the inlet end as the upstream end and the outlet end as downstream.
                    GetCatchBasinConnectionData(id, out catchBasinConnectorID, out catchBasinAppurtenanceHeight, fieldLabel == "InletNode");
                }
                else
                {
                    catchBasinConnectorID = node.GetElementLabel();
                }
            }
            row.SetValue(fieldLabel, catchBasinConnectorID);
        }

        protected void GetCatchBasinConnectionData(int cbID, out string label, out double height, bool isStart)
        {
            GetCatchBasinConnectionData(Builder.CatchBasinAdapter.GetBasicCatchBasinData(cbID), out label, out height, isStart);
        }

        /// <summary>
        /// Chooses which catch basin node the link attaches to and the link's height above it. With
        /// rim 100, basin invert 90 and link invert 102, the result is the surface label with
        /// height 2. With link invert 95 it is the subsurface label with height 5. When the
        /// set-to-basin flag is on, the invert used is the basin's own, so the height is 0.
        /// </summary>
        protected void GetCatchBasinConnectionData(CatchbasinSwmmInputAdapter.SwmmCatchBasinData cbData, out string label, out double height, bool isStart)
        {
            string connectionType = isStart ? "Physical_SetInvertToUpstream" : "Physical_SetInvertToDownstream";
            // The flag is looked up by CurrentID, and isStart selects the upstream or downstream
            // flag.
            bool setInvertToCatchBasinInvert = (bool)PhysicalLinkData.GetValue(connectionType, this.CurrentID);

            double invertToSet = setInvertToCatchBasinInvert ? cbData.InvertElevation : GetInvertValue(isStart);

            // A one-node basin has no separate surface node, so the subsurface label is used
            // whatever the invert.
            if (cbData.IsOneNode)
            {
                label = cbData.SubsurfaceLabel;
                height = invertToSet - cbData.InvertElevation;
            }
            else
            {
                // Uses >=, so an invert exactly at the rim attaches to the surface node with
                // height 0.
                if (invertToSet >= cbData.RimElevation)
                {
                    label = cbData.SurfaceLabel;
                    height = invertToSet - cbData.RimElevation;
                }
                else
                {
                    label = cbData.SubsurfaceLabel;
                    height = invertToSet - cbData.InvertElevation;
                }
            }
        }

        /// <summary>
        /// Looked up once from the input file's "H2S_Pipe" section and cached for the adapter's
        /// lifetime; the cast requires that section to be an H2SLinkSwmmInputSection.
        /// </summary>
        protected H2SLinkSwmmInputSection H2SInputSection
        {
            get
            {
                if (_H2SInputSection == null)
                {
                    _H2SInputSection = (H2SLinkSwmmInputSection)InputFile.GetSection("H2S_Pipe");
                }
                return _H2SInputSection;
            }
        }

        /// <summary>
        /// Each call adds a new H2S row named with the link's SWMM label, maps temperature and the
        /// two unitless coefficients, then lets subclasses add their own fields.
        /// </summary>
        protected virtual void SetWaterQualityData()
        {
            SwmmInputRow row = H2SInputSection.NewInputRow();

            row.SetValue("Name", GetSwmmElementLabel());
            MapUnitizedValueToSection(WaterQualityData, row, "WaterQuality_H2STemperature", "H2STemperature", Unit.Fahrenheit);
            MapUnitizedValueToSection(WaterQualityData, row, "WaterQuality_H2SLossFactor", "H2SLossFactor", Unit.UnitlessUnit);
            MapUnitizedValueToSection(WaterQualityData, row, "WaterQuality_H2SFluxCoefficient", "H2SFluxCoe", Unit.UnitlessUnit);
            ApplyElementSpecificDataToH2SLinkRow(row);
        }

        /// <summary>
        /// An empty hook that overrides use to add element-specific values to the H2S row after the
        /// common fields are set.
        /// </summary>
        protected virtual void ApplyElementSpecificDataToH2SLinkRow(SwmmInputRow h2sRow)
        {
        }

        /// <summary>
        /// Reads the end IDs directly from the domain element rather than from BaseLinkData. The
        /// start node is checked first, so if both ends are ponds the start ID is returned; -1
        /// means neither end is a pond.
        /// </summary>
        public int GetPondOutletID()
        {
            int startNodeID = (int)this.IDomainElement.DomainElementField("HMITopologyStartNodeID",
                "HMIDataSetTopology").GetValue(this.IDomainElement.Id);
            if (this.DynamicDomainDataSet.DomainElementTypeID(startNodeID) == (int)DomainElementType.PondElementManager)
            {
                return startNodeID;
            }

            int stopNodeID = (int)this.IDomainElement.DomainElementField("HMITopologyStopNodeID",
                "HMIDataSetTopology").GetValue(this.IDomainElement.Id);
            if (this.DynamicDomainDataSet.DomainElementTypeID(stopNodeID) == (int)DomainElementType.PondElementManager)
            {
                return stopNodeID;
            }

            return -1;
        }

        /// <summary>
        /// Returns the link's own upstream or downstream invert for CurrentID; it is used when the
        /// link's invert is not set to the adjacent node's invert.
        /// </summary>
        protected virtual double GetInvertValue(bool isStart)
        {
            string fieldMapKey = isStart ? "Physical_UpstreamInvert" : "Physical_DownstreamInvert";
            return (double)PhysicalLinkData.GetValue(fieldMapKey, this.CurrentID);
        }

        /// <summary>
        /// Stores each end's ID in CurrentStartID or CurrentStopID before resolving it, so the ID
        /// is already set while the per-node overload runs. Start is handled before stop.
        /// </summary>
        protected virtual void EstablishConnectivity(SwmmInputRow row)
        {
            int startNodeID = GetStartNodeID();
            CurrentStartID = startNodeID;
            EstablishConnectivity(startNodeID, row, "InletNode");
            int stopNodeID = GetStopNodeID();
            CurrentStopID = stopNodeID;
            EstablishConnectivity(stopNodeID, row, "OutletNode");
        }

        protected virtual int GetStartNodeID()
        {
            return (int)BaseLinkData.GetValue("HMITopologyStartNodeID", this.IDomainElement.Id);
        }

        protected virtual int GetStopNodeID()
        {
            return (int)BaseLinkData.GetValue("HMITopologyStopNodeID", this.IDomainElement.Id);
        }

        /// <summary>
        /// Writes only the interior geometry points as SWMM vertices, since the first and last
        /// points sit at the end nodes. Four points produce rows for indices 1 and 2; fewer than
        /// three points produce no rows.
        /// </summary>
        protected void ApplyVertices()
        {
            Array arr = (Array)this.IDomainElement.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(this.IDomainElement.Id);
            SwmmVerticesInputSection section = (SwmmVerticesInputSection)InputFile.GetSection("VERTICES");
            for (int i = 1; i < arr.Length - 1; i++)
            {
                SwmmInputRow row = section.NewInputRow();
                GeometryPoint gp = (GeometryPoint)arr.GetValue(i);
                row.SetValue("Link", GetSwmmElementLabel());
                // Coordinates are stored in feet and converted to the input file's unit system.
                row.SetValue("X-Coord", gp.X, Unit.Feet, InputFile.UnitSystem);
                row.SetValue("Y-Coord", gp.Y, Unit.Feet, InputFile.UnitSystem);
            }
        }

        /// <summary>
        /// Returns zero invert and offset when there is no adjacent node. Otherwise the reference
        /// is chosen by node type: a catch basin uses its connection data; a pond with a target
        /// uses the target's bottom; any other node with a target uses the boundary rule; and a
        /// node without a target uses its own bottom.
        /// </summary>
        protected virtual void GetInvertAndOffsetHeight(SwmmTopologyNetworkNode adjacentNode, bool setInvertToAdjacent, double adjacentInvert, bool isStart, out double invert, out double heightOffset)
        {
            invert = 0;
            heightOffset = 0;

            if (adjacentNode != null)
            {
                if (adjacentNode.DomType == DomainElementType.CatchBasinElementManager)
                {
                    GetInvertAndOffsetForCatchBasin(adjacentNode as CatchbasinSwmmInputAdapter.SwmmCatchBasinData, setInvertToAdjacent, isStart, adjacentInvert, out heightOffset, out invert);
                }
                else if(adjacentNode.DomType == DomainElementType.PondElementManager && adjacentNode.HasATarget)
                {
                    ComputeInvertAndOffsetHeight(setInvertToAdjacent, adjacentInvert, adjacentNode.GetTargetNode().BottomElevation, out heightOffset, out invert);
                }
                else
                {
                    if (adjacentNode.HasATarget)
                    {
                        GetInvertAndOffsetForBoundaryElement(adjacentNode, setInvertToAdjacent, adjacentInvert, out invert, out heightOffset);
                    }
                    else
                    {
                        ComputeInvertAndOffsetHeight(setInvertToAdjacent, adjacentInvert, adjacentNode.BottomElevation, out heightOffset, out invert);
                    }
                }

                // A negative offset means the link's invert lies below the reference elevation.
                // The user is notified without stopping, and the negative value is still returned.
                if (heightOffset < 0)
                {
                    SwmmValidationValidatorLibrary.Instance[MessageKeys.SwmmInputBuilder_AppurtenanceHeightIsNegative]
                        .ApplyUserNotificationWithoutValidating(new SwmmValidationValidatorArgs(isStart ? "domainTopologyStartNodeIDLabel" : "domainTopologyStopNodeIDLabel", this.IDomainElement.Id, this.ElementType, heightOffset));
                }
            }
        }

        /// <summary>
        /// Measures the offset from the target node's bottom. With adjacent bottom 50 and target
        /// bottom 48, setting to adjacent gives invert 50 and offset 2; a link invert of 49 gives
        /// offset 1.
        /// </summary>
        private void GetInvertAndOffsetForBoundaryElement(SwmmTopologyNetworkNode adjacentNode, bool setInvertToAdjacent, double adjacentInvert, out double invert, out double heightOffset)
        {
            SwmmTopologyNetworkNode targetNode = adjacentNode.GetTargetNode();
            if (setInvertToAdjacent)
            {
                invert = adjacentNode.BottomElevation;
                heightOffset = adjacentNode.BottomElevation - targetNode.BottomElevation;
            }
            else
            {
                invert = adjacentInvert;
                heightOffset = adjacentInvert - targetNode.BottomElevation;
            }
        }

        /// <summary>
        /// When the invert is set to the adjacent node, this gives height 0 at the basin's bottom.
        /// Otherwise the height comes from GetCatchBasinConnectionData, which rereads its own flag
        /// and invert from PhysicalLinkData, and the returned label is dropped.
        /// </summary>
        private void GetInvertAndOffsetForCatchBasin(CatchbasinSwmmInputAdapter.SwmmCatchBasinData cbData, bool setInvertToAdjacent, bool isStart, double adjacentInvert, out double height, out double invert)
        {
            if (setInvertToAdjacent)
            {
                height = 0;
                invert = cbData.BottomElevation;
            }
            else
            {
                string connectionType = string.Empty;
                GetCatchBasinConnectionData(cbData, out connectionType, out height, isStart);
                invert = adjacentInvert;
            }
        }

        /// <summary>
        /// With adjacent invert 12 and node invert 10, the result is height 2 and invert 12; when
        /// set to adjacent it is height 0 and invert 10.
        /// </summary>
        private void ComputeInvertAndOffsetHeight(bool setInvertToAdjacent, double adjacentInvert, double nodeInvert, out double height, out double invert)
        {
            if (setInvertToAdjacent)
            {
                height = 0;
                invert = nodeInvert;
            }
            else
            {
                height = adjacentInvert - nodeInvert;
                invert = adjacentInvert;
            }
        }

        #region Common properties
        // For MD we use feet or meter, depending on unit model
        protected Unit DimensionUnit
        {
            get
            {
                return (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si) ?
                    Unit.Meters : Unit.Feet;
            }
        }

        /// <summary>
        /// Makes the same feet-or-meters choice as DimensionUnit, expressed as a working-unit
        /// index.
        /// </summary>
        protected UnitConversionManager.UnitIndex DimensionWorkingUnit
        {
            get
            {
                return (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si) ?
                    UnitConversionManager.UnitIndex.Meters : UnitConversionManager.UnitIndex.Feet;
            }
        }
        #endregion

        /// <summary>
        /// Clears the stored end IDs so values from a previously processed element are not read for
        /// the next one.
        /// </summary>
        protected virtual void ResetState()
        {
            this.CurrentStartID = LinkSwmmInputAdapter2.INVALID_NODE_ID;
            this.CurrentStopID = LinkSwmmInputAdapter2.INVALID_NODE_ID;
        }
    }
}
