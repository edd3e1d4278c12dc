/*
 * Given one canvas object, returns the objects in its group, either all of them or only those that
 * fit TCanvasObject.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    public interface ICanvasObjectGroupManager
    {
        ICanvasObject[] GetAllObjectsInGroup(ICanvasObject canvasObject);
        TCanvasObject[] GetAllObjectsInGroupOfType<TCanvasObject>(ICanvasObject canvasObject) where TCanvasObject : class, ICanvasObject;
    }
}
