/*
 * Declares DXF export layer data: the info for every layer, and the layer info for each DXF
 * element of a canvas object.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasDXFExportInfo
    {
        ICanvasDXFLayerInfo[] GetAllLayerInfo();
        CanvasObjectDXFLayerInfo[] GetCanvasObjectDXFLayerInfoForCanvasObjectDXFElements(
            ICanvasObject canvasObject, Syrofen.Framework.Support.Export.DXFWriter.IDXFElement[] dxfElements);
    }
}
