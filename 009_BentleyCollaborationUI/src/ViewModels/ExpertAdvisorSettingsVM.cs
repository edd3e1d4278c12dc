/*
 * Backs the expert advisor settings view with one editable download folder. The constructor and
 * RestoreDefaults copy the folder from Globals.ExpertAdvisorSettings.UserSettings into
 * DownloadLocation, while the folder-picker command and data binding change it only in the view
 * model. Save writes it back to the shared settings and then persists them through
 * SettingsManager, and every operation logs exceptions instead of throwing.
 */
using Bentley.Collaboration.UI.Common;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Bentley.Collaboration.UI.ViewModels
{
    /// <summary>
    /// Expert Advisor Settings View Model
    /// </summary>
    public class ExpertAdvisorSettingsVM : ViewModelBase
    {
        #region Properties
        private string m_downloadLocation;
        /// <summary>
        /// Downloaded file location.
        /// </summary>
        public string DownloadLocation
        {
            get
            {
                return m_downloadLocation;
            }
            set
            {
                // Skipping equal values avoids a PropertyChanged notification when nothing
                // changed.
                if (m_downloadLocation == value)
                    return;

                m_downloadLocation = value;
                RaisePropertyChanged("DownloadLocation");
            }
        }
        #endregion //Properties

        public ExpertAdvisorSettingsVM()
        {
            Initialize();
        }

        public System.Windows.Input.ICommand ChooseDownloadLocationClickedCommand
        {
            // A new RelayCommand is built on every read of this property.
            get { return new RelayCommand<object>((obj) => ChooseDownloadLocationClicked(obj)); }
        }

        private void Initialize()
        {
            try
            {
                // Any exception while reading the settings is logged and leaves DownloadLocation
                // unchanged.
                this.DownloadLocation = Globals.ExpertAdvisorSettings.UserSettings.DefaultDownloadsFolder;
            }
            catch (Exception e)
            {
                Logging.OperationError("Exception in initialize method of expert advisor view model.", e);
            }
        }

        /// <summary>
        /// Restore application default settings.
        /// </summary>
        public void RestoreDefaults()
        {
            try
            {
                // Replaces the whole user settings object, so every setting, not only the folder,
                // takes whatever a new SettingsItem holds; Initialize then shows the new folder.
                Globals.ExpertAdvisorSettings.UserSettings = new Models.SettingsItem();
                this.Initialize();
            }
            catch (Exception e)
            {
                Logging.OperationError("Exception in restore defaults method of expert advisor view model.", e);
            }
        }

        /// <summary>
        /// Save the default settings.
        /// </summary>
        public async Task Save()
        {
            try
            {
                // The value is copied into the shared settings before persisting, so it stays
                // there even if UpdateUserSettings fails.
                Globals.ExpertAdvisorSettings.UserSettings.DefaultDownloadsFolder = this.DownloadLocation;
                await Managers.SettingsManager.UpdateUserSettings();
            }
            catch (Exception e)
            {
                Logging.OperationError("Exception in save method of expert advisor view model.", e);
            }
        }

        private void ChooseDownloadLocationClicked(object obj)
        {
            try
            {
                var locationDialog = Common.Dialogs.OpenSelectFolderDialog();
                // A null result leaves the current location in place.
                if (locationDialog != null)
                {
                    DownloadLocation = locationDialog.FullName;
                }

                // Feature use is recorded whether or not a folder was chosen.
                Utilities.FeatureTrackingAPI.MarkFeature(Utilities.FeatureTrackingAPI.ChooseDownloadLocationClicked);
            }
            catch (Exception e)
            {
                Logging.OperationError("Exception in choose download location clicked method of expert advisor view model.", e);
            }
        }
    }
}
