/*
 * Kinds of title bar button: close, maximize/restore, minimize and help.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal enum TitleBarButtonType
    {
        Close,
        MaximizeRestore,
        Minimize,
        Help
    }
}
