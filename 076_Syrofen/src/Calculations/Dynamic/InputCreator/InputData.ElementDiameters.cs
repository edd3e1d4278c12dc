/*
 * Computes equivalent circular diameters for conduits and open channels of the dynamic model
 * input, as part of the partial InputData class. Most paths derive a cross-section flow area A and
 * return 2·sqrt(A/π), the diameter of a circle with the same area; for conduits the area is first
 * multiplied by the number of barrels. Catalog conduits are resolved through a class-size row of
 * the catalog entry, with dimensions read in millimetres and a shape-specific area. Channels first
 * choose which end node carries the cross section, then read a section held on the node or taken
 * from a catalog. Irregular closed sections are read as an elevation-width curve by
 * GetIrregularClosedSectionElevationWidthCurve and summed by GetIrregularClosedSectionDiameter.
 * Validation results go into the shared userNotificationList under the shared scenarioId, and
 * GetChannelDiameter can also throw ValidationException during a calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Garvivik.Validation;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    #region InputData
    public partial class InputData : IDisposable
    {
        #region methods
        #region get element diameter methods
        /// <summary>
        /// Reads the conduit's rise and span through NetworkInput and hands them back through the
        /// ref parameters, set even when the result is 0. It then turns rise × span × coefficient
        /// into the diameter of a circle whose area equals all barrels together: 2·sqrt(area·n/π).
        /// A non-positive area, or a barrel count of zero or less, gives 0. Example: rise 2, span
        /// 3, coefficient 1 and one barrel give area 6 and a diameter of about 2.764.
        /// </summary>
        private double GetDiameterByRiseSpan(int conduitId, double coefficient, int numOfBarrels, ref double rise, ref double span)
        {
            rise = NetworkInput.ConduitElementInput().ConduitRise(conduitId);
            span = NetworkInput.ConduitElementInput().ConduitSpan(conduitId);
            double area = rise * span * coefficient;
            if (area > 0.0 && numOfBarrels > 0)
                return 2.0 * Math.Sqrt(area * numOfBarrels / Math.PI);
            else
                return 0.0;
        }
        #region catalog pipe
        /// <summary>
        /// Finds the class-size row of the catalog entry, reads its dimensions in millimetres,
        /// computes a shape-specific area and returns the equivalent circular diameter for
        /// numOfBarrels barrels. Circular pipes return their inside diameter early, without barrel
        /// scaling and without the rise-and-span check at the end. Irregular closed sections also
        /// return early, straight from their delegate. Every other shape reaches the final
        /// rise-and-span validation.
        /// </summary>
        public double GetCatalogPipeDiameter(int catalogConduitId, int conduitId, string classSize, int numOfBarrels)
        {
            CatalogConduitElement catalogConduitElement = (CatalogConduitElement)(NetworkInput.DomainDataSet.CatalogConduitElementManager.Element(catalogConduitId));
            IField classSizeCollectionField = catalogConduitElement.SupportElementField("ClassSizeCollection");
            // The class-size collection is a list manager stored as the value of a support field
            // and looked up by the catalog conduit id. Every dimension field below is read from it
            // by row id.
            ICollectionFieldListManager classSizeCollectionManager = (ICollectionFieldListManager)(classSizeCollectionField.GetValue(catalogConduitId));
            IField guidField = classSizeCollectionManager.Field("ClassSizeCollection_Guid");
            FilterContextCollection filterContext = new FilterContextCollection();
            // Rows are matched on equality between the guid field and the classSize string.
            filterContext.Add(guidField, ComparisonOperator.EqualTo, classSize);
            CatalogConduitShapeEnum catalogConduitShape = catalogConduitElement.CatalogConduitShape;
            HmIDCollection idCollection = (HmIDCollection)(((ISelectableManager)classSizeCollectionManager).SelectElementIDs(new SortContextCollection(), filterContext));
            int classSizeCollectionId = -1;
            // Irregular channels take their geometry from a different collection and never use a
            // class-size row, so classSizeCollectionId stays -1 for them. Every other shape reads
            // the first matching row, which needs the filter to find at least one.
            if (catalogConduitShape != CatalogConduitShapeEnum.IrregularChannel)
                classSizeCollectionId = idCollection[0];

            double span = 0.0;
            double rise = 0.0;
            double diameter;
            // These two fields are used only by the default branch. No working unit is set on them
            // in this method, so they return values in whatever unit the fields currently use.
            IUnitizedField riseField = classSizeCollectionManager.Field("ClassSizeCollection_Rise") as IUnitizedField;
            IUnitizedField spanField = classSizeCollectionManager.Field("ClassSizeCollection_Span") as IUnitizedField;
            // Apart from the circular and irregular cases, each branch sets the working unit of
            // the fields it needs to millimetres before calling GetValue, computes a full-section
            // area, then converts it with d = 2·sqrt(A·n/π). The form 2·sqrt(A/π)·sqrt(n) used in
            // some branches gives the same value.
            switch (catalogConduitShape)
            {
                case CatalogConduitShapeEnum.Arch:
                    IField riseField3 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField3).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    rise = (double)(riseField3.GetValue(classSizeCollectionId));
                    // The arch area is rise squared times a fixed factor. Span is not read, so it
                    // stays 0 for the validation after the switch.
                    double area = rise * rise * 0.7862;
                    diameter = 2.0 * Math.Sqrt(area * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.Box:
                    IField spanField2 = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseField2 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)spanField2).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseField2).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    span = (double)(spanField2.GetValue(classSizeCollectionId));
                    rise = (double)(riseField2.GetValue(classSizeCollectionId));
                    // The box area is span × rise. Example: span 2000 mm, rise 1000 mm and two
                    // barrels give 2·sqrt(2 000 000/π) ≈ 1595.8, times sqrt(2) ≈ 2256.8 mm.
                    diameter = 2.0 * Math.Sqrt(((span * rise) / Math.PI)) * Math.Sqrt(numOfBarrels);
                    break;
                case CatalogConduitShapeEnum.Channel:
                    IField spanField1 = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseField1 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)spanField1).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseField1).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    span = (double)(spanField1.GetValue(classSizeCollectionId));
                    rise = (double)(riseField1.GetValue(classSizeCollectionId));
                    // Channel uses the same span × rise area as Box.
                    diameter = 2.0 * Math.Sqrt(((span * rise) / Math.PI)) * Math.Sqrt(numOfBarrels);
                    break;
                case CatalogConduitShapeEnum.HorizontalEllipse:
                    IField riseField6 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField6).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    rise = (double)(riseField6.GetValue(classSizeCollectionId));
                    // Horizontal ellipse uses rise squared times its own factor, and span stays 0.
                    double area2 = rise * rise * 0.70277;
                    diameter = 2.0 * Math.Sqrt(area2 * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.CircularPipe:
                    IField diameterPipeField = classSizeCollectionManager.Field("ClassSizeCollection_InsideDiameter");
                    ((IUnitizedField)diameterPipeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    // The inside diameter is already a diameter, so no area conversion is applied
                    // and numOfBarrels is not used. Validation receives this value, and the same
                    // value is then returned.
                    diameter = (double)(diameterPipeField.GetValue(classSizeCollectionId));

                    ConduitValidation.ValidateCatalogPipeCircularDiameter(scenarioId, conduitId, catalogConduitId, diameter, userNotificationList, numericFormatterMap, true);

                    return diameter;
                case CatalogConduitShapeEnum.PipeArch:
                    IField riseField5 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField5).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    rise = (double)(riseField5.GetValue(classSizeCollectionId));
                    // Two factors scale rise squared. Example: rise 1000 mm gives area 533 600
                    // and, for one barrel, a diameter of about 824.3 mm.
                    double area1 = rise * rise * 0.667 * 0.8;
                    diameter = 2.0 * Math.Sqrt(area1 * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.Rectangular:   // Rectangle
                    IField spanFieldRect = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseFieldRect = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)spanFieldRect).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseFieldRect).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    span = (double)(spanFieldRect.GetValue(classSizeCollectionId));
                    rise = (double)(riseFieldRect.GetValue(classSizeCollectionId));
                    // This equals 2*sqrt(span*rise*n/pi). Span 1000 by rise 500 gives about 797.9
                    // mm for one barrel.
                    diameter = 2.0 * Math.Sqrt(span * rise * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.RiveterPipe:
                    IField riseField7 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField7).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    rise = (double)(riseField7.GetValue(classSizeCollectionId));
                    // Same rise-squared pattern as the arch, with its own factor. Span stays 0.
                    double area3 = rise * rise * 0.6554;
                    diameter = 2.0 * Math.Sqrt(area3 * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.Pipe_Arch:
                    IField riseField8 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField8).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    rise = (double)(riseField8.GetValue(classSizeCollectionId));
                    // Same rise-squared pattern with a different factor from the PipeArch branch
                    // above.
                    double area4 = rise * rise * 0.8293;
                    diameter = 2.0 * Math.Sqrt(area4 * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.SemiEllipseSemiCircle:
                    IField spanField5 = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseField9 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)spanField5).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseField9).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    span = (double)(spanField5.GetValue(classSizeCollectionId));
                    rise = (double)(riseField9.GetValue(classSizeCollectionId));
                    // The area is 0.8 of the span × rise rectangle. Example: span 1000 and rise
                    // 1000 with one barrel give area 800 000 and a diameter of about 1009.3 mm.
                    diameter = 2.0 * Math.Sqrt(((0.8 * span * rise) / Math.PI)) * Math.Sqrt(numOfBarrels);
                    break;
                case CatalogConduitShapeEnum.TReinforcedConcretePipeArch:
                    // The area comes from the row's stored full area, not from rise and span. Rise
                    // and span are still read here because the validation after the switch uses
                    // them.
                    diameter = 0.0;
                    IField spanField15 = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseField15 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)spanField15).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseField15).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    span = (double)(spanField15.GetValue(classSizeCollectionId));
                    rise = (double)(riseField15.GetValue(classSizeCollectionId));
                    IField fullAreaField = classSizeCollectionManager.Field("ClassSizeCollection_FullArea");
                    double fullArea = (double)(fullAreaField.GetValue(classSizeCollectionId));
                    diameter = 2.0 * Math.Sqrt((fullArea * numOfBarrels) / Math.PI);
                    break;
                case CatalogConduitShapeEnum.VerticalEllipse:
                    IField spanField8 = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseField20 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");

                    ((IUnitizedField)spanField8).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseField20).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;

                    span = (double)(spanField8.GetValue(classSizeCollectionId));
                    rise = (double)(riseField20.GetValue(classSizeCollectionId));

                    IField powExpField = classSizeCollectionManager.Field("ClassSizeCollection_PowerExponenet");
                    ((IUnitizedField)powExpField).WorkingUnitIndex = UnitConversionManager.UnitIndex.None;
                    double powerExponent = (double)(powExpField.GetValue(classSizeCollectionId));
                    // An exponent of 1 or less is reported through validation and gives a diameter
                    // of 0. The break leaves only the switch, so the rise-and-span validation
                    // below still runs.
                    if (powerExponent <= 1.0)
                    {
                        ConduitValidation.ValidatePowerFunctionChannelPowerExponent(scenarioId, conduitId, powerExponent, userNotificationList, numericFormatterMap, true);
                        diameter = 0;
                        break;
                    }
                    // The power-function section computes the full area from rise, span and
                    // exponent. Only that area is kept.
                    PowerFunctionSection ellispe = new PowerFunctionSection(rise, span, powerExponent);
                    double partialArea = ellispe.ComputeFullArea();
                    diameter = 2.0 * Math.Sqrt(partialArea * numOfBarrels / Math.PI);
                    break;

                case CatalogConduitShapeEnum.RectangularRoundBottom:
                    IField spanField21 = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseField21 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    IField radiusField21 = classSizeCollectionManager.Field("ClassSizeCollection_RectBottomRadius");

                    ((IUnitizedField)spanField21).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseField21).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)radiusField21).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;

                    span = (double)(spanField21.GetValue(classSizeCollectionId));
                    rise = (double)(riseField21.GetValue(classSizeCollectionId));
                    double radius = (double)(radiusField21.GetValue(classSizeCollectionId));

                    // No branch here depends on the outcome of the radius check; the section area
                    // is computed next from the same values.
                    ConduitValidation.ValidateRectangularRoundChannelRadius(scenarioId, conduitId, radius, span, userNotificationList, numericFormatterMap, true);

                    RectangularRoundBottomSection roundBottomEllipce = new RectangularRoundBottomSection(rise, span, radius);
                    double fullArea_RectBottomRound = roundBottomEllipce.ComputeFullArea();
                    diameter = 2.0 * Math.Sqrt(fullArea_RectBottomRound * numOfBarrels / Math.PI);

                    break;

                case CatalogConduitShapeEnum.RectangularTriangularBottom:

                    IField spanField23 = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseField23 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    IField triangleField23 = classSizeCollectionManager.Field("ClassSizeCollection_RectTriangleTriangleHeight");

                    ((IUnitizedField)spanField23).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseField23).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)triangleField23).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;

                    span = (double)(spanField23.GetValue(classSizeCollectionId));
                    rise = (double)(riseField23.GetValue(classSizeCollectionId));
                    double triangle = (double)(triangleField23.GetValue(classSizeCollectionId));

                    // The bottom triangle height is passed with rise and span to the section
                    // class, which supplies the full area.
                    RectangularTriangularBottomSection rectTriangle = new RectangularTriangularBottomSection(rise, span, triangle);
                    double fullAreaRectTriangle = rectTriangle.ComputeFullArea();
                    diameter = 2.0 * Math.Sqrt(fullAreaRectTriangle * numOfBarrels / Math.PI);

                    break;

                case CatalogConduitShapeEnum.Horseshoe:
                    IField riseField12 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField12).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    rise = (double)(riseField12.GetValue(classSizeCollectionId));
                    // Example: rise 1000 mm gives area 1 269 700 and, for one barrel, a diameter
                    // of about 1271.5 mm.
                    double area5 = rise * rise * 1.2697;
                    diameter = 2.0 * Math.Sqrt(area5 * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.Pipe:

                    IField riseField13 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField13).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    rise = (double)(riseField13.GetValue(classSizeCollectionId));
                    // With rise 1000 mm and one barrel, the diameter comes out at about 999.7 mm,
                    // so this branch returns nearly the rise itself.
                    double area6 = rise * rise * 0.785;
                    diameter = 2.0 * Math.Sqrt(area6 * numOfBarrels / Math.PI);
                    break;
                case CatalogConduitShapeEnum.Trapezoidal:
                    IField riseField18 = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)riseField18).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    IField b1 = classSizeCollectionManager.Field("ClassSizeCollection_BottomWidth");
                    ((IUnitizedField)b1).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    // Side slopes are read in FootPerFoot, a ratio, so they multiply the height
                    // directly. The lengths are read in millimetres.
                    IField m1 = classSizeCollectionManager.Field("ClassSizeCollection_LeftSideSlope");
                    ((IUnitizedField)m1).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                    IField m2 = classSizeCollectionManager.Field("ClassSizeCollection_RightSideSlope");
                    ((IUnitizedField)m2).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                    double height = (double)(riseField18.GetValue(classSizeCollectionId));
                    double bottomWidth = (double)(b1.GetValue(classSizeCollectionId));
                    double slope1 = (double)(m1.GetValue(classSizeCollectionId));
                    double slope2 = (double)(m2.GetValue(classSizeCollectionId));
                    // The area is the bottom width plus the mean horizontal spread of the two
                    // sides, times the height. Example: width 1000, height 500 and slopes 2 and 2
                    // give (1000 + 500·4/2)·500 = 1 000 000, a diameter of about 1128.4 mm. Span
                    // is never set here and stays 0.
                    double area_trap = (bottomWidth + height * (slope1 + slope2) / 2.0) * height;
                    diameter = 2.0 * Math.Sqrt(area_trap / Math.PI) * Math.Sqrt(numOfBarrels);
                    break;
                case CatalogConduitShapeEnum.Triangular:
                    IField spanFieldTri = classSizeCollectionManager.Field("ClassSizeCollection_Span");
                    IField riseFieldTri = classSizeCollectionManager.Field("ClassSizeCollection_Rise");
                    ((IUnitizedField)spanFieldTri).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    ((IUnitizedField)riseFieldTri).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                    span = (double)(spanFieldTri.GetValue(classSizeCollectionId));
                    rise = (double)(riseFieldTri.GetValue(classSizeCollectionId));
                    // The triangle area is half of span × rise.
                    diameter = 2.0 * Math.Sqrt(span * rise / 2.0 / Math.PI) * Math.Sqrt(numOfBarrels);
                    break;
                case CatalogConduitShapeEnum.IrregularClosedSection:
                    // Returns straight from the delegate with the matched row, skipping the
                    // rise-and-span validation below.
                    return GetCatalogConduitIrregularClosedSectionDiameter(catalogConduitId, classSizeCollectionManager, classSizeCollectionId);
                case CatalogConduitShapeEnum.IrregularChannel:
                    ConduitElement conduitElement = (ConduitElement)(NetworkInput.DomainDataSet.ConduitElementManager.Element(conduitId));
                    ConduitShapeObject_IrregularChannelType irregularChannelObj = (ConduitShapeObject_IrregularChannelType)(conduitElement.ConduitShapeObject());
                    // Geometry comes from the catalog's irregular channel collection instead of a
                    // class-size row.
                    IField irregularChannelCollectionField = catalogConduitElement.SupportElementField("IrregularChannelCollection");
                    ICollectionFieldListManager irregularChannelCollectionManager = (ICollectionFieldListManager)(irregularChannelCollectionField.GetValue(catalogConduitId));
                    ChannelCrossSectionData_Generic catalogChannelCrossSectionData = new ChannelCrossSectionData_Generic(scenarioId, userNotificationList);
                    // The last argument is fixed to true here, whereas GetChannelDiameter passes
                    // its inCalculation flag in the same position.
                    catalogChannelCrossSectionData.SetDataForPrismaticChannel(irregularChannelCollectionManager, conduitId, false, true);
                    diameter = catalogChannelCrossSectionData.EquivalentDiameter;
                    // Rise and span are both set to the equivalent diameter, so the check after
                    // the switch has values to compare.
                    rise = diameter;
                    span = diameter;
                    break;
                default:
                    // An unhandled shape is traced as an error, and rise is returned as the
                    // diameter with no area conversion or barrel scaling.
                    TraceLibrary.WriteLine(HmTraceLevel.Error, this, "GetCatalogPipeDiameter", "Shape:  " + catalogConduitShape);
                    rise = riseField.GetDoubleValue(classSizeCollectionId);
                    span = spanField.GetDoubleValue(classSizeCollectionId);
                    diameter = rise;
                    break;
            }

            // Circular pipes have already returned, so they never reach this test. Trapezoids skip
            // the check, and their span is still 0 at this point.
            if ((catalogConduitShape != CatalogConduitShapeEnum.CircularPipe) && (catalogConduitShape != CatalogConduitShapeEnum.Trapezoidal))
            {
                // The check is also gated by validateDetailData. Turning it off does not change
                // the returned diameter.
                if (validateDetailData)
                    ConduitValidation.ValidateCatalogPipeRiseAndSpan(NetworkInput.DomainDataSet, scenarioId, conduitId, catalogConduitId,
                                                        catalogConduitShape, rise, span, userNotificationList, numericFormatterMap, true);
            }
            return diameter;
        }
        #endregion catalog pipe
        #region channel
        /// <summary>
        /// Picks which end node of the channel supplies the cross section, computes that section's
        /// equivalent diameter, and halves it when only one end supplies a section. The start node
        /// wins when it supplies one. When neither end does, a warning goes to
        /// userNotificationList; with inCalculation set, a ValidationException carrying the message
        /// text follows, and otherwise the method goes on with node id 0. Example: a cross-section
        /// node at the start and a headwall with a section at the stop return the start's diameter
        /// whole.
        /// </summary>
        public double GetChannelDiameter(int channelId, bool inCalculation)
        {
            int startnodeId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(channelId);
            int stopnodeId = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(channelId);
            int hascrosssectionId = 0;
            int startDomainElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(startnodeId), stopDomainElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(stopnodeId);
            bool startIsHeadWall = false, stopIsHeadWall = false,
                any1Included = true, bOverrode = false;

            // Only cross-section nodes and headwalls can supply a section. Any other node type
            // leaves the flag false.
            bool bStartElementHasCrossSection = (startDomainElementTypeId == (int)DomainElementType.CrossSectionNodeElementManager || startDomainElementTypeId == (int)DomainElementType.Headwall);
            bool bStopElementHasCrossSection = (stopDomainElementTypeId == (int)DomainElementType.CrossSectionNodeElementManager || stopDomainElementTypeId == (int)DomainElementType.Headwall);

            // startIsHeadWall is set true for every cross-section node. For a headwall it takes
            // the headwall's Physical_HeadwallHasCrossSection value. Later steps use it as the
            // test for whether the start end supplies a section.
            if (bStartElementHasCrossSection)
            {
                if (startDomainElementTypeId == (int)DomainElementType.CrossSectionNodeElementManager)
                    startIsHeadWall = true;
                else
                    startIsHeadWall = (bool)(NetworkInput.DomainDataSet.DomainElementManager(startDomainElementTypeId).DomainElementField("Physical_HeadwallHasCrossSection", "Physical").GetValue(startnodeId));
            }

            // Same rule as for the start node, applied to the stop node.
            if (bStopElementHasCrossSection)
            {
                if (stopDomainElementTypeId == (int)DomainElementType.CrossSectionNodeElementManager)
                    stopIsHeadWall = true;
                else
                    stopIsHeadWall = (bool)(NetworkInput.DomainDataSet.DomainElementManager(stopDomainElementTypeId).DomainElementField("Physical_HeadwallHasCrossSection", "Physical").GetValue(stopnodeId));
            }

            bool halveDiameter = false;
            // any1Included is initialised true and never changed in this method, so this block
            // always runs.
            if (any1Included)
            {
                if (bStartElementHasCrossSection)
                {
                    if (startIsHeadWall)
                    {
                        hascrosssectionId = startnodeId;
                        bOverrode = false;

                        // Halving applies when the start supplies the section and the stop does
                        // not. With sections at both ends, the start's diameter is used whole.
                        if (!(bStopElementHasCrossSection & stopIsHeadWall))
                            halveDiameter = true;
                    }
                    else
                    {
                        bOverrode = true;
                    }
                }
                else
                {
                    bOverrode = true;
                }
            }
            // bOverrode is set when the start cannot supply a section, so the stop node is tried
            // next.
            if (bOverrode)
            {
                if (bStopElementHasCrossSection)
                {
                    if (stopIsHeadWall)
                    {
                        hascrosssectionId = stopnodeId;
                        halveDiameter = true;

                    }
                    else
                    {
                        IUserNotification warning = new CalculationUserNotification(0,
                                                                                    NotificationLevel.Warning,
                                                                                    "hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode",
                                                                                    "HydraulicsValidationSource",
                                                                                    channelId,
                                                                                    string.Empty,
                                                                                    scenarioId);
                        // The warning is recorded before the exception, so it stays in
                        // userNotificationList even when the throw follows. Outside a calculation,
                        // hascrosssectionId stays 0.
                        userNotificationList.Add(warning);
                        if (inCalculation)
                            throw(new ValidationException( TextManager.Current[warning.MessageKey]));
                    }
                }
                else
                {
                    // This path covers a channel where neither end is a cross-section node or a
                    // headwall.
                    IUserNotification warning = new CalculationUserNotification(0,
                                                                                NotificationLevel.Warning,
                                                                                MessageKeys.Hm_Dynamic_InputData_ChannelElementIsolated.ToString(),
                                                                                "HydraulicsValidationSource",
                                                                                channelId,
                                                                                string.Empty,
                                                                                scenarioId);
                    userNotificationList.Add(warning);
                    if (inCalculation)
                        throw(new ValidationException( TextManager.Current[warning.MessageKey]));
                }

                // Every path through this block ends with halving set, including the warning
                // paths.
                halveDiameter = true;
            }

            double diameter = 0.0;
            // The element type of the chosen node selects the manager and the CrossSectionType and
            // CxDataType fields that are read for it.
            int domainElementTypeId = NetworkInput.DomainDataSet.DomainElementTypeID(hascrosssectionId);
            IDomainElementManager domainElementManager = NetworkInput.DomainDataSet.DomainElementManager(domainElementTypeId);
            IField typeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("CrossSectionType",
                                                                             4,
                                                                             domainElementTypeId);
            IField dataTypeField = NetworkInput.DomainDataSet.FieldManager.DomainElementField("CxDataType",
                                                                                 4,
                                                                                 domainElementTypeId);
            int hasCrossSectionType = (int)(typeField.GetValue(hascrosssectionId));
            // Type 0 holds the section data on the node itself. Any other value reads it from a
            // catalog conduit.
            switch (hasCrossSectionType)
            {
                case 0://user
                    int crossSectionDataType = (int)(dataTypeField.GetValue(hascrosssectionId));
                    // For a node-held section, data type 0 is trapezoidal and 1 is generic. Any
                    // other value leaves the diameter 0.
                    switch (crossSectionDataType)
                    {
                        case 0://trapezoidal
                            ChannelCrossSectionData_Trapezoidal crossSectionData = new ChannelCrossSectionData_Trapezoidal();
                            crossSectionData.SetDataForCrossSectionNode(NetworkInput, hascrosssectionId);
                            diameter = crossSectionData.EquivalentDiameter;
                            break;
                        case 1://generic
                            // Unlike the trapezoidal reader, the generic reader is built with
                            // scenarioId and userNotificationList.
                            ChannelCrossSectionData_Generic ChanxdataProvider = new ChannelCrossSectionData_Generic(scenarioId, userNotificationList);
                            ChanxdataProvider.SetDataForCrossSectionNode(networkinput, hascrosssectionId);
                            diameter = ChanxdataProvider.EquivalentDiameter;
                            break;
                        default:
                            diameter = 0.0;
                            break;
                    }
                    break;
                default://based on catalog
                    IField crossSectionConduitField = domainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitID", "Physical");
                    object crossSectionConduitIdAsObject = crossSectionConduitField.GetValue(hascrosssectionId);
                    // The catalog conduit id is used only when the field holds an int and that id
                    // exists in the data set; otherwise the diameter stays 0.
                    if ((crossSectionConduitIdAsObject != null) && (crossSectionConduitIdAsObject is int))
                    {
                        int crossSectionConduitId = (int)crossSectionConduitIdAsObject;
                        if (NetworkInput.DomainDataSet.Exists(crossSectionConduitId))
                        {
                            ISupportElementManager catalogConduitElementManager = NetworkInput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
                            IField shapeField = catalogConduitElementManager.SupportElementField("CatalogConduitShape");
                            // Only trapezoidal and irregular channel catalog shapes are handled
                            // here. Any other catalog shape leaves the diameter 0.
                            if ((CatalogConduitShapeEnum)(shapeField.GetValue(crossSectionConduitId)) == CatalogConduitShapeEnum.Trapezoidal)
                            {
                                IField classSizeField = domainElementManager.DomainElementField("CatalogCrossSectionType_CatalogConduitSIze", "Physical");
                                string classSize = (string)(classSizeField.GetValue(hascrosssectionId));
                                IField classSizeCollectionField = catalogConduitElementManager.SupportElementField("ClassSizeCollection");
                                ICollectionFieldListManager classSizeCollectionManager = (ICollectionFieldListManager)(classSizeCollectionField.GetValue(crossSectionConduitId));
                                IField guidField = classSizeCollectionManager.Field("ClassSizeCollection_Guid");
                                FilterContextCollection filterContext = new FilterContextCollection();
                                filterContext.Add(guidField, ComparisonOperator.EqualTo, classSize);
                                HmIDCollection idCollection = (HmIDCollection)(((ISelectableManager)classSizeCollectionManager).SelectElementIDs(new SortContextCollection(),
                                                                                filterContext));
                                // The class size must match exactly one row. No match or several
                                // matches leave the diameter 0.
                                if (idCollection != null && idCollection.Count == 1)
                                {
                                    int classSizeCollectionId = idCollection[0];
                                    IUnitizedField leftSideSlopeField = classSizeCollectionManager.Field("ClassSizeCollection_LeftSideSlope") as IUnitizedField;
                                    // Slopes are read as FootPerFoot ratios and lengths in
                                    // millimetres, matching the trapezoid branch of
                                    // GetCatalogPipeDiameter.
                                    leftSideSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                                    IUnitizedField rightSideSlopeField = classSizeCollectionManager.Field("ClassSizeCollection_RightSideSlope") as IUnitizedField;
                                    rightSideSlopeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

                                    IUnitizedField bottomWidthField = classSizeCollectionManager.Field("ClassSizeCollection_BottomWidth") as IUnitizedField;
                                    bottomWidthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
                                    IUnitizedField riseField = classSizeCollectionManager.Field("ClassSizeCollection_Rise") as IUnitizedField;
                                    riseField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;

                                    double leftSideSlope = leftSideSlopeField.GetDoubleValue(classSizeCollectionId);
                                    double rightSideSlope = rightSideSlopeField.GetDoubleValue(classSizeCollectionId);
                                    double bottomWidth = bottomWidthField.GetDoubleValue(classSizeCollectionId);
                                    double rise = riseField.GetDoubleValue(classSizeCollectionId);
                                    // height holds the bottom width plus each side's slope times
                                    // the rise, which is the width at the top of the section. The
                                    // next line averages it with the bottom width.
                                    double height = bottomWidth + leftSideSlope * rise + rightSideSlope * rise;
                                    // Example: bottom 1000 mm, rise 500 mm and both slopes 2 give
                                    // height 3000 and area (1000 + 3000)·500/2 = 1 000 000, a
                                    // diameter of about 1128.4 mm. This matches the catalog-pipe
                                    // trapezoid. No barrel count applies here.
                                    double area = (bottomWidth + height) * rise / 2.0;
                                    diameter = 2 * System.Math.Sqrt(area / System.Math.PI);
                                }
                            }
                            else if ((CatalogConduitShapeEnum)(shapeField.GetValue(crossSectionConduitId)) == CatalogConduitShapeEnum.IrregularChannel)
                            {
                                IField irregularChannelCollectionField = catalogConduitElementManager.SupportElementField("IrregularChannelCollection");
                                ICollectionFieldListManager irregularChannelCollectionManager = (ICollectionFieldListManager)(irregularChannelCollectionField.GetValue(crossSectionConduitId));
                                ChannelCrossSectionData_Generic catalogChannelCrossSectionData = new ChannelCrossSectionData_Generic(scenarioId, userNotificationList);
                                // Here the last argument is inCalculation, whereas
                                // GetCatalogPipeDiameter passes true.
                                catalogChannelCrossSectionData.SetDataForPrismaticChannel(irregularChannelCollectionManager, crossSectionConduitId, false, inCalculation);
                                diameter = catalogChannelCrossSectionData.EquivalentDiameter;
                            }
                        }
                    }
                    break;
            }
            // Halving happens after the diameter is computed, so a 0 from any failed lookup stays
            // 0.
            if (halveDiameter)
                return diameter / 2.0;
            else
                return diameter;
        }
        #endregion channel
        #region irregular closed section
        /// <summary>
        /// Sums the area under the conduit's elevation-width curve with the trapezoid rule, in
        /// millimetres, and returns the diameter of a circle of the same area. The curve comes from
        /// GetIrregularClosedSectionElevationWidthCurve.
        /// </summary>
        public double GetIrregularClosedSectionDiameter(int conduitId)
        {
            double[] elevations;
            double[] widths;
            GetIrregularClosedSectionElevationWidthCurve(conduitId, out elevations, out widths);
            // A curve with fewer than two points only raises a notification and does not stop the
            // calculation. An empty curve gives a diameter of 0. A single point gives an area of 0
            // and a diameter of 0.
            if (elevations.Length < 2)
                ConduitValidation.CreateIrregularClosedSectionNoElevWidthCurveNotification(scenarioId, conduitId, this.userNotificationList, true);
            // Both validation calls run before the empty check, so they still run for an empty
            // curve.
            ConduitValidation.ValidateIrregularClosedSectionElevWidthCurve(scenarioId, conduitId, elevations, widths, this.userNotificationList, true);
            if (elevations.Length == 0 || widths.Length == 0)
                return 0.0;

            double area = 0.0;
            double immediateWidth = widths[0];
            double immediateElevation = elevations[0];
            // Each step adds the strip between consecutive points, mean width times elevation
            // difference. Example: elevations 0, 1000, 2000 with widths 0, 1000, 0 give 500 000 +
            // 500 000 = 1 000 000 and a diameter of about 1128.4. The loop reads widths[i] for
            // each elevation index, so it relies on both arrays having equal length.
            for (int i = 1; i < elevations.Length; ++i)
            {
                double nextElevation = elevations[i];
                double dh = nextElevation - immediateElevation;
                double nextWidth = widths[i];
                area += (immediateWidth + nextWidth) * dh / 2.0;
                immediateElevation = nextElevation;
                immediateWidth = nextWidth;
            }
            // A negative sum, which falling elevations produce, is replaced by 1. That gives a
            // diameter of about 1.128 instead of the square root of a negative number.
            if (area < 0.0)
                area = 1.0;// to prevent a crash
            double diameter = 2 * Math.Sqrt(area / Math.PI);
            return diameter;
        }

        /// <summary>
        /// Reads the irregular closed-section shape object of the conduit, sets its elevation and
        /// width fields to millimetres, and copies all values of each field into an array. The
        /// conduit's shape object must be of the irregular closed-section type, or the cast fails.
        /// The arrays are filled from two separate dictionaries, so pairing them by index depends
        /// on ValidationUtility.GetValuesFromHashtable returning both in the same row order.
        /// </summary>
        public void GetIrregularClosedSectionElevationWidthCurve(int conduitId, out double[] elevations, out double[] widths)
        {
            ConduitElement conduitElement = (ConduitElement)(NetworkInput.DomainDataSet.ConduitElementManager.Element(conduitId));
            ConduitShapeObject_IrregularClosedSectionType irregularChannelObj = (ConduitShapeObject_IrregularClosedSectionType)(conduitElement.ConduitShapeObject());
            ICollectionFieldListManager closedSectionElWidthManager = irregularChannelObj.ElevationWidthCurve;

            IField elevField = closedSectionElWidthManager.Field("ElevationWidthCurve_IrregClosedElevation");
            ((IUnitizedField)elevField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;
            IField widthField = closedSectionElWidthManager.Field("ElevationWidthCurve_IrregClosedWidth");
            ((IUnitizedField)widthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Millimeters;

            IDictionary elevsErh = elevField.GetValues();
            IDictionary widthsErh = widthField.GetValues();
            elevations = ValidationUtility.GetValuesFromHashtable(elevsErh);
            widths = ValidationUtility.GetValuesFromHashtable(widthsErh);
        }
        #endregion irregular closed section
        #endregion get diameter methods

        #endregion methods
    }
    #endregion InputData
}
