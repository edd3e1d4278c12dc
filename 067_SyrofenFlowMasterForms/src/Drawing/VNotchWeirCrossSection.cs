/*
 * Draws the cross-section of a V-notch weir onto a Graphics surface and builds a short text
 * description of its worksheet. Notch angle, headwater height above the crest and top width are
 * copied from the current worksheet element by InitializeValues, called at construction. Each Draw
 * rebuilds three line objects, lays them out in scaled coordinates with ScaleDrawing, shifts them
 * with TranslateDrawing, then places a depth ruler and a scale relative to the shifted lines.
 * Scaling must therefore come before translation, and ruler placement after both.
 */
using System;
using System.Drawing;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Forms;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Forms.Drawing
{
#region VNotchWeirCrossSection
	public class VNotchWeirCrossSection : CrossSectionBase
	{		
		#region VNotchWeirCrossSection
		
		/// <summary>
		/// The base constructor runs first, so the editor model is in place when InitializeValues
		/// reads the worksheet element.
		/// </summary>
		public VNotchWeirCrossSection( Syrofen.Framework.Application.DomainElementEditorModelBase aElementEditorModel ) : base( aElementEditorModel )
		{
            InitializeValues();
		}	

		public override string GenerateProjectDescription()
		{
            // Builds three newline-separated lines, each a localized caption, a tab and a value;
            // the solve-for enum is turned into a text key through EnumStringReference.
            string desc = TextManager.Current["fmWorksheet"] + ":\t" + VNotchWeirWorksheetElement.Label;
            desc += "\n" + TextManager.Current["fmFlowElement"] + ":\t" + TextManager.Current["fmVNotchWeir"];
            desc += "\n" + TextManager.Current["fmSolveFor"] + ":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(VNotchWeirWorksheetElement.WorksheetSolveFor)];

			return desc;
		}

		
		public override void InitializeValues()
		{
			// Any exception leaves the fields at their previous values, which are zero before the
			// first successful read.
			try
			{
				m_Angle = VNotchWeirWorksheetElement.Angle;
				m_HeadwaterHeightAboveCrest = VNotchWeirWorksheetElement.HeadwaterHeightAboveCrest;
                m_TopWidth = VNotchWeirWorksheetElement.TopWidth;                
			}
			catch (Exception)
			{
				return;
			}
		}
        public override void Draw(Graphics aGraphics)
        {
            try
			{
                SetDrawingPane(20, 100, 20, 100, (int) aGraphics.VisibleClipBounds.Width, (int) aGraphics.VisibleClipBounds.Height);
                // Rebuilds the lines with an aspect-ratio scale; the ScaleDrawing call below then
                // overwrites those coordinates with the base class's drawing scales.
                RefreshBaseDiagram();

                Pen linePen = new Pen(Color.Black, 2);
                ScaleDrawing(this.DrawingScaleHorizontal, this.DrawingScaleVertical);                
                TranslateDrawing(this.HorizontalTranslate, this.VerticalTranslate);

                //Draw all three lines
                m_LeftLine.Draw(aGraphics, linePen);
                m_RightLine.Draw(aGraphics, linePen);
                linePen.Color = Color.Blue;
                m_TopLine.Draw(aGraphics, linePen);

                // Ruler text is the field's value plus its display unit label, read from the
                // editor model rather than the cached m_HeadwaterHeightAboveCrest.
                m_RulerDepth.Text = this.VNotchWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest").Value.ToString() + " "
                                + this.VNotchWeirElementEditorModel.FieldDefinitionNamed("HeadwaterHeightAboveCrest").DisplayUnit.Label.ToString();
                // Placed 30 units right of the surface line's end and midway between the surface
                // and the notch vertex, with a length equal to their vertical distance; these use
                // translated coordinates, so this must follow TranslateDrawing.
                m_RulerDepth.x = (int)(m_TopLine.x2 + 30);
                m_RulerDepth.y = (int)((m_TopLine.y2 + m_RightLine.y2)/2);
                m_RulerDepth.m_Length = m_RightLine.y2 - m_TopLine.y2;
                m_RulerDepth.m_Angle = 90;//This ruler always points straight down
                m_RulerDepth.Draw(aGraphics);

                // Anchored 50 and 70 units in from the bottom-right corner of the visible area.
                m_Scale.x = (int)aGraphics.VisibleClipBounds.Width - 50;
                m_Scale.y = (int)aGraphics.VisibleClipBounds.Height - 70;
                m_Scale.m_AspectRatio = m_AspectRatio;
                m_Scale.Draw(aGraphics);

            }
            catch(Exception)
            {
                // Any exception ends drawing silently, leaving whatever lines were already drawn.
                return;
            }
        }

        public override void RefreshBaseDiagram()
        {
            m_TopLine = new SurfaceLine();
            m_LeftLine = new Line();
            m_RightLine = new Line();

            ScaleDrawing(AspectRatio, 1.0f);
        }
        /// <summary>
        /// Reads the lines' current coordinates, so the lines must already be laid out; the top
        /// bound is the side lines' upper ends, which reach above the water surface.
        /// </summary>
        public override void RefreshBoundingBox()
        {
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_LeftLine.x1;
            m_RightBound = m_RightLine.x1;
        }


        #endregion
		#region Private Functions
        
        private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical)
        {
            // Angle is taken in degrees, so PI times angle over 360 is the half-angle in radians
            // and zValue is its cotangent; for 90 degrees zValue is 1, and for 0 it is infinite,
            // leaving no horizontal extension.
            double zValue = 1 / Math.Tan(Math.PI * m_Angle / 360);
            //Create Top Line
            m_TopLine.x1 = 0;
            m_TopLine.y1 = 0;
            m_TopLine.x2 = (float)m_TopWidth * aScaleHorizontal;
            m_TopLine.y2 = 0;

            //Create Left Line
            m_LeftLine.x1 = -0.1f * (float)(m_HeadwaterHeightAboveCrest / zValue * (double)aScaleHorizontal);
            m_LeftLine.y1 = -0.1f * (float)m_HeadwaterHeightAboveCrest * aScaleVertical;
            m_LeftLine.x2 = (float)((m_TopWidth / 2) * aScaleHorizontal);
            m_LeftLine.y2 = (float)m_HeadwaterHeightAboveCrest * aScaleVertical;

            //Create Right Line
            m_RightLine.x1 = m_TopLine.x2 + 0.1f * (float)(m_HeadwaterHeightAboveCrest / zValue * (double)aScaleHorizontal);
            m_RightLine.y1 = m_LeftLine.y1;
            m_RightLine.x2 = m_LeftLine.x2;
            m_RightLine.y2 = m_LeftLine.y2;
        }

        private void TranslateDrawing(float x, float y)
        {
            m_TopLine.Translate(x, y);
            m_LeftLine.Translate(x, y);
            m_RightLine.Translate(x, y);
        }

		#endregion
        /// <summary>
        /// The cast throws if the base's ElementEditorModel is of another type.
        /// </summary>
        VNotchWeirElementEditorModel VNotchWeirElementEditorModel
        {
            get { return (VNotchWeirElementEditorModel) ElementEditorModel; }
        }
        VNotchWeirWorksheetElement VNotchWeirWorksheetElement
        {
            get { return VNotchWeirElementEditorModel.CurrentElement; }
        }                		
		#region Private Data
		private SurfaceLine m_TopLine;
		private Line m_LeftLine;
		private Line m_RightLine;        
        private double m_Angle;
        private double m_HeadwaterHeightAboveCrest;
        private double m_TopWidth;
        private Ruler m_RulerBottomWidth = new Ruler();
        private Ruler m_RulerDepth = new Ruler();
        private Scale m_Scale = new Scale();
		#endregion
	}
    #endregion
}
