using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Drags a rectangle on the drawing control: the mouse goes down at the start point, the
   /// control's selection rectangle follows the mouse and releasing the left button completes the
   /// interaction. The geometry handed on is a world GeometryRectangle at the lower left world
   /// corner whose width keeps the sign of the drag (a right-to-left drag gives a negative width,
   /// which the selection tools read as a crossing selection); StartWindowCoordinate and
   /// StopWindowCoordinate give the two window corners.
   /// </summary>
   public class RectangleDrawingInteraction : DrawingInteractionBase
   {
      #region Constructors
      public RectangleDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
         : base(drawingControl, startPoint)
      {
      }

      public RectangleDrawingInteraction(IDrawingControl drawingControl, Point startPoint, bool makeCurrentInteractionRestorable)
         : base(drawingControl, startPoint, makeCurrentInteractionRestorable)
      {
      }

      public RectangleDrawingInteraction(IDrawingControl drawingControl, Point startPoint, bool makeCurrentInteractionRestorable, bool cancelCurrentInteraction)
         : base(drawingControl, startPoint, makeCurrentInteractionRestorable, cancelCurrentInteraction)
      {
      }
      #endregion

      #region Properties
      public override string Name
      {
         get { return "Rectangle Interaction"; }
      }

      public override Cursor Cursor
      {
         get { return new CursorFactory().Cross; }
      }

      public Point StartWindowCoordinate
      {
         get { return StartPoint; }
      }

      public Point StopWindowCoordinate
      {
         get { return StopPoint; }
      }
      #endregion

      #region Protected
      protected override void DrawInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
      {
         drawingControl.SelectionRectangle = GetWorldRectangle(drawingControl, startPoint, stopPoint);
         drawingControl.SelectionRectangleVisible = true;
         drawingControl.Restore();
      }

      protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
      {
         base.HandleInteractionCompletedCore(drawingControl, e);
         m_geometry = GetWorldRectangle(drawingControl, StartPoint, StopPoint);
      }

      protected override void CleanupInteraction(IDrawingControl drawingControl)
      {
         drawingControl.SelectionRectangleVisible = false;
         base.CleanupInteraction(drawingControl);
      }
      #endregion

      #region IDrawingTool Members
      public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         // The rectangle is completed on release, not on the next press.
      }

      public override void HandleMouseUp(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         if (e.Button == MouseButtons.Left)
         {
            HandleInteractionCompleted(drawingControl, e);
         }
      }
      #endregion

      #region Private
      private static GeometryRectangle GetWorldRectangle(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
      {
         GeometryPoint worldStart = drawingControl.DeviceToWorld(new GeometryPoint(startPoint.X, startPoint.Y));
         GeometryPoint worldStop = drawingControl.DeviceToWorld(new GeometryPoint(stopPoint.X, stopPoint.Y));
         return new GeometryRectangle(System.Math.Min(worldStart.X, worldStop.X), System.Math.Min(worldStart.Y, worldStop.Y),
            worldStop.X - worldStart.X, System.Math.Abs(worldStop.Y - worldStart.Y));
      }
      #endregion
   }
}
