/*
 * Describes a list of ditch-inlet-in-sag rating elements to the object-list framework.
 * SupportedFields returns eleven double-typed attribute fields. Each is an
 * ObjectListAttributeModel that wraps a DisconnectedAttributeDefinition with a formatter, unit and
 * fm-prefixed key, bound back to this manager under a property name. NewElement creates
 * DitchInletInSagRatingElement instances, ElementType reports that type, and CurrentElement casts
 * the last list entry to it, so all three must name the same class. The channel is described by
 * side slopes and a bottom width, and the grate by width, length and clogging.
 */
using System;

using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework.Manager;

using Syrofen.FlowMaster.Domain.RatingElements.Inlets;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
    /// <summary>
    /// Manages one or more ditch inlet in sag rating tables.
    /// </summary>
    public class DitchInletInSagRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new DitchInletInSagRatingTableElementManager object.
        /// </summary>
        public DitchInletInSagRatingTableElementManager()
            : base()
        {

        }

        #endregion

        #region Public Methods

        /// <see cref="IObjectListManager.SupportedFields()"/>
        public override FieldCollection SupportedFields()
        {
            // A new collection is created on each call, so callers never share a field collection
            // or its field objects.
            FieldCollection supportedFields = new FieldCollection();

            // The Add calls run in a fixed, unconditional order, from Discharge to Depth.
            // Inserting or moving one shifts the position of every field after it.
            supportedFields.Add(NewDischargeField());
            supportedFields.Add(NewSpreadField());
            supportedFields.Add(NewLeftSideSlopeField());
            // The right side slope and bottom width come from helpers named ...Model rather than
            // ...Field. They build the same kind of object as the other helpers.
            supportedFields.Add(NewRightSideSlopeModel());
            supportedFields.Add(NewBottomWidthModel());
            supportedFields.Add(NewGrateWidthField());
            supportedFields.Add(NewGrateLengthField());
            supportedFields.Add(NewLocalDepressionField());
            supportedFields.Add(NewLocalDepressionWidthField());
            supportedFields.Add(NewCloggingField());
            // Depth is added last and, as in the curb inlet sag manager, uses
            // Precision2DecimalPlaces in feet.
            supportedFields.Add(NewDepthField());

            // Eleven Add calls run regardless of the manager's contents.
            return supportedFields;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the runtime type of the elements in this manager.
        /// </summary>
        public override Type ElementType
        {
            get
            {
                // This must match the class created in NewElement and cast to in CurrentElement.
                // Otherwise ElementType misdescribes the list's elements.
                return typeof(DitchInletInSagRatingElement);
            }
        }

        /// <summary>
        /// Gets the current element
        /// </summary>
        public DitchInletInSagRatingElement CurrentElement
        {
            get
            {
                // The entry at Count - 1, the end of the list, is treated as current. An empty
                // list yields index -1, so read this only after an element exists. A last entry of
                // another type makes the cast throw InvalidCastException.
                return (DitchInletInSagRatingElement)Elements()[Count - 1];
            }
        }

        #endregion

        #region Protected Methods

        /// <see cref="IObjectListManager.NewElement()"/>
        protected override object NewElement(object[] aarrayArgs)
        {
            // The argument array is ignored. Each call returns a new element from the
            // parameterless constructor, to be filled in afterwards.
            return new DitchInletInSagRatingElement();
        }

        #endregion

        #region Helper Methods


        /// <summary>
        /// Discharge is in cubic feet per second with ThreeSigDigits, the one field here without a
        /// PositiveOnly or decimal-place formatter.
        /// </summary>
        private IField NewDischargeField()
        {
            // The positional arguments are: the attribute name, the value type, a formatter name
            // resolved from a StandardNumericFormatters member, the unit, null, the fm key, two
            // nulls and 0.0. The model then takes this manager and a property name. All helpers
            // below follow this layout.
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Discharge", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeSigDigits), 
                                                    Unit.CubicFeetPerSecond, 
                                                    null, 
                                                    "fmDischarge", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "Discharge");

            // The field is returned through IField, and a fresh instance is made per call.
            return (supportedField);
        }

        /// <summary>
        /// Spread is in feet with ThreeSigDigitsPositiveOnly, the same pairing GrateLength uses.
        /// </summary>
        private IField NewSpreadField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Spread", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeSigDigitsPositiveOnly), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmSpread", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "Spread");

            return (supportedField);
        }

        /// <summary>
        /// LeftSideSlope is declared in FootHorizontalPerFootVertical with
        /// ThreeDecimalPlacesSideSlope. This horizontal-per-vertical ratio differs from the
        /// FootPerFoot slopes of the curb inlet managers.
        /// </summary>
        private IField NewLeftSideSlopeField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("LeftSideSlope", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlacesSideSlope), 
                                                    Unit.FootHorizontalPerFootVertical, 
                                                    null, 
                                                    "fmLeftSideSlope", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "LeftSideSlope");

            return (supportedField);
        }

        /// <summary>
        /// RightSideSlope matches LeftSideSlope in unit and formatter. Only its name, key and
        /// property name differ.
        /// </summary>
        private IField NewRightSideSlopeModel()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("RightSideSlope", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlacesSideSlope), 
                                                    Unit.FootHorizontalPerFootVertical, 
                                                    null, 
                                                    "fmRightSideSlope", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "RightSideSlope");

            return (supportedField);
        }

        /// <summary>
        /// BottomWidth is in feet with ThreeDecimalPlacesPositiveOnly, the same pairing as
        /// GrateWidth.
        /// </summary>
        private IField NewBottomWidthModel()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("BottomWidth", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlacesPositiveOnly), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmBottomWidth", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "BottomWidth");

            return (supportedField);
        }

        /// <summary>
        /// GrateWidth uses three decimal places while GrateLength uses three significant digits.
        /// The two grate dimensions are therefore formatted differently even though both are in
        /// feet.
        /// </summary>
        private IField NewGrateWidthField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("GrateWidth", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlacesPositiveOnly), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmGrateWidth", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "GrateWidth");

            return (supportedField);
        }

        /// <summary>
        /// GrateLength is in feet with ThreeSigDigitsPositiveOnly.
        /// </summary>
        private IField NewGrateLengthField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("GrateLength", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeSigDigitsPositiveOnly), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmGrateLength", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "GrateLength");

            return (supportedField);
        }

        /// <summary>
        /// LocalDepression is in feet with FourDecimalPlaces, shared with LocalDepressionWidth.
        /// </summary>
        private IField NewLocalDepressionField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("LocalDepression", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FourDecimalPlaces), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmLocalDepression", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "LocalDepression");

            return (supportedField);
        }

        /// <summary>
        /// LocalDepressionWidth mirrors LocalDepression apart from its name, key and property name.
        /// </summary>
        private IField NewLocalDepressionWidthField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("LocalDepressionWidth", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FourDecimalPlaces), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmLocalDepressionWidth",
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "LocalDepressionWidth");

            return (supportedField);
        }

        /// <summary>
        /// Clogging is the only field here that uses the IntegerPercent formatter. It is declared
        /// in UnitlessPercent.
        /// </summary>
        private IField NewCloggingField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Clogging",
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IntegerPercent), 
                                                    Unit.UnitlessPercent, 
                                                    null, 
                                                    "fmClogging", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "Clogging");

            return (supportedField);
        }
        
        /// <summary>
        /// Depth is in feet with Precision2DecimalPlaces. Its definition name and property name are
        /// both "Depth".
        /// </summary>
        private IField NewDepthField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Depth", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Precision2DecimalPlaces), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmDepth", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "Depth");

            // Like every helper here, this returns a new field that the manager does not keep.
            return (supportedField);
        }

        #endregion
    }
}
