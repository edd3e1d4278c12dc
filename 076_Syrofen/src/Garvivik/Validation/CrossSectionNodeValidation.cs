/*
 * Validates cross-section nodes (and headwalls that share the cross-section routine) in a
 * storm-sewer network and records each problem as an error notification. The instance entry point
 * Validate(int, IList) sets the node id and output list, then checks the inflow list, the
 * cross-section geometry and finally the Manning roughness chosen by the node's roughness type.
 * Geometry is custom trapezoidal, custom irregular (station/elevation rows) or taken from a
 * catalog conduit located by id and class-size Guid; most numeric rules are delegated to
 * LinkValidation. The static methods run network-wide topology checks over conduits and channels,
 * and the notification helpers add to the list first and throw a ValidationException only when the
 * calculating flag is set. Instance state (current id, cached element, lazily built inflow
 * validator and inflow-count field) is shared by all private helpers, so they rely on
 * Validate(int, IList) having set it.
 */
using System;
using System.Collections;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;


namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// One instance is reused for many nodes through Validate(int, IList); the static members need
    /// no instance and can be called with a calculating flag that turns the first error into an
    /// exception.
    /// </summary>
    public class CrossSectionNodeValidation : HydraulicValidationBase
    {
        /// <summary>
        /// Id of the node currently being checked; set by Validate(int, IList) and read by every
        /// private check and by the CrossSectionNodeElement property, so it must be set before any
        /// of them runs.
        /// </summary>
        private int id;
        /// <summary>
        /// Element cache for the current id, filled on first access by the CrossSectionNodeElement
        /// property and reset to null at the start of each Validate(int, IList) call.
        /// </summary>
        CrossSectionNodeElement crossEle = null;
        /// <summary>
        /// Created on first use by the InflowValidation property; because that property is virtual,
        /// a derived class can supply a different validator.
        /// </summary>
        protected InflowValidation inflowValidate;
        /// <summary>
        /// Field object for the inflow count, fetched once from the cross-section node manager and
        /// then reused for every node; the per-node value is read with GetValue(id).
        /// </summary>
        private IField inflowCountField;

        public CrossSectionNodeValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, Calculations.Dynamic.InputCreator.InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license)
            :
            base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
            // Base notification setup runs once per instance here, not once per validated node.
            base.InitializeNotifications(32);
        }

        /// <summary>
        /// Reads the label through the cached element, so the first access after a new id triggers
        /// the element lookup.
        /// </summary>
        private string Label
        {
            get
            {
                return this.CrossSectionNodeElement.Label;
            }
        }

        /// <summary>
        /// Lazy lookup by the current id; the cast assumes id names a cross-section node, and the
        /// result stays cached until Validate(int, IList) clears it.
        /// </summary>
        private CrossSectionNodeElement CrossSectionNodeElement
        {
            get
            {
                if (crossEle == null)
                    crossEle = (CrossSectionNodeElement)networkinput.DomainDataSet.CrossSectionNodeElementManager.Element(id);
                return crossEle;
            }
        }

        public override void Validate()
        {
        }

        /// <summary>
        /// Checks run in a fixed order (inflow, geometry, roughness), so notifications for one node
        /// appear in that order in the caller's list.
        /// </summary>
        public void Validate(int id, IList userNotificationList)
        {
            // Every helper adds to base.UserNotifications, so the caller's list has to be in place
            // before the first check runs.
            base.UserNotifications = userNotificationList;
            // The cached element is cleared on every call, because one instance is reused for
            // many node ids and must not keep the previous node's data.
            crossEle = null;
            // All helpers read this field instead of taking the id as a parameter, which is why it
            // is assigned before the three checks.
            this.id = id;
            this.ValidateInflow();
            this.ValidateCrossSectionDataImpl();
            this.ValidateManningNumbers();
        }

        /// <summary>
        /// Instance path into the static geometry check, always with the calculating flag false;
        /// the calculation path can call the static method directly with true.
        /// </summary>
        private void ValidateCrossSectionDataImpl()
        {
            bool isCalculating = false;
            CrossSectionNodeValidation.ValidateCrossSectionData(isCalculating, this.id, scenarioId, 
                this.NetworkInput.DomainDataSet, base.UserNotifications, base.NumericFormatterMap);
        }

        /// <summary>
        /// Branches on the stored data: a headwall without a cross section returns at once;
        /// CrossSectionType Custom with CxDataType TRAPEZOIDAL checks four dimensions; Custom with
        /// any other CxDataType checks irregular station/elevation rows; any non-Custom type checks
        /// the referenced catalog conduit. For example, a Custom node whose CxDataType is not
        /// TRAPEZOIDAL and that has two rows gets only the missing-curve notification.
        /// </summary>
        public static void ValidateCrossSectionData(bool isCalculating, int elementID, int scenarioID, 
            IDomainDataSet domainDataSet, IList userNotifications, IDictionary numericFormatterMap)
        {
            // The element type is looked up from the id, so one routine serves both cross-section
            // nodes and headwalls, each through its own element manager.
            int domainElementType = domainDataSet.DomainElementTypeID(elementID);
            IDomainElementManager domainEleManager = domainDataSet.DomainElementManager(domainElementType);

            //check if headwall without cross section exists.
            IField hasCrossSecField = null;
            // Only headwalls carry the has-cross-section flag; when it is false no geometry
            // notification is produced for that headwall.
            if (domainElementType == (int)DomainElementType.HEADWALL_LABEL)
            {
                hasCrossSecField = domainEleManager.DomainElementField(
                    "Physical_HeadwallHasCrossSection", "Physical");
                if ((bool)hasCrossSecField.GetValue(elementID) == false) return;
            }

            //Field objects for channel, irregular and catalog pipe connection.
            IField crossSecTypeField = domainEleManager.DomainElementField("CrossSectionType", "Physical");
            IField cxDataType = domainEleManager.DomainElementField("CxDataType", "Physical");
            // Read before branching although only the Custom branch uses it.
            CxDataTypeEnum cxType = (CxDataTypeEnum)cxDataType.GetValue(elementID);

            int crossSectionType = (int)crossSecTypeField.GetValue(elementID);
            // Any value other than Custom falls to the catalog branch below.
            if (crossSectionType == (int)CrossSectionTypeEnum.Custom)
            {
                // Every CxDataType other than TRAPEZOIDAL is handled as an irregular section.
                if (cxType == CxDataTypeEnum.TRAPEZOIDAL)
                {
                    //trapezoid data.
                    IUnitizedField bottomWidthField = (IUnitizedField)domainEleManager.DomainElementField(
                        "TrapizoidalCxType_CxBottomWidth", "Physical");
                    IUnitizedField channelDepthField = (IUnitizedField)domainEleManager.DomainElementField(
                        "TrapizoidalCxType_CxChannelDepth", "Physical");
                    IUnitizedField lSlopeField = (IUnitizedField)domainEleManager.DomainElementField(
                        "TrapizoidalCxType_CxLeftSideSlope", "Physical");
                    IUnitizedField rSlopeField = (IUnitizedField)domainEleManager.DomainElementField(
                        "TrapizoidalCxType_CxRightSideSlope", "Physical");
                    
                    // No working unit is forced here, unlike the irregular branch, so the values
                    // come back in whatever working unit the fields already have.
                    double bottomWidth = bottomWidthField.GetDoubleValue(elementID);
                    double channelDepth = channelDepthField.GetDoubleValue(elementID);
                    double lWidth = lSlopeField.GetDoubleValue(elementID);
                    double rWidth = rSlopeField.GetDoubleValue(elementID);

                    LinkValidation.ValidateTrapezoidalCrossSectionData(
                        scenarioID, elementID, (DomainElementType)domainElementType, 
                        bottomWidth, channelDepth, lWidth, rWidth, userNotifications, 
                        numericFormatterMap, isCalculating);
                }
                else //irregular section
                {
                    IField crosssectIrregularCollectionField = domainEleManager.DomainElementField(
                        "IrregularChannelCollection", "Physical");
                    ICollectionFieldListManager collectionList = (ICollectionFieldListManager)crosssectIrregularCollectionField.GetValue(elementID);
                    // Fewer than three rows gives one missing-curve notification and skips the
                    // other irregular checks; with exactly three or more, all three checks below
                    // run.
                    if (collectionList.Count < 3)
                    {
                        LinkValidation.CreateNoStationElevationCurveNotification(scenarioID, elementID, userNotifications, isCalculating);
                    }
                    else
                    {
                        int count = collectionList.Count;
                        IField collectionStationField = collectionList.Field("IrregularChannelCollection_Station");
                        IField collectionElevationField = collectionList.Field("IrregularChannelCollection_Elevation");
                        //force conversion to dbbase unit. metres
                        ((IUnitizedField)collectionStationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                        ((IUnitizedField)collectionElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                        //return genetic type
                        IDictionary stationHashTable = collectionStationField.GetValues();
                        // Each field returns its own dictionary of row values, and
                        // ValidationUtility turns each one into a separate array of doubles.
                        IDictionary elevationHashTable = collectionElevationField.GetValues();
                        double[] stations = ValidationUtility.GetValuesFromHashtable(stationHashTable);
                        double[] elevations = ValidationUtility.GetValuesFromHashtable(elevationHashTable);

                        // All three checks run independently, so one irregular section can produce
                        // several notifications: stations go only to the order check, elevations
                        // only to the area and elevation checks.
                        LinkValidation.ValidateIrregularChannelStationOrder(
                            scenarioID, elementID, stations, (DomainElementType)domainElementType, userNotifications,
                            numericFormatterMap, isCalculating);

                        LinkValidation.ValidateIrregularChannelHasCrossSectionArea(
                            scenarioID, elementID, elevations, userNotifications, isCalculating);

                        LinkValidation.ValidateIrregularChannelsElevationValues(scenarioID, elementID, elevations, userNotifications, isCalculating);
                    }
                }
            }
            else //custom catalog
            {
                // Catalog branch: the node refers to a catalog conduit by id and, for trapezoidal
                // catalogs, to one class-size row by its Guid string.
                IField catalogConduitField = domainEleManager.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical");
                object catalogPipeId = catalogConduitField.GetValue(elementID);
                IField classSizeField = domainEleManager.DomainElementField("CatalogCrossSectionType_CatalogConduitSIze", "Physical");
                string classSize = (string)classSizeField.GetValue(elementID);

                int catalogPipeIdNum;
                // A missing conduit reference becomes 0, which the existence check below reports
                // as a missing catalog; e.g. a node with no catalog chosen yields exactly that
                // notification.
                if (catalogPipeId == null)
                    catalogPipeIdNum = 0;
                else
                    catalogPipeIdNum = (int)catalogPipeId;

                //Catalog Pipe(catalog conduit id) probably does not exist.
                ValidateIfCrossSectionNodeReferencedPipeCatalogExist(scenarioID, domainDataSet, elementID, 
                    catalogPipeIdNum, classSize, userNotifications, isCalculating);
                // The existence check's result is not used for control flow here; the shape checks
                // are guarded separately by this test and by the Exists test below.
                if (catalogPipeId != null && catalogPipeId is int)
                {
                    // Catalog-conduit manager, used for the shape field and passed on to
                    // WriteIrregularChannel for the irregular case.
                    ISupportElementManager catalogConduitManager = domainDataSet.SupportElementManager((int)DomainElementType.CATALOG_CONDUIT_LABEL);

                    if (domainDataSet.Exists(catalogPipeIdNum))
                    {
                        IField conduitShapeField = catalogConduitManager.SupportElementField("CatalogConduitShape");
                        // Trapezoidal catalogs keep their dimensions per class size, so the node's
                        // class-size Guid is used to find the matching row.
                        if ((CatalogConduitShapeEnum)conduitShapeField.GetValue(catalogPipeIdNum) == CatalogConduitShapeEnum.ctTRAPEZOIDAL)
                        {
                            IField classSizeCollectionField = domainDataSet.FieldManager.SupportElementField("ClassSizeCollection",
                                "CatalogConduit");
                            ICollectionFieldListManager classSizeCollectionList = (ICollectionFieldListManager)classSizeCollectionField.GetValue(catalogPipeIdNum);
                            IField classSizeGuidField = classSizeCollectionList.Field("ClassSizeCollection_Guid");
                            FilterContextCollection filters = new FilterContextCollection();
                            filters.Add(classSizeGuidField, ComparisonOperator.EqualTo, classSize);
                            SortContextCollection sorts = new SortContextCollection();
                            // An empty sort collection leaves the selection in the manager's own
                            // order; the filter keeps rows whose Guid equals the node's class
                            // size.
                            HmIDCollection classSizeIdList = (HmIDCollection)((ISelectableManager)classSizeCollectionList).SelectElementIDs(sorts, filters);
                            // With no matching row the geometry check is skipped; the existence
                            // check above has already reported that case.
                            if (classSizeIdList.Count > 0)
                            {
                                //get the id number of class size and use it to select value.
                                int classSizeId = classSizeIdList[0];
                                IUnitizedField bottomWidthField = classSizeCollectionList.Field("ClassSizeCollection_BottomWidth") as IUnitizedField;
                                // The catalog's Rise value is the one passed as the channel depth.
                                IUnitizedField channelDepthField = classSizeCollectionList.Field("ClassSizeCollection_Rise") as IUnitizedField;
                                IUnitizedField lSlopeField = classSizeCollectionList.Field("ClassSizeCollection_LeftSideSlope") as IUnitizedField;
                                IUnitizedField rSlopeField = classSizeCollectionList.Field("ClassSizeCollection_RightSideSlope") as IUnitizedField;

                                LinkValidation.ValidateTrapezoidalCrossSectionData(
                                    scenarioID, elementID, (DomainElementType)domainElementType, 
                                    bottomWidthField.GetDoubleValue(classSizeId), channelDepthField.GetDoubleValue(classSizeId),
                                    lSlopeField.GetDoubleValue(classSizeId), rSlopeField.GetDoubleValue(classSizeId),
                                    userNotifications, numericFormatterMap, false);
                            }
                        }
                        else if ((CatalogConduitShapeEnum)conduitShapeField.GetValue(catalogPipeIdNum) == CatalogConduitShapeEnum.ctIRREGULAR)
                        {
                            // Irregular catalog conduits hold their own station/elevation rows, so
                            // those rows are read from the conduit rather than from the node.
                            WriteIrregularChannel(catalogConduitManager, elementID
                                , catalogPipeIdNum, scenarioID, userNotifications, numericFormatterMap, isCalculating);
                        }
                    }
                }
            }    
        }

        /// <summary>
        /// Validate the irregular channel stations and elevations defined in the catalog conduit.
        /// </summary>
        private static void WriteIrregularChannel(ISupportElementManager catalogConduitManager,
            int domainElementID, int supportElementID, int scenarioID, IList userNotifications, 
            IDictionary numericFormatterMap, bool isCalculating)
        {
            
            IField irregularChannelsField = catalogConduitManager.SupportElementField(
                "IrregularChannelCollection");
            // Rows are read with the catalog conduit's id, not the node's id.
            ICollectionFieldListManager irregularChannelCollectionList = (ICollectionFieldListManager)irregularChannelsField.GetValue(supportElementID);

            //Add stations validation here cause irregular channel definition comes from catalog.
            if (irregularChannelCollectionList.Count < 3)
            {
                // Same three-row minimum as the custom irregular branch; with fewer rows only this
                // notification is added, keyed by the catalog conduit id.
                LinkValidation.CreateNoStationElevationCurveNotification(scenarioID, supportElementID, userNotifications, false);
            }
            else
            {
                //get stations and elevations
                ICollectionFieldListManager elevDataCollectionList = irregularChannelCollectionList;
                int count = elevDataCollectionList.Count;
                IField stationField = elevDataCollectionList.Field("IrregularChannelCollection_Station");
                IField elevationField = elevDataCollectionList.Field("IrregularChannelCollection_Elevation");
                //force conversion to dbbase unit. metres
                ((IUnitizedField)stationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                ((IUnitizedField)elevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                //return genetic type
                IDictionary stationHashTable = stationField.GetValues();
                // Both fields were switched to metres above before these values are read.
                IDictionary elevationHashTable = elevationField.GetValues();
                double[] stations = ValidationUtility.GetValuesFromHashtable(stationHashTable);
                double[] elevations = ValidationUtility.GetValuesFromHashtable(elevationHashTable);

                // The element type comes from the node id, while the checks below are given the
                // catalog conduit id as the element.
                int domainElementType = catalogConduitManager.DomainDataSet.DomainElementTypeID(domainElementID);
                LinkValidation.ValidateIrregularChannelStationOrder(
                        scenarioID, supportElementID, stations, (DomainElementType)domainElementType, userNotifications,
                        numericFormatterMap, isCalculating);

                LinkValidation.ValidateIrregularChannelHasCrossSectionArea(
                            scenarioID, supportElementID, elevations, userNotifications, isCalculating);

                LinkValidation.ValidateIrregularChannelsElevationValues(scenarioID, supportElementID, elevations, userNotifications, isCalculating);
            }
        }

        /// <summary>
        /// Picks one roughness check by the node's stored roughness type; a type without a case
        /// below produces no roughness notification.
        /// </summary>
        private void ValidateManningNumbers()
        {
            int domainElementType = NetworkInput.DomainDataSet.DomainElementTypeID(id);
            IDomainElementManager domainEleManager = NetworkInput.DomainDataSet.DomainElementManager(domainElementType);
            IField roughnessTypeField = domainEleManager.DomainElementField(
                "RoughnessType", "Physical");
            // The stored value is cast straight to the enum, and only the five listed types lead
            // to a check.
            switch ((RoughnessTypeEnum)roughnessTypeField.GetValue(id))
            {
                case RoughnessTypeEnum.SINGLE_MANNING_TYPE:
                    ValidateSingleManningType();
                    break;
                case RoughnessTypeEnum.NDEPTH_TYPE:
                    ValidateNdepthType();
                    break;
                case RoughnessTypeEnum.NFLOW_TYPE:
                    ValidateNflowType();
                    break;
                case RoughnessTypeEnum.HORIZSEGMENT_TYPE:
                    ValidateHorizontalSegmentType();
                    break;
                case RoughnessTypeEnum.OVERBANK_CHANNEL_TYPE:
                    ValidateOverBankChannelType();
                    break;
            }
        }

        /// <summary>
        /// Reads the single Manning N stored on the node and passes it to LinkValidation with the
        /// calculating flag false.
        /// </summary>
        private void ValidateSingleManningType()
        {
            int domainElementType = NetworkInput.DomainDataSet.DomainElementTypeID(id);
            IDomainElementManager domainEleManager = NetworkInput.DomainDataSet.DomainElementManager(domainElementType);
            IField singleManningNField = domainEleManager.DomainElementField(
                "Physical_ManningsN", "Physical");
            IUnitizedField manningNField = singleManningNField as IUnitizedField;
            LinkValidation.ValidateManningN(this.scenarioId, id, manningNField.GetDoubleValue(id),
                base.UserNotifications, false);
        }

        /// <summary>
        /// A depth-based roughness curve needs at least two rows; e.g. one row gives only the
        /// missing-curve notification, while two or more send both columns to LinkValidation.
        /// </summary>
        private void ValidateNdepthType()
        {
            int domainElementType = NetworkInput.DomainDataSet.DomainElementTypeID(id);
            IDomainElementManager domainEleManager = NetworkInput.DomainDataSet.DomainElementManager(domainElementType);
            IField ndepthCollectionField = domainEleManager.DomainElementField(
                "RoughnessDepthCurve", "Physical");
            ICollectionFieldListManager ndepthCollectionList = (ICollectionFieldListManager)ndepthCollectionField.GetValue(this.id);
            int count = ndepthCollectionList.Count;
            if (count < 2)
            {
                LinkValidation.CreateNoManningNDepthCurveNotification(this.scenarioId, this.id,
                        base.UserNotifications, false);
            }
            else
            {
                //get value
                IField depthField = ndepthCollectionList.Field("RoughnessDepthCurve_Depth");
                //convert to default unit: metres
                ((IUnitizedField)depthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                // Only the depth column is forced to metres; Manning N values are read as stored.
                IField nManningField = ndepthCollectionList.Field("RoughnessDepthCurve_ManningsN");
                IDictionary depthHashTable = depthField.GetValues();
                IDictionary nManningHashTable = nManningField.GetValues();
                double[] depths = ValidationUtility.GetValuesFromHashtable(depthHashTable);
                double[] nManning = ValidationUtility.GetValuesFromHashtable(nManningHashTable);
                // The element type is passed as the fixed cross-section node type here, whereas
                // the flow-based check passes the looked-up type.
                LinkValidation.ValidateDepthManningType(this.scenarioId, this.id, depths, nManning
                    , DomainElementType.CROSS_SECTION_NODE_LABEL,  inputData, base.UserNotifications, base.NumericFormatterMap, false);
            }
        }

        /// <summary>
        /// Same two-row rule as the depth curve; with two or more rows flows are read in cubic
        /// metres per second and sent with the Manning N column to LinkValidation.
        /// </summary>
        private void ValidateNflowType()
        {
            int domainElementType = NetworkInput.DomainDataSet.DomainElementTypeID(id);
            IDomainElementManager domainEleManager = NetworkInput.DomainDataSet.DomainElementManager(domainElementType);
            IField nFlowCollectionField = domainEleManager.DomainElementField(
                "RoughnessFlowCurve", "Physical");
            ICollectionFieldListManager nFlowCollectionList = (ICollectionFieldListManager)nFlowCollectionField.GetValue(this.id);
            int count = nFlowCollectionList.Count;
            //get value
            if (count < 2)
            {
                LinkValidation.CreateNoManningNFlowCurveNotification(this.scenarioId, this.id,
                    base.UserNotifications, false);
            }
            else
            {
                IField flowField = nFlowCollectionList.Field("RoughnessFlowCurve_Flow");
                IField nManningField = nFlowCollectionList.Field("RoughnessFlowCurve_ManningsN");
                //convert to default unit: cubic metres per second
                ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicMetersPerSecond;
                IDictionary flowHashTable = flowField.GetValues();
                IDictionary nManningHashTable = nManningField.GetValues();
                double[] flows = ValidationUtility.GetValuesFromHashtable(flowHashTable);
                double[] nManning = ValidationUtility.GetValuesFromHashtable(nManningHashTable);
                // Flows and Manning N values go in as separate arrays taken from their own fields.
                LinkValidation.ValidateFlowManningType(this.scenarioId, this.id, flows, nManning, (DomainElementType)domainElementType,
                    inputData, base.UserNotifications, base.NumericFormatterMap, false);
            }
        }


        /// <summary>
        /// Horizontal-segment roughness does not apply to a trapezoidal section, which gives one
        /// error; an irregular section is checked only with three or more rows, e.g. two rows here
        /// add nothing, since the geometry check already reports fewer than three rows.
        /// </summary>
        private void ValidateHorizontalSegmentType()
        {
            int domainElementType = NetworkInput.DomainDataSet.DomainElementTypeID(id);
            IDomainElementManager domainEleManager = NetworkInput.DomainDataSet.DomainElementManager(domainElementType);
            IField cxDataType = domainEleManager.DomainElementField(
                "CxDataType", "Physical");
            CxDataTypeEnum cxType = (CxDataTypeEnum)cxDataType.GetValue(id);
            if (cxType == CxDataTypeEnum.TRAPEZOIDAL)
            {
                CrossSectionNodeValidation.CreateTrapezoidalShapeHasHorizontalSegmentManningNotification(this.scenarioId, this.id,
                    base.UserNotifications, false);
            }
            else
            {
                IField irregularChannelCollectionField = domainEleManager.DomainElementField(
                    "IrregularChannelCollection"
                    , "Physical");
                ICollectionFieldListManager irregularChannelCollectionList = (ICollectionFieldListManager)irregularChannelCollectionField.GetValue(id);
                
                if (irregularChannelCollectionList.Count > 2)
                {
                    ICollectionFieldListManager elevDataCollectionList = irregularChannelCollectionList;
                    int count = elevDataCollectionList.Count;
                    IField manningNField = elevDataCollectionList.Field("IrregularChannelCollection_ManningsN");
                    // Despite the variable name, this dictionary holds the per-row Manning N
                    // values.
                    IDictionary stationHashTable = manningNField.GetValues();
                    double[] mannings = ValidationUtility.GetValuesFromHashtable(stationHashTable);

                    LinkValidation.ValidateHorizontalSegmentManningStationMannings(scenarioId, id, mannings, (DomainElementType)domainElementType, 
                        inputData, base.UserNotifications, base.NumericFormatterMap, false);
                }
            }
        }

        /// <summary>
        /// A trapezoidal section gets the not-applicable error, an irregular section with more than
        /// three stations has its bank stations checked, and in both cases the three overbank
        /// Manning N values are then checked.
        /// </summary>
        private void ValidateOverBankChannelType()
        {
            int domainElementType = NetworkInput.DomainDataSet.DomainElementTypeID(id);
            IDomainElementManager domainEleManager = NetworkInput.DomainDataSet.DomainElementManager(domainElementType);
            IField cxDataType = domainEleManager.DomainElementField(
                "CxDataType", "Physical");
            CxDataTypeEnum cxType = (CxDataTypeEnum)cxDataType.GetValue(id);
            if (cxType == CxDataTypeEnum.TRAPEZOIDAL)
            {
                CrossSectionNodeValidation.CreateTrapezoidalShapeHasOverBankManningNotification(this.scenarioId, this.id,
                    base.UserNotifications, false);
            }
            else 
            {
                IField irregularChannelCollectionField = domainEleManager.DomainElementField(
                    "IrregularChannelCollection", "Physical");
                ICollectionFieldListManager irregularChannelCollectionList = (ICollectionFieldListManager)irregularChannelCollectionField.GetValue(id);
                IField collectionStationField = irregularChannelCollectionList.Field("IrregularChannelCollection_Station");
                // Stations are read without forcing a working unit, and the array is compared
                // directly with the bank station values below.
                double[] stations = ValidationUtility.GetValuesFromHashtable(collectionStationField.GetValues());
                // The bank stations are checked only when the channel has more than three
                // stations.
                if (stations != null && stations.Length > 3)
                {
                    IUnitizedField leftBankStation = domainEleManager.DomainElementField(
                        "IrregularChannelType_LeftBankStation", "Physical") as IUnitizedField;
                    IUnitizedField rightBankStation = domainEleManager.DomainElementField(
                        "IrregularChannelType_RightBankStation", "Physical") as IUnitizedField;
                    double lBankStation = leftBankStation.GetDoubleValue(id);
                    double rBankStation = rightBankStation.GetDoubleValue(id);
                    int position;
                    // A bank station must equal one of the stored stations; e.g. stations 0, 5,
                    // 10, 15 with a left bank of 4 gives the left-bank notification. The position
                    // output is not used, and the second call overwrites it.
                    bool leftExist = ValidationUtility.CheckIfArrayContainsValue(stations, lBankStation, out position);
                    bool rightExist = ValidationUtility.CheckIfArrayContainsValue(stations, rBankStation, out position);
                    if (!leftExist) LinkValidation.CreateLeftBankStationNotExistNotification(this.scenarioId, id,
                        lBankStation, base.UserNotifications, base.NumericFormatterMap);
                    if (!rightExist) LinkValidation.CreateRightBankStationNotExistNotification(this.scenarioId, id, 
                        rBankStation, base.UserNotifications, base.NumericFormatterMap);
                 }
            }
            // Runs after either branch, so a trapezoidal section also has its three Manning N
            // values checked.
            IUnitizedField leftManningN = domainEleManager.DomainElementField(
                "BankChannelType_LeftManningsN", "Physical") as IUnitizedField;
            IUnitizedField rightManningN = domainEleManager.DomainElementField(
                "BankChannelType_RightManningsN", "Physical") as IUnitizedField;
            IUnitizedField channelManningN = domainEleManager.DomainElementField(
                "BankChannelType_ChannelManningsN", "Physical") as IUnitizedField;
            double leftNValue = leftManningN.GetDoubleValue(id);
            double rightNValue = rightManningN.GetDoubleValue(id);
            double channelNValue = channelManningN.GetDoubleValue(id);
            LinkValidation.ValidateOverbankChannelMannings(this.scenarioId, this.id, leftNValue, rightNValue, channelNValue,
                base.UserNotifications, false);
        }

        /// <summary>
        /// The inflow list is checked only when the stored count is above zero; a count of zero
        /// adds no inflow notification.
        /// </summary>
        private void ValidateInflow()
        {
            if ((int)InflowCountField.GetValue(this.id) > 0)
            {
                // Comes through the cached element property, which loads the element for the
                // current id.
                ICollectionFieldListManager inflowCollectionList = CrossSectionNodeElement.InflowList;
                // The calculating flag is passed as false, so inflow problems are reported into
                // the notification list.
                this.InflowValidation.Validate(this.scenarioId,
                    (IInflowListCollectionField)networkinput.DomainDataSet.CrossSectionNodeElementManager.InflowListField,
                    inflowCollectionList, DomainElementType.CROSS_SECTION_NODE_LABEL, this.id, inputData, 
                    base.UserNotifications, base.NumericFormatterMap, false);
            }
        }

        /// <summary>
        /// Created lazily and then kept for every node this instance validates.
        /// </summary>
        protected virtual InflowValidation InflowValidation
        {
            get
            {
                if (this.inflowValidate == null)
                    this.inflowValidate = new InflowValidation();
                return this.inflowValidate;
            }
        }

        /// <summary>
        /// The field object is looked up once per instance; the count itself is read per node in
        /// ValidateInflow.
        /// </summary>
        protected IField InflowCountField
        {
            get
            {
                if (inflowCountField == null)
                    this.inflowCountField = this.NetworkInput.DomainDataSet.CrossSectionNodeElementManager.DomainElementField(
                        "InflowListCount",
                        "InfiltrationAndInflow");
                return this.inflowCountField;
            }
        }


        /// <summary>
        /// For each active conduit, raises an error when both end nodes are transition-type nodes
        /// of different types; e.g. a cross-section node at one end and a sag collector at the
        /// other is an error, while cross-section nodes at both ends are skipped. Notifications go
        /// through userNotificationManager, and with inCalculation set the first error throws, so
        /// later conduits are not checked.
        /// </summary>
        public static void ValidateEndNodesOfEachConduitAreNotBothTransitions(int scenarioId, DomainNetworkElementInput networkinput, Calculations.Dynamic.InputCreator.InputData inputData, IUserNotificationManager userNotificationManager, IDictionary numericFormatterMap, bool inCalculation)
        {
            HmIDCollection conduitIds = networkinput.DomainDataSet.ConduitElementManager.ElementIDs();
            for (int i = 0; i < conduitIds.Count; i++)
            {
                int uid = conduitIds[i];
                // Inactive conduits are ignored entirely.
                if (!networkinput.BaseLinkInput().HMIActiveTopologyIsActive(uid))
                    continue;
                int startNode = networkinput.ChannelElementInput().HMITopologyStartNodeID(uid);
                int endNode = networkinput.ChannelElementInput().HMITopologyStopNodeID(uid);
                if (IsEndNodeATransition(startNode, networkinput, inputData) && IsEndNodeATransition(endNode, networkinput, inputData))
                {
                    // Two transition nodes of the same type are allowed, so the conduit is
                    // skipped.
                    if (inputData.GetDomainElementType(startNode) == inputData.GetDomainElementType(endNode))
                        continue;
                    IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                    MessageKeys.CONDUIT_VALIDATE_BOTH_ENDS_TRANSITION.ToString(),
                    "HydraulicsValidationSource", uid, string.Empty,
                    scenarioId);
                    // The notification is recorded before the optional throw, so it is kept even
                    // when the exception ends the loop.
                    userNotificationManager.AddRange(new IUserNotification[] { notification });
                    if (inCalculation)
                        throw new Calculations.Dynamic.InputCreator.ValidationException(TextManager.Current[notification.MessageKey]);
                }

            }
        }

        /// <summary>
        /// An inactive node never counts as a transition; active nodes count only for the three
        /// listed types.
        /// </summary>
        private static bool IsEndNodeATransition(int nodeID, DomainNetworkElementInput networkinput, Calculations.Dynamic.InputCreator.InputData inputData)
        {
            if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(nodeID))
                return false;
            DomainElementType type = inputData.GetDomainElementType(nodeID);
            switch (type)
            {
                case DomainElementType.CROSS_SECTION_NODE_LABEL:
                case DomainElementType.SAG_COLLECTOR_CONFIGURED_NODE_LABEL:
                case DomainElementType.SAG_COLLECTOR_CONFIGURED_WITH_INLINE_STRUCTS_NODE_LABEL:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Two passes: first collect every active cross-section node that is an endpoint of an
        /// active channel, then report every active cross-section node missing from that set. For
        /// example, a node whose only channel is inactive gets the error.
        /// </summary>
        public static void ValidateAtLeastOneChannelConnectedCrossSectionNode(int scenarioId, DomainNetworkElementInput networkinput, Calculations.Dynamic.InputCreator.InputData inputData, IUserNotificationManager userNotificationManager, IDictionary numericFormatterMap, bool inCalculation)
        {
            HmIDCollection nodeIds = networkinput.DomainDataSet.CrossSectionNodeElementManager.ElementIDs();
            // Contains is checked before Add, so each node appears once even when it ends several
            // channels.
            ArrayList connectedNodes = new ArrayList();
            HmIDCollection channelIds = networkinput.DomainDataSet.ChannelElementManager.ElementIDs();
            for (int i = 0; i < channelIds.Count; i++)
            {
                int uid = channelIds[i];
                if (!networkinput.BaseLinkInput().HMIActiveTopologyIsActive(uid))
                    continue;
                int startNode = networkinput.ChannelElementInput().HMITopologyStartNodeID(uid);
                int endNode = networkinput.ChannelElementInput().HMITopologyStopNodeID(uid);

                if (inputData.GetDomainElementType(startNode) == DomainElementType.CROSS_SECTION_NODE_LABEL)
                {
                    // The node's own activity is checked too, so an inactive node never enters the
                    // set.
                    if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(startNode))
                    {
                        if (!connectedNodes.Contains(startNode))
                            connectedNodes.Add(startNode);
                    }
                }
                
                if (inputData.GetDomainElementType(endNode) == DomainElementType.CROSS_SECTION_NODE_LABEL)
                {            
                    if (networkinput.BaseNodeInput().HMIActiveTopologyIsActive(endNode))
                    {
                        if (!connectedNodes.Contains(endNode))
                            connectedNodes.Add(endNode);
                    }
                }
            }
                    
            // Second pass over all cross-section nodes; inactive ones are skipped and cannot be
            // reported.
            for(int i = 0; i < nodeIds.Count; i++)
            {
                int uid = nodeIds[i];

                if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(uid))
                    continue;
                if (!connectedNodes.Contains(uid))
                {
                    IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                        (MessageKeys.CROSSSECTIONNODE_ONE_CHANNEL_MATCH).ToString(),
                        "HydraulicsValidationSource", uid, string.Empty,
                       scenarioId);
                    userNotificationManager.AddRange(new IUserNotification[] { notification });
                    // With inCalculation set, the first unconnected node throws after its
                    // notification has been added, and the remaining nodes are not checked.
                    if (inCalculation)
                        throw new Calculations.Dynamic.InputCreator.ValidationException(TextManager.Current[notification.MessageKey]);
                }
            }
        }

        /// <summary>
        /// Builds one error for a trapezoidal section that uses horizontal-segment roughness, adds
        /// it to the list and throws only when inCalculation is true.
        /// </summary>
        public static void CreateTrapezoidalShapeHasHorizontalSegmentManningNotification(int scenarioId, int crossSectionId,
        IList userNotificationList, bool inCalculation)
        {
            IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                MessageKeys.CHANNEL_VALIDATE_HORIZ_SEGMENT_MANNING_N_NOT_APPLIED_TO_TRAPEZOIDAL_CHANNEL.ToString(),
                "HydraulicsValidationSource", crossSectionId, (36156).ToString(System.Globalization.CultureInfo.InvariantCulture), scenarioId);
            userNotificationList.Add(notification);
            if (inCalculation)
                throw new Calculations.Dynamic.InputCreator.ValidationException(TextManager.Current[notification.MessageKey]);
        }

        /// <summary>
        /// Same pattern as the horizontal-segment helper, with an empty fourth text argument and
        /// the overbank message key.
        /// </summary>
        public static void CreateTrapezoidalShapeHasOverBankManningNotification(int scenarioId, int crossSectionId,
            IList userNotificationList, bool inCalculation)
        {
            IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                MessageKeys.CHANNEL_VALIDATE_OVERBANK_CHANNEL_MANNING_N_NOT_APPLIED_TO_TRAPEZOIDAL_CHANNEL.ToString(),
                "HydraulicsValidationSource", crossSectionId, String.Empty, scenarioId);
            userNotificationList.Add(notification);
            if (inCalculation)
                throw new Calculations.Dynamic.InputCreator.ValidationException(TextManager.Current[notification.MessageKey]);
        }

        /// <summary>
        /// Validate if catalog pipe(catalogConduitID) exist in catalog conduit support element with
        /// class size defined as a filter.
        /// </summary>
        /// <returns>false if the catalog pipe or its class size is missing; otherwise true.</returns>
        public static bool ValidateIfCrossSectionNodeReferencedPipeCatalogExist(int scenarioId, IDomainDataSet domainDataSet, int crossSecNodeId,
            int catalogPipeId, string classSize, IList userNotificationList, bool inCalculation)
        {
            // Both the missing-conduit and the class-size failures below use the same message key.
            ISupportElementManager catalogConduitManager = domainDataSet.SupportElementManager((int)DomainElementType.CATALOG_CONDUIT_LABEL);
            // An id of 0 (also what a null reference becomes in the caller) or an id unknown to
            // the catalog manager gives the error and returns false.
            if (catalogPipeId == 0 || !catalogConduitManager.Exists(catalogPipeId))
            {
                IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                    MessageKeys.CROSSSECTIONNODE_NO_CIRCULAR_PIPE_CATALOG.ToString(),
                    "HydraulicsValidationSource", crossSecNodeId, String.Empty, scenarioId);
                userNotificationList.Add(notification);
                if (inCalculation)
                    throw new Calculations.Dynamic.InputCreator.ValidationException(TextManager.Current[notification.MessageKey]);
                return false;
            }

            // Any positive id reaching this point is known to exist, so for positive ids only the
            // trapezoidal class-size rule remains.
            if (catalogPipeId > 0 && catalogConduitManager.Exists(catalogPipeId))
            {
                IField conduitShapeField = domainDataSet.FieldManager.SupportElementField("CatalogConduitShape",
                    "CatalogConduit");
                // Only trapezoidal catalogs are tied to a class size; other shapes return true
                // here without a class-size check.
                if ((CatalogConduitShapeEnum)conduitShapeField.GetValue(catalogPipeId) == CatalogConduitShapeEnum.ctTRAPEZOIDAL)
                {
                    IField classSizeCollectionField = domainDataSet.FieldManager.SupportElementField("ClassSizeCollection",
                        "CatalogConduit");
                    ICollectionFieldListManager classSizeCollectionList = (ICollectionFieldListManager)classSizeCollectionField.GetValue(catalogPipeId);
                    IField classSizeGuidField = classSizeCollectionList.Field("ClassSizeCollection_Guid");
                    FilterContextCollection filters = new FilterContextCollection();
                    filters.Add(classSizeGuidField, ComparisonOperator.EqualTo, classSize);
                    SortContextCollection sorts = new SortContextCollection();
                    HmIDCollection classSizeIdList = (HmIDCollection)((ISelectableManager)classSizeCollectionList).SelectElementIDs(sorts, filters);
                    // Exactly one row must match the class-size Guid; e.g. zero matches or two
                    // matches both give the error and return false.
                    if (classSizeIdList == null || classSizeIdList.Count != 1)
                    {
                        IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                            MessageKeys.CROSSSECTIONNODE_NO_CIRCULAR_PIPE_CATALOG.ToString(),
                            "HydraulicsValidationSource", crossSecNodeId, String.Empty, scenarioId);
                        userNotificationList.Add(notification);
                        if (inCalculation)
                            throw new Calculations.Dynamic.InputCreator.ValidationException(TextManager.Current[notification.MessageKey]);
                        return false;
                    }
                }
            }
            return true;

        }


    }
}
