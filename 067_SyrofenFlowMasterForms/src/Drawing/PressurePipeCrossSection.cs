/*
 * Draws a pressure pipe in side view: two parallel wall lines that slope from section 1 to section
 * 2 by the elevation difference, a length ruler below them, elevation and pressure labels at each
 * end and a scale marker. InitializeValues copies the diameter, end elevations and length from the
 * worksheet element. ScaleDrawing turns these into line coordinates and TranslateDrawing moves
 * them. Draw then anchors every label to the moved bottom line. IsProfileDrawing returns true for
 * this class.
 */
using System;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Forms.Drawing
{
  public class PressurePipeCrossSection : CrossSectionBase
  {
    #region Construction

    public PressurePipeCrossSection(DomainElementEditorModelBase aElementEditorModel)
      : base(aElementEditorModel)
    {
      InitializeValues();
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Builds the same four-line header as the channel sections, naming the pressure pipe as the
    /// flow element.
    /// </summary>
    public override string GenerateProjectDescription()
    {
      string lString = TextManager.Current[ "fmWorksheet" ] + ":\t" + PressurePipeWorksheetElement.Label;
      lString += "\n" + TextManager.Current[ "fmFlowElement" ] + ":\t" + TextManager.Current[ "fmPressurePipe" ];
      lString += "\n" + TextManager.Current[ "fmFrictionMethod" ] + ":\t" +
                 TextManager.Current[
                   EnumStringReference.Instance.GetReference(PressurePipeWorksheetElement.SelectedFrictionMethod) ];
      lString += "\n" + TextManager.Current[ "fmSolveFor" ] + ":      \t" +
                 TextManager.Current[ EnumStringReference.Instance.GetReference(PressurePipeWorksheetElement.WorksheetSolveFor) ];
      return lString;
    }

    public override void InitializeValues()
    {
      try
      {
        m_Diameter = PressurePipeWorksheetElement.Diameter;
        m_Elevation1 = PressurePipeWorksheetElement.Elevation1;
        m_Elevation2 = PressurePipeWorksheetElement.Elevation2;
        m_Length = PressurePipeWorksheetElement.Length;
      }
      catch (Exception)
      {
      }
    }

    public override void Draw(Graphics aGraphics)
    {
      try
      {
        // ScaleDrawing writes absolute coordinates, so the translation must follow it. All labels
        // below read the translated bottom line, so they must come after both.
        SetDrawingPane(20, 100, 100, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
        RefreshBaseDiagram();
        Pen lPen2 = new Pen(Color.Black, 1);
        ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
        TranslateDrawing(HorizontalTranslate, VerticalTranslate);        
        m_TopLine.Draw(aGraphics, lPen2);
        m_BottomLine.Draw(aGraphics, lPen2);
        m_RulerLength.Text = ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Length")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Length")).DisplayUnit.Label.ToString();
        // The ruler is centred under the pipe and sits 20 units below whichever end of the bottom
        // line is lower on screen, so it clears the pipe for either slope direction.
        m_RulerLength.x = (int)((m_BottomLine.x2 + m_BottomLine.x1) / 2);
        m_RulerLength.y = (int)(Math.Max(m_BottomLine.y1, m_BottomLine.y2) + 20);
        m_RulerLength.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
        m_RulerLength.Draw(aGraphics);
        m_Section1Elevation.m_Text = ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Elevation1")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Elevation1")).DisplayUnit.Label.ToString();
        m_Section1Elevation.TextAlign = TextAlign.Left;
        m_Section1Elevation.x = (int)(m_BottomLine.x1 - 5);
        m_Section1Elevation.y = (int)m_BottomLine.y1;
        m_Section1Elevation.Draw(aGraphics);
        m_Section1Pressure.m_Text = ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Pressure1")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Pressure1")).DisplayUnit.Label.ToString();
        m_Section1Pressure.TextAlign = TextAlign.Left;
        m_Section1Pressure.x = (int)(m_BottomLine.x1 - 5);
        m_Section1Pressure.y = (int)(m_BottomLine.y1 + 16);
        m_Section1Pressure.Draw(aGraphics);
        m_Section2Elevation.m_Text = ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Elevation2")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Elevation2")).DisplayUnit.Label.ToString();
        m_Section2Elevation.TextAlign = TextAlign.Right;
        m_Section2Elevation.x = (int)(m_BottomLine.x2 + 5);
        m_Section2Elevation.y = (int)m_BottomLine.y2;
        m_Section2Elevation.Draw(aGraphics);
        m_Section2Pressure.m_Text = ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Pressure2")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)PressurePipeElementEditorModel.FieldDefinitionNamed("Pressure2")).DisplayUnit.Label.ToString();
        m_Section2Pressure.TextAlign = TextAlign.Right;
        m_Section2Pressure.x = (int)(m_BottomLine.x2 + 5);
        m_Section2Pressure.y = (int)(m_BottomLine.y2 + 16);
        m_Section2Pressure.Draw(aGraphics);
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
      m_TopLine = new Line();
      m_BottomLine = new Line();
      ScaleDrawing(AspectRatio, 1);
    }

    /// <summary>
    /// The top bound comes from the top line and the bottom bound from the bottom line, each taking
    /// its outer end because the pipe may slope either way. Left and right come from the top line,
    /// whose x values match the bottom line's.
    /// </summary>
    public override void RefreshBoundingBox()
    {
      m_TopBound = Math.Min(m_TopLine.y1, m_TopLine.y2);
      m_BottomBound = Math.Max(m_BottomLine.y1, m_BottomLine.y2);
      m_LeftBound = m_TopLine.x1;
      m_RightBound = m_TopLine.x2;
    }

    public override bool IsProfileDrawing
    {
      get { return true; }
    }

    #endregion

    #region Internal data

    Line m_TopLine;
    Line m_BottomLine;

    double m_Diameter;
    double m_Elevation1;
    double m_Elevation2;
    double m_Length;

    #endregion

    #region Private methods

    /// <summary>
    /// Both wall lines run from x 0 to the scaled length. Screen y grows downward, so the top
    /// line's end drops by Elevation1 − Elevation2. The wall gap is the diameter measured
    /// vertically, D / cos θ with θ = atan((Elevation2 − Elevation1) / Length). Example: Elevation1
    /// 10, Elevation2 7, Length 4, Diameter 1 give θ = atan(−0.75) and cos θ = 0.8, so the gap is
    /// 1.25 and the top line ends 3 units lower. A zero length gives an infinite or NaN ratio
    /// instead of an exception.
    /// </summary>
    void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
    {
      double lElevationDifference = m_Elevation2 - m_Elevation1;
      double lAngle = Math.Atan(lElevationDifference / m_Length);
      double lVerticalDepthRatio = m_Diameter / Math.Cos(lAngle);
      m_TopLine.x1 = 0;
      m_TopLine.y1 = 0;
      m_TopLine.x2 = (float)m_Length * aScaleHorizontal;
      m_TopLine.y2 = (float)(m_Elevation1 - m_Elevation2) * aScaleVertical;
      m_BottomLine.x1 = 0;
      m_BottomLine.y1 = (float)lVerticalDepthRatio * aScaleVertical;
      m_BottomLine.x2 = m_TopLine.x2;
      m_BottomLine.y2 = (float)(m_TopLine.y2 + lVerticalDepthRatio * aScaleVertical);
    }

    void TranslateDrawing(float x, float y)
    {
      m_TopLine.Translate(x, y);
      m_BottomLine.Translate(x, y);
    }

    Ruler m_RulerLength = new Ruler();
    TextLabel m_Section1Elevation = new TextLabel();
    TextLabel m_Section1Pressure = new TextLabel();
    TextLabel m_Section2Elevation = new TextLabel();
    TextLabel m_Section2Pressure = new TextLabel();
    Scale m_Scale = new Scale();

    PressurePipeElementEditorModel PressurePipeElementEditorModel
    {
      get { return (PressurePipeElementEditorModel) ElementEditorModel; }
    }

    PressurePipeWorksheetElement PressurePipeWorksheetElement
    {
      get { return PressurePipeElementEditorModel.CurrentElement; }
    }

    #endregion
  }
}
