using System;
using System.Drawing;

namespace Syrofen.FlowMaster.Forms.Drawing {
	
	//Class Name: TrapezoidalCrossSection
	//Variables: (TopLine - Line that represents the top edge of a water body.
	//				   LeftLine - Line that represents the left side of the water body
	//				   RightLine - Line that represents the right side of the water body.
	//				   BottomLine - Line that represents the bottom edge of a water body
	//				   BottomWidth - a double representing the bottom width of the water body
	//				   Depth - a double representing the depth of the water body
	//				   LeftSideSlope - a double representing the left side slope of the water body
	//				   RightSideSlope - a double representing the right side slope of the water body
	//				   TopWidth - a double representing the top width of the water body.
	//Description: This class inherits the base CrossSectionBase class. It is this class that serves 
	//					to create the graphical properties of the Trapezoidal Channel element. 
	//					It contains all functions necessary to draw the Trapezoidal Channel cross section. 
	public class TrapezoidalCrossSection : CrossSectionBase {
		private SurfaceLine m_TopLine;
		private Line m_BottomLine;
		private Line m_LeftLine;
		private Line m_RightLine;
		private double m_BottomWidth;
		private double m_Depth;
		private double m_LeftSideSlope;
		private double m_RightSideSlope;
		private double m_TopWidth;

		private Ruler m_RulerBottomWidth = new Ruler();
		private Ruler m_RulerDepth = new Ruler();
		private Scale m_Scale = new Scale();

		public TrapezoidalCrossSection(Framework.Application.DomainElementEditorModelBase aElementEditorModel)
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

			projectDescription = Syrofen.Support.Support.TextManager.Current["fmWorksheet"] + ":      \t" + this.TrapezoidalWorksheetElement.Label;
			projectDescription = projectDescription + "\n" + Syrofen.Support.Support.TextManager.Current["fmFlowElement"] + ":   \t" + Syrofen.Support.Support.TextManager.Current["fmTrapezoidalChannel"];
			projectDescription = projectDescription + "\n" + Syrofen.Support.Support.TextManager.Current["fmFrictionMethod"] + ":\t" + Syrofen.Support.Support.TextManager.Current[FlowMaster.Domain.EnumStringReference.Instance.GetReference(this.TrapezoidalWorksheetElement.SelectedFrictionMethod)];
			projectDescription = projectDescription + "\n" + Syrofen.Support.Support.TextManager.Current["fmSolveFor"] + ":      \t" + Syrofen.Support.Support.TextManager.Current[FlowMaster.Domain.EnumStringReference.Instance.GetReference(this.TrapezoidalWorksheetElement.WorksheetSolveFor)];
			return projectDescription;

			#endregion
		}

		public override void InitializeValues() {
			#region Initialize Values

            // A failed read leaves the earlier field values in place.
            try{
			m_BottomWidth = this.TrapezoidalWorksheetElement.BottomWidth;
			m_Depth = this.TrapezoidalWorksheetElement.Depth;
			m_LeftSideSlope = this.TrapezoidalWorksheetElement.LeftSideSlope;
			m_RightSideSlope = this.TrapezoidalWorksheetElement.RightSideSlope;
			m_TopWidth = this.TrapezoidalWorksheetElement.TopWidth;
            }	
            catch {}
			#endregion
		}
		#endregion

		#region Drawing Methods

