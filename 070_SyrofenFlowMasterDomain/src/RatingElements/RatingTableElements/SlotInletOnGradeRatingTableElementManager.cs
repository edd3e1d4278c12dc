/*
 * Describes the columns of a rating table whose rows are SlotInletOnGradeRatingElement objects.
 * The base manager creates each row through NewElement and learns the row type from ElementType.
 * SupportedFields builds a fresh set of eleven double-valued fields. Each field pairs a
 * DisconnectedAttributeDefinition, which carries a name, a numeric formatter, a unit and a label
 * key, with this manager and a member name string. CurrentElement hands callers the last row in
 * the list, typically the one just added, so they can fill it.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

using Syrofen.FlowMaster.Domain.RatingElements.Inlets;

namespace Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements
{
  /// <summary>
  /// Holds one rating-table row per SlotInletOnGradeRatingElement. Everything beyond construction,
  /// the field list and row creation comes from RatingTableElementManagerBase.
  /// </summary>
  public class SlotInletOnGradeRatingTableElementManager : RatingTableElementManagerBase
  {
    public SlotInletOnGradeRatingTableElementManager() : base()
    {
    }

    /// <summary>
    /// Must name the same type that NewElement returns, so the reported row type matches the
    /// objects actually stored.
    /// </summary>
    public override Type ElementType
    {
      get { return typeof(SlotInletOnGradeRatingElement); }
    }

    /// <summary>
    /// Reads the element at index Count - 1. With an empty list that index is -1, so at least one
    /// row must exist first. The cast also requires the last stored object to be a
    /// SlotInletOnGradeRatingElement.
    /// </summary>
    public SlotInletOnGradeRatingElement CurrentElement
    {
      get { return  (SlotInletOnGradeRatingElement)this.Elements()[this.Count - 1]; }
    }

    /// <summary>
    /// Builds a new FieldCollection on every call, so no caller shares or mutates another caller's
    /// field objects. The order of the Add calls fixes the order of the fields in the returned
    /// collection: inputs first, then TotalInterceptedFlow last.
    /// </summary>
    public override FieldCollection SupportedFields()
    {
      FieldCollection fields = new FieldCollection();

      fields.Add(NewDischargeField());
      fields.Add(NewChannelSlopeField());
      fields.Add(NewGutterWidthField());
      fields.Add(NewGutterCrossSlopeField());
      fields.Add(NewRoadCrossSlopeField());
      fields.Add(NewRoughnessCoefficientField());
      fields.Add(NewEfficiencyField());
      fields.Add(NewSlotLengthField());
      fields.Add(NewLocalDepressionField());
      fields.Add(NewLocalDepressionWidthField());
      fields.Add(NewTotalInterceptedFlowField());

      return fields;
    }

    /// <summary>
    /// The arguments are ignored. Every call yields a fresh element with its own default values,
    /// whatever the caller passes.
    /// </summary>
    protected override object NewElement(params object[] aarrayArgs)
    {
      return new SlotInletOnGradeRatingElement();
    }

    private IField NewDischargeField()
    {
      // Discharge is shown with the Flow formatter in cubic feet per second. Its definition name
      // and its member name are both "Discharge".
      ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Discharge", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmDischarge", null, null, 0.0), this, "Discharge");
      return field;
    }

    private IField NewChannelSlopeField()
    {
        // Here the definition and the member are both called "Slope", unlike the "ChannelSlope"
        // name the channel managers use for the same Slope formatter and foot-per-foot unit.
        ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Slope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmSlope", null, null, 0.0), this, "Slope");
        return field;
    }

    private IField NewGutterWidthField()
    {
        ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GutterWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Width), Unit.Feet, null, "fmGutterWidth", null, null, 0.0), this, "GutterWidth");
        return field;
    }

    private IField NewGutterCrossSlopeField()
    {
        // Gutter and road cross slopes share the Slope formatter and foot-per-foot unit with the
        // channel slope. Only the names and label keys tell the three apart.
        ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("GutterCrossSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmGutterCrossSlope", null, null, 0.0), this, "GutterCrossSlope");
        return field;
    }

    private IField NewRoadCrossSlopeField()
    {
        ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoadCrossSlope", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Slope), Unit.FootPerFoot, null, "fmRoadCrossSlope", null, null, 0.0), this, "RoadCrossSlope");
        return field;
    }

    private IField NewRoughnessCoefficientField()
    {
        // The roughness coefficient is dimensionless, hence Unit.UnitlessUnit with the Roughness
        // formatter.
        ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("RoughnessCoefficient", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Roughness), Unit.UnitlessUnit, null, "fmRoughnessCoefficient", null, null, 0.0), this, "RoughnessCoefficient");
        return field;
    }

    private IField NewEfficiencyField()
    {
        // Efficiency uses Unit.UnitlessPercent, so it is a dimensionless ratio expressed as a
        // percentage rather than a plain fraction.
        ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("Efficiency", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency), Unit.UnitlessPercent, null, "fmEfficiency", null, null, 0.0), this, "Efficiency");
        return field;
    }

    private IField NewSlotLengthField()
    {
        ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("SlotLength", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length), Unit.Feet, null, "fmSlotLength", null, null, 0.0), this, "SlotLength");
        return field;
    }

    private IField NewLocalDepressionField()
    {
      // Both local-depression fields use the LocalDepression formatter and feet. The depth and the
      // width of the depression are therefore displayed alike.
      ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("LocalDepression", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LocalDepression), Unit.Feet, null, "fmLocalDepression", null, null, 0.0), this, "LocalDepression");
      return field;
    }

    private IField NewLocalDepressionWidthField()
    {
      ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("LocalDepressionWidth", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.LocalDepression), Unit.Feet, null, "fmLocalDepressionWidth", null, null, 0.0), this, "LocalDepressionWidth");
      return field;
    }

    private IField NewTotalInterceptedFlowField()
    {
      // The definition is named "TotalInterceptedFlow" with label key "fmInterceptedFlow", while
      // the member string passed to the model is "InterceptedFlow". The names of one field do not
      // have to be the same.
      ObjectListAttributeModel field = new ObjectListAttributeModel(new DisconnectedAttributeDefinition("TotalInterceptedFlow", typeof(double), NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow), Unit.CubicFeetPerSecond, null, "fmInterceptedFlow", null, null, 0.0), this, "InterceptedFlow");
      return field;
    }
  }
}
