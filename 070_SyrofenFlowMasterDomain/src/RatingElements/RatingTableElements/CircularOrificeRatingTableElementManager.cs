/*
 * Defines the field set and element type for circular orifice rating tables. SupportedFields
 * returns seven double fields: discharge, headwater, centroid and tailwater elevations, a
 * discharge coefficient, diameter and velocity. Each field is built by a private factory that
 * pairs a DisconnectedAttributeDefinition with this manager in an ObjectListAttributeModel.
 * NewElement creates CircularOrificeRatingElement objects, the type ElementType reports, and
 * CurrentElement casts the last element of the inherited list back to it. No state is kept beyond
 * what RatingTableElementManagerBase holds.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.Orifices;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    public class CircularOrificeRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors
        public CircularOrificeRatingTableElementManager()
          : base()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call builds a new collection in this Add order. Moving a call moves that field's
        /// position in the result.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(NewDischargeField());
            fields.Add(NewHeadwaterElevationField());
            fields.Add(NewCentroidElevationField());
            fields.Add(NewTailwaterElevationField());
            fields.Add(NewDischargeCoefficientField());
            fields.Add(NewOpeningAreaField());
            fields.Add(NewVelocityField());
            return fields;
        }

        /// <summary>
        /// Must name the same type that NewElement constructs.
        /// </summary>
        public override Type ElementType
        {
            get
            {
                return typeof(CircularOrificeRatingElement);
            }
        }

        /// <summary>
        /// Reads index Count - 1, the latest element. With no elements the index is -1, so at least
        /// one is required. The cast expects a CircularOrificeRatingElement, as NewElement makes.
        /// </summary>
        public CircularOrificeRatingElement CurrentElement
        {
            get
            {
                return (CircularOrificeRatingElement)(Elements()[Count - 1]);
            }
        }

        /// <summary>
        /// Ignores aarrayArgs; every new element carries only CircularOrificeRatingElement's own
        /// defaults.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new CircularOrificeRatingElement();
        }

        #region Attribute model creation

        /// <summary>
        /// Discharge is in cubic feet per second with the Flow formatter.
        /// </summary>
        private IField NewDischargeField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Discharge",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow),
                Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0d),
                this,
                "Discharge");
        }

        private IField NewHeadwaterElevationField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("HeadwaterElevation",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
                Unit.Feet, null, "fmHeadwaterElevation", null, null, 0d),
                this,
                "HeadwaterElevation");
        }

        /// <summary>
        /// The orifice is placed by its centroid elevation, which shares the Elevation formatter
        /// and Unit.Feet with the headwater and tailwater fields.
        /// </summary>
        private IField NewCentroidElevationField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("CentroidElevation",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
                Unit.Feet, null, "fmCentroidElevation", null, null, 0d),
                this,
                "CentroidElevation");
        }

        private IField NewTailwaterElevationField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("TailwaterElevation",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
                Unit.Feet, null, "fmTailwaterElevation", null, null, 0d),
                this,
                "TailwaterElevation");
        }

        /// <summary>
        /// The discharge coefficient is unitless and shown with four decimals through the
        /// Double4Decimal formatter.
        /// </summary>
        private IField NewDischargeCoefficientField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("DischargeCoefficient",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Double4Decimal),
                Unit.UnitlessUnit, null, "fmDischargeCoefficient", null, null, 0d),
                this,
                "DischargeCoefficient");
        }

        /// <summary>
        /// The field this factory builds is Diameter, in feet with the Diameter formatter; the
        /// collection holds no separate area field.
        /// </summary>
        private IField NewOpeningAreaField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Diameter",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Diameter),
                Unit.Feet, null, "fmDiameter", null, null, 0d),
                this,
                "Diameter");
        }

        /// <summary>
        /// Velocity is given Unit.VelocityFeetPerSecond and the Velocity formatter.
        /// </summary>
        private IField NewVelocityField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Velocity",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity),
                Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0d),
                this,
                "Velocity");
        }
        
        #endregion

        #endregion
    }
}
