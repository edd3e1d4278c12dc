/*
 * Gives Cipolletti weir rating tables their field set and element type. SupportedFields returns
 * seven double fields in a fixed order: discharge, headwater, crest and tailwater elevations, weir
 * coefficient, crest length and velocity. Each field is an ObjectListAttributeModel wrapping a
 * DisconnectedAttributeDefinition and tied to this manager. NewElement creates
 * CipollettiWeirRatingElement objects, matching ElementType, and CurrentElement returns the last
 * one held by the inherited list. The class keeps no fields; storage and counting come from
 * RatingTableElementManagerBase.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.Weirs;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    public class CipollettiWeirRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors
        public CipollettiWeirRatingTableElementManager()
          : base()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds new field models on every call. The order of the Add calls is the order in the
        /// collection, so reordering them changes what callers see.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(NewDischargeField());
            fields.Add(NewHeadwaterElevationField());
            fields.Add(NewCrestElevationField());
            fields.Add(NewTailwaterElevationField());
            fields.Add(NewWeirCoefficientField());
            fields.Add(NewCrestLengthField());
            fields.Add(NewVelocityField());
            return fields;
        }

        /// <summary>
        /// Kept in step with NewElement, which builds this same type.
        /// </summary>
        public override Type ElementType
        {
            get
            {
                return typeof(CipollettiWeirRatingElement);
            }
        }

        /// <summary>
        /// Uses index Count - 1, the newest element. When Count is 0 that index is -1, so an
        /// element must have been added first. The cast assumes that element is a
        /// CipollettiWeirRatingElement.
        /// </summary>
        public CipollettiWeirRatingElement CurrentElement
        {
            get
            {
                return (CipollettiWeirRatingElement)(Elements()[Count - 1]);
            }
        }

        /// <summary>
        /// The argument array is ignored; the element starts with whatever defaults
        /// CipollettiWeirRatingElement sets.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new CipollettiWeirRatingElement();
        }

        #region Attribute model creation
        
        /// <summary>
        /// Discharge, the first field, is in cubic feet per second with the Flow formatter and
        /// defaults to 0.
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

        /// <summary>
        /// Headwater, crest and tailwater elevations are built identically, with the Elevation
        /// formatter and Unit.Feet, apart from their names.
        /// </summary>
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

        private IField NewCrestElevationField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("CrestElevation",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Elevation),
                Unit.Feet, null, "fmCrestElevation", null, null, 0d),
                this,
                "CrestElevation");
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
        /// The weir coefficient has its own formatter and is given Unit.WeirCoefficientUs rather
        /// than a unitless unit. This is the field that replaces crest breadth compared with the
        /// broad-crested manager.
        /// </summary>
        private IField NewWeirCoefficientField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("WeirCoefficient",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.WeirCoefficient),
                Unit.WeirCoefficientUs, null, "fmWeirCoefficient", null, null, 0d),
                this,
                "WeirCoefficient");
        }

        /// <summary>
        /// Crest length uses the Length formatter in feet.
        /// </summary>
        private IField NewCrestLengthField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("CrestLength",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                Unit.Feet, null, "fmCrestLength", null, null, 0d),
                this,
                "CrestLength");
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
