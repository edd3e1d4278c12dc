using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Tests
{
    /// <summary>
    /// A profile of a ground line, two conduits and three manholes, at 50 ft to the inch across
    /// and 5 ft to the inch up, over stations 0 to 200 and elevations 96 to 105 (115's tests draw
    /// it in the profile-drawing window too).
    /// </summary>
    internal static class ProfileCanvas
    {
        public const int GroundLayerID = 1, ConduitLayerID = 2, ManholeLayerID = 3;

        public static void AddTo(ICanvas canvas)
        {
            canvas.SetScales(50, 5);
            AddPolylines(AddLayer(canvas, GroundLayerID, "Ground", 0, 160, 0), new[] { P(0, 105), P(100, 104), P(200, 103) });
            ICanvasLayer conduits = AddLayer(canvas, ConduitLayerID, "Conduits", 0, 0, 255);
            AddPolylines(conduits, new[] { P(0, 98), P(100, 97) });
            AddPolylines(conduits, new[] { P(100, 97), P(200, 96) });
            ICanvasLayer manholes = AddLayer(canvas, ManholeLayerID, "Manholes", 128, 0, 128);
            foreach (double station in new[] { 0.0, 100.0, 200.0 })
                manholes.AddCanvasObjectAs<IRectangleCanvasObject>(CanvasObjectType.RectangleCanvasObject, manholes.GetNextAvailableID())
                    .UpdateGeometry(GeometryRectangle.FromLTRB(station - 2, 105 - station / 100, station + 2, 98 - station / 100));
        }

        private static GeometryPoint P(double x, double y)
        {
            return new GeometryPoint(x, y);
        }

        private static ICanvasLayer AddLayer(ICanvas canvas, int id, string label, int red, int green, int blue)
        {
            ICanvasLayer layer = canvas.AddLayer(id);
            layer.Label = label;
            layer.Color = new DrawingColor((byte)red, (byte)green, (byte)blue, 255);
            return layer;
        }

        private static void AddPolylines(ICanvasLayer layer, GeometryPoint[] points)
        {
            layer.AddCanvasObjectAs<IPolylineCanvasObject>(CanvasObjectType.PolylineCanvasObject, layer.GetNextAvailableID()).UpdateGeometry(points);
        }
    }
}
