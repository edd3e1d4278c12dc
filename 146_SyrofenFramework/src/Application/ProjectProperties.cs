/*
 * Carries the settings a caller hands to the project manager when opening or creating a project.
 * These are paths, ProjectWise location data, UI callbacks, the lock type, result location choices
 * and save-as choices. ProjectException wraps failures, and the static factories start from a
 * fresh default instance and fill in the project path. Only DefaultAppFilesDir is static, and
 * setting it also updates the library's application runtime path.
 */
using System;

namespace Syrofen.Framework.Application
{
	
	/// <summary>
	/// The wrapping constructor copies the inner exception's message and keeps the exception as
	/// InnerException; ae must not be null, because ae.Message is read in the base call.
	/// </summary>
	public class ProjectException : ApplicationException {
		
		public ProjectException(Exception ae):base(ae.Message, ae) {
		}
		
		public ProjectException(string astring):base(astring) {
		}
	}
	
	/// <summary>
	/// Passes information about the datasource and project path to the project manager for the online case
	/// </summary>
	public class ProjectProperties
	{
        /// <summary>
        /// Static, so a single value is shared by every ProjectProperties instance.
        /// </summary>
        private static string m_stringAppFilesDir = string.Empty;
        private bool m_boolDisableEvents;
        private bool m_boolNeedImport;
        private string m_stringPathProjectNominal;
        private string m_stringPathDatabasePrototype;
        private string m_stringProjectWiseFolderNamePath;
        private string m_stringProjectWiseFileName;
        private string m_stringProjectWiseDataSource;
        private Syrofen.Support.User.IMessageQuestionHandler m_imessageQuestionHandler;
        private Syrofen.Support.User.IProgressIndicator m_iProgressIndicator;
        private Syrofen.Support.Support.LockType m_lockType;
        private Syrofen.ProjectWiseFacade.ClientProject m_clientproject;      
        private Syrofen.ProjectWiseFacade.IProjectCloseQuestionHandler m_iprojectclosequestionhandler;
        private bool m_IsCustomResultFileLocation;
        private string m_CustomResultFileLocation = string.Empty;
        private bool m_boolOpenOnSaveAs = true;
        private bool m_ShouldClearArcGISSettingsOnSaveAs = true;

        /// <summary>
        /// Returns a new instance on every read, so the factories can change it without affecting
        /// other callers.
        /// </summary>
        public static ProjectProperties Default => new ProjectProperties();

        public static ProjectProperties DefaultClientProject(Syrofen.ProjectWiseFacade.ClientProject aclientproject)
        {
            ProjectProperties projectProperties = Default;

            // The nominal path is the local path of the client project's master document, so
            // aclientproject and its MasterDocument must not be null.
            projectProperties.NominalProjectPath = aclientproject.MasterDocument.LocalPath;
            projectProperties.ClientProject = aclientproject;
            return projectProperties;
        }

        public static ProjectProperties DefaultNominalProjectPath(string path)
        {
            ProjectProperties projectProperties = Default;

            projectProperties.NominalProjectPath = path;
            return projectProperties;
        }

        /// <summary>
        /// Defaults are a ReadWrite lock and true for OpenOnSaveAs and
        /// ShouldClearArcGISSettingsOnSaveAs. Every other flag is false and every other reference
        /// and path is null, except CustomResultFileLocation, which starts empty.
        /// </summary>
        public ProjectProperties()
		{
            m_lockType = Syrofen.Support.Support.LockType.ReadWrite;
        }


        public static string DefaultAppFilesDir
        {
            get => m_stringAppFilesDir;

            // The setter writes both the field and ApplicationLibrary.ApplicationRuntimePath, but
            // the getter reads only the field, so a change made directly to the library value does
            // not show here.
            set
            {
                m_stringAppFilesDir = value;
                Syrofen.Support.Library.ApplicationLibrary.ApplicationRuntimePath = value;
            }
        }


        public Syrofen.ProjectWiseFacade.ClientProject ClientProject 
		{
            get => m_clientproject;
            set => m_clientproject = value;
        }

		public bool DisableEvents  
		{
            get => m_boolDisableEvents;
            set => m_boolDisableEvents = value;
        }

		public bool NeedImport  
		{
            get => m_boolNeedImport;
            set => m_boolNeedImport = value;
        }

		public string NominalProjectPath  
		{
            get => m_stringPathProjectNominal;
            set => m_stringPathProjectNominal = value;
        }

		public string PrototypeDatabasePath  
		{
            get => m_stringPathDatabasePrototype;

            set => m_stringPathDatabasePrototype = value;
        }

		public string ProjectWiseFolderNamePath  
		{
            get => m_stringProjectWiseFolderNamePath;

            set => m_stringProjectWiseFolderNamePath = value;
        }

		public string ProjectWiseFileName 
		{
            get => m_stringProjectWiseFileName;

            set => m_stringProjectWiseFileName = value;
        }

		public string ProjectWiseDataSource 
		{
            get => m_stringProjectWiseDataSource;

            set => m_stringProjectWiseDataSource = value;
        }

		public Syrofen.Support.User.IMessageQuestionHandler MessageQuestionHandler 
		{
            get => m_imessageQuestionHandler;

            set => m_imessageQuestionHandler = value;
        }

		public Syrofen.Support.User.IProgressIndicator ProgressIndicator  
		{
            get => m_iProgressIndicator;

            set => m_iProgressIndicator = value;
        }

        public Syrofen.ProjectWiseFacade.IProjectCloseQuestionHandler ProjectCloseQuestionHandler
        {
            get => m_iprojectclosequestionhandler;
            set => m_iprojectclosequestionhandler = value;
        }

        public Syrofen.Support.Support.LockType FileLockType {
            get => m_lockType;
            set => m_lockType = value;
        }

        public bool IsCustomResultFileLocation
        {
            get => m_IsCustomResultFileLocation;
            set => m_IsCustomResultFileLocation = value;
        }

        public string CustomResultFileLocation
        {
            get => m_CustomResultFileLocation;
            set => m_CustomResultFileLocation = value;
        }

        public bool OpenOnSaveAs
        {
            get => m_boolOpenOnSaveAs;
            set => m_boolOpenOnSaveAs = value;
        }

        public bool ShouldClearArcGISSettingsOnSaveAs
        {
            get => m_ShouldClearArcGISSettingsOnSaveAs;
            set => m_ShouldClearArcGISSettingsOnSaveAs = value;
        }

        /// <summary>
        /// False unless a caller sets it.
        /// </summary>
        public bool NewFromSeed { get; set; }
    }
}
