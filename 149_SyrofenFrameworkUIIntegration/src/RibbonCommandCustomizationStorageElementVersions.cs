/*
 * Format version of each ribbon customization storage element; all three are 1.
 */
namespace Syrofen.Framework.UI.Integration
{
    internal struct RibbonCommandCustomizationStorageElementVersions
    {
        public const int QuickAccessToolBar = 1;
        public const int GlobalUserSettings = 1;
        public const int DropDownToggleSettings = 1;
    }
}
