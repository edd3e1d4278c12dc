/*
 * Draws a gutter cross-section for a curb inlet in sag. It shows a curb line, a gutter line, a
 * road line when the spread passes the gutter, a blue water surface, depth and spread rulers, and
 * a scale marker. InitializeValues, run by the constructor, copies depth, widths and slopes from
 * the worksheet element. Each Draw builds base geometry to measure its bounding box, rebuilds it
 * at scales that fit the pane, then translates it onto the margins. Drawing y grows downward from
 * the water surface at 0.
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
	public class CurbInletInSagCrossSection : CrossSectionBase
	{
		private SurfaceLine m_TopLine;
		private Line m_LeftLine;
		private Line m_CurbInletInSagLine;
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


		public CurbInletInSagCrossSection(DomainElementEditorModelBase aElementEditorModel) : base(aElementEditorModel)
		{
			InitializeValues();
		}

		public override string GenerateProjectDescription()
		{
			// Yields three tab-separated lines: label, localised element type, and solve-for
			// choice mapped to a text key.
			string desc = TextManager.Current["fmWorksheet"]+":\t"+((IEditLabeled)this.CurbInletInSagWorksheetElement).Label;
			desc += "\n" + TextManager.Current["fmFlowElement"]+":\t"+TextManager.Current["fmCurbInletInSag"];
			desc += "\n" + TextManager.Current["fmSolveFor"]+":      \t" + TextManager.Current[EnumStringReference.Instance.GetReference(this.CurbInletInSagWorksheetElement.WorksheetSolveFor)];
			return desc;
		}

		public override void InitializeValues()
		{
			// Draw does not re-read the element, so these copies change only when InitializeValues
			// is called again. A thrown exception leaves the remaining fields unchanged.
			try
			{
				m_Depth = CurbInletInSagWorksheetElement.Depth;
				m_GutterWidth = CurbInletInSagWorksheetElement.GutterWidth;
				m_Spread = CurbInletInSagWorksheetElement.Spread;
				m_Slope = CurbInletInSagWorksheetElement.GutterCrossSlope;
				m_RoadSlope = CurbInletInSagWorksheetElement.RoadCrossSlope;
			}
			catch(Exception)
			{
			}
		}

		public override void Draw(Graphics aGraphics)
		{
			try
			{
				// Margins of 100 pixels at bottom and right reserve space for the rulers and
				// scale.
				SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
                RefreshBaseDiagram();

				Pen aPen = new Pen(Color.Black ,2);

				// The scale arguments are evaluated on the base geometry before ScaleDrawing
				// overwrites the lines. The translation is then measured on the scaled lines, so
				// this order is required.
				ScaleDrawing(DrawingScaleHorizontal, DrawingScaleVertical);
				TranslateDrawing(HorizontalTranslate, VerticalTranslate);

				m_LeftLine.Draw(aGraphics, aPen);
				m_CurbInletInSagLine.Draw(aGraphics, aPen);
				// Matches the ScaleDrawing branch that gives the road line coordinates, where
				// spread exceeds gutter width.
				if(m_GutterWidth < m_Spread)
					m_RoadLine.Draw(aGraphics, aPen);

				aPen.Color = Color.Blue;
				m_TopLine.Draw(aGraphics, aPen);
		
				m_RulerDepth.Text = (((UnitizedDomainFieldDefinition)CurbInletInSagElementEditorModel.FieldDefinitionNamed("Depth")).Value).ToString() + " " + ((UnitizedDomainFieldDefinition)CurbInletInSagElementEditorModel.FieldDefinitionNamed("Depth")).DisplayUnit.Label.ToString();
				// The depth ruler sits 30 pixels right of the farthest line end, centred
				// vertically. Its length is surface minus bottom, a negative value, drawn at 90
				// degrees.
				m_RulerDepth.x = (int)(Math.Max(m_RoadLine.x2, m_CurbInletInSagLine.x2) + 30);
				m_RulerDepth.y = (int)(((m_TopLine.y2+m_LeftLine.y2)/2.0));
				m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
				m_RulerDepth.m_Angle = 90;
				m_RulerDepth.Draw(aGraphics);

				m_RulerSpread.Text = (((UnitizedDomainFieldDefinition)CurbInletInSagElementEditorModel.FieldDefinitionNamed("Spread")).Value).ToString() + " " + ((UnitizedDomainFieldDefinition)CurbInletInSagElementEditorModel.FieldDefinitionNamed("Spread")).DisplayUnit.Label.ToString();
				// The spread ruler is centred under the surface line, 20 pixels below the gutter
				// bottom.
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
			m_CurbInletInSagLine = new Line();
			m_RoadLine = new Line();

            // Horizontal scale AspectRatio and vertical scale 1 give the unfitted shape from which
            // the bounding box is measured.
            ScaleDrawing(AspectRatio, 1f);

		}

		public override void RefreshBoundingBox()
		{
			m_TopBound = m_LeftLine.y1;
			m_BottomBound = m_LeftLine.y2;
			m_LeftBound = m_LeftLine.x1;
			// The right bound covers whichever of the road or gutter line ends farther right.
			m_RightBound = Math.Max(m_RoadLine.x2, m_CurbInletInSagLine.x2);
		}

		private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical) 
		{
			m_LeftLine.x1 = 0;
			// The curb top is 0.1 times depth above the surface; depth 2 gives -0.2 to 2 before
			// scaling.
			m_LeftLine.y1 = (float)-0.1*(float)m_Depth * aScaleVertical;
			m_LeftLine.x2 = 0;
			m_LeftLine.y2 = (float)m_Depth * aScaleVertical;

			m_TopLine.x1 = 0;
			m_TopLine.y1 = 0;
			m_TopLine.x2 = (float)m_Spread * aScaleHorizontal;
			m_TopLine.y2 = 0;

			// With the spread inside the gutter, a single gutter line runs past the spread end by
			// 0.1 times depth divided by the gutter slope. It ends level with the curb top.
			// Example: depth 2, slope 0.1 and spread 15 at scale 1 give x2 = 2 + 15 = 17.
			if(m_Spread <= m_GutterWidth)
			{
				m_CurbInletInSagLine.x1 = m_LeftLine.x2;
				m_CurbInletInSagLine.y1 = m_LeftLine.y2;
				m_CurbInletInSagLine.x2 = (float)(0.1 * m_Depth / m_Slope * aScaleHorizontal + m_TopLine.x2);
				m_CurbInletInSagLine.y2 = m_LeftLine.y1;
			}
			else
			{
				m_CurbInletInSagLine.x1 = m_LeftLine.x2;
				m_CurbInletInSagLine.y1 = m_LeftLine.y2;
				m_CurbInletInSagLine.x2 = (float)m_GutterWidth * aScaleHorizontal;
				// The lip elevation is depth minus width times gutter slope, scaled vertically.
				m_CurbInletInSagLine.y2 = (float)(m_Depth - (m_GutterWidth*m_Slope)) * aScaleVertical;

				// The road line starts at the gutter lip. It ends past the spread by the run that
				// rises 0.1 times depth at the road slope.
				m_RoadLine.x1 = m_CurbInletInSagLine.x2;
				m_RoadLine.y1 = m_CurbInletInSagLine.y2;
				m_RoadLine.x2 = (float)(0.1 * m_Depth / m_RoadSlope * aScaleHorizontal + m_TopLine.x2);
				m_RoadLine.y2 = m_LeftLine.y1;
			}
		}

		private void TranslateDrawing(float x, float y)
		{
			m_TopLine.Translate(x, y);
			m_LeftLine.Translate(x, y);
			m_CurbInletInSagLine.Translate(x, y);
			m_RoadLine.Translate(x, y);
		}

		
		private CurbInletInSagElementEditorModel CurbInletInSagElementEditorModel
		{
			// The cast throws InvalidCastException when the editor model is of another type.
			get { return (CurbInletInSagElementEditorModel)ElementEditorModel; }
		}

		private Syrofen.FlowMaster.Domain.Inlets.CurbInletInSagWorksheetElement CurbInletInSagWorksheetElement
		{
			get { return CurbInletInSagElementEditorModel.CurrentElement; }
		}
	}
}
