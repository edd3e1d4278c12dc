/*
 * Classifies a keyboard event as key down, key up, system key down, or other.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal enum KeyEventType
    {
        KeyDown,
        KeyUp,
        SysKeyDown,
        Other
    }
}
