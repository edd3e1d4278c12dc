using System;
using System.Drawing;

namespace Syrofen.FlowMaster.Forms.Drawing {
	
	//Class Name: SlotInletOnGradeCrossSection
	//Variables: (TopLine - Line that represents the top edge of a water body.
	//				   LeftLine - Line that represents the left side of the water body
	//				   SlotInletOnGradeLine - Line that represents the slot inlet on grade
	//				   RoadLine - Line that represents the road on the right of the water body
	//				   Depth - a double representing the depth of the water body
	//				   Spread - a double representing the slot inlet on grade spread
	//				   GutterWidth - a double representing the gutter width
	//				   m_Slope - a double representing the side slope of the slot inlet on grade section
	//				   RoadSlope - a double representing the road cross slope
	//Description: This class inherits the base CrossSectionBase class. It is this class that serves to 
	//                  create the graphical properties of the Slot Inlet On Grade all channel types. 
	//				It contains all functions necessary to draw the Slot Inlet on Grade cross sections. 
	public class SlotInletOnGradeCrossSection : CrossSectionBase {
		/// <summary>
		/// The top line runs from x = 0 to the scaled spread at y = 0, so the water surface is the
		/// drawing's zero level and depth grows downward in screen coordinates.
		/// </summary>
		private SurfaceLine m_TopLine;
		private Line m_LeftLine;
		private Line m_SlotInletOnGradeLine;
		private Line m_RoadLine;
		private double m_Depth;
		private double m_GutterWidth;
		private double m_Spread;
		private double m_Slope;
		private double m_RoadSlope;

		private Ruler m_RulerDepth = new Ruler();
		private Ruler m_RulerSpread = new Ruler();
		private Ruler m_RulerGutterWidth = new Ruler();
		private Scale m_Scale = new Scale();

		public SlotInletOnGradeCrossSection(Framework.Application.DomainElementEditorModelBase aElementEditorModel)
			: base(aElementEditorModel) {
			InitializeValues();
		}

		#region Public Methods

		/// <summary>
		/// Generates the project description.
		/// </summary>
		public override string GenerateProjectDescription() {
			#region Generate Project Description

			string projectDescription;

			projectDescription = Syrofen.Support.Support.TextManager.Current["fmWorksheet"] + ":" + "\t" + this.SlotInletOnGradeWorksheetElement.Label;
			projectDescription = projectDescription + "\n" + Syrofen.Support.Support.TextManager.Current["fmFlowElement"] + ":" + "\t" + Syrofen.Support.Support.TextManager.Current["fmSlotInletOnGrade"];
			projectDescription = projectDescription + "\n" + Syrofen.Support.Support.TextManager.Current["fmSolveFor"] + ":" + "      \t" + Syrofen.Support.Support.TextManager.Current[FlowMaster.Domain.EnumStringReference.Instance.GetReference(this.SlotInletOnGradeWorksheetElement.WorksheetSolveFor)];
			return projectDescription;

			#endregion
		}

		public override void InitializeValues() {
			#region Initialize Values

            // Any exception while reading the element leaves the fields at their previous values,
            // or at zero on first construction.
            try{
			this.m_Depth = this.SlotInletOnGradeWorksheetElement.Depth;
			this.m_GutterWidth = this.SlotInletOnGradeWorksheetElement.GutterWidth;
			this.m_Spread = this.SlotInletOnGradeWorksheetElement.Spread;
			this.m_Slope = this.SlotInletOnGradeWorksheetElement.GutterCrossSlope;
			this.m_RoadSlope = this.SlotInletOnGradeWorksheetElement.RoadCrossSlope;
            }
            catch { }
			#endregion
		}
		#endregion

		#region Drawing Methods

