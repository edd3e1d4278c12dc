/*
 * Declares the fields, element type and element factory for the ellipse pipe rating element, as a
 * subclass of RatingTableElementManagerBase. SupportedFields collects eleven fields from private
 * factories. Each factory pairs a DisconnectedAttributeDefinition, which holds the name, double
 * type, formatter, unit, key and 0.0 default, with an ObjectListAttributeModel owned by this
 * manager. The base class obtains new EllipseRatingElement objects through NewElement.
 * CurrentElement returns the most recently held one from the base class's element list.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    /// <summary>
    /// Summary description for EllipseRatingTableElementManager.
    /// </summary>
    public class EllipseRatingTableElementManager : RatingTableElementManagerBase
    {
        /// <summary>
        /// Holds no state, so construction is only the base class's default initialisation.
        /// </summary>
        public EllipseRatingTableElementManager()
        {
        }

        /// <summary>
        /// Creates a new collection per call and adds the fields in a fixed order. First come
        /// roughness, roughness height, slope and depth, then the section size (rise and span),
        /// then discharge and the flow values: velocity, area, wetted perimeter and top width.
        /// </summary>
        public override Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            Syrofen.Support.Support.FieldCollection ofieldCollection = new Syrofen.Support.Support.FieldCollection();

            ofieldCollection.Add(NewRoughnessCoefficientField());
            ofieldCollection.Add(NewRoughnessHeightField());
            ofieldCollection.Add(NewChannelSlopeField());
            ofieldCollection.Add(NewNormalDepthField());
            ofieldCollection.Add(NewRiseField());
            ofieldCollection.Add(NewSpanField());
            // From here on, the fields are discharge and the flow properties that go with it.
            ofieldCollection.Add(NewDischargeField());
            ofieldCollection.Add(NewVelocityField());
            ofieldCollection.Add(NewFlowAreaField());
            ofieldCollection.Add(NewWettedPerimeterField());
            ofieldCollection.Add(NewTopWidthField());

            return ofieldCollection;
        }

        /// <summary>
        /// Tells base-class code which concrete element type this manager works with.
        /// </summary>
        public override System.Type ElementType
        {
            get { return typeof(Domain.RatingElements.Pipes.EllipseRatingElement);}
        }

        /// <summary>
        /// Casts the element at index Count - 1 of the base list. It needs at least one element,
        /// since an empty list gives index -1. It throws InvalidCastException if that entry is not
        /// an EllipseRatingElement.
        /// </summary>
        public Domain.RatingElements.Pipes.EllipseRatingElement CurrentElement
        {
            get {return (Domain.RatingElements.Pipes.EllipseRatingElement)Elements()[Count -1];}
        }

        /// <summary>
        /// The argument array is never read, so every call gives a new element with default values
        /// whatever is passed.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new Domain.RatingElements.Pipes.EllipseRatingElement();
        }

        /// <summary>
        /// Roughness coefficient is a unitless double under key fmRoughnessCoefficient, shown with
        /// the AlphaNumeric26Char formatter.
        /// </summary>
        private Syrofen.Support.Support.IField NewRoughnessCoefficientField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"RoughnessCoefficient", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.AlphaNumeric26Char),
                    Syrofen.Support.Units.Unit.UnitlessUnit,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmRoughnessCoefficient",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"RoughnessCoefficient");
        }

        /// <summary>
        /// The definition is named RoughnessHeight, measured in feet and formatted with
        /// DepthNoLimitTwoDecimal. Its key, roughness_darcyweisbach, is the only one in this
        /// manager without the fm prefix.
        /// </summary>
        private Syrofen.Support.Support.IField NewRoughnessHeightField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"RoughnessHeight", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.DepthNoLimitTwoDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"roughness_darcyweisbach",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"RoughnessCoefficient");
        }

        /// <summary>
        /// Channel slope in foot per foot. PercentThreeDecimalGeneral sets how it is displayed, not
        /// the stored unit.
        /// </summary>
        private Syrofen.Support.Support.IField NewChannelSlopeField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"ChannelSlope", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.PercentThreeDecimalGeneral),
                    Syrofen.Support.Units.Unit.FootPerFoot,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmChannelSlope",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"ChannelSlope");
        }

        /// <summary>
        /// Exposed under the attribute name Depth and key fmDepth rather than under this method's
        /// name. The value is in feet with the DepthLargeThreeDecimal formatter.
        /// </summary>
        private Syrofen.Support.Support.IField NewNormalDepthField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Depth", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.DepthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmDepth",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Depth");
        }

        /// <summary>
        /// Rise of the section in feet with LengthLargeThreeDecimal, the same formatter used by
        /// span and wetted perimeter.
        /// </summary>
        private Syrofen.Support.Support.IField NewRiseField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Rise", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.LengthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmRise",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Rise");
        }

        /// <summary>
        /// Span of the section in feet, built the same way as rise so the two dimensions are stored
        /// and shown alike.
        /// </summary>
        private Syrofen.Support.Support.IField NewSpanField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Span", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.LengthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmSpan",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Span");
        }

        /// <summary>
        /// Discharge in cubic feet per second with the FlowRateGeneral formatter, under key
        /// fmDischarge.
        /// </summary>
        private Syrofen.Support.Support.IField NewDischargeField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Discharge", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.FlowRateGeneral),
                    Syrofen.Support.Units.Unit.CubicFeetPerSecond,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmDischarge",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Discharge");
        }

        /// <summary>
        /// Velocity in feet per second, shown with the VelocityNoLimitThreeDecimal formatter.
        /// </summary>
        private Syrofen.Support.Support.IField NewVelocityField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Velocity", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.VelocityNoLimitThreeDecimal),
                    Syrofen.Support.Units.Unit.VelocityFeetPerSecond,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmVelocity",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Velocity");
        }

        /// <summary>
        /// Flow area in square feet with AreaLargeThreeDecimal. It is the only area-unit field in
        /// this manager.
        /// </summary>
        private Syrofen.Support.Support.IField NewFlowAreaField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"FlowArea", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.AreaLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.SquareFeet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmFlowArea",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"FlowArea");
        }

        /// <summary>
        /// Wetted perimeter is a length in feet and uses the same formatter as rise and span.
        /// </summary>
        private Syrofen.Support.Support.IField NewWettedPerimeterField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"WettedPerimeter", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.LengthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmWettedPerimeter",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"WettedPerimeter");
        }

        /// <summary>
        /// Top width in feet with the WidthLargeThreeDecimal formatter, under key fmTopWidth.
        /// </summary>
        private Syrofen.Support.Support.IField NewTopWidthField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"TopWidth", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.WidthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmTopWidth",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"TopWidth");
        }
    }
}
