/*
 * Supplies grid axis settings in one call: the minimum, maximum and increment of the horizontal
 * axis, then the same for the vertical axis, then a units flag. It also declares a refresh event.
 */
using System;

namespace Syrofen.CanvasLibrary.Framework
{
    #region IGridAttributes
    public interface IGridAttributes
    {
        event EventHandler RefreshGridAttributes;

        void GetAttributes(
            out double horizontalMinimum, out double horizontalMaximum, out double horizontalIncrement,
            out double verticalMinimum, out double verticalMaximum, out double verticalIncrement,
            out bool isInUSUnits );
    }
    #endregion
}
