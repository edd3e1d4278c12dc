/*
 * Keeps the canvases, each reachable by position or by id.
 */
namespace Syrofen.CanvasLibrary.Framework
{
    #region ICanvasManager
    public interface ICanvasManager
    {
        bool Contains(int id);
        int AddCanvas(ICanvas canvas);
        void RemoveCanvas(ICanvas canvas);
        /// <summary>
        /// Takes a position, whereas Contains and CanvasFor take an id.
        /// </summary>
        ICanvas this[int index] { get; }
        int Count { get; }
        ICanvas CanvasFor(int id);
    }
    #endregion
}
