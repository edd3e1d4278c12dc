/*
 * Describes the columns of a rating table whose rows are TriangularRatingElement objects. The
 * field set matches the trapezoidal manager's except that there is no bottom width, leaving twelve
 * double-valued fields that are rebuilt on every SupportedFields call. Each field couples a
 * DisconnectedAttributeDefinition (name, numeric formatter, unit, label key) with an
 * ObjectListAttributeModel bound to this manager and a member name string. NewElement and
 * ElementType let the base manager create and identify rows, and CurrentElement exposes the last
 * one.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

using Syrofen.FlowMaster.Domain.RatingElements.Channels;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
  /// <summary>
  /// One rating-table row per TriangularRatingElement. List handling comes from
  /// RatingTableElementManagerBase.
  /// </summary>
  public class TriangularRatingTableElementManager : RatingTableElementManagerBase
  {
    public TriangularRatingTableElementManager() : base()
    {
    }

    /// <summary>
    /// A new collection is created per call, so field objects are never shared between callers. The
    /// Add sequence fixes the order: roughness, slope, depth, the two side slopes, then the results
    /// and kinematic viscosity.
    /// </summary>
    public override FieldCollection SupportedFields()
    {
      FieldCollection fields = new FieldCollection();

      fields.Add(NewRoughnessCoefficientField());
      fields.Add(NewRoughnessHeightField());
      fields.Add(NewChannelSlopeField());
      fields.Add(NewDepthField());
      fields.Add(NewLeftSideSlopeField());
      fields.Add(NewRightSideSlopeField());
      fields.Add(NewDischargeField());
      fields.Add(NewVelocityField());
      fields.Add(NewFlowAreaField());
      fields.Add(NewWettedPerimeterField());
      // With no bottom width, top width is the only width field in this set.
      fields.Add(NewTopWidthField());
      fields.Add(NewKinematicViscosityField());

      return fields;
    }

    /// <summary>
    /// Must stay in step with NewElement so the declared row type matches what is stored.
    /// </summary>
    public override Type ElementType
    {
      get{ return typeof(TriangularRatingElement); }
    }

    /// <summary>
    /// Reads index Count - 1. An empty list gives -1, so a row must exist first, and the last
    /// stored object must cast to TriangularRatingElement.
    /// </summary>
    public TriangularRatingElement CurrentElement
    {
      get{ return (TriangularRatingElement)this.Elements()[this.Count - 1]; }
    }

    /// <summary>
    /// Ignores its arguments and returns a new TriangularRatingElement with its default values.
    /// </summary>
    protected override object NewElement(params object[] aarrayArgs)
    {
      return new TriangularRatingElement();
    }

    private IField NewRoughnessCoefficientField()
    {
      // Dimensionless roughness coefficient, shown with the Roughness formatter.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "RoughnessCoefficient");
      return field;
    }

    private IField NewRoughnessHeightField()
    {
      // Roughness height is measured in feet with the RoughnessHeight formatter. The label key
      // "roughness_darcyweisbach" breaks the "fm" prefix pattern used by the other fields.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("RoughnessHeight", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessHeight), Unit.Feet, null, "roughness_darcyweisbach", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "RoughnessCoefficient");
      return field;
    }

    private IField NewChannelSlopeField()
    {
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("ChannelSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmChannelSlope", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "ChannelSlope");
      return field;
    }

    private IField NewDepthField()
    {
      // The field is registered as "NormalDepth", not "Depth", so any lookup by name must use that
      // string.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("NormalDepth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth), Unit.Feet, null, "fmNormalDepth", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "NormalDepth");
      return field;
    }

    private IField NewLeftSideSlopeField()
    {
      // Both side slopes are horizontal feet per vertical foot. Together they set the channel's
      // shape, since no bottom width is defined.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("LeftSideSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SideSlope), Unit.FootHorizontalPerFootVertical, null, "fmLeftSideSlope", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "LeftSideSlope");
      return field;
    }

    private IField NewRightSideSlopeField()
    {
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("RightSideSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SideSlope), Unit.FootHorizontalPerFootVertical, null, "fmRightSideSlope", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "RightSideSlope");
      return field;
    }

    private IField NewDischargeField()
    {
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("Discharge", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "Discharge");
      return field;
    }

    private IField NewVelocityField()
    {
      // Velocity uses its own feet-per-second velocity unit, distinct from the
      // cubic-feet-per-second flow unit.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("Velocity", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity), Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "Velocity");
      return field;
    }

    private IField NewFlowAreaField()
    {
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("FlowArea", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area), Unit.SquareFeet, null, "fmFlowArea", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "FlowArea");
      return field;
    }

    private IField NewWettedPerimeterField()
    {
      // Wetted perimeter takes the Length formatter in feet rather than the Width formatter used
      // for top width.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("WettedPerimeter", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), Unit.Feet, null, "fmWettedPerimeter", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "WettedPerimeter");
      return field;
    }

    private IField NewTopWidthField()
    {
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("TopWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Unit.Feet, null, "fmTopWidth", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "TopWidth");
      return field;
    }

    private IField NewKinematicViscosityField()
    {
      // Kinematic viscosity is in square feet per second with its own formatter and closes the
      // field list.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("KinematicViscosity", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.KinematicViscosity), Unit.SquareFeetPerSecond, null, "fmKinematicViscosity", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "KinematicViscosity");
      return field;
    }
  }
}
