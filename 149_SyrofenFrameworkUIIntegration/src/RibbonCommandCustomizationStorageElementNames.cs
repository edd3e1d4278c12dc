/*
 * String names of the three ribbon customization storage elements; each value is spelled the same
 * as its member name.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct RibbonCommandCustomizationStorageElementNames
    {
        public const string QuickAccessToolBar = "QuickAccessToolBar";
        public const string GlobalUserSettings = "GlobalUserSettings";
        public const string DropDownToggleSettings = "DropDownToggleSettings";
    }
}
