/*
 * Styles a ribbon button can take; Regular is zero, so it is the default.
 */
namespace Syrofen.Framework.UI.Integration
{
    public enum ButtonStyle
    {
        Regular = 0,
        RegularTextOnly,
        DropDown,
        DropDownOnly,
        DropDownToggle,
        Toggle
    }
}
