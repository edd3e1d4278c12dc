/*
 * Treats every canvas object as a group of its own: the group query returns just the given object,
 * and the typed query returns it only when it is of the requested type. The canvas passed to the
 * constructor is not kept.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    /// <summary>
    /// An ICanvasObjectGroupManager that does not actually group anything together.
    /// </summary>
    public class NullCanvasObjectGroupManager : ICanvasObjectGroupManager
    {
        #region Constructors

        public NullCanvasObjectGroupManager(ICanvas canvas)
        {
            return;
        }

        #endregion

        #region Public Methods

        public ICanvasObject[] GetAllObjectsInGroup(ICanvasObject canvasObject)
        {
            return new ICanvasObject[] { canvasObject };
        }

        public TCanvasObject[] GetAllObjectsInGroupOfType<TCanvasObject>(ICanvasObject canvasObject) where TCanvasObject : class, ICanvasObject
        {
            TCanvasObject newCanvasObject = canvasObject as TCanvasObject;
            // A failed cast gives an empty array, not null.
            return newCanvasObject != null ? new TCanvasObject[] { newCanvasObject } : new TCanvasObject[] { };
        }

        #endregion
    }
}
