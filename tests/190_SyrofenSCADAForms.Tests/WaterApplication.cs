/*
 * Provides a minimal licensed water application for the form tests. It has an application model
 * whose user interface is a shown window, a description whose app-files directory is the test
 * folder, and a project type with the formatter set the SCADA forms use. Its database file is
 * built on IdahoDataSource. A new project comes from InstantiateProject, and WaterProject's
 * NewDatabaseProjectFile then makes a WaterDatabaseFile that takes its prototype from the
 * app-files directory. Features the tests do not use return null, false or nothing.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.SCADA.Forms.Tests
{
    /// <summary>
    /// The water product's part, which its main window plays in the program: an application model
    /// whose user interface is a shown window and whose projects keep their model in a water
    /// database (138's IdahoDataSource on SQLite), copied from a prototype model.
    /// </summary>
    internal sealed class WaterApplicationModel : LicensedApplicationModel
    {
        private readonly WaterApplicationDescription m_description;

        public WaterApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            // The description is built before anything asks for Description, and it carries the
            // test folder as the app-files directory.
            m_description = new WaterApplicationDescription(directory);
            SetUserInterface(window);
            // As the product's application model does: the shared model of the pre-initialized form models.
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsVariousDrawingStyles { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        /// <summary>
        /// Each call makes a new project tied to this model's project manager.
        /// </summary>
        public override IProject InstantiateProject() { return new WaterProject(ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IEditorModelFactory EditorModelFactory { get { return null; } }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }

        /// <summary>
        /// Ignores the directory passed in and uses the test folder, so the settings file lives
        /// there and is deleted with it.
        /// </summary>
        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }
    }

    internal sealed class WaterApplicationDescription : ApplicationDescriptionBase
    {
        private readonly string m_directory;

        public WaterApplicationDescription(string directory)
            : base(HmiProductBeta.Test, "Water", new Version(1, 0, 0, 0), "1.0", "2024")
        {
            m_directory = directory;
        }

        /// <summary>
        /// The place where the prototype model and the user options file are looked for.
        /// </summary>
        public override string AppFilesDirectory { get { return m_directory; } }
        /// <summary>
        /// The extension used for the project files the tests create.
        /// </summary>
        public override string LeadFileExtension { get { return "wtg"; } }
    }

    internal sealed class WaterProject : MultiFileDomainProjectBase
    {
        public WaterProject(ProjectManagerBase manager)
            : base(ProjectMode.File, UnitSystem.UsCustomary, manager)
        {
        }

        /// <summary>
        /// Taken from the project's database file, which returns null while the file is closed.
        /// </summary>
        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        protected override string SettingsFileExtension { get { return ".wtg"; } }
        /// <summary>
        /// The product's formatters that the SCADA forms show numbers and units with.
        /// </summary>
        protected override IList DefaultFormatters
        {
            // Returns a new list on each read, with the four-decimal formatter added to the
            // standard ones.
            get
            {
                return new ArrayList
                {
                    StandardFormatters.Number(), StandardFormatters.SCADAValueFormatter(), StandardFormatters.Percent(),
                    StandardFormatters.Flow(), StandardFormatters.Elevation(), StandardFormatters.Concentration(),
                    StandardFormatters.Pressure(), StandardFormatters.Velocity(), StandardFormatters.Volume(), StandardFormatters.Time_Short(),
                    new NumericFormatter((int)StandardNumericFormatters.FourDecimalPlaces, NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FourDecimalPlaces), Unit.None, "n", 4, Unit.None, Unit.None)
                };
            }
        }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            // The database file's extension follows the global connection type, here SQLite as the
            // tests set it.
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            // Gets the app-files directory, the place where its prototype is found.
            return new WaterDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
        }
    }

    internal sealed class WaterDatabaseFile : DomainDatabaseFileWithResults
    {
        /// <summary>
        /// File name the tests copy the model to, and that PrototypeDatabaseFileName reports.
        /// </summary>
        public const string PrototypeName = "Prototype.sqlite";

        /// <summary>
        /// Not readonly, because AboutToOpenDataSource may replace it with a source that uses
        /// presentation units.
        /// </summary>
        private IdahoDataSource m_dataSource = new IdahoDataSource();
        private readonly GetNPMDelegate m_numericPresentationManager;

        /// <summary>
        /// The formatter delegate is optional; WaterProject passes none.
        /// </summary>
        public WaterDatabaseFile(ProjectFileProperties apfp, string directory, GetNPMDelegate numericPresentationManager = null)
            : base(apfp, directory)
        {
            m_numericPresentationManager = numericPresentationManager;
        }

        /// <summary>
        /// Null while the file is not open, so callers must open the project first.
        /// </summary>
        public override IDomainDataSet DomainDataSet { get { return IsOpen ? m_dataSource.IdahoDomainDataSet : null; } }
        protected override DataSourceBase DataSource { get { return m_dataSource; } }
        protected override string PrototypeDatabaseFileName { get { return PrototypeName; } }
        /// <summary>
        /// As the product's database file does, the data set shows its numbers (the controls'
        /// summaries) through the project's formatters when the project hands them on.
        /// </summary>
        protected override void AboutToOpenDataSource()
        {
            // With no delegate, as WaterProject leaves it, the data source made at construction is
            // kept.
            if (m_numericPresentationManager != null)
                m_dataSource = new IdahoDataSource(new PresentationUnitsManager(m_numericPresentationManager()));
        }
        /// <summary>
        /// Nothing is held that needs release after close.
        /// </summary>
        protected override void ClosedDataSource() { }
    }
}
