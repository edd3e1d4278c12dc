/*
 * Describes a list of curb-inlet-on-grade rating elements to the object-list framework.
 * SupportedFields returns eleven double-typed attribute fields. Each is an
 * ObjectListAttributeModel that wraps a DisconnectedAttributeDefinition with a formatter, unit and
 * fm-prefixed key, bound back to this manager under a property name. NewElement creates
 * CurbInletOnGradeRatingElement instances, ElementType reports that type, and CurrentElement casts
 * the last list entry to it, so the three must agree. Unlike the in-sag managers, this field set
 * has slope, roughness, efficiency and intercepted-flow fields and no spread or depth field.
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
    /// Manages one or more curb inlet on grade rating tables.
    /// </summary>
    public class CurbInletOnGradeRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new CurbInletOnGradeRatingTableElementManager object.
        /// </summary>
        public CurbInletOnGradeRatingTableElementManager()
            : base()
        {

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
                // This must stay the class NewElement constructs and CurrentElement casts to.
                // Otherwise ElementType describes elements the list does not hold.
                return typeof(CurbInletOnGradeRatingElement);
            }
        }

        /// <summary>
        /// Gets the current element
        /// </summary>
        public CurbInletOnGradeRatingElement CurrentElement
        {
            get
            {
                // The element at index Count - 1, the end of the list, counts as current. An empty
                // list gives index -1, so read this only once an element exists. A last entry of
                // another type makes the cast throw InvalidCastException.
                return (CurbInletOnGradeRatingElement)Elements()[Count - 1];
            }
        }

        #endregion

        #region Public Methods

        /// <see cref="IObjectListManager.SupportedFields()"/>
        public override FieldCollection SupportedFields()
        {
            // The collection is rebuilt on every call with new field objects, so results from
            // separate calls share no instances.
            FieldCollection supportedFields = new FieldCollection();

            // The Add calls run unconditionally in this order, from Discharge to
            // TotalInterceptedFlow. Moving a line changes the position of every later field in the
            // result.
            supportedFields.Add(NewDischargeField());
            supportedFields.Add(NewChannelSlopeField());
            supportedFields.Add(NewGutterWidthField());
            supportedFields.Add(NewGutterCrossSlopeField());
            supportedFields.Add(NewRoadCrossSlopeField());
            // RoughnessCoefficient and Efficiency are the two unitless fields in this set. One
            // uses UnitlessUnit and the other UnitlessPercent.
            supportedFields.Add(NewRoughnessCoefficientField());
            supportedFields.Add(NewEfficiencyField());
            supportedFields.Add(NewCurbOpeningLengthField());
            supportedFields.Add(NewLocalDepressionField());
            supportedFields.Add(NewLocalDepressionWidthField());
            // The intercepted-flow field is added last. Its helper binds it under a property name
            // that differs from its definition name.
            supportedFields.Add(NewTotalInterceptedFlowField());

            // Eleven fields are returned, and none is conditional on manager state.
            return supportedFields;
        }
        #endregion

        #region Protected Methods

        /// <see cref="IObjectListManager.NewElement()"/>
        protected override object NewElement(object[] aarrayArgs)
        {
            // The argument array is not used. Every call returns a new element from the
            // parameterless constructor, so values must be set on it afterwards.
            return new CurbInletOnGradeRatingElement();
        }
        
        #endregion

        #region Helper Methods

        /// <summary>
        /// Discharge is in cubic feet per second with ThreeSigDigits, the same formatter and unit
        /// that TotalInterceptedFlow uses later in this class.
        /// </summary>
        private IField NewDischargeField()
        {
            // The positional arguments are: the attribute name, the value type, a formatter name
            // resolved from a StandardNumericFormatters member, the unit, null, the fm key, two
            // nulls and 0.0. The model then takes this manager and a property name. Each helper
            // below keeps this layout.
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

            // The field is returned as IField. Nothing is cached, so a second call produces a
            // separate object.
            return (supportedField);
        }

        /// <summary>
        /// The helper is called NewChannelSlopeField, but the definition name, key and property
        /// name all use "Slope". A lookup by name must use "Slope". The unit is FootPerFoot with
        /// ThreeDecimalPlaces.
        /// </summary>
        private IField NewChannelSlopeField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Slope", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces), 
                                                    Unit.FootPerFoot, 
                                                    null, 
                                                    "fmSlope", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "Slope");

            return (supportedField);
        }

        /// <summary>
        /// GutterWidth is in feet with ThreeDecimalPlacesPositiveOnly. It is the only field in this
        /// manager with that formatter.
        /// </summary>
        private IField NewGutterWidthField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("GutterWidth", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlacesPositiveOnly), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmGutterWidth", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "GutterWidth");

            return (supportedField);
        }

        /// <summary>
        /// GutterCrossSlope is a FootPerFoot ratio formatted with ThreeDecimalPlaces, the same
        /// pairing as Slope and RoadCrossSlope.
        /// </summary>
        private IField NewGutterCrossSlopeField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("GutterCrossSlope", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces), 
                                                    Unit.FootPerFoot, 
                                                    null, 
                                                    "fmGutterCrossSlope", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "GutterCrossSlope");

            return (supportedField);
        }

        /// <summary>
        /// RoadCrossSlope differs from GutterCrossSlope only in its name, key and property name.
        /// Formatter and unit are identical.
        /// </summary>
        private IField NewRoadCrossSlopeField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("RoadCrossSlope",
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlaces), 
                                                    Unit.FootPerFoot, 
                                                    null, 
                                                    "fmRoadCrossSlope", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "RoadCrossSlope");

            return (supportedField);
        }

        /// <summary>
        /// RoughnessCoefficient is declared with UnitlessUnit and the
        /// ThreeDecimalPlacesRelativeRoughness formatter. No other field in this class uses either.
        /// </summary>
        private IField NewRoughnessCoefficientField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("RoughnessCoefficient", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeDecimalPlacesRelativeRoughness), 
                                                    Unit.UnitlessUnit, 
                                                    null, 
                                                    "fmRoughnessCoefficient", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "RoughnessCoefficient");

            return (supportedField);
        }

        /// <summary>
        /// Efficiency is a UnitlessPercent value formatted with the general Decimal formatter, not
        /// a fixed digit count.
        /// </summary>
        private IField NewEfficiencyField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Efficiency", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal), 
                                                    Unit.UnitlessPercent, 
                                                    null, 
                                                    "fmEfficiency", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "Efficiency");

            return (supportedField);
        }

        /// <summary>
        /// CurbOpeningLength is in feet with ThreeSigDigitsPositiveOnly, the only positive-only
        /// significant-digit field in this set.
        /// </summary>
        private IField NewCurbOpeningLengthField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("CurbOpeningLength", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeSigDigitsPositiveOnly), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmCurbOpeningLength", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "CurbOpeningLength");

            return (supportedField);
        }
        
        /// <summary>
        /// LocalDepression is in feet with FourDecimalPlaces. LocalDepressionWidth uses the same
        /// pairing.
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
        /// LocalDepressionWidth mirrors LocalDepression in formatter and unit. Only its name, key
        /// and property name change.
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
        /// Three different strings are used here. The definition is named "TotalInterceptedFlow",
        /// the key is "fmInterceptedFlow", and the model is bound under "InterceptedFlow". Renaming
        /// any one of them leaves the other two unchanged, so each must be updated on its own.
        /// </summary>
        private IField NewTotalInterceptedFlowField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("TotalInterceptedFlow",
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeSigDigits), 
                                                    Unit.CubicFeetPerSecond, 
                                                    null, 
                                                    "fmInterceptedFlow", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "InterceptedFlow");

            // The field is returned like the others, as a new IField object that is not stored on
            // the manager.
            return (supportedField);
        }

        #endregion
    }
}
