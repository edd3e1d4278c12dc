/*
 * A table row with a height and a label, each changed through its own update method.
 */
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ITableRowCanvasObject
    public interface ITableRowCanvasObject
    {
        double Height { get; }
        string Label { get; }
        void UpdateHeight(double height);
        void UpdateLabel(string label);
    }
    #endregion
}
