/*
 * Reads node-like elements from the engine input and turns them into GVFManhole boundary nodes and
 * matching GVFInlet load objects for the gradually varied flow solver. CreateManholeDataList runs
 * the element readers in a fixed order; each one appends to the same node list and inlet list, and
 * the two lists are returned in slots of an array indexed by StormDrainElementTypes. The headwall
 * reader looks up each headwall's culvert to choose an entrance or exit loss coefficient, and adds
 * wastewater, catchment and known flows to that headwall's inlet. Pond helpers work out a pond's
 * top and bottom elevation from its volume definition, and sum the wastewater flow of the active
 * boundary nodes that drain into a pond.
 */
using System;
using System.Collections;
using System.Data;

using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using System.Collections.Generic;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
#region Using directives
#endregion

namespace Syrofen.Calculations.Melrevik
{
    #region Class MelrevikManholeDataReader
    /// <summary>
    /// The MelrevikManholeDataReader class gets the necessary data 
    /// from the engine input object and and passes it into a GVFManhole class.
    /// </summary>
    public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase, 
        IGravitySurfaceStructureDataReader, ICrossSectionDataReader,
        IHeadwallCrossSectionDataReader
    {
        #region Private fields
        /// <summary>
        /// Set by both public creation methods before any reading, so members that run later can
        /// see whether this pass is validating.
        /// </summary>
        private bool m_isValidating;
        private IDictionary m_elementIdRimElevationMap;
        private IDomainElementManager m_gravityNodeManager;
        private IField m_fieldUserDefinedGutterLength;
        private IField m_fieldIsHMIGeometryScaledGutterLength;
        private IField m_fieldIsUserDefinedGutterLength;
        private IDictionary m_headlossMethodMap;
        private IDictionary m_absoluteHeadlossMap;
        private IDictionary m_hec22BenchingMethodMap;
        private IDictionary m_downstreamHeadlossCoeffMap;
        private IDictionary m_upstreamHeadlossCoeffMap;
        private IDictionary m_standardHeadlossCoeffMap;
        private IDictionary m_aashtoShapingMethodMap;
        private IDictionary m_physicalNodeInvertElevMap;
        private IDictionary m_gravityNodeGroundElevMap;
        private IDictionary m_rimElevationMap;
        private IDictionary m_setRimToGroundElevMap;
        private IDictionary m_structureTypeMap;
        private IDictionary m_structureDiameterMap;
        private IDictionary m_structureLengthMap;
        private IDictionary m_structureWidthMap;
        private IDictionary m_headwallToRefCulvertIDMap;
        private IHmIDToObjectDictionary m_CulvertHeadwallDefTypeMap;
        private IHmIDToObjectDictionary m_CulvertToCatRefMap;
        private IHmIDToObjectDictionary m_CulvertStartNodeIDMap;
        private IHmIDToObjectDictionary m_CulvertStopNodeIDMap;
        private IHmIDToObjectDictionary m_HeadwallToCatRefMap;
        private IHmIDToDoubleDictionary m_propConnectionInvertMap;
        private IHmIDToDoubleDictionary m_propConnectionGroundMap;
        private IHmIDToDoubleDictionary m_propConnectionSanBaseLoadMap;
        private IHmIDToDoubleDictionary m_propConnectionSanUnitCountMap;
        private IDictionary m_propConnectionSanHydrographCountMap;
        private IDictionary m_pressureJunctionInvertMap;
        private IDictionary m_pressurePipeDiameterMap;
        private IDictionary m_hmiGeometryMap;
        private ManholeValidation m_manholeValidation;
        private Syrofen.Calculations.StormSewer.Validation.PondValidation m_pondValidation;
        private IDomainElementManager m_manholeElementManager;
        private IDomainElementManager m_junctionChamberManager;
        private IDomainElementManager m_propConnectionManager;
        private IDomainElementManager m_pondElementManager;
        private IDomainElementManager m_crossSectionManager;
        private IDomainElementManager m_headwallNodeManager;
        private IDomainElementManager m_pressureJunctionManager;
        private IDictionary m_nodeIdCMap;
        private IDictionary m_nodeIdAreaMap;
        private IDictionary m_nodeIdTcMap;
        private IDictionary m_nodeIdRunoffMethodTypeMap;
        private IDictionary m_nodeIdInletMaxRationalFlowMap;
        private IDictionary m_nodeIdCatchmentIdListMap;
        private ArrayList m_catchmentList;
        private IHmIDToObjectDictionary m_localPipeMatchingConstraintsMap;
        private IDictionary m_localMatchingOffsetMap;
        private IHmIDToObjectDictionary m_allowDropStructureMap;
        private IHmIDToObjectDictionary m_useDropStructureToMinimizeCoverMap;
        private IHmIDToDoubleDictionary m_minimumDropDepthMap;
        private IDictionary m_designStructureElevationMap;
        private IDictionary m_desiredSumpDepthMap;
        private IHmIDToObjectDictionary m_localPipeMatchTypeMap;
        private IDictionary m_designInletDesignMap;
        private IDictionary m_specifyLocalInletConstraintMap;
        private IDictionary m_localMaxSpreadInSagMap;
        private IDictionary m_localMaxDepthInSagMap;
        private IDictionary m_localMinEfficiencyOnGradeMap;
        private IDictionary m_outletStructureToPondMap;
        private IHmIDToDoubleDictionary m_crossSectionInvertMap;
        private IHmIDToDoubleDictionary m_crossSectionGroundElevationMap;
        private IDictionary m_crossSectionCxDataTypeMap;
        private IDictionary m_crossSectionTypeMap;
        private IDictionary m_crossSectionHasCrossSectionMap;
        private IDictionary m_CatalogCrossSectionType_CatalogConduitIDMap;
        private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxChannelDepthMap;
        private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxRightSideSlopeMap;
        private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
        private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxLeftBankStationMap;
        private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxRightBankStationMap;
        private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxStationsModifierMap;
        private IHmIDToDoubleDictionary m_crossSectionGenericCxType_CxElevationsModifierMap;
        private IHmIDToDoubleDictionary m_crossSectionTrapizoidalCxType_CxBottomWidthMap;
        private IDictionary m_crossSectionDefinitionTypeMap;
        private IDictionary m_crossSectionRoughnessTypeMap;
        private IHmIDToDoubleDictionary m_crossSectionPhysical_ManningsNMap;
        private IHmIDToDoubleDictionary m_crossSectionPhysical_DarcyWeisbachEMap;
        private IHmIDToDoubleDictionary m_crossSectionPhysical_HazenWilliamsCMap;
        private IHmIDToDoubleDictionary m_crossSectionPhysical_KuttersNMap;
        private IDictionary m_crossSectionPhysical_MaterialMap;
        private IDictionary m_crosssectionNodeGroundElevationMap;
        private IHmIDToDoubleDictionary m_headwallInvertMap;
        private IHmIDToDoubleDictionary m_headwallGroundElevationMap;
        private IDictionary m_headwallCrossSectionCxDataTypeMap;
        private IDictionary m_headwallHasCrossSectionMap;
        private IDictionary m_headwallCrossSectionTypeMap;
        private IDictionary m_headwallCatalogCrossSectionType_CatalogConduitIDMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxChannelDepthMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxRightSideSlopeMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxLeftSideSlopeMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxLeftBankStationMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxRightBankStationMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxStationsModifierMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionGenericCxType_CxElevationsModifierMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionTrapizoidalCxType_CxBottomWidthMap;
        private IDictionary m_headwallCrossSectionDefinitionTypeMap;
        private IDictionary m_headwallCrossSectionRoughnessTypeMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_ManningsNMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_DarcyWeisbachEMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_HazenWilliamsCMap;
        private IHmIDToDoubleDictionary m_headwallCrossSectionPhysical_KuttersNMap;
        private IDictionary m_headwallCrossSectionPhysical_MaterialMap;
        private IHmIDToDoubleDictionary m_pumpInvertMap;
        private IHmIDToDoubleDictionary m_wetWellInitialLevelMap;
        private IHmIDToDoubleDictionary m_wetWellMinLevelMap;
        private IHmIDToDoubleDictionary m_wetWellMinElevationMap;
        private IHmIDToDoubleDictionary m_wetWellBaseElevationMap;
        private IHmIDToDoubleDictionary m_wetWellMaxElevationMap;
        private IHmIDToDoubleDictionary m_wetWellMaxLevelMap;
        private IHmIDToObjectDictionary m_wetWellOperatingRangeTypeMap;
        private IHmIDToDoubleDictionary m_wetWellInitialElevationMap;
        private IHmIDToDoubleDictionary m_airValveGroundElevationMap;
        private IHmIDToDoubleDictionary m_airValveInvertElevationMap;
        private GutterData _CatchBasinGutterData;
        protected IDictionary m_grateCloggingFactorDic;
        protected IDictionary m_grateLengthDic;
        protected IDictionary m_curbOpeningLengthDic;
        protected IDictionary m_gratingMaintenanceFactorDic;
        protected IDictionary m_gratingTypeDic;
        private IDictionary m_knownFlowMap;
        private bool m_boolManholeDWFAdded = false;
        private bool m_boolPresJuncDWFAdded = false;
        private bool m_boolWetWellDWFAdded = false;
        #endregion Private fields

        #region Constructor
        /// <summary>
        /// Creates a reader for manhole data.
        /// </summary>
        /// <param name="engineDataReader">The engine data reader.</param>
        /// <param name="engineInput">The numerical engine input.</param>
        public MelrevikManholeDataReader(MelrevikEngineDataReader engineDataReader, INumericalEngineInput engineInput)
            : base(engineDataReader, engineInput)
        {
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// Creates the Inlet and Manhole objects.
        /// </summary>
        /// <param name="isValidating">Is validating.</param>
        /// <returns>A list of Inlet and Manhole (4) objects.</returns>
        public object[] CreateManholeDataList( bool isValidating )
        {
            // Sized CatchBasin + 1 so that every StormDrainElementTypes value up to CatchBasin is
            // a valid slot index; only the GravityStructure and StormCatchment slots are filled
            // below, and the rest stay null.
            object[] returnObject = new object[(int)(StormDrainElementTypes.CatchBasin + 1)];
            ArrayList boundaryArrayList = new ArrayList( );
            ArrayList inletArrayList = new ArrayList( );
            HmIDToObjectHashtable gutterLinkDataMap = new HmIDToObjectHashtable( );
            // Stored before the readers run, in addition to being passed to each reader as a
            // parameter.
            m_isValidating = isValidating;
             
            // Every reader appends to the same two lists, so the order of these calls sets the
            // order of nodes and inlets in the result: manholes come first, then junction
            // chambers, pressure junctions, cross sections and so on.
            ReadManholeData(boundaryArrayList, inletArrayList, isValidating);
            
            // Called after each group of readers: after manholes, after the junction, cross
            // section and property connection group, after the gutter, catch basin, headwall and
            // pond group, and after the wet well, pump and air valve group.
            EngineDataReader.CheckEngineLoadingStep( );

            ReadJunctionChamberData(boundaryArrayList, inletArrayList, isValidating);

            ReadPressureJunctionData(boundaryArrayList, inletArrayList, isValidating);

            ReadCrossSectionData(boundaryArrayList, inletArrayList, isValidating);

            ReadPropConnectionData( boundaryArrayList, inletArrayList, isValidating );

            EngineDataReader.CheckEngineLoadingStep();

            // Gutter links are read into their own map first because the catch basin reader takes
            // that map as an input, so this call must come before ReadCatchbasinData.
            ReadGutterLinkData(gutterLinkDataMap, isValidating);

            ReadCatchbasinData(boundaryArrayList, inletArrayList, gutterLinkDataMap, isValidating);

            ReadHeadwallAsNodeData(boundaryArrayList, inletArrayList, isValidating);

            ReadPondData(boundaryArrayList, inletArrayList, isValidating);

            EngineDataReader.CheckEngineLoadingStep();

            ReadWetWellData(boundaryArrayList, inletArrayList, isValidating);

            ReadPumpData(boundaryArrayList, inletArrayList, isValidating);

            ReadAirValveData(boundaryArrayList, inletArrayList, isValidating);

            EngineDataReader.CheckEngineLoadingStep();

            // Boundary nodes go in the GravityStructure slot and inlets in the StormCatchment
            // slot; callers read the two lists back by these indices.
            returnObject[(int)StormDrainElementTypes.GravityStructure] = boundaryArrayList;
            returnObject[(int)StormDrainElementTypes.StormCatchment] = inletArrayList;
            
            return returnObject;
        }

        /// <summary>
        /// Creates the catchment objects.
        /// </summary>
        /// <param name="isValidating">Is validating.</param>
        /// <returns>A list of catchment objects.</returns>
        public ArrayList CreateCatchmentDataList( bool isValidating )
        {
            // Only records the validation flag; the list comes from CatchmentListMap as it stands
            // and is returned without further filtering.
            m_isValidating = isValidating;
            ArrayList catchmentList = CatchmentListMap;
            return catchmentList;
        }
        #endregion Public Methods


        #region Protected Methods

        /// <summary>
        /// Gets the total wastewater flow of the active inlet structure boundary nodes of a pond.
        /// </summary>
        /// <param name="domainDataSet">Domain dataset.</param>
        /// <param name="pondNodeId">Pond node id.</param>
        /// <param name="isValidating">Is validating.</param>
        /// <returns>The total wastewater flow.</returns>

        private double GetWWFForPondInletNodes(IDomainDataSet domainDataSet, int pondNodeId, bool isValidating)
        {
            
            // Pond inflow nodes can be held by two managers, the general base node manager and the
            // pond manager, so both are queried with the same filter.
            IDomainElementManager SelectableNodeManager =
                domainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager );

            IDomainElementManager PondBoundaryConditionNodeManager =
                domainDataSet.DomainElementManager((int)DomainElementType.PondElementManager );


            // Each manager needs its own IField instances; a field from one manager is only used
            // in filters against that same manager.
            IField PondBCboundaryIdSelectableNodeManagerField = SelectableNodeManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");

            IField PondBCboundaryIdPondBoundaryConditionNodeManagerField = PondBoundaryConditionNodeManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");

            IField selectableNodeActiveStatusField = SelectableNodeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            IField PondBCactiveStatusField = PondBoundaryConditionNodeManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            IField selectableNodeBCtypeField = SelectableNodeManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");

            IField pondBCtypeField = PondBoundaryConditionNodeManager.DomainElementField("BoundaryConditionType", "BoundaryCondition");

            FilterContextCollection selectableNodeFilteringContext = new FilterContextCollection();

            FilterContextCollection pondBCfilterContext = new FilterContextCollection();

            // All three conditions must hold: the node's boundary element is this pond, the node
            // is active in the current topology, and its boundary condition type is BoundaryPond.
            selectableNodeFilteringContext.Add(PondBCboundaryIdSelectableNodeManagerField, ComparisonOperator.EqualTo, pondNodeId);

            pondBCfilterContext.Add(PondBCboundaryIdPondBoundaryConditionNodeManagerField, ComparisonOperator.EqualTo, pondNodeId);

            selectableNodeFilteringContext.Add(selectableNodeActiveStatusField, ComparisonOperator.EqualTo, true);

            pondBCfilterContext.Add(PondBCactiveStatusField, ComparisonOperator.EqualTo, true);

            selectableNodeFilteringContext.Add(selectableNodeBCtypeField, ComparisonOperator.EqualTo, (int)BoundaryConditionTypeEnum.BoundaryPond);

            pondBCfilterContext.Add(pondBCtypeField, ComparisonOperator.EqualTo, (int)BoundaryConditionTypeEnum.BoundaryPond);

            // The sort collections are left empty, so the ids come back in whatever order each
            // manager returns them.
            SortContextCollection sortContextCollection = new SortContextCollection( );

            SortContextCollection pondBCsortContextCollection = new SortContextCollection();

            IHmIDDelayedCollection nodeList = SelectableNodeManager.SelectElementIDs(sortContextCollection, selectableNodeFilteringContext );

            IHmIDDelayedCollection pondBCnodeList = PondBoundaryConditionNodeManager.SelectElementIDs(pondBCsortContextCollection, pondBCfilterContext );

            // Capacity is the sum of both result counts; pond-manager ids are copied in first,
            // then base-node ids, and the two sets are joined without any check for the same id in
            // both.
            HmIDCollection pondInflowBCNodeList = new HmIDCollection(nodeList.Count + pondBCnodeList.Count);

            foreach (int hmID in pondBCnodeList)
            {
                pondInflowBCNodeList.Add(hmID);

            }

            foreach (int hmID in nodeList)
            {
                pondInflowBCNodeList.Add(hmID);
            }
            
            // The delayed collections are no longer needed once their ids have been copied into
            // the plain list.
            nodeList = null;
            pondBCnodeList = null;


            // With no matching nodes the method returns 0.0 straight away.
            if (pondInflowBCNodeList.Count > 0)
            {
                double totalWWF = 0.0;
                for (int j = 0; j < pondInflowBCNodeList.Count; j++)
                {
                    int nodeId = pondInflowBCNodeList[j];
                    // The element type is looked up per node because the ids come from two
                    // different managers, and loadWWFForElement needs the actual type.
                    int elementTypeId = EngineInput.DomainDataSet.DomainElementTypeID(nodeId);
                    double wwOne = loadWWFForElement(nodeId, elementTypeId, isValidating);

                    // NaN and non-positive flows are skipped, so the total is never reduced by a
                    // bad value; for example, node flows 0.5, NaN and -0.1 give a total of 0.5.
                    if (! (double.IsNaN(wwOne) || wwOne <= 0.0) )
                    {
                        totalWWF += wwOne;
                    }
                }

                return totalWWF;
           }
            else
                return 0.0;
        }

        /// <summary>
        /// Gets the entrance loss coefficient for the culvert.
        /// In Melrevik, the Ke value is a manual input value. 
        /// </summary>
        /// <param name="headwallElementID">identify the headwall.</param>
        /// <returns>the entrance loss coefficient as input by the user.</returns>
        public double GetCulvertEntranceLossCoeff(int headwallElementID)
        {
            // If it is not a headwall, or the headwall is not faces a culvert
            // in the drawing, then just return NaN.
            double headLossCoe = double.NaN;
            // Any element that is not a headwall, or is a headwall with no entry in
            // HeadwallToRefCulvertIDMap, yields NaN, and NaN tells callers that no entrance loss
            // applies.
            if (EngineInput.DomainDataSet.DomainElementTypeID(headwallElementID) !=
                (int)DomainElementType.Headwall ||
                !HeadwallToRefCulvertIDMap.Contains(headwallElementID))
                return double.NaN;
            
            // The map value must be a boxed int; any other value skips the lookup and NaN is
            // returned.
            object alienCulvertID  = HeadwallToRefCulvertIDMap[ headwallElementID ];
            if (alienCulvertID != null && alienCulvertID is int)
            {
                int culvertID = (int)alienCulvertID;
                // A culvert id that no longer exists in the data set also gives NaN.
                if( !EngineInput.DomainDataSet.Exists( culvertID ) )
                    return double.NaN;

                // For the entrenace loss, a headwall connected to the start node
                // of a culvert has loss applied.  One connected to the stop node
                // does not.
                object cnode = CulvertStartNodeIDMap[culvertID];
                // If the culvert has no start node recorded as an int, no headwall can be matched,
                // so NaN is returned.
                if (!(cnode != null && cnode is int))
                    return double.NaN;
                
                // Only the headwall at the culvert's start node gets an entrance coefficient; a
                // headwall at any other end gets NaN.
                if (headwallElementID != (int)cnode)
                    return double.NaN;
                
                // Stays null unless one of the catalog references below is found.
                object refCulvDefID = null;
                // The Ke value is read from the CulvertInletCoefficients support element at the
                // chosen catalog id, not from the headwall itself.
                IField culvertInletCoeff = EngineInput.DomainDataSet.SupportElementManager(
                    (int)SupportElementType.CulvertInletCoefficients).SupportElementField("CulvertInletCoefficients_CulvertKe");

                // Get the id of the culvert catalog being referenced.
                if ((int)CulvertHeadwallDefTypeMap[culvertID] ==
                    (int)CulvertHeadwallDefinitionType.UseEngineComputedValues)
                {
                    refCulvDefID = HeadwallToCatRefMap[headwallElementID];
                }
                else // Use user-specified culvert definition.
                {
                    refCulvDefID = CulvertToCatRefMap[culvertID];
                }
                
                // The catalog reference must be an int that exists in the data set; otherwise
                // headLossCoe keeps its initial NaN.
                if (refCulvDefID != null && refCulvDefID is int &&
                   EngineInput.DomainDataSet.Exists((int)refCulvDefID))
                {
                    int culvertCatalogID = (int)refCulvDefID;
                    // The raw field value is unboxed as a double, so the Ke field must hold a
                    // double for this catalog row.
                    headLossCoe = (double)culvertInletCoeff.GetValue(culvertCatalogID);
                }
            }
            return headLossCoe;
        }

        /// <summary>
        /// Gets the exit loss coefficient for the culvert.
        /// </summary>
        /// <param name="endwallElementID">the headwall element that links with the culvert.</param>
        /// <returns>exit loss coefficient of value -1.</returns>
        public double GetCulvertExitLossCoeff(int endwallElementID)
        {
            // Uses the same headwall and culvert-mapping checks as the entrance loss, and returns
            // NaN when either check fails.
            if (EngineInput.DomainDataSet.DomainElementTypeID(endwallElementID) !=
                (int)DomainElementType.Headwall ||
                !HeadwallToRefCulvertIDMap.Contains(endwallElementID))
                return double.NaN;

            object alienCulvertID = HeadwallToRefCulvertIDMap[endwallElementID];
            if (alienCulvertID != null && alienCulvertID is int)
            {
                int culvertID = (int)alienCulvertID;
                // A mapped culvert id that is no longer present yields NaN.
                if( !EngineInput.DomainDataSet.Exists( culvertID ) )
                    return double.NaN;

                // For the exit loss, a headwall connected to the stop node
                // of a culvert has loss applied.  One connected to the start node
                // does not.
               
                object snode = CulvertStartNodeIDMap[culvertID];
                // Only the start node id is compared: the start-node headwall gets NaN, and any
                // other headwall mapped to this culvert gets -1.0. Since the entrance loss is only
                // set for the start node, at most one of the two coefficients applies to any given
                // headwall.
                if (snode != null && snode is int)
                {
                    if (endwallElementID == (int)snode)
                        return double.NaN;
                    
                    // This value is a constant and is not read from data; ReadHeadwallAsNodeData
                    // stores it as both the downstream and the upstream coefficient, with the
                    // ExitLossOnly method type.
                    return -1.0;
                }
            }
            // Reached when the mapped culvert id is not a boxed int, or when the culvert has no
            // start node recorded as an int.
            return double.NaN;
        }

        /// <summary>
        /// Gets pond top and bottom elevation.
        /// </summary>
        /// <param name="domainDataSet">Domain dataset.</param>
        /// <param name="pondNodeId">Pond node id.</param>
        /// <param name="topElevation">Top elevation.</param>
        /// <param name="bottomElevation">Bottom elevation.</param>
        /// <param name="isValidating">is validating.</param>
        /// <returns>True if the elevations could be determined.</returns>
        public bool GetPondTopAndBottomElevation(IDomainDataSet domainDataSet, int pondNodeId,
            out double topElevation,out double bottomElevation, bool isValidating)
        {
            // The volume type is read from the physical alternative of the pond manager, and it
            // selects one of the branches below.
            IField volumeTypeField = domainDataSet.FieldManager.DomainElementField("VolumeType",
                (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);
            
            // The stored field value is cast straight to the DynamicVolumeType enumeration.
            Syrofen.Domain.StormSewer.DynamicVolumeType volumeTypeValue = (Syrofen.Domain.StormSewer.DynamicVolumeType)volumeTypeField.GetValue( pondNodeId );
            switch (volumeTypeValue)
            {
                // Elevation–area curve: the first row gives the bottom and the last row gives the
                // top, so the rows are expected to run from low to high elevation.
                case Syrofen.Domain.StormSewer.DynamicVolumeType.ElevationArea:
                    {
                        IField elevationAreaField = domainDataSet.FieldManager.DomainElementField(
                            "ElevationAreaListItem",
                            (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                        ICollectionFieldListManager elevationAreaList = 
                            (ICollectionFieldListManager)elevationAreaField.GetValue( pondNodeId );
                        
                        // At least two rows are needed to span a range; with zero or one row both
                        // outputs are 0.0 and the method returns false after an Information
                        // notification.
                        int count = elevationAreaList.Count;

                        if ((count > 1))
                        {
                            // Setting the working unit to feet before reading makes every
                            // elevation come back in feet, whatever the display unit is. The same
                            // is done for each elevation field below.
                            IField elevationField = elevationAreaList.Field( "ElevationAreaListItem_PondElevation" );
                            (( IUnitizedField )( elevationField )).WorkingUnitIndex =
                                UnitConversionManager.UnitIndex.Feet;

                            // Example: rows at 100, 102 and 105 give bottom 100 and top 105.
                            topElevation = (double)elevationField.GetValue(count - 1);
                            bottomElevation = (double)elevationField.GetValue(0);
                            return true;
                        }
                        else
                        {
                            // This branch reports the BottomWidth_NotValid key for a short
                            // elevation–area list.
                            ManholeValidation.CreateUserNotification(
                                NotificationLevel.Information,
                                pondNodeId, MessageKeys.BottomWidth_NotValid.ToString(), isValidating);
                            topElevation = 0.0;
                            bottomElevation = 0.0;
                            return false;
                        }
                    }
                // Elevation–volume curve: handled like the area curve, with the first and last
                // rows taken as bottom and top.
                case Syrofen.Domain.StormSewer.DynamicVolumeType.ElevationVolume:
                    {
                        IField elevationVolumeField = domainDataSet.FieldManager.DomainElementField(
                            "ElevationVolumeListItem",
                            (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                        ICollectionFieldListManager elevationVolumeList =
                            (ICollectionFieldListManager)elevationVolumeField.GetValue(pondNodeId);

                        int count = elevationVolumeList.Count;

                        if ((count > 1))
                        {
                            IField elevationField = elevationVolumeList.Field("ElevationVolumeListItem_PondElevation");
                            (( IUnitizedField )( elevationField )).WorkingUnitIndex =
                                UnitConversionManager.UnitIndex.Feet;

                            topElevation = (double)elevationField.GetValue(count - 1);
                            bottomElevation = (double)elevationField.GetValue(0);
                            return true;
                        }
                        else
                        {
                            // A short elevation–volume list reports the Count_NotValid key.
                            ManholeValidation.CreateUserNotification(
                                NotificationLevel.Information,
                                pondNodeId, MessageKeys.Count_NotValid.ToString(), isValidating);
                            topElevation = 0.0;
                            bottomElevation = 0.0;
                            return false;
                        }
                    }
                // Both function-based volume types share this branch: bottom is the invert, and
                // top is the invert plus the maximum depth.
                case Syrofen.Domain.StormSewer.DynamicVolumeType.Function:
                case Syrofen.Domain.StormSewer.DynamicVolumeType.VolumeFunctionMethod:
                    {
                        IField pondInvertField = domainDataSet.FieldManager.DomainElementField(
                            "VolumeFunctionType_PondInvertElevation",
                            (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                        (( IUnitizedField )( pondInvertField )).WorkingUnitIndex =
                                UnitConversionManager.UnitIndex.Feet;

                        double invertElevationValue = (double)pondInvertField.GetValue(pondNodeId);

                        IField pondMaxDepthField = domainDataSet.FieldManager.DomainElementField(
                            "VolumeFunctionType_PondMaxDepth",
                             (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                        (( IUnitizedField )( pondMaxDepthField )).WorkingUnitIndex =
                                UnitConversionManager.UnitIndex.Feet;

                        double maxDepthValue = (double)pondMaxDepthField.GetValue(pondNodeId);

                        // A depth of zero or less cannot give a range, so an Information
                        // notification is raised and false is returned with both elevations at
                        // 0.0.
                        if (maxDepthValue <= 0.0)
                        {
                            ManholeValidation.CreateUserNotification(
                                NotificationLevel.Information,
                                pondNodeId, MessageKeys.MaximumDepth_NotValid.ToString(), isValidating);
                            topElevation = 0.0;
                            bottomElevation = 0.0;
                            return false;
                        }
                        else
                        {
                            bottomElevation = invertElevationValue;
                            // Example: invert 98.0 ft and maximum depth 4.0 ft give bottom 98.0
                            // and top 102.0.
                            topElevation = bottomElevation + maxDepthValue;
                            // The void space check is passed false, not the isValidating argument,
                            // for every volume type that reaches a valid range.
                            PondValidation.ValidateVoidSpace(pondNodeId, domainDataSet, false);
                            return true;
                        }
                    }
                // Pipe volume: bottom is the downstream invert, and top is the upstream invert
                // plus the pipe diameter.
                case Syrofen.Domain.StormSewer.DynamicVolumeType.PipeVolume:
                    {
                        IField downstreamInvertField = domainDataSet.FieldManager.DomainElementField(
                            "PipeVolumeType_DownstreamInvert",
                            (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                        (( IUnitizedField )( downstreamInvertField )).WorkingUnitIndex =
                                UnitConversionManager.UnitIndex.Feet;

                        double invertElevationValue = (double)downstreamInvertField.GetValue(pondNodeId);
                        
                        // Bottom is assigned before the diameter check, so a failed pipe volume
                        // still returns the downstream invert in bottomElevation, while
                        // topElevation is 0.0.
                        bottomElevation= invertElevationValue;

                        IField upstreamInvertField = domainDataSet.FieldManager.DomainElementField(
                            "PipeVolumeType_UpstreamInvert",
                             (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                        (( IUnitizedField )( upstreamInvertField )).WorkingUnitIndex =
                                UnitConversionManager.UnitIndex.Feet;

                        IField pipeDiameterField = domainDataSet.FieldManager.DomainElementField(
                            "PipeVolumeType_PipeDiameter",
                             (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PondElementManager);

                        (( IUnitizedField )( pipeDiameterField )).WorkingUnitIndex =
                                UnitConversionManager.UnitIndex.Feet;

                        // The diameter is read in feet, so it can be added directly to the
                        // upstream invert, which is also in feet.
                        double diameter = (double)pipeDiameterField.GetValue(pondNodeId);  

                        // A non-positive diameter reports the MaximumDepth_NotValid key and
                        // returns false.
                        if(diameter <= 0.0)
                        {
                            ManholeValidation.CreateUserNotification(
                                NotificationLevel.Information,
                                pondNodeId, MessageKeys.MaximumDepth_NotValid.ToString(), isValidating);
                            topElevation = 0.0;
                            return false;
                        }

                        // Example: downstream invert 95.0, upstream invert 96.5 and diameter 1.5
                        // give bottom 95.0 and top 98.0.
                        topElevation = (double)upstreamInvertField.GetValue(pondNodeId) + diameter;
                        PondValidation.ValidateVoidSpace(pondNodeId, domainDataSet, false);
                        
                        return true;
                    }

                case Syrofen.Domain.StormSewer.DynamicVolumeType.HDHWRange:
                    {
                        // The headwater range type gets both elevations from the range library and
                        // always returns true here.
                        Syrofen.Calculations.HandH.Library.PpkDynamicHeadwaterTailwaterRangeLibrary.GetHeadwaterRange(domainDataSet, 
                        pondNodeId, out bottomElevation, out topElevation);
                        PondValidation.ValidateVoidSpace(pondNodeId, domainDataSet, false);

                        return true;
                    }
                // Rated weir tailwater, None and any unlisted type have no elevation range: both
                // outputs are 0.0 and the result is false.
                case Syrofen.Domain.StormSewer.DynamicVolumeType.TailwaterHD_Rated_Weir:
                case Syrofen.Domain.StormSewer.DynamicVolumeType.None:
                default:
                    topElevation = 0.0;
                    bottomElevation = 0.0;
                    return false;
            }
        }

        /// <summary>
        /// Adds up the wastewater flow of every catchment mapped to the node; a node with no entry
        /// in NodeIdCatchmentIdListMap contributes 0.0.
        /// </summary>
        public double LoadCatchmentWWFixedFlow(bool isValidating, int nodeID)
        {
            double cumFlow = 0.0;
            if( !NodeIdCatchmentIdListMap.Contains( nodeID ))
                return 0.0;
            // Each list entry is unboxed as an int catchment id, and its flow is loaded as a
            // CatchmentElementManager element.
            IList catchList = (IList)NodeIdCatchmentIdListMap[nodeID];
            
            // Each returned flow is added as it comes, without the NaN and non-positive filtering
            // used for pond inflow nodes.
            for(int j=0; j < catchList.Count; j++)
                cumFlow += loadWWFForElement((int)catchList[j], (int)DomainElementType.CatchmentElementManager, isValidating);
            return cumFlow;            
        }

        /// <summary>
        /// Being virtual, this lets a derived reader return a subclass of GVFManhole;
        /// ReadHeadwallAsNodeData creates its nodes through it.
        /// </summary>
        protected virtual GVFManhole NewManhole()
        {
            return new GVFManhole();
        }

        /// <summary>
        /// Inlet counterpart of NewManhole, used for the inlet created alongside each headwall
        /// node.
        /// </summary>
        protected virtual GVFInlet NewInlet()
        {
            return new GVFInlet();
        }

        /// <summary>
        /// Reads the headwall node data from the data model.
        /// </summary>
        /// <param name="nodeList">List of nodes.</param>
        /// <param name="inletList">List of inlets.</param>
        /// <param name="isValidating">Is validating.</param>
        protected void ReadHeadwallAsNodeData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            // Headwall ids are fetched from the engine input; with none present the method returns
            // before any field lookups are made.
            HmIDCollection manholeIDs =
                EngineInput.GetElementIDs(
                    ModelingElementType.DomainElement,
                    (int)DomainElementType.Headwall);

            if (manholeIDs.Count == 0) return;

            // Label, invert and ground values are loaded as whole maps once, before the loop, so
            // each headwall only needs a dictionary lookup.
            IField manholeLabelField = HeadwallNodeManager.DomainElementField("Label");
            IDictionary manholeLabelMap = manholeLabelField.GetValues();

            // The boundary type comes from a derived result field, not from an input field, and is
            // read per headwall inside the loop.
            IField headwallTypeField = HeadwallNodeManager.ResultField("HeadwallBoundaryType","HeadwallNodeDerivedResults");

            IField invertField = HeadwallNodeManager.DomainElementField("Physical_InvertElevation", "Physical");
            // The maps are cast to HmIDToDoubleHashtable and indexed without a presence check, so
            // every included headwall must have both an invert and a ground value.
            HmIDToDoubleHashtable invertMap = (HmIDToDoubleHashtable)invertField.GetValues();

            IField groundField = HeadwallNodeManager.DomainElementField("Physical_GroundElevation", "Physical");
            HmIDToDoubleHashtable groundMap = (HmIDToDoubleHashtable)groundField.GetValues();


            for (int j = 0; j < manholeIDs.Count; ++j)
            {


                int manholeID = manholeIDs[j];

                int typeValue = (int)headwallTypeField.GetValue(manholeID);

                // Only outlet-structure and head-elevation headwalls become nodes; headwalls of
                // any other boundary type are skipped entirely, with no inlet added.
                if (typeValue == (int)HeadwallNetworkBoundaryType.OutletStructure ||
                typeValue == (int)HeadwallNetworkBoundaryType.HeadElevation)
                {
                    GVFManhole manhole = NewManhole();

                    manhole.HmiID = manholeID;
                    manhole.Label = (string)manholeLabelMap[manholeID];

                    manhole.InvertElevation = (double)invertMap[manholeID];
                    manhole.GroundElevation = (double)groundMap[manholeID];
                    // A headwall has no separate rim, so the rim is set equal to the ground
                    // elevation.
                    manhole.RimElevation = manhole.GroundElevation;
                    
                    // Fixed unit values are assigned for diameter and area.
                    manhole.Diameter = 1.0;
                    manhole.CrossSectionalArea = 1.0;

                    ReadManholeCoordinates(manhole);
                    
                    // The entrance coefficient is applied only when a real value comes back; the
                    // exit check that follows can only succeed for a headwall that is not a
                    // culvert start node, so at most one of the two sets the head loss fields.
                    double cextrance = GetCulvertEntranceLossCoeff(manholeID);
                    if (!double.IsNaN(cextrance))
                    {
                        manhole.HeadLossCoe = cextrance;
                        manhole.HeadLossMethod = "CulvertEntranceLoss";
                        manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.CulvertEntranceLoss;
                    }
                    
                    double cexit = GetCulvertExitLossCoeff(manholeID);
                    if (!double.IsNaN(cexit))
                    {
                        manhole.HeadLossCoe = cexit;
                        manhole.HeadLossCoeUp = cexit;
                        manhole.HeadLossMethod = "CulvertExitLoss";
                        manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.ExitLossOnly;
                    }

                    
                    // Create a dummy GVF inlet and insert the inline flow
                    GVFInlet inlet = NewInlet();
                    // An id of -1 marks an inlet with no rational data and no flow; it is replaced
                    // by the headwall id below once either kind of data is found.
                    inlet.HmiID = -1;
                    double totalLocalInQOne = 0.0;
                     
                    // The wastewater flow of the headwall itself is the first part of the local
                    // inflow.
                    double wwfFlowAddtoNode = loadWWFForElement(manholeID, EngineInput.DomainDataSet.DomainElementTypeID(manholeID), isValidating);
                    
                    //This is the flow that will selectively added to the node flow
                    inlet.FlowTotalLocalInflowCollection = wwfFlowAddtoNode;
                    totalLocalInQOne += inlet.FlowTotalLocalInflowCollection;

                    // A headwall with a runoff C value gets its rational inputs copied from the
                    // node maps. Tc, area and runoff type are unboxed without a presence check, so
                    // they must exist wherever C does; the maximum rational flow is optional.
                    if (NodeIdCMap.Contains(manholeID))
                    {
                        inlet.HmiID = manholeID;
                        inlet.aInletMethod = InletMethod.Rational;
                        inlet.PercentCapacity = 100.0;

                        inlet.InletTc = (double)NodeIdTcMap[manholeID];
                        inlet.InletArea = (double)NodeIdAreaMap[manholeID];
                        inlet.InletRationaC = (double)NodeIdCMap[manholeID];
                        if (NodeIdInletMaxRationalFlowMap.Contains(manholeID))
                            inlet.InletMaxRationaFlow = (double)NodeIdInletMaxRationalFlowMap[manholeID];
                        inlet.InletRunoffMethodType = (int)NodeIdRunoffMethodTypeMap[manholeID];

                        // Holds C at index 0 and area at index 1, in the order
                        // SetExtendedManholeData receives them.
                        object[] inletProperties = new object[2];
                        inletProperties[0] = inlet.InletRationaC;
                        inletProperties[1] = inlet.InletArea;

                        // Extended manhole data is set only for runoff methods other than Rational
                        // and RationalMaximumFlow.
                        if ((inlet.InletRunoffMethodType != (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.Rational) &&
                            (inlet.InletRunoffMethodType != (int)Syrofen.Domain.StormSewer.RunoffMethodTypeEnum.RationalMaximumFlow))
                            SetExtendedManholeData(manhole, inletProperties);

                        // Example: area 2.0 with C 0.5 gives a CA of 1.0, and this is also used as
                        // the starting system CA.
                        inlet.TotalInletCA = (inlet.InletArea * inlet.InletRationaC);
                        inlet.SystemCA = inlet.TotalInletCA;

                        // The wastewater flow of catchments draining to this headwall is added
                        // only when the headwall has rational data.
                        totalLocalInQOne += LoadCatchmentWWFixedFlow(isValidating, manholeID);
                    }
                    double knownFlow = 0.0;
                    if (KnownFlowMap.Contains(manholeID))
                        knownFlow = (double)(KnownFlowMap[manholeID]);

                    // Any positive known or local flow turns the inlet into a rational inlet at
                    // full capacity. Example: known flow 1.2 and local flow 0.3 give FlowLocalIn
                    // 1.5.
                    if ((knownFlow > 0.0) || (totalLocalInQOne > 0.0))
                    {
                        inlet.aInletMethod = InletMethod.Rational;
                        inlet.PercentCapacity = 100.0;
                        inlet.InletKnownFlow = knownFlow;
                        inlet.InletAdditionalFlow = totalLocalInQOne;
                        inlet.FlowLocalIn = knownFlow + totalLocalInQOne;
                        inlet.HmiID = manholeID;

                    }

                    // Every included headwall adds exactly one inlet and one manhole, whether or
                    // not it carries any flow.
                    inlet.Label = manhole.Label;
                    inletList.Add(inlet);
                    nodeList.Add(manhole);
                }
            }
        }
        #endregion Protected Methods


    }
    #endregion Class MelrevikManholeDataReader
}
