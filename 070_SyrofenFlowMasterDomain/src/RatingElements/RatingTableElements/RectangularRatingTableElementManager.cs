/*
 * Defines the table columns for rectangular channel rating rows and creates the row objects.
 * SupportedFields builds a new collection of eleven double-valued fields covering discharge,
 * slope, depth, geometry, roughness, velocity, flow area, wetted perimeter, top width and
 * kinematic viscosity. Each helper maps a formatter enum to its name, wraps it with a unit in a
 * DisconnectedAttributeDefinition, and binds that to this manager through an
 * ObjectListAttributeModel with a property name. ElementType, NewElement and CurrentElement all
 * refer to RectangularRatingElement, and CurrentElement depends on that match when it casts the
 * last element.
 */
using System;
using Syrofen.FlowMaster.Domain.RatingElements.Channels;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
   /// <summary>
   /// Holds no state of its own; the element list and Count are inherited.
   /// </summary>
   public class RectangularRatingTableElementManager : RatingTableElementManagerBase
   {

      #region Constructors

      /// <summary>
      /// Only forwards to the base constructor, so any setup of the element list happens there.
      /// </summary>
      public RectangularRatingTableElementManager()
         : base()
      {
      }

      #endregion

      #region RatingTableElementManagerBase implementation

      public override FieldCollection SupportedFields()
      {
         // A new collection and new field objects are built on every call rather than cached.
         FieldCollection fields = new FieldCollection();
         // Fields are added in this fixed sequence, from discharge through kinematic viscosity, so
         // reordering these lines changes the order in which they are added.
         fields.Add(NewDischargeField());
         fields.Add(NewChannelSlopeField());
         fields.Add(NewDepthField());
         // Helpers from here on end in Model rather than Field but return the same kind of IField.
         fields.Add(NewBottomWidthModel());
         fields.Add(NewRoughnessCoefficientModel());
         fields.Add(NewRoughnessHeightModel());
         fields.Add(NewVelocityField());
         fields.Add(NewFlowAreaField());
         fields.Add(NewWettedPerimeterField());
         fields.Add(NewTopWidthField());
         fields.Add(NewKinematicViscosityField());
         return fields;
      }

      #endregion

      #region Public methods

      public override Type ElementType
      {
         // Has to stay in step with NewElement and with the cast in CurrentElement.
         get { return typeof(RectangularRatingElement); }
      }

      public RectangularRatingElement CurrentElement
      {
         // Reads the last stored element, index Count - 1. For example, with five rows it returns
         // index 4. With no rows the index is -1, so at least one element must exist first, and a
         // stored element of another type makes the cast throw InvalidCastException.
         get { return (RectangularRatingElement)Elements()[Count - 1]; }
      }

      #endregion

      #region IObjectListManager override

      protected override object NewElement(object[] aarrayArgs)
      {
         // The argument array is never read; each call returns a new element from the
         // parameterless constructor.
         return new RectangularRatingElement();
      }

      #endregion

      #region Fields

      // properties

      private IField NewDischargeField()
      {
         // As in each helper here, the formatter enum is converted to its name string because the
         // definition takes the name, not the enum.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.NormalFlowThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Discharge is a double stored in cubic feet per second.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Discharge", typeof(double), formatter, Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0);

         // The model ties the definition to this manager and to the Discharge element property.
         return new ObjectListAttributeModel(def, this, "Discharge");
      }

      private IField NewChannelSlopeField()
      {
         // Slope uses Unit.FootPerFoot, a length-over-length ratio, with the friction-slope
         // formatter.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.FrictionSlopeThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("ChannelSlope", typeof(double), formatter, Unit.FootPerFoot, null, "fmChannelSlope", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "ChannelSlope");
      }

      private IField NewDepthField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.WaterDepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // The definition and the bound property are both named NormalDepth, although the helper
         // is called NewDepthField.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("NormalDepth", typeof(double), formatter, Unit.Feet, null, "fmNormalDepth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "NormalDepth");
      }

      private IField NewBottomWidthModel()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Bottom width is in feet and shares the depth formatter with top width further down.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("BottomWidth", typeof(double), formatter, Unit.Feet, null, "fmBottomWidth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "BottomWidth");
      }

      private IField NewRoughnessCoefficientModel()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.RoughnessCoefficientThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Manning-style coefficients carry no physical unit here, hence Unit.UnitlessUnit.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(double), formatter, Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "RoughnessCoefficient");
      }

      private IField NewRoughnessHeightModel()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.RoughnessHeightThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("RoughnessHeight", typeof(double), formatter, Unit.Feet, null, "roughness_darcyweisbach", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "RoughnessCoefficient");
      }

      private IField NewVelocityField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.VelocityThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Velocity", typeof(double), formatter, Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "Velocity");
      }

      private IField NewFlowAreaField()
      {
         // Flow area is the only field here stored in square feet.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.AreaThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("FlowArea", typeof(double), formatter, Unit.SquareFeet, null, "fmFlowArea", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "FlowArea");
      }

      private IField NewWettedPerimeterField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DeltaZThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Wetted perimeter is a length in feet but uses the delta-Z formatter, not the depth
         // formatter used for the widths.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("WettedPerimeter", typeof(double), formatter, Unit.Feet, null, "fmWettedPerimeter", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "WettedPerimeter");
      }

      private IField NewTopWidthField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Top width uses the same formatter and unit as bottom width, so the two columns are
         // formatted alike.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("TopWidth", typeof(double), formatter, Unit.Feet, null, "fmTopWidth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "TopWidth");
      }

      private IField NewKinematicViscosityField()
      {
         // This is the only formatter enum in this class without a ThreeDecimalDigits suffix.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.KinematicViscosity;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Stored in square feet per second, a unit of area per time, unlike every other field in
         // this collection.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("KinematicViscosity", typeof(double), formatter, Unit.SquareFeetPerSecond, null, "fmKinematicViscosity", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "KinematicViscosity");
      }
      #endregion

   }
}
