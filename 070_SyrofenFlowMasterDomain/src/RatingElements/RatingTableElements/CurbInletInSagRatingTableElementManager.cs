/*
 * Describes a list of curb-inlet-in-sag rating elements to the object-list framework.
 * SupportedFields returns eleven attribute fields. Each field is an ObjectListAttributeModel that
 * wraps a double-typed DisconnectedAttributeDefinition with its own formatter, unit and
 * fm-prefixed key, and is bound back to this manager under a property name. NewElement creates
 * CurbInletInSagRatingElement instances, ElementType reports that same type, and CurrentElement
 * casts the last list entry back to it, so these three members must name the same class. The class
 * declares no fields, and the New...Field helpers build new objects on every call.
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
    /// Manages one or more curb inlet in sag rating tables.
    /// </summary>
    public class CurbInletInSagRatingTableElementManager : RatingTableElementManagerBase
    {
        #region Constructors

        /// <summary>
        /// Creates a new CurbInletInSagRatingTableElementManager object.
        /// </summary>
        public CurbInletInSagRatingTableElementManager()
            : base()
        {
            
        }

        #endregion

        #region Public Methods

        /// <see cref="IObjectListManager.SupportedFields()"/>
        public override FieldCollection SupportedFields()
        {
            // A new collection is built on every call rather than cached, so changes a caller
            // makes to one result do not reach the next call's result.
            FieldCollection supportedFields = new FieldCollection();

            // The Add calls run unconditionally in this fixed sequence, from Discharge to Depth. A
            // consumer that depends on the collection's order sees every later field shift if a
            // line is inserted or moved.
            supportedFields.Add(NewDischargeField());
            supportedFields.Add(NewSpreadField());
            supportedFields.Add(NewGutterWidthField());
            supportedFields.Add(NewGutterCrossSlopeField());
            supportedFields.Add(NewRoadCrossSlopeField());
            supportedFields.Add(NewCurbOpeningLengthField());
            supportedFields.Add(NewOpeningHeightField());
            // LocalDepression and LocalDepressionWidth are added as a pair, and their helpers
            // share the same formatter and unit.
            supportedFields.Add(NewLocalDepressionField());
            supportedFields.Add(NewLocalDepressionWidthField());
            supportedFields.Add(NewThroatInclineAngleField());
            // Depth is added last. It is the one field here that uses the Precision2DecimalPlaces
            // formatter.
            supportedFields.Add(NewDepthField());
            
            // Eleven Add calls have run, and none depends on the manager's state or on the
            // elements it holds.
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
                // This must name the class that NewElement constructs and that CurrentElement
                // casts to. If they differ, ElementType describes a type the list does not
                // actually hold.
                return typeof (CurbInletInSagRatingElement);
            }
        }

        /// <summary>
        /// Gets the current element
        /// </summary>
        public CurbInletInSagRatingElement CurrentElement
        {
            get
            {
                // The current element is the one at the end of the list, at index Count - 1. With
                // an empty list the index is -1, so read this only after an element exists. If the
                // last entry is not a CurbInletInSagRatingElement, the cast throws
                // InvalidCastException.
                return (CurbInletInSagRatingElement)Elements()[Count - 1];
            }
        }

        #endregion

        #region Protected Methods

        /// <see cref="IObjectListManager.NewElement()"/>
        protected override object NewElement(object[] aarrayArgs)
        {
            // The argument array is ignored. Each call returns a new element from the
            // parameterless constructor, so any input values must be assigned after creation.
            return new CurbInletInSagRatingElement();
        }

        #endregion

        #region Helper Methods


        /// <summary>
        /// Discharge is declared in cubic feet per second with the plain ThreeSigDigits formatter.
        /// It is the only field in this manager without a PositiveOnly variant or a decimal-place
        /// formatter.
        /// </summary>
        private IField NewDischargeField()
        {
            // The definition's positional arguments are, in order: the attribute name, the value
            // type, a formatter name resolved from a StandardNumericFormatters member, the unit,
            // null, the fm-prefixed key, two nulls and 0.0. The model then receives this manager
            // and a property name. Every helper below follows this layout and changes only the
            // name, formatter, unit and key.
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

            // The concrete ObjectListAttributeModel is returned through the IField interface,
            // which is all SupportedFields needs to add it to the collection.
            return (supportedField);
        }

        /// <summary>
        /// Spread is in feet and uses ThreeSigDigitsPositiveOnly. That is the same
        /// significant-digit count as Discharge, but in the positive-only variant.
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
        /// GutterWidth is the only field here formatted with ThreeDecimalPlacesPositiveOnly. Its
        /// unit is feet.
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
        /// GutterCrossSlope is a ratio in FootPerFoot with the ThreeDecimalPlaces formatter, which
        /// has no positive-only restriction in its name.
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
        /// RoadCrossSlope repeats the gutter slope's formatter and unit exactly, differing only in
        /// its attribute name, key and property name.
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
        /// CurbOpeningLength is in feet and uses ThreeSigDigitsPositiveOnly, the same pairing as
        /// Spread and OpeningHeight.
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
        /// OpeningHeight matches CurbOpeningLength in formatter and unit. Only its name, key and
        /// property name differ.
        /// </summary>
        private IField NewOpeningHeightField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("OpeningHeight", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ThreeSigDigitsPositiveOnly), 
                                                    Unit.Feet, 
                                                    null, 
                                                    "fmOpeningHeight", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "OpeningHeight");

            return (supportedField);
        }
        /// <summary>
        /// LocalDepression is one of the two fields here formatted with FourDecimalPlaces. Both are
        /// declared in feet.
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
        /// LocalDepressionWidth shares the FourDecimalPlaces formatter and feet unit with
        /// LocalDepression, so the pair is formatted alike.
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
        /// ThroatInclineAngle is the only field here whose unit is AngleDegrees and whose formatter
        /// is ConfigurationDefinedPrecision rather than a fixed digit count.
        /// </summary>
        private IField NewThroatInclineAngleField()
        {
            ObjectListAttributeModel supportedField = new ObjectListAttributeModel(
                new DisconnectedAttributeDefinition("ThroatInclineAngle", 
                                                    typeof(double), 
                                                    NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.ConfigurationDefinedPrecision), 
                                                    Unit.AngleDegrees, 
                                                    null, 
                                                    "fmThroatInclineAngle", 
                                                    null, 
                                                    null, 
                                                    0.0),
                this, "ThroatInclineAngle");

            return (supportedField);
        }
        
        /// <summary>
        /// Depth is in feet and uses Precision2DecimalPlaces. Its property name is "Depth", the
        /// same string as the definition name.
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

            // Like every helper in this class, the returned field is new and is not stored on the
            // manager.
            return (supportedField);
        }

        #endregion
    }
}
