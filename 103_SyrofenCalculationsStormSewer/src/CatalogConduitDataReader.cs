/*
 * Builds hydraulic cross-section objects for catalog conduits on demand. For each request it reads
 * the conduit's shape, material, roughness type and the class-size row that matches the requested
 * class, builds the matching uniform-flow section, and writes the shape and wall thickness onto
 * the calling GVF conduit. GetCatalogConduitSection is the entry point; open irregular channels
 * are handed to ReadCatRefConduitIrregularChannelData, which turns a station-elevation table and a
 * roughness layout into zone arrays. Value checks report through two lazily created validators
 * that are given the same engine notification list and the IsValidating flag stored by
 * SetIsValidating. Conduit-level fields are read once into cached dictionaries, and the
 * ValidatedCatalogConduit map records which catalog conduits have already had their guarded
 * checks, so later requests skip those checks.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using FrictionMethods = Syrofen.Hydraulics.FrictionMethods;
using UniformFlowSections = Syrofen.Hydraulics.UniformFlowSections;
using WeightingRoughnessMethod = Syrofen.Domain.ModelingObjects.Enumerations.WeightingRoughnessMethod;

namespace Syrofen.Calculations.StormSewer
{
    /// <summary>
    /// Reads catalog conduit data per request rather than in a bulk Load. An instance keeps its
    /// cached field dictionaries and its validated-conduit map for its whole life, so values read
    /// once are reused by every later GetCatalogConduitSection call on the same reader.
    /// </summary>
    public class CatalogConduitDataReader : ElementDataReaderBase, ICatalogConduitDataReader
    {
        /// <summary>
        /// Smallest row count accepted for an open irregular channel's station-elevation table.
        /// Fewer rows raise an error notification, but the table is still read.
        /// </summary>
        private const int MINIMUMNUMBEROFITEMSINSTATIONELEVATIONTABLE = 3;

        /// <summary>
        /// Flag passed to every notification call. It only affects calls made after SetIsValidating
        /// has stored it.
        /// </summary>
        private bool m_boolIsValidating;
        /// <summary>
        /// The two validator instances are created on first use by the CatalogConduitValidater and
        /// ConduitValidater properties and then reused.
        /// </summary>
        private ICatalogConduitValidation m_validationCatalogConduit;
        private IConduitValidation m_conduitValidater;

        /// <summary>
        /// Cached Label field, used to build notification text made of the conduit label followed
        /// by the name of the bad value.
        /// </summary>
        private IField m_fieldCatalogConduitLabel;
        /// <summary>
        /// The dictionaries below are filled on first access by their properties and never
        /// refreshed, so the reader keeps seeing field values as they were at that first read.
        /// </summary>
        private IHmIDToObjectDictionary m_objCatalogConduitShape;
        private IHmIDToObjectDictionary m_objCatalogConduitMaterial;
        private IHmIDToDoubleDictionary m_dblDiameter;
        private IHmIDToDoubleDictionary m_dblRise;
        private IHmIDToDoubleDictionary m_dblSpan;
        private IHmIDToDoubleDictionary m_PowerFunctionExponentN;
        private IHmIDToDoubleDictionary m_RectRoundBottomRadius;
        private IHmIDToDoubleDictionary m_dblBottomWidth;
        private IHmIDToDoubleDictionary m_dblRightSlope;
        private IHmIDToDoubleDictionary m_dblLeftSlope;
        private IHmIDToDoubleDictionary m_dblArchFullArea;
        private IHmIDToDoubleDictionary m_dblArchBottomRadius;
        private IHmIDToDoubleDictionary m_dblArchCornerRadius;
        private IHmIDToDoubleDictionary m_dblArchTopRadius;
        private IHmIDToDoubleDictionary m_dblArchBottomDistance;
        private IHmIDToDoubleDictionary m_dblManningsN;
        private IHmIDToDoubleDictionary m_dblKuttersN;
        private IHmIDToDoubleDictionary m_dblHazenWilliamsC;
        private IHmIDToDoubleDictionary m_dblDarcyWeisbachE;
        /// <summary>
        /// Holds an entry for each catalog conduit id whose guarded checks have run. Only the
        /// presence of a key is tested; the stored value is true.
        /// </summary>
        private IHmIDToObjectDictionary m_mapCatalogConduitValidated;

        private const int MINIMUMNUMBEROFITEMSINRATINGCURVE = 2;

        /// <summary>
        /// Creates a new instance of CatalogConduitDataReader.
        /// </summary>
        /// <param name="engineDataReader">The CalculationManager which instantiates this
        /// class.</param>
        /// <param name="engineInput">Current engine execution data.</param>
        ///<param name="elementTypeId">Type id of the catalog conduit element</param>
        public CatalogConduitDataReader(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId)
            :
            base(engineDataReader, engineInput, elementTypeId)
        {
        }

        public override IHmIDToObjectDictionary Load(bool isValidating)
        {
            // not used because catalog conduit data for gvf is loaded on-demand by gvf conduit class
            // through calls to GetCatalogConduitSection()
            return null;
        }

        /// <summary>
        /// Checks existence in the support element manager for this element type, not in any
        /// class-size table, so a true result says nothing about which class sizes exist.
        /// </summary>
        public bool ContainsCatalogConduit(int id)
        {
            return ModelingElementManager.Exists(id);
        }

        /// <summary>
        /// Must be called before GetCatalogConduitSection for the flag to reach the notifications
        /// that method creates. The flag is not reset between calls.
        /// </summary>
        public void SetIsValidating(bool isValidating)
        {
            IsValidating = isValidating;
        }

        /// <summary>
        /// Builds the hydraulic section for one class size of a catalog conduit and, as a side
        /// effect, writes the shape and wall thickness onto conduit. The steps run in a fixed
        /// order: shape and roughness type, the class-size row lookup, a per-shape build with
        /// shape-specific checks, the shared rise and span checks, then roughness. Every check
        /// guarded by ValidatedCatalogConduit must run before ValidateSingleRoughness, because that
        /// call marks the conduit as validated. Returns null for an unknown shape or when the
        /// irregular reader returns null; in either case roughness is not set and the conduit is
        /// not marked.
        /// </summary>
        public UniformFlowSections.UniformFlowSectionBase GetCatalogConduitSection(
            int catalogConduitId,
            string classSize,
            HmFrictionMethodEnum hmFrictionMethod,
            FrictionMethods.IFrictionMethod hydraulicsFrictionMethod,
            GVFSolver.GVFConduit conduit,
            bool isRunDesign,
            out CatalogConduitShapeEnum conduitShapeInCatalog,
            out string material,
            out double conduitThickness )
        {
            // span and rise stay 0, and both flags stay false, for shapes that do not read them,
            // so the shared checks after the switch skip those shapes.
            UniformFlowSections.UniformFlowSectionBase newHydraulicsSection = null;
            double span = 0;
            double rise = 0;
            bool hasSpan = false;
            bool hasRise = false;

            // The stored shape value is cast straight to the enum. It is passed out through
            // conduitShapeInCatalog before any other work, so callers get it even when the method
            // later returns null.
            var dataShape = (CatalogConduitShapeEnum)CatalogConduitShape[catalogConduitId];
            conduitShapeInCatalog = dataShape;
            // Material is passed back as stored; the cast expects the field to hold a string.
            material = (string)CatalogConduitMaterial[catalogConduitId];

            var fieldCatalogConduitRoughnessType = CatalogConduitManager.SupportElementField("CatalogConduitRoughnessType");
            // Read here as RoughnessTypeEnum; the irregular-channel reader reads the same field as
            // CatalogConduitRoughnessTypeEnum.
            var catalogConduitRoughnessType = (RoughnessTypeEnum)fieldCatalogConduitRoughnessType.GetValue(catalogConduitId);

            // The catalog shape is mapped to the conduit shape enum here only so the roughness
            // type can be checked against it. The switch below assigns conduit.ConduitShape
            // separately in each case.
            var conduitShape = GetConduitShapeIypeFromCatalogConduitShape(dataShape);
            ConduitValidater.ValidateAgainstInvalidRoughnessTypeByShapeType(catalogConduitId,
                catalogConduitRoughnessType, conduitShape, IsValidating);

            // Each catalog conduit has a nested class-size table. Its rows are filtered on the
            // Guid column equal to classSize, which gives the ids of the matching rows.
            var fieldClassSizeCollection = CatalogConduitManager.SupportElementField("ClassSizeCollection");
            var classSizeCollectionListManager = (ICollectionFieldListManager)fieldClassSizeCollection.GetValue(catalogConduitId);
            var fieldClassSizeCollectionGuid = classSizeCollectionListManager.Field("ClassSizeCollection_Guid");
            var filterContext = new FilterContextCollection();
            filterContext.Add(fieldClassSizeCollectionGuid, ComparisonOperator.EqualTo, classSize);
            HmIDCollection validIDs = (HmIDCollection)((ISelectableManager)classSizeCollectionListManager).SelectElementIDs(new SortContextCollection(), filterContext);

            // Apparently the row id of a matching row is not necessarily the same as the ClassSizeCollection_Guid field
            // that must be used when applying the filter context with the Field.GetValue() method. It's best to use
            // SelectElementIDs() first to get the ID's of the ClassSizeCollection rows that match the filter context,
            // then use one of them (which should hopefully be the first in the collection) to get the value from
            // the Field.GetValue() method.

            int rowID = -1;

            // Wall thickness is read in inches. No working unit is set on the rise and span fields
            // fetched next, so those values come back in the fields' current unit.
            var wallThicknessField = classSizeCollectionListManager.Field("ClassSizeCollection_WallWidth") as IUnitizedField;
            wallThicknessField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
            // For Irregular Channels, the Wall Thickness or ClassSizeCollection_WallWidth values are not assigned because the FilterContext with BankChannelType
            // is not found

            if (dataShape != CatalogConduitShapeEnum.Irregular)
            {
                // Only the first matching row is used. This assumes classSize matches at least one
                // row; any further matches are ignored. Every non-Irregular case below reads its
                // class-size values from this row.
                rowID = validIDs[0];
                conduitThickness = (double)wallThicknessField.GetValue(rowID);
            }
            else
            {
                conduitThickness = 0;
            }
            
            var riseField = classSizeCollectionListManager.Field("ClassSizeCollection_Rise") as IUnitizedField;
            var spanField = classSizeCollectionListManager.Field("ClassSizeCollection_Span") as IUnitizedField;
            // A negative stored thickness is clamped to zero before it reaches conduit. For
            // example, -0.25 becomes 0, while 0.5 passes through unchanged.
            if (conduitThickness < 0)
            {
                conduitThickness = 0;
            }
            // The thickness is written to conduit before the switch, so it is set even when the
            // method later returns null.
            conduit.ConduitThickness = conduitThickness;

            // Each case builds its section and sets conduit.ConduitShape to the same value
            // GetConduitShapeIypeFromCatalogConduitShape returns for that shape. A case sets
            // hasRise or hasSpan only when the shared zero checks after the switch should test
            // that value.
            switch (dataShape)
            {
                // Table-based sections such as this one are built from rise alone, so only hasRise
                // is set and span stays zero.
                case CatalogConduitShapeEnum.BasketHandlePipe:
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.BasketHandleTableBasedSection(rise);
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.BasketHandleConduitType;
                    break;
                case CatalogConduitShapeEnum.BasketHandleArch:
                    rise = riseField.GetDoubleValue(rowID);
                    span = spanField.GetDoubleValue(rowID);
                    // The basket-handle arch is built as a trapezoidal section whose bottom width
                    // equals the span and whose two side slopes are both 0.001, giving walls that
                    // are nearly vertical.
                    newHydraulicsSection = new UniformFlowSections.TrapezoidalSection(span, 0.001, 0.001, rise);
                    hasSpan = true;
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.BasketHandleArch;
                    break;
                case CatalogConduitShapeEnum.Box:
                    span = spanField.GetDoubleValue(rowID);
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.BoxSection(span, rise);
                    hasSpan = true;
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.BoxConduitType;
                    break;
                case CatalogConduitShapeEnum.CatenaryPipe:
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.CatenaryArchTableBasedSection(rise);
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.CatenaryConduitType;
                    break;
                case CatalogConduitShapeEnum.CircularPipe: // the value 139's schema stores for a circular class
                case CatalogConduitShapeEnum.Circular:
                    // Circular sections take their size from the inside-diameter column. hasRise
                    // and hasSpan stay false, so the zero check below is the only size check for
                    // this shape.
                    var insideDiameter = classSizeCollectionListManager.Field("ClassSizeCollection_InsideDiameter") as IUnitizedField;
                    var diameter = insideDiameter.GetDoubleValue(rowID);

                    // Checked only on the first request for this catalog conduit. The section is
                    // still built with the bad diameter, and the error goes to the notifications.
                    if (diameter < SMALLVALUE && !ValidatedCatalogConduit.Contains(catalogConduitId))
                    {
                        string valueName = TextManager.Current["CatalogConduit"] + " " + CatalogConduitLabelField.GetValue(catalogConduitId) + " " + TextManager.Current["diameter"];
                        CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, valueName, IsValidating);

                    }
                    newHydraulicsSection = new UniformFlowSections.CircularSection(diameter);
                    conduit.ConduitShape = ConduitShapeEnum.CircularConduitType;
                    break;
                case CatalogConduitShapeEnum.Egg:
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.EggTableBasedSection(rise);
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.EggConduitType;
                    break;
                case CatalogConduitShapeEnum.Elliptical:
                    span = spanField.GetDoubleValue(rowID);
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.EllipseSection(span, rise);
                    hasSpan = true;
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.Ellipse;
                    break;
                case CatalogConduitShapeEnum.Gothic:
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.GothicTableBasedSection(rise);
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.GothicConduitType;
                    break;
                case CatalogConduitShapeEnum.Horseshoe:
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.HorseshoeTableBasedSection(rise);
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.HorseshoeConduitType;
                    break;
                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                    // irregular closed conduits
                    var fieldIrregularChannelsCollection = classSizeCollectionListManager.Field("IrregClosedDepthWidthCurve");
                    // The closed irregular shape has its own nested depth-width table inside the
                    // class-size row. Width and elevation are filled as parallel arrays in table
                    // order, passing the loop index as the row id.
                    var irregularChannelsCollectionListManager = (ICollectionFieldListManager)fieldIrregularChannelsCollection.GetValue(rowID);
                    var fieldIrregClosedWidth = (IUnitizedField)irregularChannelsCollectionListManager.Field("IrregClosedDepthWidthCurve_IrregClosedWidth");
                    var fieldIrregClosedElevation = (IUnitizedField)irregularChannelsCollectionListManager.Field("IrregClosedDepthWidthCurve_IrregClosedElevation");
                    int irregularChannelsItems = irregularChannelsCollectionListManager.Count;

                    double[] irregClosedWidth = new double[irregularChannelsItems];
                    double[] irregClosedElevation = new double[irregularChannelsItems];

                    for (int i = 0; i < irregularChannelsItems; i++)
                    {
                        irregClosedWidth[i] = fieldIrregClosedWidth.GetDoubleValue(i);
                        irregClosedElevation[i] = fieldIrregClosedElevation.GetDoubleValue(i);
                    }
                    // there is no rise or span set for this conduit
                    hasSpan = false;
                    hasRise = false;
                    newHydraulicsSection = new UniformFlowSections.IrregularClosedSection(irregClosedWidth, irregClosedElevation);
                    conduit.ConduitShape = ConduitShapeEnum.IrregularClosedSectionType;
                    break;
                case CatalogConduitShapeEnum.ModBasketHandle:
                    // This section is built with its default constructor, and rise and span are
                    // then set through properties.
                    newHydraulicsSection = new UniformFlowSections.ModifiedBasketHandleSection();
                    rise = riseField.GetDoubleValue(rowID);
                    span = spanField.GetDoubleValue(rowID);
                    ((UniformFlowSections.ModifiedBasketHandleSection)newHydraulicsSection).Rise = rise;
                    ((UniformFlowSections.ModifiedBasketHandleSection)newHydraulicsSection).Span = span;
                    hasRise = true;
                    hasSpan = true;
                    conduit.ConduitShape = ConduitShapeEnum.ModifiedBasketHandle;
                    // Unlike the checks guarded by ValidatedCatalogConduit, this shape check runs
                    // on every request.
                    ConduitValidater.ValidateModifiedBasketHandle(catalogConduitId, rise, span, IsValidating);
                    break;
                case CatalogConduitShapeEnum.ParabolicChannel:
                    rise = riseField.GetDoubleValue(rowID);
                    span = spanField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.ParabolicSection(rise, span);
                    hasRise = true;
                    hasSpan = true;
                    conduit.ConduitShape = ConduitShapeEnum.ParabolicChannelType;
                    break;
                // Pipe arch needs five geometry values from the class-size row in addition to rise
                // and span. Those five are read in inches or square inches, while rise and span
                // are converted from feet, so every length passed to the section is in inches.
                case CatalogConduitShapeEnum.PipeArch:
                    span = spanField.GetDoubleValue(rowID);
                    rise = riseField.GetDoubleValue(rowID);
                    
                    ///to convert feet to inches
                    //because ParameterValue are in feet,
                    //we need to convert to inch and sent them in the constructor for PipeArchSection method.

                    var fullAreaField = classSizeCollectionListManager.Field("ClassSizeCollection_FullArea") as IUnitizedField;
                    fullAreaField.WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareInches;
                    var bottomDistance = classSizeCollectionListManager.Field("ClassSizeCollection_BottomDistance") as IUnitizedField;
                    bottomDistance.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                    var bottomRadius = classSizeCollectionListManager.Field("ClassSizeCollection_BottomRadius") as IUnitizedField;
                    bottomRadius.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                    var cornerRadius = classSizeCollectionListManager.Field("ClassSizeCollection_CornerRadius") as IUnitizedField;
                    cornerRadius.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                    var topRadius = classSizeCollectionListManager.Field("ClassSizeCollection_TopRadius") as IUnitizedField;
                    topRadius.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                    double fullArea = fullAreaField.GetDoubleValue(rowID);
                    double tempBottomDistance = bottomDistance.GetDoubleValue(rowID);
                    double tempBottomRadius = bottomRadius.GetDoubleValue(rowID);
                    double tempCornerRadius = cornerRadius.GetDoubleValue(rowID);
                    double tempTopRadius = topRadius.GetDoubleValue(rowID);

                    // All pipe-arch geometry checks run only on the first request for this catalog
                    // conduit. The section build and the hydraulic-radius probes below run on
                    // every request.
                    if (!ValidatedCatalogConduit.Contains(catalogConduitId))
                    {
                        var strTableLabel = string.Concat(TextManager.Current["CatalogConduit"]," ",CatalogConduitLabelField.GetValue(catalogConduitId));
                        var strFullarea = TextManager.Current["fullarea"];
                        var strBottomDistance = TextManager.Current["bottomdistance"];
                        var strBottomRadius = TextManager.Current["bottomradius"];
                        var strCornerRadius = TextManager.Current["cornerradius"];
                        var strTopRadius = TextManager.Current["topradius"];
                        string strConduitVariableRise = TextManager.Current["conduitrise"];
                        string strConduitVariableSpan = TextManager.Current["conduitspan"];
                        // Rise and span are converted to inches so they can be compared with the
                        // radii, which are in inches. For example, a rise of 2 ft becomes 24 in.
                        double riseInches = Unit.Inches.ConvertFrom(rise, Unit.Feet);
                        double spanInches = Unit.Inches.ConvertFrom(span, Unit.Feet);

                        // Each of the five geometry values must be at least SMALLVALUE, and each
                        // failing value gets its own error.
                        if (fullArea < SMALLVALUE)
                        {
                            var strConduitVariable = strTableLabel + " " + strFullarea;
                            CatalogConduitValidater.CreateValueZeroOrNegativeNotification
                                (NotificationLevel.Error, catalogConduitId, strConduitVariable, IsValidating);
                        }
                        if (tempBottomDistance < SMALLVALUE)
                        {
                            var strConduitVariable = strTableLabel + " " + strBottomDistance;
                            CatalogConduitValidater.CreateValueZeroOrNegativeNotification
                                (NotificationLevel.Error, catalogConduitId, strConduitVariable, IsValidating);
                        }
                        if (tempBottomRadius < SMALLVALUE)
                        {
                            var strConduitVariable = strTableLabel + " " + strBottomRadius;
                            CatalogConduitValidater.CreateValueZeroOrNegativeNotification
                                (NotificationLevel.Error, catalogConduitId, strConduitVariable, IsValidating);
                        }
                        if (tempCornerRadius < SMALLVALUE)
                        {
                            var strConduitVariable = strTableLabel + " " + strCornerRadius;
                            CatalogConduitValidater.CreateValueZeroOrNegativeNotification
                                (NotificationLevel.Error, catalogConduitId, strConduitVariable, IsValidating);
                        }
                        if (tempTopRadius < SMALLVALUE)
                        {
                            var strConduitVariable = strTableLabel + " " + strTopRadius;
                            CatalogConduitValidater.CreateValueZeroOrNegativeNotification
                                (NotificationLevel.Error, catalogConduitId, strConduitVariable, IsValidating);
                        }

                        // The next five checks raise warnings when radii and distances are out of
                        // their expected order. They require bottom distance above corner radius,
                        // bottom radius above bottom distance, top radius above corner radius,
                        // rise above top radius, and top radius above half the span.
                        if (tempBottomDistance <= tempCornerRadius)
                        {
                            // raise warning if bottomDistance <= cornerRadius
                            CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Warning, catalogConduitId, strTableLabel, strBottomDistance, strCornerRadius, IsValidating);
                        }

                        if (tempBottomRadius <= tempBottomDistance)
                        {
                            // raise warning if bottomRadius <= bottomDistance
                            CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Warning, catalogConduitId, strTableLabel, strBottomRadius, strBottomDistance, IsValidating);
                        }

                        if (tempTopRadius <= tempCornerRadius)
                        {
                            // raise warning if topRadius <= cornerRadius
                            CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Warning, catalogConduitId, strTableLabel, strTopRadius, strCornerRadius, IsValidating);
                        }

                        if (riseInches <= tempTopRadius)
                        {
                            CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Warning, catalogConduitId, strTableLabel, strConduitVariableRise, strTopRadius, IsValidating);
                        }

                        // For example, a span of 36 in needs a top radius above 18 in; a top
                        // radius of 18 or less raises the warning.
                        if (tempTopRadius <= spanInches / 2)
                        {
                            string strHalfSpan = TextManager.Current["halfconduitspan"];
                            CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Warning, catalogConduitId, strTableLabel, strTopRadius, strHalfSpan, IsValidating);
                        }

                        // The full area must lie between a circle whose diameter is the rise and a
                        // rectangle of rise by twice the top radius. For a rise of 24 in and a top
                        // radius of 20 in, min = π·24·24/4 ≈ 452.4 sq in and max = 24·20·2 = 960
                        // sq in. The message shows these converted to about 3.14 and 6.67 sq ft.
                        double steelPipeAreaMin = Math.PI * riseInches * riseInches / 4;
                        double steelPipeAreaMax = riseInches * tempTopRadius * 2;

                        if (fullArea < steelPipeAreaMin || fullArea > steelPipeAreaMax)
                        {
                            // The numeric formatter of the PipeArchType_FullArea field is passed
                            // so the area bounds in the message are formatted like that field.
                            IField field = CatalogConduitManager.SupportElementField("PipeArchType_FullArea");
                            var formatter = ((IDomainField)field).FieldType.NumericFormatterName;
                            CatalogConduitValidater.CreatePipeArchAreaMustBeInRangeUserNotification
                                (NotificationLevel.Warning, catalogConduitId, strTableLabel, Unit.SquareFeet.ConvertFrom(steelPipeAreaMin, Unit.SquareInches), Unit.SquareFeet.ConvertFrom(steelPipeAreaMax, Unit.SquareInches), formatter, IsValidating);
                        }

                        // Rise greater than span is an error, not a warning. Both values are
                        // compared as read, and equal values pass.
                        if (rise > span)
                        {
                            CatalogConduitValidater.CreatePipeArchSizeMismatchUserNotification(NotificationLevel.Error, catalogConduitId, strTableLabel, strConduitVariableSpan, strConduitVariableRise, IsValidating);
                        }
                    }

                    // Span and rise are converted again inline because riseInches and spanInches
                    // exist only inside the validation block above.
                    newHydraulicsSection = new UniformFlowSections.PipeArchSection(
                        Unit.Inches.ConvertFrom(span, Unit.Feet),
                        Unit.Inches.ConvertFrom(rise, Unit.Feet), fullArea,
                        tempBottomDistance, tempBottomRadius, tempCornerRadius,
                        tempTopRadius);
                    hasSpan = true;
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.PipeArchConduitType;

                    // isValidHydraulicRadius becomes true when any probe returns NaN or throws,
                    // and a true value raises the wrong-hydraulic-radius-curve error in the
                    // finally block.
                    bool isValidHydraulicRadius = false;
                    try
                    {
                        // Probes the section at 0.25, 0.5, 0.75 and 1.0 times rise; with a rise of
                        // 2, those depths are 0.5, 1, 1.5 and 2. Every probe runs even after an
                        // earlier one has returned NaN.
                        var hydraulicRadius1 = newHydraulicsSection.ComputeHydraulicRadiusGivenDepth(0.25 * rise);
                        if (double.IsNaN(hydraulicRadius1))
                        {
                            isValidHydraulicRadius = true;
                        }

                        var hydraulicRadius2 = newHydraulicsSection.ComputeHydraulicRadiusGivenDepth(0.50 * rise);
                        if (double.IsNaN(hydraulicRadius2))
                        {
                            isValidHydraulicRadius = true;
                        }

                        var hydraulicRadius3 = newHydraulicsSection.ComputeHydraulicRadiusGivenDepth(0.75 * rise);
                        if (double.IsNaN(hydraulicRadius3))
                        {
                            isValidHydraulicRadius = true;
                        }

                        var hydraulicRadius4 = newHydraulicsSection.ComputeHydraulicRadiusGivenDepth(1.00 * rise);
                        if (double.IsNaN(hydraulicRadius4))
                        {
                            isValidHydraulicRadius = true;
                        }
                    }
                    catch
                    {
                        // Any exception from a probe is caught and becomes the same error
                        // notification, so a bad pipe arch does not stop the run at this point.
                        isValidHydraulicRadius = true;
                    }
                    finally
                    {
                        if (isValidHydraulicRadius)
                        {
                            CatalogConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId, MessageKeys.PipeArchConduit_WrongHydraulicRadiusCurve.ToString(), IsValidating);
                        }
                    }
                    break;
                case CatalogConduitShapeEnum.PowerChannel:
                    rise = riseField.GetDoubleValue(rowID);
                    span = spanField.GetDoubleValue(rowID);
                    // The power exponent is a per-catalog-conduit value from a cached dictionary
                    // rather than a class-size column, so every class size of the conduit shares
                    // it.
                    var powerExponentN = PowerFunctionExponentN[catalogConduitId];
                    newHydraulicsSection = new UniformFlowSections.PowerFunctionSection(rise, span, powerExponentN);
                    hasRise = true;
                    hasSpan = true;
                    conduit.ConduitShape = ConduitShapeEnum.PowerChannelType;
                    break;
                case CatalogConduitShapeEnum.RectangularRoundBottom:
                    rise = riseField.GetDoubleValue(rowID);
                    span = spanField.GetDoubleValue(rowID);
                    // The bottom radius is also per catalog conduit, read in inches through the
                    // cached RectRoundBottomRadius dictionary.
                    var rectRoundBottomRadius = RectRoundBottomRadius[catalogConduitId];

                    // A radius below SMALLVALUE gets the zero-or-negative error. Otherwise the
                    // radius must exceed both rise and half the span: with rise 3 and span 8,
                    // radius 5 passes (5 > 3 and 5 > 4) and radius 4 fails (4 <= 4). These checks
                    // run on every request.
                    if (rectRoundBottomRadius < SMALLVALUE)
                    {
                        string infoWrongValue = TextManager.Current["RectRoundChannelType_RectBottomRadius"];
                        ConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, infoWrongValue, IsValidating);
                    }
                    else if ((rectRoundBottomRadius <= rise) || ((rectRoundBottomRadius <= span * 0.5)))
                    {
                        ConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId, MessageKeys.RectangularRoundBottomConduit_InvalidBottomRadius.ToString(), IsValidating);
                    }

                    newHydraulicsSection = new UniformFlowSections.RectangularRoundBottomSection(rise, span, rectRoundBottomRadius);
                    hasRise = true;
                    hasSpan = true;
                    conduit.ConduitShape = ConduitShapeEnum.RectRoundChannelType;
                    break;

                case CatalogConduitShapeEnum.RectangularTriangularBottom:
                    rise = riseField.GetDoubleValue(rowID);
                    span = spanField.GetDoubleValue(rowID);

                    // The triangle height comes from the class-size row in inches, and
                    // ValidateRectTriangular checks it against rise on every request.
                    var fieldRectTriangularTriangleHeight = classSizeCollectionListManager.Field("ClassSizeCollection_RectTriangleTriangleHeight") as IUnitizedField;
                    fieldRectTriangularTriangleHeight.WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;

                    var rectTriangularTriangularHeight = fieldRectTriangularTriangleHeight.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.RectangularTriangularBottomSection(rise, span, rectTriangularTriangularHeight);
                    hasRise = true;
                    hasSpan = true;
                    conduit.ConduitShape = ConduitShapeEnum.RectTriangleChannelType;
                    ConduitValidater.ValidateRectTriangular(catalogConduitId, rise, rectTriangularTriangularHeight, IsValidating);
                    break;

                case CatalogConduitShapeEnum.SemiCircular:
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.SemiCircularTableBasedSection(rise);
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.SemiCircularConduitType;
                    break;
                case CatalogConduitShapeEnum.SemiEllipticalPipe:
                    rise = riseField.GetDoubleValue(rowID);
                    newHydraulicsSection = new UniformFlowSections.SemiEllipticalTableBasedSection(rise);
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.SemiEllipseConduitType;
                    break;
                case CatalogConduitShapeEnum.Trapezoidal:
                    // Trapezoidal takes the bottom width and both side slopes from the class-size
                    // row, and rise is read after the checks. hasRise and hasSpan stay false, so
                    // the shared rise and span checks skip this shape.
                    var bottomWidth = classSizeCollectionListManager.Field("ClassSizeCollection_BottomWidth") as IUnitizedField;
                    var leftSideSlope = classSizeCollectionListManager.Field("ClassSizeCollection_LeftSideSlope") as IUnitizedField;
                    var rightSideSlope = classSizeCollectionListManager.Field("ClassSizeCollection_RightSideSlope") as IUnitizedField;
                    var width = bottomWidth.GetDoubleValue(rowID);

                    if (width < SMALLVALUE && !ValidatedCatalogConduit.Contains(catalogConduitId))
                    {
                        string valueName = TextManager.Current["CatalogConduit"] + " " + CatalogConduitLabelField.GetValue(catalogConduitId) + " " + TextManager.Current["bottomwidth"];
                        CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, valueName, IsValidating);
                        
                    }

                    var left = leftSideSlope.GetDoubleValue(rowID);
                    // A slope of zero is allowed. Only values below -1e-13 are errors, so a tiny
                    // negative from rounding, such as -1e-15, passes.
                    if (left < -1e-13 && !ValidatedCatalogConduit.Contains(catalogConduitId))
                    {
                        string valueName = TextManager.Current["CatalogConduit"] + " " + CatalogConduitLabelField.GetValue(catalogConduitId) + " " + TextManager.Current["leftslope"];
                        CatalogConduitValidater.CreateValueNegativeNotification(NotificationLevel.Error, catalogConduitId, valueName, IsValidating);
                    }

                    var right = rightSideSlope.GetDoubleValue(rowID);
                    if (right < -1e-13 && !ValidatedCatalogConduit.Contains(catalogConduitId))
                    {
                        string valueName = TextManager.Current["CatalogConduit"] + " " + CatalogConduitLabelField.GetValue(catalogConduitId) + " " + TextManager.Current["rightslope"];
                        CatalogConduitValidater.CreateValueNegativeNotification(NotificationLevel.Error, catalogConduitId, valueName, IsValidating);
                    }

                    rise = riseField.GetDoubleValue(rowID);

                    newHydraulicsSection = new UniformFlowSections.TrapezoidalSection(width, left, right, rise);
                    conduit.ConduitShape = ConduitShapeEnum.TrapezoidalConduitType;
                    break;
                case CatalogConduitShapeEnum.V:
                    rise = riseField.GetDoubleValue(rowID);
                    span = spanField.GetDoubleValue(rowID);
                    // V is built as a trapezoid with zero bottom width whose side slope is half
                    // the span over the rise; span 4 and rise 2 give 1 horizontal per 1 vertical.
                    // A rise of zero or less gives slope 0 instead of dividing by zero.
                    double dSlope;
                    if (rise > 0)
                    {
                        dSlope = (span / 2) / rise;
                    }
                    else
                    {
                        dSlope = 0;
                    }
                    newHydraulicsSection = new UniformFlowSections.TrapezoidalSection(0, dSlope, dSlope, rise);
                    hasSpan = true;
                    hasRise = true;
                    conduit.ConduitShape = ConduitShapeEnum.VOpenChannel;
                    break;
                case CatalogConduitShapeEnum.Irregular:
                    // Open irregular channels take nothing from the class-size row. Their geometry
                    // and roughness zones come from the conduit's own tables, and a null result
                    // ends the method just below.
                    newHydraulicsSection = ReadCatRefConduitIrregularChannelData(catalogConduitId, hmFrictionMethod,IsValidating);
                    hasSpan = false;
                    hasRise = false;
                    conduit.ConduitShape = ConduitShapeEnum.Irregular;
                    break;
                default:
                    // The notification is raised against conduit.HmiID rather than the catalog
                    // conduit id. The early return skips the roughness step and the validated
                    // marking.
                    CatalogConduitValidater.CreateUserNotification(NotificationLevel.Error, conduit.HmiID, "CatalogConduitShape_Unknown", IsValidating);
                    return null;
            }

            // Only the Irregular case can leave the section null here, when the irregular reader
            // rejects the roughness type.
            if (newHydraulicsSection == null)
            {
                return null;
            }

            // Shared zero checks for the shapes that set hasSpan or hasRise. They run only until
            // the conduit is first marked as validated.
            if (hasSpan && span < SMALLVALUE && !ValidatedCatalogConduit.Contains(catalogConduitId))
            {
                string valueName = TextManager.Current["CatalogConduit"] + " " + CatalogConduitLabelField.GetValue(catalogConduitId) + " " + TextManager.Current["conduitspan"];
                CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, valueName, IsValidating);
            }

            if (hasRise && rise < SMALLVALUE && !ValidatedCatalogConduit.Contains(catalogConduitId))
            {
                string valueName = TextManager.Current["CatalogConduit"] + " " + CatalogConduitLabelField.GetValue(catalogConduitId) + " " + TextManager.Current["conduitrise"];
                CatalogConduitValidater.CreateValueZeroOrNegativeNotification(NotificationLevel.Error, catalogConduitId, valueName, IsValidating);
            }

            newHydraulicsSection.FrictionMethod = hydraulicsFrictionMethod;
            var roughness = 0.0;
            // Irregular open channels take roughness from the conduit's constant-roughness value,
            // and every other shape takes it from the class-size row. This call marks the conduit
            // as validated, so it must follow every check above that is guarded by
            // ValidatedCatalogConduit.
            ValidateSingleRoughness(catalogConduitId, classSizeCollectionListManager, rowID, dataShape == CatalogConduitShapeEnum.Irregular, hmFrictionMethod, ref roughness, IsValidating);
            // The single roughness value is stored as both Roughness and FrictionFactor.
            newHydraulicsSection.Roughness = roughness;
            newHydraulicsSection.FrictionFactor = roughness;
            // Marking is keyed by catalog conduit id only. Once one class size has been checked,
            // requests for other class sizes of the same catalog conduit skip the guarded value
            // checks.
            ValidatedCatalogConduit[catalogConduitId] = true;



            return newHydraulicsSection;
        }

        public override IModelingElementManager ModelingElementManager
        {
            // Looks up the support element manager for this reader's element type on each access.
            // The Exists check, the field lookups, the Label field and both validators all go
            // through it.
            get { return EngineInput.DomainDataSet.SupportElementManager(ElementTypeId); }
        }

        //Input Validation
        public ICatalogConduitValidation CatalogConduitValidater
        {
            get
            {
                // Created on first access with the active scenario and
                // EngineDataReader.ValidationUserNotifications, the same list given to
                // ConduitValidater.
                if (m_validationCatalogConduit == null)
                {
                    m_validationCatalogConduit = new Validation.CatalogConduitValidation(EngineInput.ActiveScenario, EngineDataReader.ValidationUserNotifications, ModelingElementManager);
                }
                return m_validationCatalogConduit;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can supply a different conduit validator. The default is built
        /// once, on first access, with the same scenario and notification list as
        /// CatalogConduitValidater.
        /// </summary>
        public virtual IConduitValidation ConduitValidater
        {
            get
            {
                if (m_conduitValidater == null)
                {
                    m_conduitValidater = new Validation.ConduitValidation(EngineInput.ActiveScenario, EngineDataReader.ValidationUserNotifications, ModelingElementManager);
                }
                return m_conduitValidater;
            }
        }

        private int GetStationIndex(double[] stations, double station)
        {
            for (int i = 0; i < stations.Length; i++)
            {
                if (Math.Abs(stations[i] - station) < SMALLVALUE)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds an open irregular section from the conduit's station-elevation table and a
        /// roughness layout. Stations are read, checked and forced to increase strictly. The
        /// roughness type and friction method then choose which fields supply coefficients, and
        /// each roughness type becomes a coefficient array plus zone start and end index arrays of
        /// matching length. Finally the weighting method is chosen. Returns null for the Depth and
        /// Flow roughness types after raising an error.
        /// </summary>
        private UniformFlowSections.IrregularSection ReadCatRefConduitIrregularChannelData(
            int catalogConduitId,
            HmFrictionMethodEnum hmFrictionMethod,
            bool isValidating)
        {
            var fieldIrregularChannelCollection = CatalogConduitManager.SupportElementField("IrregularChannelCollection");
            var fieldWeightingMethod = CatalogConduitManager.SupportElementField("OpenChannelWeightingMethod");
            // The weighting method is stored per catalog conduit; it is mapped to a shared
            // weighting object near the end of this method.
            var weightingRoughnessType = (WeightingRoughnessMethod)fieldWeightingMethod.GetValue(catalogConduitId);
            var irregularChannelCollectionListManager = (ICollectionFieldListManager)fieldIrregularChannelCollection.GetValue(catalogConduitId);
            // get values from ICollectionField            
            var fieldStation = irregularChannelCollectionListManager.Field("IrregularChannelCollection_Station");
            var fieldElevation = irregularChannelCollectionListManager.Field("IrregularChannelCollection_Elevation");
            // The row count sets the array sizes. Station and elevation values are then read by
            // position 0 to count-1 from the GetValues dictionaries.
            int irregularChannelItems = irregularChannelCollectionListManager.Count;

            double[] stations = new double[irregularChannelItems];
            double[] elevations = new double[irregularChannelItems];

            double[] segmentalRoughnessCoef = null;
            double[] roughnessCoefZoneStartIndicies = null;
            double[] roughnessCoefZoneEndIndicies = null;

            //get station Values
            IDictionary stationsDictionary = fieldStation.GetValues();
            string strStation = TextManager.Current["IrregularChannelCollection_Station"];
            string strConduitVariable = TextManager.Current["IrregularChannelCollection"];
            //validate number of item in the table before reading values
            this.ConduitValidater.ValidateNumberOfItemsInTable(NotificationLevel.Error, catalogConduitId, strConduitVariable, MINIMUMNUMBEROFITEMSINSTATIONELEVATIONTABLE, stationsDictionary,isValidating);
            this.ConduitValidater.ValidateDataInAscendingOrder(NotificationLevel.Error, catalogConduitId, strStation, strConduitVariable, stationsDictionary,isValidating);
            
            //get elevation Values
            IDictionary elevationsDictionary = fieldElevation.GetValues();
            // previousStation starts far below any station, so the first value is kept unless it
            // is even lower. Each later station that is not at least SMALLVALUE above the previous
            // one is moved to 0.01 above it: 0, 10, 10, 20 becomes 0, 10, 10.01, 20, and 0, 10, 5
            // becomes 0, 10, 10.01. The result increases strictly.
            var previousStation = -9.999999999e+09;
            for (int i = 0; i < irregularChannelItems; i++)
            {
                double dblCurrentStation = (double)stationsDictionary[i];
                if (dblCurrentStation - previousStation < SMALLVALUE)
                {
                    dblCurrentStation = previousStation + 0.01;
                }
                stations[i] = dblCurrentStation;
                elevations[i] = (double)elevationsDictionary[i];
                previousStation = dblCurrentStation;
            }

            // Elevations are checked after the station pass; the elevations array itself is never
            // adjusted.
            this.ConduitValidater.ValidateIrregularChannelsElevationValues(catalogConduitId, elevations, isValidating);

            var fieldCatalogConduitRoughnessType = CatalogConduitManager.SupportElementField("CatalogConduitRoughnessType");
            // The same field read in GetCatalogConduitSection is cast here to
            // CatalogConduitRoughnessTypeEnum. Its Constant, BankChannel, Irregular, Depth and
            // Flow values drive the switches below.
            var catalogConduitRoughnessType = (CatalogConduitRoughnessTypeEnum)fieldCatalogConduitRoughnessType.GetValue(catalogConduitId);

            ConduitValidater.ValidateAgainstInvalidRoughnessTypeByShapeType(catalogConduitId,
                catalogConduitRoughnessType, ConduitShapeEnum.Irregular, isValidating); //shape is irregular in this instance
            
            // Only the names that match the roughness type get filled; the rest stay empty and are
            // never read.
            string fieldLeftBankName = "";
            string fieldChannelName = "";
            string fieldRightBankName = "";
            string fieldIrregularDataName = "";
            string fieldConstantRoughnessValueName = "";

            // Flow and Depth are rejected here, and the roughness-type switch below returns null
            // for them.
            if (catalogConduitRoughnessType == CatalogConduitRoughnessTypeEnum.Flow)
            {
                this.ConduitValidater.CreateUserNotification(
                    NotificationLevel.Error, catalogConduitId,
                    "RoughnessFlowNotSupported",
                    string.Empty, new object[] { "RoughnessType", 100 }, isValidating);

            }
            else if (catalogConduitRoughnessType == CatalogConduitRoughnessTypeEnum.Depth)
            {
                this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId,
                    "RoughnessDepthNotSupported", string.Empty, new object[] { "RoughnessType", 100 }, isValidating);
            }

            // Picks field names by friction method and roughness type. Constant uses one
            // conduit-level field, BankChannel uses three conduit-level fields for left bank,
            // channel and right bank, and Irregular uses a column of the station table. For
            // example, Mannings with BankChannel picks the three bank ManningsN fields.
            switch (hmFrictionMethod)
            {
                case HmFrictionMethodEnum.Mannings:
                    switch (catalogConduitRoughnessType)
                    {
                        case CatalogConduitRoughnessTypeEnum.Constant:
                            fieldConstantRoughnessValueName = "ConstantRoughnessType_ManningsN";
                            break;

                        case CatalogConduitRoughnessTypeEnum.BankChannel:
                            fieldLeftBankName = "BankChannelType_LeftManningsN";
                            fieldChannelName = "BankChannelType_ChannelManningsN";
                            fieldRightBankName = "BankChannelType_RightManningsN";
                            break;
                        case CatalogConduitRoughnessTypeEnum.Irregular:
                            fieldIrregularDataName = "IrregularChannelCollection_ManningsN";
                            break;
                    }
                    break;
                case HmFrictionMethodEnum.HazenWilliams:
                    switch (catalogConduitRoughnessType)
                    {
                        case CatalogConduitRoughnessTypeEnum.Constant:
                            fieldConstantRoughnessValueName = "ConstantRoughnessType_HazenWilliamsC";
                            break;

                        case CatalogConduitRoughnessTypeEnum.BankChannel:
                            fieldLeftBankName = "BankChannelType_LeftHazenWilliamsC";
                            fieldChannelName = "BankChannelType_ChannelHazenWilliamsC";
                            fieldRightBankName = "BankChannelType_RightHazenWilliamsC";
                            break;
                        case CatalogConduitRoughnessTypeEnum.Irregular:
                            fieldIrregularDataName = "IrregularChannelCollection_HazenWilliamsC";
                            break;
                    }
                    break;
                case HmFrictionMethodEnum.DarcyWeisbach:
                    switch (catalogConduitRoughnessType)
                    {
                        case CatalogConduitRoughnessTypeEnum.Constant:
                            fieldConstantRoughnessValueName = "ConstantRoughnessType_DarcyWeisbachE";
                            break;
                        case CatalogConduitRoughnessTypeEnum.BankChannel:
                            fieldLeftBankName = "BankChannelType_LeftDarcyWeisbachE";
                            fieldChannelName = "BankChannelType_ChannelDarcyWeisbachE";
                            fieldRightBankName = "BankChannelType_RightDarcyWeisbachE";
                            break;
                        case CatalogConduitRoughnessTypeEnum.Irregular:
                            fieldIrregularDataName = "IrregularChannelCollection_DarcyWeisbachE";
                            break;
                    }
                    break;
                case HmFrictionMethodEnum.Kutters:
                    switch (catalogConduitRoughnessType)
                    {
                        case CatalogConduitRoughnessTypeEnum.Constant:
                            fieldConstantRoughnessValueName = "ConstantRoughnessType_KuttersN";
                            break;
                        case CatalogConduitRoughnessTypeEnum.BankChannel:
                            fieldLeftBankName = "BankChannelType_LeftKuttersN";
                            fieldChannelName = "BankChannelType_ChannelKuttersN";
                            fieldRightBankName = "BankChannelType_RightKuttersN";
                            break;
                        case CatalogConduitRoughnessTypeEnum.Irregular:
                            fieldIrregularDataName = "IrregularChannelCollection_KuttersN";
                            break;
                    }
                    break;
            }

            switch (catalogConduitRoughnessType)
            {
                case CatalogConduitRoughnessTypeEnum.Constant:
                    // This local holds whichever constant field the friction method chose, not
                    // only Manning's n. The new double[1] on the next line gives a start index of
                    // 0, so with 5 stations the one zone runs from 0 to 4.
                    var constantRoughnessManningsN = (IUnitizedField)CatalogConduitManager.SupportElementField(fieldConstantRoughnessValueName);
                    segmentalRoughnessCoef = new double[] { constantRoughnessManningsN.GetDoubleValue(catalogConduitId) };
                    roughnessCoefZoneStartIndicies = new double[1];
                    // A single zone spanning the first to the last station carries the constant
                    // coefficient.
                    roughnessCoefZoneEndIndicies = new double[] { stations.Length - 1 };
                    break;
                #region SegmentalWithBank
                case CatalogConduitRoughnessTypeEnum.BankChannel:
                    IUnitizedField fieldLeftRoughness = (IUnitizedField)CatalogConduitManager.SupportElementField(fieldLeftBankName);
                    IUnitizedField fieldChannelRoughness = (IUnitizedField)CatalogConduitManager.SupportElementField(fieldChannelName);
                    IUnitizedField fieldRightRoughness = (IUnitizedField)CatalogConduitManager.SupportElementField(fieldRightBankName);
                    
                    // Reads and range-checks the three bank roughness values and returns them in
                    // left, channel, right order, matching the three zones built below.
                    ValidateBankChannelRoughness(
                        catalogConduitId, 
                        fieldLeftRoughness, 
                        fieldChannelRoughness, 
                        fieldRightRoughness,
                        hmFrictionMethod, 
                        out segmentalRoughnessCoef,
                        isValidating);

                    // Bank stations are matched by exact equality against the adjusted station
                    // array. A bank station equal to a station that the earlier pass moved
                    // therefore finds no match.
                    var fieldLeftBankStation = (IUnitizedField)CatalogConduitManager.SupportElementField("IrregularChannelType_LeftBankStation");
                    double leftBankStation = fieldLeftBankStation.GetDoubleValue(catalogConduitId);
                    var fieldRightBankStation = (IUnitizedField)CatalogConduitManager.SupportElementField("IrregularChannelType_RightBankStation");
                    double rightBankStation = fieldRightBankStation.GetDoubleValue(catalogConduitId);
                    int nLeftBankStationIndex = -1;
                    int nRightBankStationIndex = -1;

                    for (int i = 0; i < stations.Length; i++)
                    {
                        if (stations[i].Equals(leftBankStation))
                        {
                            nLeftBankStationIndex = i;
                        }

                        if (stations[i].Equals(rightBankStation))
                        {
                            nRightBankStationIndex = i;
                        }
                    }
                    // A missing bank station raises an error, but its -1 index still goes into the
                    // zone arrays below.
                    if (nLeftBankStationIndex < 0)
                    {
                        this.ConduitValidater.CreateUserNotification
                            (NotificationLevel.Error, catalogConduitId, MessageKeys.ValueMustMatchExistingStation.ToString(), string.Empty, new object[] { TextManager.Current["IrregularChannelType_LeftBankStation"] }, isValidating);
                    }

                    if (nRightBankStationIndex < 0)
                    {
                        this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId,
                            MessageKeys.ValueMustMatchExistingStation.ToString(), string.Empty, new object[] { TextManager.Current["IrregularChannelType_RightBankStation"] }, isValidating);
                    }

                    // Left and right banks on the same station would give the channel zone zero
                    // length, so this is raised as an error.
                    if ((nLeftBankStationIndex >= 0) && (nRightBankStationIndex >= 0) && (nLeftBankStationIndex == nRightBankStationIndex))
                    {
                        this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId,
                            MessageKeys.LeftBankStationEqualToRightBankStation.ToString(), string.Empty, new object[] { TextManager.Current["IrregularChannelType_LeftBankStation"], TextManager.Current["IrregularChannelType_RightBankStation"] }, isValidating);
                    }

                    // Builds three zones: left overbank from 0 to L, channel from L to R, and
                    // right overbank from R to n-1. Stations 0, 5, 10, 15, 20 with banks at 5 and
                    // 15 give L=1 and R=3, so the starts are {0, 1, 3} and the ends are {1, 3, 4}.
                    roughnessCoefZoneStartIndicies = new double[] { 0,
                                                                    nLeftBankStationIndex,
                                                                    nRightBankStationIndex};
                    roughnessCoefZoneEndIndicies = new double[] { nLeftBankStationIndex,
                                                                  nRightBankStationIndex,
                                                                  stations.Length - 1 };
                    break;

                #endregion
                
                #region SpaceSegmental
                case CatalogConduitRoughnessTypeEnum.Irregular:
                    // The roughness column named for the friction method has one value per row,
                    // and ValidateHorizontalSegmentRoughness keeps the first Count-1 of them, one
                    // per segment between neighbouring stations.
                    var fieldRoughnessCoefficient = irregularChannelCollectionListManager.Field(fieldIrregularDataName);
                    // get roughness values for the "SpaceSegmental" option
                    ValidateHorizontalSegmentRoughness(catalogConduitId, fieldRoughnessCoefficient, hmFrictionMethod, out segmentalRoughnessCoef,isValidating);

                    // Builds one zone per pair of neighbouring stations, zone i running from i to
                    // i+1. For example, 4 stations give starts {0, 1, 2} and ends {1, 2, 3}.
                    roughnessCoefZoneStartIndicies = new double[stationsDictionary.Count - 1];
                    roughnessCoefZoneEndIndicies = new double[stationsDictionary.Count - 1];

                    for (int i = 0; i < roughnessCoefZoneStartIndicies.Length; i++)
                    {
                        roughnessCoefZoneStartIndicies[i] = i;
                        roughnessCoefZoneEndIndicies[i] = i + 1;
                    }
                    break;
                #endregion

                case CatalogConduitRoughnessTypeEnum.Depth:
                    this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId,
                        "RoughnessDepthNotSupported", string.Empty, new object[] { "RoughnessType", 100 }, isValidating);
                    // not yet implemented by engine
                    return null;
                case CatalogConduitRoughnessTypeEnum.Flow:
                    this.ConduitValidater.CreateUserNotification(NotificationLevel.Error, catalogConduitId,
                        "RoughnessFlowNotSupported", string.Empty, new object[] { "RoughnessType", 100 }, isValidating);
                    // not yet implemented by engine
                    return null;
            }
            UniformFlowSections.WeightedRoughnessMethodBase weightingRoughnessMethod = null;

            // The stored weighting method selects the shared Instance of the matching weighting
            // class; any other value leaves it null.
            switch (weightingRoughnessType)
            {
                case WeightingRoughnessMethod.ColebatchMethod:
                    weightingRoughnessMethod = UniformFlowSections.Colebatch.Instance;
                    break;
                case WeightingRoughnessMethod.CoxMethod:
                    weightingRoughnessMethod = UniformFlowSections.Cox.Instance;
                    break;
                case WeightingRoughnessMethod.HortonMethod:
                    weightingRoughnessMethod = UniformFlowSections.Hortons.Instance;
                    break;
                case WeightingRoughnessMethod.ImprovedLotterMethod:
                    weightingRoughnessMethod = UniformFlowSections.ImprovedLotters.Instance;
                    break;
                case WeightingRoughnessMethod.LotterMethod:
                    weightingRoughnessMethod = UniformFlowSections.Lotters.Instance;
                    break;
                case WeightingRoughnessMethod.PavlovskiiMethod:
                    weightingRoughnessMethod = UniformFlowSections.Pavlovskii.Instance;
                    break;

            }

            // Arrays that are still null here are replaced with empty ones before the section is
            // built. This happens when the roughness type matched none of the switch cases above.
            if (segmentalRoughnessCoef == null)
            {
                segmentalRoughnessCoef = new double[0];
            }
            if (roughnessCoefZoneStartIndicies == null)
            {
                roughnessCoefZoneStartIndicies = new double[0];
            }
            if (roughnessCoefZoneEndIndicies == null)
            {
                roughnessCoefZoneEndIndicies = new double[0];
            }

            var hydraulicsSection = new UniformFlowSections.IrregularSection(stations, elevations, segmentalRoughnessCoef, roughnessCoefZoneStartIndicies, roughnessCoefZoneEndIndicies, weightingRoughnessMethod);
            return hydraulicsSection;
        }

        /// <summary>
        /// Returns all values of a conduit-level field as an id-keyed dictionary; no working unit
        /// is set.
        /// </summary>
        private IHmIDToObjectDictionary GetObjectValues(string fieldName)
        {
            IField field = CatalogConduitManager.SupportElementField(fieldName);
            return (IHmIDToObjectDictionary)field.GetValues();
        }

        /// <summary>
        /// Sets the working unit before GetValues so the returned numbers are in that unit; fields
        /// that are not unitized are read as stored. Each caching property calls this once.
        /// </summary>
        private IHmIDToDoubleDictionary GetDoubleValues(string fieldName, UnitConversionManager.UnitIndex workingUnit)
        {
            var field = CatalogConduitManager.SupportElementField(fieldName);
            if(field is IUnitizedField)
            {
                ((IUnitizedField)field).WorkingUnitIndex = workingUnit;
            }
            return (IHmIDToDoubleDictionary)field.GetValues();
        }

        /// <summary>
        /// Cast with as; this manager serves every SupportElementField lookup on catalog conduit
        /// fields in this class.
        /// </summary>
        private ISupportElementManager CatalogConduitManager
        {
            get
            {
                return ModelingElementManager as ISupportElementManager;
            }
        }

        private bool IsValidating
        {
            get
            {
                return m_boolIsValidating;
            }
            set
            {
                m_boolIsValidating = value;
            }
        }

        /// <summary>
        /// Shape and material are read for all catalog conduits on first access, and later requests
        /// look them up by id.
        /// </summary>
        private IHmIDToObjectDictionary CatalogConduitShape
        {
            get
            {
                if (m_objCatalogConduitShape == null)
                {
                    m_objCatalogConduitShape = GetObjectValues("CatalogConduitShape");
                }
                return m_objCatalogConduitShape;
            }
        }


        private IHmIDToObjectDictionary CatalogConduitMaterial
        {
            get
            {
                if (m_objCatalogConduitMaterial == null)
                {
                    m_objCatalogConduitMaterial = GetObjectValues("CatalogConduit_Material");
                }
                return m_objCatalogConduitMaterial;
            }
        }

        private IHmIDToDoubleDictionary CatalogConduitDiameter
        {
            get
            {
                if (m_dblDiameter == null)
                {
                    m_dblDiameter = GetDoubleValues("CatalogConduitDiameter", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblDiameter;
            }
        }

        private IHmIDToDoubleDictionary CatalogConduitRise
        {
            get
            {
                if (m_dblRise == null)
                {
                    m_dblRise = GetDoubleValues("CatalogConduitRise", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblRise;
            }
        }

        public IHmIDToDoubleDictionary CatalogConduitSpan
        {
            get
            {
                if (m_dblSpan == null)
                {
                    m_dblSpan = GetDoubleValues("CatalogConduitSpan", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblSpan;
            }
        }

        /// <summary>
        /// A dimensionless exponent, read with UnitIndex.None and used by the PowerChannel case.
        /// </summary>
        public IHmIDToDoubleDictionary PowerFunctionExponentN
        {
            get
            {
                if (m_PowerFunctionExponentN == null)
                {
                    m_PowerFunctionExponentN = GetDoubleValues("PowerChannelType_PowerExponenet", UnitConversionManager.UnitIndex.None);
                }
                return m_PowerFunctionExponentN;
            }
        }

        /// <summary>
        /// Read in inches and used by the RectangularRoundBottom case.
        /// </summary>
        public IHmIDToDoubleDictionary RectRoundBottomRadius
        {
            get
            {
                if (m_RectRoundBottomRadius == null)
                {
                    m_RectRoundBottomRadius = GetDoubleValues("RectRoundChannelType_RectBottomRadius", UnitConversionManager.UnitIndex.Inches);
                }
                return m_RectRoundBottomRadius;
            }
        }

        public IHmIDToDoubleDictionary TrapezoidalBottomWidth
        {
            get
            {
                if (m_dblBottomWidth == null)
                {
                    m_dblBottomWidth = GetDoubleValues("TrapezoidalChannelType_BottomWidth", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblBottomWidth;
            }
        }

        public IHmIDToDoubleDictionary TrapezoidalRightSlope
        {
            get
            {
                if (m_dblRightSlope == null)
                {
                    m_dblRightSlope = GetDoubleValues("TrapezoidalChannelType_RightSideSlope", UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical);
                }
                return m_dblRightSlope;
            }
        }

        public IHmIDToDoubleDictionary TrapezoidalLeftSlope
        {
            get
            {
                if (m_dblLeftSlope == null)
                {
                    m_dblLeftSlope = GetDoubleValues("TrapezoidalChannelType_LeftSideSlope", UnitConversionManager.UnitIndex.FootHorizontalPerFootVertical);
                }
                return m_dblLeftSlope;
            }
        }

        public IHmIDToDoubleDictionary ArchFullArea
        {
            get
            {
                if (m_dblArchFullArea == null)
                {
                    m_dblArchFullArea = GetDoubleValues("PipeArchType_FullArea", UnitConversionManager.UnitIndex.SquareInches);
                }
                return m_dblArchFullArea;
            }
        }

        public IHmIDToDoubleDictionary ArchBottomRadius
        {
            get
            {
                if (m_dblArchBottomRadius == null)
                {
                    m_dblArchBottomRadius = GetDoubleValues("PipeArchType_BottomRadius", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblArchBottomRadius;
            }
        }

        public IHmIDToDoubleDictionary ArchCornerRadius
        {
            get
            {
                if (m_dblArchCornerRadius == null)
                {
                    m_dblArchCornerRadius = GetDoubleValues("PipeArchType_CornerRadius", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblArchCornerRadius;
            }
        }

        public IHmIDToDoubleDictionary ArchTopRadius
        {
            get
            {
                if (m_dblArchTopRadius == null)
                {
                    m_dblArchTopRadius = GetDoubleValues("PipeArchType_TopRadius", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblArchTopRadius;
            }
        }

        public IHmIDToDoubleDictionary ArchBottomDistance
        {
            get
            {
                if (m_dblArchBottomDistance == null)
                {
                    m_dblArchBottomDistance = GetDoubleValues("PipeArchType_BottomDistance", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblArchBottomDistance;
            }
        }

        /// <summary>
        /// ManningsN, KuttersN, HazenWilliamsC and DarcyWeisbachE hold the conduit-level constant
        /// roughness that ValidateSingleRoughness uses for Irregular shapes. The first three are
        /// dimensionless, while DarcyWeisbachE is read in inches.
        /// </summary>
        public IHmIDToDoubleDictionary ManningsN
        {
            get
            {
                if (m_dblManningsN == null)
                {
                    m_dblManningsN = GetDoubleValues("ConstantRoughnessType_ManningsN", UnitConversionManager.UnitIndex.None);
                }
                return m_dblManningsN;
            }
        }

        public IHmIDToDoubleDictionary KuttersN
        {
            get
            {
                if (m_dblKuttersN == null)
                {
                    m_dblKuttersN = GetDoubleValues("ConstantRoughnessType_KuttersN", UnitConversionManager.UnitIndex.None);
                }
                return m_dblKuttersN;
            }
        }

        public IHmIDToDoubleDictionary HazenWilliamsC
        {
            get
            {
                if (m_dblHazenWilliamsC == null)
                {
                    m_dblHazenWilliamsC = GetDoubleValues("ConstantRoughnessType_HazenWilliamsC", UnitConversionManager.UnitIndex.None);
                }
                return m_dblHazenWilliamsC;
            }
        }

        public IHmIDToDoubleDictionary DarcyWeisbachE
        {
            get
            {
                if (m_dblDarcyWeisbachE == null)
                {
                    m_dblDarcyWeisbachE = GetDoubleValues("ConstantRoughnessType_DarcyWeisbachE", UnitConversionManager.UnitIndex.Inches);
                }
                return m_dblDarcyWeisbachE;
            }
        }
        /// <summary>
        /// Label field from the modeling element manager, used only in notification text.
        /// </summary>
        public IField CatalogConduitLabelField
        {
            get
            {
                if (m_fieldCatalogConduitLabel == null)
                {
                    m_fieldCatalogConduitLabel = ModelingElementManager.ModelingElementField("Label");
                }
                return m_fieldCatalogConduitLabel;
            }
        }
        /// <summary>
        /// Created empty on first access and shared by every request on this reader, so its marks
        /// persist for the reader's whole life.
        /// </summary>
        public IHmIDToObjectDictionary ValidatedCatalogConduit
        {
            get
            {
                if (m_mapCatalogConduitValidated == null)
                {
                    m_mapCatalogConduitValidated = new HmIDToObjectHashtable();
                }
                return m_mapCatalogConduitValidated;
            }
        }
        /// <summary>
        /// Reads one roughness value for the chosen friction method into adRoughnessValue. When
        /// isIrregular is set, the value comes from the conduit's constant-roughness dictionary;
        /// otherwise it comes from class-size row rowID. fieldName tracks which field was used, so
        /// the range-check message can name it.
        /// </summary>
        private void ValidateSingleRoughness(int aiCatalogConduitID, ICollectionFieldListManager cflm, int rowID, bool isIrregular, HmFrictionMethodEnum africtionMethod, ref double adRoughnessValue, bool isValidating)
        {
            string fieldName = string.Empty;
            switch (africtionMethod)
            {
                case HmFrictionMethodEnum.Mannings:
                    if (isIrregular)
                    {
                        adRoughnessValue = ManningsN[aiCatalogConduitID];
                        fieldName = "ConstantRoughnessType_ManningsN";
                    }
                    else
                    {
                        var manningFrictionDataForClassSize = cflm.Field("ClassSizeCollection_ManningsN") as IUnitizedField;
                        adRoughnessValue = manningFrictionDataForClassSize.GetDoubleValue(rowID);
                        fieldName = "ClassSizeCollection_ManningsN";
                    } 
                    break;
                case HmFrictionMethodEnum.DarcyWeisbach:
                    if (isIrregular)
                    {
                        adRoughnessValue = DarcyWeisbachE[aiCatalogConduitID];
                        fieldName = "ConstantRoughnessType_DarcyWeisbachE";
                    }
                    else
                    {
                        var darcyFrictionDataForClassSize = cflm.Field("ClassSizeCollection_DarcyWeisbachE") as IUnitizedField;
                        adRoughnessValue = darcyFrictionDataForClassSize.GetDoubleValue(rowID);
                        fieldName = "ClassSizeCollection_DarcyWeisbachE";
                    } 
                    break;
                case HmFrictionMethodEnum.HazenWilliams:
                    if (isIrregular)
                    {
                        adRoughnessValue = HazenWilliamsC[aiCatalogConduitID];
                        fieldName = "ConstantRoughnessType_HazenWilliamsC";
                    }
                    else
                    {
                        var hazenFrictionDataForClassSize = cflm.Field("ClassSizeCollection_HazenWilliamsC") as IUnitizedField;
                        adRoughnessValue = hazenFrictionDataForClassSize.GetDoubleValue(rowID);
                        fieldName = "ClassSizeCollection_HazenWilliamsC";
                    } 
                    break;
                case HmFrictionMethodEnum.Kutters:
                    if (isIrregular)
                    {
                        adRoughnessValue = KuttersN[aiCatalogConduitID];
                        fieldName = "ConstantRoughnessType_KuttersN";
                    }
                    else
                    {
                        var kutterFrictionDataForClassSize = cflm.Field("ClassSizeCollection_KuttersN") as IUnitizedField;
                        adRoughnessValue = kutterFrictionDataForClassSize.GetDoubleValue(rowID);
                        fieldName = "ClassSizeCollection_KuttersN";
                    } 
                    break;
            }

            // A conduit that is already validated keeps the value read above but skips the range
            // check. On a first call the value is checked and the conduit is then marked.
            if (ValidatedCatalogConduit.Contains(aiCatalogConduitID))
            {
                return;
            }

            ValidateRoughnessValue(aiCatalogConduitID, TextManager.Current[fieldName], africtionMethod, adRoughnessValue, isValidating);

            ValidatedCatalogConduit[aiCatalogConduitID] = true;
        }

        /// <summary>
        /// Reads the roughness column by row position and keeps Count-1 values, one per station
        /// segment, so the last row's value is dropped. Every kept value is range-checked. The
        /// column needs at least one row; with exactly one row the result is empty.
        /// </summary>
        private void ValidateHorizontalSegmentRoughness(int aiConduitID, IField afieldRoughness, HmFrictionMethodEnum africtionMethodTypeEnum, out double[] adRoughnessCoeff, bool isValidaing)
        {
            IDictionary horizSegmentRoughnessDict = afieldRoughness.GetValues();
            adRoughnessCoeff = new double[horizSegmentRoughnessDict.Count - 1];

            for (int i = 0; i < adRoughnessCoeff.Length; i++)
            {
                adRoughnessCoeff[i] = System.Convert.ToDouble(horizSegmentRoughnessDict[i]);
                ValidateRoughnessValue(aiConduitID, TextManager.Current[afieldRoughness.Name], africtionMethodTypeEnum, adRoughnessCoeff[i], isValidaing);
            }
        }

        /// <summary>
        /// Each of the three conduit-level values is range-checked separately, so one call can
        /// raise up to three errors.
        /// </summary>
        private void ValidateBankChannelRoughness(int aiConduitID, IUnitizedField afieldLeftRoughness, IUnitizedField afieldChannelRoughness, IUnitizedField afieldRightRougness, HmFrictionMethodEnum africtionMethodTypeEnum, out double[] adRoughnessCoeff, bool isValidaing)
        {
          
            double leftRoughness = afieldLeftRoughness.GetDoubleValue(aiConduitID);
            double channelRoughness = afieldChannelRoughness.GetDoubleValue(aiConduitID);
            double rightRoughness = afieldRightRougness.GetDoubleValue(aiConduitID); 

            ValidateRoughnessValue(aiConduitID, TextManager.Current[afieldLeftRoughness.Name], africtionMethodTypeEnum, leftRoughness, isValidaing);
            ValidateRoughnessValue(aiConduitID, TextManager.Current[afieldChannelRoughness.Name], africtionMethodTypeEnum, channelRoughness, isValidaing);
            ValidateRoughnessValue(aiConduitID, TextManager.Current[afieldRightRougness.Name], africtionMethodTypeEnum, rightRoughness, isValidaing);

            adRoughnessCoeff = new double[] { leftRoughness, channelRoughness, rightRoughness };
        }

        /// <summary>
        /// Hazen-Williams C must lie in [0.0001, 249.9999], and every other method's value must lie
        /// in [0.0000001, 0.9999]. So C = 130 passes and 250 fails, while Manning's n = 0.013
        /// passes and 1.2 fails. The message shows the value to four decimals plus both bounds, all
        /// in the current culture.
        /// </summary>
        private void ValidateRoughnessValue(
            int aiConduitID,
            string astrFieldName,
            HmFrictionMethodEnum africtionMethodTypeEnum,
            double adRoughnessValue,
            bool isValidating)
        {
            if (africtionMethodTypeEnum == HmFrictionMethodEnum.HazenWilliams)
            {
                if (!((adRoughnessValue >= 0.0001) && (adRoughnessValue <= 249.9999)))
                {
                    ConduitValidater.CreateUserNotification(NotificationLevel.Error, aiConduitID, MessageKeys.GVFConduit_InvalidRoughnessValue.ToString(), string.Empty, new object[] { astrFieldName, adRoughnessValue.ToString("F4", System.Globalization.CultureInfo.CurrentCulture), 0.0001.ToString(System.Globalization.CultureInfo.CurrentCulture), 249.9999.ToString(System.Globalization.CultureInfo.CurrentCulture) }, isValidating);
                }
            }
            else
            {
                if (!((adRoughnessValue >= (0.0001 / 1000)) && (adRoughnessValue <= 0.9999)))
                {
                    ConduitValidater.CreateUserNotification(NotificationLevel.Error, aiConduitID, MessageKeys.GVFConduit_InvalidRoughnessValue.ToString(), string.Empty, new object[] { astrFieldName, adRoughnessValue.ToString("F4", System.Globalization.CultureInfo.CurrentCulture), (0.0001 / 1000).ToString(System.Globalization.CultureInfo.CurrentCulture), 0.9999.ToString(System.Globalization.CultureInfo.CurrentCulture) }, isValidating);
                }
            }
        }

        /// <summary>
        /// Maps each catalog shape to the conduit shape that the section switch assigns. Both
        /// circular catalog values map to the circular type, and any unlisted value gives
        /// Undefined, which is then what the roughness-type check receives.
        /// </summary>
        private ConduitShapeEnum GetConduitShapeIypeFromCatalogConduitShape(CatalogConduitShapeEnum catalogConduitShape)
        {
            switch (catalogConduitShape)
            {
                case CatalogConduitShapeEnum.BasketHandlePipe:
                    return ConduitShapeEnum.BasketHandleConduitType;

                case CatalogConduitShapeEnum.BasketHandleArch:
                    return ConduitShapeEnum.BasketHandleArch;

                case CatalogConduitShapeEnum.Box:
                    return ConduitShapeEnum.BoxConduitType;

                case CatalogConduitShapeEnum.CatenaryPipe:
                    return ConduitShapeEnum.CatenaryConduitType;

                case CatalogConduitShapeEnum.CircularPipe: // the value 139's schema stores for a circular class
                case CatalogConduitShapeEnum.Circular:
                    return ConduitShapeEnum.CircularConduitType;

                case CatalogConduitShapeEnum.Egg:
                    return ConduitShapeEnum.EggConduitType;

                case CatalogConduitShapeEnum.Elliptical:
                    return ConduitShapeEnum.Ellipse;

                case CatalogConduitShapeEnum.Gothic:
                    return ConduitShapeEnum.GothicConduitType;

                case CatalogConduitShapeEnum.Horseshoe:
                    return ConduitShapeEnum.HorseshoeConduitType;

                case CatalogConduitShapeEnum.Irregular:
                    return ConduitShapeEnum.Irregular;

                case CatalogConduitShapeEnum.IrregularClosedSectionPipe:
                    return ConduitShapeEnum.IrregularClosedSectionType;

                case CatalogConduitShapeEnum.ModBasketHandle:
                    return ConduitShapeEnum.ModifiedBasketHandle;

                case CatalogConduitShapeEnum.ParabolicChannel:
                    return ConduitShapeEnum.ParabolicChannelType;

                case CatalogConduitShapeEnum.PipeArch:
                    return ConduitShapeEnum.PipeArchConduitType;

                case CatalogConduitShapeEnum.PowerChannel:
                    return ConduitShapeEnum.PowerChannelType;

                case CatalogConduitShapeEnum.RectangularRoundBottom:
                    return ConduitShapeEnum.RectRoundChannelType;

                case CatalogConduitShapeEnum.RectangularTriangularBottom:
                    return ConduitShapeEnum.RectTriangleChannelType;

                case CatalogConduitShapeEnum.SemiCircular:
                    return ConduitShapeEnum.SemiCircularConduitType;

                case CatalogConduitShapeEnum.SemiEllipticalPipe:
                    return ConduitShapeEnum.SemiEllipseConduitType;

                case CatalogConduitShapeEnum.Trapezoidal:
                    return ConduitShapeEnum.TrapezoidalConduitType;

                case CatalogConduitShapeEnum.V:
                    return ConduitShapeEnum.VOpenChannel;

                default:
                    return ConduitShapeEnum.Undefined;
            }
        }        
    }
}
