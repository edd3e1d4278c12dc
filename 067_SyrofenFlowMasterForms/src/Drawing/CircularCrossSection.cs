/*
 * Draws a circular pipe in cross-section with its water surface, rulers for diameter and normal
 * depth, and a scale marker. The constructor runs InitializeValues, which copies diameter, top
 * width and normal depth from the editor model's current element. Draw rebuilds the circle and
 * surface line, lays them out, rescales them with the base drawing scales and translates them
 * before painting. The surface line is placed relative to the circle's bounding box, and
 * RefreshBoundingBox returns that box.
 */
using System;
using System.Drawing;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.FlowMaster.Adapting.Pipes;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Forms.Drawing
{
   #region Classes

   public class CircularCrossSection : CrossSectionBase
   {
      #region Fields

      SurfaceLine m_TopLine;
      Circle m_Circle;
      double m_Diameter;
      double m_TopWidth;
      double m_Depth;

      Ruler m_RulerDiameter = new Ruler( );
      Ruler m_RulerDepth = new Ruler( );

      Scale m_Scale = new Scale( );

      #endregion Fields

      #region Constructors

      public CircularCrossSection( DomainElementEditorModelBase aElementEditorModel )
         : base( aElementEditorModel )
      {
         InitializeValues( );
      }

      #endregion Constructors

      #region Properties

      /// <summary>
      /// Casts the base model to the pipe model. A model of another type throws, and the callers'
      /// catch blocks swallow that.
      /// </summary>
      CircularElementEditorModel CircularElementEditorModel => (CircularElementEditorModel)ElementEditorModel;

      CircularWorksheetElement CircularWorksheetElement => CircularElementEditorModel.CurrentElement;

      #endregion Properties

      #region Methods

      public override string GenerateProjectDescription( )
      {
         // Uses the same "label:\ttext" line format as the other cross sections, with an added
         // friction-method line. Enum values are mapped to text keys through EnumStringReference.
         string projectDescription = Syrofen.Support.Support.TextManager.Current[ "fmWorksheet" ] + ":\t" + CircularWorksheetElement.Label;
         projectDescription += "\n" + Syrofen.Support.Support.TextManager.Current[ "fmFlowElement" ] + ":\t" + Syrofen.Support.Support.TextManager.Current[ "fmCircularPipe" ];
         projectDescription += "\n" + Syrofen.Support.Support.TextManager.Current[ "fmFrictionMethod" ] + ":\t" + Syrofen.Support.Support.TextManager.Current[ EnumStringReference.Instance.GetReference( CircularWorksheetElement.SelectedFrictionMethod ) ];
         projectDescription += "\n" + Syrofen.Support.Support.TextManager.Current[ "fmSolveFor" ] + ":      \t" + Syrofen.Support.Support.TextManager.Current[ EnumStringReference.Instance.GetReference( CircularWorksheetElement.WorksheetSolveFor ) ];

         return projectDescription;
      }

      public override void InitializeValues( )
      {
         try
         {
            // The fields are assigned in order. A throw leaves the later fields with their
            // previous values, which are 0 before the first success.
            m_Diameter = CircularWorksheetElement.Diameter;
            m_TopWidth = CircularWorksheetElement.TopWidth;
            m_Depth = CircularWorksheetElement.NormalDepth;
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

            // ScaleDrawing sets only the circle's diameters, never its x and y, so the circle's
            // position comes from the new Circle and TranslateDrawing alone.
            RefreshBaseDiagram( );

            Pen penForDrawing = new Pen( Color.Black, 2 );

            // Scaling must come before translating, because ScaleDrawing overwrites the line
            // coordinates outright.
            ScaleDrawing( DrawingScaleHorizontal, DrawingScaleVertical );

            TranslateDrawing( HorizontalTranslate, VerticalTranslate );

            m_Circle.Draw( aGraphics, penForDrawing );

            penForDrawing.Color = Color.Blue;
            m_TopLine.Draw( aGraphics, penForDrawing );

            m_RulerDiameter.Text = CircularElementEditorModel.FieldDefinitionNamed( "Diameter" ).Value.ToString( ) 
                             + " " + CircularElementEditorModel.FieldDefinitionNamed( "Diameter" ).DisplayUnit.Label.ToString( );
            // The diameter ruler stands vertically, 60 units right of the circle, centred on it
            // and as tall as its drawn height. The depth ruler goes 20 units right, so the two sit
            // side by side.
            m_RulerDiameter.x = ( Int32 )( m_Circle.x + m_Circle.m_DiameterHorizontal + 60 );
            m_RulerDiameter.y = ( Int32 )( m_Circle.y + m_Circle.m_DiameterVertical / 2 );
            m_RulerDiameter.m_Length = m_Circle.m_DiameterVertical;
            m_RulerDiameter.m_Angle = 90;
            m_RulerDiameter.Draw( aGraphics );

            m_RulerDepth.Text = CircularElementEditorModel.FieldDefinitionNamed( "NormalDepth" ).Value.ToString( ) 
                             + " " + CircularElementEditorModel.FieldDefinitionNamed( "NormalDepth" ).DisplayUnit.Label.ToString( );
            m_RulerDepth.x = ( Int32 )( m_Circle.x + m_Circle.m_DiameterHorizontal + 20 );
            // The depth ruler spans from the surface line down to the circle's bottom and is
            // centred between them.
            m_RulerDepth.y = ( Int32 )( ( m_TopLine.y2 + m_Circle.y + m_Circle.m_DiameterVertical ) / 2 );
            m_RulerDepth.m_Length = m_Circle.y + m_Circle.m_DiameterVertical - m_TopLine.y2;
            m_RulerDepth.m_Angle = 90;
            m_RulerDepth.Draw( aGraphics );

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

         // The horizontal scale is the aspect ratio and the vertical scale is 1, so model units
         // are stretched only across.
         ScaleDrawing( AspectRatio, 1.0F );
      }

      public override void RefreshBoundingBox( )
      {
         // The bounds are the circle's bounding box. For depths between 0 and the diameter, the
         // surface lies within it.
         m_TopBound = m_Circle.y;
         m_BottomBound = m_Circle.y + m_Circle.m_DiameterVertical;
         m_LeftBound = m_Circle.x;
         m_RightBound = m_Circle.x + m_Circle.m_DiameterHorizontal;
      }
      void ScaleDrawing( Single aScaleHorizontal, Single aScaleVertical )
      {
         m_Circle.m_DiameterHorizontal = (Single)m_Diameter * aScaleHorizontal;
         m_Circle.m_DiameterVertical = (Single)m_Diameter * aScaleVertical;

         // Coordinates are relative to the circle's top-left, with y growing downward. With
         // diameter 2, depth 0.5, top width 1.732 and unit scales, the surface is at y 1.5 and
         // runs from x 0.134 to 1.866, centred on the circle.
         m_TopLine.y1 = ( Single )( m_Diameter - m_Depth ) * aScaleVertical;
         m_TopLine.y2 = m_TopLine.y1;
         m_TopLine.x1 = ( Single )( ( m_Diameter - m_TopWidth ) / 2 ) * aScaleHorizontal;
         m_TopLine.x2 = ( Single )( m_TopLine.x1 + m_TopWidth * aScaleHorizontal );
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
