/*
 * Draws a rectangular weir cross-section from its crest length and headwater height above the
 * crest. The shape is a rectangle with black side and bottom lines and a blue top line, with
 * rulers for both dimensions and a scale indicator, plus a localized description. The constructor
 * captures both dimensions from the current worksheet element through InitializeValues. Each Draw
 * rebuilds and rescales the lines before painting, while the ruler text is read from the editor
 * model's field definitions with their display units.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class RectangularWeirCrossSection : CrossSectionBase
	{
		#region Class Variables

		//---Drawing---//
		SurfaceLine m_TopLine;
		Line		m_BottomLine;
		Line		m_LeftLine;
		Line		m_RightLine;
		/// <summary>
		/// Crest length sets the horizontal extent and headwater height the vertical extent of the
		/// drawn rectangle.
		/// </summary>
		double		m_CrestLength;
		double		m_HeadwaterHeightAboveCrest;
		Ruler		m_RulerCrestLength = new Ruler();
		Ruler		m_RulerHeadwaterHeightAboveCrest = new Ruler();
		Scale		m_Scale = new Scale();
		#endregion

		#region Constructors

		public RectangularWeirCrossSection( DomainElementEditorModelBase aElementEditorModel )  : base( aElementEditorModel )
		{
			InitializeValues();
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Each of the three lines pairs a localized label with a value; the solve-for enum is
		/// turned into a text key by EnumStringReference and then localized.
		/// </summary>
		public override string GenerateProjectDescription()
		{
			string lProjectDescription;

			//--Worksheet Label--//
			lProjectDescription = Syrofen.Support.Support.TextManager.Current["fmWorksheet"] + ":      \t" + RectangularWeirWorksheetElement.Label;

			//--Element Type--//
			lProjectDescription += "\n" + Syrofen.Support.Support.TextManager.Current["fmFlowElement"]  + ":   \t" + Syrofen.Support.Support.TextManager.Current["fmRectangularWeir"];

			//--Solve For--//
			lProjectDescription += "\n" + Syrofen.Support.Support.TextManager.Current["fmSolveFor"] + ":      \t" + Syrofen.Support.Support.TextManager.Current[EnumStringReference.Instance.GetReference(RectangularWeirWorksheetElement.WorksheetSolveFor)];
			return lProjectDescription;
		}

		public override void InitializeValues()
		{
			// Any exception is swallowed, so a failed read leaves the previous value in that field
			// and in any field after it.
			try
			{
				m_CrestLength               = RectangularWeirWorksheetElement.CrestLength;
				m_HeadwaterHeightAboveCrest = RectangularWeirWorksheetElement.HeadwaterHeightAboveCrest;
			}
			catch( Exception newExp )
			{
			}
		}

		#endregion

		#region Methods

		public override void Draw( Graphics aGraphics )
		{
			try
			{
				this.SetDrawingPane( 20, 100, 20, 100, (int) aGraphics.VisibleClipBounds.Width, (int) aGraphics.VisibleClipBounds.Height );
				// Rebuilds the lines at AspectRatio by 1. ScaleDrawing then lays them out again
				// with the base class's current drawing scales, and TranslateDrawing positions
				// them in the pane.
				RefreshBaseDiagram();

				Pen lBlackPen = new Pen( Color.Black, (float) 2.0 );

				this.ScaleDrawing( DrawingScaleHorizontal, DrawingScaleVertical );
				this.TranslateDrawing( HorizontalTranslate, VerticalTranslate );

				m_BottomLine.Draw( aGraphics, lBlackPen );
				m_LeftLine.Draw( aGraphics, lBlackPen );
				m_RightLine.Draw( aGraphics, lBlackPen );
				// The pen switches to blue after the three walls, so only the top line is blue.
				lBlackPen.Color = Color.Blue;

				m_TopLine.Draw( aGraphics, lBlackPen );
				m_RulerCrestLength.Text = ((UnitizedDomainFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "CrestLength" )).Value.ToString() 
					+ " " + ((UnitizedDomainFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "CrestLength" )).DisplayUnit.Label.ToString();
				// The crest length ruler is centred on the bottom line, 20 units below it, and as
				// long as the bottom line.
				m_RulerCrestLength.x = 
					(int)( ( m_BottomLine.x2 + m_BottomLine.x1 ) / 2.0 );
				m_RulerCrestLength.y = (int) ( m_BottomLine.y1 + 20 );
				m_RulerCrestLength.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
				m_RulerCrestLength.Draw( aGraphics );
				
				m_RulerHeadwaterHeightAboveCrest.Text = ((UnitizedDomainFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "HeadwaterHeightAboveCrest" )).Value.ToString() 
					+ " " + ((UnitizedDomainFieldDefinition)RectangularWeirElementEditorModel.FieldDefinitionNamed( "HeadwaterHeightAboveCrest" )).DisplayUnit.Label.ToString();
				// The height ruler is turned 90 degrees and placed 30 units past the top line's
				// right end, halfway between top and bottom. Its length is top y minus bottom y,
				// which is negative in these downward-growing coordinates.
				m_RulerHeadwaterHeightAboveCrest.x = (int) ( m_TopLine.x2 + 30 );
				m_RulerHeadwaterHeightAboveCrest.y = 
					(int)( ( m_TopLine.y2 + m_BottomLine.y2 ) / 2.0 );
				m_RulerHeadwaterHeightAboveCrest.m_Length = m_TopLine.y2 - m_BottomLine.y1;
				m_RulerHeadwaterHeightAboveCrest.m_Angle = 90;
				m_RulerHeadwaterHeightAboveCrest.Draw( aGraphics );

				// The scale indicator is placed from the visible clip size alone, 50 units in from
				// the right and 70 up from the bottom.
				m_Scale.x = (int)aGraphics.VisibleClipBounds.Width - 50;
				m_Scale.y = (int)aGraphics.VisibleClipBounds.Height - 70;
				m_Scale.m_AspectRatio = m_AspectRatio;
				m_Scale.Draw( aGraphics );
			}
			catch( Exception newExp )
			{
			}
		}

		public override void RefreshBaseDiagram()
		{
			// Fresh line objects are made on each refresh, so nothing from an earlier layout
			// carries over.
			m_TopLine = new SurfaceLine();
			m_BottomLine = new Line();
			m_LeftLine = new Line();
			m_RightLine = new Line();

			ScaleDrawing( AspectRatio, 1f);
		}

        public override void RefreshBoundingBox()
        {
            // The vertical bounds follow the left wall, which runs from 10% above the top line
            // down to the bottom; the horizontal bounds follow the top line.
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_TopLine.x1;
            m_RightBound = m_TopLine.x2; 
        }

		/// <summary>
		/// Places the top line at y 0 and the bottom at the scaled headwater height, with walls
		/// rising 10% of that height above the top. The values are cast to float before
		/// multiplying, so the arithmetic is done in float. Example: crest length 3, head 0.5,
		/// scales 50 and 200 give a top line from 0 to 150, a bottom at y 100 and walls from y -10
		/// to 100.
		/// </summary>
		private void ScaleDrawing( float aScaleHorizontal, float aScaleVertical )
		{
			m_TopLine.x1 = 0;
			m_TopLine.y1 = 0;
			m_TopLine.x2 = (float)m_CrestLength * aScaleHorizontal; 
			m_TopLine.y2 = 0;
			m_BottomLine.x1 = 0;
			// The bottom y here is scaled by the vertical factor, as the wall tops are.
			m_BottomLine.y1 = (float)m_HeadwaterHeightAboveCrest  * aScaleVertical;
			m_BottomLine.x2 = (float)m_CrestLength * aScaleHorizontal;
			m_BottomLine.y2 = m_BottomLine.y1;

			m_LeftLine.x1 = 0;
			m_LeftLine.y1 = (float)-.1 * (float)m_HeadwaterHeightAboveCrest  * aScaleVertical;
			m_LeftLine.x2 = 0;
			m_LeftLine.y2 = m_BottomLine.y1;

			m_RightLine.x1 = (float)m_CrestLength * aScaleHorizontal;
			m_RightLine.y1 = m_LeftLine.y1;
			m_RightLine.x2 = m_RightLine.x1;
			m_RightLine.y2 = m_BottomLine.y2;
		}

		/// <summary>
		/// Applies one offset to every line; it only keeps a correct layout when it runs after
		/// ScaleDrawing has reset the coordinates.
		/// </summary>
		private void TranslateDrawing( float x, float y )
		{          
			//translate the top line by X and Y
			m_TopLine.Translate( x, y );

			//translate the bottom line by X and Y
			m_BottomLine.Translate( x, y );

			//translate the left line by X and Y
			m_LeftLine.Translate( x, y );

			//translate the right line by X and Y
			m_RightLine.Translate( x, y );
		}

		#endregion

		#region Properties

		RectangularWeirElementEditorModel RectangularWeirElementEditorModel
		{
			// An editor model of another type makes this cast throw InvalidCastException.
			get { return (RectangularWeirElementEditorModel)ElementEditorModel; }
		}

		RectangularWeirWorksheetElement RectangularWeirWorksheetElement
		{
			get { return RectangularWeirElementEditorModel.CurrentElement; }
		}
		#endregion
    }
}
