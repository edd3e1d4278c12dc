/*
 * Draws an open rectangular section (a crest line, two side walls and a blue water surface) with
 * two dimension rulers and a scale marker, and builds a short text description of the worksheet.
 * InitializeValues copies the crest length and head from the current worksheet element. Each Draw
 * then rebuilds the lines, sets their coordinates from those values and the drawing scales, and
 * shifts them by the translation. It places the rulers against the shifted lines.
 * RefreshBoundingBox reads the same lines, so they must already exist when it runs.
 */
using System;
using System.Drawing;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms.Drawing
{
    public class GenericWeirCrossSection : CrossSectionBase
    {
        //// ***************************************************************
        #region Constructors and initialization

        //// ***************************************************************

        public GenericWeirCrossSection(DomainElementEditorModelBase aElementEditorModel)
            : base(aElementEditorModel)
        {
            InitializeValues();
        }

        #endregion constructors

        /// <summary>
        /// Joins three label-value lines with newlines. The solve-for enum is first mapped by
        /// EnumStringReference to a text key, which is then looked up in TextManager.
        /// </summary>
        public override string GenerateProjectDescription()
        {
            string lDescription = TextManager.Current["fmWorksheet"] + ":      \t" + GenericWeirWorksheetElement.Label;
            lDescription = lDescription + "\n" + TextManager.Current["fmFlowElement"] + ":      \t" + TextManager.Current["fmSharpCrestedGenericWeir"];
            lDescription = lDescription + "\n" + TextManager.Current["fmSolveFor"] + ":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(GenericWeirWorksheetElement.WorksheetSolveFor)];
            return lDescription;
        }

        private Ruler m_RulerCrestLength = new Ruler();
        private Ruler m_RulerHeadwaterHeightAboveCrest = new Ruler();
        private Scale m_Scale = new Scale();

        private SurfaceLine m_TopLine;
        private Line m_BottomLine;
        private Line m_LeftLine;
        private Line m_RightLine;

        /// <summary>
        /// Model-unit values read only by ScaleDrawing. They change only when InitializeValues
        /// runs.
        /// </summary>
        private double m_CrestLength;
        private double m_HeadwaterHeightAboveCrest;

        private GenericWeirElementEditorModel GenericWeirElementEditorModel
        {
            get { return (GenericWeirElementEditorModel)ElementEditorModel; }
        }

        private GenericWeirWorksheetElement GenericWeirWorksheetElement
        {
            get { return GenericWeirElementEditorModel.CurrentElement; }
        }

        /// <summary>
        /// If reading the element throws, the exception is discarded. The fields keep their
        /// previous values (zero on the first call), and the crest length may be updated without
        /// the head.
        /// </summary>
        public override void InitializeValues()
        {
            try
            {
                m_CrestLength = GenericWeirWorksheetElement.CrestLength;
                m_HeadwaterHeightAboveCrest = GenericWeirWorksheetElement.HeadwaterHeightAboveCrest;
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

                // ScaleDrawing writes absolute coordinates, so it must run before
                // TranslateDrawing, or the shift would be overwritten.
                ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
                TranslateDrawing(HorizontalTranslate, VerticalTranslate);

                m_BottomLine.Draw(aGraphics, lPen);
                m_LeftLine.Draw(aGraphics, lPen);
                m_RightLine.Draw(aGraphics, lPen);
                // The same pen is recoloured blue for the water surface, so the surface is drawn
                // after the black walls and crest.
                lPen.Color = Color.Blue;
                m_TopLine.Draw(aGraphics, lPen);
                /////////////////////////////
                m_RulerCrestLength.Text = GenericWeirElementEditorModel.FieldDefinitionNamed("CrestLength").Value.ToString() + " " + GenericWeirElementEditorModel.FieldDefinitionNamed("CrestLength").DisplayUnit.Label.ToString();
                // The crest ruler is centred under the crest, 20 units below it, and spans its
                // width. For example, a crest from x 100 to 300 gives ruler x 200 and length 200.
                m_RulerCrestLength.x = (int)((m_BottomLine.x2 + m_BottomLine.x1) / 2);
                m_RulerCrestLength.y = (int)(m_BottomLine.y1 + 20.0f);
                m_RulerCrestLength.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
                m_RulerCrestLength.Draw(aGraphics);
                /////////////////////////////
                m_RulerHeadwaterHeightAboveCrest.Text = GenericWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest").Value.ToString() + " " + GenericWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest").DisplayUnit.Label.ToString();
                // The head ruler is turned 90 degrees and sits 30 units right of the surface end,
                // midway between surface and crest. Its length is surface y minus crest y, which
                // is the scaled head with a negative sign.
                m_RulerHeadwaterHeightAboveCrest.x = (int)(m_TopLine.x2 + 30.0f);
                m_RulerHeadwaterHeightAboveCrest.y = (int)((m_TopLine.y2 + m_BottomLine.y2) / 2);
                m_RulerHeadwaterHeightAboveCrest.m_Length = m_TopLine.y2 - m_BottomLine.y1;
                m_RulerHeadwaterHeightAboveCrest.m_Angle = 90;
                m_RulerHeadwaterHeightAboveCrest.Draw(aGraphics);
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
        /// Creates new line instances, which also drops any earlier translation. It lays them out
        /// with AspectRatio horizontally and 1 vertically.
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
        /// The vertical bounds come from the left wall, so they include the freeboard above the
        /// surface. For example, head 2 at vertical scale 1 gives top -0.2 and bottom 2.
        /// </summary>
        public override void RefreshBoundingBox()
        {
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_TopLine.x1;
            m_RightBound = m_TopLine.x2;
        }

        private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
        {
            // The surface lies at y 0, the crest at the scaled head, and the walls rise 10% of the
            // head above the surface. For example, crest 10, head 2 and both scales 5 give surface
            // and crest from x 0 to 50 at y 0 and 10, with walls at x 0 and 50 running from y -1
            // to 10.
            m_TopLine.x1 = 0;
            m_TopLine.y1 = 0;
            m_TopLine.x2 = (float)m_CrestLength * aScaleHorizontal;
            m_TopLine.y2 = 0;

            m_BottomLine.x1 = 0;
            // The bottom depth, like the wall tops, is multiplied by the vertical scale.
            m_BottomLine.y1 = (float)m_HeadwaterHeightAboveCrest * aScaleVertical;
            m_BottomLine.x2 = (float)m_CrestLength * aScaleHorizontal;
            m_BottomLine.y2 = m_BottomLine.y1;

            m_LeftLine.x1 = 0;
            m_LeftLine.y1 = -0.1f * (float)m_HeadwaterHeightAboveCrest * aScaleVertical;
            m_LeftLine.x2 = 0;
            m_LeftLine.y2 = m_BottomLine.y1;

            m_RightLine.x1 = (float)m_CrestLength * aScaleHorizontal;
            m_RightLine.y1 = m_LeftLine.y1;
            m_RightLine.x2 = m_RightLine.x1;
            m_RightLine.y2 = m_BottomLine.y2;
        }

        private void TranslateDrawing(float x, float y)
        {
            m_TopLine.Translate(x, y);
            m_BottomLine.Translate(x, y);
            m_LeftLine.Translate(x, y);
            m_RightLine.Translate(x, y);
        }
    }
}
