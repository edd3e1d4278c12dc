/*
 * Draws a rectangular orifice cross-section: black left, right and bottom walls, a blue top line,
 * width and height rulers and a scale indicator, plus a localized three-line description.
 * InitializeValues runs from the constructor and copies the opening height and width from the
 * current worksheet element. Each Draw rebuilds the lines, lays them out with the base class's
 * drawing scales, shifts them by its translation and paints them. The geometry therefore reflects
 * the values captured at the last InitializeValues, while the ruler labels read the editor model's
 * field definitions at each draw.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Adapting.Orifices;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class RectangularOrificeCrossSection : CrossSectionBase
	{
		#region Class Variables

		//---Drawing---//
		SurfaceLine m_TopLine;
		Line		m_BottomLine;
		Line		m_LeftLine;
		Line		m_RightLine;
		/// <summary>
		/// Opening dimensions in the element's units; ScaleDrawing multiplies them by the
		/// horizontal and vertical factors to get drawing coordinates.
		/// </summary>
		double		m_OpeningHeight;
		double		m_OpeningWidth;
		Ruler		m_RulerOpeningWidth  = new Ruler();
		Ruler		m_RulerOpeningHeight = new Ruler();
		Scale		m_Scale              = new Scale();
		#endregion

		#region Constructors

		public RectangularOrificeCrossSection( DomainElementEditorModelBase aElementEditorModel ) : base( aElementEditorModel )
		{
			InitializeValues();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Builds three lines joined by "\n", each made of a localized label, a colon, a tab and a
		/// value. The solve-for value maps the element's enum to a text key through
		/// EnumStringReference before the lookup.
		/// </summary>
		public override string GenerateProjectDescription()
		{
			string lProjectDescription;

			//--Worksheet Label--//
			lProjectDescription = Syrofen.Support.Support.TextManager.Current["fmWorksheet"] + ":\t" + RectangularOrificeWorksheetElement.Label;

			//--Element Type--//
			lProjectDescription += "\n" + Syrofen.Support.Support.TextManager.Current["fmFlowElement"]  + ":\t" + Syrofen.Support.Support.TextManager.Current["fmRectangularOrifice"];

			//--Solve For--//
			lProjectDescription += "\n" + Syrofen.Support.Support.TextManager.Current["fmSolveFor"] + ":      \t" + Syrofen.Support.Support.TextManager.Current[EnumStringReference.Instance.GetReference(RectangularOrificeWorksheetElement.WorksheetSolveFor)];
			return lProjectDescription;
		}

		public override void InitializeValues()
		{
			// Any exception is swallowed, leaving earlier values in the fields that were not yet
			// assigned.
			try
			{
				m_OpeningHeight       = RectangularOrificeWorksheetElement.OpeningHeight;
				m_OpeningWidth        = RectangularOrificeWorksheetElement.OpeningWidth;
			}
			catch( Exception newExp )
			{
			}
		}

		public override void Draw( Graphics aGraphics )
		{
			try
			{
				this.SetDrawingPane( 20, 100, 20, 100, (int) aGraphics.VisibleClipBounds.Width, (int) aGraphics.VisibleClipBounds.Height );
				// RefreshBaseDiagram recreates the lines and lays them out at AspectRatio by 1.
				// The ScaleDrawing call below then overwrites those coordinates with
				// DrawingScaleHorizontal and DrawingScaleVertical.
				RefreshBaseDiagram();

				Pen lBlackPen = new Pen( Color.Black, (float) 2.0 );

				this.ScaleDrawing( DrawingScaleHorizontal, DrawingScaleVertical );
				this.TranslateDrawing( HorizontalTranslate, VerticalTranslate );

				m_BottomLine.Draw( aGraphics, lBlackPen );
				m_LeftLine.Draw( aGraphics, lBlackPen );
				m_RightLine.Draw( aGraphics, lBlackPen );
				// The same pen is recoloured, so the walls stay black and the top line is drawn
				// blue.
				lBlackPen.Color = Color.Blue;

				m_TopLine.Draw( aGraphics, lBlackPen );
				m_RulerOpeningWidth.Text = ((UnitizedDomainFieldDefinition)RectangularOrificeElementEditorModel.FieldDefinitionNamed( "OpeningWidth" )).Value.ToString() 
					+ " " + ((UnitizedDomainFieldDefinition)RectangularOrificeElementEditorModel.FieldDefinitionNamed( "OpeningWidth" )).DisplayUnit.Label.ToString();
				// The width ruler is centred under the bottom line, 20 units below it, and spans
				// the bottom line's full length.
				m_RulerOpeningWidth.x = 
					(int)( ( m_BottomLine.x2 + m_BottomLine.x1 ) / 2.0 );
				m_RulerOpeningWidth.y = (int) ( m_BottomLine.y1 + 20 );
				m_RulerOpeningWidth.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
				m_RulerOpeningWidth.Draw( aGraphics );
				
				m_RulerOpeningHeight.Text = ((UnitizedDomainFieldDefinition)RectangularOrificeElementEditorModel.FieldDefinitionNamed( "OpeningHeight" )).Value.ToString() 
					+ " " + ((UnitizedDomainFieldDefinition)RectangularOrificeElementEditorModel.FieldDefinitionNamed( "OpeningHeight" )).DisplayUnit.Label.ToString();
				// The height ruler stands vertical (angle 90), 30 units right of the top line's
				// end and centred between top and bottom. Its length, top y minus bottom y, is
				// negative because the bottom lies at larger y.
				m_RulerOpeningHeight.x = (int) ( m_TopLine.x2 + 30 );
				m_RulerOpeningHeight.y = 
					(int)( ( m_TopLine.y2 + m_BottomLine.y2 ) / 2.0 );
				m_RulerOpeningHeight.m_Length = m_TopLine.y2 - m_BottomLine.y1;
				m_RulerOpeningHeight.m_Angle = 90;
				m_RulerOpeningHeight.Draw( aGraphics );

				// The scale indicator is pinned 50 units from the right and 70 from the bottom of
				// the visible area, whatever the translation is.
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
			m_TopLine = new SurfaceLine();
			m_BottomLine = new Line();
			m_LeftLine = new Line();
			m_RightLine = new Line();

			ScaleDrawing( AspectRatio, 1f);
		}

        public override void RefreshBoundingBox()
        {
            // The top bound comes from the wall top, which sits above the top line, so the box
            // takes in the 10% wall extension.
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_TopLine.x1;
            m_RightBound = m_TopLine.x2; 
        }

		/// <summary>
		/// Lays out the shape with its top-left corner at the origin and y growing downward. The
		/// top line sits at y 0, the bottom at height times the vertical scale, and both walls rise
		/// 10% of the scaled height above the top. Example: width 2, height 1 and both scales 100
		/// give a top line from (0,0) to (200,0), a bottom at y 100 and walls from y -10 to 100.
		/// </summary>
		private void ScaleDrawing( float aScaleHorizontal, float aScaleVertical )
		{
			m_TopLine.x1 = 0;
			m_TopLine.y1 = 0;
			m_TopLine.x2 = (float) ( m_OpeningWidth  *  aScaleHorizontal ); 
			m_TopLine.y2 = 0;
			m_BottomLine.x1 = 0;
			m_BottomLine.y1 = (float) ( m_OpeningHeight * aScaleVertical );
			m_BottomLine.x2 = (float) ( m_OpeningWidth * aScaleHorizontal );
			m_BottomLine.y2 = m_BottomLine.y1;

			m_LeftLine.x1 = 0;
			m_LeftLine.y1 = (float)-.1 * (float)( m_OpeningHeight * aScaleVertical );
			m_LeftLine.x2 = 0;
			m_LeftLine.y2 = m_BottomLine.y1;

			m_RightLine.x1 = (float)( m_OpeningWidth  * aScaleHorizontal );
			m_RightLine.y1 = m_LeftLine.y1;
			m_RightLine.x2 = m_RightLine.x1;
			m_RightLine.y2 = m_BottomLine.y2;
		}

		/// <summary>
		/// Moves all four lines by the same offset, so their layout relative to each other holds.
		/// It must run after ScaleDrawing, which writes absolute coordinates.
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

		RectangularOrificeElementEditorModel RectangularOrificeElementEditorModel
		{
			get { return (RectangularOrificeElementEditorModel)ElementEditorModel; }
		}

		/// <summary>
		/// The element always comes from the editor model, so it follows whichever element the
		/// model currently holds.
		/// </summary>
		RectangularOrificeWorksheetElement RectangularOrificeWorksheetElement
		{
			get { return RectangularOrificeElementEditorModel.CurrentElement; }
		}
		#endregion
    }
}
