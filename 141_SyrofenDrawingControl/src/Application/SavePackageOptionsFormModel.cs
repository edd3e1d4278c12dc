/*
 * Holds the options for saving to a package file: four include flags and whether the background
 * checkbox is shown. The log file is included by default and the other files are not. The title
 * comes from the text manager, and the help ID is fixed.
 */
using Syrofen.Framework.Application;

using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
    public class SavePackageOptionsFormModel : SyrofenFormModel
    {
        public SavePackageOptionsFormModel(IApplicationModel applicationModel, bool showBackgroundCheckbox) : base("SavePackageOptionsFormModel", applicationModel)
        {
            this.IncludeLogFile = true;
            this.IncludeResultFiles = false;
            this.IncludeBackgroundFiles = false;
            this.IncludeBackupFiles = false;
            // Decided by the caller and fixed after construction, because the setter is private.
            this.ShowBackgroundCheckbox = showBackgroundCheckbox;
        }

        #region Overrides
        public override string Label
        {
            // The title is looked up by key on every read, so it follows the text manager's
            // current language.
            get { return TextManager.Current["SaveToPackageFileOptionsTitle"]; }
        }

        public override string HelpId
        {
            get
            {
                return "81550";
            }
        }
        #endregion Overrides

        public bool IncludeLogFile
        { get; set; }

        public bool IncludeResultFiles
        { get; set; }

        public bool IncludeBackgroundFiles
        { get; set; }

        /// <summary>
        /// Like the other include flags, this stays writable so the form can change it after the
        /// defaults are set.
        /// </summary>
        public bool IncludeBackupFiles
        { get; set; }

        public bool ShowBackgroundCheckbox { get; private set; }
    }
}
