/*
 * Draws a gutter cross-section: a vertical curb face, the gutter bottom, a road cross-slope line
 * when the spread is wider than the gutter, the water surface, rulers for depth and spread, and a
 * scale bar. InitializeValues copies the dimensions from the gutter worksheet element. Draw sets
 * the pane from the visible clip, rebuilds the geometry through RefreshBaseDiagram and this
 * class's ScaleDrawing, fits it to the pane, shifts it, and then draws. Drawing y grows downward,
 * with the water surface at 0 and the curb bottom at the depth.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.Channels;

namespace Syrofen.FlowMaster.Forms.Drawing
{
	public class GutterCrossSection : CrossSectionBase
    {
        SurfaceLine m_TopLine = null;
        Line m_LeftLine = null;
        Line m_GutterLine = null;
        Line m_RoadLine = null;
        double m_Depth = 0;
        double m_GutterWidth = 0;
        double m_Spread = 0;
        double m_GutterSlope = 0;
        double m_RoadSlope = 0;
        
		Ruler m_RulerDepth = new Ruler();
        Ruler m_RulerSpread = new Ruler();
        Ruler m_RulerGutterWidth = new Ruler();
        Scale m_Scale = new Scale();

        public GutterCrossSection( DomainElementEditorModelBase aElementEditorModel ) : base( aElementEditorModel )
        {
            this.InitializeValues();
        }

        /// <summary>
        /// Three lines of localized label, tab and value: worksheet, flow element and the solve-for
        /// choice.
        /// </summary>
        public override string GenerateProjectDescription()
        {
            // Project information
            String information = TextManager.Current[ "fmWorksheet" ] + ":\t" + GutterWorksheetElement.Label;
            information += "\n" + TextManager.Current[ "fmFlowElement" ] + ":\t" + TextManager.Current[ "fmGutter" ];
            information += "\n" + TextManager.Current[ "fmSolveFor" ] + ":      \t" + TextManager.Current[ EnumStringReference.Instance.GetReference( GutterWorksheetElement.WorksheetSolveFor ) ];

            return information;
        }

        /// <summary>
        /// Values read before an exception keep their new values; later ones keep their previous
        /// values, zero at first. The failure itself is ignored.
        /// </summary>
        public override void InitializeValues()
        {
            try
            {
                m_Depth = GutterWorksheetElement.Depth;
                m_GutterWidth = GutterWorksheetElement.GutterWidth;
                m_Spread = GutterWorksheetElement.Spread;
                m_GutterSlope = GutterWorksheetElement.GutterCrossSlope;
                m_RoadSlope =  GutterWorksheetElement.RoadCrossSlope;
            }
            catch ( Exception )
            {
                return;
            }
        }

        public override void Draw( Graphics aGraphics )
        {
            try
            {
                // Margins of 20 at the top and left and 100 at the bottom and right, over the
                // visible clip size.
                this.SetDrawingPane( 20, 100, 20, 100, ( int )aGraphics.VisibleClipBounds.Width, ( int )aGraphics.VisibleClipBounds.Height );
                this.RefreshBaseDiagram();
                Pen dPen = new Pen( Color.Black, 2 );
                // Both scale arguments are read from the geometry built by RefreshBaseDiagram
                // before ScaleDrawing applies them.
                this.ScaleDrawing( this.DrawingScaleHorizontal, this.DrawingScaleVertical );
                this.TranslateDrawing( this.HorizontalTranslate, this.VerticalTranslate );
                
                m_LeftLine.Draw( aGraphics, dPen );
                m_GutterLine.Draw( aGraphics, dPen );
                // The road line only gets coordinates in ScaleDrawing's wide-spread branch, so it
                // is drawn only in that case.
                if ( m_GutterWidth < m_Spread )
                {
                    m_RoadLine.Draw( aGraphics, dPen );
                }
                dPen.Color = Color.Blue;
                m_TopLine.Draw( aGraphics, dPen );
                
                m_RulerDepth.Text = GutterElementEditorModel.FieldDefinitionNamed( "Depth" ).Value.ToString() + " " + GutterElementEditorModel.FieldDefinitionNamed( "Depth" ).DisplayUnit.Label.ToString();
                // The vertical depth ruler sits 30 pixels right of the rightmost end, centred
                // between the water surface and the curb bottom. Its length comes out negative,
                // which only swaps which end Ruler.Draw computes first.
                m_RulerDepth.x = ( int )( Math.Max( m_RoadLine.x2, m_GutterLine.x2 ) + 30 );
                m_RulerDepth.y = ( int )( ( m_TopLine.y2 + m_LeftLine.y2 ) / 2 );
                m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
                m_RulerDepth.m_Angle = 90;
                m_RulerDepth.Draw( aGraphics );
                
                m_RulerSpread.Text = GutterElementEditorModel.FieldDefinitionNamed( "Spread" ).Value.ToString() + " " + this.GutterElementEditorModel.FieldDefinitionNamed( "Spread" ).DisplayUnit.Label.ToString();
                // The horizontal spread ruler sits 20 pixels below the curb bottom and spans the
                // water surface.
                m_RulerSpread.x = ( int )( ( m_TopLine.x1 + m_TopLine.x2 ) / 2 );
                m_RulerSpread.y = ( int )( m_LeftLine.y2 + 20 );
                m_RulerSpread.m_Length = m_TopLine.x2 - m_TopLine.x1;
                m_RulerSpread.Draw( aGraphics );

                m_Scale.x = ( int )aGraphics.VisibleClipBounds.Width - 50;
                m_Scale.y = ( int )aGraphics.VisibleClipBounds.Height - 70;
                m_Scale.m_AspectRatio = this.m_AspectRatio;
                m_Scale.Draw( aGraphics );
            }
            catch ( Exception )
            {
                return;
            }
        }

        public override void RefreshBaseDiagram()
        {
            m_TopLine = new SurfaceLine();
            m_LeftLine = new Line();
            m_GutterLine = new Line();
            m_RoadLine = new Line();
            // The horizontal unit is widened by AspectRatio, and the vertical unit is left at 1.
            this.ScaleDrawing( this.AspectRatio, 1 );
        }

        public override void RefreshBoundingBox()
        {
            m_TopBound = m_LeftLine.y1;
            m_BottomBound = m_LeftLine.y2;
            m_LeftBound = m_LeftLine.x1;
            // The right bound is whichever of the gutter and road lines reaches farther.
            m_RightBound = Math.Max( m_RoadLine.x2, m_GutterLine.x2 );
        }

        /// <summary>
        /// The curb runs from 10 % of the depth above the surface down to the depth. Gutter and
        /// road climb to curb-top height by running past the water edge by 0.1 * depth / slope.
        /// Example at unit scale: depth 0.2, gutter width 2, gutter slope 0.05, road slope 0.02,
        /// spread 7. The gutter runs (0, 0.2) to (2, 0.1), and the road runs (2, 0.1) to (7 + 0.02
        /// / 0.02 = 8, -0.02).
        /// </summary>
        void ScaleDrawing( float aScaleHorizontal, float aScaleVertical )
        {
            m_LeftLine.x1 = 0;
            m_LeftLine.y1 = ( float )( -0.1 * m_Depth * aScaleVertical );
            m_LeftLine.x2 = 0;
            m_LeftLine.y2 = ( float )( m_Depth * aScaleVertical );

            m_TopLine.x1 = 0;
            m_TopLine.y1 = 0;
            m_TopLine.x2 = ( float )( m_Spread * aScaleHorizontal );
            m_TopLine.y2 = 0;

            // When the spread fits in the gutter, only the gutter line is built, and the road line
            // keeps its zero coordinates.
            if ( m_Spread <= m_GutterWidth )
            {
                m_GutterLine.x1 = m_LeftLine.x2;
                m_GutterLine.y1 = m_LeftLine.y2;
                m_GutterLine.x2 = ( float )( 0.1 * m_Depth / m_GutterSlope * aScaleHorizontal + m_TopLine.x2 );
                m_GutterLine.y2 = m_LeftLine.y1;
            }
            else
            {
                m_GutterLine.x1 = m_LeftLine.x2;
                m_GutterLine.y1 = m_LeftLine.y2;
                m_GutterLine.x2 = ( float )( m_GutterWidth * aScaleHorizontal );
                m_GutterLine.y2 = ( float )( ( m_Depth - m_GutterWidth * m_GutterSlope ) * aScaleVertical );
                m_RoadLine.x1 = m_GutterLine.x2;
                m_RoadLine.y1 = m_GutterLine.y2;
                m_RoadLine.x2 = ( float )( 0.1 * m_Depth / m_RoadSlope * aScaleHorizontal + m_TopLine.x2 );
                m_RoadLine.y2 = m_LeftLine.y1;
            }
        }

        /// <summary>
        /// Moves all four lines in place by the same offset.
        /// </summary>
        void TranslateDrawing( float x, float y )
        {
            m_TopLine.Translate( x, y );
            m_LeftLine.Translate( x, y );
            m_GutterLine.Translate( x, y );
            m_RoadLine.Translate( x, y );
        }

        private GutterElementEditorModel GutterElementEditorModel
        {
            // Throws InvalidCastException if the editor model is not a GutterElementEditorModel.
            get { return ( GutterElementEditorModel )ElementEditorModel; }
        }

        private GutterWorksheetElement GutterWorksheetElement
        {
            get { return GutterElementEditorModel.CurrentElement; }
        }
    }
}
