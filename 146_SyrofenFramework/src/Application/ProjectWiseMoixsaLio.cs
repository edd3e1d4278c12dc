/*
 * Declares contracts for projects and project managers that work with documents kept in a
 * ProjectWise data source, plus related options and a missing-installation notice.
 * IProjectWiseAwareProject reports whether a project lives there, saves it there, and adds shared
 * references. IProjectWiseAwareProjectManager extends IProjectManager with check-out, copy-out,
 * create, delete and existence queries addressed by data source, folder and document name. The two
 * options interfaces hold integration switches, and IProjectWiseNotInstalled shows the information
 * for a missing installation.
 */
using System;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public interface IProjectWiseAwareProject
    {
        bool InProjectWise { get; }
        ProjectWiseDocumentSpecification ProjectWiseDocumentSpecification { get; }
        bool AddSharedProjectWiseReference(ProjectProperties app, ProjectWiseFileProxy file);
        /// <summary>
        /// Unlike the previous method, this one takes no ProjectWiseFileProxy, so the document is
        /// not passed in by the caller.
        /// </summary>
        bool AddSharedProjectWiseReferenceInteractive(ProjectProperties app);
        ProjectWiseDocumentSpecification ProjectWiseSaveAs(ProjectProperties app);
    }

    public interface IProjectWiseAwareProjectManager : IProjectManager
    {
        bool IsProjectWiseAvailable { get; }
        void ProjectWiseChangeDatasourceInteractive();
        /// <summary>
        /// Check-out and copy-out of a project both return a ClientProject for a document
        /// specification. The Interactive overloads take no specification, at most a file filter
        /// string.
        /// </summary>
        ClientProject ProjectWiseCheckOut(ProjectWiseDocumentSpecification apwds);
        ClientProject ProjectWiseCopyOut(ProjectWiseDocumentSpecification apwds);
        ClientProject ProjectWiseCheckOutInteractive();
        ClientProject ProjectWiseCheckOutInteractive(string fileFilterString);
        /// <summary>
        /// Non-project files come back as a ProjectWiseFacade.Document rather than a ClientProject.
        /// This is the shape of all the NonProjectFile methods except the copy-out ones, which
        /// return a string.
        /// </summary>
        ProjectWiseFacade.Document ProjectWiseCheckOutInteractiveNonProjectFile(bool aboolCheckOut);
        ProjectWiseFacade.Document ProjectWiseCheckOutInteractiveNonProjectFile(bool aboolCheckOut, string fileFilterString);
        ProjectWiseFacade.Document ProjectWiseCreateInteractiveNonProjectFile(string localFileName, bool aboolCheckOut);
        Datasource ProjectWiseDatasourceNamed(String astringName);
        Datasource ProjectWiseDefaultDatasource { get; set; }
        void ProjectWiseCreate(DocumentCreationProperties adcp);
        void ProjectWiseDelete(String astringDatasource, String astringFolder, String astringDocument);
        /// <summary>
        /// An existence check takes data source, folder and document names as separate strings. The
        /// next overload adds a considerUseDescription flag, which also appears on one copy-out
        /// overload.
        /// </summary>
        Boolean ProjectWiseExists(String astringDatasource, String astringFolder, String astringDocument);
        Boolean ProjectWiseExists(String astringDatasource, String astringFolder, String astringDocument, Boolean considerUseDescription);
        ClientProject ProjectWisePartnerClientProject();
        void EnableDesktopIntegrationOnProjectWiseLaunch();
        string EnsureLocalFile(ProjectWiseDocumentSpecification docSpec);
        string ProjectWiseCopyOutNonProjectFile(string astringFolder, string astringDocument);
        string ProjectWiseCopyOutNonProjectFile(ProjectWiseDocumentSpecification docSpec);
        string ProjectWiseCopyOutNonProjectFile(ProjectWiseDocumentSpecification docSpec, Boolean considerUseDescription);
        ProjectWiseFacade.Document ProjectWiseCheckOutNonProjectFile(string astringFolder, string astringDocument);
        ProjectWiseFacade.Document ProjectWiseCheckOutNonProjectFile(ProjectWiseDocumentSpecification docSpec);
        /// <summary>
        /// Both properties are write-only, so callers can set them but cannot read them back
        /// through this interface.
        /// </summary>
        string ProjectWiseToForceLoad { set; }
        bool MasterFileIsOpenedFromPW { set; }
    }

    public interface IProjectWiseGlobalUserOptions
    {
        bool UpdateServerOnSave { get; set; }
    }

    public interface IProjectWiseIntegrationOptions
    {
        string ProjectWiseInstallationDirectory { get; set; }
        bool ProjectWiseIntegrationEnabled { get; set; }
        bool CanSupportProjectWiseIntegration { get; set; }
        bool CaptiveEnvironmentEnabled { get; set; }
        bool IntegrationVariesPerModel { get; set; }
        /// <summary>
        /// The one member of this options set that has no setter.
        /// </summary>
        bool ProjectAssociatedStateForPromptsIsNotAssociatedWithAModel { get; }
    }

    public interface IProjectWiseNotInstalled
    {
        void ShowProjectWiseMissingInformation();
    }
}
