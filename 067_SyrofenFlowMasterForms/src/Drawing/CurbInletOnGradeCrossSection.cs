/*
 * Draws a gutter cross-section for a curb inlet on grade: curb line, gutter line, an optional road
 * line, a blue water surface, depth and spread rulers, and a scale marker. Depth, gutter width,
 * spread and both cross slopes are copied once from the worksheet element when the object is
 * built. On each Draw the geometry is first built unfitted so its bounding box can be measured. It
 * is then rebuilt at the scales that fit the pane and shifted so its top-left bound meets the
 * margins. The y axis points down from the water surface at 0.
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
	public class CurbInletOnGradeCrossSection : CrossSectionBase
	{
		private SurfaceLine m_TopLine;
		private Line m_LeftLine;
		private Line m_CurbInletOnGradeLine;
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

		public CurbInletOnGradeCrossSection(DomainElementEditorModelBase aElementEditorModel) : base(aElementEditorModel)
		{
			InitializeValues();
		}

		public override string GenerateProjectDescription()
		{
			// Returns three tab-separated lines: label, localised element type, and localised
			// solve-for text found through EnumStringReference.
			string desc = TextManager.Current["fmWorksheet"]+":\t"+((IEditLabeled)this.CurbInletOnGradeWorksheetElement).Label;
			desc += "\n" + TextManager.Current["fmFlowElement"]+":\t"+TextManager.Current["fmCurbInletOnGrade"];
			desc += "\n" + TextManager.Current["fmSolveFor"]+":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(CurbInletOnGradeWorksheetElement.WorksheetSolveFor)];
			return desc;
		}

		public override void InitializeValues()
		{
			// This is the only place the fields are read from the element; Draw reuses them. If a
			// getter throws, the fields not yet assigned keep their previous values.
			try
			{
				m_Depth = CurbInletOnGradeWorksheetElement.Depth;
				m_GutterWidth = CurbInletOnGradeWorksheetElement.GutterWidth;
				m_Spread = CurbInletOnGradeWorksheetElement.Spread;
				m_Slope = CurbInletOnGradeWorksheetElement.GutterCrossSlope;
				m_RoadSlope = CurbInletOnGradeWorksheetElement.RoadCrossSlope;
			}
			catch(Exception)
			{
			}
		}

		public override void Draw(Graphics aGraphics)
		{
			try
			{
				// The wide bottom and right margins leave space for the spread ruler, the depth
				// ruler and the scale marker.
				SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
                RefreshBaseDiagram();

				Pen aPen = new Pen(Color.Black ,2);

				// Both scale values come from the base geometry, because they are read before
				// ScaleDrawing replaces the coordinates. The translate values are then taken from
				// the scaled lines.
				ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
				TranslateDrawing(HorizontalTranslate, VerticalTranslate);

				m_LeftLine.Draw(aGraphics, aPen);
				m_CurbInletOnGradeLine.Draw(aGraphics, aPen);
				// The road line is drawn only in the case where ScaleDrawing placed it, when
				// spread exceeds gutter width.
				if(m_GutterWidth < m_Spread)
					m_RoadLine.Draw(aGraphics, aPen);

				aPen.Color = Color.Blue;
				m_TopLine.Draw(aGraphics, aPen);
		
				m_RulerDepth.Text = (((UnitizedDomainFieldDefinition)CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth")).Value).ToString() + " " + ((UnitizedDomainFieldDefinition)CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth")).DisplayUnit.Label.ToString();
				// The depth ruler stands 30 pixels right of the farthest line end, midway between
				// surface and bottom. Its length is negative, surface minus bottom, at 90 degrees.
				m_RulerDepth.x = (int)(Math.Max(m_RoadLine.x2, m_CurbInletOnGradeLine.x2) + 30);
				m_RulerDepth.y = (int)(((m_TopLine.y2+m_LeftLine.y2)/2.0));
				m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
				m_RulerDepth.m_Angle = 90;
				m_RulerDepth.Draw(aGraphics);

				m_RulerSpread.Text = (((UnitizedDomainFieldDefinition)CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread")).Value).ToString() + " " + ((UnitizedDomainFieldDefinition)CurbInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread")).DisplayUnit.Label.ToString();
				// The spread ruler spans the surface line, centred on it and 20 pixels below the
				// gutter bottom.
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
			m_CurbInletOnGradeLine = new Line();
			m_RoadLine = new Line();

            // Unfitted shape, with AspectRatio horizontally and 1 vertically, used to measure the
            // bounding box.
            ScaleDrawing(AspectRatio, 1f);

		}

		public override void RefreshBoundingBox()
		{
			m_TopBound = m_LeftLine.y1;
			m_BottomBound = m_LeftLine.y2;
			m_LeftBound = m_LeftLine.x1;
			// The top bound is the curb top above the surface. The right bound is the farther end
			// of the road or gutter line.
			m_RightBound = Math.Max(m_RoadLine.x2, m_CurbInletOnGradeLine.x2);
		}

		private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical) 
		{
			m_LeftLine.x1 = 0;
			// The curb line extends from 10 percent of depth above the surface down to depth, for
			// example -0.05 to 0.5 for depth 0.5.
			m_LeftLine.y1 = (float)-0.1*(float)m_Depth * aScaleVertical;
			m_LeftLine.x2 = 0;
			m_LeftLine.y2 = (float)m_Depth * aScaleVertical;

			m_TopLine.x1 = 0;
			m_TopLine.y1 = 0;
			m_TopLine.x2 = (float)m_Spread * aScaleHorizontal;
			m_TopLine.y2 = 0;

			// When the spread does not pass the gutter, the gutter line alone reaches past the
			// spread by 0.1 times depth over the gutter slope. It ends level with the curb top.
			// Example: depth 0.3, slope 0.02, spread 12 at scale 1 give x2 = 1.5 + 12 = 13.5.
			if(m_Spread <= m_GutterWidth)
			{
				m_CurbInletOnGradeLine.x1 = m_LeftLine.x2;
				m_CurbInletOnGradeLine.y1 = m_LeftLine.y2;
				m_CurbInletOnGradeLine.x2 = (float)(0.1 * m_Depth / m_Slope * aScaleHorizontal + m_TopLine.x2);
				m_CurbInletOnGradeLine.y2 = m_LeftLine.y1;
			}
			else
			{
				m_CurbInletOnGradeLine.x1 = m_LeftLine.x2;
				m_CurbInletOnGradeLine.y1 = m_LeftLine.y2;
				m_CurbInletOnGradeLine.x2 = (float)m_GutterWidth * aScaleHorizontal;
				// Example: depth 0.5, width 2, slope 0.05 gives a lip at 0.4 before scaling. The
				// vertical scale is applied here.
				m_CurbInletOnGradeLine.y2 = (float)(m_Depth - (m_GutterWidth*m_Slope)) * aScaleVertical;

				// The road line continues from the gutter lip. It overruns the spread by 0.1 times
				// depth over the road slope and ends level with the curb top.
				m_RoadLine.x1 = m_CurbInletOnGradeLine.x2;
				m_RoadLine.y1 = m_CurbInletOnGradeLine.y2;
				m_RoadLine.x2 = (float)(0.1 * m_Depth / m_RoadSlope * aScaleHorizontal + m_TopLine.x2);
				m_RoadLine.y2 = m_LeftLine.y1;
			}
		}

		private void TranslateDrawing(float x, float y)
		{
			m_TopLine.Translate(x, y);
			m_LeftLine.Translate(x, y);
			m_CurbInletOnGradeLine.Translate(x, y);
			m_RoadLine.Translate(x, y);
		}

		private CurbInletOnGradeElementEditorModel CurbInletOnGradeElementEditorModel
		{
			// The cast throws InvalidCastException if the model is not a
			// CurbInletOnGradeElementEditorModel.
			get { return (CurbInletOnGradeElementEditorModel)ElementEditorModel; }
		}

		private Syrofen.FlowMaster.Domain.Inlets.CurbInletOnGradeWorksheetElement CurbInletOnGradeWorksheetElement
		{
			get { return CurbInletOnGradeElementEditorModel.CurrentElement; }
		}
	}
}
