/*
 * Works out the shape code and the equivalent rise and span of a conduit polyline from whichever
 * end node is a cross-section node. GetShapeType finds that node and then reads its cross-section
 * type. Type 0 takes either trapezoidal dimensions or the extent of an irregular station/elevation
 * table, and type 1 hands a catalog id on to GetShapeTypeFromCatalog.
 * InitializeDomainElementFields binds the cross-section node fields these reads use and sets their
 * working units, so it has to run before GetShapeType.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public class GeometryPolyline3DCrossSectionNodeBased : GeometryPolyline3DConduit
    {
        public GeometryPolyline3DCrossSectionNodeBased(IField field, System.Collections.IDictionary fieldAttributes,
            DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        { }

        protected override Int32 GetShapeType(DataTransformationContext context)
        {
            int domainElementId;
            int domainElementTypeId;
            int shapeType = 0;
            int? nodeBId;
            int? nodeEId;

            // Either end id may be null, and both are checked below.
            GetStartStopNodeIds(context, out nodeBId, out nodeEId);
                        
            // The start node is tried first. The assignments inside the conditions leave
            // domainElementId on the first end whose type name is CrossSectionNode. If neither end
            // qualifies, an ArgumentException is thrown, so a conduit between two other node types
            // cannot be shaped here.
            if ((nodeBId.HasValue) &&
                (m_importer.DomainDataSet.DomainElementType(
                    domainElementTypeId = (m_importer.DomainDataSet.DomainElementTypeID(domainElementId = nodeBId.Value))
                    ).Name.Equals("CrossSectionNode")))
            { }
            else if ((nodeEId.HasValue) &&
                (m_importer.DomainDataSet.DomainElementType(
                    domainElementTypeId = (m_importer.DomainDataSet.DomainElementTypeID(domainElementId = nodeEId.Value))
                    ).Name.Equals("CrossSectionNode")))
            { }
            else
            {
                throw new ArgumentException();
            }

            // Cross-section type 0 is resolved from the node's own data and type 1 from a catalog
            // entry; any other value throws.
            switch ((int)m_crossSectionTypeField.GetValue(domainElementId))
            {
                case 0:
                    // The data type selects trapezoidal dimensions (0) or an irregular
                    // station/elevation table (1); anything else throws.
                    switch ((int)m_crossSectionDataTypeField.GetValue(domainElementId))
                    {
                        case 0:
                            // Depth gives the rise and bottom width gives the span, both in the
                            // working length unit; the side slopes are read unitless, and the
                            // shape code is 1.
                            m_equivalentRise = m_crossSectionDepthField.GetDoubleValue(domainElementId);
                            m_equivalentSpan = m_crossSectionWidthField.GetDoubleValue(domainElementId);
                            m_leftSlope = m_leftSlopeField.GetDoubleValue(domainElementId);
                            m_rightSlope = m_rightSlopeField.GetDoubleValue(domainElementId);
                            shapeType = 1;
                            break;
                        case 1:
                            // The collection is fetched per node, so the units of its station and
                            // elevation columns are set on every call. They borrow the width and
                            // depth units fixed in InitializeDomainElementFields.
                            ICollectionFieldListManager irregularChannelCollArray =
                                (ICollectionFieldListManager)m_importer.DomainDataSet.FieldManager.DomainElementField(
                                    "IrregularChannelCollection", "Physical", "CrossSectionNode").GetValue(domainElementId);
                            IUnitizedField arrayStationField =
                                (IUnitizedField)irregularChannelCollArray.Field("IrregularChannelCollection_Station");
                            arrayStationField.WorkingUnitIndex = m_crossSectionWidthField.WorkingUnitIndex;
                            IUnitizedField arrayElevField =
                                (IUnitizedField)irregularChannelCollArray.Field("IrregularChannelCollection_Elevation");
                            arrayElevField.WorkingUnitIndex = m_crossSectionDepthField.WorkingUnitIndex; ;
                            if (irregularChannelCollArray.Count > 0)
                            {
                                double station;
                                double elevation;
                                // The bounds start at the opposite extremes so that the first row
                                // sets all four.
                                double minStation = Double.MaxValue;
                                double maxStation = Double.MinValue;
                                double minElevation = Double.MaxValue;
                                double maxElevation = Double.MinValue;
                                for (int i = 0; i < irregularChannelCollArray.Count; i++)
                                {
                                    station = arrayStationField.GetDoubleValue(i);
                                    elevation = arrayElevField.GetDoubleValue(i);
                                    minStation = Math.Min(minStation, station);
                                    maxStation = Math.Max(maxStation, station);
                                    minElevation = Math.Min(minElevation, elevation);
                                    maxElevation = Math.Max(maxElevation, elevation);
                                }
                                // Rise is the elevation range and span is the station range. For
                                // example, stations 0, 5, 12 with elevations 10, 8, 11 give span
                                // 12 and rise 3.
                                m_equivalentRise = maxElevation - minElevation;
                                m_equivalentSpan = maxStation - minStation;
                            }
                            else
                            {
                                // An empty table yields zero rise and zero span, still with shape
                                // code 0.
                                m_equivalentRise = 0;
                                m_equivalentSpan = 0;
                            }

                            shapeType = 0;
                            break;
                        default:
                            throw new ArgumentException();
                    }
                    break;
                case 1:
                    object catalogCrossSectionId = m_crossSectionCatalogIdField.GetValue(domainElementId);
                    // A missing or zero catalog id yields shape code -1 and leaves rise and span
                    // as they were.
                    if ((catalogCrossSectionId == null) || ((int)catalogCrossSectionId == 0))
                    {
                        shapeType = -1;
                    }
                    else
                    {
                        // The catalog lookup receives context.OldElementID, not the cross-section
                        // node id.
                        shapeType = GetShapeTypeFromCatalog((int)catalogCrossSectionId, context.OldElementID);
                    }
                    break;
                default:
                    throw new ArgumentException();
            }
            return shapeType;
        }

        /// <summary>
        /// Start/stop invert fields are bound first, then the cross-section node fields. Depth and
        /// width take the working length unit, while the side slopes are unitless.
        /// </summary>
        protected override void InitializeDomainElementFields(UnitIndex workingLengthUnit)
        {
            InitializeStartStopInvertFields(workingLengthUnit);
            m_crossSectionTypeField =
                m_importer.DomainDataSet.FieldManager.DomainElementField("CrossSectionType", "Physical", "CrossSectionNode");
            m_crossSectionCatalogIdField =
                m_importer.DomainDataSet.FieldManager.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical",
                "CrossSectionNode"); ;
            m_crossSectionDataTypeField =
                m_importer.DomainDataSet.FieldManager.DomainElementField("CxDataType", "Physical", "CrossSectionNode");
            m_catalogPipeSizeField =
                m_importer.DomainDataSet.FieldManager.DomainElementField(
                "CatalogCrossSectionType_CatalogConduitSIze", "Physical", "CrossSectionNode"); ;
            m_crossSectionDepthField =
                (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxChannelDepth",
                    "Physical", "CrossSectionNode");
            m_crossSectionDepthField.WorkingUnitIndex = workingLengthUnit;
            m_crossSectionWidthField =
                (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxBottomWidth",
                    "Physical", "CrossSectionNode");
            m_crossSectionWidthField.WorkingUnitIndex = workingLengthUnit;
            m_leftSlopeField =
                (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxLeftSideSlope",
                "Physical", "CrossSectionNode");
            m_leftSlopeField.WorkingUnitIndex = UnitIndex.UnitlessUnit;
            m_rightSlopeField =
                (IUnitizedField)m_importer.DomainDataSet.FieldManager.DomainElementField("TrapizoidalCxType_CxRightSideSlope",
                "Physical", "CrossSectionNode");
            m_rightSlopeField.WorkingUnitIndex = UnitIndex.UnitlessUnit;
        }

        /// <summary>
        /// Each of these fields is read with the cross-section node's id, not the polyline's.
        /// </summary>
        private IField m_crossSectionTypeField;
        private IField m_crossSectionCatalogIdField;
        private IField m_crossSectionDataTypeField;
        private IUnitizedField m_crossSectionDepthField;
        private IUnitizedField m_crossSectionWidthField;
        private IUnitizedField m_leftSlopeField;
        private IUnitizedField m_rightSlopeField;
    }
}
