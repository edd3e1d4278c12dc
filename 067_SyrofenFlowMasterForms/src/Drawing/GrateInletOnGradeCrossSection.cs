/*
 * Draws a street-gutter section for an inlet on grade: a curb, a gutter line that may continue
 * into a road line, and a blue water surface spanning the spread, with depth and spread rulers and
 * a scale marker. InitializeValues copies depth, gutter width, spread and both cross slopes from
 * the current worksheet element. Draw rebuilds the lines and lays them out from those values and
 * the drawing scales. It then translates them and positions the rulers against their translated
 * ends. Laying out and drawing the road line both depend on the spread exceeding the gutter width.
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
    public class GrateInletOnGradeCrossSection : CrossSectionBase
    {
        //// ***************************************************************
        #region Constructors and initialization

        //// ***************************************************************

        public GrateInletOnGradeCrossSection(DomainElementEditorModelBase aElementEditorModel)
            : base(aElementEditorModel)
        {
            InitializeValues();
        }

        #endregion constructors

        /// <summary>
        /// Returns three label-value lines separated by newlines. The solve-for enum is converted
        /// to a text key by EnumStringReference and looked up in TextManager.
        /// </summary>
        public override string GenerateProjectDescription()
        {
            string lDescription = TextManager.Current["fmWorksheet"] + ":\t" + GrateInletOnGradeWorksheetElement.Label;
            lDescription = lDescription + "\n" + TextManager.Current["fmFlowElement"] + ":\t" + TextManager.Current["fmGrateInletOnGrade"];
            lDescription = lDescription + "\n" + TextManager.Current["fmSolveFor"] + ":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(GrateInletOnGradeWorksheetElement.WorksheetSolveFor)]; return lDescription;
        }

        private Ruler m_RulerDepth = new Ruler();
        private Ruler m_RulerSpread = new Ruler();
        private Ruler m_RulerGutterWidth = new Ruler();
        private Scale m_Scale = new Scale();

        private SurfaceLine m_TopLine;
        private Line m_LeftLine;
        private Line m_GrateInletOnGradeLine;
        private Line m_RoadLine;

        /// <summary>
        /// Model-unit values used by ScaleDrawing and the width test in Draw. They are refreshed
        /// only by InitializeValues.
        /// </summary>
        private double m_Depth;
        private double m_GutterWidth;
        private double m_Spread;

        private double m_Slope;
        private double m_RoadSlope;

        private GrateInletOnGradeElementEditorModel GrateInletOnGradeElementEditorModel
        {
            get { return (GrateInletOnGradeElementEditorModel)ElementEditorModel; }
        }

        private GrateInletOnGradeWorksheetElement GrateInletOnGradeWorksheetElement
        {
            get { return GrateInletOnGradeElementEditorModel.CurrentElement; }
        }

        /// <summary>
        /// An exception while reading is discarded. The fields then hold their previous values
        /// (zero at first), possibly with only some of them updated.
        /// </summary>
        public override void InitializeValues()
        {
            try
            {
                m_Depth = GrateInletOnGradeWorksheetElement.Depth;
                m_GutterWidth= GrateInletOnGradeWorksheetElement.GutterWidth;
                m_Spread = GrateInletOnGradeWorksheetElement.Spread;
                m_Slope = GrateInletOnGradeWorksheetElement.GutterCrossSlope;
                m_RoadSlope = GrateInletOnGradeWorksheetElement.RoadCrossSlope;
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

                // Translation must follow scaling, because ScaleDrawing assigns absolute
                // coordinates.
                ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
                TranslateDrawing(HorizontalTranslate, VerticalTranslate);

                m_LeftLine.Draw(aGraphics, lPen);
                m_GrateInletOnGradeLine.Draw(aGraphics, lPen);
                // This matches the else branch in ScaleDrawing. When the gutter holds all the
                // spread, the road line keeps a new Line's values and is skipped.
                if (m_GutterWidth < m_Spread)
                m_RoadLine.Draw(aGraphics, lPen);
                // The pen is reused in blue for the surface, so the surface is drawn last.
                lPen.Color = Color.Blue;
                m_TopLine.Draw(aGraphics, lPen);
                /////////////////////////////
                m_RulerDepth.Text = GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth").Value.ToString() + " " + GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth").DisplayUnit.Label.ToString();
                // The depth ruler is placed 30 units right of the farther end of the gutter or
                // road line, midway between the surface and the curb bottom. Its length is surface
                // y minus curb-bottom y, which is negative.
                m_RulerDepth.x = (int)(Math.Max(m_RoadLine.x2, m_GrateInletOnGradeLine.x2)  + 30.0f);
                m_RulerDepth.y = (int)((m_TopLine.y2 + m_LeftLine.y2) / 2);
                m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
                m_RulerDepth.m_Angle = 90;
                m_RulerDepth.Draw(aGraphics);
                /////////////////////////////
                m_RulerSpread.Text = GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread").Value.ToString() + " " + GrateInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread").DisplayUnit.Label.ToString();
                // The spread ruler is centred on the surface, 20 units below the curb bottom, and
                // matches the surface length.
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
        /// Builds new lines, which clears earlier translation. It lays them out with AspectRatio
        /// horizontally and 1 vertically.
        /// </summary>
        public override void RefreshBaseDiagram()
        {
            m_TopLine = new SurfaceLine();
            m_LeftLine = new Line();
            m_GrateInletOnGradeLine= new Line();
            m_RoadLine = new Line();
            ScaleDrawing(AspectRatio, 1);
        }

        /// <summary>
        /// The vertical bounds include the curb's freeboard above the surface. The right bound is
        /// the farther end of the gutter or road line.
        /// </summary>
        public override void RefreshBoundingBox()
        {
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_LeftLine.x1;
            m_RightBound = Math.Max(m_RoadLine.x2, m_GrateInletOnGradeLine.x2) ;
        }


        private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
        {
            // The curb runs from 10% of the depth above the surface (y 0) down to the full scaled
            // depth.
            m_LeftLine.x1 = 0;
            m_LeftLine.y1 = -0.1f * (float)m_Depth * aScaleVertical;
            m_LeftLine.x2 = 0;
            m_LeftLine.y2 = (float)m_Depth * aScaleVertical;

            m_TopLine.x1 = 0;
            m_TopLine.y1 = 0;
            m_TopLine.x2 = (float)m_Spread * aScaleHorizontal;
            m_TopLine.y2 = 0;

            // Spread within the gutter: a single line rises from the curb bottom to
            // 0.1·depth/slope past the surface end, the run that gains the curb's freeboard at the
            // gutter slope. For example, depth 0.2, slope 0.05, spread 3 and scale 100 give a line
            // from (0, 20) to (340, -2).
            if (m_Spread <= m_GutterWidth)
            {
                m_GrateInletOnGradeLine.x1 = m_LeftLine.x2;
                m_GrateInletOnGradeLine.y1 = m_LeftLine.y2;
                m_GrateInletOnGradeLine.x2 = (float)(0.1 * m_Depth / m_Slope * aScaleHorizontal + m_TopLine.x2);
                m_GrateInletOnGradeLine.y2 = m_LeftLine.y1;
            }
            else
            {
                // The gutter stops at the scaled gutter width, and the road line carries on at the
                // road slope to 0.1·depth/roadSlope past the surface end. For example, depth 0.3,
                // slope 0.05, width 2, spread 5, road slope 0.02 and scale 100 give a gutter edge
                // at (200, 20) and a road end at (650, -3).
                m_GrateInletOnGradeLine.x1 = m_LeftLine.x2;
                m_GrateInletOnGradeLine.y1 = m_LeftLine.y2;
                m_GrateInletOnGradeLine.x2 = (float)m_GutterWidth * aScaleHorizontal;
                // The gutter edge height is the depth less the gutter width times the slope,
                // scaled vertically.
                m_GrateInletOnGradeLine.y2 = (float)(m_Depth - m_GutterWidth *m_Slope )* aScaleVertical;

                m_RoadLine.x1 = m_GrateInletOnGradeLine.x2;
                m_RoadLine.y1 = m_GrateInletOnGradeLine.y2;
                m_RoadLine.x2 = (float)(0.1 * m_Depth / m_RoadSlope * aScaleHorizontal +m_TopLine.x2);
                m_RoadLine.y2 = m_LeftLine.y1;
            }
        }

        /// <summary>
        /// The same offset is applied to all lines, keeping their relative layout.
        /// </summary>
        private void TranslateDrawing(float x, float y)
        {
            m_TopLine.Translate(x, y);
            m_LeftLine.Translate(x, y);
            m_GrateInletOnGradeLine.Translate(x, y);
            m_RoadLine.Translate(x, y);
        }
    }
}
