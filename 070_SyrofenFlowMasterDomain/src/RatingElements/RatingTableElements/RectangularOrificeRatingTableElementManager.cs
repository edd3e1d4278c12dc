/*
 * Defines the table columns for rectangular orifice rating rows and creates the row objects.
 * SupportedFields builds a fresh collection of eight double-valued fields. Each field comes from a
 * private helper that turns a formatter enum into its name, pairs that name with a unit in a
 * DisconnectedAttributeDefinition, and binds the definition to this manager through an
 * ObjectListAttributeModel. ElementType, NewElement and CurrentElement all name
 * RectangularOrificeRatingElement and must keep agreeing, because CurrentElement casts the last
 * stored element to that type.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain.RatingElements.Orifices;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
   /// <summary>
   /// Declares no fields of its own; Elements() and Count are not declared here and come from the
   /// base class chain.
   /// </summary>
   public class RectangularOrificeRatingTableElementManager : RatingTableElementManagerBase
   {

      #region Constructors

      /// <summary>
      /// Adds nothing to base construction, so the element list starts in whatever state the base
      /// sets up.
      /// </summary>
      public RectangularOrificeRatingTableElementManager()
         : base()
      {
      }

      #endregion

      #region RatingTableElementManagerBase implementation

      public override FieldCollection SupportedFields()
      {
         // A new collection and new field objects are built on every call, so two callers never
         // share the same field instances.
         FieldCollection fields = new FieldCollection();
         // The Add calls run in this sequence, discharge first and velocity last, so moving a line
         // changes where that field is added.
         fields.Add(NewDischargeField());
         fields.Add(NewHeadwaterElevationField());
         fields.Add(NewCentroidElevationField());
         fields.Add(NewTailwaterElevationField());
         fields.Add(NewDischargeCoefficientField());
         fields.Add(NewOpeningWidthField());
         fields.Add(NewOpeningHeightField());
         fields.Add(NewVelocityField());
         return fields;
      }

      #endregion

      #region Public methods

      public override Type ElementType
      {
         // Must name the same class that NewElement builds and CurrentElement casts to.
         get { return typeof(RectangularOrificeRatingElement); }
      }

      public RectangularOrificeRatingElement CurrentElement
      {
         // Returns the most recently stored element, so with three elements it reads index 2. With
         // no elements Count - 1 is -1, so callers need at least one element first, and an element
         // of another type makes the cast throw InvalidCastException.
         get { return (RectangularOrificeRatingElement)Elements()[Count - 1]; }
      }

      #endregion

      #region IObjectListManager override

      protected override object NewElement(object[] aarrayArgs)
      {
         // The argument array is not read; every call uses the parameterless constructor, so any
         // arguments passed are dropped.
         return new RectangularOrificeRatingElement();
      }

      #endregion

      #region Fields

      // properties

      private IField NewDischargeField()
      {
         // Every helper below follows this pattern: pick a formatter enum, then look up its name,
         // because the definition takes the formatter name string rather than the enum.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.NormalFlowThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         // Declares a double-valued attribute stored in cubic feet per second, with 0.0 as the
         // last argument, as in every helper here.
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Discharge", typeof(double), formatter, Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0);

         // Binds the definition to this manager and names the element property the model works
         // with, here Discharge, the same string as the definition name.
         return new ObjectListAttributeModel(def, this, "Discharge");
      }

      private IField NewHeadwaterElevationField()
      {
         // Headwater, centroid and tailwater elevations all use the elevation formatter and feet,
         // so the three columns are formatted alike.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.ElevationThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("HeadwaterElevation", typeof(double), formatter, Unit.Feet, null, "fmHeadwaterElevation", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "HeadwaterElevation");
      }

      private IField NewCentroidElevationField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.ElevationThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("CentroidElevation", typeof(double), formatter, Unit.Feet, null, "fmCentroidElevation", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "CentroidElevation");
      }

      private IField NewTailwaterElevationField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.ElevationThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("TailwaterElevation", typeof(double), formatter, Unit.Feet, null, "fmTailwaterElevation", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "TailwaterElevation");
      }

      private IField NewDischargeCoefficientField()
      {
         // Uses Unit.UnitlessUnit because the coefficient is a plain ratio with no length or flow
         // unit.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.FlowRatioThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("DischargeCoefficient", typeof(double), formatter, Unit.UnitlessUnit, null, "fmDischargeCoefficient", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "DischargeCoefficient");
      }

      private IField NewOpeningWidthField()
      {
         // Width and height are both in feet but use different formatter enums: depth here and
         // delta-Z for height.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DepthThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("OpeningWidth", typeof(double), formatter, Unit.Feet, null, "fmOpeningWidth", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "OpeningWidth");
      }

      private IField NewOpeningHeightField()
      {
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.DeltaZThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("OpeningHeight", typeof(double), formatter, Unit.Feet, null, "fmOpeningHeight", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "OpeningHeight");
      }

      private IField NewVelocityField()
      {
         // Velocity is stored in feet per second and, like discharge, uses its own flow-specific
         // formatter.
         StandardNumericFormatters formatterEnum = StandardNumericFormatters.VelocityThreeDecimalDigits;
         string formatter = NumericFormatterLibrary.GetNumericFormatterName(formatterEnum);
         DisconnectedAttributeDefinition def =
            new DisconnectedAttributeDefinition("Velocity", typeof(double), formatter, Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0);

         return new ObjectListAttributeModel(def, this, "Velocity");
      }

      #endregion
   }
}
