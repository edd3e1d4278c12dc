/*
 * Defines the table columns for rectangular weir rating rows and creates the row objects.
 * SupportedFields returns a new collection of seven double-valued fields: discharge, three
 * elevations, weir coefficient, crest length and velocity. Each private helper turns a formatter
 * enum into a name, builds a DisconnectedAttributeDefinition with a unit, and binds it to this
 * manager through an ObjectListAttributeModel. ElementType, NewElement and CurrentElement all use
 * RectangularWeirRatingElement, and CurrentElement's cast relies on that.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain.RatingElements.Weirs;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
   /// <summary>
   /// Declares no fields, so all list state lives in the base class.
   /// </summary>
   public class RectangularWeirRatingTableElementManager : RatingTableElementManagerBase
   {

      #region Constructors

      /// <summary>
      /// Forwards straight to the base constructor with no extra setup.
      /// </summary>
      public RectangularWeirRatingTableElementManager()
         : base()
      {
      }

      #endregion

      #region RatingTableElementManagerBase implementation

      public override FieldCollection SupportedFields()
      {
         // Built fresh on each call, so the returned field objects are new every time.
         FieldCollection fields = new FieldCollection();
         // The Add calls run from discharge to velocity; moving a line changes where that field is
         // added.
         fields.Add(NewDischargeField());
         fields.Add(NewHeadwaterElevationField());
         fields.Add(NewCrestElevationField());
         fields.Add(NewTailwaterElevationField());
         fields.Add(NewWeirCoefficientField());
         fields.Add(NewCrestLengthField());
         fields.Add(NewVelocityField());
         return fields;
      }

      #endregion

      #region Public methods

      public override Type ElementType
      {
         // Must match the class that NewElement returns.
         get { return typeof(RectangularWeirRatingElement); }
      }

      public RectangularWeirRatingElement CurrentElement
      {
         // Returns the element at index Count - 1, the latest one. For example, with two rows it
         // reads index 1. An empty list gives -1, so an element must exist first, and an element
         // of another type makes the cast throw InvalidCastException.
         get { return (RectangularWeirRatingElement)Elements()[Count - 1]; }
      }

      #endregion

      #region IObjectListManager override

      protected override object NewElement(object[] aarrayArgs)
      {
         // Ignores its arguments and always returns a new element from the parameterless
         // constructor.
         return new RectangularWeirRatingElement();
      }

      #endregion

      #region Fields

      // properties

      private IField NewDischargeField()
      {
         // Each helper converts the formatter enum to its name string, which is what the
         // definition constructor takes.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.NormalFlowThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Discharge", typeof(double), formatter, Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0);

         // Binds the definition to this manager and to the Discharge element property.
         return new ObjectListAttributeModel(def, this, "Discharge");
      }

      private IField NewHeadwaterElevationField()
      {
         // Headwater, crest and tailwater elevations all share the elevation formatter and feet.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.ElevationThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("HeadwaterElevation", typeof(double), formatter, Unit.Feet, null, "fmHeadwaterElevation", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "HeadwaterElevation");
      }

      private IField NewCrestElevationField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.ElevationThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("CrestElevation", typeof(double), formatter, Unit.Feet, null, "fmCrestElevation", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "CrestElevation");
      }

      private IField NewTailwaterElevationField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.ElevationThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("TailwaterElevation", typeof(double), formatter, Unit.Feet, null, "fmTailwaterElevation", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "TailwaterElevation");
      }

      private IField NewWeirCoefficientField()
      {
         // The coefficient uses a US-specific formatter and Unit.WeirCoefficientUs rather than the
         // unitless unit used for orifice coefficients.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.WeirCoefficientUSThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("WeirCoefficient", typeof(double), formatter, Unit.WeirCoefficientUs, null, "fmWeirCoefficient", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "WeirCoefficient");
      }

      private IField NewCrestLengthField()
      {
         // Crest length is in feet with the delta-Z formatter.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DeltaZThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("CrestLength", typeof(double), formatter, Unit.Feet, null, "fmCrestLength", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "CrestLength");
      }

      private IField NewVelocityField()
      {
         // Velocity is stored in feet per second with the velocity formatter.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.VelocityThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Velocity", typeof(double), formatter, Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "Velocity");
      }

      #endregion
   }
}
