/*
 * Reads node-level data from the domain data set and turns it into GVF solver manholes, inlets and
 * their local design constraints. When input is bad it raises warnings through ManholeValidation
 * instead of failing. Bulk readers load one field for every element of a type at once into member
 * maps keyed by element ID, and per-element methods then look values up by HmiID. Wet wells, pumps
 * and air valves each become a matching GVFManhole and GVFInlet pair, appended to caller-supplied
 * lists, with the rim (and for pumps also the ground) set 9999 above a reference elevation.
 * Several dimensions, offsets and depths that fall out of range are warned and clamped to zero,
 * and flows are read in cubic feet per second.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Support.Support;
using EngineCriteria = Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Melrevik
{
    #region MelrevikManholeDataReader
    ///<summary>
    ///This class reads the required manhole data from Engine Classes
    ///</summary>

    public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase, IGravityNodeDataReader
    {
        #region private methods

        /// <summary>
        /// Returns true only when exactly two incoming links are counted for the node. A link
        /// counts when it is active in the active-topology alternative and is not diverted.
        /// Outgoing links are never examined. Example: three active incoming conduits, one flagged
        /// as diverted, give a count of 2 and so true. A single active inflow, or three undiverted
        /// active inflows, gives false.
        /// </summary>
        private bool IsValidLinkCount_ForHEC22MinorLossNode(int nodeID)
        {
            // The active-topology field comes from the base link manager so it can be read for any
            // link type, whereas the diverted flag below belongs to the gravity link manager only.
            IField hg_isActiveTopology_FIELD =
                EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField(
                    ModelingElementFieldEnum.HMIActiveTopologyIsActive,
                    GarvivikAlternativeTypeName.HMIActiveTopology);

            FilterContextCollection filter_isActiveTopology = new FilterContextCollection(1);
            filter_isActiveTopology.Add(
                new FilterContext(
                    hg_isActiveTopology_FIELD,
                    ComparisonOperator.EqualTo,
                    true));

            IField physical_IsDivertedLink_FIELD =
                EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.GravityLinkElementManager).DomainElementField(
                    StormCADPhysicalFieldEnum.Physical_IsDivertedLink,
                    StandardAlternativeName.Physical);
            
            int numOfActiveNodes = 0;
            // Each incoming link ID returned by the data set search is visited once, and the
            // counter is incremented at most once per link.
            HmIDCollection incomingLinkIDsToNode = ((IDomainDataSetSearch)EngineInput.DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
            
            foreach (int link_ID in incomingLinkIDsToNode)
            {
                bool isDivertedLink = false;
                // The type check guards the read of the diverted flag, which only gravity links
                // carry. For every other link type isDivertedLink stays false, so such a link
                // counts whenever it is active.
                if (EngineInput.DomainDataSet.DomainElementTypeID(link_ID) == (int)DomainElementType.GravityLinkElementManager)
                    isDivertedLink = (bool)physical_IsDivertedLink_FIELD.GetValue(link_ID);

                if (!isDivertedLink)
                {
                    if ((bool)hg_isActiveTopology_FIELD.GetValue(link_ID))
                    {
                        ++numOfActiveNodes;
                    }
                }
            }

            if (numOfActiveNodes == 2) return true;
            return false;
        }

        /// <summary>
        /// This method reads user-defined inlet capture curve data and validates its contents.
        /// </summary>
        /// <param name="inlet">GVF inlet node object</param>
        /// <param name="cflMngr">collection field list manager object associated with the inlet</param>
        /// <param name="isValidating">a flag to control whether the validation notification should be added or not</param>
        private void ReadUserDefinedInletCaptureCurve(GVFInlet inlet, ICollectionFieldListManager cflMngr, bool isValidating)
        {
            // Both table columns are fetched as dictionaries indexed by row position 0..n-1 and
            // switched to cubic feet per second before their values are read, so every curve point
            // is in cfs.
            IField inflowField = cflMngr.Field("HydologicRatingCurveListItem_TotalInletInflow");
            IField captureField = cflMngr.Field("HydologicRatingCurveListItem_InletCapture");

            ((Syrofen.Domain.IUnitizedField)inflowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            ((Syrofen.Domain.IUnitizedField)captureField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            IDictionary inflowValues = inflowField.GetValues();
            IDictionary captureValues = captureField.GetValues();

            // The row count comes from the inflow column alone. The loop indexes the capture
            // column with the same positions, so both columns must hold at least this many rows.
            int tblSize = inflowValues.Count;
            string criterionGroupName = inlet.Label;
            string captureFieldName = TextManager.Current["HydologicRatingCurveListItem_InletCapture"];
            string inflowFieldName = TextManager.Current["HydologicRatingCurveListItem_TotalInletInflow"];
            string inflowColumnName = inflowFieldName + " column";
            string tableName = TextManager.Current["HydologicRatingCurveListItem"];

            //Validate if user data is sorted in the ascending order.
            ManholeValidation.ValidateDataInAscendingOrder(NotificationLevel.Warning, inlet.HmiID, inflowColumnName, tableName, inflowValues, m_isValidating);

            string criterionName = tableName; //table name string
            // Warns when the table has fewer than the two rows passed as the minimum. Reading
            // still continues, so a one-row or empty curve is applied to the inlet as it stands.
            ManholeValidation.ValidateNumberOfItemsInTable(NotificationLevel.Warning, inlet.HmiID, criterionName, 2, inflowValues, m_isValidating);

            //read criteria values into the listToValidate and issue notification if any.
            ArrayList inflow_capture_list = new ArrayList();
            // Each table row becomes one Point, with X as total inflow and Y as captured flow,
            // added in table order. An ascending-order problem only produces the warning above;
            // rows are not re-sorted.
            for (int i = 0; i < tblSize; i++)
            {
                double inflowValue = (double)inflowValues[i];
                double captureValue = (double)captureValues[i];
                
                // Captured flow is not allowed above total inflow. When capture exceeds inflow by
                // more than the SMALLVALUE tolerance, a warning is raised once for that row and
                // capture is lowered to inflow. Example: inflow 2.0 and capture 2.5 give the point
                // (2.0, 2.0) whenever the tolerance is below 0.5. Excesses within the tolerance
                // are kept unchanged.
                if (inflowValue + SMALLVALUE < captureValue)
                {
                    string plural_tableName = criterionName + " " + TextManager.Current["table"];
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, inlet.HmiID, MessageKeys.kMoreInletCptOnlyThanTotalIflowErrorMsg.ToString(), string.Empty, new object[] { captureFieldName, inflowFieldName, plural_tableName }, m_isValidating);
                    captureValue = inflowValue;
                }
                
                Point pt = new Point();
                pt.X = inflowValue;
                pt.Y = captureValue;
                inflow_capture_list.Add(pt);
            }

            //Apply the inlet capture curve data
            inlet.aInletMethod = InletMethod.HydrologicRatingCurve;
            // Applying the curve overwrites the inlet's previous method and type with the
            // rating-curve method and the on-grade flow-versus-captured curve type, then attaches
            // the point list.
            inlet.InletType = (int)Syrofen.Calculations.GVFSolver.InletType.FlowVsCapturedCurve_OnGrade;
            inlet.CaptureCurve = inflow_capture_list;
        }
 
        /// <summary>
        /// Copies structure plan size onto the inlet and an equivalent diameter onto the manhole,
        /// chosen by the structure type recorded for the inlet ID. For a circular structure the
        /// diameter fills width, length, Diameter and EquivalentDiameter. For a box, length and
        /// width are stored separately and only EquivalentDiameter is set on the manhole. Values
        /// below SMALLVALUE are warned and zeroed. Any other structure type leaves both objects
        /// unchanged.
        /// </summary>
        private void ReadInletStructureData(GVFManhole manholeNode, GVFInlet inlet, bool isValidating)
        {
            int inletID = inlet.HmiID;
            if ((GravityStructureType)StructureTypeMap[inletID] == GravityStructureType.Circular)
            {
                double diameter = (double)StructureDiameterMap[inletID];

                if (diameter < SMALLVALUE)
                {
                    diameter = 0;
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, inletID, TextManager.Current["CircularStructureType_Diameter"], isValidating);
                }
                inlet.StructureWidth = diameter;
                inlet.StructureLength = diameter;
                manholeNode.Diameter = diameter;
                manholeNode.EquivalentDiameter = diameter;
            }
            else if ((GravityStructureType)StructureTypeMap[inletID] == GravityStructureType.Box)
            {
                double length = (double)StructureLengthMap[inletID];
                double width = (double)StructureWidthMap[inletID];
                if (length < SMALLVALUE)
                {
                    length = 0;
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, inletID, TextManager.Current["BoxStructureType_Length"], isValidating);
                }
                if (width < SMALLVALUE)
                {
                    width = 0;
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, inletID, TextManager.Current["BoxStructureType_Width"], isValidating);
                }
                // The box equivalent diameter is that of a circle with the same plan area,
                // 2·sqrt(L·W/π). Example: a 4 by 4 box has area 16, and 16/π ≈ 5.093, whose square
                // root is ≈ 2.257, so the equivalent diameter is ≈ 4.51. A zeroed side gives 0.
                inlet.StructureLength = length;
                inlet.StructureWidth = width;

                //set manhole equivalent diameter
                manholeNode.EquivalentDiameter = 2 * Math.Sqrt(length * width / Math.PI);

            }
        }

        /// <summary>
        /// The method type comes from HeadlossMethodMap, which loads every gravity structure's
        /// headloss method on first use. The enum value is then passed on as an int to
        /// ReadNodeHeadlossImpl together with the same manhole and validation flag.
        /// </summary>
        private void ReadNodeHeadloss(GVFManhole manhole, int elementId, bool isValidating)
        {
            HeadlossMethodType headlossMethodType = (HeadlossMethodType)HeadlossMethodMap[elementId];
            ReadNodeHeadlossImpl(manhole, elementId, (int)headlossMethodType, isValidating);
        }

        /// <summary>
        /// Reads rim elevation, converted to feet, and the set-rim-to-ground flag for every gravity
        /// surface structure in one pass. The two whole ID-keyed maps are kept in member fields,
        /// replacing any earlier ones.
        /// </summary>
        private void ReadRimElevationsAndSetRimToGroundData()
        {
            IFieldCollectionDataReader dataReader =
                EngineInput.GetDomainElementDataReader(
                    StandardAlternativeName.Physical,
                    "GravitySurfaceStructure",
                    new string[] { GarvivikStandardFieldName.Physical_RimElevation, GarvivikStandardFieldName.Physical_SetRimToGroundElevation });
            
            m_rimElevationMap = dataReader.GetValues(
                GarvivikStandardFieldName.Physical_RimElevation,
                UnitConversionManager.UnitIndex.Feet);
            m_setRimToGroundElevMap = dataReader.GetValues(
                GarvivikStandardFieldName.Physical_SetRimToGroundElevation);
        }

        /// <summary>
        /// Takes plan X and Y from HmiGeometryMap by the manhole's HmiID. An element without a
        /// geometry entry is placed at the origin (0, 0) instead of raising an error.
        /// </summary>
        private void ReadManholeCoordinates(GVFManhole manhole)
        {
            int id = manhole.HmiID;
            if (HmiGeometryMap.Contains(id))
            {
                GeometryPoint point = (GeometryPoint)HmiGeometryMap[id];
                manhole.X = point.X;
                manhole.Y = point.Y;
            }
            else
            {
                manhole.X = 0;
                manhole.Y = 0;
            }
        }

        /// <summary>
        /// read diameter
        /// </summary>
        /// <returns></returns>
        private double ReadManholeGravityStructureDiameter(int gravityStructureId, bool isValidating, out double crossSectionalArea)
        {
            // Returns an equivalent diameter and outputs the plan area. For a circular structure
            // the area is π·d²/4, e.g. d = 4 gives ≈ 12.566. A diameter below SMALLVALUE is warned
            // and returned as 0. For a box, short sides are warned but kept. A negative product is
            // clamped to 0, and the diameter is 2·sqrt(area/π): a 3 by 5 box gives area 15 and
            // diameter ≈ 4.37. Unknown structure types return 0 with area 0.
            crossSectionalArea = 0;

            double diameter;
            //mannhole dimension

            if ((int)StructureTypeMap[gravityStructureId] == (int)GravityStructureType.Circular)
            {
                diameter = (double)StructureDiameterMap[gravityStructureId];
                crossSectionalArea = Math.PI * diameter * diameter / 4;

                if (diameter < SMALLVALUE)
                {
                    diameter = 0;
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, gravityStructureId, TextManager.Current["CircularStructureType_Diameter"], isValidating);
                }
            }
            else if ((int)StructureTypeMap[gravityStructureId] == (int)GravityStructureType.Box)
            {
                double length = (double)StructureLengthMap[gravityStructureId];
                double width = (double)StructureWidthMap[gravityStructureId];
                if (length < SMALLVALUE)
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, gravityStructureId, TextManager.Current["BoxStructureType_Length"], isValidating);
                if (width < SMALLVALUE)
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, gravityStructureId, TextManager.Current["BoxStructureType_Width"], isValidating);

                double value = length * width;
                if (value < 0.0)
                {
                    value = 0;
                }
                diameter = 2 * Math.Sqrt(value / Math.PI);
                crossSectionalArea = value;
            }
            else
            {
                diameter = 0; //default
            }

            return diameter;
        }

        private void ReadCatchmentDataMaps()
        {
            // A single call to the catchment reader fills the catchment list and per-node maps of
            // C, area, Tc, runoff method, maximum rational inlet flow and catchment ID lists, all
            // stored in member fields.
            EngineDataReader.CatchmentDataReader.CreateNodeIdCAreaMapAndTcMap(
                out m_catchmentList,
                out m_nodeIdCMap,
                out m_nodeIdAreaMap,
                out m_nodeIdTcMap,
                out m_nodeIdRunoffMethodTypeMap,
                out m_nodeIdInletMaxRationalFlowMap,
                out m_nodeIdCatchmentIdListMap,
                m_isValidating);
        }

        private void ReadNodeDesignLocalConstraints()
        {
            // Reads eight design fields for every gravity node in one reader call. Several maps
            // are cast to typed dictionary interfaces. Desired sump depth is converted to feet,
            // while the matchline offset is read without an explicit unit.
            IFieldCollectionDataReader dataReader =
                EngineInput.GetDomainElementDataReader(
                    StandardAlternativeName.Design,
                    "GravityNode",
                    new string[]
                    {
                        StormStructureFieldNames.Design_LocalPipeMatchingConstraints,
                        StormStructureFieldNames.Design_LocalMatchlineOffset,
                        StormStructureFieldNames.Design_LocalAllowDropStructure,
                        StormStructureFieldNames.Design_LocalUseDropStructureToMinimizeCover,
                        StormStructureFieldNames.Design_LocalMinimumDropDepth,
                        StormStructureFieldNames.Design_DesignStructureElevation,
                        StormStructureFieldNames.Design_DesiredSumpDepth,
                        StormStructureFieldNames.LocalPipeMatching
                    });
            m_localPipeMatchingConstraintsMap = (IHmIDToObjectDictionary)dataReader.GetValues(StormStructureFieldNames.Design_LocalPipeMatchingConstraints);
            m_localMatchingOffsetMap = dataReader.GetValues(StormStructureFieldNames.Design_LocalMatchlineOffset);
            m_allowDropStructureMap = (IHmIDToObjectDictionary)dataReader.GetValues(StormStructureFieldNames.Design_LocalAllowDropStructure);
            m_useDropStructureToMinimizeCoverMap = (IHmIDToObjectDictionary)dataReader.GetValues(StormStructureFieldNames.Design_LocalUseDropStructureToMinimizeCover);
            m_minimumDropDepthMap = (IHmIDToDoubleDictionary)dataReader.GetValues(StormStructureFieldNames.Design_LocalMinimumDropDepth);
            m_designStructureElevationMap = dataReader.GetValues(StormStructureFieldNames.Design_DesignStructureElevation);
            m_desiredSumpDepthMap = dataReader.GetValues(StormStructureFieldNames.Design_DesiredSumpDepth, UnitConversionManager.UnitIndex.Feet);
            m_localPipeMatchTypeMap = (IHmIDToObjectDictionary)dataReader.GetValues(StormStructureFieldNames.LocalPipeMatching);
        }

        /// <summary>
        /// This method sets local criteria specific to a manhole node.
        /// Besides main purpose of this method, it also validates the node local constraints.
        /// </summary>
        /// <param name="manhole"></param>
        /// <param name="isValidating"></param>
        private void SetNodeLocalConstraint(GVFManhole manhole, bool isValidating)
        {
            int manholeID = manhole.HmiID;
            // A new constraint object is built on each call and assigned at the end, replacing any
            // NodeConstraint the manhole already had.
            EngineCriteria.NodeLocalConstraint nodeCriteria = new EngineCriteria.NodeLocalConstraint();
            nodeCriteria.LocalConduitMatchingConstraints = (bool)LocalPipeMatchingConstraintsMap[manholeID];
            // Matchline offset, matching type, drop-structure flags and minimum drop depth are
            // read only when local conduit matching is enabled. Otherwise they keep the constraint
            // object's defaults.
            if (nodeCriteria.LocalConduitMatchingConstraints)
            {
                //Read and validate local conduit matching constraints
                double matchlineOffset = (double)LocalMatchingOffsetMap[manholeID];
                nodeCriteria.MatchlineOffset = matchlineOffset;
                // A negative offset raises a warning and is clamped to 0, e.g. -0.5 becomes 0.
                // Zero is accepted without a warning. The minimum drop depth below is stored
                // without any range check.
                if (matchlineOffset < 0)
                {
                    string criteriaName = TextManager.Current["MatchingOffset"];
                    ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Warning, manholeID, criteriaName, isValidating);
                    nodeCriteria.MatchlineOffset = 0;
                }
                
                nodeCriteria.ConduitMatchingType = (EngineCriteria.ConduitMatchingType)LocalPipeMatchTypeMap[manholeID];
                nodeCriteria.AllowDropStructure = (bool)AllowDropStructureMap[manholeID];
                nodeCriteria.UseDropStructureToMinimizeCover = (bool)UseDropStructureToMinimizeCoverMap[manholeID];
                nodeCriteria.MinimumDropDepth = (double)MinimumDropDepthMap[manholeID];
            }
            //Read and validate Design structure elevation constraint
            nodeCriteria.DesignStructureElevation = (bool)DesignStructureElevationMap[manholeID];
            // Desired sump depth is read only when structure elevation is being designed. A
            // negative depth is warned and clamped to 0, exactly like the matchline offset.
            if (nodeCriteria.DesignStructureElevation)
            {
                //Read and validate local desired sump depth
                double desiredSumpDepth = (double)DesiredSumpDepthMap[manholeID];
                nodeCriteria.DesiredSumpDepth = desiredSumpDepth;
                if (desiredSumpDepth < 0)
                {
                    string criteriaName = TextManager.Current["DesiredSumpDepth"];
                    ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Warning, manholeID, criteriaName, isValidating);
                    nodeCriteria.DesiredSumpDepth = 0;
                }
            }
            manhole.NodeConstraint = nodeCriteria;
        }

        private void ReadInletDesignLocalConstraints()
        {
            IFieldCollectionDataReader dataReader =
                EngineInput.GetDomainElementDataReader(
                    StandardAlternativeName.Design,
                    "CatchBasin",
                    new string[]
                    {
                        StormStructureFieldNames.Design_DesignInletDesign,
                        StormStructureFieldNames.Design_SpecifyLocalInletConstraints,
                        StormStructureFieldNames.Design_LocalMaximumSpreadInSag,
                        StormStructureFieldNames.Design_LocalMaximumDepthInSag,
                        StormStructureFieldNames.Design_LocalMinimumEfficiencyGrade
                    });

            // Reads five catch-basin design fields for every inlet at once. Sag spread and sag
            // depth are converted to feet, while the opening, local-constraint flags and on-grade
            // efficiency are read as stored.
            m_designInletDesignMap = dataReader.GetValues(StormStructureFieldNames.Design_DesignInletDesign);
            m_specifyLocalInletConstraintMap = dataReader.GetValues(StormStructureFieldNames.Design_SpecifyLocalInletConstraints);
            m_localMaxSpreadInSagMap = dataReader.GetValues(StormStructureFieldNames.Design_LocalMaximumSpreadInSag, UnitConversionManager.UnitIndex.Feet);
            m_localMaxDepthInSagMap = dataReader.GetValues(StormStructureFieldNames.Design_LocalMaximumDepthInSag, UnitConversionManager.UnitIndex.Feet);
            m_localMinEfficiencyOnGradeMap = dataReader.GetValues(StormStructureFieldNames.Design_LocalMinimumEfficiencyGrade);
        }

        /// <summary>
        /// This method reads and validates local inlet design constraints
        /// </summary>
        /// <param name="inlet"></param>
        /// <param name="isValidating"></param>
        private void SetInletLocalConstraint(GVFInlet inlet, bool isValidating)
        {
            int id = inlet.HmiID;

            // DesignInletOpening starts as the per-inlet design flag and may be switched off by
            // the checks below when the GVF calculation type cannot support designing that inlet.
            EngineCriteria.InletLocalConstraint criteria = new EngineCriteria.InletLocalConstraint();
            criteria.DesignInletOpening = (bool)DesignInletDesignMap[id];
            inlet.LocalConstraint = criteria;

            // With no inlet method specified under the FDOT spread calculation, a curb or
            // combination inlet in a sump cannot have its opening designed. The flag is cleared, a
            // status message is issued, and the method returns before local inlet constraints are
            // read.
            if (inlet.aInletMethod == InletMethod.Unspecified)
            {
                // if GVF, for spread calc inletLoc be curb->if design.  grate/comb doesn't matter
                if (EngineDataReader.GvfCalculationType == GVFCalculationType.FDOTSpreadCalculation)
                {
                    if (criteria.DesignInletOpening &&
                        (inlet.InletType == (int)Syrofen.Domain.LibraryObjects.InletType.Curb || inlet.InletType == (int)Syrofen.Domain.LibraryObjects.InletType.Combination) &&
                        inlet.InletLoc == InletLoc.Sump)
                    {
                        criteria.DesignInletOpening = false;
                        ManholeValidation.CreateUserNotification(NotificationLevel.Status, id, MessageKeys.kNOTSupportedForGVFType_Msg.ToString(), isValidating);
                        return;
                    }
                }

                //12. catalogue inlet type does not have any available inlets
                int catalogInletID = inlet.CatalogInletId;
                // Available dimensions per catalog inlet are cached in CatalogInletIdLengthListMap
                // on EngineDataReader, so each catalog ID is queried only once across inlets. An
                // ID of 0 is neither queried nor cached and leaves the list null.
                IList dimensionList = null;
                if (EngineDataReader.CatalogInletIdLengthListMap.Contains(catalogInletID))
                {
                    dimensionList = (IList)EngineDataReader.CatalogInletIdLengthListMap[catalogInletID];
                }
                else if (catalogInletID != 0)
                {
                    dimensionList = EngineDataReader.InletDataReader.GetDesignAvailableInletDimensionsList(catalogInletID);
                    EngineDataReader.CatalogInletIdLengthListMap.Add(catalogInletID, dimensionList);
                }

                // Designing an opening under the FDOT spread calculation needs at least one
                // available catalog size. With a null or empty list the flag is cleared with a
                // warning, and the method returns without reading local constraints.
                if (EngineDataReader.GvfCalculationType == GVFCalculationType.FDOTSpreadCalculation && criteria.DesignInletOpening && (dimensionList == null || dimensionList.Count == 0))
                {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.kNoAvailableInletsForCatalogueInlet.ToString(), isValidating);
                    criteria.DesignInletOpening = false;
                    return;
                }
            }
            else
            {
                //for other inlet method, set designInletOpening as false for spread calculation
                if (EngineDataReader.GvfCalculationType == GVFCalculationType.FDOTSpreadCalculation && criteria.DesignInletOpening)
                {
                    // For any specified inlet method, the FDOT spread calculation cannot design
                    // the opening, so the flag is cleared with a warning. Unlike the branches
                    // above, execution carries on to read local constraints.
                    criteria.DesignInletOpening = false;
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.kOnlyGrateTypeSupportedForGVFType_Msg.ToString(), isValidating);
                }
            }

            // read and validate local inlet constraints settings
            criteria.SpecifyLocalInletConstraints = (bool)SpecifyLocalInletConstraintMap[id];
            // Local sag spread, sag depth and on-grade efficiency are read only when local
            // constraints are enabled. Values below SMALLVALUE are warned but stored unchanged,
            // not clamped.
            if (criteria.SpecifyLocalInletConstraints)
            {
                double maxSpreadInSag = (double)LocalMaxSpreadInSagMap[id];
                criteria.MaxSpreadInSag = maxSpreadInSag;
                if (maxSpreadInSag < SMALLVALUE)
                {
                    string criteriaName = TextManager.Current["MaximumSpreadInSag"];
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, id, criteriaName, isValidating);
                }

                double maxDepthInSag = (double)LocalMaxDepthInSagMap[id];
                criteria.MaxDepthInSag = maxDepthInSag;
                if (maxDepthInSag < SMALLVALUE)
                {
                    string criteriaName = TextManager.Current["MaximumDepthInSag"];
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, id, criteriaName, isValidating);
                }

                double minEfficiencyOnGrade = (double)LocalMinEfficiencyOnGradeMap[id];
                criteria.MinEfficiencyOnGrade = minEfficiencyOnGrade;
                if (minEfficiencyOnGrade < SMALLVALUE)
                {
                    string criteriaName = TextManager.Current["MinumumEfficiencyOnGrade"];
                    ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Warning, id, criteriaName, isValidating);
                }

                // Efficiency is expected within 0..100. A value above 100 is warned, with 100
                // passed as the maximum in the message arguments, and is kept as given; e.g. 120
                // stays 120 with one warning.
                if (minEfficiencyOnGrade > 100)
                {
                    string criteriaName = TextManager.Current["MinumumEfficiencyOnGrade"];
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.kInvalidInfiltrationAndInflow.ToString(), string.Empty, new object[] { criteriaName, 100 }, isValidating); //100 = max
                }
            }

        }

        private void ReadWetWellData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            // Each wet well becomes one manhole and one inlet, appended together so the two lists
            // stay aligned by position if they were aligned before. With no wet wells both lists
            // are left untouched.
            IDomainElementManager deManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager);
            HmIDCollection wetwellIDCollection = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.WetWellElementManager);
            if (wetwellIDCollection.Count == 0)
            {
                return;
            }

            IField labelField = deManager.DomainElementField(ModelingElementFieldEnum.Label);
            IDictionary labelValues = labelField.GetValues();

            for (int i = 0; i < wetwellIDCollection.Count; i++)
            {
                int id = wetwellIDCollection[i];

                // add manhole to gvf
                GVFManhole manhole = NewManhole();
                GVFInlet inlet = NewInlet();

                manhole.HmiID = id;
                manhole.Label = (string)labelValues[id];

                // A wet well maps to a manhole: its maximum elevation acts as ground, its derived
                // sump elevation as invert, and its derived initial elevation as the starting RENDATIA.
                manhole.GroundElevation = GetWetWellMaximumElevation(id);   // wetwell maximum elevation
                manhole.InvertElevation = GetDerivedWetWellSumpElevation(id);
                manhole.InitialRENDATIA = GetDerivedWetWellInitialElevation(id); // wetwell initial elevation
                // Example: a maximum elevation of 110 gives ground 110 and rim 10109, so the rim
                // stays far above any computed water level.
                manhole.RimElevation = manhole.GroundElevation + 9999;      //set rim to ground to of hydrology watershed

                //Validate wetwell Minimum, Base, Maximum and InitialElevation

                double minElev = GetWetWellMinimumElevation(id);
                double maxElev = GetWetWellMaximumElevation(id);
                double initElev = GetDerivedWetWellInitialElevation(id);
                double baseElev = GetWetWellBaseElevation(id);

                // Two independent warnings can be raised, and no elevation is altered. The first
                // is for a minimum more than SMALLVALUE below base. The second is for an initial
                // elevation outside [minimum, maximum] beyond tolerance, or a minimum not at least
                // SMALLVALUE under the maximum. Example: base 98, minimum 100, maximum 110 and
                // initial 112 raise only the second warning.
                if (minElev < baseElev - SMALLVALUE)
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.kWetwellMinimumElevationLessThanBase_Msg.ToString(), isValidating);
                if (initElev < minElev - SMALLVALUE || initElev > maxElev + SMALLVALUE || minElev + SMALLVALUE > maxElev)
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.kWetwellInitialMinMaxInvalid_Msg.ToString(), isValidating);

                // Diameter, bend headloss type and a zero coefficient are fixed for every wet
                // well, regardless of any structure data stored for it.
                manhole.Diameter = 10;  //just set something there
                manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Bend; //set to bend
                manhole.HeadLossCoe = 0;
                manhole.IsWetwell = true;
                ReadManholeCoordinates(manhole);

                //set inlet

                inlet.HmiID = id;
                inlet.Label = (string)labelValues[id];

                // Known flow is read in cfs from the system flows alternative, one field lookup
                // per wet well.
                double wwFlow = wetwellKnownFlow(id);
                //get inlet parameters
                if (NodeIdCMap.Contains(id))
                {
                    // Catchment parameters are copied only when the node has an entry in
                    // NodeIdCMap, and TotalInletCA is area times C; e.g. area 2 and C 0.6 give
                    // 1.2.
                    inlet.InletTc = (double)NodeIdTcMap[id];
                    inlet.InletArea = (double)NodeIdAreaMap[id];
                    inlet.InletRationaC = (double)NodeIdCMap[id];
                    inlet.TotalInletCA = inlet.InletArea * inlet.InletRationaC;
                }
                // A positive known flow marks the inlet as a wet-well and pump-station load at 100
                // percent capacity carrying that flow. Zero or negative flow sets the inlet HmiID
                // to -1, yet the inlet is still added to the list below.
                if (wwFlow > 0)
                {
                    inlet.aInletMethod = InletMethod.WWAndPumpStationLoads;
                    inlet.PercentCapacity = 100;
                    inlet.InletKnownFlow = wwFlow;
                }
                else
                    inlet.HmiID = -1;

                //Validate if wetwell has any loading associated with it.
                IDomainElementManager dbManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager);
                // The dry-weather load warning is tied to element -1 and issued only while
                // m_boolWetWellDWFAdded is false. The first wet well with sanitary loads sets the
                // flag, which suppresses the warning for every later one.
                IField field_Nodes_SQCount = dbManager.DomainElementField(StormStructureFieldNames.SanitaryLoadsCount, StandardAlternativeName.SanitaryLoading);
                int nodeSQCount = (int)field_Nodes_SQCount.GetValue(id);
                if ((nodeSQCount > 0) && !m_boolWetWellDWFAdded)
                {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Warning, -1, MessageKeys.kWetwellDWFLoadAddedWarning_Msg.ToString(), isValidating);
                    m_boolWetWellDWFAdded = true;
                }

                //also, add potential loading on inlet
                inlet.FlowTotalLocalInflowCollection = loadWWFForElement(
                    id,
                    (int)DomainElementType.WetWellElementManager,
                    isValidating);
                // The summed fixed inflow is stored on the inlet and also added on top of whatever
                // InletAdditionalFlow already holds.
                inlet.InletAdditionalFlow += inlet.FlowTotalLocalInflowCollection;

                //add local constraint
                EngineCriteria.NodeLocalConstraint criteria = new EngineCriteria.NodeLocalConstraint();
                // Structure elevation is never designed for a wet well, whatever its design data
                // says.
                criteria.DesignStructureElevation = false;
                manhole.NodeConstraint = criteria;

                nodeList.Add(manhole);
                inletList.Add(inlet);
            }
        }

        /// <summary>
        /// Create a dummy manhole to represent a pump
        /// 
        /// The dummy manhole is created so it can has RENDATIA calculated passed to pump at other end
        /// Note the manhole will not be reported as manhole but rather a pump
        /// </summary>
        /// <param name="nodeList"></param>
        /// <param name="inletList"></param>
        /// <param name="isValidating"></param>
        private void ReadPumpData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            IDomainElementManager deManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager);
            HmIDCollection pumpIDCollection = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.PumpElementManager);
            if (pumpIDCollection.Count == 0)
            {
                return;
            }
            IField labelField = deManager.ModelingElementField(ModelingElementFieldEnum.Label);
            IDictionary labelValues = labelField.GetValues();
            IField field_pumpDefinitionID = deManager.DomainElementField(StormStructureFieldNames.Physical_PumpDefinitionID, StandardAlternativeName.Physical);
            IDictionary pumpDefinitionID = field_pumpDefinitionID.GetValues();
            IField field_pumpStatus = deManager.DomainElementField(StormStructureFieldNames.PumpStatus, StandardAlternativeName.InitialSettings);
            IDictionary pumpStatus = field_pumpStatus.GetValues();
            IField field_pumpPercentSpeed = deManager.DomainElementField(StormStructureFieldNames.InitialSettings_RelativeSpeedFactor, StandardAlternativeName.InitialSettings);
            IDictionary pumpPercentSpeed = field_pumpPercentSpeed.GetValues();

            // The validator shares the scenario, domain data set and EngineDataReader's validation
            // notification list, so its warnings join those of the other readers.
            PumpValidation pumpValidation = new PumpValidation(Scenario.Id,
                                                                deManager,
                                                                EngineDataReader.ValidationUserNotifications,
                                                                EngineInput.DomainDataSet);

            for (int i = 0; i < pumpIDCollection.Count; i++)
            {
                // Every pump is checked for a connection to an outlet structure before its manhole
                // is built, and nothing stops the pump from being added when the check fails.
                pumpValidation.ValidatePumpConnectedToOutletStructure(pumpIDCollection[i], isValidating);

                GVFManhole gvfManhole = NewManhole();
                GVFInlet gvfInlet = NewInlet();

                int id = pumpIDCollection[i];
                
                #region Manhole
                gvfManhole.HmiID = id;
                gvfManhole.Label = (string)labelValues[id];
                gvfManhole.IsPump = true;

                gvfManhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Bend;
                gvfManhole.HeadLossCoe = 0;
                gvfManhole.Diameter = 10;

                // The pump manhole's invert comes from PumpInvertMap, and ground and rim are both
                // set 9999 above it; e.g. invert 50 gives ground and rim 10049.
                gvfManhole.InvertElevation = ((double)PumpInvertMap[id]);
                gvfManhole.GroundElevation = gvfManhole.InvertElevation + 9999; //set to hgd watershed level
                gvfManhole.RimElevation = gvfManhole.GroundElevation;      //set rim elevation to ground
                ReadManholeCoordinates(gvfManhole);

                // This warning is raised for every pump, with no condition checked.
                pumpValidation.CreateUserNotification(NotificationLevel.Warning, id, MessageKeys.kPumpNeedAssociateWithWetwellOrDsNodes.ToString(), isValidating);
                #endregion
                #region Inlet
                //read inlet data
                gvfInlet.HmiID = id;
                gvfInlet.Label = (string)labelValues[id];
                gvfInlet.NodeID = -1;   //No loading is applied
                
                //add local constraint
                EngineCriteria.NodeLocalConstraint criteria = new EngineCriteria.NodeLocalConstraint();
                // As with wet wells, structure elevation is never designed for a pump.
                criteria.DesignStructureElevation = false;
                gvfManhole.NodeConstraint = criteria;
                #endregion

                nodeList.Add(gvfManhole);
                inletList.Add(gvfInlet);
            }
        }

        private void ReadAirValveData(ArrayList nodeList, ArrayList inletList, bool isValidating)
        {
            IDomainElementManager deManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.AirValveElementManager);
            HmIDCollection airValveIdCollection = EngineInput.GetElementIDs(ModelingElementType.DomainElement, (int)DomainElementType.AirValveElementManager);
            if (airValveIdCollection.Count == 0)
            {
                return;
            }
            IField labelField = deManager.DomainElementField(ModelingElementFieldEnum.Label);
            IDictionary labelValues = labelField.GetValues();

            // Air valves follow the wet-well pattern, but their elevations come from
            // AirValveGroundElevationMap and AirValveInvertElevationMap. They get no wet-well or
            // pump flag and no elevation validation.
            for (int i = 0; i < airValveIdCollection.Count; i++)
            {
                int id = airValveIdCollection[i];

                // add the air valve as a manhole to gvf
                GVFManhole manhole = NewManhole();
                GVFInlet inlet = NewInlet();

                manhole.HmiID = id;
                manhole.Label = (string)labelValues[id];
                manhole.GroundElevation = (double)AirValveGroundElevationMap[id]; 
                manhole.InvertElevation = (double)AirValveInvertElevationMap[id];
                // Example: ground 120 gives rim 10119, while the invert is taken as stored.
                manhole.RimElevation = manhole.GroundElevation + 9999; //set rim to ground elevation of hydrology watershed
                manhole.Diameter = 10;  //just set something there
                manhole.HeadLossType = (int)Syrofen.Domain.StormSewer.HeadlossMethodType.Bend; //set to bend
                manhole.HeadLossCoe = 0;
                ReadManholeCoordinates(manhole);

                //set inlet
                inlet.HmiID = id;
                inlet.Label = (string)labelValues[id];
                inlet.NodeID = -1; //air valve has no loads

                //add local constraint
                EngineCriteria.NodeLocalConstraint criteria = new EngineCriteria.NodeLocalConstraint();
                criteria.DesignStructureElevation = false;
                manhole.NodeConstraint = criteria;

                nodeList.Add(manhole);
                inletList.Add(inlet);
            }

        }

        /// <summary>
        /// Fetches the known-flow field for wet wells from the system flows alternative on each
        /// call and sets its working unit to cfs before reading the single node value.
        /// </summary>
        private double wetwellKnownFlow(int nodeId)
        {
            IField field_structure_Flow = GetAlternativeField(
                StormStructureFieldNames.SystemFlows_KnownFlow,
                AlternativeType.SystemFlowsAlternative,
                DomainElementType.WetWellElementManager);
            
            ((Syrofen.Domain.IUnitizedField)field_structure_Flow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            double flow = (double)field_structure_Flow.GetValue(nodeId);
            return flow;
        }

        /// <summary>
        /// Selects the catchments whose hydrologic outflow node equals the given ID. The selection
        /// is copied into a new collection, and the original is disposed in the finally block, so
        /// the caller owns only the copy. An empty collection is returned when no copy was made.
        /// </summary>
        private HmIDCollection GetCatchmentIDsForElementID(int outflowNodeID)
        {
            IDomainElementManager deManager = EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

            //get outflow node
            IField field_outflow = deManager.DomainElementField(
                GarvivikStandardFieldName.Hydrologic_OutflowNode,
                StandardAlternativeName.Hydrologic);

            FilterContextCollection filtCollection = new FilterContextCollection();
            filtCollection.Add(field_outflow, ComparisonOperator.EqualTo, outflowNodeID);

            HmIDCollection outCollection = null;
            HmIDCollection catchmentIDCollection = null;
            try
            {
                catchmentIDCollection = (HmIDCollection)deManager.SelectElementIDs(new SortContextCollection(), filtCollection);
                outCollection = new HmIDCollection(catchmentIDCollection);
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref catchmentIDCollection);
            }

            if (outCollection == null)
                outCollection = new HmIDCollection();

            return outCollection;

        }

        /// <summary>
        /// Sums the fixed loads from an element's inflow list in cfs. Example: rows of fixed 0.5,
        /// fixed -0.1 and one other type give 0.4, with a warning for the negative row and one for
        /// the ignored row.
        /// </summary>
        public double loadWWFForElement(int nodeID, int domainElementTypeID, bool isValidating)
        {
            double totalAdditionalLocalInflow = 0;
            IDomainElementManager deManager = EngineInput.DomainDataSet.DomainElementManager(domainElementTypeID);
            IField field_InflowCount = deManager.DomainElementField(
                StormStructureFieldNames.InflowListCount,
                StandardAlternativeName.InfiltrationAndInflow);
            // The row count comes from the inflow count field. A count of zero or less returns 0
            // without opening the list.
            int lcCount = (int)field_InflowCount.GetValue(nodeID);
            if (lcCount > 0)
            {
                IField field_InflowCollection = deManager.DomainElementField(
                    GarvivikStandardFieldName.InflowList,
                    StandardAlternativeName.InfiltrationAndInflow);

                ICollectionFieldListManager manager = (ICollectionFieldListManager)field_InflowCollection.GetValue(nodeID);

                for (int j = 0; j < lcCount; j++)
                {
                    //get loadtype
                    IField field_LCType = manager.Field(GarvivikStandardFieldName.InflowType);
                    // The type and value fields are looked up from the list manager for each row
                    // j, which indexes both columns by position.
                    InflowTypeEnum lcType = (InflowTypeEnum)field_LCType.GetValue(j);

                    //only fixed inflows are handled
                    if (lcType == InflowTypeEnum.FixedLoadType)
                    {
                        IField field_FixedLoad = manager.Field(GarvivikStandardFieldName.FixedLoadType_FixedLoad);
                        ((Syrofen.Domain.IUnitizedField)field_FixedLoad).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

                        double value
                            = (double)field_FixedLoad.GetValue(j);
                        // A negative fixed load is warned, but it is still added, so it lowers the
                        // total.
                        if (value < 0)
                        {
                            string criteriaName = TextManager.Current["FixedLoadType_FixedLoad"];
                            ManholeValidation.CreateValueNegativeNotification(NotificationLevel.Warning, nodeID, criteriaName, isValidating);
                        }
                        totalAdditionalLocalInflow += value;
                    }
                    else
                    {
                        // The wording of the ignored-inflow warning depends on whether the element
                        // is a catchment or a structure.
                        if (domainElementTypeID == (int)DomainElementType.CatchmentElementManager)
                            ManholeValidation.CreateUserNotification(NotificationLevel.Warning, nodeID,
                                MessageKeys.kNonFixedInflowFromSubBasinOnStructureWillBeIgnoredMsg.ToString(), isValidating);
                        else
                            ManholeValidation.CreateUserNotification(NotificationLevel.Warning, nodeID,
                                MessageKeys.kNonFixedInflowOnNonHydCatchBasinWillBeIgnoredMsg.ToString(), isValidating);
                    }
                }
            }
            return totalAdditionalLocalInflow;
        }

        #endregion

        #region public variables


        public IDictionary ElementIdRimElevationMap
        {
            get
            {
                // On first access this creates an empty Hashtable that callers can fill. Nothing
                // in this code adds entries to it.
                if (m_elementIdRimElevationMap == null)
                    m_elementIdRimElevationMap = new Hashtable();
                return m_elementIdRimElevationMap;
            }
        }

        public IDictionary HeadlossMethodMap
        {
            get
            {
                // On first access it reads the headloss method of every gravity structure from the
                // headloss alternative and caches the map. Later accesses reuse that snapshot and
                // do not see later data changes.
                if (m_headlossMethodMap == null)
                {
                    IField @field = GetAlternativeField(
                        StormStructureFieldNames.HeadlossMethod,
                        AlternativeType.HeadlossAlternative,
                        DomainElementType.GravityStructureElementManager);
                    m_headlossMethodMap = @field.GetValues();
                }
                return m_headlossMethodMap;
            }
        }


        #endregion
    }
    #endregion
}
