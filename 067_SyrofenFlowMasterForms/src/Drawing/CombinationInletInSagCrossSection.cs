/*
 * Draws a combination inlet in a sag as a road-edge cross-section: a vertical curb, a gutter
 * slope, an optional road slope beyond it and the blue water surface across the spread. It adds
 * rulers for depth and spread and a scale marker. The constructor runs InitializeValues, which
 * copies the depth, gutter width, spread and both cross slopes. Draw rebuilds the lines, lays them
 * out, rescales and translates them, then paints. In both ScaleDrawing and Draw, whether the
 * spread exceeds the gutter width decides whether the road line is used.
 */
using System;
using System.Drawing;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.FlowMaster.Adapting.Inlets;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.Inlets;

namespace Syrofen.FlowMaster.Forms.Drawing
{
   #region Classes

   public class CombinationInletInSagCrossSection : CrossSectionBase
   {
      #region Fields

      SurfaceLine m_TopLine;
      Line m_LeftLine;
      Line m_CombinationInletInSagLine;
      Line m_RoadLine;

      double m_Depth;
      double m_GutterWidth;
      double m_Spread;
      double m_Slope;
      double m_RoadSlope;

      Ruler m_RulerDepth = new Ruler( );
      Ruler m_RulerSpread = new Ruler( );
      Ruler m_RulerGutterWidth = new Ruler( );

      Scale m_Scale = new Scale( );

      #endregion Fields

      #region Constructors

