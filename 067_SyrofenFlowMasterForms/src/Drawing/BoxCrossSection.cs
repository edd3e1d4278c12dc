/*
 * Draws a box culvert section from the current BoxWorksheetElement. InitializeValues caches depth,
 * height and bottom width. Draw sizes the pane, rebuilds the lines at the aspect ratio through
 * RefreshBaseDiagram, then recomputes them at the pane's scales and shifts them into place. It
 * paints the walls black and the water line blue, then adds width and depth rulers and a scale
 * bar. RefreshBoundingBox reads its extents from the lines built by RefreshBaseDiagram. Any
 * exception ends loading or drawing without error.
 */
using System;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Domain;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms.Drawing
{
  /// <summary>
  /// Section drawing of a box culvert: the closed box, the water surface line, a width ruler and
  /// a depth ruler.
  /// </summary>
  public class BoxCrossSection : CrossSectionBase
  {
    public BoxCrossSection(DomainElementEditorModelBase aElementEditorModel)
      : base(aElementEditorModel)
    {
      // Caches values once at construction; later changes to the element reach the drawing only if
      // InitializeValues is called again.
      InitializeValues();
    }

    public override string GenerateProjectDescription()
    {
      // Builds tab-aligned lines for worksheet label, element type, friction method and solve-for.
      // Each enum value is turned into a text key through EnumStringReference before lookup.
      string lString = TextManager.Current[ "fmWorksheet" ] + ":      \t" + BoxWorksheetElement.Label;
      lString += "\n" + TextManager.Current[ "fmFlowElement" ] + ":   \t" + TextManager.Current[ "fmBoxPipe" ];
      lString += "\n" + TextManager.Current[ "fmFrictionMethod" ] + ":\t" +
                 TextManager.Current[ EnumStringReference.Instance.GetReference(BoxWorksheetElement.SelectedFrictionMethod) ];
      lString += "\n" + TextManager.Current[ "fmSolveFor" ] + ":      \t" +
                 TextManager.Current[ EnumStringReference.Instance.GetReference(BoxWorksheetElement.WorksheetSolveFor) ];
      return lString;
    }

    public override void InitializeValues()
    {
      try
      {
        // If a read throws, fields already assigned keep their new values and the rest keep their
        // old ones (zero on the first call).
        m_Depth = BoxWorksheetElement.Depth;
        m_Height = BoxWorksheetElement.Height;
        m_BottomWidth = BoxWorksheetElement.BottomWidth;
      }
      catch (Exception)
      {
      }
    }

    public override void Draw(Graphics aGraphics)
    {
      try
      {
        // Margins of 20, 100, 20, 100 and the visible clip size define the pane.
        // RefreshBaseDiagram then rebuilds the lines at the aspect ratio before they are rescaled
        // below.
        SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
        RefreshBaseDiagram();
        // One 2-pixel pen is shared by all lines; switching it to blue affects only the water line
        // drawn afterwards.
        Pen lPen = new Pen(Color.Black, 2);
        // ScaleDrawing sets absolute coordinates from the cached values, so this replaces the
        // aspect-ratio geometry rather than compounding it. Translation must come after it.
        ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
        TranslateDrawing(HorizontalTranslate, VerticalTranslate);
        m_TopLine.Draw(aGraphics, lPen);
        m_BottomLine.Draw(aGraphics, lPen);
        m_LeftLine.Draw(aGraphics, lPen);
        m_RightLine.Draw(aGraphics, lPen);
        lPen.Color = Color.Blue;
        m_WaterLine.Draw(aGraphics, lPen);
        // Ruler text comes from the editor model's "BottomWidth" field value and display unit
        // label, not from the cached m_BottomWidth used for the geometry.
        m_RulerBottomWidth.Text = ((UnitizedDomainFieldDefinition)BoxElementEditorModel.FieldDefinitionNamed("BottomWidth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)BoxElementEditorModel.FieldDefinitionNamed("BottomWidth")).DisplayUnit.Label.ToString();
        // Centres the width ruler under the bottom line, 20 pixels below it, spanning the drawn
        // width.
        m_RulerBottomWidth.x = (int)((m_BottomLine.x1 + m_BottomLine.x2) / 2);
        m_RulerBottomWidth.y = (int)(m_BottomLine.y1 + 20);
        m_RulerBottomWidth.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
        m_RulerBottomWidth.Draw(aGraphics);
        m_RulerDepth.Text = ((UnitizedDomainFieldDefinition)BoxElementEditorModel.FieldDefinitionNamed("Depth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)BoxElementEditorModel.FieldDefinitionNamed("Depth")).DisplayUnit.Label.ToString();
        // Places the depth ruler 30 pixels right of the water line's end, rotated 90 degrees and
        // centred between the water and bottom lines.
        m_RulerDepth.x = (int)(m_WaterLine.x2 + 30);
        m_RulerDepth.y = (int)((m_WaterLine.y2 + m_BottomLine.y2) / 2);
        // Length is water y minus bottom y, which is negative because the water lies above the
        // bottom in screen coordinates. With the example at ScaleDrawing, 10 − 30 gives −20, and
        // translation leaves that difference unchanged.
        m_RulerDepth.m_Length = m_WaterLine.y2 - m_BottomLine.y1;
        m_RulerDepth.m_Angle = 90;
        m_RulerDepth.Draw(aGraphics);
        // Fixes the scale bar 50 pixels in from the right edge and 70 up from the bottom edge,
        // regardless of the geometry.
        m_Scale.x = (int)aGraphics.VisibleClipBounds.Width - 50;
        m_Scale.y = (int)aGraphics.VisibleClipBounds.Height - 70;
        m_Scale.m_AspectRatio = m_AspectRatio;
        m_Scale.Draw(aGraphics);
      }
      catch (Exception)
      {
      }
    }

    public override void RefreshBaseDiagram()
    {
      m_WaterLine = new SurfaceLine();
      m_TopLine = new Line();
      m_BottomLine = new Line();
      m_LeftLine = new Line();
      m_RightLine = new Line();
      // Uses the aspect ratio horizontally and a unit scale vertically. The resulting lines are
      // what RefreshBoundingBox measures.
      ScaleDrawing(AspectRatio, 1);
    }

    /// <summary>
    /// Top and bottom come from the left wall, left and right from the bottom line. After
    /// RefreshBaseDiagram the box spans 0 to BottomWidth × AspectRatio across and 0 to Height down.
    /// </summary>
    public override void RefreshBoundingBox()
    {
      m_TopBound = m_LeftLine.y1;
      m_BottomBound = m_LeftLine.y2;
      m_LeftBound = m_BottomLine.x1;
      m_RightBound = m_BottomLine.x2;
    }

    SurfaceLine m_WaterLine;
    Line m_TopLine;
    Line m_BottomLine;
    Line m_LeftLine;
    Line m_RightLine;

    double m_Depth;
    double m_Height;
    double m_BottomWidth;

    /// <summary>
    /// The box top sits at y = 0 and the bottom at the height; the water surface at the depth
    /// above the bottom.
    /// </summary>
    void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
    {
      // Worked example: bottom width 4, height 3, depth 2, both scales 10. This gives width 40 and
      // bottom 30; the water line sits at y = 30 − 20 = 10 and spans x 0 to 40.
      float width = (float)m_BottomWidth * aScaleHorizontal;
      float bottom = (float)m_Height * aScaleVertical;
      m_TopLine.x1 = 0; m_TopLine.y1 = 0; m_TopLine.x2 = width; m_TopLine.y2 = 0;
      m_BottomLine.x1 = 0; m_BottomLine.y1 = bottom; m_BottomLine.x2 = width; m_BottomLine.y2 = bottom;
      m_LeftLine.x1 = 0; m_LeftLine.y1 = 0; m_LeftLine.x2 = 0; m_LeftLine.y2 = bottom;
      m_RightLine.x1 = width; m_RightLine.y1 = 0; m_RightLine.x2 = width; m_RightLine.y2 = bottom;
      m_WaterLine.x1 = 0; m_WaterLine.x2 = width;
      m_WaterLine.y1 = bottom - (float)m_Depth * aScaleVertical; m_WaterLine.y2 = m_WaterLine.y1;
    }

    void TranslateDrawing(float x, float y)
    {
      // Each line shifts by the same offset, so shapes and spacing are kept. Calling this again
      // without ScaleDrawing first would shift the lines twice.
      m_WaterLine.Translate(x, y);
      m_TopLine.Translate(x, y);
      m_BottomLine.Translate(x, y);
      m_LeftLine.Translate(x, y);
      m_RightLine.Translate(x, y);
    }

    /// <summary>
    /// These objects are reused across draws; Draw resets their text and position on every call.
    /// </summary>
    Ruler m_RulerBottomWidth = new Ruler();
    Ruler m_RulerDepth = new Ruler();
    Scale m_Scale = new Scale();

    BoxElementEditorModel BoxElementEditorModel
    {
      get { return (BoxElementEditorModel) ElementEditorModel; }
    }

    /// <summary>
    /// Returns the editor model's CurrentElement at each call, so values follow whichever element
    /// is current when InitializeValues or GenerateProjectDescription runs.
    /// </summary>
    BoxWorksheetElement BoxWorksheetElement
    {
      get { return BoxElementEditorModel.CurrentElement; }
    }
  }
}
