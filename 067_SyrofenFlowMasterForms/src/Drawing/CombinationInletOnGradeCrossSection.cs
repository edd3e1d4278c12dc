/*
 * Draws a gutter cross-section for a combination inlet on grade. It shows a vertical curb line, a
 * gutter line, a road line beyond the gutter when needed, a blue water surface, depth and spread
 * rulers, and a scale marker. Values are copied from the worksheet element through
 * InitializeValues, which the constructor calls. Each Draw builds the geometry at horizontal scale
 * AspectRatio and vertical scale 1, measures its bounding box to fit the pane, rebuilds it at the
 * fitted scales, then shifts it so the top-left bound sits on the margins. The y axis points down,
 * with the water surface at y 0.
 */
using System;
using System.Drawing;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class CombinationInletOnGradeCrossSection : CrossSectionBase
	{
		private SurfaceLine m_TopLine;
		private Line m_LeftLine;
		private Line m_CombinationInletOnGradeLine;
		private Line m_RoadLine;
		
		private Ruler m_RulerDepth = new Ruler();
		private Ruler m_RulerSpread = new Ruler();
		private Ruler m_RulerGutterWidth = new Ruler();
		private Scale m_Scale = new Scale();
		
		private double m_Depth;
		private double m_GutterWidth;
		private double m_Spread;
		private double m_Slope;
		private double m_RoadSlope;

		public CombinationInletOnGradeCrossSection(DomainElementEditorModelBase aElementEditorModel) : base(aElementEditorModel)
		{
			InitializeValues();
		}

		public override string GenerateProjectDescription()
		{
			// Builds three tab-separated lines: worksheet label, element type and solve-for
			// choice. The solve-for enum becomes a text key through EnumStringReference, and
			// TextManager then localises that key.
			string desc = TextManager.Current["fmWorksheet"]+":\t"+((IEditLabeled)this.CombinationInletOnGradeWorksheetElement).Label;
			desc += "\n" + TextManager.Current["fmFlowElement"]+":\t"+TextManager.Current["fmCombinationInletOnGrade"];
			desc += "\n" + TextManager.Current["fmSolveFor"]+":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(this.CombinationInletOnGradeWorksheetElement.WorksheetSolveFor)];
			return desc;
		}

		public override void InitializeValues()
		{
			// Values are a snapshot, since Draw does not call this method; edits to the element
			// show only after it runs again. An exception stops the copy, so the fields after the
			// failing one keep their earlier values.
			try
			{
				m_Depth = CombinationInletOnGradeWorksheetElement.Depth;
				m_GutterWidth = CombinationInletOnGradeWorksheetElement.GutterWidth;
				m_Spread = CombinationInletOnGradeWorksheetElement.Spread;
				m_Slope = CombinationInletOnGradeWorksheetElement.GutterCrossSlope;
				m_RoadSlope = CombinationInletOnGradeWorksheetElement.RoadCrossSlope;
			}
			catch(Exception)
			{
			}
		}

		public override void Draw(Graphics aGraphics)
		{
			try
			{
				// The larger bottom and right margins of 100 pixels leave room for the spread
				// ruler, the depth ruler and the scale marker.
				SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
                RefreshBaseDiagram();

				Pen aPen = new Pen(Color.Black ,2);

				// Both scale arguments are read before ScaleDrawing runs, so they measure the base
				// geometry from RefreshBaseDiagram. The translation that follows is read from the
				// already scaled lines, so swapping these two steps would fit the wrong box.
				ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
				TranslateDrawing(HorizontalTranslate, VerticalTranslate);

				m_LeftLine.Draw(aGraphics, aPen);
				m_CombinationInletOnGradeLine.Draw(aGraphics, aPen);
				// The road line only gets coordinates in the branch of ScaleDrawing where spread
				// exceeds gutter width, so it is drawn under the same condition.
				if(m_GutterWidth < m_Spread)
					m_RoadLine.Draw(aGraphics, aPen);

				aPen.Color = Color.Blue;
				m_TopLine.Draw(aGraphics, aPen);
		
				m_RulerDepth.Text = (((UnitizedDomainFieldDefinition)CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth")).Value).ToString() + " " + ((UnitizedDomainFieldDefinition)CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth")).DisplayUnit.Label.ToString();
				// Places the depth ruler 30 pixels right of the farthest line end, centred between
				// surface and gutter bottom. Its length is surface minus bottom, which is
				// negative, and it is drawn at 90 degrees.
				m_RulerDepth.x = (int)(Math.Max(m_RoadLine.x2, m_CombinationInletOnGradeLine.x2) + 30);
				m_RulerDepth.y = (int)(((m_TopLine.y2+m_LeftLine.y2)/2.0));
				m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
				m_RulerDepth.m_Angle = 90;
				m_RulerDepth.Draw(aGraphics);

				m_RulerSpread.Text = (((UnitizedDomainFieldDefinition)CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread")).Value).ToString() + " " + ((UnitizedDomainFieldDefinition)CombinationInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread")).DisplayUnit.Label.ToString();
				// Centres the spread ruler on the surface line, 20 pixels below the gutter bottom,
				// spanning the surface length.
				m_RulerSpread.x = (int)((m_TopLine.x1 + m_TopLine.x2)/2.0);
				m_RulerSpread.y = (int)(m_LeftLine.y2 + 20);
				m_RulerSpread.m_Length = m_TopLine.x2 - m_TopLine.x1;
				m_RulerSpread.Draw(aGraphics);

				m_Scale.x = (int)aGraphics.VisibleClipBounds.Width - 50;
				m_Scale.y = (int)aGraphics.VisibleClipBounds.Height - 70;
				m_Scale.m_AspectRatio = m_AspectRatio;
				m_Scale.Draw(aGraphics);
			}
			catch(Exception)
			{
			}

		}

		public override void RefreshBaseDiagram()
		{
			m_TopLine = new SurfaceLine();
			m_LeftLine = new Line();
			m_CombinationInletOnGradeLine = new Line();
			m_RoadLine = new Line();
	
			// This geometry serves only to measure the bounding box that DrawingScaleHorizontal
			// and DrawingScaleVertical fit to the pane.
			ScaleDrawing(AspectRatio, 1);
		}

		public override void RefreshBoundingBox()
		{
			// The top bound is the curb top, 10 percent of depth above the surface. The right
			// bound is whichever of the road or gutter line reaches farther.
			m_TopBound = m_LeftLine.y1;
			m_BottomBound = m_LeftLine.y2;
			m_LeftBound = m_LeftLine.x1;
			m_RightBound = Math.Max(m_RoadLine.x2, m_CombinationInletOnGradeLine.x2);
		}

		private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical) 
		{
			m_LeftLine.x1 = 0;
			// The curb runs from 10 percent of depth above the surface down to depth, so depth 0.5
			// spans -0.05 to 0.5 before scaling.
			m_LeftLine.y1 = (float)-0.1*(float)m_Depth * aScaleVertical;
			m_LeftLine.x2 = 0;
			m_LeftLine.y2 = (float)m_Depth * aScaleVertical;

			m_TopLine.x1 = 0;
			m_TopLine.y1 = 0;
			m_TopLine.x2 = (float)m_Spread * aScaleHorizontal;
			m_TopLine.y2 = 0;

			// When the spread fits in the gutter, one gutter line runs from the curb bottom past
			// the spread end by the run that climbs 0.1 times depth at the gutter slope. It ends
			// level with the curb top. Example: depth 0.5, slope 0.05, spread 8 and both scales 1
			// give x2 = 1 + 8 = 9 and y2 = -0.05.
			if(m_Spread <= m_GutterWidth)
			{
				m_CombinationInletOnGradeLine.x1 = m_LeftLine.x2;
				m_CombinationInletOnGradeLine.y1 = m_LeftLine.y2;
				m_CombinationInletOnGradeLine.x2 = (float)(0.1 * m_Depth / m_Slope * aScaleHorizontal + m_TopLine.x2);
				m_CombinationInletOnGradeLine.y2 = m_LeftLine.y1;
			}
			else
			{
				m_CombinationInletOnGradeLine.x1 = m_LeftLine.x2;
				m_CombinationInletOnGradeLine.y1 = m_LeftLine.y2;
				m_CombinationInletOnGradeLine.x2 = (float)m_GutterWidth * aScaleHorizontal;
				// The gutter lip height is depth minus the drop across the gutter. Example: depth
				// 0.5, width 2, slope 0.05 gives 0.4. This is multiplied by the vertical scale.
				m_CombinationInletOnGradeLine.y2 = (float)(m_Depth - (m_GutterWidth*m_Slope)) * aScaleVertical;

				// The road line starts at the gutter lip. It overruns the spread by the run that
				// rises 0.1 times depth at the road slope, ending level with the curb top.
				m_RoadLine.x1 = m_CombinationInletOnGradeLine.x2;
				m_RoadLine.y1 = m_CombinationInletOnGradeLine.y2;
				m_RoadLine.x2 = (float)(0.1 * m_Depth / m_RoadSlope * aScaleHorizontal + m_TopLine.x2);
				m_RoadLine.y2 = m_LeftLine.y1;
			}
		}

		private void TranslateDrawing(float x, float y)
		{
			m_TopLine.Translate(x, y);
			m_LeftLine.Translate(x, y);
			m_CombinationInletOnGradeLine.Translate(x, y);
			m_RoadLine.Translate(x, y);
		}

		private CombinationInletOnGradeElementEditorModel CombinationInletOnGradeElementEditorModel
		{
			// The cast throws InvalidCastException if the editor model is of another type.
			get { return (CombinationInletOnGradeElementEditorModel)ElementEditorModel; }
		}

		private Syrofen.FlowMaster.Domain.Inlets.CombinationInletOnGradeWorksheetElement CombinationInletOnGradeWorksheetElement
		{
			get { return CombinationInletOnGradeElementEditorModel.CurrentElement; }
		}
	}
}
