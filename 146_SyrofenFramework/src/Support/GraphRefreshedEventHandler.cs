/*
 * Handler signature that receives only the chart control that was refreshed, with no sender or
 * event arguments.
 */
namespace Syrofen.Framework.Support
{
    public delegate void GraphRefreshedEventHandler(object chartControl);
}
