/*
 * Defines the table columns for slot inlet in sag rating rows and creates the row objects.
 * SupportedFields returns a new collection of ten double-valued fields covering discharge, spread,
 * gutter and road geometry, slot size, local depression and depth. Each private helper maps a
 * formatter enum to its name, builds a DisconnectedAttributeDefinition with a unit, and binds it
 * to this manager through an ObjectListAttributeModel with a property name. ElementType,
 * NewElement and CurrentElement all refer to SlotInletInSagRatingElement, and CurrentElement's
 * cast depends on that match.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain.RatingElements.Inlets;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
   /// <summary>
   /// Holds no state of its own; Elements() and Count come from the base class chain.
   /// </summary>
   public class SlotInletInSagRatingTableElementManager : RatingTableElementManagerBase
   {

      #region Constructors

      /// <summary>
      /// Performs no setup beyond the base constructor.
      /// </summary>
      public SlotInletInSagRatingTableElementManager()
         : base()
      {
      }

      #endregion

      #region RatingTableElementManagerBase implementation

      public override FieldCollection SupportedFields()
      {
         // A new collection and new field objects are created on each call, so none are shared
         // between callers.
         FieldCollection fields = new FieldCollection();
         // Fields are added in this fixed sequence, from discharge to depth; reordering the lines
         // changes where each field is added.
         fields.Add(NewDischargeField());
         fields.Add(NewSpreadField());
         fields.Add(NewGutterWidthField());
         // The two cross-slope helpers end in Model but build the same kind of IField as the Field
         // helpers.
         fields.Add(NewGutterCrossSlopeModel());
         fields.Add(NewRoadCrossSlopeModel());
         fields.Add(NewSlotWidthField());
         fields.Add(NewSlotLengthField());
         fields.Add(NewLocalDepressionField());
         fields.Add(NewLocalDepressionWidthField());
         fields.Add(NewDepthField());
         return fields;
      }

      #endregion

      #region Public methods

      public override Type ElementType
      {
         // Needs to stay the same class that NewElement builds and CurrentElement casts to.
         get { return typeof(SlotInletInSagRatingElement); }
      }

      public SlotInletInSagRatingElement CurrentElement
      {
         // Gives the last stored element, index Count - 1. For example, with four rows it reads
         // index 3. If there are none the index is -1, so an element must exist first, and an
         // element of another type makes the cast throw InvalidCastException.
         get { return (SlotInletInSagRatingElement)Elements()[Count - 1]; }
      }

      #endregion

      #region IObjectListManager override

      protected override object NewElement(object[] aarrayArgs)
      {
         // The argument array is unused; each call returns a new element from the parameterless
         // constructor.
         return new SlotInletInSagRatingElement();
      }

      #endregion

      #region Fields

      // properties

      private IField NewDischargeField()
      {
         // Each helper converts the enum to a formatter name because the definition takes the name
         // string.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.NormalFlowThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Discharge", typeof(double), formatter, Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0);

         // Binds the definition to this manager and to the Discharge element property.
         return new ObjectListAttributeModel(def, this, "Discharge");
      }

      private IField NewSpreadField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DeltaZThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Spread is a length in feet and uses the delta-Z formatter, as does slot length.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Spread", typeof(double), formatter, Unit.Feet, null, "fmSpread", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "Spread");
      }

      private IField NewGutterWidthField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Gutter width and slot width both use the depth formatter and feet.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("GutterWidth", typeof(double), formatter, Unit.Feet, null, "fmGutterWidth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "GutterWidth");
      }

      private IField NewGutterCrossSlopeModel()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.FrictionSlopeThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Gutter and road cross slopes are length-over-length ratios, Unit.FootPerFoot, with the
         // friction-slope formatter.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("GutterCrossSlope", typeof(double), formatter, Unit.FootPerFoot, null, "fmGutterCrossSlope", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "GutterCrossSlope");
      }

      private IField NewRoadCrossSlopeModel()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.FrictionSlopeThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("RoadCrossSlope", typeof(double), formatter, Unit.FootPerFoot, null, "fmRoadCrossSlope", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "RoadCrossSlope");
      }

      private IField NewSlotWidthField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("SlotWidth", typeof(double), formatter, Unit.Feet, null, "fmSlotWidth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "SlotWidth");
      }

      private IField NewSlotLengthField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DeltaZThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("SlotLength", typeof(double), formatter, Unit.Feet, null, "fmSlotLength", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "SlotLength");
      }

      private IField NewLocalDepressionField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DeltaDepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Local depression and its width share the delta-depth formatter and are both stored in
         // feet.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("LocalDepression", typeof(double), formatter, Unit.Feet, null, "fmLocalDepression", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "LocalDepression");
      }

      private IField NewLocalDepressionWidthField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DeltaDepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("LocalDepressionWidth", typeof(double), formatter, Unit.Feet, null, "fmLocalDepressionWidth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "LocalDepressionWidth");
      }

      private IField NewDepthField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.WaterDepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Both the definition and the bound property are named Depth, not NormalDepth as in the
         // channel manager, because each name must match its own element class.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Depth", typeof(double), formatter, Unit.Feet, null, "fmDepth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "Depth");
      }

      #endregion
   }
}
