/*
 * Describes the columns of a rating table whose rows are TrapezoidalRatingElement objects. The
 * base manager creates each row through NewElement and learns the row type from ElementType.
 * SupportedFields assembles thirteen double-valued fields, rebuilt on every call. Each field is
 * made in two steps: a DisconnectedAttributeDefinition holding name, numeric formatter, unit and
 * label key, then an ObjectListAttributeModel tying that definition to this manager and a member
 * name string. CurrentElement returns the last row in the list for callers that fill it.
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
  /// One rating-table row per TrapezoidalRatingElement. Collection handling lives in
  /// RatingTableElementManagerBase.
  /// </summary>
  public class TrapezoidalRatingTableElementManager : RatingTableElementManagerBase
  {
    public TrapezoidalRatingTableElementManager() : base()
    {
    }

    /// <summary>
    /// Returns a new collection each time, so callers never share field objects. The Add order sets
    /// the order of the fields: roughness inputs, slope, depth and geometry first, then the
    /// hydraulic results, then kinematic viscosity.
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
      fields.Add(NewBottomWidthField());
      fields.Add(NewDischargeField());
      fields.Add(NewVelocityField());
      fields.Add(NewFlowAreaField());
      fields.Add(NewWettedPerimeterField());
      fields.Add(NewTopWidthField());
      fields.Add(NewKinematicViscosityField());

      return fields;
    }

    /// <summary>
    /// Has to agree with the type created in NewElement, or the reported row type and the stored
    /// objects would differ.
    /// </summary>
    public override Type ElementType
    {
      get{ return typeof(TrapezoidalRatingElement); }
    }

    /// <summary>
    /// Indexes Count - 1, so it needs at least one row; on an empty list the index would be -1. The
    /// cast requires the last stored object to be a TrapezoidalRatingElement.
    /// </summary>
    public TrapezoidalRatingElement CurrentElement
    {
      get{ return (TrapezoidalRatingElement)this.Elements()[this.Count - 1]; }
    }

    /// <summary>
    /// The arguments are not used. Each call returns a new, default-initialised
    /// TrapezoidalRatingElement.
    /// </summary>
    protected override object NewElement(params object[] aarrayArgs)
    {
      return new TrapezoidalRatingElement();
    }

    private IField NewRoughnessCoefficientField()
    {
      // Splitting the definition from the model keeps the description of the value (name,
      // formatter, dimensionless unit, label key) separate from the manager and member the model
      // is bound to.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "RoughnessCoefficient");
      return field;
    }

    private IField NewRoughnessHeightField()
    {
      // Roughness height is a length in feet with its own RoughnessHeight formatter. Its label
      // key, "roughness_darcyweisbach", does not follow the "fm" pattern of the other keys.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("RoughnessHeight", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessHeight), Unit.Feet, null, "roughness_darcyweisbach", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "RoughnessCoefficient");
      return field;
    }

    private IField NewChannelSlopeField()
    {
      // The channel slope is stored in foot per foot with the shared Slope formatter.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("ChannelSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmChannelSlope", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "ChannelSlope");
      return field;
    }

    private IField NewDepthField()
    {
      // The definition is named "NormalDepth" while its method is NewDepthField. Code that looks
      // the field up must use "NormalDepth".
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("NormalDepth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Depth), Unit.Feet, null, "fmNormalDepth", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "NormalDepth");
      return field;
    }

    private IField NewLeftSideSlopeField()
    {
      // Side slopes use Unit.FootHorizontalPerFootVertical, a horizontal run per unit of rise, not
      // the foot-per-foot longitudinal slope. Left and right differ only in name and label key.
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

    private IField NewBottomWidthField()
    {
      // BottomWidth is the one geometry field the triangular manager lacks. It shares the Width
      // formatter and feet with TopWidth.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("BottomWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Unit.Feet, null, "fmBottomWidth", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "BottomWidth");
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
      // Velocity has a dedicated velocity unit in feet per second, separate from the flow unit
      // used for discharge.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("Velocity", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Velocity), Unit.VelocityFeetPerSecond, null, "fmVelocity", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "Velocity");
      return field;
    }

    private IField NewFlowAreaField()
    {
      // Flow area is in square feet, which matches discharge in cubic feet per second divided by
      // velocity in feet per second.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("FlowArea", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Area), Unit.SquareFeet, null, "fmFlowArea", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "FlowArea");
      return field;
    }

    private IField NewWettedPerimeterField()
    {
      // Wetted perimeter is a length, so it takes the Length formatter rather than Width, although
      // both are in feet.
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
      // Kinematic viscosity is in square feet per second and has its own formatter. It comes last
      // in SupportedFields.
      IAttributeDefinition definition = new DisconnectedAttributeDefinition("KinematicViscosity", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.KinematicViscosity), Unit.SquareFeetPerSecond, null, "fmKinematicViscosity", null, null, 0.0);
      ObjectListAttributeModel field = new ObjectListAttributeModel(definition, this, "KinematicViscosity");
      return field;
    }
  }
}
