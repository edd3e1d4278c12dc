/*
 * Something drawn that is not a canvas object: it has no ID or layer, and its Draw takes no
 * selection offset. It still has a bounding box and DXF export.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface IDecorationObject
    {
        void Draw(ICanvasDriver canvasDriver);
        GeometryRectangle GetBoundingBox(ICanvasDriver canvasDriver);
        IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit);
    }
}