		public override void Draw(System.Drawing.Graphics aGraphics) {
			#region Draw

            // Any failure while drawing, such as a missing field definition or a bad cast, is
            // swallowed. The result is a partly drawn diagram instead of an exception.
            try {
			
				// The order matters. The pane is set first. RefreshBaseDiagram rebuilds the lines
				// and scales them by aspect ratio, presumably so the base class can size the
				// drawing. ScaleDrawing then overwrites the same coordinates with the real drawing
				// scales, and TranslateDrawing moves them last.
				SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
				RefreshBaseDiagram();
				Pen pen = new Pen(Color.Black, 2.0f);
				this.ScaleDrawing(this.DrawingScaleHorizontal, this.DrawingScaleVertical);
				this.TranslateDrawing(this.HorizontalTranslate, this.VerticalTranslate);

				m_LeftLine.Draw(aGraphics, pen);
				m_SlotInletOnGradeLine.Draw(aGraphics, pen);
				// The road line is given coordinates only when the spread exceeds the gutter
				// width. Otherwise it stays a fresh, unset line, so drawing it is skipped. The
				// same test written the other way round selects the branch in ScaleDrawing.
				if (m_GutterWidth < m_Spread)
					m_RoadLine.Draw(aGraphics, pen);

				//Draw Surface.
				pen.Color = Color.Blue;   //separates surface from other lines 
				m_TopLine.Draw(aGraphics, pen);
								
				m_RulerDepth.Text = ((Framework.Adapting.UnitizedDomainFieldDefinition)(SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth"))).Value.ToString() + " " + ((Framework.Adapting.UnitizedDomainFieldDefinition)(SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Depth"))).DisplayUnit.Label.ToString(); 
				// The depth ruler sits 30 pixels right of whichever sloped line reaches further.
				// When there is no road, the unset road line's x2 still takes part in this Max.
				m_RulerDepth.x = (int)(Math.Max(m_RoadLine.x2, m_SlotInletOnGradeLine.x2) + 30);
				m_RulerDepth.y = (int)(((m_TopLine.y2 + m_LeftLine.y2) / 2));
				m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
				m_RulerDepth.m_Angle = 90;
				m_RulerDepth.Draw(aGraphics);

				m_RulerSpread.Text = ((Framework.Adapting.UnitizedDomainFieldDefinition)(SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread"))).Value.ToString() + " " + ((Framework.Adapting.UnitizedDomainFieldDefinition)(SlotInletOnGradeElementEditorModel.FieldDefinitionNamed("Spread"))).DisplayUnit.Label.ToString(); 
				m_RulerSpread.x = (int)(((m_TopLine.x1+ m_TopLine.x2) / 2));
				m_RulerSpread.y = (int)(m_LeftLine.y2 + 20);
				m_RulerSpread.m_Length = m_TopLine.x2 - m_TopLine.x1;
				m_RulerSpread.Draw(aGraphics);
				
				
				m_Scale.x = (int)(aGraphics.VisibleClipBounds.Width - 50);
				m_Scale.y = (int)(aGraphics.VisibleClipBounds.Height - 70);
				m_Scale.m_AspectRatio = m_AspectRatio;
				m_Scale.Draw(aGraphics);
             }
             catch { }
			#endregion
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Refreshes the base diagram.
		/// </summary>
		public override void RefreshBaseDiagram() {
			#region Refresh Base Diagram

			m_TopLine = new SurfaceLine();
			m_LeftLine = new Line();
			m_SlotInletOnGradeLine = new Line();
			m_RoadLine = new Line();
			// New lines are created on every refresh, so earlier translations never accumulate.
			this.ScaleDrawing(this.AspectRatio, 1.0f);

			#endregion
		}

		/// <summary>
		/// Refreshes the bounding box.
		/// </summary>
		public override void RefreshBoundingBox() {
			#region Refresh Bounding Box

			m_TopBound = this.m_LeftLine.y1;
			m_BottomBound = this.m_LeftLine.y2;
			m_LeftBound = this.m_LeftLine.x1;
			// The right bound is the further of the gutter end and the road end. The road end
			// stays at zero when the spread is within the gutter.
			m_RightBound = Math.Max(m_RoadLine.x2, m_SlotInletOnGradeLine.x2);

			#endregion
		}

		/// <summary>
		/// Scales a drawing. Used to scale all elements of the cross section diagram and surface line
		/// by a scale passed in based on the window size of the cross sector diagram.
		/// </summary>
		/// <param name="aScaleHorizontal" type="float">
		///     <para>
		/// Horizontal scale factor.
		///     </para>
		/// </param>
		/// <param name="aScaleVertical" type="float">
		///     <para>
		/// Vertical scale factor.
		///     </para>
		/// </param>
		private void ScaleDrawing(float aScaleHorizontal, float aScaleVertical) {
			#region ScaleDrawing
			//Left Line.
			this.m_LeftLine.x1 = 0;
			// The left wall starts a tenth of the depth above the surface, so the wall and the
			// sloped lines show freeboard over the water. A depth of 2.0 at vertical scale 50
			// gives y1 = -10 and y2 = 100.
			this.m_LeftLine.y1 = -0.1f * (float)this.m_Depth * aScaleVertical;
			this.m_LeftLine.x2 = 0;
			this.m_LeftLine.y2 = (float)this.m_Depth * aScaleVertical;

			//Top Line.
			this.m_TopLine.x1 = 0;
			this.m_TopLine.y1 = 0;
			this.m_TopLine.x2 = (float)this.m_Spread * aScaleHorizontal;
			this.m_TopLine.y2 = 0;

			//Slot Inlet On Grade Line and Road Line.
			if(this.m_Spread <= this.m_GutterWidth){
				this.m_SlotInletOnGradeLine.x1 = this.m_LeftLine.x2;
				this.m_SlotInletOnGradeLine.y1 = this.m_LeftLine.y2;
				// When the spread fits within the gutter, the single gutter line climbs from the
				// bottom of the left wall up to the freeboard level. Past the spread, it travels
				// an extra horizontal run of freeboard height divided by the gutter slope. A zero
				// slope makes this division infinite.
				this.m_SlotInletOnGradeLine.x2 = (float)(0.1 * this.m_Depth / this.m_Slope * aScaleHorizontal + this.m_TopLine.x2);
				this.m_SlotInletOnGradeLine.y2 = this.m_LeftLine.y1;
				}
			else{
				this.m_SlotInletOnGradeLine.x1 = this.m_LeftLine.x2;
				this.m_SlotInletOnGradeLine.y1 = this.m_LeftLine.y2;
				this.m_SlotInletOnGradeLine.x2 = (float)this.m_GutterWidth * aScaleHorizontal;
				// The gutter end height is depth minus gutter width times gutter slope, which is
				// the depth left at the gutter's outer edge, multiplied by the vertical scale.
				this.m_SlotInletOnGradeLine.y2 = (float)(this.m_Depth - (this.m_GutterWidth * this.m_Slope)) * aScaleVertical;
				this.m_RoadLine.x1 = this.m_SlotInletOnGradeLine.x2;
				this.m_RoadLine.y1 = this.m_SlotInletOnGradeLine.y2;
				// The road line picks up where the gutter ends and rises to the freeboard level,
				// reaching past the spread by the freeboard height divided by the road slope.
				this.m_RoadLine.x2 = (float)(0.1 * this.m_Depth / this.m_RoadSlope * aScaleHorizontal + this.m_TopLine.x2);
				this.m_RoadLine.y2 = this.m_LeftLine.y1;
				}
			#endregion
		}

		/// <summary>
		/// Positions the drawing horizontally and vertically.
		/// </summary>
		/// <param name="x" type="float">
		///     <para>
		/// Horiztonal position of the drawing relative to the drawin pane.
		///     </para>
		/// </param>
		/// <param name="y" type="float">
		///     <para>
		/// Vertical position of the drawing relative to the drawing pane.
		///     </para>
		/// </param>
		private void TranslateDrawing(float x, float y) {
			#region TranslateDrawing

			//Move all objects within the drawing to the desired
			//location.
			m_TopLine.Translate(x, y);
			m_LeftLine.Translate(x, y);
			m_SlotInletOnGradeLine.Translate(x, y);
			m_RoadLine.Translate(x, y);
			#endregion
		}
		#endregion
		#region Properties

		/// <summary>
		/// ElementEditorModel for the editor.
		/// </summary>
		private Syrofen.FlowMaster.Adapting.Inlets.SlotInletOnGradeElementEditorModel SlotInletOnGradeElementEditorModel {
			get { return (Syrofen.FlowMaster.Adapting.Inlets.SlotInletOnGradeElementEditorModel)ElementEditorModel; }
		}

		/// <summary>
		/// Element being edited.
		/// </summary>
		private Syrofen.FlowMaster.Domain.Inlets.SlotInletOnGradeWorksheetElement SlotInletOnGradeWorksheetElement {
			get { return SlotInletOnGradeElementEditorModel.CurrentElement; }
		}
		#endregion
	}
}
