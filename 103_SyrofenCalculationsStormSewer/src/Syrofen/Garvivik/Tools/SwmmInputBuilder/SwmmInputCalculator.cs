/*
 * Works out bottom and top elevations for network nodes, the rise and span of closed conduits, and
 * unit conversions for the coefficients of storage and outlet power functions. All members are
 * static and share no fields. GetTopAndBottomOfNode looks up a node's element type and hands the
 * element to a per-type helper. Pond and cross-section helpers end in GetTopAndBottomOfCurve,
 * which scans one column of a table for its minimum and maximum. An outfall tied to another
 * element calls back into GetTopAndBottomOfNode for that element, and the conversion methods read
 * units from the shared UnitConversionManager.Current.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using UnitConversionManager = Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class SwmmInputCalculator
    {
        /// <summary>
        /// Get the (unreferenced) bottom and top elevation of the node.
        /// </summary>
        /// <param name="nodeID"></param>
        /// <param name="dataSet"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        public static void GetTopAndBottomOfNode(int nodeID, IDomainDataSet dataSet, out double bottom, out double top)
        {
            // The node's type ID from the data set picks both the manager used to fetch the
            // element and the switch branch below.
            DomainElementType elementType = (DomainElementType) dataSet.DomainElementTypeID(nodeID);
            // The `as` cast gives null if the manager returns something else, and the helpers
            // below then throw on first use of el.
            IDomainElement el = dataSet.DomainElementManager((int)elementType).Element(nodeID) as IDomainElement;
            switch (elementType)
            {
                case DomainElementType.ManholeElementManager:
                    GetTopAndBottomOfGravityNode(el, out bottom, out top);
                    break;
                case DomainElementType.CatchBasinElementManager:
                    GetTopAndBottomOfGravityNode(el, out bottom, out top);
                    break;
                case DomainElementType.PondElementManager:
                    GetTopAndBottomOfPond(el, out bottom, out top);
                    break;
                case DomainElementType.OutfallElementManager:
                    // Outfalls are resolved from the ID and data set, not from el, because a
                    // boundary-element outfall has to look up a second node.
                    GetBottomOfOutfall(nodeID, dataSet, out bottom); //the ground elevation
                    top = bottom; //the weir with length set to zero
                    break;
                case DomainElementType.CrossSectionNodeElementManager:
                    GetTopAndBottomOfCrossSection(el, out bottom, out top);
                    break;
                case DomainElementType.Headwall:
                    GetTopAndBottomOfHeadwall(el, out bottom, out top);
                    break;
                case DomainElementType.PondOutletStructureElementManager:
                    //get upstream pond elevation
                    PondOutletStructureElement ele = el as PondOutletStructureElement;
                    // The structure has no elevations of its own, so it takes the range of the
                    // pond it drains.
                    int id = ele.Physical_UpstreamPondID;
                    // no upstream pond
                    if (id==0)
                    {
                        // An ID of 0 means no upstream pond is linked, so both elevations are
                        // reported as 0.
                        bottom = 0;
                        top = 0;
                        break;
                    }

                    // The pond is fetched by ID from the pond manager and then handled exactly
                    // like a pond node.
                    PondElement pond = dataSet.DomainElementManager((int)DomainElementType.PondElementManager).Element(id) as PondElement;
                    GetTopAndBottomOfPond(pond, out bottom, out top);
                    break;
                case DomainElementType.StandardPumpElementManager:
                    GetTopAndBottomOfPump(el, out bottom, out top);
                    break;
                // Any other element type gets a zero range rather than an error.
                default:
                    bottom = 0;
                    top = 0;
                    break;
            }
        }

        /// <summary>
        /// Pump curves are all referenced.  We only handle the highest (most upstream) or lowest point
        /// here
        /// </summary>
        /// <param name="el"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        //  The minimum pump elevation is the bottom node of the pump.
		//  however, we have to calculate both top and bottom, we set both of them to
		// be node elevation.
        private static void GetTopAndBottomOfPump(IDomainElement el, out double bottom, out double top)
        {
            // If el is not a StandardPumpElement the cast gives null and reading the elevation
            // throws.
            StandardPumpElement pumpEI = el as StandardPumpElement;
            bottom = pumpEI.Physical_NodeElevation;
            top = bottom;
        }

        /// <summary>
        /// Gets the xy graph data for storage function.  Will also be used for outfall stage
        /// discharge curve table
        /// </summary>
        /// <param name="list"></param>
        /// <param name="xFieldName"></param>
        /// <param name="yFieldName"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void GetCurve(ICollectionFieldListManager list, string xFieldName, string yFieldName, out  double[] x, out double[] y)
        {
            IField fieldX;
            IField fieldY;
            // Both columns are looked up by name in the same table, so their values pair up row by
            // row.
            GetCurveFields(list, xFieldName, out fieldX, yFieldName, out fieldY);
            // The row count comes from the x column only, so the y column is expected to have at
            // least as many rows.
            int numRows = fieldX.GetValues().Count;
            x = new double[numRows];
            y = new double[numRows];
            for (int i = 0; i < numRows; i++)
            {
                // Each value is unboxed directly to double, so the columns must hold doubles.
                x[i] = (double)fieldX.GetValue(i);
                y[i] = (double)fieldY.GetValue(i);
            }
        }

        /// <summary>
        /// The x and y fields are looked up by name and returned without any checks.
        /// </summary>
        public static void GetCurveFields(ICollectionFieldListManager list, string xFieldName, out IField xField, string yFieldName, out IField yField)
        {
            xField = list.Field(xFieldName);
            yField = list.Field(yFieldName);
        }

        /// <summary>
        /// Sums every value in the named column and divides by the row count, for example 2, 4 and
        /// 9 give 15 / 3 = 5; an empty column gives 0.0 / 0, which is NaN in C#.
        /// </summary>
        public static double  GetAverage(ICollectionFieldListManager list, string fieldName)
        {
            IField fieldX = list.Field(fieldName);
            double total = 0;
            for (int i = 0; i < fieldX.GetValues().Count; i++)
            {
                total += (double)fieldX.GetValue(i);
            }
            return total/fieldX.GetValues().Count;
        }

        /// <summary>
        /// The outfall's bottom depends on its boundary condition: most types use the outfall's own
        /// ground elevation.
        /// </summary>
        private static void GetBottomOfOutfall(int nodeID, IDomainDataSet dataSet, out double bottom) 
        {
            IModelingElementManager manager = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
            OutfallElement element = manager.Element(nodeID) as OutfallElement;
            BoundaryConditionTypeEnum type = element.BoundaryConditionType;

            switch (type)
            {
                // For each of these boundary types the outfall's ground elevation is the bottom.
                case BoundaryConditionTypeEnum.FreeOutfallType:
                case BoundaryConditionTypeEnum.BoundaryNormalType:
                case BoundaryConditionTypeEnum.UserDefinedTwType:
                case BoundaryConditionTypeEnum.ElevationFlowCurveType:
                case BoundaryConditionTypeEnum.BoundaryTidalType:
                case BoundaryConditionTypeEnum.TimeElevationType:
                    bottom = element.Physical_GroundElevation;
                    return;
                // The boundary is another element, so that element's bottom is used instead of the
                // outfall's ground.
                case BoundaryConditionTypeEnum.BoundaryElementType:
                    BoundaryConditionTypeObject_BoundaryElementType type2 =  (BoundaryConditionTypeObject_BoundaryElementType)
                                                                             element.BoundaryConditionTypeObject();

                    // ID of the element that sets the boundary, read from the outfall's
                    // boundary-condition object.
                    int otherNodeID = type2.BoundaryElementType_ElementID;

                    double top;
                    // Recursive call through the general node lookup; only the bottom is kept and
                    // the top is thrown away.
                    GetTopAndBottomOfNode(otherNodeID, dataSet, out bottom, out top);
                    return;

                // Any unlisted boundary type gives a bottom of 0.
                default:
                    bottom = 0;
                    return;

            }

         
        }

        /// <summary>
        /// Reads the element's table field for the given alternative out of its own type manager,
        /// then finds the range of one column in it.
        /// </summary>
        public static void GetTopAndBottomOfCurve(IDomainElement el, string listAttribute, string alternative, string attribute, out double bottom, out double top)
        {
            // If the field value is not a collection list the `as` cast gives null.
            ICollectionFieldListManager list = (el.Manager.DomainDataSet.DomainElementManager(el.DomainElementTypeID).DomainElementField(listAttribute, alternative).GetValue(el.Id)) as ICollectionFieldListManager;
            GetTopAndBottomOfCurve(list, attribute, out bottom, out top);
        }

        /// <summary>
        /// Returns the smallest and largest value in the named column. For elevations 10, 12 and 8
        /// the loop gives top 12 and bottom 8.
        /// </summary>
        public static void GetTopAndBottomOfCurve(ICollectionFieldListManager list, string attribute, out double bottom, out double top)
        {
            int rowCount = list.Count;

            IField attributeField = list.Field(attribute);

            // An empty table gives both values as 0.
            if (rowCount > 0)
            {

                // Both start at the first row, so a table with one row gives equal top and bottom.
                top = (double)attributeField.GetValue(0);
                bottom = (double)attributeField.GetValue(0);

                // Starts again at row 0, which only compares the first value with itself.
                for (int i = 0; i < rowCount; i++)
                {
                    double temp = (double)attributeField.GetValue(i);

                    // The else-if is enough because a value above the current top can't also be
                    // below the current bottom, since both started from the same value.
                    if (temp > top)
                    {
                        top = temp;
                    }
                    else if (temp < bottom)
                    {
                        bottom = temp;
                    }
                }
            }
            else
            {
                // Empty table: both ends reported as 0.
                top = 0;
                bottom = 0;
            }
        }
        /// <summary>
        /// Used to calsulate bottom and top of gravity node elements (Junction Nodes and Structures)
        /// </summary>
        /// <param name="el"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        private static void GetTopAndBottomOfGravityNode(IDomainElement el, out double bottom, out double top)
        {
            // Bottom is always the invert elevation from the Physical alternative.
            IField attributeField = el.DomainElementField("Physical_InvertElevation", "Physical");
            IField boolField = el.DomainElementField("Physical_SetRimToGroundElevation", "Physical");
            // The flag decides which field is the top: the ground elevation when set, otherwise
            // the rim elevation.
            bool setRimAsGround = (bool)boolField.GetValue(el.Id);
            IField topField;
            if (setRimAsGround)
            {
                topField = el.DomainElementField("Physical_GroundElevation", "Physical");
            }
            else
            {
                topField = el.DomainElementField("Physical_RimElevation", "Physical");
            }
            // Both values are unboxed straight to double from the element's own ID.
            bottom = (double)attributeField.GetValue(el.Id);
            top = (double)topField.GetValue(el.Id);
        }
        /// <summary>
        /// Reads from the the pond stage storage function to calculate bootom and top elevation
        /// of pond node
        /// </summary>
        /// <param name="el"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        private static void GetTopAndBottomOfPond(IDomainElement el, out double bottom, out double top)
        {
            // The pond's volume type decides which table holds the stage elevations.
            PondElement ele = el as PondElement;
            // For each table-based type, the range of that table's pond elevation column becomes
            // the pond's bottom and top.
            switch (ele.VolumeType)
            {
                case VolumeTypeEnum.ElevationAreaType:
                    GetTopAndBottomOfCurve(el, "ElevationAreaListItem", "Physical", "ElevationAreaListItem_PondElevation", out bottom, out top);
                    break;
                case VolumeTypeEnum.ElevationVolumeType:
                    GetTopAndBottomOfCurve(el, "ElevationVolumeListItem", "Physical", "ElevationVolumeListItem_PondElevation", out bottom, out top);
                    break;
                // A volume function has no elevation table, so both ends are left at 0.
                case VolumeTypeEnum.VolumeFunctionType:
                    bottom = 0;
                    top = 0;
                    break;
                default:
                    bottom = 0;
                    top = 0;
                    break;
            }
        }
        /// <summary>
        /// This function can either be another user database cross section elevation or just the ground
        /// elevation minus the weir height
        /// </summary>
        /// <param name="el"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        private static void GetTopAndBottomOfHeadwall(IDomainElement el, out double bottom, out double top)
        {
            // When the headwall has a cross section, the headwall itself is read through the
            // cross-section helper.
            bool hasCrossSection = (bool)el.DomainElementField("Physical_HeadwallHasCrossSection", "Physical").GetValue(el.Id);
            if (hasCrossSection)
            {
                GetTopAndBottomOfCrossSection(el, out bottom, out top);
            }
            else
            {
                // Without a cross section, the top is the ground elevation and the bottom is the
                // invert.
                IField topField = el.DomainElementField("Physical_GroundElevation", "Physical");
                top = (double)topField.GetValue(el.Id);
                IField invertField = el.DomainElementField("Physical_InvertElevation", "Physical");
                bottom = (double)invertField.GetValue(el.Id);
            }
        }
        /// <summary>
        /// Gets the top and bottom of a cross section.  Either a user database cross section type or
        /// an irregular channel
        /// </summary>
        /// <param name="el"></param>
        /// <param name="bottom"></param>
        /// <param name="top"></param>
        private static void GetTopAndBottomOfCrossSection(IDomainElement el, out double bottom, out double top)
        {
            // Get the Invert of the cross section
            IField invertField = el.Manager.DomainDataSet.DomainElementManager(el.DomainElementTypeID).DomainElementField("Physical_InvertElevation", "Physical");
            // Bottom is the cross section's invert, read through the element's own type manager.
            bottom = (double)invertField.GetValue(el.Id);
            // Get the cross section type
            IField typeField = el.Manager.DomainDataSet.DomainElementManager(el.DomainElementTypeID).DomainElementField("CxDataType", "Physical");
            // The cross-section data type picks how the top is found.
            CxDataTypeEnum type = (CxDataTypeEnum)typeField.GetValue(el.Id);
            switch (type)
            {
                // For a trapezoid the stored channel depth is added to the invert: invert 100 and
                // depth 3 give top 103.
                case CxDataTypeEnum.TrapizoidalCxType:
                    IField depthField = el.Manager.DomainDataSet.DomainElementManager(el.DomainElementTypeID).DomainElementField("TrapizoidalCxType_CxChannelDepth", "Physical");
                    top = (double)depthField.GetValue(el.Id);
                    top = top + bottom;
                    break;
                // For an irregular channel only the height span of the station elevations is used,
                // and it is added to the invert. Elevations running from 50 to 54 give a depth of
                // 4, so an invert of 100 gives top 104.
                case CxDataTypeEnum.GenericCxType:
                    double temptop;
                    double tempbottom;
                    GetTopAndBottomOfCurve(el, "IrregularChannelCollection", "Physical", "IrregularChannelCollection_Elevation", out tempbottom, out temptop);
                    double maxDepth = temptop-tempbottom;
                    top = bottom + maxDepth;
                    break;
                // An unknown type also resets the bottom already read, so both come back as 0.
                default:
                    bottom = 0;
                    top = 0;
                    break;
            }

        }
    
        /// <summary>
        /// This returns the referenced invert of the node
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public static double GetReferencedInvert(IDomainDataSet domainDataSet, int elementID)
        {
            // Outfalls, pond outlet structures and any type not listed give 0, and only manholes,
            // catch basins and cross-section nodes return their stored invert.
            int elementType = domainDataSet.DomainElementTypeID(elementID);
            if (elementType == (int)DomainElementType.OutfallElementManager || elementType == (int)DomainElementType.PondOutletStructureElementManager)
            {
                return 0.0;
            }
            else if(elementType == (int)DomainElementType.ManholeElementManager || elementType == (int)DomainElementType.CatchBasinElementManager)
            {
                // The invert field comes from the field manager for this element type under the
                // physical alternative.
                return (double)GetField(domainDataSet, elementType, (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation").GetValue(elementID);
            }
            else if (elementType == (int)DomainElementType.CrossSectionNodeElementManager)
            {
                // Cross-section nodes use the same invert field as the gravity nodes above.
                return (double)GetField(domainDataSet, elementType, (int)AlternativeType.PhysicalAlternative, "Physical_InvertElevation").GetValue(elementID);
            }
            else
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Function to calculate the rise and span of closed conduits.  Used to calculated the number of
        /// cells in Node2D.
        /// </summary>
        /// <param name="el"></param>
        /// <param name="classSize">the Guid</param>
        /// <param name="rise"></param>
        /// <param name="span"></param>
        public static void GetRiseAndSpanForClosedConduit(ConduitElement el, string classSize, out double rise, out double span, out int numberOfBarrels)
        {
            // The conduit type decides whether the size comes from the conduit's own fields or
            // from a catalog pipe.
            ConduitTypeEnum type = el.ConduitType;
            switch (type)
            {
                case ConduitTypeEnum.UserDefined:
                    GetRiseAndSpanForUserDefinedConduit(el, out rise, out span, out numberOfBarrels);
                    break;
                case ConduitTypeEnum.CatalogConduit:
                    // The catalog type object carries the ID of the catalog pipe, which is looked
                    // up in the support element manager.
                    ConduitTypeObject_CatalogConduitType id = el.ConduitTypeObject() as ConduitTypeObject_CatalogConduitType;
                    int pipeID = id.CatalogPipeType_CatalogPipeID;
                    // If the ID does not refer to a CatalogConduitElement the cast gives null.
                    CatalogConduitElement pipe = el.Manager.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogPipeElementManager).Element(pipeID) as CatalogConduitElement;
                    GetRiseAndSpanForCatalogPipe(pipe, classSize, out rise, out span);
                    // this is okay, there is no point in getting the rise and span again
                    numberOfBarrels = el.Physical_NumberOfBarrels;
                    break;
                // Unknown conduit types give zero size and zero barrels.
                default:
                    rise = 0;
                    span = 0;
                    numberOfBarrels = 0;
                    break;
            }
        }
        /// <summary>
        /// Handles conduit shapes that could be simple like Rectagular or more complex
        /// like Vertical Ellipse which has multiple unknowns used to calculate the area
        /// We'll get the structure components from another source
        /// </summary>
        /// <param name="el"></param>
        /// <param name="rise"></param>
        /// <param name="span"></param>
        private static void GetRiseAndSpanForUserDefinedConduit(ConduitElement el, out double rise, out double span, out int numberOfBarrels)
        {
            // The shape decides which stored dimensions are used as rise and span.
            ConduitShapeEnum conduitShape = el.ConduitShape;
            switch (conduitShape)
            {
                // These shapes store rise and span as separate values, which are copied as they
                // are.
                case ConduitShapeEnum.BasketHandleConduitType:
                case ConduitShapeEnum.HorizontalEllipse:
                case ConduitShapeEnum.HorseshoeConduitType:
                case ConduitShapeEnum.BoxConduitType:
                case ConduitShapeEnum.SemiEllipseConduitType:
                case ConduitShapeEnum.VerticalEllipse:
                    rise = el.ConduitRise;
                    span = el.ConduitSpan;
                    numberOfBarrels = el.Physical_NumberOfBarrels;
                    break;
                // A circle's diameter is used as both rise and span.
                case ConduitShapeEnum.CircularConduitType:
                    rise = el.ConduitDiameter;
                    span = rise;
                    numberOfBarrels = el.Physical_NumberOfBarrels;
                    break;
                // An irregular closed section reports zero size and zero barrels.
                case ConduitShapeEnum.IrregularClosedSectionType:
                    rise = 0;
                    span = 0;
                    numberOfBarrels = 0;
                    break;
                // Any other shape reports zero size but one barrel, unlike the irregular case.
                default:
                    rise = 0;
                    span = 0;
                    numberOfBarrels = 1;
                    break;
            }

        }
        /// <summary>
        /// Handles both Catalog CircularConduitType and the other standard catalog pipes that will
        /// be added in 2006.  The standard catalog pipes don't have classsize collection values.  Tricky.
        /// </summary>
        /// <param name="el"></param>
        /// <param name="classSize"></param>
        /// <param name="rise"></param>
        /// <param name="span"></param>
        private static void GetRiseAndSpanForCatalogPipe(CatalogConduitElement el, string classSize, out double rise, out double span)
        {
            // The catalog pipe's class-size table has one row per size, keyed by a Guid column.
            IField fieldListField = el.SupportElementField("ClassSizeCollection");
            ICollectionFieldListManager classSizeList = fieldListField.GetValue(el.Id) as ICollectionFieldListManager;

            // Builds an equality filter on the Guid column so that only the row for classSize is
            // selected.
            FilterContextCollection filters = new FilterContextCollection();
            IField filterField = classSizeList.Field("ClassSizeCollection_Guid");
            filters.Add(filterField, ComparisonOperator.EqualTo, classSize);
            // The selection is sorted by an empty sort list and cast to HmIDCollection, which
            // gives null for any other result type.
            HmIDCollection rowIDs = ((ISelectableManager)classSizeList).SelectElementIDs(new SortContextCollection(), filters) as HmIDCollection;;

            // -1 marks "no usable row", which leaves rise and span at 0 for every shape.
            int rowIndex = -1;
            rise = 0;
            span = 0;

            // A row is only used when exactly one row matches; no match or several matches leave
            // the index at -1.
            if (rowIDs != null && rowIDs.Count == 1)
            {
                // The selected row ID is then used as the row key for reading the rise, span or
                // diameter.
                rowIndex = rowIDs[0];
            }
            // Rise and span are read as unitized fields through GetDoubleValue.
            IUnitizedField riseField = classSizeList.Field("ClassSizeCollection_Rise") as IUnitizedField;
            IUnitizedField spanField = classSizeList.Field("ClassSizeCollection_Span") as IUnitizedField;

            // The catalog shape decides whether rise and span come from their own columns or from
            // the inside diameter.
            switch (el.CatalogConduitShape)
            {
                case CatalogConduitShapeEnum.ClassI:
                case CatalogConduitShapeEnum.ClassII:
                case CatalogConduitShapeEnum.ClassIII:
                case CatalogConduitShapeEnum.ClassIV:
                case CatalogConduitShapeEnum.ClassV:
                case CatalogConduitShapeEnum.HDPEPipe_Corrugated:
                case CatalogConduitShapeEnum.MasterFormatAluminumPipe:
                case CatalogConduitShapeEnum.MasterFormatHDPipe:
                case CatalogConduitShapeEnum.MasterFormatReinforcedConcrete:
                case CatalogConduitShapeEnum.MasterFormatSteelPipe:
                case CatalogConduitShapeEnum.AbsNonReinforced_TriWall:
                case CatalogConduitShapeEnum.ConcreteHorseshoe:
                case CatalogConduitShapeEnum.DuPontFEP_TFE_TeflonTubing:
                case CatalogConduitShapeEnum.FBERPLPolyester_FiberGlassTanksAndDuctwork:
                case CatalogConduitShapeEnum.FBERPManningsFullCircular:
                case CatalogConduitShapeEnum.FBERPPL_Polyester_FiberReinforced_Liner:
                case CatalogConduitShapeEnum.FBERPPolyester_FiberReinforcedPipe:
                case CatalogConduitShapeEnum.MetalPipeArchAisi121925x12Spirallycorrugated:
                case CatalogConduitShapeEnum.MetalPipeCsp2x625shapedPlate:
                case CatalogConduitShapeEnum.MetalPipeSuperCorrVeryDeep5x1Spirallycorrugated:
                case CatalogConduitShapeEnum.PipeArchCorrugatedstyle1324x2648plateinches:
                case CatalogConduitShapeEnum.PVC_SDR_Pipes:
                case CatalogConduitShapeEnum.StorageTank_Rectangular:
                    // Listed shapes read rise and span from their own columns when a row was
                    // found.
                    if (rowIndex > -1)
                    {
                        rise = riseField.GetDoubleValue(rowIndex);
                        span = spanField.GetDoubleValue(rowIndex);
                    }
                    break;
                // A circular catalog pipe takes its inside diameter as both rise and span.
                case CatalogConduitShapeEnum.CircularPipe:
                    if (rowIndex > -1)
                    {
                        IUnitizedField diameterField = classSizeList.Field("ClassSizeCollection_InsideDiameter") as IUnitizedField;
                        rise = diameterField.GetDoubleValue(rowIndex);
                        span = rise;
                    }
                    break;
                // Shapes not listed keep rise and span at 0.
                default:
                    rise = 0;
                    span = 0;
                    break;
            }
        }
        /// <summary>
        /// Converts the storage function (Z=a+bA^c) to appropriate units.  The function derived needs to be in SI
        /// 
        /// </summary>
        /// <param name="fromSystem"></param>
        /// <param name="toSystem"></param>
        /// <param name="coeff"></param>
        /// <param name="constant"></param>
        /// <param name="exponent"></param>
        public static void ConvertStorageFunctionUnits(UnitConversionManager.UnitSystemIndex fromSystem, 
                                                UnitConversionManager.UnitSystemIndex toSystem, 
                                                ref double coeff,
                                                ref double constant, 
                                                double exponent)
        {
            // The same system on both sides leaves both values untouched.
            if (fromSystem == toSystem)
            {
                return;
            }
            // The defaults convert from metric to US units; they are swapped below when the target
            // is SI.
            Support.Units.Unit unit1 = Support.Units.Unit.SquareMeters;
            Support.Units.Unit unit2 = Support.Units.Unit.SquareFeet;
            Support.Units.Unit linearUnit1 = Support.Units.Unit.Meters;
            Support.Units.Unit linearUnit2 = Support.Units.Unit.Feet;

            // Going to SI reverses the direction, so the conversion is from feet-based units to
            // metre-based units.
            if (toSystem == UnitConversionManager.UnitSystemIndex.Si)
            {
                unit1 = Support.Units.Unit.SquareFeet;
                unit2 = Support.Units.Unit.SquareMeters;
                linearUnit1 = Support.Units.Unit.Feet;
                linearUnit2 = Support.Units.Unit.Meters;
            }
            //convert units
            constant = unit2.ConvertFrom(constant, unit1);
            // The constant is converted as an area. The coefficient is scaled by the linear factor
            // to the power (2 - exponent), so an exponent of 2 leaves it unchanged and an exponent
            // of 0 scales it by the factor squared.
            double con = linearUnit1.ConversionFactor(linearUnit2);
            coeff = coeff * (Math.Pow(con, (2 - exponent)));

        }
        /// <summary>
        /// Converts the coefficient in a Outflow vs Flow function from one system to another.
        /// </summary>
        /// <param name="fromSystem"></param>
        /// <param name="fromFlowUnit"></param>
        /// <param name="toSystem"></param>
        /// <param name="toFlowUnit"></param>
        /// <param name="coeff"></param>
        /// <param name="exponent"></param>
        public static void ConvertOutletFunctionUnits(UnitConversionManager.UnitSystemIndex fromSystem,
                                                        UnitConversionManager.UnitIndex fromFlowUnit,
                                                        UnitConversionManager.UnitSystemIndex toSystem,
                                                        UnitConversionManager.UnitIndex toFlowUnit,
                                                        ref double coeff,
                                                        double exponent)
        {
            // Nothing changes when both the unit system and the flow unit already match.
            if (fromSystem == toSystem && fromFlowUnit == toFlowUnit)
            {
                return;
            }

            // Within one system only the flow unit differs, so the coefficient is converted as a
            // flow value alone.
            if (fromSystem == toSystem)
            {
                 // Both units are looked up through the shared current unit manager.
                 coeff = UnitAt(toFlowUnit).ConvertFrom(coeff, UnitAt(fromFlowUnit));
            }
            else
            {
                //convert flow
                coeff = UnitAt(toFlowUnit).ConvertFrom(coeff, UnitAt(fromFlowUnit));

                // Across systems the flow is converted first, then the coefficient is rescaled for
                // the change between metres and feet.
                Support.Units.Unit fromLinearUnit =
                    (fromSystem == UnitConversionManager.UnitSystemIndex.Si)
                        ? Support.Units.Unit.Meters
                        : Support.Units.Unit.Feet;
                Support.Units.Unit toLinearUnit =
                    (toSystem == UnitConversionManager.UnitSystemIndex.Si)
                        ? Support.Units.Unit.Meters
                        : Support.Units.Unit.Feet;
                //convert units
                double convFactor = fromLinearUnit.ConversionFactor(toLinearUnit);
                // Dividing by the linear factor raised to the exponent converts the length term;
                // with an exponent of 0.5 the coefficient is divided by the square root of the
                // factor.
                coeff = coeff/Math.Pow(convFactor, exponent);
            }
        }

        /// <summary>
        /// Resolves a unit index through UnitConversionManager.Current, so results depend on that
        /// shared instance.
        /// </summary>
        private static Support.Units.Unit UnitAt(UnitConversionManager.UnitIndex unitIndex)
        {
            return UnitConversionManager.Current.UnitAt(unitIndex);
        }
        /// <summary>
        /// Looks up a domain element field.
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="elementType"></param>
        /// <param name="alternativeType"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        protected static IDomainElementField GetField(IDomainDataSet domainDataSet, int elementType, int alternativeType, string attribute)
        {
            // Looks the field up by attribute name, alternative and element type; the `as` cast
            // gives null if the result is not an IDomainElementField.
            return domainDataSet.FieldManager.DomainElementField(attribute, alternativeType, elementType) as IDomainElementField;
        }
    }

    
}
