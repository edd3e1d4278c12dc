/*
 * Describes gutter link polylines. The constructor binds the gutter's own physical fields and the
 * catalog gutter fields, setting lengths to the working unit of the transformed field and slopes
 * to unitless. GetShapeType returns -1 for every gutter. GetShapeTypeFromCatalog maps a catalog
 * gutter's shape to a shape code and fills the equivalent rise from the gutter and the span from
 * the catalog.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public class GeometryPolyline3DGutter : GeometryPolyline3DMultiShape
    {
        public GeometryPolyline3DGutter(IField field, System.Collections.IDictionary fieldAttributes,
            DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            // The transformed field must be an IUnitizedField or this cast throws. Its working
            // unit becomes the length unit for every depth and width field below.
            UnitIndex workingLengthUnit = ((IUnitizedField)m_field).WorkingUnitIndex;
            m_gutterTypeField = m_importer.DomainDataSet.FieldManager.DomainElementField("GutterLinkGutterType",
                "Physical", "GutterLink");
            m_shapeField = m_importer.DomainDataSet.FieldManager.DomainElementField("GutterShape", "Physical", "GutterLink");
            m_catalogPipeField = m_importer.DomainDataSet.FieldManager.DomainElementField(
                "CatalogGutterType_CatalogGutterID", "Physical", "GutterLink");
            m_gutterLeftSlopeField = (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.DomainElementField("GutterShapeType_LeftSideSlope", "Physical",
                "GutterLink");
            m_gutterLeftSlopeField.WorkingUnitIndex = UnitIndex.UnitlessUnit;
            m_gutterRightSlopeField = (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.DomainElementField("GutterShapeType_RightSideSlope", "Physical",
                "GutterLink");
            m_gutterRightSlopeField.WorkingUnitIndex = UnitIndex.UnitlessUnit;
            m_gutterMaxDepthField = (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.DomainElementField("Physical_MaximumGutterDepth", "Physical",
                "GutterLink");
            m_gutterMaxDepthField.WorkingUnitIndex = workingLengthUnit;
            m_gutterBottomWidthField = (IUnitizedField)
                m_importer.DomainDataSet.FieldManager.DomainElementField("Physical_DitchBottomWidth", "Physical", "GutterLink");
            m_gutterBottomWidthField.WorkingUnitIndex = workingLengthUnit;

            // Catalog fields are support element fields and are read with a catalog id rather than
            // a gutter element id.
            m_catalogShapeField = m_importer.DomainDataSet.FieldManager.SupportElementField("GutterShape", "CatalogGutter");
            m_catalogRightSlopeField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(
                "GutterShapeType_RightSideSlope", "CatalogGutter");
            m_catalogRightSlopeField.WorkingUnitIndex = UnitIndex.UnitlessUnit;
            m_catalogLeftSlopeField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(
                "GutterShapeType_LeftSideSlope", "CatalogGutter");
            m_catalogLeftSlopeField.WorkingUnitIndex = UnitIndex.UnitlessUnit;
            m_catalogConvWidthField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(
                "ConventionalGutterType_GutterWidth", "CatalogGutter");
            m_catalogConvWidthField.WorkingUnitIndex = workingLengthUnit;
            m_catalogTrapezWidthField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(
                "TrapezoidalGutterType_BottomWidth", "CatalogGutter");
            m_catalogTrapezWidthField.WorkingUnitIndex = workingLengthUnit;
            m_catalogParabWidthField = (IUnitizedField)m_importer.DomainDataSet.FieldManager.SupportElementField(
                "ParabolicGutterType_Width", "CatalogGutter");
            m_catalogParabWidthField.WorkingUnitIndex = workingLengthUnit;
        }

        /// <summary>
        /// The gutter's own data is not consulted, so the code is -1 whatever the element.
        /// </summary>
        protected override Int32 GetShapeType(DataTransformationContext context)
        {
            return -1;
        }

        /// <summary>
        /// Rise always comes from the gutter's maximum depth, read by its element id, before the
        /// catalog shape is examined. The span comes from the catalog entry, and an unknown shape
        /// throws after rise has already been set.
        /// </summary>
        protected int GetShapeTypeFromCatalog(int catalogId, int domainElementId)
        {
            m_equivalentRise = m_gutterMaxDepthField.GetDoubleValue(domainElementId);
            // The catalog shape value is unboxed straight to int, so a null value throws here.
            switch ((int)m_catalogShapeField.GetValue(catalogId))
            {
                case 0:
                    // Shape 0 takes the conventional gutter width as span and returns code 20.
                    m_equivalentSpan = m_catalogConvWidthField.GetDoubleValue(catalogId);
                    return 20;
                case 1:
                    {
                        double catalogLeftSlope = m_catalogLeftSlopeField.GetDoubleValue(catalogId);
                        double catalogRightSlope = m_catalogRightSlopeField.GetDoubleValue(catalogId);
                        double catalogTrapWidth = m_catalogTrapezWidthField.GetDoubleValue(catalogId);
                        // The span is rise times the summed side slopes plus the bottom width. For
                        // example, rise 0.5, slopes 2 and 3 and bottom width 1 give 0.5*5+1 = 3.5.
                        m_equivalentSpan = (m_equivalentRise.Value * (catalogRightSlope + catalogLeftSlope) +
                            catalogTrapWidth);
                        return 1;
                    }
                // Catalog shapes 2 and 4 set no span, so the span stays unset.
                case 2:
                    return 0;
                case 3:
                    // Shape 3 takes the parabolic width as span and returns code 19.
                    m_equivalentSpan = m_catalogParabWidthField.GetDoubleValue(catalogId);
                    return 19;
                case 4:
                    // Shape 4 shares code 20 with shape 0.
                    return 20;
                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Fields prefixed m_catalog are indexed by catalog id; the others are indexed by gutter
        /// link element id.
        /// </summary>
        private IField m_catalogShapeField;
        private IUnitizedField m_catalogConvWidthField;
        private IUnitizedField m_catalogTrapezWidthField;
        private IUnitizedField m_catalogParabWidthField;
        private IUnitizedField m_catalogRightSlopeField;
        private IUnitizedField m_catalogLeftSlopeField;
        private IField m_shapeField;
        private IField m_gutterTypeField;
        private IField m_catalogPipeField;
        private IUnitizedField m_gutterLeftSlopeField;
        private IUnitizedField m_gutterRightSlopeField;
        private IUnitizedField m_gutterMaxDepthField;
        private IUnitizedField m_gutterBottomWidthField;
    }
}
