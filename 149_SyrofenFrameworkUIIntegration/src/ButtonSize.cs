/*
 * Sizes a ribbon button can take; Small is zero, so it is the default.
 */
namespace Syrofen.Framework.UI.Integration
{
    public enum ButtonSize
    {
        Small = 0,
        Medium,
        Large
    }
}
