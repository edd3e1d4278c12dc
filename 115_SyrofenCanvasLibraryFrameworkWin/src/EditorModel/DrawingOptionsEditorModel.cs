/*
 * Edits a canvas's drawing options: a text height multiplier, a background color, and four line
 * widths for ground elevation, structure, hydraulic grade and energy grade lines. Each field is
 * bound by name to a property of the ICanvasDrawingOptions element. The color goes through
 * CanvasDrawingOptionsBackgroundColorAttributeModel instead of the plain object model. Every value
 * set in the editor raises DirtyChanged after the base class handles it, so a listener learns of
 * each edit.
 */
using System;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.EditorModel
{
  public class DrawingOptionsEditorModel : SingleElementEditorModelBase
  {
    /// <summary>
    /// Raised on each value set, not only when the element first becomes modified; it carries no
    /// data.
    /// </summary>
    public event EventHandler DirtyChanged;

    public DrawingOptionsEditorModel(NumericPresentationManager anpm, ICanvasDrawingOptions drawingOptions)
        :
        base("AxisOptionsEditorModel", anpm, drawingOptions)
    {

    }

    protected override void InitializeFieldDefinitions()
    {
      // Both locals are reused for each field in turn, and each field is added as soon as it is
      // built, which fixes the display order.
      IAttributeDefinition attributeDefinition = null;
      IField field = null;

      attributeDefinition = new DisconnectedAttributeDefinition("TextHeightMultiplier", typeof (double),
        StandardNumericFormatters.Multiplier.ToString().ToLowerInvariant(),Unit.UnitlessUnit, ChoiceValidaterFactory.Current.None(), "TextHeightMultiplierLabel", string.Empty, string.Empty, 0.0);
      field = new ObjectAttributeModel(attributeDefinition, Element, "TextHeightMultiplier");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      attributeDefinition = new DisconnectedAttributeDefinition("BackgroundColor", typeof(string),
        string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "BackgroundColorLabel", string.Empty, string.Empty, default(DrawingColor));
      // The background color uses its own attribute model rather than ObjectAttributeModel, so
      // reading and writing the color goes through that class.
      field = new CanvasDrawingOptionsBackgroundColorAttributeModel(attributeDefinition, Element, "BackgroundColor");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      attributeDefinition = new DisconnectedAttributeDefinition("GroundElevationLineWidth", typeof(double),
        StandardNumericFormatters.Length3.ToString().ToLowerInvariant(), Unit.Feet, ChoiceValidaterFactory.Current.None(), "GroundElevationLineWidthLabel", string.Empty, string.Empty, 0);
      // The four line widths share one pattern: a Length3 formatter name and Unit.Feet, bound to
      // the property of the same name.
      field = new ObjectAttributeModel(attributeDefinition, Element, "GroundElevationLineWidth");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      attributeDefinition = new DisconnectedAttributeDefinition("StructureLineWidth", typeof(double),
        StandardNumericFormatters.Length3.ToString().ToLowerInvariant(), Unit.Feet, ChoiceValidaterFactory.Current.None(), "StructureLineWidthLabel", string.Empty, string.Empty, true);
      field = new ObjectAttributeModel(attributeDefinition, Element, "StructureLineWidth");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      attributeDefinition = new DisconnectedAttributeDefinition("HydraulicGradeLineWidth", typeof(double),
        StandardNumericFormatters.Length3.ToString().ToLowerInvariant(), Unit.Feet, ChoiceValidaterFactory.Current.None(), "HydraulicGradeLineWidthLabel", string.Empty, string.Empty, 0.0);
      field = new ObjectAttributeModel(attributeDefinition, Element, "HydraulicGradeLineWidth");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

      attributeDefinition = new DisconnectedAttributeDefinition("EnergyGradeLineWidth", typeof(double),
        StandardNumericFormatters.Length3.ToString().ToLowerInvariant(), Unit.Feet, ChoiceValidaterFactory.Current.None(), "EnergyGradeLineWidthLabel", string.Empty, string.Empty, 0.0);
      field = new ObjectAttributeModel(attributeDefinition, Element, "EnergyGradeLineWidth");
      FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

    }

    protected override string[] ElementProperties
    {
      // Returns no property names; the fields above are created regardless.
      get { return new string[] {}; }
    }

    private ICanvasDrawingOptions DrawingOptions
    {
      get { return (ICanvasDrawingOptions)Element; }
    }


    protected override void HandleValueSet(FieldDefinitionBase afielddefinitionbase)
    {
      // Listeners are notified only after the base class has finished handling the set.
      base.HandleValueSet(afielddefinitionbase);

      if (DirtyChanged != null)
        DirtyChanged(this, EventArgs.Empty);
    }
  }
}
