// Stand-ins for the OpenGL device's helpers whose code is not part of this checkout (symbology,
// background vector files, point and polygon settings, printing, image copies). The native
// OpenGL renderer is not on this machine, so nothing creates them here; the program draws through
// the GDI device instead.
namespace Syrofen.GraphicsLibrary.OpenGL
{
    internal class SymbologyManager
    {
    }

    internal class VectorFileDrawingHelper
    {
    }

    internal class PointDetails
    {
    }

    internal class PolygonDetails
    {
    }

    internal class PrinterHelper
    {
    }

    internal class ImageDrawingHelper
    {
    }
}
