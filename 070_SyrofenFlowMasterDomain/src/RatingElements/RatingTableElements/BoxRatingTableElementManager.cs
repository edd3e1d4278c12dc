/*
 * Describes box rating table rows to the object-list framework. SupportedFields assembles eleven
 * double-valued field models, each made by its own private factory that wraps a
 * DisconnectedAttributeDefinition in an ObjectListAttributeModel tied to this manager. NewElement
 * is the override that creates BoxRatingElement instances, the same type ElementType reports.
 * CurrentElement reads back the last element held by the inherited list. The factories share no
 * state, so every call to SupportedFields hands out new field objects.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.Pipes;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    /// <summary>
    /// Adds no state of its own: element storage comes from RatingTableElementManagerBase, which is
    /// why CurrentElement goes through the inherited Elements() and Count rather than a field.
    /// </summary>
    public class BoxRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors
        public BoxRatingTableElementManager()
          : base()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// The order of the Add calls is the order the returned collection holds: roughness, slope,
        /// depth, height and bottom width first, then discharge, velocity, flow area, wetted
        /// perimeter and top width. Moving or inserting a call changes that order for everything
        /// that reads this collection.
        /// </summary>
        public override FieldCollection SupportedFields()
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(NewRoughnessCoefficientField());
            fields.Add(NewRoughnessHeightField());
            fields.Add(NewChannelSlopeField());
            fields.Add(NewNormalDepthField());
            fields.Add(NewHeightField());
            fields.Add(NewBottomWidthField());
            fields.Add(NewDischargeField());
            fields.Add(NewVelocityField());
            fields.Add(NewFlowAreaField());
            fields.Add(NewWettedPerimeterField());
            fields.Add(NewTopWidthField());
            return fields;
        }

        /// <summary>
        /// Kept equal to the type NewElement constructs, so the type the manager reports matches
        /// the objects it creates.
        /// </summary>
        public override Type ElementType
        {
            get
            {
                return typeof(BoxRatingElement);
            }
        }

        /// <summary>
        /// Takes the element at index Count - 1, the last one held. With Count at 0 the index is -1
        /// and there is nothing to return, so at least one element must exist first. The cast
        /// assumes that last element is a BoxRatingElement, which holds for elements made by
        /// NewElement.
        /// </summary>
        public BoxRatingElement CurrentElement
        {
            get
            {
                return (BoxRatingElement)(Elements()[Count - 1]);
            }
        }

        /// <summary>
        /// aarrayArgs is never read; every call yields a BoxRatingElement with its own defaults,
        /// whatever arguments are passed.
        /// </summary>
        protected override object NewElement(object[] aarrayArgs)
        {
            return new BoxRatingElement();
        }

        #region Attribute model creation
        
        /// <summary>
        /// Each factory below follows one pattern: a definition name, value type double, a
        /// formatter name looked up from NumericFormatterLibrary, a unit, an "fm" string, a default
        /// of 0, then this manager and the name given last. The roughness coefficient is the only
        /// unitless field in this set.
        /// </summary>
        private IField NewRoughnessCoefficientField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("RoughnessCoefficient",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessCoefficient),
                Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0d),
                this,
                "RoughnessCoefficient");
        }

        private IField NewRoughnessHeightField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("RoughnessHeight",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessHeight),
                Unit.Feet, null, "roughness_darcyweisbach", null, null, 0d),
                this,
                "RoughnessCoefficient");
        }

        /// <summary>
        /// Slope is given Unit.FootPerFoot and the scientific double formatter, not one of the
        /// fixed-decimal formatters the other fields use.
        /// </summary>
        private IField NewChannelSlopeField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("ChannelSlope",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DoubleScientific),
                Unit.FootPerFoot, null, "fmChannelSlope", null, null, 0d),
                this,
                "ChannelSlope");
        }

        /// <summary>
        /// The field this builds is named Depth, in feet, with the Depth formatter.
        /// </summary>
        private IField NewNormalDepthField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Depth",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth),
                Unit.Feet, null, "fmDepth", null, null, 0d),
                this,
                "Depth");
        }

        private IField NewHeightField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Height",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                Unit.Feet, null, "fmHeight", null, null, 0d),
                this,
                "Height");
        }

        private IField NewBottomWidthField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("BottomWidth",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width),
                Unit.Feet, null, "fmBottomWidth", null, null, 0d),
                this,
                "BottomWidth");
        }

        /// <summary>
        /// Discharge is in cubic feet per second with the Flow formatter, built the same way as in
        /// the weir and orifice managers.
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

        /// <summary>
        /// Flow area uses the general Double formatter with Unit.SquareFeet. The length-type fields
        /// use the Length or Width formatter with Unit.Feet instead.
        /// </summary>
        private IField NewFlowAreaField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("FlowArea",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Double),
                Unit.SquareFeet, null, "fmFlowArea", null, null, 0d),
                this,
                "FlowArea");
        }

        private IField NewWettedPerimeterField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("WettedPerimeter",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length),
                Unit.Feet, null, "fmWettedPerimeter", null, null, 0d),
                this,
                "WettedPerimeter");
        }

        /// <summary>
        /// TopWidth shares the Width formatter and Unit.Feet with BottomWidth.
        /// </summary>
        private IField NewTopWidthField()
        {
            return new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("TopWidth",
                typeof(double),
                NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width),
                Unit.Feet, null, "fmTopWidth", null, null, 0d),
                this,
                "TopWidth");
        }

        #endregion

        #endregion
    }
}
