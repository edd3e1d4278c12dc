using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syrofen.Drawing.Resources;
using Syrofen.Mapping;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Default Polygon Drawing Interaction
   /// </summary>
   public class DefaultPolygonDrawingInteraction : DrawingInteractionBase
   {
      #region Constructors

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="drawingControl">DrawingControl that is using this interaction.</param>
      /// <param name="startPoint">Starting point for drag operation in device coordinates.</param>
      /// <param name="numSides">Number of sides to draw.</param>
      public DefaultPolygonDrawingInteraction(IDrawingControl drawingControl, Point startPoint, int numSides) : base(drawingControl, startPoint)
      {
         m_numSides = numSides;
         // There is one slot more than the number of sides, because the last slot repeats the
         // first vertex to close the outline. Four sides give five points.
         m_points = new GeometryPoint[numSides+1];
      }
      #endregion

      #region Data
      int m_numSides;
      GeometryPoint[] m_points;
      #endregion

      #region Properties
      /// <summary>
      /// Display name for this interaction
      /// </summary>
      public override string Name
      {
         get {return "Default Polygon Interaction";}
      }

      /// <summary>
      /// The cursor for the interaction
      /// </summary>
      public override Cursor Cursor
      {
         get { return new CursorFactory().Cross; }
      }
      #endregion
      #region Public

      /// <summary>
      /// Used to notify registered drawing tools of changes in a drawing's coordinate offset.
      /// </summary>
      public override void HandleDrawingOffsetChanged(IDrawing drawing, DrawingOffsetChangedEventArgs e)
      {
         base.HandleDrawingOffsetChanged(drawing, e);
         m_geometry = UpdateCoordinatesToNewDrawingOffset(m_geometry as ArrayList, drawing, e.OldDrawingOffset, e.NewDrawingOffset);
         // Both the finished geometry and the working vertex array are moved to the new offset.
         m_points = UpdateCoordinatesToNewDrawingOffset(m_points, drawing, e.OldDrawingOffset, e.NewDrawingOffset);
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
         // Calculate the beginning and end of the line
         GeometryPoint workingStartPoint = drawingControl.DeviceToWorld(new GeometryPoint(pt1.X, pt1.Y));
         GeometryPoint workingStopPoint = drawingControl.DeviceToWorld(new GeometryPoint(pt2.X, pt2.Y));
         UpdatePoints(workingStartPoint, workingStopPoint);
         drawingControl.TemporaryPolylinePoints = new GeometryPoint[2][];
         drawingControl.TemporaryPolylinePoints[0] = new GeometryPoint[]{workingStartPoint, workingStopPoint};
         // The control keeps a reference to m_points, so later calls to UpdatePoints change what
         // it displays.
         drawingControl.TemporaryPolylinePoints[1] = m_points;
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
         // Get the source and destination for the link
         GeometryPoint deviceStarting = new GeometryPoint(StartPoint.X, StartPoint.Y);
         GeometryPoint deviceStopping = new GeometryPoint(StopPoint.X, StopPoint.Y);
         GeometryPoint worldStart = drawingControl.DeviceToWorld(deviceStarting);
         GeometryPoint worldStop = drawingControl.DeviceToWorld(deviceStopping);
         UpdatePoints(worldStart, worldStop);
         // Copies the vertices, so the reported list does not change if m_points is reused.
         m_geometry = new ArrayList(m_points);
      }

      /// <summary>
      /// Update the polygon points based on new start and stop points in world coordinates.
      /// </summary>
      /// <param name="p1">Starting point of polygon.</param>
      /// <param name="p2">Ending point of polygon.</param>
      protected virtual void UpdatePoints(GeometryPoint p1, GeometryPoint p2)
      {
         // A value of zero sides gives an infinite angle. One side still fills its two slots, both
         // with p2.
         double angle = 360.0/m_numSides;
         // The cursor is the first vertex and p1 is the centre. Each next vertex is the previous
         // one rotated by 360/n, for example 90 degrees for a square.
         m_points[0] = p2;
         for(int i=1; i<m_points.Length-1;i++)
         {
            // Default to rotate clockwise.
            m_points[i] = MathLibrary.RotatePoint(m_points[i-1], angle, p1);
         }
         // Closing the outline with p2 itself, instead of a rotated point, avoids a gap caused by
         // rounding.
         m_points[m_points.Length-1] = p2;
      }
      #endregion
   }   
}
