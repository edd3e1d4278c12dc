/*
 * Declares the fields, element type and element factory for the generic weir rating element, as a
 * subclass of RatingTableElementManagerBase. SupportedFields collects six fields: discharge,
 * headwater and crest elevations, the weir coefficient, crest length and velocity. Each comes from
 * a private factory that wraps a DisconnectedAttributeDefinition in an ObjectListAttributeModel
 * owned by this manager. NewElement gives the base class new GenericWeirRatingElement instances,
 * and CurrentElement returns the last one held.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    /// <summary>
    /// Summary description for GenericWeirRatingTableElementManager.
    /// </summary>
    public class GenericWeirRatingTableElementManager : RatingTableElementManagerBase
    {
        /// <summary>
        /// Keeps no state of its own, so only the base class's default initialisation runs.
        /// </summary>
        public GenericWeirRatingTableElementManager()
        {
        }

        /// <summary>
        /// Builds a new collection on each call, adding discharge, the two elevations, the
        /// coefficient, crest length and velocity in that order.
        /// </summary>
        public override Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            Syrofen.Support.Support.FieldCollection ofieldCollection = new Syrofen.Support.Support.FieldCollection();

            ofieldCollection.Add(NewDischargeField());
            ofieldCollection.Add(NewHeadwaterElevationField());
            ofieldCollection.Add(NewCrestElevationField());
            ofieldCollection.Add(NewWeirCoefficientField());
            ofieldCollection.Add(NewCrestLengthField());
            ofieldCollection.Add(NewVelocityField());

            return ofieldCollection;
        }

        /// <summary>
        /// Tells base-class code that the managed elements are GenericWeirRatingElement objects.
        /// </summary>
        public override System.Type ElementType
        {
            get { return typeof(Domain.RatingElements.Weirs.GenericWeirRatingElement);}
        }

        /// <summary>
        /// Reads index Count - 1 and casts it, so at least one element must exist. The last entry
        /// must be a weir element, or the cast throws InvalidCastException.
        /// </summary>
        public Domain.RatingElements.Weirs.GenericWeirRatingElement CurrentElement
        {
            get {return (Domain.RatingElements.Weirs.GenericWeirRatingElement)Elements()[Count -1];}
        }

        /// <summary>
        /// Ignores the argument array and always returns a new weir element with default values.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new Domain.RatingElements.Weirs.GenericWeirRatingElement();
        }

        /// <summary>
        /// Discharge in cubic feet per second with FlowRateGeneral, under key fmDischarge.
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
        /// Headwater elevation in feet, using the same Elevation formatter as the crest elevation.
        /// </summary>
        private Syrofen.Support.Support.IField NewHeadwaterElevationField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"HeadwaterElevation", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Elevation),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmHeadwaterElevation",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"HeadwaterElevation");
        }

        /// <summary>
        /// Crest elevation in feet. It shares its unit with headwater elevation, so the two are
        /// stored on the same scale.
        /// </summary>
        private Syrofen.Support.Support.IField NewCrestElevationField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"CrestElevation", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Elevation),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmCrestElevation",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"CrestElevation");
        }

        /// <summary>
        /// Weir coefficient uses the WeirCoefficientUs unit and its own WeirCoefficient formatter
        /// rather than a plain unitless one.
        /// </summary>
        private Syrofen.Support.Support.IField NewWeirCoefficientField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"WeirCoefficient", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.WeirCoefficient),
                    Syrofen.Support.Units.Unit.WeirCoefficientUs,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmWeirCoefficient",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"WeirCoefficient");
        }

        /// <summary>
        /// Crest length in feet with the LengthLargeThreeDecimal formatter.
        /// </summary>
        private Syrofen.Support.Support.IField NewCrestLengthField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"CrestLength", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.LengthLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmCrestLength",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"CrestLength");
        }

        /// <summary>
        /// Velocity in feet per second, formatted with VelocityNoLimitThreeDecimal.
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
    }
}
