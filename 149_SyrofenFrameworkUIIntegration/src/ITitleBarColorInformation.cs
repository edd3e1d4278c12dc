/*
 * Supplies the back, fore and highlight colors that the title bar buttons read when they paint.
 */
using System.Drawing;

namespace Syrofen.Framework.UI.Integration
{
    internal interface ITitleBarColorInformation
    {
        Color GetTitleBarButtonBackColor();
        Color GetTitleBarButtonForeColor();
        Color GetTitleBarButtonHighlightColor();
    }
}
