using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;
using Syrofen.Framework;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.Collections;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Line Drawing Interaction
   /// </summary>
   public class LineDrawingInteraction : DrawingInteractionBase
   {
      #region Constructors

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">DrawingControl that is using this interaction.</param>
      /// <param name="startPoint">Starting point for drag operation in device coordinates.</param>
      public LineDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
         : base(drawingControl, startPoint)
      {
         // The world start point is fixed when the interaction is created. A later zoom or pan
         // does not move it, although the device StartPoint would then map somewhere else.
         GeometryPoint deviceStartPoint = new GeometryPoint(StartPoint.X, StartPoint.Y);
         m_worldStartPoint = drawingControl.DeviceToWorld(deviceStartPoint);
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">The drawing control.</param>
      /// <param name="startPoint">The start point.</param>
      /// <param name="makeCurrentInteractionRestorable">if set to <c>true</c> [make current interaction restorable].</param>
      public LineDrawingInteraction(IDrawingControl drawingControl, Point startPoint, bool makeCurrentInteractionRestorable)
         : base(drawingControl, startPoint, makeCurrentInteractionRestorable)
      {
         GeometryPoint deviceStartPoint = new GeometryPoint(StartPoint.X, StartPoint.Y);
         m_worldStartPoint = drawingControl.DeviceToWorld(deviceStartPoint);
      }
      #endregion

      #region Properties
      /// <summary>
      /// Display name for this interaction
      /// </summary>
      public override string Name
      {
         get {return "Line Interaction";}
      }

      /// <summary>
      /// The cursor for the interaction
      /// </summary>
      public override Cursor Cursor
      {
         // Creates a new factory and cursor each time this is read.
         get { return new CursorFactory ().Cross; }
      }

      /// <summary>
      /// Returns the ending point for an interaction
      /// in device coordinates
      /// </summary>
      public GeometryPoint DeviceStopPoint
      {
         get { return m_deviceStopPoint; }
      }

      #endregion

      #region Public

      /// <summary>
      /// Used to notify registered drawing tools of changes in a drawing's coordinate offset.
      /// </summary>
      public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
      {
         base.HandleDrawingOffsetChanged(drawing, e);
         // Only the finished geometry is moved. m_worldStartPoint keeps its old world coordinates.
         m_geometry = UpdateCoordinatesToNewDrawingOffset(m_geometry as ArrayList, drawing, e.OldDrawingOffset, e.NewDrawingOffset);
      }

      #endregion

      #region Protected
      /// <summary>
      /// Returns the starting point
      /// in world coordinates
      /// </summary>
      protected GeometryPoint WorldStartPoint
      {
         get {return m_worldStartPoint;}
      }

      /// <summary>
      /// Method overridden by all interactions for drawing 
      /// the interaction.
      /// </summary>
      /// <param name="drawingControl">The drawing control that is
      /// the source of the interaction.</param>
      /// <param name="pt1">Start point of the drag in device coordinates</param>
      /// <param name="pt2">End point of the drag in device coordinates</param>
      protected override void DrawInteraction(IDrawingControl drawingControl, Point pt1, Point pt2)
      {
         // Partial redraw needs its buffers in place before the old XOR segments are erased.
         if (drawingControl.AllowPartialRedraw)
         {
            drawingControl.EnsureBuffersForPartialDraw();
         }

         // Calculate the beginning and end of the line
         GeometryPoint point2 = new GeometryPoint(pt2.X, pt2.Y);
         GeometryPoint worldStopPoint = drawingControl.DeviceToWorld(point2);

         // XOR drawing the previous segment a second time erases it. This is skipped on the first
         // move, when no segment exists yet.
         if (drawingControl.AllowPartialRedraw && null != drawingControl.TemporaryPolylinePoints)
         {
            drawingControl.DrawTemporaryXORSegments(false);
         }
         // The line starts from the stored world start point and not from pt1, so the start does
         // not move if the view changes mid-drag.
         GeometryPoint[] pts = new GeometryPoint[]{WorldStartPoint, worldStopPoint};
         drawingControl.TemporaryPolylinePoints = new GeometryPoint[1][];
         drawingControl.TemporaryPolylinePoints[0] = pts;

         if (drawingControl.AllowPartialRedraw)
         {
            drawingControl.DrawTemporaryXORSegments(true);
         }
         else
         {
            // Without partial redraw the whole control is repainted, and that also draws the
            // temporary polyline.
            drawingControl.Restore();
         }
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
         // Get the source and destination for the link
         GeometryPoint deviceStarting = new GeometryPoint(StartPoint.X, StartPoint.Y);
         // Both points are converted again with the current view, which differs from
         // m_worldStartPoint if the view changed since the interaction was created.
         GeometryPoint deviceStopping = new GeometryPoint(StopPoint.X, StopPoint.Y);
         GeometryPoint worldStart = drawingControl.DeviceToWorld(deviceStarting);
         GeometryPoint worldStop = drawingControl.DeviceToWorld(deviceStopping);
         ArrayList pointArray = new ArrayList(2);
         pointArray.Add(worldStart);
         pointArray.Add(worldStop);
         // The completed event receives an ArrayList holding two world points: the start and then
         // the stop.
         m_geometry = pointArray;
      }
      #endregion

      #region Events
      #endregion

      #region IDrawingTool Members

      public override void HandleMouseDown(IDrawingControl drawingControl, MouseEventArgs e, Keys modifierKeys)
      {
         // Recorded before the base call, because the base completes and pops the interaction
         // during that call.
         m_deviceStopPoint = new GeometryPoint(e.X, e.Y);
         base.HandleMouseDown(drawingControl, e, modifierKeys);
      }
      #endregion

      #region Data
      GeometryPoint m_worldStartPoint;
      GeometryPoint m_deviceStopPoint;
      #endregion
   }   
}
