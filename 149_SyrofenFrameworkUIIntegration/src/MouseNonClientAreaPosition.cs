/*
 * Names where the mouse sits in a window's non-client area: a border edge or corner, the system
 * menu, the title bar, or None.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal enum MouseNonClientAreaPosition
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
        SystemMenu,
        TitleBar,
        None
    }
}
