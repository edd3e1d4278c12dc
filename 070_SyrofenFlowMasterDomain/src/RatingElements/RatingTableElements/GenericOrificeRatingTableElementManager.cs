/*
 * Declares the fields, element type and element factory for the generic orifice rating element, as
 * a subclass of RatingTableElementManagerBase. SupportedFields gathers seven fields covering
 * discharge, three elevations, the discharge coefficient, the opening area and velocity. Each
 * private factory wraps a DisconnectedAttributeDefinition (name, double type, formatter, unit,
 * key, 0.0 default) in an ObjectListAttributeModel owned by this manager. NewElement supplies
 * fresh GenericOrificeRatingElement objects to the base class, and CurrentElement reads the last
 * one back.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    /// <summary>
    /// Summary description for GenericOrificeRatingTableElementManager.
    /// </summary>
    public class GenericOrificeRatingTableElementManager : RatingTableElementManagerBase
    {
        /// <summary>
        /// No fields to initialise, so only the base class's default construction runs.
        /// </summary>
        public GenericOrificeRatingTableElementManager()
        {
        }

        /// <summary>
        /// Returns a separate collection on each call. Discharge comes first, then the headwater,
        /// centroid and tailwater elevations, then the coefficient, the opening area and velocity.
        /// </summary>
        public override Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            Syrofen.Support.Support.FieldCollection ofieldCollection = new Syrofen.Support.Support.FieldCollection();

            ofieldCollection.Add(NewDischargeField());
            ofieldCollection.Add(NewHeadwaterElevationField());
            ofieldCollection.Add(NewCentroidElevationField());
            ofieldCollection.Add(NewTailwaterElevationField());
            ofieldCollection.Add(NewDischargeCoefficientField());
            ofieldCollection.Add(NewOpeningAreaField());
            ofieldCollection.Add(NewVelocityField());

            return ofieldCollection;
        }

        /// <summary>
        /// Gives base-class code the concrete orifice element class.
        /// </summary>
        public override System.Type ElementType
        {
            get { return typeof(Domain.RatingElements.Orifices.GenericOrificeRatingElement);}
        }

        /// <summary>
        /// Takes the element at Count - 1 and casts it. An empty list leaves no element to take,
        /// and an entry of another type makes the cast throw InvalidCastException.
        /// </summary>
        public Domain.RatingElements.Orifices.GenericOrificeRatingElement CurrentElement
        {
            get {return (Domain.RatingElements.Orifices.GenericOrificeRatingElement)Elements()[Count -1];}
        }

        /// <summary>
        /// Does not use aarrayArgs, so every call returns a default-constructed orifice element.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new Domain.RatingElements.Orifices.GenericOrificeRatingElement();
        }

        /// <summary>
        /// Discharge in cubic feet per second, formatted with FlowRateGeneral.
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
        /// Headwater elevation in feet with the Elevation formatter, shared by all three elevation
        /// fields here.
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
        /// Centroid elevation uses the same unit and formatter as the headwater and tailwater
        /// fields, so all three levels are compared in one unit.
        /// </summary>
        private Syrofen.Support.Support.IField NewCentroidElevationField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"CentroidElevation", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Elevation),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmCentroidElevation",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"CentroidElevation");
        }

        /// <summary>
        /// Tailwater elevation in feet under key fmTailwaterElevation.
        /// </summary>
        private Syrofen.Support.Support.IField NewTailwaterElevationField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"TailwaterElevation", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.Elevation),
                    Syrofen.Support.Units.Unit.Feet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmTailwaterElevation",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"TailwaterElevation");
        }

        /// <summary>
        /// Discharge coefficient is unitless and shown with the FiveDecimalGeneral formatter, the
        /// only one in this manager with that precision.
        /// </summary>
        private Syrofen.Support.Support.IField NewDischargeCoefficientField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"DischargeCoefficient", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.FiveDecimalGeneral),
                    Syrofen.Support.Units.Unit.UnitlessUnit,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmDischargeCoefficient",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"DischargeCoefficient");
        }

        /// <summary>
        /// Opening area in square feet with AreaLargeThreeDecimal.
        /// </summary>
        private Syrofen.Support.Support.IField NewOpeningAreaField()
        {
            return new Syrofen.Framework.Manager.ObjectListAttributeModel(
                new Syrofen.Framework.Manager.DisconnectedAttributeDefinition(
                    /*arrAttributeName*/"OpeningArea", 
                    /*arrType:*/typeof(double),
                    /*arrNumericFormatter:*/ Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.AreaLargeThreeDecimal),
                    Syrofen.Support.Units.Unit.SquareFeet,
                    null, // Choice Validater
                    /*arrFieldKey:*/"fmOpeningArea",
                    /*arrProperty:*/null,
                    /*arrProperty:*/null,
                    /*arrDefaultValue*/0.0),
                this, /*arrAttributeName*/"OpeningArea");
        }

        /// <summary>
        /// Velocity in feet per second with the VelocityNoLimitThreeDecimal formatter, under key
        /// fmVelocity.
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
