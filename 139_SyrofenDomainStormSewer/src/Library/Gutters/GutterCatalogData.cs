/*
 * Pairs a catalog gutter ID with its shape; both are set once in the constructor.
 */
namespace Syrofen.Domain.StormSewer.Library.Gutters
{
    public class GutterCatalogData
    {
        public GutterCatalogData(int id, GutterShapeTypeEnum shape)
        {
            ID = id;
            GutterShape = shape;
        }

        public int ID { get; private set; }
        public GutterShapeTypeEnum GutterShape { get; private set; }
    }
}
