/*
 * A table column that records only a width.
 */
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework
{
    #region ITableColumnCanvasObject
    public interface ITableColumnCanvasObject
    {
        double Width { get; }
        void UpdateWidth(double width);
    }
    #endregion
}
