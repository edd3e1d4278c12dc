using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using System.Resources;
using System.Globalization;
using System.Reflection;

using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support.Wizard;
using Syrofen.Framework.Application;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using ParentFormModel = Syrofen.Framework.Application.SyrofenParentFormModel;
using Syrofen.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ProjectWiseFacade;

using Syrofen.Framework.Windows.Forms.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Domain.LibraryObjects.LibraryUpdaters;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Support;

using FormModel = Syrofen.Framework.Application.SyrofenFormModel;
using Syrofen.Domain.LibraryObjects.Install;

namespace Syrofen.Framework.Windows.Forms.Application
{
  #region SyrofenParentFormUIModelBase Class
  /// <summary>
  /// Abstract base class for the main application parent form.  This class provides a
  /// common implemenatation to mnaage the user interface pieces for the application.
  /// </summary>
  public abstract class SyrofenParentFormUIModelBase : SyrofenParentForm, IProjectManagementUI, IParentFormUIModel, IUIAdapter
  {
    #region Constructors
    /// <summary>
    /// Constructor used to create a named form model
    /// </summary>
    /// <param name="parentformmodel">Form model of the new form</param>
    public SyrofenParentFormUIModelBase(SyrofenParentFormModel parentformmodel)
      : base(parentformmodel)
    {
      
      //  Reset the context helper.  This will create a blank context that
      //  can be used as a safe default for tests/forms that do not have a 
      //  fully initialized application.
      ContextManager.ResetContext();
    }
    #endregion // Constructors

    #region virtual methods

    /// <summary>
    /// The action factory is created first; this also builds and caches the query application
    /// state. NewQueryApplicationState overrides must therefore be usable by the time this runs.
    /// </summary>
    public virtual void InitializeOnStartUp()
    {
        ApplicationModel.SetActionFactory(NewActionFactory());
        ModelessFormRegistry.Current.Initialize(ApplicationModel.ProjectManager);
    }


    /// <summary>
    /// Opens a new project with a given project name
    /// </summary>
    /// <param name="filename">file to open</param>
    /// <returns>true if project was opened, false otherwise</returns>
    public virtual bool NewProject(string filename)
    {
      return NewFile(filename);
    }

    /// <summary>
    /// Opens a new untitled project with custom project properties
    /// </summary>
    /// <param name="app">project configuration properties</param>
    /// <returns>true if project was opened, false otherwise</returns>
    public virtual bool NewUntitledProject(ProjectProperties app)
    {
      return NewUntitledFile(app);
    }


    #endregion

    #region IProjectManagementUI Members

    /// <summary>
    /// Animation is forced on for the open. The caller's setting is restored even if OpenFile
    /// throws; exceptions are not caught here.
    /// </summary>
    public bool OpenProject(string filename)
    {
        bool bRetVal = false;

        bool init = AnimationFormManager.Current.ShouldAnimate;

        try
        {
            AnimationFormManager.Current.ShouldAnimate = true;

            bRetVal = this.OpenFile(filename);
        }
        finally
        {
            AnimationFormManager.Current.ShouldAnimate = init;
        }

        return bRetVal;
    }

    public bool SaveCurrentProject()
    {
        return SaveCurrentProjectImpl(false);
    }

    /// <summary>
    /// A ProjectException is shown as a warning and not rethrown, so the caller cannot tell the
    /// save failed. The finally block still stops the animation.
    /// </summary>
    public void SaveProject(IProject project)
    {
        bool init = AnimationFormManager.Current.ShouldAnimate;

        try
        {
            AnimationFormManager.Current.ShouldAnimate = true;

            AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], this);

