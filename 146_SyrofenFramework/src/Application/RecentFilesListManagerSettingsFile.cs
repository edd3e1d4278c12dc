/*
 * Stores a RecentFilesListManager as a settings file, building it from construction arguments and
 * refreshing its menu items when the stored element is activated.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Application
{
    public class RecentFilesListManagerSettingsFile : SimpleSettingsFile
    {
        public RecentFilesListManagerSettingsFile(string astringLabel, string astringFullPath) : base(astringLabel, astringFullPath)
        {
        }

        protected override void ActivateStorageElement(IStorageElement aelement)
        {
            ((RecentFilesListManager)aelement).AdjustMenuItems();
        }

        protected override IStorageElement NewStorageElement(object[] aarrayArg)
        {
            // Expects the menu item editor as the first argument and an int as the second.
            return new RecentFilesListManager((IMenuItemEditor)aarrayArg[0], (int)aarrayArg[1]);
        }
    }
}
