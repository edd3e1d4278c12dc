/*
 * Builds solver gutter objects from gutter link domain data and stores one entry per processed
 * gutter link ID in a map the caller supplies. ReadGutterLinkData loads every needed field
 * dictionary first. Then, for each gutter, it finds the start and stop node elevations by node
 * type, works out the longitudinal slope over the bypass gutter length, and picks where Manning's
 * n and the cross section come from based on the gutter definition type. ReadGutterShapeData fills
 * the cross section from a GutterData bundle, keyed either by the gutter ID or by a catch basin
 * inlet ID. Problems are raised as user notifications through two small range-check helpers rather
 * than as exceptions, and most of them do not stop the gutter from being stored.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Melrevik.Validation;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.Melrevik
{
    /// <summary>
    /// Reads manhole and inlet domain object data into a set of engine objects.
    /// </summary>
    public partial class MelrevikManholeDataReader : MelrevikElementDataReaderBase, IGravitySurfaceStructureDataReader,
        IHeadwallCrossSectionDataReader
    {
        /// <summary>
        /// Reads MelrevikModel GutterLink engineInput data and creates objects in the gutterIDToGutterMap.
        /// </summary>
        /// <param name="gutterIDToGutterMap">Map of gutterID to gutters.</param>
        protected void ReadGutterLinkData(HmIDToObjectHashtable gutterIDToGutterMap, bool isValidating)
        {
            IDomainElementManager gutterLinkManager = EngineInput.DomainDataSet.DomainElementManager(
            (int)DomainElementType.GutterLinkElementManager);
            IField gutterUserLabelField = EngineInput.DomainDataSet.FieldManager.ModelingElementField("Label",
            ModelingElementType.DomainElement, 2);
            IDictionary attributes = gutterUserLabelField.GetValues();

            IField gutterDefinitionTypeField = GetAlternativeField("GutterLinkGutterType", AlternativeType.PhysicalAlternative,
            DomainElementType.GutterLinkElementManager);
            IDictionary gutterDefinitionTypeMap = gutterDefinitionTypeField.GetValues();
            // A single data reader over the Physical alternative supplies every per-gutter value
            // used below as a dictionary keyed by element ID. The loop then does plain lookups
            // instead of reading each element's fields separately.
            IFieldCollectionDataReader gutterDR = EngineInput.GetDomainElementDataReader("Physical", "GutterLink", new string[] {
            "Physical_DitchBottomWidth", "Physical_RoadCrossSlope", "Physical_DepressedGutter",
            "Physical_GutterCrossSlope", "Physical_GutterWidth", "Physical_MaximumGutterDepth",
            "CatalogGutterType_CatalogGutterID", "GutterLinkGutterType", "GutterShape",
            "GutterShapeType_RightSideSlope", "VShapedGutterType_CurbCrossSlope", "GutterShapeType_LeftSideSlope",
            "ParabolicGutterType_Height", "ParabolicGutterType_Width", "Physical_GutterManningsN"});
            // GutterData bundles the shape dictionaries so ReadGutterShapeData takes them as one
            // argument. Length fields are requested in feet and the curb cross slope in the
            // PercentPercent unit index, so those values arrive already converted. The other
            // fields use the reader's default unit.
            GutterData gutterData = new GutterData
            {
                DitchBottomWidthDic = gutterDR.GetValues("Physical_DitchBottomWidth", UnitConversionManager.UnitIndex.Feet),
                RoadCrossSlopeDic = gutterDR.GetValues("Physical_RoadCrossSlope"),
                DepressdGutterDic = gutterDR.GetValues("Physical_DepressedGutter"),
                GutterCrossSlopeDic = gutterDR.GetValues("Physical_GutterCrossSlope"),
                GutterWidthDic = gutterDR.GetValues("Physical_GutterWidth", UnitConversionManager.UnitIndex.Feet),
                MaxGutterDepthDic = gutterDR.GetValues("Physical_MaximumGutterDepth", UnitConversionManager.UnitIndex.Feet),
                GutterCatalogIDDic = gutterDR.GetValues("CatalogGutterType_CatalogGutterID"),
                GutterDefinitionTypeDic = gutterDR.GetValues("GutterLinkGutterType"),
                GutterShapeTypeDic = gutterDR.GetValues("GutterShape"),
                RightSideSlopeDic = gutterDR.GetValues("GutterShapeType_RightSideSlope"),
                CurbCrossSlopeDic = gutterDR.GetValues("VShapedGutterType_CurbCrossSlope", UnitConversionManager.UnitIndex.PercentPercent),
                LeftSideSlopeDic = gutterDR.GetValues("GutterShapeType_LeftSideSlope"),
                ParabolicHeightDic = gutterDR.GetValues("ParabolicGutterType_Height", UnitConversionManager.UnitIndex.Feet),
                ParabolicWidthDic = gutterDR.GetValues("ParabolicGutterType_Width", UnitConversionManager.UnitIndex.Feet)
            };

            // Manning's n is kept out of GutterData because the loop reads it directly for each
            // definition type, while the shape reader never uses it.
            IDictionary gutterDitchManningsNMap = gutterDR.GetValues("Physical_GutterManningsN");
            IDictionary gutterStartStopNodeMap , gutterStopStartNodeMap; 
            
            EngineDataReader.GutterReader.GetGutterStartStopNodeDictionary(out gutterStartStopNodeMap, out gutterStopStartNodeMap, isValidating);

            // Node IDs come from the HMI dataset topology alternative. The loop casts each lookup
            // straight to int, so every gutter ID in the collection needs both a start and a stop
            // entry.
            IField gutterStartNodeIDField = GetAlternativeField("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative,
            DomainElementType.GutterLinkElementManager);
            IDictionary gutterStartNodeIDMap = gutterStartNodeIDField.GetValues();

            IField gutterStopNodeIDField = GetAlternativeField("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative,
            DomainElementType.GutterLinkElementManager);
            IDictionary gutterStopNodeIDMap = gutterStopNodeIDField.GetValues();

            // Rim elevation is read for gravity nodes and invert elevation for gravity structures.
            // Both fields are cast to IUnitizedField so GetDoubleValue can return a plain number.
            IUnitizedField nodeRimElevationField = (IUnitizedField)GetAlternativeField("Physical_RimElevation",
            AlternativeType.PhysicalAlternative, DomainElementType.GravityNodeElementManager);
            IUnitizedField nodeInvertElevationField = (IUnitizedField)GetAlternativeField("Physical_InvertElevation",
            AlternativeType.PhysicalAlternative, DomainElementType.GravityStructureElementManager);

            // This collection decides which gutters are processed. The catalog gutter support
            // manager below is used only to confirm that a referenced catalog entry exists.
            HmIDCollection gutterIDCollection = EngineInput.GetElementIDs(ModelingElementType.DomainElement,
            (int)DomainElementType.GutterLinkElementManager);
            ISupportElementManager supportElementManager = EngineInput.DomainDataSet.SupportElementManager(
            (int)SupportElementType.CatalogGutter);
            // Each pass ends in one of three ways. It stores a GVFGutter, or it stores a
            // two-element double array of slope and Manning's n for gutters derived from the start
            // inlet, or it stores nothing when a node type is unsupported or the stop inlet is
            // missing.
            for (int i = 0; i < gutterIDCollection.Count; i++) // Step1: Loop all the gutters:
            {
                int gutterID = gutterIDCollection[i];
                GVFGutter gutter = new GVFGutter();
                gutter.StartNodeID = (int)gutterStartNodeIDMap[gutterID];
                gutter.StopNodeID = (int)gutterStopNodeIDMap[gutterID];

                // The bypass length is the denominator of the longitudinal slope computed after
                // both elevations are known.
                double bypassGutterLength = GetBypassGutterLength(gutterID);

                double upStreamElev = 0.0, downStreamElev = 0.0;
                // An inactive hydrology node at the stop end raises only a warning. The gutter is
                // still processed and stored.
                if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StopNodeID) == (int)DomainElementType.HMIInternalHydrologyNode)
                {
                    IDomainElementManager gravityStructureManager = EngineInput.DomainDataSet.
                        DomainElementManager((int)DomainElementType.HMIInternalHydrologyNode);
                    IField isActiveField = gravityStructureManager.DomainElementField(
                        "HMIActiveTopologyIsActive", "HMIActiveTopology");
                    IDictionary isActiveMap = isActiveField.GetValues();
                    if (((bool)isActiveMap[gutter.StopNodeID]) == false)
                    {
                        ManholeValidation.CreateUserNotification(NotificationLevel.Warning, gutterID, 
                        ((int)MessageKeys.BypassGutter_StopNodeIsHydraulicallyInactive).ToString(), m_isValidating);
                    }
                }
                // The upstream elevation depends on the start node type. Gravity nodes give their
                // rim and gravity structures their invert. Hydrology nodes give ground or rim
                // depending on their set-rim-to-ground flag, and any other type gives the rim from
                // GravityStructureRimElevationMap. Y nodes and false nodes raise an error instead.
                if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StartNodeID) == (int)DomainElementType.GravityNodeElementManager)
                    upStreamElev = nodeRimElevationField.GetDoubleValue(gutter.StartNodeID);
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StartNodeID) == (int)DomainElementType.YNode)
                {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterID,
                    ((int)MessageKeys.GutterLink_ConnectedNodeTypeNotSupported).ToString(), isValidating);
                    // Skipping here leaves this gutter ID out of gutterIDToGutterMap entirely, so
                    // later stages see no entry for it.
                    continue;
                }
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StartNodeID) == (int)DomainElementType.GravityStructureElementManager)
                    upStreamElev = nodeInvertElevationField.GetDoubleValue(gutter.StartNodeID);
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StartNodeID) == (int)DomainElementType.FalseNode)
                {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterID,
                    ((int)MessageKeys.GutterLink_ConnectedNodeTypeNotSupported).ToString(), isValidating);
                    continue;
                }
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StartNodeID) == (int)DomainElementType.HMIInternalHydrologyNode)
                {
                    // When the structure's rim is set to ground, the ground elevation is used as
                    // the gutter's end elevation in place of the stored rim value.
                    if (  (bool) GravityStructureSetRimToGroundMap[gutter.StartNodeID])
                        upStreamElev = (double)GravityNodeGroundElevationMap[gutter.StartNodeID];
                    else
                        upStreamElev = (double)GravityStructureRimElevationMap[gutter.StartNodeID];
                }
                else
                    upStreamElev = (double)GravityStructureRimElevationMap[gutter.StartNodeID];

                // The downstream elevation uses the same node-type rules as the upstream end. The
                // tests are in a different order, but each node type maps to the same source and
                // unsupported types again skip the gutter.
                if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StopNodeID) == (int)DomainElementType.GravityNodeElementManager)
                    downStreamElev = nodeRimElevationField.GetDoubleValue(gutter.StopNodeID);
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StopNodeID) == (int)DomainElementType.GravityStructureElementManager)
                    downStreamElev = nodeInvertElevationField.GetDoubleValue(gutter.StopNodeID);
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StopNodeID) == (int)DomainElementType.YNode)// if Y node would be a problem
                        {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterID,
                    ((int)MessageKeys.GutterLink_ConnectedNodeTypeNotSupported).ToString(), isValidating);
                    continue;
                }
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StopNodeID) == (int)DomainElementType.FalseNode)
                {
                    ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterID,
                    ((int)MessageKeys.GutterLink_ConnectedNodeTypeNotSupported).ToString(), isValidating);
                    continue;
                }
                else if (EngineInput.DomainDataSet.DomainElementTypeID(gutter.StopNodeID) == (int)DomainElementType.HMIInternalHydrologyNode)
                {
                    if (( bool ) GravityStructureSetRimToGroundMap[ gutter.StopNodeID ])
                        downStreamElev = (double)GravityNodeGroundElevationMap[gutter.StopNodeID];
                    else
                        downStreamElev = ( double ) GravityStructureRimElevationMap[ gutter.StopNodeID ];
                }
                else
                    downStreamElev = (double)GravityStructureRimElevationMap[gutter.StopNodeID];
                // Positive means the gutter falls toward its stop node. For example, upstream
                // 105.0, downstream 104.0 and length 200.0 give 0.005.
                double slope = (upStreamElev - downStreamElev) / bypassGutterLength;
                double gManning = 0.0;
                // The definition type decides where Manning's n comes from and whether a cross
                // section is read from the catalog, the gutter itself or an inlet.
                GutterLinkGutterType gutterType = (GutterLinkGutterType)(gutterData.
                    GutterDefinitionTypeDic[gutterID]);
                switch (gutterType)
                {
                    // For a catalog gutter, n comes from the gutter link's own field and the shape
                    // comes from the catalog entry. If the reference is unset or no longer exists,
                    // an error is raised and the gutter is still stored, but without shape data.
                    case GutterLinkGutterType.CatalogGutter:
                        gManning = (double)gutterDitchManningsNMap[gutterID];
                        int? manholeLossTypeID = (int?)gutterData.GutterCatalogIDDic[gutterID];
                        if (!manholeLossTypeID.HasValue ||
                            (supportElementManager.Exists(manholeLossTypeID.Value)==false))
                        {
                            ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterID,
                            ((int)MessageKeys.CatalogReferenceWarning_NotSet).ToString(), isValidating);
                        }
                        else
                        {
                            ReadCatalogGutterReferenceData(ref gutter, manholeLossTypeID.Value, gutterID, null, isValidating);
                            // A custom shape taken from the catalog is reported as unsupported by
                            // the solver, but the gutter is still added.
                            if (gutter.GutterShapeType == GutterShapeTypeEnum.Custom)
                                ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterID,
                                ((int)MessageKeys.Gutter_Custom_SolverNotSupported).ToString(), m_isValidating);
                        }
                        break;
                    // Setting gutter to null makes the end of the loop store a slope and n pair
                    // instead of a GVFGutter. If the start node is not a hydrology node, gManning
                    // stays 0.0 and the positivity check below reports it.
                    case GutterLinkGutterType.DerivedFromStartInlet:
                        gutter = null;
                        // The start node ID is read again from the topology map because gutter is
                        // already null at this point.
                        int upId = (int)gutterStartNodeIDMap[gutterID];
                        if (EngineInput.DomainDataSet.DomainElementTypeID(upId) ==
                        (int)DomainElementType.HMIInternalHydrologyNode)
                        {
                            IDomainElementManager hydrologyNodeManager = EngineInput.DomainDataSet.
                                DomainElementManager((int)DomainElementType.HMIInternalHydrologyNode);
                            IField onGradeManningsnField = hydrologyNodeManager.DomainElementField(
                                "OnGradeType_ManningsN", "Physical");
                            gManning = (double)(onGradeManningsnField.GetValue(upId));
                        }
                        break;
                    // For a gutter derived from the stop inlet, both the shape and n come from the
                    // catch basin at the stop node. Any other stop node type is an error and the
                    // gutter is skipped.
                    case GutterLinkGutterType.DerivedFromStopInlet:
                        int downId = (int)gutterStopNodeIDMap[gutterID];
                        if (EngineInput.DomainDataSet.DomainElementTypeID(downId) ==
                        (int)DomainElementType.HMIInternalHydrologyNode)
                        {
                            // CatchBasinGutterData is keyed by node ID, so the inlet's downId is
                            // passed here rather than gutterID.
                            this.ReadGutterShapeData(ref gutter, downId, CatchBasinGutterData, isValidating);
                            IDomainElementManager hydrologyNodeManager = EngineInput.DomainDataSet.DomainElementManager(
                            (int)DomainElementType.HMIInternalHydrologyNode);
                            IField onGradeManningsnField = hydrologyNodeManager.DomainElementField(
                            "OnGradeType_ManningsN", "Physical");
                            gManning = (double)(onGradeManningsnField.GetValue(downId));
                        }
                        else
                        {
                            ManholeValidation.CreateUserNotification(NotificationLevel.Error, gutterID,
                            ((int)MessageKeys.Gutter_CannotFindConnectedCatchBasinInlet).ToString(), m_isValidating);
                            continue;
                        }
                        break;
                    // For a user-defined gutter, n and the cross section both come from the gutter
                    // link's own fields, keyed by gutterID.
                    case GutterLinkGutterType.UserDefined:
                        gManning = (double)gutterDitchManningsNMap[gutterID];
                        this.ReadGutterShapeData(ref gutter, gutterID, gutterData, isValidating);
                        break;
                    // Any other definition type sets only n and leaves the cross section at
                    // GVFGutter's defaults.
                    default:
                        gManning = (double)gutterDitchManningsNMap[gutterID];
                        break;
                }
                // A flat or adverse slope raises only a warning. The gutter is still stored with
                // this slope.
                if (slope <= 0.0)
                {
                    ManholeValidation.CreateUserNotification( NotificationLevel.Warning, gutterID, ( (int) MessageKeys.Gutter_Slope )
                        .ToString(), isValidating );
                }
                // The result of this check is ignored, so a zero or negative n raises an error but
                // does not keep the gutter out of the map.
                TestIsValueIsNegativeOrZero(gManning, gutterID, "GutterMannings", NotificationLevel.Error, isValidating);
                // Here gutter is null only in the start-inlet case, which has no cross section of
                // its own.
                if (gutter != null)
                {
                    gutter.GutterLongSlope = slope;
                    gutter.GutterManning = gManning;
                    gutterIDToGutterMap.Add(gutterID, gutter);
                }
                else
                    gutterIDToGutterMap.Add(gutterID, new double[] { slope, gManning });
            }
        }

        // Read the road cross slope, gutter cross slope and gutter width.
        private void ReadGutterShapeData(ref GVFGutter aGutter, int id, GutterData dat, bool isValidating)
        {
            // The cast shape type picks which group of fields is read. Fields belonging to other
            // shapes are left unchanged on aGutter.
            aGutter.GutterShapeType = (GutterShapeTypeEnum)dat.GutterShapeTypeDic[id];

            switch (aGutter.GutterShapeType)
            {
                case GutterShapeTypeEnum.ConventionalGutter:
                    // Maximum constructed depth is stored without a range check.
                    aGutter.MaxConstructedGutterDepth = (double)dat.MaxGutterDepthDic[id];
                    // Read road cross Slope, gutter cross slope and gutter width:
                    double roadXSlope = (double)dat.RoadCrossSlopeDic[id];
                    // The helper only raises a notification, so a bad road cross slope is still
                    // assigned on the next line.
                    TestIsValueIsNegativeOrZero(roadXSlope, id, "RoadCrossSlope", NotificationLevel.Error, isValidating);
                    aGutter.RoadCrossSlope = roadXSlope;
                    aGutter.IsGutterDepressed = (bool)dat.DepressdGutterDic[id];
                    // A depressed gutter needs a cross slope no smaller than the road's. For
                    // example, road 0.02 with gutter 0.04 passes, while gutter 0.015 raises an
                    // error, and gutter 0.02 also passes here.
                    if (aGutter.IsGutterDepressed)
                    {
                        aGutter.GutterCrossSlope = (double)dat.GutterCrossSlopeDic[id];
                        if (aGutter.GutterCrossSlope < roadXSlope)
                            ManholeValidation.CreateUserNotification(NotificationLevel.Error, id, ((int)MessageKeys.GutterLink_GutterCrossSlopeLessThanRoadCrossSlope).ToString(), isValidating);
                        TestIsValueIsNegativeOrZero( aGutter.GutterCrossSlope, id, "GutterCrossSlope", NotificationLevel.Error, isValidating );
                        aGutter.GutterWidth = (double)dat.GutterWidthDic[id];
                        TestIsValueIsNegativeOrZero(aGutter.GutterWidth, id, "GutterWidth", NotificationLevel.Error, isValidating);
                    }
                    else
                    {
                        // Without a depression, the gutter cross slope equals the road cross slope
                        // and the width is zero, so the section has a single cross slope.
                        aGutter.GutterCrossSlope = roadXSlope;
                        aGutter.GutterWidth = 0.0;
                    }
                    break;
                // For a parabolic gutter, height and width must both be positive and the width
                // must be strictly greater than the height. Width 2.0 with height 0.5 passes,
                // while equal values raise an error.
                case GutterShapeTypeEnum.ParabolicGutter:
                    aGutter.ParabolicHeight = (double)dat.ParabolicHeightDic[id];
                    TestIsValueIsNegativeOrZero(aGutter.ParabolicHeight, id, "ParabolicGutterType_Height", NotificationLevel.Error, isValidating);
                    aGutter.ParabolicWidth = (double)dat.ParabolicWidthDic[id];
                    TestIsValueIsNegativeOrZero(aGutter.ParabolicWidth, id, "ParabolicGutterType_Width", NotificationLevel.Error, isValidating);
                    if (aGutter.ParabolicWidth <= aGutter.ParabolicHeight)
                    {
                        ManholeValidation.CreateUserNotification(NotificationLevel.Error, id, ((int)MessageKeys.GutterLink_ParabolicHeightGreaterThanWidth).
                        ToString(), isValidating);
                    }
                    break;
                // For a trapezoidal ditch, side slopes are checked only for being negative, so 0.0
                // passes. The bottom width must be strictly positive.
                case GutterShapeTypeEnum.TrapezoidalDitch:
                    aGutter.MaxConstructedGutterDepth = (double)dat.MaxGutterDepthDic[id];
                    // Read left side slope, right side slope and ditch bottom width:
                    double leftXSlope = (double)dat.LeftSideSlopeDic[id];
                    TestValueIsNegative(leftXSlope, id, "GutterShapeType_LeftSideSlope", NotificationLevel.Error, isValidating);
                    aGutter.LeftSideSlope = leftXSlope;
                    double rightXSlope = (double)dat.RightSideSlopeDic[id];
                    TestValueIsNegative(rightXSlope, id, "GutterShapeType_RightSideSlope", NotificationLevel.Error, isValidating);
                    aGutter.RightSideSlope = rightXSlope;
                    double bottomWidth = (double)dat.DitchBottomWidthDic[id];
                    TestIsValueIsNegativeOrZero(bottomWidth, id, "Physical_DitchBottomWidth", NotificationLevel.Error, isValidating);
                    aGutter.DitchBottomWidth = bottomWidth;
                    break;
                // The V-shaped case reads the same road, depression and width fields as the
                // conventional case, then adds the curb cross slope.
                case GutterShapeTypeEnum.VShapedGutter:
                    aGutter.MaxConstructedGutterDepth = (double)dat.MaxGutterDepthDic[id];
                    // Read road cross Slope, gutter cross slope and gutter width:
                    roadXSlope = (double)dat.RoadCrossSlopeDic[id];
                    TestIsValueIsNegativeOrZero(roadXSlope, id, "RoadCrossSlope", NotificationLevel.Error, isValidating);
                    aGutter.RoadCrossSlope = roadXSlope;
                    aGutter.IsGutterDepressed = (bool)dat.DepressdGutterDic[id];
                    if (aGutter.IsGutterDepressed)
                    {
                        double gutterXSlope = (double)dat.GutterCrossSlopeDic[id];
                        // This test uses <=, so equal slopes raise an error here. For example,
                        // road 0.02 with gutter 0.02 fails for a V-shaped gutter but passes for a
                        // conventional one.
                        if (gutterXSlope <= roadXSlope)
                            ManholeValidation.CreateUserNotification(NotificationLevel.Error, id, ((int)MessageKeys.
                            GutterLink_GutterCrossSlopeLessThanRoadCrossSlope).ToString(), isValidating);
                        TestIsValueIsNegativeOrZero(gutterXSlope, id, "GutterCrossSlope", NotificationLevel.Error, isValidating);
                        aGutter.GutterCrossSlope = gutterXSlope;
                        double gutterWidth = (double)dat.GutterWidthDic[id];
                        TestIsValueIsNegativeOrZero(gutterWidth, id, "GutterWidth", NotificationLevel.Error, isValidating);
                        aGutter.GutterWidth = (double)dat.GutterWidthDic[id];
                    }
                    else
                    {
                        aGutter.GutterCrossSlope = roadXSlope;
                        aGutter.GutterWidth = 0.0;
                    }
                    // The curb cross slope was read in PercentPercent units. Zero or negative
                    // values, values not above the road cross slope, and values above 999.0 each
                    // raise an error, and the last case goes through the zero-or-negative
                    // notification.
                    double curbXSlope = (double)(dat.CurbCrossSlopeDic[id]);
                    // The caption is the localized text for the field key and is used only in the
                    // value notifications below.
                    string caption = TextManager.Current["VShapedGutterType_CurbCrossSlope"];
                    if (curbXSlope<=0.0)
                    {
                        ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, caption, isValidating);
                    }
                    else if (curbXSlope <= roadXSlope)
                    {
                        ManholeValidation.CreateUserNotification(NotificationLevel.Error, id, ((int)MessageKeys.GutterLink_CurbCrossSlopeLessThanRoadCrossSlope).ToString(), isValidating);
                    }
                    else if (curbXSlope > 999.0)
                        ManholeValidation.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, id, caption, isValidating);
                    // The curb slope is stored whatever the checks above found.
                    aGutter.CurbCrossSlope = curbXSlope;
                    break;
                // A custom shape only raises an unsupported-solver error and sets no shape fields.
                case GutterShapeTypeEnum.Custom:
                    ManholeValidation.CreateUserNotification(NotificationLevel.Error, id, ((int)MessageKeys.Gutter_Custom_SolverNotSupported).ToString(), m_isValidating);
                    break;
                // Any unrecognised shape value raises an error that uses a literal key string.
                default:
                    ManholeValidation.CreateUserNotification(NotificationLevel.Error, id, "CatalogGutterReferenceNotSetOrDeleted", isValidating);
                    break;

            }
        }
        
        // This subroutine tests if a value is a negative one
        // if yes: true; no: false
        private bool TestValueIsNegative(double val, int id, string fieldKey, NotificationLevel notificationLevel, bool isValidating)
        {
            // The test is strict, so zero passes and only values below zero are reported. The
            // method returns true after creating the notification, but the callers in this file
            // ignore the result.
            if (val < 0.0)
                {
                string validationMessage = TextManager.Current[fieldKey];
                ManholeValidation.CreateValueNegativeNotification(notificationLevel, id, validationMessage, isValidating);

                return true;
            }

            return false;
        }
        
        //This subroutine tests if a value is zero or negative.
        //if yes: true; no: false
        private bool TestIsValueIsNegativeOrZero(double val, int id, string fieldKey, NotificationLevel notificationLevel, bool isValidating)
        {
            // Because the test is <=, zero is reported as well as negative values. The field key
            // is looked up in TextManager to give the message its caption.
            if (val <= 0.0)
            {
                string validationMessage = TextManager.Current[fieldKey];
                ManholeValidation.CreateValueZeroOrNegativeNotification(notificationLevel, id, validationMessage, isValidating);

                return true;
            }
            return false;
        }
    }
}
