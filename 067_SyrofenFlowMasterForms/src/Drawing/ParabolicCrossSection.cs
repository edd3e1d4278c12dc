/*
 * Draws a parabolic channel cross section: the channel as a parabola, the water surface as a line
 * across it, vertical rulers for depth and constructed depth, a ruler for the constructed top
 * width, and a scale marker. InitializeValues copies the dimensions from the worksheet element.
 * Draw then rebuilds the shapes, lays them out in drawing units with ScaleDrawing and shifts them
 * with TranslateDrawing. It places every ruler from the shifted parabola. RefreshBoundingBox
 * reports the box of whatever layout ran last.
 */
using System;
using System.Drawing;

using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Channels;
using Syrofen.FlowMaster.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Forms.Drawing
{
  public class ParabolicCrossSection : CrossSectionBase
  {
    #region Construction

    public ParabolicCrossSection(DomainElementEditorModelBase aElementEditorModel)
      : base(aElementEditorModel)
    {
      InitializeValues();
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Builds a four-line header: worksheet label, channel type, friction method and solve-for
    /// mode. Tabs and padding spaces align the values, and enum values are mapped to text keys
    /// before localization.
    /// </summary>
    public override string GenerateProjectDescription()
    {
      string lString = TextManager.Current[ "fmWorksheet" ] + ":      \t" + ParabolicWorksheetElement.Label;
      lString += "\n" + TextManager.Current[ "fmFlowElement" ] + ":   \t" + TextManager.Current[ "fmParabolicChannel" ];
      lString += "\n" + TextManager.Current[ "fmFrictionMethod" ] + ":\t" +
                 TextManager.Current[
                   EnumStringReference.Instance.GetReference(ParabolicWorksheetElement.SelectedFrictionMethod) ];
      lString += "\n" + TextManager.Current[ "fmSolveFor" ] + ":      \t" +
                 TextManager.Current[ EnumStringReference.Instance.GetReference(ParabolicWorksheetElement.WorksheetSolveFor) ];
      return lString;
    }

    public override void InitializeValues()
    {
      try
      {
        m_Depth = ParabolicWorksheetElement.Depth;
        m_TopWidth = ParabolicWorksheetElement.TopWidth;
        m_ConstructedDepth = ParabolicWorksheetElement.ConstructedDepth;
        m_ConstructedTopWidth = ParabolicWorksheetElement.ConstructedTopWidth;
      }
      catch (Exception)
      {
      }
    }

    public override void Draw(Graphics aGraphics)
    {
      try
      {
        // The order is required. ScaleDrawing writes absolute coordinates, so translation must
        // follow it or the shift is lost. The rulers come after both because they read the
        // translated shapes.
        SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
        RefreshBaseDiagram();
        Pen lPen = new Pen(Color.Black, 2);
        ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
        TranslateDrawing(HorizontalTranslate, VerticalTranslate);        
        m_Parabola.Draw(aGraphics, lPen);
        lPen.Color = Color.Blue;
        m_TopLine.Draw(aGraphics, lPen);
        // Ruler text comes from the editor model's field definition value plus its display unit
        // label, not from the copied element values. This ruler sits 30 units right of the
        // parabola, centred between the parabola bottom and the water line.
        m_RulerDepth.Text = ((UnitizedDomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed("NormalDepth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed("NormalDepth")).DisplayUnit.Label.ToString();
        m_RulerDepth.x = (int)(m_Parabola.m_Width + m_Parabola.x + 30);
        m_RulerDepth.y = (int)((m_Parabola.m_Height + m_Parabola.y + m_TopLine.y2) / 2);
        m_RulerDepth.m_Length = m_Parabola.m_Height + m_Parabola.y - m_TopLine.y2;
        m_RulerDepth.m_Angle = 90;
        m_RulerDepth.Draw(aGraphics);
        m_RulerConstructedTopWidth.Text = ((UnitizedDomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed("ConstructedTopWidth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed("ConstructedTopWidth")).DisplayUnit.Label.ToString();
        m_RulerConstructedTopWidth.x = (int)(m_Parabola.m_Width / 2 + m_Parabola.x);
        m_RulerConstructedTopWidth.y = (int)(m_Parabola.m_Height + m_Parabola.y + 20);
        m_RulerConstructedTopWidth.m_Length = m_Parabola.m_Width;
        m_RulerConstructedTopWidth.Draw(aGraphics);      
        m_RulerConstructedDepth.Text = ((UnitizedDomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed("ConstructedDepth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)ParabolicElementEditorModel.FieldDefinitionNamed("ConstructedDepth")).DisplayUnit.Label.ToString();
        // The constructed-depth ruler sits 30 units further right than the depth ruler so the two
        // vertical rulers sit side by side, and it spans the full parabola height.
        m_RulerConstructedDepth.x = (int)(m_Parabola.m_Width + m_Parabola.x + 60);
        m_RulerConstructedDepth.y = (int)(m_Parabola.m_Height / 2 + m_Parabola.y);
        m_RulerConstructedDepth.m_Length = m_Parabola.m_Height;
        m_RulerConstructedDepth.m_Angle = 90;
        m_RulerConstructedDepth.Draw(aGraphics);            
        // The scale marker is placed from the visible clip bounds rather than from the shapes, so
        // it stays near the bottom-right corner whatever the drawing size.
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
    /// Fresh shapes are laid out at horizontal scale AspectRatio and vertical scale 1; Draw lays
    /// them out again at the drawing scales.
    /// </summary>
    public override void RefreshBaseDiagram()
    {
      m_TopLine = new SurfaceLine();
      m_Parabola = new Parabola();
      ScaleDrawing(AspectRatio, 1);
    }

    public override void RefreshBoundingBox()
    {
      m_TopBound = m_Parabola.y;
      m_BottomBound = m_Parabola.m_Height + m_Parabola.y;
      m_LeftBound = m_Parabola.x;
      m_RightBound = m_Parabola.x + m_Parabola.m_Width;
    }

    #endregion

    #region Internal data

    SurfaceLine m_TopLine;
    Parabola m_Parabola;

    double m_Depth;
    double m_TopWidth;
    double m_ConstructedDepth;
    double m_ConstructedTopWidth;

    #endregion

    #region Private methods

    /// <summary>
    /// lB is the coefficient of y = lB·x² with the vertex at the channel's bottom centre, so the
    /// water line's half width at depth d is sqrt(d / lB). Example: constructed depth 2,
    /// constructed top width 4, depth 0.5, top width 2 give lB = 2 / 2² = 0.5 and a half width of
    /// sqrt(0.5 / 0.5) = 1. That makes x1 = 2 − 1 = 1 and x2 = 1 + 2 = 3, each times the horizontal
    /// scale.
    /// </summary>
    void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
    {
      float lB = (float)(m_ConstructedDepth / Math.Pow(m_ConstructedTopWidth/2, 2));
      m_TopLine.x1 = (float)(m_ConstructedTopWidth / 2 - Math.Sqrt(m_Depth / lB)) * aScaleHorizontal;
      m_TopLine.y1 = (float)(m_Parabola.m_Height - m_Depth) * aScaleVertical;
      m_TopLine.x2 = m_TopLine.x1 + (float)m_TopWidth * aScaleHorizontal;
      m_TopLine.y2 = m_TopLine.y1;
      // The parabola's box is constructed top width by constructed depth, anchored at the origin
      // until TranslateDrawing moves it.
      m_Parabola.m_Height = (float)m_ConstructedDepth * aScaleVertical;
      m_Parabola.m_Width = (float)m_ConstructedTopWidth * aScaleHorizontal;
      m_Parabola.x = 0f;
      m_Parabola.y = 0f;
    }

    void TranslateDrawing(float x, float y)
    {
      m_TopLine.Translate(x, y);
      m_Parabola.Translate(x, y);
    }

    Ruler m_RulerTopWidth = new Ruler();
    Ruler m_RulerDepth = new Ruler();
    Ruler m_RulerConstructedTopWidth = new Ruler();
    Ruler m_RulerConstructedDepth = new Ruler();
    Scale m_Scale = new Scale();

    ParabolicElementEditorModel ParabolicElementEditorModel
    {
      get { return (ParabolicElementEditorModel) ElementEditorModel; }
    }

    ParabolicWorksheetElement ParabolicWorksheetElement
    {
      get { return ParabolicElementEditorModel.CurrentElement; }
    }

    #endregion
  }
}
