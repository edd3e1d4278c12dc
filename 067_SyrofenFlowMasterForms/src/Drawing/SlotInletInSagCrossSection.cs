/*
 * Draws the cross-section of a slot inlet in a sag. A vertical black line marks the depth, a blue
 * top line spans the spread, and a sloped gutter line runs from the bottom. When the spread
 * exceeds the gutter width, a second, flatter road line continues the gutter line.
 * InitializeValues, called by the constructor, copies depth, gutter width, spread and both cross
 * slopes from the current worksheet element. Draw rebuilds and scales the lines, shifts them,
 * paints them and adds depth and spread rulers and a scale indicator.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;
using Syrofen.FlowMaster.Adapting.Inlets;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class SlotInletInSagCrossSection : CrossSectionBase
	{
		#region Class Variables

		//---Drawing---//
		SurfaceLine m_TopLine;
		Line m_LeftLine;
		Line m_SlotInletInSagLine;
		Line m_RoadLine;
		double m_Depth;
		double m_GutterWidth;
		double m_Spread;
		/// <summary>
		/// The gutter cross slope, used as rise per unit run; the road cross slope below plays the
		/// same part past the gutter.
		/// </summary>
		double m_Slope;
		double m_RoadSlope;

		Ruler m_RulerDepth = new Ruler();
		Ruler m_RulerSpread = new Ruler();
		Ruler m_RulerGutterWidth = new Ruler();
		Scale m_Scale = new Scale();
		#endregion

		#region Constructors

		public SlotInletInSagCrossSection( DomainElementEditorModelBase aElementEditorModel ) : base( aElementEditorModel )
		{
			InitializeValues();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Produces the worksheet label, the flow element name and the localized solve-for choice,
		/// one per line.
		/// </summary>
		public override string GenerateProjectDescription()
		{
			string lProjectDescription;

			//--Worksheet Label--//
			lProjectDescription = Syrofen.Support.Support.TextManager.Current["fmWorksheet"] + ":	" + SlotInletInSagWorksheetElement.Label;
			//--Element Type--//
            lProjectDescription += "\n" + Syrofen.Support.Support.TextManager.Current["fmFlowElement"] + ":	" + Syrofen.Support.Support.TextManager.Current["fmSlotInletInSag"];
			//--Solve For--//
			lProjectDescription += "\n" + Syrofen.Support.Support.TextManager.Current["fmSolveFor"] + ":      \t" + Syrofen.Support.Support.TextManager.Current[EnumStringReference.Instance.GetReference(SlotInletInSagWorksheetElement.WorksheetSolveFor)];

			return lProjectDescription;
		}

		public override void InitializeValues()
		{
			// Any exception is swallowed, so fields read after a failing one keep their previous
			// values.
			try
			{
				m_Depth       = SlotInletInSagWorksheetElement.Depth;
				m_GutterWidth = SlotInletInSagWorksheetElement.GutterWidth;
				m_Spread      = SlotInletInSagWorksheetElement.Spread;
				m_Slope       = SlotInletInSagWorksheetElement.GutterCrossSlope;
				m_RoadSlope   = SlotInletInSagWorksheetElement.RoadCrossSlope;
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
				// RefreshBaseDiagram recreates all four lines and lays them out at AspectRatio by
				// 1. The ScaleDrawing call that follows redoes that with the real drawing scales.
				RefreshBaseDiagram();

				Pen lBlackPen = new Pen( Color.Black, (float) 2.0 );

				this.ScaleDrawing( DrawingScaleHorizontal, DrawingScaleVertical );
				this.TranslateDrawing( HorizontalTranslate, VerticalTranslate );

				m_LeftLine.Draw( aGraphics, lBlackPen );
				m_SlotInletInSagLine.Draw( aGraphics, lBlackPen );

				// The road line is drawn only in the case where ScaleDrawing laid it out, which is
				// when the spread is greater than the gutter width.
				if ( m_GutterWidth < m_Spread )
					m_RoadLine.Draw( aGraphics, lBlackPen );

				lBlackPen.Color = Color.Blue;

				m_TopLine.Draw( aGraphics, lBlackPen );
				m_RulerDepth.Text = ((UnitizedDomainFieldDefinition)SlotInletInSagElementEditorModel.FieldDefinitionNamed("Depth")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)SlotInletInSagElementEditorModel.FieldDefinitionNamed("Depth")).DisplayUnit.Label.ToString();
				// The depth ruler stands 30 units right of whichever sloped line reaches farther,
				// at 90 degrees and halfway down the left line. Its length, top y minus bottom y,
				// is negative.
				m_RulerDepth.x = (int) ( Math.Max( m_RoadLine.x2, m_SlotInletInSagLine.x2 ) + 30 );
				m_RulerDepth.y = (int)( ( m_TopLine.y2 + m_LeftLine.y2 ) / 2.0 );
				m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
				m_RulerDepth.m_Angle = 90;
				m_RulerDepth.Draw( aGraphics );
				
				m_RulerSpread.Text = ((UnitizedDomainFieldDefinition)SlotInletInSagElementEditorModel.FieldDefinitionNamed("Spread")).Value.ToString() + " " + ((UnitizedDomainFieldDefinition)SlotInletInSagElementEditorModel.FieldDefinitionNamed("Spread")).DisplayUnit.Label.ToString();
				// The spread ruler is centred on the top line, 20 units below the bottom of the
				// left line, and as long as the top line.
				m_RulerSpread.x = (int)( ( m_TopLine.x1 + m_TopLine.x2 ) / 2.0 );
				m_RulerSpread.y = (int)( m_LeftLine.y2 + 20 );
				m_RulerSpread.m_Length = m_TopLine.x2 - m_TopLine.x1;
				m_RulerSpread.Draw( aGraphics );
				
				// The scale indicator uses only the visible clip size, 50 units from the right and
				// 70 from the bottom.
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
			m_LeftLine = new Line();
			m_SlotInletInSagLine = new Line();
			m_RoadLine = new Line();

			ScaleDrawing( AspectRatio, 1f);
		}

        public override void RefreshBoundingBox()
        {
            // The right bound is the farther end of the road or gutter line, since either may be
            // the rightmost point.
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_LeftLine.x1;
            m_RightBound = Math.Max( m_RoadLine.x2, m_SlotInletInSagLine.x2 );
        }

		/// <summary>
		/// The left line runs from 10% of the scaled depth above the top line down to the scaled
		/// depth. The blue top line spans the scaled spread at y 0.
		/// </summary>
		private void ScaleDrawing( float aScaleHorizontal, float aScaleVertical )
		{
			m_LeftLine.x1 = 0;
			m_LeftLine.y1 = (float)-.1 * (float)( m_Depth  *  aScaleVertical );
			m_LeftLine.x2 = 0;
			m_LeftLine.y2 = (float) ( m_Depth * aScaleVertical );
			m_TopLine.x1 = 0;
			m_TopLine.y1 = 0;
			m_TopLine.x2 = (float)( m_Spread * aScaleHorizontal );
			m_TopLine.y2 = 0;

			// When the spread fits within the gutter, one line climbs from the bottom at the
			// gutter slope to the wall-top level. It extends past the spread by 0.1 times depth
			// divided by slope.
			if( m_Spread <= m_GutterWidth )
			{
				m_SlotInletInSagLine.x1 = m_LeftLine.x2;
				m_SlotInletInSagLine.y1 = m_LeftLine.y2;
				m_SlotInletInSagLine.x2 = (float)( 0.1 * m_Depth / m_Slope * aScaleHorizontal + m_TopLine.x2 );
				m_SlotInletInSagLine.y2 = m_LeftLine.y1;
			}
			else
			{
				// Otherwise the gutter line rises by width times slope, and the road line
				// continues at the road slope. Example: depth 0.5, gutter width 2, spread 6, slope
				// 0.05, road slope 0.02, both scales 100 give a gutter from (0,50) to (200,40) and
				// a road from (200,40) to (850,-5).
				m_SlotInletInSagLine.x1 = m_LeftLine.x2;
				m_SlotInletInSagLine.y1 = m_LeftLine.y2;
				m_SlotInletInSagLine.x2 = (float)m_GutterWidth*aScaleHorizontal;
				m_SlotInletInSagLine.y2 = (float)( m_Depth - m_GutterWidth * m_Slope ) * aScaleVertical;
				m_RoadLine.x1 = m_SlotInletInSagLine.x2;
				m_RoadLine.y1 = m_SlotInletInSagLine.y2;
				m_RoadLine.x2 = (float)( 0.1 * m_Depth / m_RoadSlope * aScaleHorizontal + m_TopLine.x2);
				m_RoadLine.y2 = m_LeftLine.y1;
			}
		}

		/// <summary>
		/// All lines move by the same offset, including a road line that was not laid out, so
		/// relative positions hold.
		/// </summary>
		private void TranslateDrawing( float x, float y )
		{          
			//translate the top line by X and Y
			m_TopLine.Translate( x, y );

			//translate the left line by X and Y
			m_LeftLine.Translate( x, y );

			//translate the slot curb line by X and Y
			m_SlotInletInSagLine.Translate( x, y );

			//translate the road cross slope line if drawn by X and Y
			m_RoadLine.Translate( x, y );
		}

		#endregion

		#region Properties

		SlotInletInSagElementEditorModel SlotInletInSagElementEditorModel
		{
			// An editor model of any other type makes this cast throw InvalidCastException.
			get { return (SlotInletInSagElementEditorModel)ElementEditorModel; }
		}

		SlotInletInSagWorksheetElement SlotInletInSagWorksheetElement
		{
			get { return SlotInletInSagElementEditorModel.CurrentElement; }
		}
		#endregion
    }
}
