using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
   /// <summary>
   /// The interaction of the zoom in and zoom out tools: a click or a dragged window. The mouse
   /// points where the button went down and up are kept in device coordinates; a dragged window is
   /// handed on as the world rectangle of the RectangleDrawingInteraction it extends.
   /// </summary>
   public class ZoomDrawingInteraction : RectangleDrawingInteraction
   {
      public ZoomDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
         : base(drawingControl, startPoint)
      {
      }

      public override string Name
      {
         get { return "Zoom Interaction"; }
      }

      public override Cursor Cursor
      {
         get { return new CursorFactory().ZoomIn; }
      }

      public override bool IsNavigation
      {
         get { return true; }
      }

      public Point StartMousePoint
      {
         get { return StartPoint; }
      }

      public Point StopMousePoint
      {
         get { return StopPoint; }
      }
   }
}
