/*
 * Loads drainage file paths for the importer form from per-user registry configurations, and
 * copies files out of a ProjectWise data source to local disk. The constructor calls
 * SearchProjectRegistry, which lists the subkey names under InRoadsKey into ProjectConfigurations.
 * A caller then passes one of those names to SetProjectConfiguration, which fills the filename and
 * path properties from that subkey's values. CopyOutFromProjectWise can switch the project
 * manager's default data source to the one named in the path, and restores the one it replaced
 * afterwards. IsProjectWiseAvailable shows its information message at most once while
 * PromptForProjectWiseIntegrationNotAvailable stays false.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

using Microsoft.Win32;

namespace Syrofen.Drawing.Control.Application
{
  public class InRoadsImporterFormModel : SyrofenParentFormModel
	{
    /// <summary>
    /// Registry paths under HKEY_CURRENT_USER; InRoadsKey tries OptionalInRoadsKeyString first and
    /// falls back to InRoadsKeyString only when the first key does not exist.
    /// </summary>
    public const string InRoadsKeyString = "SOFTWARE\\Bentley\\InRoadsGroup\\Applications\\Version 8.11\\DefaultPaths";
    public const string OptionalInRoadsKeyString = "SOFTWARE\\Bentley\\InRoadsGroup\\Applications\\Version 8.11.9\\DefaultPaths";
    /// <summary>
    /// Value names read from a configuration subkey by SetProjectConfiguration; DrainagePath is
    /// preferred for DefaultPath, and ProjectDefaultDirectoryPath is read only when DrainagePath is
    /// null or empty.
    /// </summary>
    public const string InRoadsStructureKeyString = "DrainageStructures";
    public const string InRoadsRainfallKeyString = "RainfallData";
    public const string InRoadsPreferencesString = "XMLPreferencesPath";
    public const string InRoadsDrainagePath = "DrainagePath";
    public const string InRoadsProjectDirectoryDefault = "ProjectDefaultDirectoryPath";

    /// <summary>
    /// Created on the first read of ProjectConfigurations, so callers never see null, even when no
    /// registry key was found.
    /// </summary>
    private ArrayList m_ProjectConfigurations = null;
    private string m_DatFileName;
    private string m_IdfFileName;
    private string m_XinFileName;
    private string m_SdbFileName;
    private string m_DefaultPath;
    private string m_DatabaseProjectWisePath;
    private bool m_forceProjectWiseOnly;
    /// <summary>
    /// Starts true so that the first failed availability check shows the message;
    /// IsProjectWiseAvailable then clears it.
    /// </summary>
    private bool m_promptForProjectWiseIntergrationNotAvailable = true;

    public InRoadsImporterFormModel(IApplicationModel aapplicationModel, bool forceProjectWiseOnly)
			: base("InRoadsImporterFormModel", aapplicationModel)
		{
			// Runs before the flag below is stored; the registry scan does not read that flag.
			SearchProjectRegistry();
      m_forceProjectWiseOnly = forceProjectWiseOnly;
		}

    public override void Dispose()
    {
      base.Dispose();
    }

    public bool PromptForProjectWiseIntegrationNotAvailable
    {
      get { return m_promptForProjectWiseIntergrationNotAvailable; }
      set { m_promptForProjectWiseIntergrationNotAvailable = value; }
    }

    public ArrayList ProjectConfigurations
    {
      get 
			{ 
				if (m_ProjectConfigurations == null)
					m_ProjectConfigurations = new ArrayList();
        return m_ProjectConfigurations; 
      }
    }

    public string StructureFilename
    {
      get { return m_DatFileName; }
      set { m_DatFileName = value; }
    }

    public string RainfallDataFilename
    {
      get { return m_IdfFileName; }
      set { m_IdfFileName = value; }
    }

    public string PreferencesFilename
    {
      get { return m_XinFileName; }
      set { m_XinFileName = value; }
    }

    public string DatabaseFilename
    {
      get { return m_SdbFileName; }
      set { m_SdbFileName = value; }
    }

    public string DatabaseProjectWisePath
    {
      get { return m_DatabaseProjectWisePath; }
      set { m_DatabaseProjectWisePath = value; }
    }

    public string DefaultPath
    {
      get { return m_DefaultPath; }
      set { m_DefaultPath = value; }
    }

		/// <summary>
		/// Each read opens a new RegistryKey handle, or returns null when neither path exists.
		/// </summary>
		public RegistryKey InRoadsKey
    {
			get
			{
				RegistryKey currentUserKey = Registry.CurrentUser;
				RegistryKey defaultPaths = currentUserKey.OpenSubKey(OptionalInRoadsKeyString);
				if (defaultPaths == null)
					defaultPaths = currentUserKey.OpenSubKey(InRoadsKeyString);
				return defaultPaths;
			}
    }

		public IProjectWiseIntegrationOptions ProjectWiseIntegrationOptions
    {
      get 
			{ 
				return ((IProjectApplicationModel)ApplicationModel).ProjectWiseIntegrationOptions;
			}
    }

    public bool ForceProjectWiseOnly
    {
      get { return m_forceProjectWiseOnly; }
    }

		/// <summary>
		/// Returns true only when InRoadsKey exists and has a subkey named configName; otherwise
		/// the properties keep their previous values. Registry GetValue yields null for a missing
		/// value, so any property set here may be null even after a true result, and a value that
		/// is not a string type makes the cast throw. For example, if DrainagePath is empty and
		/// ProjectDefaultDirectoryPath holds a folder, DefaultPath ends up as that folder.
		/// </summary>
		public bool SetProjectConfiguration(string configName)
    {
      try
      {
        //Open SubKey

				RegistryKey defaultPaths = InRoadsKey;

				if(defaultPaths != null)
        {
					RegistryKey ProjectConfiguration = defaultPaths.OpenSubKey(configName);

          if(ProjectConfiguration != null)
          {
            StructureFilename =         (string)ProjectConfiguration.GetValue(InRoadsStructureKeyString);
            RainfallDataFilename =      (string)ProjectConfiguration.GetValue(InRoadsRainfallKeyString);
            PreferencesFilename =       (string)ProjectConfiguration.GetValue(InRoadsPreferencesString);
            DefaultPath =               (string)ProjectConfiguration.GetValue(InRoadsDrainagePath);
            if (string.IsNullOrEmpty(DefaultPath))
              DefaultPath =             (string)ProjectConfiguration.GetValue(InRoadsProjectDirectoryDefault);
            return true;
          }
        } 
      }
      finally
      {}
      return false;
    }			

    public IApplicationModel GetApplicationModel()
    {
      return this.ApplicationModel;
    }

    /// <summary>
    /// Appends every subkey name of InRoadsKey to ProjectConfigurations; with no key, the list
    /// stays empty. Only the constructor calls it, so the list is filled once.
    /// </summary>
    private void SearchProjectRegistry()
    {
      try
      {
				RegistryKey defaultPaths = InRoadsKey;
        if (defaultPaths != null)
        {
          string[] ProjectConfigurationNames = defaultPaths.GetSubKeyNames();
          foreach (string name in ProjectConfigurationNames)
          {
            ProjectConfigurations.Add(name);
          }
        }
      }
      finally
      {}
    }

    /// <summary>
    /// Casts the application model and its project manager; if either does not implement the
    /// interface it is cast to, the cast throws InvalidCastException.
    /// </summary>
    private IProjectWiseAwareProjectManager ProjectWiseAwareProjectManager
    {
      get { return (IProjectWiseAwareProjectManager)((IProjectApplicationModel)ApplicationModel).ProjectManager; }
    }

    /// <summary>
    /// Has a side effect: when the base check fails and the prompt flag is set, it shows an
    /// information box and clears the flag. For example, two reads with no integration show the box
    /// on the first read only and return false both times; setting
    /// PromptForProjectWiseIntegrationNotAvailable back to true re-arms it.
    /// </summary>
    public override bool IsProjectWiseAvailable
    {
      get
      {
        if (base.IsProjectWiseAvailable)
        {
          return true;
        }

        if (PromptForProjectWiseIntegrationNotAvailable)
        {
          PromptForProjectWiseIntegrationNotAvailable = false;
          MessageBoxLibrary.ShowProjectWiseInformation(OwnerWindow as IWin32Window, ApplicationDescription.Label);
        }
        return false;
      }
    }

    /// <summary>
    /// Copies the project wise path out and returns the local path where it was copied to.
    /// </summary>
    public bool CopyOutFromProjectWise(string ProjectWisePath, out string LocalCopiedOutPath)
    {
      // Starts true so that a data source that is already open skips the login and goes straight
      // to the existence check.
      bool loggedIn = true;
      bool copyResult = false;
      LocalCopiedOutPath = string.Empty;
      // Holds the previous default only when this method replaced it, so the finally block can put
      // it back.
      Syrofen.ProjectWiseFacade.Datasource activeDataSource = null;

      try
      {
        // Splits the path into a data source name, a folder and a document name, which the lookups
        // below use.
        ProjectWiseDocumentSpecification projectWiseSpecification = new ProjectWiseDocumentSpecification(ProjectWisePath);
        //If the the defaultDataSource is empty, it is not logged in, so log in instead of checking with DataSourceName.
        if (ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource == null)
          ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource = ProjectWiseAwareProjectManager.ProjectWiseDatasourceNamed(projectWiseSpecification.DataSourceName);
        // The name compare ignores case, so "Source" and "SOURCE" count as the same data source
        // and no switch happens. A default assigned in the null case above is not recorded in
        // activeDataSource, so it stays in place after return.
        if (string.IsNullOrEmpty(ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.Name)
          || !ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.Name.Equals(projectWiseSpecification.DataSourceName, StringComparison.OrdinalIgnoreCase))
        {
          activeDataSource = ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource;
          ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource = ProjectWiseAwareProjectManager.ProjectWiseDatasourceNamed(projectWiseSpecification.DataSourceName);
        }
        
        // A closed source goes straight to the interactive login (EnsureIsOpen would only show
        // the same login); for an open one EnsureIsOpen just confirms it, so loggedIn stays true.
        if (!ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.IsOpen || !ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.EnsureIsOpen())
          loggedIn = ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.LoginInteractive();
        // A failed interactive login leaves copyResult false and shows no message.
        if (loggedIn)
        {
          // A missing document is reported to the user, and the method returns false with
          // LocalCopiedOutPath still empty.
          if (!ProjectWiseAwareProjectManager.ProjectWiseExists(projectWiseSpecification.DataSourceName, projectWiseSpecification.Folder, projectWiseSpecification.DocumentName, true))
          {
            MessageBoxLibrary.ShowInfo(
              OwnerWindow,
              TextManager.Current["InRoadsDrainage_ProjectWisePathDoesNotExists", ProjectWisePath],
              ApplicationModel.Description.Label);
          }
          else
          {
            // A null or empty result from the copy-out counts as failure.
            LocalCopiedOutPath = ProjectWiseAwareProjectManager.ProjectWiseCopyOutNonProjectFile(projectWiseSpecification, true);

            if (string.IsNullOrEmpty(LocalCopiedOutPath))
              MessageBoxLibrary.ShowInfo(
                OwnerWindow,
                TextManager.Current["InRoadsDrainage_ProjectWiseCopyOutFailed", ProjectWisePath],
                ApplicationModel.Description.Label);
            else
              copyResult = true;
          }
        }
      }
      catch (Exception ex)
      {
        // Exceptions from parsing, switching, login or copy-out are shown to the user instead of
        // propagating, and the method then returns false.
        MessageBoxLibrary.ShowException(OwnerWindow, ex, ApplicationModel.Description.Label, this);
      }
      finally
      {
        //Set the ProjectWise Default data source back if it was set.
        if (activeDataSource != null)
          ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource = activeDataSource;
      }
      return copyResult;
    }
  }
}
