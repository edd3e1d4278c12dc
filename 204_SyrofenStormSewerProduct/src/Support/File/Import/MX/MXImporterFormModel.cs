/*
 * Holds the paths and options for an MX Drainage import form and copies files out of ProjectWise
 * for it. The constructor derives the default folder and the MXDRAINAGE folder from the project
 * file path; the other paths and the gutter and profile flags are plain properties set by the
 * form. CopyOutFromProjectWise switches the application's default ProjectWise datasource to the
 * one named in the document path when needed. It logs in if that datasource is not open, checks
 * that the document exists and copies it out, then restores any datasource it replaced.
 * IsProjectWiseAvailable shows a notice the first time ProjectWise is found unavailable.
 */
using System;
using System.Windows;


using System.IO;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Support.File.Import;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.StormSewerProduct.Support.File.Import.MX
{
    public class MXImporterFormModel : SyrofenParentFormModel
    {
        public const string MXIDParamsFile = "IDParams.prm";
        /// <summary>
        /// Appended to the project file's folder to form the MXDRAINAGE path.
        /// </summary>
        public const string MXDrainagePath = @"\MXDRAINAGE";


        #region member variable

        private string m_MXDRAINAGEPath = null;
        private string m_MXSchemeFile = null;
        private string m_MXPublicPath = null;
        private string m_MXProjectPath = null;
        private string m_MXPrivatePath = null;

        private bool m_MXImportGutters;
        private bool m_MXImportProfiles;
        
        private string m_DefaultPath = null;

        private string m_DatabaseProjectWisePath = null;

        #endregion

        

        #region constructor

        /// <summary>
        /// Treats the project as a MicroStation one.
        /// </summary>
        public MXImporterFormModel(IApplicationModel aapplicationModel, string mxProjectFile, bool forceProjectWiseOnly)
            : this(aapplicationModel, mxProjectFile, forceProjectWiseOnly, true)
        {
        }

        public MXImporterFormModel(IApplicationModel aapplicationModel, 
            string mxProjectFile, 
            bool forceProjectWiseOnly,
            bool isMicroStation)
            : base("MXImporterFormModel", aapplicationModel)
        {
            m_forceProjectWiseOnly = forceProjectWiseOnly;
            m_MXProjectFile = mxProjectFile;
            // For a project file in folder D, the drainage path becomes D\MXDRAINAGE. A file name
            // with no folder gives an empty directory, so the path is just \MXDRAINAGE.
            m_DefaultPath = Path.GetDirectoryName(mxProjectFile);
            m_MXDRAINAGEPath = m_DefaultPath + MXDrainagePath;
            m_isMicroStation = isMicroStation;
        }

        /// <summary>
        /// Cleared the first time IsProjectWiseAvailable shows its notice, so the notice appears
        /// once unless the flag is set back to true.
        /// </summary>
        private bool m_promptForProjectWiseIntergrationNotAvailable = true;

        #endregion




        #region public method
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Exposes the protected application model to callers outside the class.
        /// </summary>
        public IApplicationModel GetApplicationModel()
        {
            return ApplicationModel;
        }




        #region Project Wise Methods

       
        

        private bool m_forceProjectWiseOnly;
        private string m_MXProjectFile;


        /// <summary>
        /// The application model must be an IDomainApplicationModel whose project manager
        /// implements the ProjectWise interface, or the casts throw.
        /// </summary>
        private IProjectWiseAwareProjectManager ProjectWiseAwareProjectManager
        {
            get
            {
                return (IProjectWiseAwareProjectManager)((IDomainApplicationModel)ApplicationModel).ProjectManager;
            }
        }

        /// <summary>
        /// Returns true only when the document exists and the copy-out gives a non-empty local
        /// path. Failures, including any exception, are reported to the user in message boxes
        /// instead of being thrown.
        /// </summary>
        public bool CopyOutFromProjectWise(string ProjectWisePath, out string LocalCopiedOutPath)
        {

            bool is_ok = true;
            bool return_status = false;
            LocalCopiedOutPath = string.Empty;
            Datasource tempDatasource = null;
            try
            {
                ProjectWiseDocumentSpecification docSpec = new ProjectWiseDocumentSpecification(ProjectWisePath);
                // Switch the datasource to the proper one if necessary
                if (ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource == null)
                {
                    // With no default datasource, the one named in the path becomes the default
                    // and is kept after the call, since tempDatasource stays null.
                    ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource = ProjectWiseAwareProjectManager.ProjectWiseDatasourceNamed(docSpec.DataSourceName);
                }
                // A nameless default, or one whose name differs from the path's (ignoring case),
                // is saved in tempDatasource and replaced, so the finally block can put it back.
                if (string.IsNullOrEmpty(ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.Name) || 
                    (!ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.Name.Equals(docSpec.DataSourceName, StringComparison.OrdinalIgnoreCase)))
                {
                    tempDatasource = ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource;
                    ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource = ProjectWiseAwareProjectManager.ProjectWiseDatasourceNamed(docSpec.DataSourceName);
                }

                // If Datasource is closed, interactively login
                if (!ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.IsOpen || !ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.EnsureIsOpen())
                    is_ok = ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource.LoginInteractive();

                // is_ok is false only when an interactive login was needed and failed.
                // EnsureIsOpen is tried only when the datasource already reports itself open.
                if (is_ok)
                {
                    if (!ProjectWiseAwareProjectManager.ProjectWiseExists(docSpec.DataSourceName, docSpec.Folder, docSpec.DocumentName, true))
                    {
                        MessageBoxLibrary.ShowInfo(OwnerWindow, TextManager.Current["MXDrainage_ProjectWisePathDoesNotExists", ProjectWisePath], ApplicationModel.Description.Label);
                    }
                    else
                    {
                        LocalCopiedOutPath = ProjectWiseAwareProjectManager.ProjectWiseCopyOutNonProjectFile(docSpec, true);
                        if (string.IsNullOrEmpty(LocalCopiedOutPath))
                        {
                            // Error copying out the project from ProjectWise.  Notify the user.
                            MessageBoxLibrary.ShowInfo(OwnerWindow, TextManager.Current["MXDrainage_ProjectWiseCopyOutFailed", ProjectWisePath], ApplicationModel.Description.Label);
                        }
                        else
                        {
                            return_status = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                // An exception leaves return_status false.
                MessageBoxLibrary.ShowException(OwnerWindow, ex, ApplicationModel.Description.Label, this);

            }
            finally
            {
                // Restore the datasource to the one originally set if necessary
                if (tempDatasource != null)
                    ProjectWiseAwareProjectManager.ProjectWiseDefaultDatasource = tempDatasource;
            }
            return return_status;
        }

        #endregion
       


        #region public property


        public bool PromptForProjectWiseIntegrationNotAvailable
        {
            get { return m_promptForProjectWiseIntergrationNotAvailable; }
            set { m_promptForProjectWiseIntergrationNotAvailable = value; }
        }
        public string MXSchemeFile
        {
            get { return m_MXSchemeFile; }
            set { m_MXSchemeFile = value; }
        }

        public string MXPublicPath
        {
            get { return m_MXPublicPath; }
            set { m_MXPublicPath = value; }
        }

        public string MXProjectPath
        {
            get { return m_MXProjectPath; }
            set { m_MXProjectPath = value; }
        }

        public string MXPrivatePath
        {
            get { return m_MXPrivatePath; }
            set { m_MXPrivatePath = value; }
        }


        public string MXDRAINAGEPath
        {
            get { return m_MXDRAINAGEPath; }
            set { m_MXDRAINAGEPath = value; }
        }

        public bool MXImportGutters
        {
            get { return m_MXImportGutters; }
            set { m_MXImportGutters = value; }
        }

        public bool MXImportProfiles
        {
            get { return m_MXImportProfiles; }
            set { m_MXImportProfiles = value; }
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
        /// The application model must also be an IProjectApplicationModel for this cast to succeed.
        /// </summary>
        public IProjectWiseIntegrationOptions ProjectWiseIntegrationOptions
        {
            get
            {
                return ((IProjectApplicationModel)ApplicationModel).ProjectWiseIntegrationOptions;

            }
        }
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public bool ForceProjectWiseOnly
        {
            get { return m_forceProjectWiseOnly; }
        }
        public string MXProjectFile
        {
            get { return m_MXProjectFile; }
        }

        /// <summary>
        /// If the base reports ProjectWise available, that result is returned. Otherwise the notice
        /// is shown only while the prompt flag is set, and the result is false.
        /// </summary>
        public override bool IsProjectWiseAvailable
        {
            get
            {
                if (base.IsProjectWiseAvailable)
                    return true;

                if (PromptForProjectWiseIntegrationNotAvailable)
                {
                    PromptForProjectWiseIntegrationNotAvailable = false;
                    MessageBoxLibrary.ShowProjectWiseInformation(
                        (IWin32Window)OwnerWindow, ApplicationDescription.Label);
                }

                return false;
            }
        }

        private bool m_isMicroStation;

        /// <summary>
        /// Indicates whether the MX Drainage projct is MicroStation.  If false the MX Drainage project is InRoads.
        /// </summary>
        public bool IsMicroStation
        {
            get { return m_isMicroStation; }
        }


       
        #endregion
        #endregion
    }
}