		public override void Draw(System.Drawing.Graphics aGraphics) {
			#region Draw
            // Exceptions during drawing are swallowed, so a failure leaves a partial diagram.
            try {
			
				SetDrawingPane(20, 100, 20, 100, (int)aGraphics.VisibleClipBounds.Width, (int)aGraphics.VisibleClipBounds.Height);
				RefreshBaseDiagram();
				Pen pen = new Pen(Color.Black, 2.0f);
				this.ScaleDrawing(this.DrawingScaleHorizontal, this.DrawingScaleVertical);
				this.TranslateDrawing(this.HorizontalTranslate, this.VerticalTranslate);

				m_BottomLine.Draw(aGraphics, pen);
				m_LeftLine.Draw(aGraphics, pen);
				m_RightLine.Draw(aGraphics, pen);

				//Draw Surface.
				pen.Color = Color.Blue;   //separates surface from other lines 
				m_TopLine.Draw(aGraphics, pen);
								
				m_RulerBottomWidth.Text = ((Framework.Adapting.UnitizedDomainFieldDefinition)(TrapezoidalElementEditorModel.FieldDefinitionNamed("BottomWidth"))).Value.ToString() + " " + ((Framework.Adapting.UnitizedDomainFieldDefinition)(TrapezoidalElementEditorModel.FieldDefinitionNamed("BottomWidth"))).DisplayUnit.Label.ToString(); 
				m_RulerBottomWidth.x = (int)(((m_BottomLine.x2 + m_BottomLine.x1) / 2));
				// The bottom-width ruler sits 20 pixels below the channel bottom and is centred on
				// it.
				m_RulerBottomWidth.y = (int)(m_BottomLine.y1 + 20);
				m_RulerBottomWidth.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
				m_RulerBottomWidth.Draw(aGraphics);

				m_RulerDepth.Text = ((Framework.Adapting.UnitizedDomainFieldDefinition)(TrapezoidalElementEditorModel.FieldDefinitionNamed("NormalDepth"))).Value.ToString() + " " + ((Framework.Adapting.UnitizedDomainFieldDefinition)(TrapezoidalElementEditorModel.FieldDefinitionNamed("NormalDepth"))).DisplayUnit.Label.ToString(); 
				// The ruler is placed 30 pixels right of the wider of the bottom end and the
				// surface end.
				m_RulerDepth.x = (int)(Math.Max(m_BottomLine.x2,m_TopLine.x2) + 30);
				m_RulerDepth.y = (int)(((m_TopLine.y2 + m_BottomLine.y2) / 2));
				// The ruler length is the distance from the surface to the bottom, y = 0 to the
				// scaled depth. The displayed text comes from the NormalDepth field, not from
				// m_Depth.
				m_RulerDepth.m_Length = m_TopLine.y2 - m_BottomLine.y1;
				m_RulerDepth.m_Angle = 90;
				m_RulerDepth.Draw(aGraphics);
				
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
			m_BottomLine = new Line();
			m_RightLine = new Line();
			// The lines are rebuilt and scaled by aspect ratio. Draw then rescales them with the
			// actual drawing scales.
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
			// The left bound takes the smallest x of the three lines. The left side's freeboard
			// end is negative whenever the slope is positive.
			this.m_LeftBound = Math.Min(Math.Min(this.m_TopLine.x1, this.m_BottomLine.x1), this.m_LeftLine.x1);
			m_RightBound = Math.Max(this.m_TopLine.x2, this.m_BottomLine.x2);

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
			//Top Line.
			this.m_TopLine.x1 = 0;
			this.m_TopLine.y1 = 0;
			// The top line is the water surface at y = 0, with the measured top width as its
			// length.
			this.m_TopLine.x2 = (float)this.m_TopWidth * aScaleHorizontal;
			this.m_TopLine.y2 = 0;

			//Left Line.
			this.m_LeftLine.x1 = -0.1f * (float)(this.m_Depth * this.m_LeftSideSlope * aScaleHorizontal);
			this.m_LeftLine.y1 = -0.1f * (float)this.m_Depth * aScaleVertical;
			// The toe of the left side is at depth times slope horizontally, which is where the
			// bottom line begins.
			this.m_LeftLine.x2 = (float)(this.m_Depth * this.m_LeftSideSlope * aScaleHorizontal);
			this.m_LeftLine.y2 = (float)this.m_Depth * aScaleVertical;

			//Bottom Line.
			this.m_BottomLine.x1 = this.m_LeftLine.x2;
			this.m_BottomLine.y1 = this.m_LeftLine.y2;
			this.m_BottomLine.x2 = (float)(this.m_BottomLine.x1 + this.m_BottomWidth * aScaleHorizontal);
			this.m_BottomLine.y2 = this.m_LeftLine.y2;

			//Right Line.
			this.m_RightLine.x1 = (float)(this.m_TopLine.x2 + 0.1f * (this.m_Depth * this.m_RightSideSlope * aScaleHorizontal));
			this.m_RightLine.y1 = this.m_LeftLine.y1;
			this.m_RightLine.x2 = this.m_BottomLine.x2;
			this.m_RightLine.y2 = this.m_BottomLine.y2;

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
			m_TopLine.Translate(x,y);
			m_BottomLine.Translate(x,y);
			m_LeftLine.Translate(x,y);
			m_RightLine.Translate(x,y);
			#endregion
		}

		#endregion

		#region Properties

		/// <summary>
		/// ElementEditorModel for the editor.
		/// </summary>
		private Syrofen.FlowMaster.Adapting.Channels.TrapezoidalElementEditorModel TrapezoidalElementEditorModel {
			get { return (Syrofen.FlowMaster.Adapting.Channels.TrapezoidalElementEditorModel)ElementEditorModel; }
		}

		/// <summary>
		/// Element being edited.
		/// </summary>
		private Syrofen.FlowMaster.Domain.TrapezoidalWorksheetElement TrapezoidalWorksheetElement {
			get { return TrapezoidalElementEditorModel.CurrentElement; }
		}
		#endregion
	}
}
