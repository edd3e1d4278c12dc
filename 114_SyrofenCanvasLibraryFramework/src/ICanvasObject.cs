/*
 * Sets the common contract for everything drawn on a layer. It covers identity through Type, ID
 * and LayerID, the selection and removal flags, and drawing with a selection offset. It also
 * covers bounding boxes, hit-testing that yields a handle, moving and DXF export.
 */
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasObject
    public interface ICanvasObject : IStorageAtom, INamable
    {
        CanvasObjectType Type { get; }
        int ID { get; }
        int LayerID { get; }
        bool IsSelectable { get; set; }
        bool IsSelected { get; set; }
        bool IsRemoveable { get; set; }

        CanvasObjectIdentifier GetCanvasObjectIdentifier();
        void Draw(ICanvasDriver canvasDriver, GeometryPoint selectionOffset);
        GeometryRectangle GetBoundingBox(ICanvasDriver canvasDriver);
        /// <summary>
        /// Unlike GetBoundingBox, this returns a nullable value, so callers must handle a result
        /// that has no value.
        /// </summary>
        GeometryRectangle? GetVisibleBoundingBox(ICanvasDriver canvasDriver);
        bool ContainsPoint(GeometryPoint point, ICanvasDriver canvasDriver, out ICanvasObjectHandle canvasObjectHandle);
        /// <summary>
        /// Both removal overloads and RestoreToLayer report their outcome as a bool.
        /// </summary>
        bool RemoveFromLayer();
        bool RemoveFromLayer(bool forceRemove);
        bool RestoreToLayer();
        void MoveBy(GeometryPoint offset);
        void MoveBy(GeometryPoint offset, int handleIndex);
        IDXFElement[] GetDXFElements(ICanvasDriver canvasDriver, GeometryPoint origin, Unit horizontalLengthUnit, Unit verticalLengthUnit);
    }
    #endregion
}
