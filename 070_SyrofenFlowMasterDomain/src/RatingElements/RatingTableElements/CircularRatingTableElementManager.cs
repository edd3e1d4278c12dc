/*
 * Declares the columns and row type for a table of circular-section elements. SupportedFields
 * assembles eleven double-valued fields, each from its own private factory, as an
 * ObjectListAttributeModel wrapping a DisconnectedAttributeDefinition and bound to this manager.
 * NewElement supplies blank CircularRatingElement rows, ElementType reports that same type, and
 * CurrentElement casts the last listed element back to it. Every field has the same shape: display
 * name, numeric formatter, unit, key string, default of 0.0 and a trailing name, and a field takes
 * part only if SupportedFields adds it.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements {
    using System;
    using Syrofen.FlowMaster.Domain.RatingElements.Pipes;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// The element list, Count and Elements() are inherited from RatingTableElementManagerBase;
    /// this subclass only supplies the field set and the element type.
    /// </summary>
    public class CircularRatingTableElementManager : RatingTableElementManagerBase {
        #region Constructors

        /// <summary>
        /// Nothing is stored at construction; fields are built each time SupportedFields is called.
        /// </summary>
        public CircularRatingTableElementManager() { }

        #endregion

        #region Property implementations

        /// <summary>
        /// Builds a new FieldCollection on every call, so each caller gets its own field objects,
        /// and the Add order below is the order the fields hold in the collection.
        /// </summary>
        public override FieldCollection SupportedFields() {
            var fields = new FieldCollection();

            // Discharge leads, then slope, depth, diameter and the two roughness inputs, then
            // velocity, flow area, wetted perimeter and top width, with viscosity last.
            fields.Add(NewDischargeField());
            fields.Add(NewChannelSlopeField());
            fields.Add(NewDepthField());
            fields.Add(NewDiameterModel());
            fields.Add(NewRoughnessCoefficientModel());
            fields.Add(NewRoughnessHeightModel());
            fields.Add(NewVelocityField());
            fields.Add(NewFlowAreaField());
            fields.Add(NewWettedPerimeterField());
            fields.Add(NewTopWidthField());
            fields.Add(NewKinematicViscosityField());
            
            return fields;
        }

        /// <summary>
        /// Returns the same type that NewElement creates, so the reported type matches every
        /// element this manager constructs.
        /// </summary>
        public override Type ElementType {
            get {
                return typeof(CircularRatingElement);
            }
        }

        /// <summary>
        /// Reads the element at index Count-1, the last one in the list; with Count at 0 the index
        /// is -1, and if the last element is of another type the cast throws InvalidCastException.
        /// </summary>
        public CircularRatingElement CurrentElement {
            get {
                return (CircularRatingElement)Elements()[Count-1];
            }
        }

        /// <summary>
        /// Ignores aarrayArgs and returns a default-constructed element, so any values must be set
        /// on it after it is created.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs) {
            return new  CircularRatingElement();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Discharge is a double in cubic feet per second, shown with the Flow formatter and
        /// defaulting to 0.0.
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
        /// Slope is a ratio in feet per foot with the LinearSlope formatter, so 0.01 means one foot
        /// of fall over a hundred feet.
        /// </summary>
        private IField NewChannelSlopeField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "ChannelSlope",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LinearSlope),
                    Unit.FootPerFoot,
                    null,
                    "fmChannelSlope",
                    null,
                    null,
                    0.0),
                this,
                "ChannelSlope");
        }

        
        /// <summary>
        /// The factory is named for depth, but the field and its trailing name are NormalDepth; it
        /// is a length in feet with the CoordinateLength formatter.
        /// </summary>
        private IField NewDepthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "NormalDepth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.CoordinateLength),
                    Unit.Feet,
                    null,
                    "fmNormalDepth",
                    null,
                    null,
                    0.0),
                this,
                "NormalDepth");
        }
        
        /// <summary>
        /// Diameter is stored in feet and displayed with its own Diameter formatter rather than a
        /// general length formatter.
        /// </summary>
        private IField NewDiameterModel() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Diameter",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter),
                    Unit.Feet,
                    null,
                    "fmDiameter",
                    null,
                    null,
                    0.0),
                this,
                "Diameter");
        }

        /// <summary>
        /// The roughness coefficient is dimensionless (UnitlessUnit) and uses the
        /// GeneralConstantSpecialReal formatter, unlike the roughness height that follows, which
        /// carries a length unit.
        /// </summary>
        private IField NewRoughnessCoefficientModel() {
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
        /// Roughness height is a length in feet displayed with the RoughnessCoefficient formatter;
        /// its key string is the only one in this class without the fm prefix.
        /// </summary>
        private IField NewRoughnessHeightModel() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "RoughnessHeight",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessCoefficient),
                    Unit.Feet,
                    null,
                    "roughness_darcyweisbach",
                    null,
                    null,
                    0.0),
                this,
                "RoughnessCoefficient");
        }

        /// <summary>
        /// Velocity is in feet per second with the ModelVelocity formatter.
        /// </summary>
        private IField NewVelocityField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "Velocity",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelVelocity),
                    Unit.VelocityFeetPerSecond,
                    null,
                    "fmVelocity",
                    null,
                    null,
                    0.0),
                this,
                "Velocity");
        }

        /// <summary>
        /// Flow area is in square feet with the Area formatter.
        /// </summary>
        private IField NewFlowAreaField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "FlowArea",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area),
                    Unit.SquareFeet,
                    null,
                    "fmFlowArea",
                    null,
                    null,
                    0.0),
                this,
                "FlowArea");
        }

        /// <summary>
        /// Wetted perimeter is a length in feet with the ModelLength formatter.
        /// </summary>
        private IField NewWettedPerimeterField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "WettedPerimeter",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ModelLength),
                    Unit.Feet,
                    null,
                    "fmWettedPerimeter",
                    null,
                    null,
                    0.0),
                this,
                "WettedPerimeter");
        }

        /// <summary>
        /// Top width is in feet with the Width formatter, the same formatter the gutter and grate
        /// widths use in the inlet managers.
        /// </summary>
        private IField NewTopWidthField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "TopWidth",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width),
                    Unit.Feet,
                    null,
                    "fmTopWidth",
                    null,
                    null,
                    0.0),
                this,
                "TopWidth");
        }

        /// <summary>
        /// Kinematic viscosity is in square feet per second and uses the KinematicViscosityNoUnits
        /// formatter; it is added last.
        /// </summary>
        private IField NewKinematicViscosityField() {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition(
                    "KinematicViscosity",
                    typeof(double),
                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.KinematicViscosityNoUnits),
                    Unit.SquareFeetPerSecond,
                    null,
                    "fmKinematicViscosity",
                    null,
                    null,
                    0.0),
                this,
                "KinematicViscosity");
        }

        #endregion
    }
}
