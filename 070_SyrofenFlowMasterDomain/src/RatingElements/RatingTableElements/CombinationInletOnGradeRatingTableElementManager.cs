/*
 * Declares the columns and row type for a table of combination inlets on a grade. SupportedFields
 * collects fourteen double-valued fields: discharge, longitudinal slope, gutter and road geometry,
 * Manning-style roughness, local depression, efficiency, grate size and clogging, curb opening
 * length, and finally intercepted flow. Each field comes from a private factory that wraps a
 * DisconnectedAttributeDefinition in an ObjectListAttributeModel bound to this manager. NewElement
 * creates blank CombinationInletOnGradeRatingElement rows, ElementType reports the same type, and
 * CurrentElement casts the last listed element back to it.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements {
    using System;
    using Syrofen.FlowMaster.Domain.RatingElements.Inlets;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Element storage, Count and Elements() come from RatingTableElementManagerBase; this subclass
    /// defines only which fields exist and which element type is made.
    /// </summary>
    public class CombinationInletOnGradeRatingTableElementManager : RatingTableElementManagerBase {
        #region Constructors

        /// <summary>
        /// Nothing is initialised; the fields are built fresh inside SupportedFields.
        /// </summary>
        public CombinationInletOnGradeRatingTableElementManager() { }

        #endregion

        #region Property implementations

        /// <summary>
        /// Returns a new FieldCollection on every call, with fields in the order of the Add calls
        /// below.
        /// </summary>
        public override FieldCollection SupportedFields() {
            var fields = new FieldCollection();

            // Slope and roughness coefficient appear here but not in the sag manager, while depth,
            // opening height and throat angle appear only there.
            fields.Add(NewDischargeField());
            fields.Add(NewSlopeField());
            fields.Add(NewGutterWidthField());
            fields.Add(NewGutterCrossSlopeField());
            fields.Add(NewRoadCrossSlopeField());
            fields.Add(NewRoughnessCoefficientField());
            fields.Add(NewLocalDepressionField());
            fields.Add(NewLocalDepressionWidthField());
            // Efficiency is listed among the inputs, ahead of the grate dimensions.
            fields.Add(NewEfficiencyField());
            fields.Add(NewGrateWidthField());
            fields.Add(NewGrateLengthField());
            fields.Add(NewCloggingField());
            // Curb opening length is the only curb dimension listed; the sag manager also adds
            // opening height and throat angle.
            fields.Add(NewCurbOpeningLengthField());
            
            //Outputs
            fields.Add(NewInterceptedFlowField());

            // The returned collection ends with intercepted flow, the single field placed under
            // the output heading.
            return fields;
        }

        /// <summary>
        /// Matches the type constructed by NewElement, so the reported element type and the created
        /// rows agree.
        /// </summary>
        public override Type ElementType {
            get {
                return typeof(CombinationInletOnGradeRatingElement);
            }
        }

        /// <summary>
        /// Casts the element at index Count-1, the last in the list; an empty list gives index -1,
        /// and an element of a different type makes the cast throw InvalidCastException.
        /// </summary>
        public CombinationInletOnGradeRatingElement CurrentElement {
            get {
                return (CombinationInletOnGradeRatingElement)Elements()[Count-1];
            }
        }

        /// <summary>
        /// The aarrayArgs parameter is unused; every call yields a new default element to be filled
        /// in afterwards.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs) {
            return new CombinationInletOnGradeRatingElement();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Discharge is a double in cubic feet per second, shown with the Flow formatter, with a
        /// default of 0.0.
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
        /// Longitudinal slope is a ratio in feet per foot with the LinearSlope formatter; 0.02
        /// means two feet of fall per hundred feet.
        /// </summary>
        private IField NewSlopeField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Slope",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LinearSlope),
                    Unit.FootPerFoot,
                    null,
                    "fmSlope",
                    null,
                    null,
                    0.0),
                this,
                "Slope");
        }

        /// <summary>
        /// Gutter width is in feet with the Width formatter.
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
        /// Gutter cross slope uses the same feet-per-foot unit and LinearSlope formatter as the
        /// longitudinal slope.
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
        /// Road cross slope is also a feet-per-foot ratio with the LinearSlope formatter.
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
        /// The roughness coefficient is dimensionless (UnitlessUnit) and uses the
        /// GeneralConstantSpecialReal formatter, the same definition the circular manager uses.
        /// </summary>
        private IField NewRoughnessCoefficientField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "RoughnessCoefficient",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.GeneralConstantSpecialReal),
                    Unit.UnitlessUnit,
                    null,
                    "fmRoughnessCoefficient",
                    null,
                    null,
                    0.0),
                this,
                "RoughnessCoefficient");
        }
        /// <summary>
        /// Local depression is in feet with the ModelLengthSpecialReal formatter.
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
        /// Local depression width shares the depression's feet unit and ModelLengthSpecialReal
        /// formatter.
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
        /// Efficiency is stored in UnitlessPercent but displayed with the Percent formatter, while
        /// clogging uses UnitlessPercent for both.
        /// </summary>
        private IField NewEfficiencyField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Efficiency",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percent),
                    Unit.UnitlessPercent,
                    null,
                    "fmEfficiency",
                    null,
                    null,
                    0.0),
                this,
                "Efficiency");
        }
        /// <summary>
        /// Grate width is in feet with the Width formatter, like gutter width.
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
        /// Clogging uses UnitlessPercent as both its formatter and its unit.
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
        /// Intercepted flow uses the same Flow formatter and cubic-feet-per-second unit as
        /// discharge, so the two values display on the same scale.
        /// </summary>
        private IField NewInterceptedFlowField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "InterceptedFlow",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
                    Unit.CubicFeetPerSecond,
                    null,
                    "fmInterceptedFlow",
                    null,
                    null,
                    0.0),
                this,
                "InterceptedFlow");
        }
        #endregion
    }
}
