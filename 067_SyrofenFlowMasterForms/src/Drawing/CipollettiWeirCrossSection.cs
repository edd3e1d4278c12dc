/*
 * Draws a Cipolletti weir in cross-section: a crest line, two sloping sides and a blue water
 * surface, with rulers for crest length and head and a scale marker. The constructor runs
 * InitializeValues, which copies the values from the editor model's current worksheet element.
 * Draw rebuilds the shapes and lays them out in model units. It then rescales them with the base
 * class's drawing scales and shifts them by its translation before painting. RefreshBoundingBox
 * reads the side line ends, so it reflects whichever scaling and translation ran last.
 */
using System;
using System.Drawing;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.FlowMaster.Adapting.Weirs;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
   #region Classes

   public class CipollettiWeirCrossSection : CrossSectionBase
   {
      #region Fields

      SurfaceLine m_TopLine;
      Line m_BottomLine;
      Line m_LeftLine;
      Line m_RightLine;

      /// <summary>
      /// Model values read by InitializeValues. If a read throws, each keeps its previous value,
      /// which is 0 before any read succeeds.
      /// </summary>
      double m_HeadwaterHeightAboveCrest;
      double m_TopWidth;
      double m_CrestLength;

      Ruler m_RulerCrestLength = new Ruler( );
      Ruler m_RulerHeadwaterHeightAboveCrest = new Ruler( );

      Scale m_Scale = new Scale( );

      #endregion Fields

      #region Constructors

      public CipollettiWeirCrossSection( DomainElementEditorModelBase aElementEditorModel )
         : base( aElementEditorModel )
      {
         InitializeValues( );
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Casts the base model to the weir model. A model of any other type throws here, and inside
      /// Draw or InitializeValues that exception is caught and the work stops silently.
      /// </summary>
      CipollettiWeirElementEditorModel CipollettiWeirElementEditorModel => (CipollettiWeirElementEditorModel)ElementEditorModel;

      CipollettiWeirWorksheetElement CipollettiWeirWorksheetElement => CipollettiWeirElementEditorModel.CurrentElement;

      #endregion Properties

      #region Methods

      public override string GenerateProjectDescription( )
      {
         // Builds "label:\tvalue" lines joined by newlines from localized text keys. The solve-for
         // enum is first mapped to its text key through EnumStringReference.
         string projectDescription = Syrofen.Support.Support.TextManager.Current[ "fmWorksheet" ] + ":\t" + CipollettiWeirWorksheetElement.Label;
         projectDescription += "\n" + Syrofen.Support.Support.TextManager.Current[ "fmFlowElement" ] + ":\t" + Syrofen.Support.Support.TextManager.Current[ "fmCipollettiWeir" ];
         projectDescription += "\n" + Syrofen.Support.Support.TextManager.Current[ "fmSolveFor" ] + ":\t" + Syrofen.Support.Support.TextManager.Current[ EnumStringReference.Instance.GetReference( CipollettiWeirWorksheetElement.WorksheetSolveFor ) ];

         return projectDescription;
      }

      public override void InitializeValues( )
      {
         try
         {
            // The fields are assigned in order, so if a later read throws, the earlier fields
            // already hold new values and the rest keep their old ones.
            m_HeadwaterHeightAboveCrest = CipollettiWeirWorksheetElement.HeadwaterHeightAboveCrest;
            m_TopWidth = CipollettiWeirWorksheetElement.TopWidth;
            m_CrestLength = CipollettiWeirWorksheetElement.CrestLength;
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
            // Sets up the pane from the visible clip size. The base class supplies the scales and
            // translation used below.
            SetDrawingPane( 20, 100, 20, 100, ( Int32 )aGraphics.VisibleClipBounds.Width, ( Int32 )aGraphics.VisibleClipBounds.Height );

            // Recreates the lines and lays them out in model units before the drawing scales are
            // applied.
            RefreshBaseDiagram( );

            Pen penForDrawing = new Pen( Color.Black, 2 );

            // ScaleDrawing overwrites every coordinate outright, so it must run before
            // TranslateDrawing; in the reverse order the shift would be lost.
            ScaleDrawing( DrawingScaleHorizontal, DrawingScaleVertical );

            TranslateDrawing( HorizontalTranslate, VerticalTranslate );

            // The walls and crest are drawn in black, then the same pen is recoloured for the
            // water surface.
            m_BottomLine.Draw( aGraphics, penForDrawing );
            m_LeftLine.Draw( aGraphics, penForDrawing );
            m_RightLine.Draw( aGraphics, penForDrawing );

            penForDrawing.Color = Color.Blue;
            m_TopLine.Draw( aGraphics, penForDrawing );

            m_RulerCrestLength.Text = CipollettiWeirElementEditorModel.FieldDefinitionNamed( "CrestLength" ).Value.ToString( ) +
                                      " " + CipollettiWeirElementEditorModel.FieldDefinitionNamed( "CrestLength" ).DisplayUnit.Label.ToString( );
            // The crest ruler is centred under the crest, 20 units below it, and spans the crest's
            // drawn width.
            m_RulerCrestLength.x = ( Int32 )( ( m_BottomLine.x2 + m_BottomLine.x1 ) / 2 );
            m_RulerCrestLength.y = ( Int32 )( m_BottomLine.y1 + 20 );
            m_RulerCrestLength.m_Length = m_BottomLine.x2 - m_BottomLine.x1;
            m_RulerCrestLength.Draw( aGraphics );

            m_RulerHeadwaterHeightAboveCrest.Text = CipollettiWeirElementEditorModel.FieldDefinitionNamed( "HeadwaterHeightAboveCrest" ).Value.ToString( ) +
                                                    " " + CipollettiWeirElementEditorModel.FieldDefinitionNamed( "HeadwaterHeightAboveCrest" ).DisplayUnit.Label.ToString( );
            // The head ruler stands vertically, 30 units right of the surface line's end and
            // midway between the surface and the crest.
            m_RulerHeadwaterHeightAboveCrest.x = ( Int32 )( m_TopLine.x2 + 30 );
            m_RulerHeadwaterHeightAboveCrest.y = ( Int32 )( ( m_TopLine.y2 + m_BottomLine.y2 ) / 2 );
            m_RulerHeadwaterHeightAboveCrest.m_Length = m_TopLine.y2 - m_BottomLine.y1;
            m_RulerHeadwaterHeightAboveCrest.m_Angle = 90;
            m_RulerHeadwaterHeightAboveCrest.Draw( aGraphics );

            // The scale marker sits 50 units in from the right edge and 70 up from the bottom of
            // the visible area.
            m_Scale.x = ( Int32 )aGraphics.VisibleClipBounds.Width - 50;
            m_Scale.y = ( Int32 )aGraphics.VisibleClipBounds.Height - 70;
            m_Scale.m_AspectRatio = m_AspectRatio;
            m_Scale.Draw( aGraphics );
         }
         catch ( Exception )
         {
            // Any exception abandons the drawing partway and leaves whatever was already painted.
            return;
         }
      }

      public override void RefreshBaseDiagram( )
      {
         m_TopLine = new SurfaceLine( );
         m_BottomLine = new Line( );
         m_LeftLine = new Line( );
         m_RightLine = new Line( );

         // Lays out in model units, stretched horizontally by the aspect ratio only.
         ScaleDrawing( AspectRatio, 1.0F );
      }

      public override void RefreshBoundingBox( )
      {
         // The left side's upper end gives the top and left bounds and its crest end the bottom;
         // the right side's upper end gives the right bound.
         m_TopBound = m_LeftLine.y1;
         m_BottomBound = m_LeftLine.y2;
         m_LeftBound = m_LeftLine.x1;
         m_RightBound = m_RightLine.x1;
      }

      void ScaleDrawing( Single aScaleHorizontal, Single aScaleVertical )
      {
         // The surface runs along y = 0 across the top width. y grows downward, so the crest, at
         // the head's depth, lies below it.
         m_TopLine.x1 = 0;
         m_TopLine.y1 = 0;
         m_TopLine.x2 = ( Single )m_TopWidth * aScaleHorizontal;
         m_TopLine.y2 = 0;

         // The crest is centred under the surface. With top width 4, crest 3, head 1 and unit
         // scales, it runs from x 0.5 to 3.5 at y 1.
         m_BottomLine.x1 = ( Single )( ( m_TopWidth - m_CrestLength ) / 2 ) * aScaleHorizontal;
         m_BottomLine.y1 = ( Single )m_HeadwaterHeightAboveCrest * aScaleVertical;
         m_BottomLine.x2 = ( Single )( m_BottomLine.x1 + m_CrestLength * aScaleHorizontal );
         m_BottomLine.y2 = m_BottomLine.y1;

         // The side slope is rise over run from the surface end to the crest end: in the example,
         // (1 - 0) / (4 - 3.5) = 2. Equal top width and crest length give a zero run, an infinite
         // slope and vertical sides.
         Double slope = (m_BottomLine.y2 - ( Double )m_TopLine.y2 ) / (m_TopLine.x2 - ( Double )m_BottomLine.x2 );

         // Each side extends above the surface by a tenth of the head along the same slope. In the
         // example, the left top is at (-0.05, -0.1) and the right top at (4.05, -0.1).
         m_LeftLine.x1 = ( Single )( -0.1F * m_HeadwaterHeightAboveCrest / slope ) * aScaleHorizontal;
         m_LeftLine.y1 = -0.1F * ( Single )m_HeadwaterHeightAboveCrest * aScaleVertical;
         m_LeftLine.x2 = m_BottomLine.x1;
         m_LeftLine.y2 = m_BottomLine.y1;

         m_RightLine.x1 = ( Single )( 0.1F * m_HeadwaterHeightAboveCrest / slope ) * aScaleHorizontal + m_TopLine.x2;
         m_RightLine.y1 = -0.1F * ( Single )m_HeadwaterHeightAboveCrest * aScaleVertical;

         m_RightLine.x2 = m_BottomLine.x2;
         m_RightLine.y2 = m_BottomLine.y2;
      }

      /// <summary>
      /// Shifts every line by the same offset, so their relative layout is kept.
      /// </summary>
      void TranslateDrawing( Single x, Single y )
      {
         m_TopLine.Translate( x, y );
         m_BottomLine.Translate( x, y );
         m_LeftLine.Translate( x, y );
         m_RightLine.Translate( x, y );
      }

      #endregion Methods
   }

   #endregion Classes
}