      public CombinationInletInSagCrossSection( DomainElementEditorModelBase aElementEditorModel )
         : base( aElementEditorModel )
      {
         InitializeValues( );
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Casts the base model to the inlet model. A model of another type throws, and the callers'
      /// catch blocks swallow that.
      /// </summary>
      CombinationInletInSagElementEditorModel CombinationInletInSagElementEditorModel => (CombinationInletInSagElementEditorModel)ElementEditorModel;

      CombinationInletInSagWorksheetElement CombinationInletInSagWorksheetElement => CombinationInletInSagElementEditorModel.CurrentElement;

      #endregion Properties

      #region Methods

      public override string GenerateProjectDescription( )
      {
         // Builds "label:\ttext" lines joined by newlines. The solve-for enum is mapped to a text
         // key through EnumStringReference.
         string projectDescription = Syrofen.Support.Support.TextManager.Current[ "fmWorksheet" ] + ":\t" + CombinationInletInSagWorksheetElement.Label;
         projectDescription += "\n" + Syrofen.Support.Support.TextManager.Current[ "fmFlowElement" ] + ":\t" + Syrofen.Support.Support.TextManager.Current[ "fmCombinationInletInSag" ];
         projectDescription += "\n" + Syrofen.Support.Support.TextManager.Current[ "fmSolveFor" ] + ":      \t" + Syrofen.Support.Support.TextManager.Current[ EnumStringReference.Instance.GetReference( CombinationInletInSagWorksheetElement.WorksheetSolveFor ) ];

         return projectDescription;
      }

      public override void InitializeValues( )
      {
         try
         {
            // The fields are assigned in order. A throw leaves the later fields at their previous
            // values, which are 0 before any success.
            m_Depth = CombinationInletInSagWorksheetElement.Depth;
            m_GutterWidth = CombinationInletInSagWorksheetElement.GutterWidth;
            m_Spread = CombinationInletInSagWorksheetElement.Spread;
            m_Slope = CombinationInletInSagWorksheetElement.GutterCrossSlope;
            m_RoadSlope = CombinationInletInSagWorksheetElement.RoadCrossSlope;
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
            SetDrawingPane( 20, 100, 20, 100, ( Int32 )aGraphics.VisibleClipBounds.Width, ( Int32 )aGraphics.VisibleClipBounds.Height );

            // Recreating the lines resets the road line, which ScaleDrawing leaves untouched when
            // the spread fits within the gutter.
            RefreshBaseDiagram( );

            Pen penForDrawing = new Pen( Color.Black, 2 );

            // Scaling must come before translating, because ScaleDrawing writes coordinates
            // outright.
            ScaleDrawing( DrawingScaleHorizontal, DrawingScaleVertical );

            TranslateDrawing( HorizontalTranslate, VerticalTranslate );

            m_LeftLine.Draw( aGraphics, penForDrawing );
            m_CombinationInletInSagLine.Draw( aGraphics, penForDrawing );

            // Matches ScaleDrawing's second branch: the road line is laid out only when the spread
            // is wider than the gutter.
            if ( m_GutterWidth < m_Spread )
            {
               m_RoadLine.Draw( aGraphics, penForDrawing );
            }

            penForDrawing.Color = Color.Blue;
            m_TopLine.Draw( aGraphics, penForDrawing );

            m_RulerDepth.Text = CombinationInletInSagElementEditorModel.FieldDefinitionNamed( "Depth" ).Value.ToString( )
                                + " " + CombinationInletInSagElementEditorModel.FieldDefinitionNamed( "Depth" ).DisplayUnit.Label.ToString( );
            // The depth ruler sits 30 units past the farther right end of the gutter and road
            // lines. It spans from the surface down to the curb bottom.
            m_RulerDepth.x = ( Int32 )( Math.Max( m_RoadLine.x2, m_CombinationInletInSagLine.x2 ) + 30 );
            m_RulerDepth.y = ( Int32 )( ( m_TopLine.y2 + m_LeftLine.y2 ) / 2 );
            m_RulerDepth.m_Length = m_TopLine.y2 - m_LeftLine.y2;
            m_RulerDepth.m_Angle = 90;
            m_RulerDepth.Draw( aGraphics );

            m_RulerSpread.Text = CombinationInletInSagElementEditorModel.FieldDefinitionNamed( "Spread" ).Value.ToString( )
                                + " " + CombinationInletInSagElementEditorModel.FieldDefinitionNamed( "Spread" ).DisplayUnit.Label.ToString( );
            // The spread ruler is centred under the surface, 20 units below the curb bottom, and
            // is as wide as the surface.
            m_RulerSpread.x = ( Int32 )( ( m_TopLine.x1 + m_TopLine.x2 ) / 2 );
            m_RulerSpread.y = ( Int32 )( m_LeftLine.y2 + 20 );
            m_RulerSpread.m_Length = m_TopLine.x2 - m_TopLine.x1;
            m_RulerSpread.Draw( aGraphics );

            // The scale marker sits 50 units in from the right and 70 up from the bottom of the
            // visible area.
            m_Scale.x = ( Int32 )aGraphics.VisibleClipBounds.Width - 50;
            m_Scale.y = ( Int32 )aGraphics.VisibleClipBounds.Height - 70;
            m_Scale.m_AspectRatio = m_AspectRatio;
            m_Scale.Draw( aGraphics );

         }
         catch ( Exception )
         {
            // Any exception stops painting partway through.
            return;
         }
      }

      public override void RefreshBaseDiagram( )
      {
         m_TopLine = new SurfaceLine( );
         m_LeftLine = new Line( );
         m_CombinationInletInSagLine = new Line( );
         m_RoadLine = new Line( );

         // The horizontal scale is the aspect ratio and the vertical scale is 1.
         ScaleDrawing( AspectRatio, 1.0F );
      }

      public override void RefreshBoundingBox( )
      {
         // The curb spans the full height, so its ends give the top, bottom and left bounds. The
         // right bound is the farther end of the two sloped lines.
         m_TopBound = m_LeftLine.y1;
         m_BottomBound = m_LeftLine.y2;
         m_LeftBound = m_LeftLine.x1;
         m_RightBound = Math.Max( m_RoadLine.x2, m_CombinationInletInSagLine.x2 );
      }

      void ScaleDrawing( Single aScaleHorizontal, Single aScaleVertical )
      {
         // The curb stands at x 0, from a tenth of the depth above the surface (y 0) down to the
         // depth; y grows downward.
         m_LeftLine.x1 = 0;
         m_LeftLine.y1 = -0.1F * ( Single )m_Depth * aScaleVertical;
         m_LeftLine.x2 = 0;
         m_LeftLine.y2 = ( Single )m_Depth * aScaleVertical;

         m_TopLine.x1 = 0;
         m_TopLine.y1 = 0;
         m_TopLine.x2 = ( Single )m_Spread * aScaleHorizontal;
         m_TopLine.y2 = 0;

         // When the spread does not exceed the gutter width, the gutter slope alone reaches the
         // surface. Its end is the spread plus 0.1 * depth / slope, scaled horizontally.
         if ( m_Spread <= m_GutterWidth )
         {
            // With unit scales, depth 0.2, gutter slope 0.05, spread 2 and gutter width 3, the
            // gutter line runs from (0, 0.2) to (2.4, -0.02).
            m_CombinationInletInSagLine.x1 = m_LeftLine.x2;
            m_CombinationInletInSagLine.y1 = m_LeftLine.y2;
            m_CombinationInletInSagLine.x2 = ( Single )( 0.1 * m_Depth / m_Slope * aScaleHorizontal + m_TopLine.x2 );
            m_CombinationInletInSagLine.y2 = m_LeftLine.y1;
         }
         else
         {
            // The gutter ends at the gutter width, rising by width times slope. With depth 0.3,
            // width 2 and slope 0.05, it ends at (2, 0.2).
            m_CombinationInletInSagLine.x1 = m_LeftLine.x2;
            m_CombinationInletInSagLine.y1 = m_LeftLine.y2;
            m_CombinationInletInSagLine.x2 = (Single)m_GutterWidth * aScaleHorizontal;
            m_CombinationInletInSagLine.y2 = ( Single )( m_Depth - m_GutterWidth * m_Slope ) * aScaleVertical;

            // The road starts where the gutter ends and rises to a tenth of the depth above the
            // surface, just past the spread. With road slope 0.02 and spread 4, it ends at x = 0.1
            // * 0.3 / 0.02 + 4 = 5.5, y = -0.03.
            m_RoadLine.x1 = m_CombinationInletInSagLine.x2;
            m_RoadLine.y1 = m_CombinationInletInSagLine.y2;
            m_RoadLine.x2 = ( Single )( 0.1 * m_Depth / m_RoadSlope * aScaleHorizontal + m_TopLine.x2 );
            m_RoadLine.y2 = m_LeftLine.y1;
         }
      }

      void TranslateDrawing( Single x, Single y )
      {
         // Shifts every line by the same offset, so their relative layout is kept.
         m_TopLine.Translate( x, y );
         m_LeftLine.Translate( x, y );
         m_CombinationInletInSagLine.Translate( x, y );
         m_RoadLine.Translate( x, y );
      }

      #endregion Methods
   }

   #endregion Classes
}