            project.Save(ProjectProperties.Default);
        }
        catch (ProjectException ex)
        {
            MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow, ex.Message, ApplicationModel.Description.Label);
            return;
        }
        finally
        {
            AnimationFormManager.Current.StopAnimation();
            AnimationFormManager.Current.ShouldAnimate = init;
        }
    }

    /// <summary>
    /// Performs a hidden, quiet "save-as" -- used for creating temporary files.
    /// </summary>
    /// <param name="projectFilename"></param>
    /// <returns></returns>
    public bool QuietSaveAsProject(string projectFilename)
    {
      return SaveAsProjectQuietly(ParentFormModel.CurrentProject, projectFilename);
    }

    public bool CloseCurrentProject()
    {
      return CloseCurrentFile();
    }

    public bool SaveAsProject(string filename)
    {
     // Defaults to showing the animation.
     return SaveAsProject(filename, true);
    }

    /// <summary>
    /// Performs a save-as on a project.
    /// </summary>
    /// <param name="fileName">Filename for the new saved project.</param>
    /// <param name="showAnimation">True to show animation during operation.</param>
    /// <returns>True if the operation was successful.</returns>
    public bool SaveAsProject(string fileName, bool showAnimation)
    {
       bool init = AnimationFormManager.Current.ShouldAnimate;        
       bool bRetVal = true;

       try
       {
           // Unlike OpenProject, this uses the caller's choice rather than forcing animation on.
           AnimationFormManager.Current.ShouldAnimate = showAnimation;
           bRetVal = SaveAsFile(fileName);
       }
       catch (ProjectException ex)
       {
           MessageBoxLibrary.ShowWarning(
               ApplicationModel.UserInterface.OwnerWindow, ex.Message, ApplicationModel.Description.Label);
           bRetVal = false;
       }
       finally
       {
           AnimationFormManager.Current.ShouldAnimate = init;
       }

       return bRetVal;
    }

    public bool SaveAllProjects()
    {
        return SaveAllFiles();
    }

    public bool CheckForUnsavedProjects(bool aboolAll)
    {
        return CheckForUnsavedChanges(aboolAll);
    }

    /// <summary>
    /// Execute a command that opens a view of some kind 
    /// </summary>
    /// <param name="type">Type of the command<see cref="CommandType"/></param>
    /// <returns>the user control for the command </returns>
    public virtual object ExecuteCommand(CommandType type)
    {
      // Passes null data, which the shown cases do not read.
      return ExecuteCommand(type, null);
    }

    /// <summary>
    /// Execute a command that opens a view of some kind 
    /// </summary>
    /// <param name="type">Type of the command<see cref="CommandType"/></param>
    /// <param name="data"></param>
    /// <returns>the user control for the command </returns>
    public virtual object ExecuteCommand(CommandType type, object data)
    {
        // Tracking is ended in finally, including the early return for ProjectOptions and any
        // exception from a command.
        ApplicationModel.LicensedFeatureSet.BeginFeatureTracking();
        try
        {
            switch (type)
            {
                case CommandType.AboutBox:
                    ShowAboutBox();
                    break;

                case CommandType.SaveAndUpdateProjectWiseServerCopy:
                    // The feature is marked before saving, so the mark is recorded even if the
                    // save fails.
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.FileUpdateServerCopy);
                    SaveCurrentProjectImpl(true);
                    break;
                
                case CommandType.ProjectProperties:
                    // The only case with a result: a boxed bool from the properties action. Every
                    // other case returns null.
                    return OpenProjectProperties();

                default:
                    MessageBox.Show("The type: " + type.ToString() + " is not yet handled.");
                    break;
            }
        }
        finally
        {
            ApplicationModel.LicensedFeatureSet.EndFeatureTracking();
        }

        return null;
    }



    /// <summary>
    /// Any exception is reported as FilePromptResult.Error instead of propagating.
    /// </summary>
    public override FilePromptResult ProjectWiseOpen(string fileFilterString)
    {
        FilePromptResult flRetVal = FilePromptResult.Cancel;

        try
        {
            flRetVal = ProjectWiseOpenImpl(fileFilterString);
        }
        catch
        {
            flRetVal = FilePromptResult.Error;
        }

        return flRetVal;
    }

    /// <summary>
    /// Performs a ProjectWise save-as saving a project to ProjectWise.
    /// </summary>
    /// <returns></returns>
    public virtual bool ProjectWiseSaveAs()
    {
        // Only OK counts as success; Cancel and Error both give false.
        return ProjectWiseSaveAs(null) == FilePromptResult.OK;
    }

    public FilePromptResult ProjectWiseSaveAs(ProjectWiseDocumentSpecification fileToCreate)
    {
        FilePromptResult filePromptResult = FilePromptResult.Cancel;

        try
        {
            filePromptResult = ProjectWiseSaveAsImpl(fileToCreate);
        }
        catch
        {
            filePromptResult = FilePromptResult.Error;
        }

        return filePromptResult;
    }

    /// <summary>
    /// Method opens a dialog for changing the ProjectWise data source on New/Open/SaveAs operations.
    /// </summary>
    /// <returns>True if changed successfully.</returns>
    public virtual bool ProjectWiseChangeDataSource()
    {
        bool retVal = false;

        try
        {
            // True only means the menu handler returned without throwing. Every exception is
            // swallowed and reported as false.
            this.menuButtonItemFileProjectWiseChangeDataSource_Activate(this, EventArgs.Empty);
            retVal = true;
        }
        catch
        {
            retVal = false;
        }

        return retVal;
    }

    /// <summary>
    /// Create a IQueryUIApplicationState context for this operation.
    /// </summary>
    /// <typeparam name="TQueryApplicationStateType"></typeparam>
    /// <returns></returns>
    public TQueryApplicationStateType GetQueryApplicationState<TQueryApplicationStateType>() where TQueryApplicationStateType : class, IQueryApplicationState
    {
      // Built once and cached. A later call with another type argument returns the same instance
      // cast to that type, or null if it does not implement it.
      if (m_queryApplicationState == null)
        m_queryApplicationState = NewQueryApplicationState();

        return m_queryApplicationState as TQueryApplicationStateType;
    }

    #endregion

    #region Wrappers provided to avoid obsolete deprecation warnings.

    /// <summary>
    /// Gets whether the project is in a openning state
    /// </summary>
    public new bool IsOpening
    {
      // These members hide the base ones with new. A call through a base-class reference reaches
      // the base member, not these fields.
      get { return m_boolIsOpening; }
      set { m_boolIsOpening = value; }
    }

    /// <summary>
    /// Gets whether the application is in the project closing state.
    /// </summary>
    public new bool ClosingProject
    {
      get { return m_boolClosingProject; }
      set { m_boolClosingProject = value; }
    }

    /// <summary>
    /// Get the current FormModel
    /// </summary>
    public new SyrofenParentFormModel SyrofenParentFormModel
    {
      // Throws InvalidCastException if FormModel is not an SyrofenParentFormModel.
      get { return (SyrofenParentFormModel)FormModel; }
    }

    public ProjectExplorerListViewControlProxy ProjectExplorerProxy
    {
        get 
        {
            // Built on first access. The model from NewProjectExplorerListViewControlModel is
            // loaded between DoLazyInitialization and PostInitialization.
            if (m_listviewProjectExplorerProxy == null)
          {

              m_listviewProjectExplorerProxy = new ProjectExplorerListViewControlProxy();
              m_listviewProjectExplorerProxy.DoLazyInitialization();
              m_listviewProjectExplorerProxy.WrappedControl.LoadUserControl(NewProjectExplorerListViewControlModel());
              m_listviewProjectExplorerProxy.PostInitialization();

          }

          return this.m_listviewProjectExplorerProxy;
        }
    }

    public ProjectExplorerListViewControl ProjectExplorer
    {
        get {
            // Reading this property creates the explorer if it does not exist yet.
            return ProjectExplorerProxy.WrappedControl;
      }
    }

    #endregion Wrappers provided to avoid obsolete deprecation warnings.

    #region Protected Methods
        /// <summary>
        /// Opens the project properties form.
        /// </summary>
        /// <returns>Whether the form opened successfully.</returns>
        protected virtual bool OpenProjectProperties()
        {
            // Relies on a UIActionFactory, which InitializeOnStartUp installs through
            // NewActionFactory.
            return ApplicationModel.GetActionFactory<UIActionFactory>().GetOpenProjectPropertiesAction().Execute();
        }

        protected virtual ProjectExplorerListViewControlModel NewProjectExplorerListViewControlModel()
        {
            // ApplicationModel must implement IDomainApplicationModel, or the cast throws.
            return new ProjectExplorerListViewControlModel((IDomainApplicationModel)ApplicationModel, this);
        }



        private void InitializeComponent()
        {
            ResourceManager resources = new System.Resources.ResourceManager(typeof(SyrofenParentFormUIModelBase));
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "SyrofenParentFormUIModelBase";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
        }

        /// <summary>
        /// Checks for open flex tables, and will ask the user if they would like to close the open flex tables.
        /// </summary>
        /// <param name="aflexTableUserControl"></param>
        /// <returns></returns>
        protected virtual MessageHandlerResult CheckForOpenFlexTables(FlexTableManagerUserControl aflexTableUserControl)
        {
            // Yes means the caller may proceed: either no tables were open, or the user agreed and
            // they were closed. No means the user kept them open.
            if (aflexTableUserControl.HasOpenFlexTables())
            {
                // prompt to close
                MessageHandlerResult mhr = ShowQuestion(TextManager.Current["CloseOpenFlexTablesUDX"], TextManager.Current["CloseOpenFlexTableCaptionUDX"], false);
                // close open tables if yeas, and return yes
                if (mhr == MessageHandlerResult.Yes)
                {
                    aflexTableUserControl.CloseFlexTables();
                    return MessageHandlerResult.Yes;
                }
                // return no if not
                return MessageHandlerResult.No;
            }

            return MessageHandlerResult.Yes;
        }

        protected void RegisterEngineeringLibraries(
             string xmlInstallerFilename, string libraryBasePath, HmiProductBeta product)
        {
            EngineeringLibraryRegistrar registrar = new EngineeringLibraryRegistrar();
            registrar.Install(xmlInstallerFilename, libraryBasePath);
        }

       
        protected virtual void UpdateDatabaseCaches(IDomainProject project)
        {
   

            // The animation is shown only if it was already enabled on entry, and it is stopped
            // only if still enabled.
            bool old = AnimationFormManager.Current.ShouldAnimate;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (AnimationFormManager.Current.ShouldAnimate)
                {
                    AnimationFormManager.Current.ShouldAnimate = true;
                    AnimationFormManager.Current.StartAnimation(TextManager.Current["hfwf.UpdateDatabaseCacheAnimationText"], this);
                }

                // The data source must be both an IDataSourceConnection and a DataSourceBase. It
                // is initialized before caches are updated.
                IDataSourceConnection dataSource = (IDataSourceConnection)project.DomainDataSet.DomainDataSetManager.DataSource;
                ((DataSourceBase)dataSource).Initialize(null,null);

                dataSource.UpdateCaches(CompactOperationContext.CompleteOperations);                
            }
            finally
            {
                if (AnimationFormManager.Current.ShouldAnimate)
                {
                    AnimationFormManager.Current.StopAnimation();
                    AnimationFormManager.Current.ShouldAnimate = old;
                }
                // The cursor returns to Default, not to the cursor in use before the call.
                Cursor.Current = Cursors.Default;
            }
        }


      protected virtual void LazyRegisterEngineeringLibraries()
        {
            // GetExecutingAssembly returns the assembly that holds this base class, not a derived
            // class's assembly. The installer file is therefore looked up beside this assembly.
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            string dirPath = System.IO.Path.GetDirectoryName(thisExe.Location);
            // Libraries go under a folder per application and major version: version 10.2 of an
            // application "App" gives "App\10\". InvariantCulture keeps the digits unlocalized.
            string libPath =
          ApplicationLibrary.GetCommonApplicationDataPath(((ApplicationDescriptionBase)this.ApplicationModel.Description).ApplicationName
                   + "\\" + this.ApplicationModel.Description.Version.Major.ToString(CultureInfo.InvariantCulture) + "\\", false);
          // Derived classes supply the installer file name by overriding
          // EngineeringLibraryFileName.
          RegisterEngineeringLibraries(System.IO.Path.Combine(dirPath, EngineeringLibraryFileName), libPath,
                                           (HmiProductBeta)this.ApplicationModel.Description.HmiProduct);
        }
        

        /// <summary>
        /// Upgrades engineering libraries to the latest version of that library type. Please
        /// call RegisterEngineeringLibraries if there is a new engineering library installed,
        /// otherwise the new feature family documents won't be around and registered to upgrade.
        /// </summary>
        /// <param name="newEngineeringLibraryType">New type of library type</param>
        /// <param name="libraryTranslaterCreator">Library translater creator (a function)</param>
        /// <param name="engineeringLibraries">List of engineering libraries</param>
        /// <param name="version">Version of the new family libraries</param>
        protected virtual void UpgradeEngineeringLibraries(
          string newEngineeringLibraryType, GenericGetOneObjectEventHandler<ILibraryTranslater> libraryTranslaterCreator, EngineeringLibraryCollection engineeringLibraries, Version version)
      {
        // Libraries are upgraded one at a time. A ProjectWiseException affects only the current
        // library: it is traced, shown as a warning, and the loop moves on. Any other exception
        // leaves the loop and stops the remaining libraries. A library is skipped without a
        // message when ProjectWise is unavailable, the checkout fails, the local file or folder is
        // missing, the file is not writable, creation fails or translation fails.
        for(int i=0;i<engineeringLibraries.Count;i++)
        {
          Document document = null;
          bool checkedOut = false;
          try
          {
            IEngineeringLibrary oldLibrary = engineeringLibraries[i];

            string fullpathName;
            if (oldLibrary.IsInProjectWise)
            {
              //ProjectWise
              // Don't massacre ProjectWise
              if (EngineeringLibraryService.ProjectWiseManager.IsProjectWiseAvailable == false)
                continue;

              ProjectWiseDocumentSpecification specification =
                  new ProjectWiseDocumentSpecification(oldLibrary.Source);              
              document = EngineeringLibraryService.ProjectWiseManager.NewDocument(specification.DataSourceName);
              //The checkout may fail if the library is checked out by another user
              if (document.CheckOut(specification.Folder, specification.DocumentName) == false)
                continue;
              checkedOut = true;
              fullpathName = document.LocalPath;

            }
            else
            {
              fullpathName = oldLibrary.Source;
            }

            string libPathFolder = Path.GetDirectoryName(fullpathName);
            string oldLibFolder = oldLibrary.Source;
            string oldLibPathFolder = Path.GetDirectoryName(fullpathName);

            // Since this is not PW, make sure the file and its folder exist.
            if (oldLibrary.IsInProjectWise == false
                  && (File.Exists(fullpathName) == false || Directory.Exists(oldLibPathFolder) == false))
            {
                continue;
            }

            // Files the user cannot write to are left at the old format without notice.
            if (FileLibrary.IsAuthorizedForWrite(fullpathName))
            {
              string libName = Path.GetFileNameWithoutExtension(fullpathName);
              // The translation target sits next to the source, so "C:\libs\Pipes.xml" gets a
              // temporary "C:\libs\Pipes.new".
              string libTempFilename = Path.ChangeExtension(fullpathName, "new");
              Guid newGuid= Guid.Empty;
              try
              {                
                // Creation failures are swallowed. Guid.Empty then means the library is skipped.
                newGuid = EngineeringLibraryService.CreateAndRegisterEngineeringLibrary(
                  libTempFilename, newEngineeringLibraryType, (HmiProductBeta)ApplicationModel.Description.HmiProduct);
              }
              catch
              {
              }
              if (newGuid != Guid.Empty)
              {
                IEngineeringLibrary newEngineeringLibrary =
                  EngineeringLibraryService.EngineeringLibrary(newGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);

                bool translationFailed = false;
                try
                {
                  // A new translater comes from the delegate for each library. An exception from
                  // the delegate counts as a failed translation.
                  ILibraryTranslater translater = libraryTranslaterCreator();
                  translater.TranslateFile(oldLibrary, newEngineeringLibrary);
                }
                catch
                {
                    translationFailed = true;
                }

                if (!translationFailed)
                {
                  string backupfullname = Path.ChangeExtension(fullpathName, "bak");
                  // The temporary library's registration is dropped here. Only the copy under the
                  // final name is registered below, using its serialized source.
                  EngineeringLibraryService.UnregisterEngineeringLibrary(
                    newGuid, (HmiProductBeta)ApplicationModel.Description.HmiProduct);

                  // Backup is "Pipes.bak" beside the original and replaces any earlier backup. The
                  // original file itself stays in place.
                  File.Copy(fullpathName, backupfullname, true);

                  // Path.ChangeExtension adds the dot itself, so "C:\libs\Pipes.xml" becomes
                  // "C:\libs\Pipes.(SS4).xml". Any existing file with that name is overwritten.
                  fullpathName = Path.ChangeExtension(fullpathName, "(SS4).xml");

                  File.Copy(libTempFilename, fullpathName, true);

                  string libsource = fullpathName;

                  if (document != null)
                  {
                    Document newdocument =
                      EngineeringLibraryService.ProjectWiseManager.NewDocument(document.OwningDatasource.Name);
                    newdocument.Create(document.FolderNamePath, fullpathName, false);
                    // Document doesn't support ProjectWiseDocumentSpecification, so let's do it ourselves.
                    libsource = new ProjectWiseDocumentSpecification(newdocument.OwningDatasource.Name,
                                                                     newdocument.FolderNamePath,
                                                                     newdocument.Name,
                                                                     newdocument.DocumentGuid).Serialize();
                    // On success, the checked-out original is unlocked only after the new document
                    // has been created in the same folder.
                    checkedOut = false;
                    document.Unlock();
                  }

                  try
                  {
                    // The new library is registered before the old one is unregistered. If
                    // registration throws, the old registration is kept and the error is
                    // swallowed.
                    EngineeringLibraryService.RegisterEngineeringLibrary(
                      libsource, newEngineeringLibrary.EngineeringLibraryTypeName, (HmiProductBeta)ApplicationModel.Description.HmiProduct);

                    EngineeringLibraryService.UnregisterEngineeringLibrary(
                     oldLibrary.Guid, (HmiProductBeta)ApplicationModel.Description.HmiProduct, version);
                  }
                  catch
                  {
                    //unexpected error
                  }
                }
              }
            }
          }
          catch(ProjectWiseException ex)
          {              
            TraceLibrary.WriteLine(HmTraceLevel.Release,this,"UpgradeEngineeringLibraries",ex);
            MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow, ex.Message
              , TextManager.Current["PWEngineeringLibraryUpdateFailed"] );
          }      
          finally
          {
            if (checkedOut)
              document.Unlock();
          }
        }
      }

        /// <summary>
      /// Create the IQueryUIApplicationState for this model, can be overridden to provide new options.
      /// </summary>
      /// <returns></returns>
      protected virtual IQueryApplicationState NewQueryApplicationState()
      {
        return new QueryUIApplicationState(this.ApplicationModel, this);
      }

      protected virtual ActionFactory NewActionFactory()
      {
          // NewQueryApplicationState must return an IQueryUIApplicationState, or this factory
          // receives null.
          return new UIActionFactory(GetQueryApplicationState<IQueryUIApplicationState>());
      }

      protected abstract SyrofenDockingUserControlModel NewDockingUserControlModel(DockingManagerType atypeDockingManager);


    protected virtual string EngineeringLibraryFileName
    {
      get {
          return string.Empty;
      }
    }

      /// <summary>
      /// Uses the action factory to open the about box.
      /// </summary>
       protected virtual void ShowAboutBox()
       {
           ApplicationModel.GetActionFactory<UIActionFactory>().GetOpenAboutBoxAction().Execute();
       }
    #endregion Protected Methods

    #region Private Methods
        /// <summary>
        /// Saves the current project.
        /// </summary>
        /// <param name="forceUpdatePWServerCopy">Whether to always update the server if the project is
        /// managed by ProjectWise.</param>
        /// <returns></returns>
        private bool SaveCurrentProjectImpl(bool forceUpdatePWServerCopy)
        {
            bool bRetVal = true;

            bool init = AnimationFormManager.Current.ShouldAnimate;

            try
            {

                AnimationFormManager.Current.ShouldAnimate = true;
                AnimationFormManager.Current.StartAnimation(TextManager.Current["PleaseWait"], this);

                // The cast runs on every save, not only forced ones, so UserOptions must always
                // implement IProjectWiseGlobalUserOptions.
                IProjectWiseGlobalUserOptions pwOptions = (IProjectWiseGlobalUserOptions)this.ApplicationModel.UserOptions;
                bool oldVal = false;
                if (forceUpdatePWServerCopy)
                {
                    oldVal = pwOptions.UpdateServerOnSave;
                    pwOptions.UpdateServerOnSave = true;
                }

                try
                {
                    bRetVal = this.SaveCurrentFile();
                }
                finally
                {
                    // The user's UpdateServerOnSave setting is restored even when SaveCurrentFile
                    // throws.
                    if (forceUpdatePWServerCopy)
                    {
                        pwOptions.UpdateServerOnSave = oldVal;
                    }
                }
            }
            catch (ProjectException ex)
            {
                MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow, ex.Message, ApplicationModel.Description.Label);
                bRetVal = false;
            }
            finally
            {
                AnimationFormManager.Current.StopAnimation();
                AnimationFormManager.Current.ShouldAnimate = init;
            }

            return bRetVal;
        }

        private bool m_boolIsOpening = false;
        private bool m_boolClosingProject;
        private ProjectExplorerListViewControlProxy m_listviewProjectExplorerProxy;
        private IQueryApplicationState m_queryApplicationState;
        #endregion Private Methods

        /// <summary>
        /// Connect the UI to the model which is a user interface to COM
        /// </summary>
        /// <param name="aiui">COM user interface</param>
        public abstract void SetCOMUserInterface(IUserInterface aiui);

        /// <summary>
        /// This method is called after the main window is constructed
        /// and is about to be shown.  It is intended for derived classes
        /// so they can perform operations after construction.
        /// </summary>
    public abstract bool DoLazyInitialization();

      public abstract IProjectApplicationModel ApplicationModel { get; }

  }
  #endregion SyrofenParentFormUIModelBase Class
}
