/*
 * Declares the columns and row type for a table of combination inlets in a sag, where a grate and
 * a curb opening act together. SupportedFields assembles fourteen double-valued fields in four
 * groups: flow and gutter or road geometry, grate size and clogging, curb-opening dimensions, and
 * depth. Each field comes from a private factory that wraps a DisconnectedAttributeDefinition in
 * an ObjectListAttributeModel bound to this manager. NewElement creates blank
 * CombinationInletInSagRatingElement rows, ElementType names that same type, and CurrentElement
 * casts the last listed element back to it.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements {
    using System;
    using Syrofen.FlowMaster.Domain.RatingElements.Inlets;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Count and Elements() come from RatingTableElementManagerBase; this subclass contributes only
    /// the field list and the element type.
    /// </summary>
    public class CombinationInletInSagRatingTableElementManager : RatingTableElementManagerBase {
        #region Constructors

        /// <summary>
        /// No state is set up here; every field is created on demand in SupportedFields.
        /// </summary>
        public CombinationInletInSagRatingTableElementManager() { }

        #endregion

        #region Property implementations

        /// <summary>
        /// A new FieldCollection is built on each call, and the order of the Add calls fixes the
        /// order of fields in it.
        /// </summary>
        public override FieldCollection  SupportedFields() {
            var fields = new FieldCollection();

            // The first group covers discharge, spread, gutter width, the two cross slopes and the
            // local depression with its width; unlike the on-grade manager, no longitudinal slope
            // or roughness field is listed.
            fields.Add(NewDischargeField());
            fields.Add(NewSpreadField());
            fields.Add(NewGutterWidthField());
            fields.Add(NewGutterCrossSlopeField());
            fields.Add(NewRoadCrossSlopeField());
            fields.Add(NewLocalDepressionField());
            fields.Add(NewLocalDepressionWidthField());
            
            // Grate dimensions and clogging form the second group.
            fields.Add(NewGrateWidthField());
            fields.Add(NewGrateLengthField());
            fields.Add(NewCloggingField());

            // Curb-opening length, opening height and throat angle form the third group.
            fields.Add(NewCurbOpeningLengthField());
            fields.Add(NewOpeningHeightField());
            fields.Add(NewThroatInclineAngleField());

            // Depth is added last, after all the inlet geometry.
            fields.Add(NewDepthField());
            
            return fields;
        }


        /// <summary>
        /// Indexes Elements() at Count-1, the last element; with Count at 0 that index is -1, and
        /// an element of another type at that position makes the cast throw InvalidCastException.
        /// </summary>
        public CombinationInletInSagRatingElement CurrentElement {
            get {
                return (CombinationInletInSagRatingElement)Elements()[Count-1];
            }
        }

        /// <summary>
        /// The argument array is not read; each call returns a fresh default element whose values
        /// must be set afterwards.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs) {
            return new  CombinationInletInSagRatingElement();
        }

        #endregion

        #region Implementation

        
        /// <summary>
        /// Discharge is a double in cubic feet per second with the Flow formatter and a default of
        /// 0.0.
        /// </summary>
        private IField NewDischargeField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Discharge",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
                    Unit.CubicFeetPerSecond,
                    null,
                    "fmDischarge",
                    null,
                    null,
                    0.0),
                this,
                "Discharge");
        }

        /// <summary>
        /// Spread is a length in feet with the ModelLength formatter.
        /// </summary>
        private IField NewSpreadField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Spread",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelLength),
                    Unit.Feet,
                    null,
                    "fmSpread",
                    null,
                    null,
                    0.0),
                this,
                "Spread");
        }

        /// <summary>
        /// Gutter width uses the Width formatter in feet.
        /// </summary>
        private IField NewGutterWidthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "GutterWidth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width),
                    Unit.Feet,
                    null,
                    "fmGutterWidth",
                    null,
                    null,
                    0.0),
                this,
                "GutterWidth");
        }

        /// <summary>
        /// Gutter cross slope is a ratio in feet per foot with the LinearSlope formatter; 0.05
        /// means a drop of half a foot across ten feet.
        /// </summary>
        private IField NewGutterCrossSlopeField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "GutterCrossSlope",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LinearSlope),
                    Unit.FootPerFoot,
                    null,
                    "fmGutterCrossSlope",
                    null,
                    null,
                    0.0),
                this,
                "GutterCrossSlope");
        }

        /// <summary>
        /// Road cross slope shares the gutter slope's unit and formatter, so the two ratios display
        /// the same way.
        /// </summary>
        private IField NewRoadCrossSlopeField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "RoadCrossSlope",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LinearSlope),
                    Unit.FootPerFoot,
                    null,
                    "fmRoadCrossSlope",
                    null,
                    null,
                    0.0),
                this,
                "RoadCrossSlope");
        }

        /// <summary>
        /// Local depression is a length in feet with the ModelLengthSpecialReal formatter rather
        /// than the plain ModelLength formatter used for spread.
        /// </summary>
        private IField NewLocalDepressionField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "LocalDepression",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelLengthSpecialReal),
                    Unit.Feet,
                    null,
                    "fmLocalDepression",
                    null,
                    null,
                    0.0),
                this,
                "LocalDepression");
        }

        /// <summary>
        /// The depression width uses the same ModelLengthSpecialReal formatter and feet unit as the
        /// depression itself.
        /// </summary>
        private IField NewLocalDepressionWidthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "LocalDepressionWidth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelLengthSpecialReal),
                    Unit.Feet,
                    null,
                    "fmLocalDepressionWidth",
                    null,
                    null,
                    0.0),
                this,
                "LocalDepressionWidth");
        }

        /// <summary>
        /// Grate width is in feet and uses the Width formatter, like gutter width.
        /// </summary>
        private IField NewGrateWidthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "GrateWidth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width),
                    Unit.Feet,
                    null,
                    "fmGrateWidth",
                    null,
                    null,
                    0.0),
                this,
                "GrateWidth");
        }
        
        /// <summary>
        /// Grate length is a length in feet with the ModelLength formatter.
        /// </summary>
        private IField NewGrateLengthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "GrateLength",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelLength),
                    Unit.Feet,
                    null,
                    "fmGrateLength",
                    null,
                    null,
                    0.0),
                this,
                "GrateLength");
        }
        
        /// <summary>
        /// Clogging uses UnitlessPercent both as its formatter and as its unit.
        /// </summary>
        private IField NewCloggingField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Clogging",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.UnitlessPercent),
                    Unit.UnitlessPercent,
                    null,
                    "fmClogging",
                    null,
                    null,
                    0.0),
                this,
                "Clogging");
        }

        /// <summary>
        /// Curb opening length is in feet with the ModelLength formatter.
        /// </summary>
        private IField NewCurbOpeningLengthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "CurbOpeningLength",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelLength),
                    Unit.Feet,
                    null,
                    "fmCurbOpeningLength",
                    null,
                    null,
                    0.0),
                this,
                "CurbOpeningLength");
        }

        /// <summary>
        /// Opening height shares the ModelLength formatter and feet unit with the curb opening
        /// length.
        /// </summary>
        private IField NewOpeningHeightField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "OpeningHeight",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelLength),
                    Unit.Feet,
                    null,
                    "fmOpeningHeight",
                    null,
                    null,
                    0.0),
                this,
                "OpeningHeight");
        }

        /// <summary>
        /// Throat incline angle is stored in degrees (AngleDegrees) and displayed with the
        /// AbbreviatedAngleNoUnit formatter.
        /// </summary>
        private IField NewThroatInclineAngleField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "ThroatInclineAngle",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.AbbreviatedAngleNoUnit),
                    Unit.AngleDegrees,
                    null,
                    "fmThroatInclineAngle",
                    null,
                    null,
                    0.0),
                this,
                "ThroatInclineAngle");
        }

        /// <summary>
        /// Depth is a length in feet with the CoordinateLength formatter under the key fmDepth; the
        /// circular manager uses the name NormalDepth for its depth field instead.
        /// </summary>
        private IField NewDepthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Depth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CoordinateLength),
                    Unit.Feet,
                    null,
                    "fmDepth",
                    null,
                    null,
                    0.0),
                this,
                "Depth");
        }
        
        
        /// <summary>
        /// Declared inside the Implementation region but still overrides the base property; it
        /// names the same type NewElement returns.
        /// </summary>
        public override Type ElementType {
            get {
                return typeof(CombinationInletInSagRatingElement);
            }
        }


        #endregion

    }
}
