using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Draws a polyline vertex by vertex: each left click adds a world point, a double click or the
   /// context menu's Done completes it. The geometry handed on is the ArrayList of the world
   /// vertices.
   /// </summary>
   public class PolylineDrawingInteraction : DrawingInteractionBase
   {
      public PolylineDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
         : this(drawingControl, startPoint, false)
      {
      }

      public PolylineDrawingInteraction(IDrawingControl drawingControl, Point startPoint, bool makeCurrentInteractionRestorable)
         : base(drawingControl, startPoint, makeCurrentInteractionRestorable)
      {
         m_geometry = new ArrayList();
         Points.Add(drawingControl.DeviceToWorld(new GeometryPoint(startPoint.X, startPoint.Y)));
      }

      #region Properties
      public override string Name
      {
         get { return "Polyline Interaction"; }
      }

      /// <summary>
      /// Raised when the interaction ends for good, after its last completion (the layout tool's
      /// chained links end here).
      /// </summary>
      public event EventHandler InteractionDone;

      protected void OnInteractionDone()
      {
         if (InteractionDone != null)
            InteractionDone(this, EventArgs.Empty);
      }

      public override Cursor Cursor
      {
         get { return new CursorFactory().Cross; }
      }

      protected ArrayList Points
      {
         get { return m_geometry as ArrayList; }
      }

      /// <summary>
      /// The fewest vertices the completed geometry may have.
      /// </summary>
      protected virtual int MinimumPointCount
      {
         get { return 2; }
      }
      #endregion

      #region DrawingInteractionBase Members
      protected override void DrawInteraction(IDrawingControl drawingControl, Point pt1, Point pt2)
      {
         GeometryPoint[] points = new GeometryPoint[Points.Count + 1];
         Points.CopyTo(points, 0);
         points[points.Length - 1] = drawingControl.DeviceToWorld(new GeometryPoint(pt2.X, pt2.Y));
         drawingControl.TemporaryPolylinePoints = new GeometryPoint[][] { GetTemporaryPoints(points) };
         drawingControl.Restore();
      }

      protected override void DrawXorInteraction(IDrawingControl drawingControl, Point startPoint, Point stopPoint)
      {
         // The vertices already hold the last click; nothing is redrawn from the stop point.
      }

      protected override void CleanupInteraction(IDrawingControl drawingControl)
      {
         drawingControl.TemporaryPolylinePoints = null;
         base.CleanupInteraction(drawingControl);
      }

      protected override void OnInteractionCancelled(IDrawingControl drawingControl)
      {
         OnInteractionCancelled(drawingControl, m_geometry);
      }

      public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         if (e.Button != MouseButtons.Left)
            return;

         if (e.Clicks > 1)
         {
            Complete(drawingControl);
            return;
         }

         GeometryPoint worldPoint = drawingControl.DeviceToWorld(new GeometryPoint(e.X, e.Y));
         // A click on the last vertex again adds nothing.
         if (!worldPoint.Equals(Points[Points.Count - 1]))
            Points.Add(worldPoint);
      }

      public override ContextMenu GetContextMenu(IDrawingControl drawingControl, MouseEventArgs e)
      {
         ContextMenu contextMenu = new ContextMenu();
         contextMenu.MenuItems.Add(new MenuItem(TextManager.Current["done"], new EventHandler(HandleMenuItemDone_Click)));
         return contextMenu;
      }

      public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
      {
         base.HandleDrawingOffsetChanged(drawing, e);
         m_geometry = UpdateCoordinatesToNewDrawingOffset(m_geometry as ArrayList, drawing, e.OldDrawingOffset, e.NewDrawingOffset);
      }
      #endregion

      #region Protected
      /// <summary>
      /// The points shown while the user is still drawing.
      /// </summary>
      protected virtual GeometryPoint[] GetTemporaryPoints(GeometryPoint[] points)
      {
         return points;
      }

      /// <summary>
      /// Completes the interaction at the last vertex, when there are enough of them.
      /// </summary>
      protected void Complete(IDrawingControl drawingControl)
      {
         if (Points.Count < MinimumPointCount)
            return;

         GeometryPoint endDevice = drawingControl.WorldToDevice((GeometryPoint)Points[Points.Count - 1]);
         HandleInteractionCompleted(drawingControl,
            new MouseEventArgs(MouseButtons.Left, 1, (int)endDevice.X, (int)endDevice.Y, 0));
      }
      #endregion

      private void HandleMenuItemDone_Click(object sender, EventArgs e)
      {
         Complete(m_drawingControl);
      }
   }
}
