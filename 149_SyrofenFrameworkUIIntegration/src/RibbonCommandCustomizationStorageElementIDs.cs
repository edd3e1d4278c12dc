/*
 * Numeric IDs of the three ribbon customization storage elements, paired by member name with the
 * Names and Versions constants.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct RibbonCommandCustomizationStorageElementIDs
    {
        public const int QuickAccessToolBar = 1;
        public const int GlobalUserSettings = 2;
        public const int DropDownToggleSettings = 3;
    }
}
