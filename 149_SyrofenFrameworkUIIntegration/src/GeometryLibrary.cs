namespace Syrofen.Framework.UI.Integration
{
    /// <summary>
    /// Converts WinForms screen points for WPF.
    /// </summary>
    internal static class GeometryLibrary
    {
        internal static System.Windows.Point GetWindowsPoint(System.Drawing.Point point)
        {
            return new System.Windows.Point(point.X, point.Y);
        }
    }
}
