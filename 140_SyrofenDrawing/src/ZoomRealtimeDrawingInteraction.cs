using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Zooms while the left button is held: moving the mouse up zooms in and moving it down zooms
   /// out, by one percent of the view for each pixel. Releasing the button completes it.
   /// </summary>
   public class ZoomRealtimeDrawingInteraction : DrawingInteractionBase
   {
      public ZoomRealtimeDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
         : base(drawingControl, startPoint)
      {
      }

      public override string Name
      {
         get { return "Zoom Realtime Interaction"; }
      }

      public override Cursor Cursor
      {
         get { return new CursorFactory().ZoomRealtime; }
      }

      public override bool IsNavigation
      {
         get { return true; }
      }

      protected override void DrawInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
      {
         // Each step is measured from the previous mouse point.
         int dy = startPoint.Y - stopPoint.Y;
         if (dy != 0)
         {
            drawingControl.ZoomPercent(Math.Max(1.0, 100.0 + dy), false);
         }
         StartPoint = stopPoint;
      }

      protected override void DrawXorInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
      {
         // Nothing rubber-banded to erase.
      }

      public override void HandleMouseMove(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         if (e.Button == MouseButtons.Left)
         {
            base.HandleMouseMove(drawingControl, e, modifierKeys);
         }
      }

      public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
      }

      public override void HandleMouseUp(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         if (e.Button == MouseButtons.Left)
         {
            HandleInteractionCompleted(drawingControl, e);
         }
      }
   }
}
