using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
   /// <summary>
   /// Draws a polygon vertex by vertex, like the polyline interaction, showing it closed while it
   /// is drawn. The geometry handed on is the ArrayList of the world vertices (at least three).
   /// </summary>
   public class PolygonDrawingInteraction : PolylineDrawingInteraction
   {
      public PolygonDrawingInteraction(IDrawingControl drawingControl, Point startPoint)
         : base(drawingControl, startPoint)
      {
      }

      public PolygonDrawingInteraction(IDrawingControl drawingControl, Point startPoint, bool makeCurrentInteractionRestorable)
         : base(drawingControl, startPoint, makeCurrentInteractionRestorable)
      {
      }

      public override string Name
      {
         get { return "Polygon Interaction"; }
      }

      protected override int MinimumPointCount
      {
         get { return 3; }
      }

      protected override GeometryPoint[] GetTemporaryPoints(GeometryPoint[] points)
      {
         GeometryPoint[] closed = new GeometryPoint[points.Length + 1];
         points.CopyTo(closed, 0);
         closed[points.Length] = points[0];
         return closed;
      }
   }
}
