/*
 * Draws a street-gutter section: a curb line, a gutter line that may continue into a road line,
 * and a blue water surface as long as the spread, plus depth and spread rulers and a scale marker.
 * InitializeValues copies depth, gutter width, spread and both cross slopes from the current
 * worksheet element. Each Draw rebuilds the lines, lays them out from those values and the drawing
 * scales, translates them, and places the rulers against the translated lines. The road line is
 * laid out and drawn only when the spread exceeds the gutter width.
 */
using System;
using System.Drawing;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms.Drawing
{
    public class GrateInletInSagCrossSection : CrossSectionBase
    {
        //// ***************************************************************
        #region Constructors and initialization

        //// ***************************************************************

        public GrateInletInSagCrossSection(DomainElementEditorModelBase aElementEditorModel)
            : base(aElementEditorModel)
        {
            InitializeValues();
        }

        #endregion constructors

        /// <summary>
        /// Produces three label-value lines joined by newlines. The solve-for enum passes through
        /// EnumStringReference to get the TextManager key for its text.
        /// </summary>
        public override string GenerateProjectDescription()
        {
            string lDescription = TextManager.Current["fmWorksheet"] + ":\t" + GrateInletInSagWorksheetElement.Label;
            lDescription = lDescription + "\n" + TextManager.Current["fmFlowElement"] + ":\t" + TextManager.Current["fmGrateInletInSag"];
            lDescription = lDescription + "\n" + TextManager.Current["fmSolveFor"] + ":      \t" +
                           TextManager.Current[EnumStringReference.Instance.GetReference(GrateInletInSagWorksheetElement.WorksheetSolveFor)];return lDescription;
        }

        private Ruler m_RulerDepth = new Ruler();
        private Ruler m_RulerSpread = new Ruler();
        private Ruler m_RulerGutterWidth = new Ruler();
        private Scale m_Scale = new Scale();

        private SurfaceLine m_TopLine;
        private Line m_LeftLine;
        private Line m_GrateInletInSagLine;
        private Line m_RoadLine;

        /// <summary>
        /// Model-unit values read by ScaleDrawing and by the spread-versus-width test in Draw. They
        /// are set only in InitializeValues.
        /// </summary>
        private double m_Depth;
        private double m_GutterWidth;
        private double m_Spread;

        private double m_Slope;
        private double m_RoadSlope;

        private GrateInletInSagElementEditorModel GrateInletInSagElementEditorModel
        {
            get { return (GrateInletInSagElementEditorModel)ElementEditorModel; }
        }

        private GrateInletInSagWorksheetElement GrateInletInSagWorksheetElement
        {
            get { return GrateInletInSagElementEditorModel.CurrentElement; }
        }

        /// <summary>
        /// Any exception while reading is discarded. The fields then keep their last values (zero
        /// at first), and an update may stop partway through.
        /// </summary>
        public override void InitializeValues()
        {
            try
            {
                m_Depth = GrateInletInSagWorksheetElement.Depth;
                m_GutterWidth= GrateInletInSagWorksheetElement.GutterWidth;
                m_Spread = GrateInletInSagWorksheetElement.Spread;
                m_Slope = GrateInletInSagWorksheetElement.GutterCrossSlope;
                m_RoadSlope = GrateInletInSagWorksheetElement.RoadCrossSlope;
            }
            catch (Exception)
            {
            }
        }

        public override void Draw(Graphics aGraphics)
        {
            try
            {
                this.SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height); //margins as %
                RefreshBaseDiagram();
                Pen lPen = new Pen(Color.Black, 2f);

                // Scaling sets absolute coordinates, so it has to precede translation.
                ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
                TranslateDrawing(HorizontalTranslate, VerticalTranslate);

                m_LeftLine.Draw(aGraphics, lPen);
                m_GrateInletInSagLine.Draw(aGraphics, lPen);
                // This is the same condition as the else branch of ScaleDrawing. When it fails,
                // the road line was never laid out and still holds a freshly constructed Line's
                // values.
                if (m_GutterWidth< m_Spread)
                m_RoadLine.Draw(aGraphics, lPen);
                // The pen is recoloured for the surface, so the surface must come after the black
                // lines.
                lPen.Color = Color.Blue;
                m_TopLine.Draw(aGraphics, lPen);
                /////////////////////////////
                m_RulerDepth.Text = GrateInletInSagElementEditorModel.FieldDefinitionNamed("Depth").Value.ToString() + " " + GrateInletInSagElementEditorModel.FieldDefinitionNamed("Depth").DisplayUnit.Label.ToString();
                // The depth ruler stands 30 units right of whichever lower line ends farther
                // right, midway between the surface and the curb bottom. Its length, surface y
                // minus curb-bottom y, is the scaled depth with a negative sign.
                m_RulerDepth.x = (int)(Math.Max(m_RoadLine.x2, m_GrateInletInSagLine.x2)  + 30.0f);
                m_RulerDepth.y = (int)((m_TopLine.y2 + m_LeftLine.y2) / 2);
                m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
                m_RulerDepth.m_Angle = 90;
                m_RulerDepth.Draw(aGraphics);
                /////////////////////////////
                m_RulerSpread.Text = GrateInletInSagElementEditorModel.FieldDefinitionNamed("Spread").Value.ToString() + " " + GrateInletInSagElementEditorModel.FieldDefinitionNamed("Spread").DisplayUnit.Label.ToString();
                // The spread ruler is centred on the surface, 20 units below the curb bottom, and
                // spans the surface length.
                m_RulerSpread.x = (int)((m_TopLine.x1 + m_TopLine.x2) / 2);
                m_RulerSpread.y = (int)(m_LeftLine.y2 +20.0f);
                m_RulerSpread.m_Length = m_TopLine.x2 - m_TopLine.x1;
                m_RulerSpread.Draw(aGraphics);
                /////////////////////////////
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
        /// Creates new lines, which discards any earlier translation. It lays them out at
        /// AspectRatio horizontally and 1 vertically.
        /// </summary>
        public override void RefreshBaseDiagram()
        {
            m_TopLine = new SurfaceLine();
            m_LeftLine = new Line();
            m_GrateInletInSagLine= new Line();
            m_RoadLine = new Line();
            ScaleDrawing(AspectRatio, 1);
        }

        /// <summary>
        /// The bounds run from the curb top (10% of the depth above the surface) to the curb
        /// bottom, and rightward to the farther end of the gutter or road line.
        /// </summary>
        public override void RefreshBoundingBox()
        {
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_LeftLine.x1;
            m_RightBound = Math.Max(m_RoadLine.x2, m_GrateInletInSagLine.x2) ;
        }


        private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
        {
            m_LeftLine.x1 = 0;
            m_LeftLine.y1 = -0.1f * (float)m_Depth * aScaleVertical;
            m_LeftLine.x2 = 0;
            m_LeftLine.y2 = (float)m_Depth * aScaleVertical;

            m_TopLine.x1 = 0;
            m_TopLine.y1 = 0;
            m_TopLine.x2 = (float)m_Spread * aScaleHorizontal;
            m_TopLine.y2 = 0;

            // Water within the gutter: one line runs from the curb bottom to 0.1·depth/slope
            // beyond the surface end. That is the run that rises the curb's 10% freeboard at the
            // gutter cross slope. For example, depth 0.2, slope 0.05, spread 3 and scale 100 both
            // ways give a line from (0, 20) to (340, -2).
            if (m_Spread <= m_GutterWidth)
            {
                m_GrateInletInSagLine.x1 = m_LeftLine.x2;
                m_GrateInletInSagLine.y1 = m_LeftLine.y2;
                m_GrateInletInSagLine.x2 = (float)(0.1 * m_Depth / m_Slope * aScaleHorizontal + m_TopLine.x2);
                m_GrateInletInSagLine.y2 = m_LeftLine.y1;
            }
            else
            {
                // The gutter line ends at the scaled gutter width, and the road line continues at
                // the road slope to 0.1·depth/roadSlope past the surface end. For example, depth
                // 0.3, slope 0.05, width 2, spread 5, road slope 0.02 and scale 100 give a gutter
                // edge at (200, 20) and a road end at (650, -3).
                m_GrateInletInSagLine.x1 = m_LeftLine.x2;
                m_GrateInletInSagLine.y1 = m_LeftLine.y2;
                m_GrateInletInSagLine.x2 = (float)m_GutterWidth * aScaleHorizontal;
                // The gutter edge height is the depth minus the gutter width times the slope,
                // scaled by the vertical scale.
                m_GrateInletInSagLine.y2 = (float)(m_Depth - m_GutterWidth *m_Slope )* aScaleVertical;

                m_RoadLine.x1 = m_GrateInletInSagLine.x2;
                m_RoadLine.y1 = m_GrateInletInSagLine.y2;
                m_RoadLine.x2 = (float)(0.1 * m_Depth / m_RoadSlope * aScaleHorizontal +m_TopLine.x2);
                m_RoadLine.y2 = m_LeftLine.y1;
            }
        }

        /// <summary>
        /// Every line is moved by the same offset, so the layout from ScaleDrawing is preserved.
        /// </summary>
        private void TranslateDrawing(float x, float y)
        {
            m_TopLine.Translate(x, y);
            m_LeftLine.Translate(x, y);
            m_GrateInletInSagLine.Translate(x, y);
            m_RoadLine.Translate(x, y);
        }
    }
}
