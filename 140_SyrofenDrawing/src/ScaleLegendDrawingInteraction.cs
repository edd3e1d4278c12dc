using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Scale Legend Interaction
   /// </summary>
   public class ScaleLegendDrawingInteraction : DrawingInteractionBase
   {
      #region Constructors

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">DrawingControl that is using this interaction.</param>
      /// <param name="startPoint">Starting point for drag operation in device coordinates.</param>
      /// <param name="legendDrawingObject">LegendDrawingObject being rotated or scaled.</param>
      public ScaleLegendDrawingInteraction(IDrawingControl drawingControl, Point startPoint, IColorCodingLegendDrawingObject legendDrawingObject) : base(drawingControl, startPoint)
      {
         m_legendDrawingObject = legendDrawingObject;

         // Store Original Dimensions
         double height = m_legendDrawingObject.Height;
         // Width is taken as it is reported, with no scale factor applied, unlike the text
         // scaling.
         m_startWidth = m_legendDrawingObject.Width;
         m_startScale = m_legendDrawingObject.Scale;
      }

      #endregion

      #region Data
      double m_startWidth;
      GeometryPoint m_startScale;
      GeometryPoint m_newScale;
      IColorCodingLegendDrawingObject m_legendDrawingObject;
      #endregion

      #region Properties

      /// <summary>
      /// Display name for this interaction
      /// </summary>
      public override string Name
      {
         get {return "Scale Interaction";}
      }

      /// <summary>
      /// The cursor for the interaction
      /// </summary>
      public override Cursor Cursor
      {
         get { return new CursorFactory().Cross; }
      }
      #endregion
      #region Protected
      /// <summary>
      /// Method overridden by all interactions for drawing 
      /// the interaction.
      /// </summary>
      /// <param name="drawingControl">The drawing control that is
      /// the source of the interaction.</param>
      /// <param name="pt1">Start point of the drag in device coordinates.</param>
      /// <param name="pt2">End point of the drag in device coordinates.</param>
      protected override void DrawInteraction(IDrawingControl drawingControl, Point pt1, Point pt2)
      {
         GeometryPoint startPoint = drawingControl.DeviceToWorld(new GeometryPoint(pt1.X, pt1.Y));
         GeometryPoint stopPoint = drawingControl.DeviceToWorld(new GeometryPoint(pt2.X, pt2.Y));
         drawingControl.TemporaryPolylinePoints = new GeometryPoint[][]{new GeometryPoint[]{startPoint, stopPoint}};

         // Calculate Scale Factor
         double stopWidth = MathLibrary.CalculateLineLength(startPoint, stopPoint)*2;
         // Same doubling and ratio as the text scale. A drag of 60 on a width of 120 gives a
         // factor of 1.0, so the scale does not change.
         double scaleFactor = stopWidth/m_startWidth;
         LegendDrawingObject.Scale = new GeometryPoint(scaleFactor*m_startScale.X, scaleFactor*m_startScale.Y);
         drawingControl.Restore();
      }


      /// <summary>
      /// Method overridden in subclasses for performing additional work
      /// on interaction completed.
      /// </summary>
      /// <param name="drawingControl">DrawingControl to work with.</param>
      /// <param name="e">MouseEventArgs.</param>
      protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
      {
         base.HandleInteractionCompletedCore(drawingControl, e);
         // The completed event gets no geometry, only this stored scale.
         m_newScale = LegendDrawingObject.Scale;
      }
      #endregion
      #region Private
      protected IColorCodingLegendDrawingObject LegendDrawingObject
      {
         get {return m_legendDrawingObject;}
      }
      #endregion
   }   
}
