/*
 * Declares the fields, element type and element factory for the ditch inlet on grade rating
 * element, as a manager built on RatingTableElementManagerBase. SupportedFields calls one private
 * factory per attribute, and each factory wraps a DisconnectedAttributeDefinition in an
 * ObjectListAttributeModel. The definition sets the attribute's name, double type, display
 * formatter, unit, field key and 0.0 default, and the model is given this manager as its owner.
 * NewElement is the override through which the base class gets fresh
 * DitchInletOnGradeRatingElement instances. CurrentElement reads back the last of the elements the
 * base class holds.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    /// <summary>
    /// Summary description for DitchInletOnGradeRatingTableElementManager.
    /// </summary>
    public class DitchInletOnGradeRatingTableElementManager : RatingTableElementManagerBase
    {
        /// <summary>
        /// Does no setup of its own. Fields are built on demand by SupportedFields rather than kept
        /// in instance state, so the base class's default construction is all that runs.
        /// </summary>
        public DitchInletOnGradeRatingTableElementManager()
        {
        }

        /// <summary>
        /// Builds a new FieldCollection on every call, so two callers never share field objects and
        /// a change to one returned collection does not reach another. Eleven fields are added: six
        /// flow and channel values, then five inlet values.
        /// </summary>
        public override Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            Syrofen.Support.Support.FieldCollection ofieldCollection = new Syrofen.Support.Support.FieldCollection();

            // Discharge comes ahead of the channel geometry. The Add calls run in this order, so a
            // field moved here moves in the returned collection too.
            ofieldCollection.Add(NewDischargeField());
            ofieldCollection.Add(NewRoughnessCoefficientField());
            ofieldCollection.Add(NewSlopeField());
            ofieldCollection.Add(NewLeftSideSlopeField());
            ofieldCollection.Add(NewRightSideSlopeField());
            ofieldCollection.Add(NewBottomWidthField());


            // This second group covers the inlet itself: efficiency, grate width and length,
            // clogging and intercepted flow.
            ofieldCollection.Add(NewEfficiencyField());
            ofieldCollection.Add(NewGrateWidthField());
            ofieldCollection.Add(NewGrateLengthField());
            ofieldCollection.Add(NewCloggingField());
            ofieldCollection.Add(NewInterceptedFlowField());

            return ofieldCollection;
        }

        /// <summary>
        /// Gives code that only sees the base class the concrete rating element class this manager
        /// handles.
        /// </summary>
        public override System.Type ElementType
        {
            get { return typeof( Domain.RatingElements.Inlets.DitchInletOnGradeRatingElement);}
        }

        /// <summary>
        /// Returns the last element in the base class's list, cast to the ditch inlet type. It
        /// needs at least one element: with Count at 0 the index becomes -1 and there is no element
        /// there. The cast throws InvalidCastException if the last entry is some other type.
        /// </summary>
        public Domain.RatingElements.Inlets.DitchInletOnGradeRatingElement CurrentElement
        {
            get {return (Domain.RatingElements.Inlets.DitchInletOnGradeRatingElement)Elements()[Count -1];}
        }

        /// <summary>
        /// Ignores aarrayArgs entirely, so a null or empty array makes no difference. Every call
        /// returns a new element in its default state.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new Domain.RatingElements.Inlets.DitchInletOnGradeRatingElement();
        }

        /// <summary>
        /// Roughness coefficient is a unitless double stored under key fmRoughnessCoefficient and
        /// shown through the AlphaNumeric26Char formatter. The attribute name is given twice, once
        /// to the definition and once to the model that ties it to this manager, and the two must
        /// match for every field here.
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
        /// Channel slope in foot per foot under key fmSlope. The PercentThreeDecimalGeneral
        /// formatter controls only how the value is displayed, not the unit it is stored in.
        /// </summary>
        private Syrofen.Support.Support.IField NewSlopeField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Slope", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.PercentThreeDecimalGeneral),
                    Syrofen.Support.Units.Unit.FootPerFoot,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmSlope",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Slope");
        }

        /// <summary>
        /// Left side slope in foot horizontal per foot vertical, formatted with OneThroughTen. A
        /// value of 3 means 3 ft of horizontal run for each 1 ft of vertical rise.
        /// </summary>
        private Syrofen.Support.Support.IField NewLeftSideSlopeField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"LeftSideSlope", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.OneThroughTen),
                    Syrofen.Support.Units.Unit.FootHorizontalPerFootVertical,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmLeftSideSlope",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"LeftSideSlope");
        }

        /// <summary>
        /// Built exactly like the left side slope field, with the same unit and formatter, so each
        /// bank of the ditch can carry its own value.
        /// </summary>
        private Syrofen.Support.Support.IField NewRightSideSlopeField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"RightSideSlope", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.OneThroughTen),
                    Syrofen.Support.Units.Unit.FootHorizontalPerFootVertical,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmRightSideSlope",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"RightSideSlope");
        }

        /// <summary>
        /// Bottom width of the ditch in feet. It shares the WidthLargeThreeDecimal formatter with
        /// the grate width field.
        /// </summary>
        private Syrofen.Support.Support.IField NewBottomWidthField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"BottomWidth", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.WidthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmBottomWidth",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"BottomWidth");
        }

        /// <summary>
        /// Discharge in cubic feet per second with the FlowRateGeneral formatter. The intercepted
        /// flow field uses the same unit and formatter, so both values come out in the same terms.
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
        /// Efficiency is a unitless percent under key fmEfficiency. Like every field in this
        /// manager, it defaults to 0.0.
        /// </summary>
        private Syrofen.Support.Support.IField NewEfficiencyField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Efficiency", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.ElevationOrRoughnessCoefficient),
                    Syrofen.Support.Units.Unit.UnitlessPercent,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmEfficiency",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Efficiency");
        }

        /// <summary>
        /// Grate width in feet under key fmGrateWidth, with the same formatter as the bottom width.
        /// </summary>
        private Syrofen.Support.Support.IField NewGrateWidthField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"GrateWidth", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.WidthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmGrateWidth",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"GrateWidth");
        }

        /// <summary>
        /// Grate length in feet. It uses LengthLargeThreeDecimal where the width fields use
        /// WidthLargeThreeDecimal.
        /// </summary>
        private Syrofen.Support.Support.IField NewGrateLengthField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"GrateLength", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.LengthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmGrateLength",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"GrateLength");
        }

        /// <summary>
        /// Clogging is a unitless percent under key fmClogging, formatted with ZeroThroughOne.
        /// </summary>
        private Syrofen.Support.Support.IField NewCloggingField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"Clogging", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.ZeroThroughOne),
                    Syrofen.Support.Units.Unit.UnitlessPercent,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmClogging",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"Clogging");
        }

        /// <summary>
        /// Intercepted flow in cubic feet per second under key fmInterceptedFlow, set up the same
        /// way as Discharge.
        /// </summary>
        private Syrofen.Support.Support.IField NewInterceptedFlowField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"InterceptedFlow", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.FlowRateGeneral),
                    Syrofen.Support.Units.Unit.CubicFeetPerSecond,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmInterceptedFlow",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"InterceptedFlow");
        }
    }
}
