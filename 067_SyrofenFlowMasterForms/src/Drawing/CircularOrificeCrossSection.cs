/*
 * Draws a circular orifice with the headwater surface placed relative to its centre, plus a
 * diameter ruler and a scale marker. The constructor runs InitializeValues, which copies the
 * diameter and the headwater height above the centroid. Draw rebuilds the circle and surface line,
 * lays them out, rescales and translates them, then paints. The bounding box widens upward when
 * the headwater surface lies above the circle.
 */
using System;
using System.Drawing;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.FlowMaster.Adapting.Orifices;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
   #region Classes

   public class CircularOrificeCrossSection : CrossSectionBase
   {
      #region Fields

      SurfaceLine m_TopLine;
      Circle m_Circle;
      double m_Diameter;
      double m_HeadwaterHeightAboveCentroid;

      Ruler m_RulerDiameter = new Ruler( );
      Ruler m_RulerDepth = new Ruler( );

      Scale m_Scale = new Scale( );

      #endregion Fields

      #region Constructors

      public CircularOrificeCrossSection( DomainElementEditorModelBase aElementEditorModel )
         : base( aElementEditorModel )
      {
         InitializeValues( );
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Casting the base model fails for any other model type, and the callers' catch blocks
      /// swallow that.
      /// </summary>
      CircularOrificeElementEditorModel CircularOrificeElementEditorModel => (CircularOrificeElementEditorModel)ElementEditorModel;

      CircularOrificeWorksheetElement CircularOrificeWorksheetElement => CircularOrificeElementEditorModel.CurrentElement;

      #endregion Properties

      #region Methods

      public override void InitializeValues( )
      {
         try
         {
            // The fields are assigned in order, so a failing first read leaves the second field
            // unchanged.
            m_Diameter = CircularOrificeWorksheetElement.Diameter;
            m_HeadwaterHeightAboveCentroid = CircularOrificeWorksheetElement.HeadwaterHeightAboveCentroid;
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

            // ScaleDrawing never sets the circle's position or the surface line's x1, so those
            // come from the new shapes and the translation alone.
            RefreshBaseDiagram( );

            Pen penForDrawing = new Pen( Color.Black, 2 );

            ScaleDrawing( DrawingScaleHorizontal, DrawingScaleVertical );

            TranslateDrawing( HorizontalTranslate, VerticalTranslate );

            m_Circle.Draw( aGraphics, penForDrawing );

            penForDrawing.Color = Color.Blue;
            m_TopLine.Draw( aGraphics, penForDrawing );

            m_RulerDiameter.Text = CircularOrificeElementEditorModel.FieldDefinitionNamed( "Diameter" ).Value.ToString( )
                             + " " + CircularOrificeElementEditorModel.FieldDefinitionNamed( "Diameter" ).DisplayUnit.Label.ToString( );
            // The ruler stands vertically, 30 units right of the circle and centred on its height.
            m_RulerDiameter.x = ( Int32 )( m_Circle.x + m_Circle.m_DiameterHorizontal + 30 );
            m_RulerDiameter.y = ( Int32 )( m_Circle.y + m_Circle.m_DiameterVertical / 2 );
            m_RulerDiameter.m_Length = m_Circle.m_DiameterHorizontal;
            m_RulerDiameter.m_Angle = 90;
            m_RulerDiameter.Draw( aGraphics );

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
         m_Circle = new Circle( );
         m_TopLine = new SurfaceLine( );

         ScaleDrawing( AspectRatio, 1.0F );
      }

      public override void RefreshBoundingBox( )
      {
         // The surface can sit above the circle's top, so the higher of the two gives the top
         // bound.
         m_TopBound = Math.Min( m_TopLine.y1, m_Circle.y );
         m_BottomBound = m_Circle.y + m_Circle.m_DiameterVertical;
         m_LeftBound = m_Circle.x;
         m_RightBound = m_Circle.x + m_Circle.m_DiameterHorizontal;

      }

      void ScaleDrawing( Single aScaleHorizontal, Single aScaleVertical )
      {
         m_Circle.m_DiameterHorizontal = (Single)m_Diameter * aScaleHorizontal;
         m_Circle.m_DiameterVertical = (Single)m_Diameter * aScaleVertical;

         // y grows downward from the circle's top. With diameter 1, headwater 2 and unit scales,
         // the surface is at 0.5 - 2 = -1.5, above the circle. A headwater below the centre puts
         // the surface inside the circle.
         m_TopLine.y1 = ( Single )( m_Diameter / 2 - m_HeadwaterHeightAboveCentroid ) * aScaleVertical;
         m_TopLine.y2 = m_TopLine.y1;
         // The surface reaches the circle's drawn width, starting from the new line's x1.
         m_TopLine.x2 = (Single)m_Diameter * aScaleHorizontal;
      }

      void TranslateDrawing( Single x, Single y )
      {
         // Moves the surface and the circle by the same offset, so they stay aligned.
         m_TopLine.Translate( x, y );
         m_Circle.Translate( x, y );
      }

      #endregion Methods
   }

   #endregion Classes
}
