/*
 * Declares the handler signature for tool-selected events, which carry ToolSelectedEventArgs.
 */
namespace Syrofen.Drawing.Domain
{
    public delegate void ToolSelectedHandler(object sender, ToolSelectedEventArgs e);
}
