/*
 * Read-only query for whether a window is maximized; the maximize/restore button reads it on each
 * paint and tooltip lookup.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal interface IQueryIsMaximized
    {
        bool IsMaximized { get; }
    }
}
