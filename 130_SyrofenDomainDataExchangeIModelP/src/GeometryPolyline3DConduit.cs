/*
 * Supplies the conduit-specific inputs for the multi-shape 3D link export: the section shape type,
 * the upstream and downstream invert elevations, and the rise/span or trapezoid dimensions of each
 * conduit. The constructor resolves catalog support fields and conduit domain fields and puts
 * lengths in the transformed field's working unit, while slopes are put in foot per foot.
 * GetShapeType branches on conduit type: user-defined conduits read their own shape field, and
 * catalog conduits go to GetShapeTypeFromCatalog. GetRiseSpan and GetTrapezoidParams prefer the
 * equivalent values when enough of them are set and otherwise read the conduit's own fields.
 * GetCatalogConduitData lazily caches catalog size rows.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.IModel.RemoteSupport.Diagram;
namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public partial class GeometryPolyline3DConduit : GeometryPolyline3DMultiShape
    {
        /// <summary>
        /// Protected so that other parts of this partial class and subclasses can read the
        /// conduit's chosen catalog size.
        /// </summary>
        protected IField m_catalogPipeSizeField;
        IField m_shapeField;
        IField m_conduitTypeField;
        IField m_catalogPipeField;
        IField m_catalogConduitShapeField;                                       
        /// <summary>
        /// The two irregular-section collection fields are resolved on the catalog conduit support
        /// type alongside the other catalog fields.
        /// </summary>
        IField m_irregularChannelCollField;
        IField m_irregularClosedCollField;
        /// <summary>
        /// The catalog length fields below are set to the working length unit in
        /// InitializeCatalogFields, and the catalog slope fields are set to foot per foot.
        /// </summary>
        IUnitizedField m_catalogDiameterField;
        IUnitizedField m_catalogRiseField;
        IUnitizedField m_catalogSpanField;
        IUnitizedField m_catalogTrapezoidalWidthField;
        IUnitizedField m_catalogTrapezoidalRightSlopeField;
        IUnitizedField m_catalogTrapezoidalLeftSlopeField;
        /// <summary>
        /// Conduit-level fields read directly when the equivalent values in the base class are not
        /// set for the current element.
        /// </summary>
        IUnitizedField m_riseField;
        IUnitizedField m_spanField;
        /// <summary>
        /// Upstream and downstream invert fields, which replace node elevations as the link's end
        /// elevations.
        /// </summary>
        IUnitizedField m_startInvertField;
        IUnitizedField m_stopInvertField;
        IUnitizedField m_leftSlopeField;
        IUnitizedField m_rightSlopeField;
        IUnitizedField m_bottomWidthField;               
        /// <summary>
        /// Catalog element id maps to size guid, which maps to {inside diameter, rise, span, left
        /// slope, right slope}. It stays null until the first GetCatalogConduitData call fills it.
        /// </summary>
        IDictionary<int, IDictionary<string, double[]>> m_catalogConduitCache;
        #region Constructors
        /// <summary>
        /// Both initializers are virtual and run from this constructor, so a subclass override
        /// executes before that subclass's own constructor body. Catalog fields are resolved first,
        /// then the conduit fields.
        /// </summary>
        public GeometryPolyline3DConduit(IField field, System.Collections.IDictionary fieldAttributes,DataExchangeBase dataExchange)
            : base(field, fieldAttributes,dataExchange)
        {                 
            InitializeCatalogFields(((IUnitizedField)m_field).WorkingUnitIndex);
            InitializeDomainElementFields(((IUnitizedField)m_field).WorkingUnitIndex);
        }
        #endregion
        #region Overrides

        protected override int GetShapeType(DataTransformationContext context)
        {
            // The value is unboxed directly, so every conduit must have a conduit type value.
            int conduitType = (int)m_conduitTypeField.GetValue(context.OldElementID);
            switch (conduitType)
            {
                case (int)ConduitType.UserDefined :
                    {
                        int userDefinedShapeType = (int)m_shapeField.GetValue(context.OldElementID);
                        if (userDefinedShapeType == (int)ChannelShapeType.Irregular)
                        {
                            // For irregular user-defined sections, the rise value becomes the
                            // equivalent diameter, which the GetLinkDiameter override in the base
                            // class then uses instead of the link diameter field.
                            m_equivalentDiameter = m_riseField.GetDoubleValue(context.OldElementID);
                        }
                        // The user-defined shape value is returned as is, so the base class switch
                        // decides whether it gets a shaped or a plain export.
                        return userDefinedShapeType;
                    }
               
                case (int)ConduitType.Catalog :
                    {
                        object value = m_catalogPipeField.GetValue(context.OldElementID);
                        // A catalog conduit with no catalog pipe chosen reports Undefined, which
                        // the base class switch exports as a plain 3D link.
                        if (value == null)
                        {
                            return (int)ChannelShapeType.Undefined;
                        }

                        int catalogID = (int)value;
                        return GetShapeTypeFromCatalog(catalogID,context.OldElementID);
                    }
            }

            // Any conduit type other than UserDefined or Catalog ends here with an
            // ArgumentException.
            throw new System.ArgumentException(); 
        }
      
        /// <summary>
        /// Conduits take their end elevations from their own invert fields instead of from the
        /// connected nodes. The fields are read in the working unit set at construction and then
        /// converted to UORs.
        /// </summary>
        protected override void GetStartStopElevationsInUors(DataTransformationContext context, ref double startElevation,ref double stopElevation)
        {
            startElevation = m_startInvertField.GetDoubleValue(context.OldElementID);
            stopElevation = m_stopInvertField.GetDoubleValue(context.OldElementID);
            
            startElevation = ConvertToUors(startElevation);
            stopElevation = ConvertToUors(stopElevation);            
        }

        protected override void GetRiseSpan(DataTransformationContext context, ref double rise, ref double span)
        {
            // The equivalent rise and span are used only when both are set. Otherwise the
            // ConduitRise and ConduitSpan fields are read.
            if (m_equivalentRise != null && m_equivalentSpan !=null)
            {
                base.GetRiseSpan(context, ref rise, ref span);
            }
            else
            {   
                rise = m_riseField.GetDoubleValue(context.OldElementID);
                span = m_spanField.GetDoubleValue(context.OldElementID);
            }
        }

        protected override void GetTrapezoidParams(DataTransformationContext context, ref double rise, ref double bottomWidth, ref double leftSlope, ref double rightSlope)
        {
            // All four equivalent values must be present. If any one is missing, every parameter
            // comes from the conduit's own fields, so values from the two sources are never mixed.
            if (m_equivalentRise != null && m_equivalentSpan !=null && m_leftSlope != null && m_rightSlope!=null)
            {
                base.GetTrapezoidParams(context, ref rise, ref bottomWidth, ref leftSlope, ref rightSlope);
            }
            else
            {
                rise = m_riseField.GetDoubleValue(context.OldElementID);
                // The bottom width comes from the conduit's TrapezoidalChannelType_BaseWidth field
                // in the working length unit.
                bottomWidth = m_bottomWidthField.GetDoubleValue(context.OldElementID);
                leftSlope = m_leftSlopeField.GetDoubleValue(context.OldElementID);
                rightSlope = m_rightSlopeField.GetDoubleValue(context.OldElementID);                                       
            
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resolves the catalog conduit support fields. Diameter, rise, span and bottom width take
        /// the supplied working unit.
        /// </summary>
        protected virtual void InitializeCatalogFields(UnitConversionManager.UnitIndex workingLengthUnit)
        {
            m_catalogConduitShapeField =
                m_importer.DomainDataSet.FieldManager.SupportElementField(SupportElementFields.CatalogConduitShape, DomainElementTypeAlternativeNames.CatalogConduit);

            m_catalogDiameterField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(SupportElementFields.CatalogConduitDiameter, DomainElementTypeAlternativeNames.CatalogConduit);
            m_catalogDiameterField.WorkingUnitIndex = workingLengthUnit;
            m_catalogRiseField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(SupportElementFields.CatalogConduitRise, DomainElementTypeAlternativeNames.CatalogConduit);
            m_catalogRiseField.WorkingUnitIndex = workingLengthUnit;
            m_catalogSpanField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(SupportElementFields.CatalogConduitSpan, DomainElementTypeAlternativeNames.CatalogConduit);
            m_catalogSpanField.WorkingUnitIndex = workingLengthUnit;
            m_catalogTrapezoidalWidthField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField("TrapezoidalChannelType_BottomWidth",
                DomainElementTypeAlternativeNames.CatalogConduit);
            m_catalogTrapezoidalWidthField.WorkingUnitIndex = workingLengthUnit;
            m_catalogTrapezoidalLeftSlopeField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField("TrapezoidalChannelType_LeftSideSlope",
                DomainElementTypeAlternativeNames.CatalogConduit);
            // Side slopes are fixed to foot per foot rather than the working length unit, so they
            // are read as ratios.
            m_catalogTrapezoidalLeftSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
            m_catalogTrapezoidalRightSlopeField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField("TrapezoidalChannelType_RightSideSlope",
                DomainElementTypeAlternativeNames.CatalogConduit);
            m_catalogTrapezoidalRightSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
            
            // The irregular channel and closed curve collection fields are resolved here without a
            // unit, since they are collections rather than lengths.
            m_irregularChannelCollField = m_importer.DomainDataSet.FieldManager.SupportElementField(
                "IrregularChannelCollection", DomainElementTypeAlternativeNames.CatalogConduit);
            m_irregularClosedCollField = m_importer.DomainDataSet.FieldManager.SupportElementField(
                "ElevationWidthCurve", DomainElementTypeAlternativeNames.CatalogConduit);

        }

        /// <summary>
        /// Resolves the per-conduit fields: catalog pipe id and size, conduit type, shape, inverts
        /// and section dimensions.
        /// </summary>
        protected virtual void InitializeDomainElementFields(UnitConversionManager.UnitIndex workingLengthUnit)
        {
            
            m_catalogPipeField =
                m_importer.DomainDataSet.FieldManager.DomainElementField(
                "CatalogPipeType_CatalogPipeID", 
                DomainElementTypeAlternativeNames.Physical,
                GeneralDomainElementTypes.Conduit);

            m_catalogPipeSizeField =
                m_importer.DomainDataSet.FieldManager.DomainElementField(
                "CatalogPipeType_CatalogPipeSize",
                DomainElementTypeAlternativeNames.Physical,
                GeneralDomainElementTypes.Conduit);

            m_conduitTypeField =
                m_importer.DomainDataSet.FieldManager.DomainElementField(
                DomainElementFields.ConduitType, 
                DomainElementTypeAlternativeNames.Physical,
                GeneralDomainElementTypes.Conduit);

            // Rise, span, bottom width and the inverts all use the transformed field's working
            // unit, the same unit used for node elevations in the base class.
            UnitConversionManager.UnitIndex startStopUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;

            m_shapeField =
                m_importer.DomainDataSet.FieldManager.DomainElementField("ConduitShape",
                DomainElementTypeAlternativeNames.Physical,
                GeneralDomainElementTypes.Conduit);

            // Inverts are resolved here, so GetStartStopElevationsInUors relies on the constructor
            // having run this.
            InitializeStartStopInvertFields(startStopUnitIndex);
            
            m_riseField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("ConduitRise", 
                DomainElementTypeAlternativeNames.Physical, 
                GeneralDomainElementTypes.Conduit);
            m_riseField.WorkingUnitIndex = startStopUnitIndex;

            m_spanField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("ConduitSpan", 
                DomainElementTypeAlternativeNames.Physical,
                GeneralDomainElementTypes.Conduit);
            m_spanField.WorkingUnitIndex = startStopUnitIndex;

            m_leftSlopeField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(DomainElementFields.TrapezoidalChannelType_LeftSideSlope,
                DomainElementTypeAlternativeNames.Physical, GeneralDomainElementTypes.Conduit);
            m_leftSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

            m_rightSlopeField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(DomainElementFields.TrapezoidalChannelType_RightSideSlope,
                DomainElementTypeAlternativeNames.Physical, GeneralDomainElementTypes.Conduit);
            m_rightSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

            m_bottomWidthField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("TrapezoidalChannelType_BaseWidth",
                DomainElementTypeAlternativeNames.Physical, GeneralDomainElementTypes.Conduit);
            m_bottomWidthField.WorkingUnitIndex = startStopUnitIndex;
        }


        /// <summary>
        /// The invert fields are resolved on the general physical link type rather than the conduit
        /// type.
        /// </summary>
        protected void InitializeStartStopInvertFields(UnitConversionManager.UnitIndex workingLengthUnit)
        {
            m_startInvertField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(
                "Physical_UpstreamInvert",
                DomainElementTypeAlternativeNames.Physical,
                GeneralDomainElementTypes.PhysicalLink);
            m_startInvertField.WorkingUnitIndex = workingLengthUnit;

            m_stopInvertField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField(
                "Physical_DownstreamInvert",
                DomainElementTypeAlternativeNames.Physical,
                GeneralDomainElementTypes.PhysicalLink);
            m_stopInvertField.WorkingUnitIndex = workingLengthUnit;
        }

        
        /// <summary>
        /// Returns the five-value size record for a catalog id and size guid, or null when either
        /// key is absent. The first call loads every row of the ClassSizeCollection cross-field
        /// list into m_catalogConduitCache, and later calls only look up, so rows added after that
        /// first load are not seen.
        /// </summary>
        double[] GetCatalogConduitData(int catalogId,string guid)
        {
            if (null == m_catalogConduitCache)
            {
                m_catalogConduitCache = new Dictionary<int, IDictionary<string, double[]>>();
                ICrossElementFieldListManager crossElementFieldListManager = m_importer.DomainDataSet.SupportElementManager(
                    106).CrossElementFieldListManager(
                    "ClassSizeCollection", new SortContextCollection(),new FilterContextCollection());
                int index = 0;
                IField elementIDField = crossElementFieldListManager.Field(
                    SupportElementCrossFields.ElementID);
                IField classSizeCollectionIDField = crossElementFieldListManager.Field(
                    "ClassSizeCollection_Guid");
                IUnitizedField insideDiameterField = (IUnitizedField)crossElementFieldListManager.Field(
                    "ClassSizeCollection_InsideDiameter");
                IUnitizedField riseField = (IUnitizedField)crossElementFieldListManager.Field(
                    "ClassSizeCollection_Rise");
                IUnitizedField spanField = (IUnitizedField)crossElementFieldListManager.Field(
                    "ClassSizeCollection_Span");
                IUnitizedField leftSlopeField =(IUnitizedField)crossElementFieldListManager.Field(
                    "ClassSizeCollection_LeftSideSlope");
                IUnitizedField rightSlopeField = (IUnitizedField)crossElementFieldListManager.Field(
                    "ClassSizeCollection_RightSideSlope");
                // Rows are walked by index until the element id reads DBNull. If row 0 is already
                // DBNull, the cache is left empty but non-null, so loading is not attempted again.
                if (elementIDField.GetValue(0) != System.DBNull.Value)
                {
                    do
                    {

                        int elementID = (int)elementIDField.GetValue(index);
                        string classSizeID = (string)classSizeCollectionIDField.GetValue(index);
                        IDictionary<string, double[]> catalogData;
                        if (!m_catalogConduitCache.TryGetValue(elementID, out catalogData))
                        {
                            catalogData = new Dictionary<string, double[]>();
                            m_catalogConduitCache.Add(elementID, catalogData);
                        }
                        double[] data;
                        // When an (element id, guid) pair occurs more than once, the first row's
                        // values are kept.
                        if (!catalogData.TryGetValue(classSizeID, out data))
                        {
                            // The order is fixed as inside diameter, rise, span, left slope, right
                            // slope. These fields get no working unit set here.
                            data = new double[]{insideDiameterField.GetDoubleValue(index),
                                riseField.GetDoubleValue(index),
                                spanField.GetDoubleValue(index),
                                leftSlopeField.GetDoubleValue(index),
                                rightSlopeField.GetDoubleValue(index)};
                            catalogData.Add(classSizeID, data);
                        }
                        ++index;
                    } while (elementIDField.GetValue(index) != System.DBNull.Value);
                }
            }
            IDictionary<string, double[]> catalogSizeData;
            if (!m_catalogConduitCache.TryGetValue(catalogId, out catalogSizeData))
            {
                // No size rows were loaded for this catalog element.
                return null;
            }
           
            double[] sizeData ;
            if (!catalogSizeData.TryGetValue(guid, out sizeData))
            {
                // The catalog element exists but has no row with this size guid.
                return null;
            }

            return sizeData;
        }
        #endregion
    }
}
