/*
 * Draws a rectangular channel cross section: a bottom line and two walls in black, the water
 * surface in blue across the top, a width ruler below, a depth ruler to the right and a scale
 * marker. InitializeValues copies the depth and bottom width from the worksheet element. Draw
 * rebuilds the lines, lays them out with ScaleDrawing and moves them with TranslateDrawing. It
 * then places the rulers from the moved lines.
 */
using System;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Forms.Drawing
{
  public class RectangularCrossSection : CrossSectionBase
  {
    #region Construction

    public RectangularCrossSection(DomainElementEditorModelBase aElementEditorModel)
      : base(aElementEditorModel)
    {
      InitializeValues();
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Builds the same four-line header as the other cross sections, naming the rectangular channel
    /// as the flow element.
    /// </summary>
    public override string GenerateProjectDescription()
    {
      string lString = TextManager.Current[ "fmWorksheet" ] + ":      \t" + RectangularWorksheetElement.Label;
      lString += "\n" + TextManager.Current[ "fmFlowElement" ] + ":   \t" + TextManager.Current[ "fmRectangularChannel" ];
      lString += "\n" + TextManager.Current[ "fmFrictionMethod" ] + ":\t" +
                 TextManager.Current[
                   EnumStringReference.Instance.GetReference(RectangularWorksheetElement.SelectedFrictionMethod) ];
      lString += "\n" + TextManager.Current[ "fmSolveFor" ] + ":      \t" +
                 TextManager.Current[ EnumStringReference.Instance.GetReference(RectangularWorksheetElement.WorksheetSolveFor) ];
      return lString;
    }

    public override void InitializeValues()
    {
      try
      {
        m_Depth = RectangularWorksheetElement.Depth;
        m_BottomWidth = RectangularWorksheetElement.BottomWidth;
      }
      catch (Exception)
      {
      }
    }

    public override void Draw(Graphics aGraphics)
    {
      try
      {
        // ScaleDrawing assigns absolute coordinates, so the translation must come after it, and
        // the rulers must come after both because they read the translated lines.
        SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
        RefreshBaseDiagram();
        Pen lPen = new Pen(Color.Black, 2);
        ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
        TranslateDrawing(HorizontalTranslate, VerticalTranslate);
        m_BottomLine.Draw(aGraphics, lPen);
        m_LeftLine.Draw(aGraphics, lPen);
        m_RightLine.Draw(aGraphics, lPen);
        lPen.Color = Color.Blue;
        m_TopLine.Draw(aGraphics, lPen);        
        // The width ruler is centred under the bottom line, 20 units below it, and spans its full
        // length. Its text is the BottomWidth field value followed by its display unit label.
        m_RulerBottomWidth.Text = ((UnitizedDomainFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed("BottomWidth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed("BottomWidth")).DisplayUnit.Label.ToString();
        m_RulerBottomWidth.x = (int)((m_BottomLine.x1 + m_BottomLine.x2) / 2);
        m_RulerBottomWidth.y = (int)(m_BottomLine.y1 + 20);
        m_RulerBottomWidth.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
        m_RulerBottomWidth.Draw(aGraphics);        
        // The depth ruler stands vertically, 30 units right of the water line's end and centred
        // between the water surface and the bottom. Its label shows the NormalDepth field.
        m_RulerDepth.Text = ((UnitizedDomainFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed("NormalDepth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)RectangularElementEditorModel.FieldDefinitionNamed("NormalDepth")).DisplayUnit.Label.ToString();
        m_RulerDepth.x = (int)(m_TopLine.x2 + 30);
        m_RulerDepth.y = (int)((m_TopLine.y2 + m_BottomLine.y2) / 2);
        m_RulerDepth.m_Length = m_TopLine.y2 - m_BottomLine.y1;
        m_RulerDepth.m_Angle = 90;
        m_RulerDepth.Draw(aGraphics);
        m_Scale.x = (int)aGraphics.VisibleClipBounds.Width - 50;
        m_Scale.y = (int)aGraphics.VisibleClipBounds.Height - 70;
        m_Scale.m_AspectRatio = m_AspectRatio;
        m_Scale.Draw(aGraphics);
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Fresh lines are laid out at horizontal scale AspectRatio and vertical scale 1; Draw lays
    /// them out again at the drawing scales.
    /// </summary>
    public override void RefreshBaseDiagram()
    {
      m_TopLine = new SurfaceLine();
      m_BottomLine = new Line();
      m_LeftLine = new Line();
      m_RightLine = new Line();
      ScaleDrawing(AspectRatio, 1);
    }

    /// <summary>
    /// The walls rise above the water line, so the left wall supplies the top and bottom bounds.
    /// The water line runs from wall to wall and supplies the left and right bounds.
    /// </summary>
    public override void RefreshBoundingBox()
    {
      m_TopBound = m_LeftLine.y1;
      m_BottomBound = m_LeftLine.y2;
      m_LeftBound = m_TopLine.x1;
      m_RightBound = m_TopLine.x2;
    }

    #endregion

    #region Internal data

    SurfaceLine m_TopLine;
    Line m_BottomLine;
    Line m_LeftLine;
    Line m_RightLine;

    double m_Depth;
    double m_BottomWidth;

    #endregion

    #region Private methods

    /// <summary>
    /// The water surface sits at y 0 and the bottom at depth × vertical scale, both spanning the
    /// bottom width. Each wall starts 10% of the depth above the water surface. Example: depth 2,
    /// width 3 and both scales 10 give a water line from (0,0) to (30,0), a bottom from (0,20) to
    /// (30,20), and walls at x 0 and x 30 running from y −2 to y 20.
    /// </summary>
    void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
    {
      m_TopLine.x1 = 0;
      m_TopLine.y1 = 0f;
      m_TopLine.x2 = (float)m_BottomWidth * aScaleHorizontal;
      m_TopLine.y2 = 0;
      m_BottomLine.x1 = 0;
      m_BottomLine.y1 = (float)m_Depth * aScaleVertical;
      m_BottomLine.x2 = (float)m_BottomWidth * aScaleHorizontal;
      m_BottomLine.y2 = m_BottomLine.y1;
      m_LeftLine.x1 = 0;
      m_LeftLine.y1 = -0.1f * (float)m_Depth * aScaleVertical;
      m_LeftLine.x2 = 0;
      m_LeftLine.y2 = m_BottomLine.y1;
      m_RightLine.x1 = (float)m_BottomWidth * aScaleHorizontal;
      m_RightLine.y1 = m_LeftLine.y1;
      m_RightLine.x2 = m_RightLine.x1;
      m_RightLine.y2 = m_BottomLine.y2;
    }

    void TranslateDrawing(float x, float y)
    {
      m_TopLine.Translate(x, y);
      m_BottomLine.Translate(x, y);
      m_LeftLine.Translate(x, y);
      m_RightLine.Translate(x, y);
    }

    Ruler m_RulerBottomWidth = new Ruler();
    Ruler m_RulerDepth = new Ruler();
    Scale m_Scale = new Scale();

    RectangularElementEditorModel RectangularElementEditorModel
    {
      get { return (RectangularElementEditorModel) ElementEditorModel; }
    }

    RectangularWorksheetElement RectangularWorksheetElement
    {
      get { return RectangularElementEditorModel.CurrentElement; }
    }

    #endregion
  }
}
