/*
 * Supplies the field layout and element factory for broad-crested weir rating tables.
 * SupportedFields gathers seven double fields: discharge, three elevations, crest breadth, crest
 * length and velocity. Each field comes from a private factory that wraps a
 * DisconnectedAttributeDefinition in an ObjectListAttributeModel bound to this manager. NewElement
 * creates BroadCrestedWeirRatingElement objects, the type ElementType reports, and CurrentElement
 * casts the last stored element back to that type. All element storage is inherited from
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
    public class BroadCrestedWeirRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors
        public BroadCrestedWeirRatingTableElementManager()
          : base()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// The collection and its field models are rebuilt on every call. The Add order fixes the
        /// order of the result, with discharge first and velocity last.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(NewDischargeField());
            fields.Add(NewHeadwaterElevationField());
            fields.Add(NewCrestElevationField());
            fields.Add(NewTailwaterElevationField());
            fields.Add(NewCrestBreadthField());
            fields.Add(NewCrestLengthField());
            fields.Add(NewVelocityField());
            return fields;
        }

        /// <summary>
        /// Must stay the same type that NewElement returns, otherwise the reported type and the
        /// created objects disagree.
        /// </summary>
        public override Type ElementType
        {
            get
            {
                return typeof(BroadCrestedWeirRatingElement);
            }
        }

        /// <summary>
        /// Indexes Elements() at Count - 1, so it needs at least one element; with none, the index
        /// is -1. The cast depends on the last element being a BroadCrestedWeirRatingElement, as
        /// NewElement produces.
        /// </summary>
        public BroadCrestedWeirRatingElement CurrentElement
        {
            get
            {
                return (BroadCrestedWeirRatingElement)(Elements()[Count - 1]);
            }
        }

        /// <summary>
        /// aarrayArgs is not read; each call gives a default BroadCrestedWeirRatingElement.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new BroadCrestedWeirRatingElement();
        }

        #region Attribute model creation
        
        /// <summary>
        /// Discharge is in cubic feet per second with the Flow formatter and defaults to 0, like
        /// every field here.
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
        /// The three elevation fields (headwater, crest, tailwater) share the Elevation formatter
        /// and Unit.Feet. They differ only in name and "fm" string.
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
        /// Crest breadth and crest length both use the Length formatter in feet. Breadth is the
        /// field that sets this manager apart from the Cipolletti one, which has a weir coefficient
        /// in its place.
        /// </summary>
        private IField NewCrestBreadthField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("CrestBreadth",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                Unit.Feet, null, "fmCrestBreadth", null, null, 0d),
                this,
                "CrestBreadth");
        }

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
        /// Velocity uses Unit.VelocityFeetPerSecond with the Velocity formatter.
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
