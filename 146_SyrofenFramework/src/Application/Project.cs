namespace Syrofen.Framework.Application
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Syrofen.Support.Support;
    using Syrofen.Framework.Manager;
    using Syrofen.ProjectWiseFacade;
    using Syrofen.Support.User;
    using Syrofen.Support.Units;

    /// <summary>
    /// Specifies the contract for a project.
    /// </summary>
    public interface IProject : ILabeled
    {
        #region Methods

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Closes the specified app.
        /// </summary>
        /// <param name="app">The app.</param>
        void Close(ProjectProperties app);

        /// <summary>
        /// Creates the specified astring location.
        /// </summary>
        /// <param name="astringLocation">The astring location.</param>
        void Create(string astringLocation);

        /// <summary>
        /// Creates the specified app.
        /// </summary>
        /// <param name="app">The app.</param>
        void Create(ProjectProperties app);

        #endregion Methods

        #region Properties

        /// <summary>
        /// The file location of the project.
        /// </summary>
        string  FullPath { get; set; }
        /// <summary>
        /// IsDirty and IsOpen are read-only; they change as a result of open, save and close calls.
        /// </summary>
        bool    IsDirty { get; }
        bool    IsOpen { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is untitled.
        /// </summary>
        /// <value>
        /// True if this instance is untitled, otherwise False.
        /// </value>
        bool IsUntitled { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance schema is current.
        /// </summary>
        /// <value>
        /// True if this instance schema is current, otherwise False.
        /// </value>
        bool IsSchemaCurrent { get; }
        /// <summary>
        /// AllowEdit can be set, but AllowSave is read-only, so editing may be allowed while saving
        /// is not.
        /// </summary>
        bool AllowEdit { get; set; }
        bool AllowSave { get; }
        /// <summary>
        /// Extension of the lead file; the project manager uses it to build untitled names.
        /// </summary>
        string LeadFileExtension { get; }
        /// <summary>
        /// Database or File mode.
        /// </summary>
        ProjectMode Mode { get; }
        /// <summary>
        /// Controls how numbers in this project are presented.
        /// </summary>
        NumericPresentationManager NumericPresentationManager { get; }
        /// <summary>
        /// Title, company, notes and result-file settings of this project.
        /// </summary>
        IProjectOptions Options { get; }

        /// <summary>
        /// Opens the project specified.
        /// </summary>
        /// <param name="app">The app.</param>
        void Open(ProjectProperties app);

        /// <summary>
        /// Manager that holds this project.
        /// </summary>
        IProjectManager ProjectManager { get; }
        /// <summary>
        /// Report options of this project, kept apart from the global report options.
        /// </summary>
        ReportOptionsBase ProjectReportOptions { get; }
        /// <summary>
        /// A size category; Unknown, which is 0, is the default value of the enum.
        /// </summary>
        ProjectSize ProjectSize { get; }

        /// <summary>
        /// Removes this instance.
        /// </summary>
        void Remove();

        /// <summary>
        /// Saves the specified app.
        /// </summary>
        /// <param name="app">The app.</param>
        void Save(ProjectProperties app);

        /// <summary>
        /// Saves as the specified app.
        /// </summary>
        /// <param name="app">The app.</param>
        void SaveAs(ProjectProperties app);

        /// <summary>
        /// Gets the undo manager.
        /// </summary>
        /// <value>
        /// The undo manager.
        /// </value>
        Syrofen.Framework.Support.UndoManager UndoManager { get; }

        /// <summary>
        /// Keeps the user notifications of this project.
        /// </summary>
        IUserNotificationManager UserNotificationManager { get; }
        #endregion Properties
    }

    /// <summary>
    /// Specifies the contract for the file backing a project.
    /// </summary>
    public interface IProjectFile
    {
        /// <summary>
        /// The file behind a project: the nominal path is the one the user sees, and the
        /// transaction path is a separate path that can differ from it.
        /// </summary>
        bool IsOpen { get; }
        string NominalPath { get; }
        string TransactionPath { get; }
        ProjectMode Mode { get; }
        /// <summary>
        /// Unsigned count of opens; it cannot go negative.
        /// </summary>
        uint TotalNumberOfOpens { get; set; }

        /// <summary>
        /// Checks that the file named in the properties exists.
        /// </summary>
        void CheckExists(ProjectProperties app);
        void Close();
        void Create(ProjectProperties app);
        /// <summary>
        /// Checks the read-only state of the given nominal path.
        /// </summary>
        bool IsReadOnly(string astringPathNominal);
        void Open(ProjectProperties app);
        /// <summary>
        /// Moves the file to a new nominal path.
        /// </summary>
        void Relocate(string astringPathNominal);
        void Save(ProjectProperties app);
        void SaveAs(ProjectProperties app);
    }

    /// <summary>
    /// Specifies the contract for managing the open projects.
    /// </summary>
    public interface IProjectManager : IProjectEventChannel
    {
        /// <summary>
        /// Keeps the set of open projects and raises project events through the channel it
        /// inherits.
        /// </summary>
        IProject AddProject();
        /// <summary>
        /// Application model this manager belongs to.
        /// </summary>
        IProjectApplicationModel ApplicationModel { get; }
        /// <summary>
        /// Closes only the current project.
        /// </summary>
        void CloseCurrentProject(ProjectProperties app);
        /// <summary>
        /// Creates a project at the given path.
        /// </summary>
        void CreateProject(string asPath);
        /// <summary>
        /// Creates a project that has no file name yet.
        /// </summary>
        void CreateUntitledProject(ProjectProperties app);
        /// <summary>
        /// Finds the next free untitled name for the given extension.
        /// </summary>
        string FindNextUntitledProjectName(string aLeadFileExtension);
        /// <summary>
        /// Opens the project named in the properties.
        /// </summary>
        void OpenProject(ProjectProperties app);
        /// <summary>
        /// An untyped IList of open projects; Count gives their number.
        /// </summary>
        IList Projects { get; }
        int Count { get; }
        /// <summary>
        /// Can be set, which changes the current project.
        /// </summary>
        IProject CurrentProject { get; set; }
        /// <summary>
        /// Returns an open project with this nominal path; open projects are matched by nominal
        /// path, so one path maps to one open project.
        /// </summary>
        IProject FindAlreadyOpen(string astringPathNominal);
    }

    /// <summary>
    /// Specifies the contract for the options of a project.
    /// </summary>
    public interface IProjectOptions
    {
        /// <summary>
        /// Descriptive details of the project.
        /// </summary>
        DateTime Date { get; set; }
        string Title { get; set; }
        string Company { get; set; }
        string Engineer { get; set; }
        string Notes { get; set; }
        /// <summary>
        /// Format used to show element identifiers.
        /// </summary>
        Syrofen.Framework.Adapting.ElementIdentifierFormat ElementIdentifierFormat { get; set; }
        /// <summary>
        /// When this is false, the custom location, root and format strings do not apply.
        /// </summary>
        bool IsCustomResultFileLocation { get; set; }
        string CustomResultFileLocation { get; set; }
        string CustomResultFileLocationRoot { get; set; }
        string CustomResultFileLocationFormat { get; set; }
        /// <summary>
        /// Format used to filter by product.
        /// </summary>
        Syrofen.Framework.Adapting.ProductFilterFormat ProductFilterFormat { get; set; }
    }
}
