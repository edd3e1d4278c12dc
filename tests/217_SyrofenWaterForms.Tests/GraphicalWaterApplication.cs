/*
 * Supplies the test doubles that let water editors run without the full product.
 * GraphicalWaterSession copies the SCADA water model's database into a temporary directory as the
 * project prototype, then opens SimulatorWaterApplicationModel on a shown window. Open creates the
 * project from a settings file name there, and Dispose closes every other open form before
 * stopping the project and deleting the directory. That application model plugs in
 * SimulatorWaterProject and two editor factories whose overrides all throw.
 * PatternEditorFormatters registers the numeric formatters that the pattern editor needs, skipping
 * any that are already present.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// A water project (189's water model, copied as the prototype of the project's database) opened
    /// in the graphical water application model below, whose window is shown; the other windows left
    /// open are closed with it. Shared by 217's tests and the GIS host plug-in's (219).
    /// </summary>
    internal sealed class GraphicalWaterSession : IDisposable
    {
        /// <summary>
        /// This field's name hides the System.IO.Directory class inside the session, which is why
        /// the directory calls below are written out with their full namespace.
        /// </summary>
        public readonly string Directory = Path.Combine(Path.GetTempPath(), "water-" + Guid.NewGuid().ToString("N"));
        public readonly SyrofenForm Window = new SyrofenForm { Text = "Water" };
        public readonly ScadaWaterModel Water;
        public readonly SimulatorWaterApplicationModel Model;

        public GraphicalWaterSession()
        {
            TestUnitPermission.Assert();
            System.IO.Directory.CreateDirectory(Directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The connection type is set before the water model is built, so its source is SQLite.
            Water = new ScadaWaterModel();
            string modelFile = (string)Water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            Water.Source.Close();
            // The file is copied under the prototype name that the water database file expects,
            // after the source has been closed.
            File.Copy(modelFile, Path.Combine(Directory, WaterDatabaseFile.PrototypeName));
            Model = new SimulatorWaterApplicationModel(Directory, Window);
            // The window is shown only after the application model has been given it as its user
            // interface.
            Window.Show();
        }

        /// <summary>Creates the project (its settings file named so) as the current one.</summary>
        public IDomainProject Open(string fileName)
        {
            // The settings file is placed in the session directory; its extension should be .wtg,
            // the settings file extension that SimulatorWaterProject declares.
            Model.ProjectManager.CreateProject(Path.Combine(Directory, fileName));
            return (IDomainProject)Model.ProjectManager.CurrentProject;
        }

        public void Dispose()
        {
            // ToArray takes a snapshot first, because closing a form removes it from
            // Application.OpenForms and changing that collection during enumeration would throw.
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != Window).ToArray())
                form.Close();
            ((ProjectManagerBase)Model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            Window.Close();
            Water.Dispose();
            // Deleted recursively, after the project is stopped and the window and water model are
            // closed, since the project's files sit in this directory.
            System.IO.Directory.Delete(Directory, true);
            TestUnitPermission.RevertAssert();
        }
    }

    /// <summary>
    /// The product formatters that the pattern editor's boxes, grids and chart name and that 190's
    /// test project does not register (the product's own list is not in the tree).
    /// </summary>
    internal static class PatternEditorFormatters
    {
        public static void Add(IProject project)
        {
            // Time uses hours for both unit systems, and the percentage formatter uses percent for
            // both.
            Add(project, StandardNumericFormatters.Time, Unit.Hours, Unit.Hours);
            Add(project, StandardNumericFormatters.Percentage, Unit.PercentPercent, Unit.PercentPercent);
            foreach (StandardNumericFormatters number in new[] { StandardNumericFormatters.FixedSix, StandardNumericFormatters.Multiplier,
                StandardNumericFormatters.Coefficient, StandardNumericFormatters.Precision2DecimalPlaces })
                Add(project, number, Unit.UnitlessUnit, Unit.UnitlessUnit);
        }

        private static void Add(IProject project, StandardNumericFormatters kind, Unit us, Unit si)
        {
            NumericPresentationManager formatters = project.NumericPresentationManager;
            string name = NumericFormatterLibrary.GetNumericFormatterName(kind);
            // Looked up by the library's name for the kind, so calling Add again, or on a project
            // that already registers a formatter, leaves the existing one in place.
            if (formatters[name] == null)
                formatters.AddFormatter(new NumericFormatter((int)kind, name, us, "n", 2, si, us));
        }
    }

    /// <summary>
    /// Water editor model factory whose overrides all throw NotSupportedException, so a test that
    /// reaches one of these editors fails at once instead of opening it.
    /// </summary>
    internal sealed class FactoryWaterEditorModelFactory : WaterEditorModelFactory
    {
        public FactoryWaterEditorModelFactory(IDomainApplicationModel applicationModel) : base(applicationModel) { }

        public override IPropertyGridEditorModel NewCalculationOptionsPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewComputeCenterCalculationOptionsPropertyGridEditorModel() { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewComputeCenterScenarioPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewScenarioPropertyEditorModel(int id) { throw new NotSupportedException(); }
        public override IReportEditorModel PropertyGridEditorModelFor(SupportElementType atypeSupport, int aintId) { throw new NotSupportedException(); }
        public override IReportEditorModelEx GetDomainReportEditorModelFor(int domainElementTypeId, int elementId, IProject project) { throw new NotSupportedException(); }
        public override IReportEditorModelEx GetSupportReportEditorModelFor(int supportElementTypeId, int elementId) { throw new NotSupportedException(); }
        public override ITableEditorModel GetTableEditorModel(int aintElementTypeId) { throw new NotSupportedException(); }
        /// <summary>
        /// A warning becomes a NotSupportedException carrying the warning's text, so it shows up in
        /// the test's failure.
        /// </summary>
        public override void ShowWarning(string astringMessage) { throw new NotSupportedException(astringMessage); }
    }

    /// <summary>
    /// Editor form model factory in which every override throws NotSupportedException, including
    /// ShowWarning with the warning text.
    /// </summary>
    internal sealed class FactoryWaterEditorFormModelFactory : WaterEditorFormModelFactory
    {
        public FactoryWaterEditorFormModelFactory(GraphicalApplicationModel applicationModel) : base(applicationModel) { }

        protected override EnergyPricingListViewControlModel NewEnergyPricingListViewControlModel() { throw new NotSupportedException(); }
        public override BatchRunEditorFormModel NewBatchRunEditorFormModel(BatchRunType atypeBatchRun, int aintSelectedId) { throw new NotSupportedException(); }
        public override IProfileShortestPathHelper NewProfileShortestPathHelper() { throw new NotSupportedException(); }
        public override IReportFormModel NewProjectInventoryReportFormModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewAerialViewUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewAlternativesUserControlModel(ZoomToElementHandler zoomToHandler) { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewCalculationOptionsManagerUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewContourControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewElementSymbologyUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewFlexTableManagerUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewGraphListViewUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewNamedViewUserControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewProfileManagerListViewControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewPrototypeUserControlModel(HmIDCollection aelementIds) { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewScenarioAnimationOptionsControlModel() { throw new NotSupportedException(); }
        public override SyrofenDockingUserControlModel NewScenarioManagerUserControlModel() { throw new NotSupportedException(); }
        public override Syrofen.Water.Forms.Application.Components.Curves.PumpCurvePlotViewerFormModelBase NewPumpCurvePlotViewerFormModel(int elementID, IApplicationModel applicationModel, Syrofen.Water.Forms.Support.Components.Curves.PumpCurve pumpCurve, Syrofen.Water.Forms.Support.Components.Curves.PlotTimeMode plotTimeMode, IDictionary selectedTimes, Syrofen.Support.User.IProgressIndicator aprogressIndicator) { throw new NotSupportedException(); }
        public override void ShowWarning(string astringMessage) { throw new NotSupportedException(astringMessage); }
    }

    /// <summary>
    /// The water product's application model as the SCADA simulator needs it: a graphical one (its
    /// options grid asks it for the map's feature manager) whose projects are water projects
    /// (WaterProjectBase, which keeps the simulator tree's expanded state).
    /// </summary>
    internal sealed class SimulatorWaterApplicationModel : Syrofen.Drawing.Control.Application.GraphicalApplicationModel
    {
        private readonly WaterApplicationDescription m_description;

        public SimulatorWaterApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            m_description = new WaterApplicationDescription(directory);
            SetUserInterface(window);
            // This is a static setting, so the last session constructed becomes the form models'
            // session application model.
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
            // A loose Moq mock, whose members return default values, stands in for the map's
            // feature manager.
            FeatureManager = new Mock<Syrofen.Mapping.Support.IFeatureManager>().Object;
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        /// <summary>
        /// Every project this model creates is a SimulatorWaterProject under the model's project
        /// manager.
        /// </summary>
        public override IProject InstantiateProject() { return new SimulatorWaterProject(ProjectManagerBase); }
        public override Syrofen.ProjectWiseFacade.IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        /// <summary>
        /// The formatter map starts empty; formatters come from the project's defaults and from
        /// PatternEditorFormatters.
        /// </summary>
        protected override System.Collections.Hashtable NewNumericFormatterMap() { return new System.Collections.Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }
        /// <summary>
        /// The two factories below are plugged in here, so editor requests reaching them throw.
        /// </summary>
        protected override IEditorModelFactory NewEditorModelFactory() { return new FactoryWaterEditorModelFactory(this); }
        protected override SyrofenEditorFormModelFactory NewEditorFormModelFactory() { return new FactoryWaterEditorFormModelFactory(this); }

        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            // The directory passed in is ignored; the user options file is placed in the
            // description's app files directory instead.
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }

        public override bool SupportsEPS { get { return true; } }
        public override bool SupportsPolygonElementTypes { get { return false; } }
        public override bool SupportsStatistics { get { return false; } }
        public override bool SupportsScenarioComparison { get { return false; } }
        /// <summary>
        /// There are no graph models from this application model; null is returned for every graph
        /// element.
        /// </summary>
        public override IGraphModel NewGraphModel(GraphElement graphElement) { return null; }
    }

    /// <summary>
    /// Water project opened in file mode with US customary units, whose data set is the database
    /// project file's data set.
    /// </summary>
    internal sealed class SimulatorWaterProject : Syrofen.Water.Forms.Application.WaterProjectBase
    {
        public SimulatorWaterProject(ProjectManagerBase manager)
            : base(ProjectMode.File, Syrofen.Support.Units.UnitSystem.UsCustomary, manager)
        {
        }

        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        protected override string SettingsFileExtension { get { return ".wtg"; } }
        protected override System.Collections.IList DefaultElementLabelGenerators { get { return new System.Collections.ArrayList(); } }
        protected override System.Collections.IList DefaultElementSymbologyRootElements { get { return new System.Collections.ArrayList(); } }
        /// <summary>
        /// A new list of standard formatters is built on each read, so a caller cannot change the
        /// defaults through it.
        /// </summary>
        protected override System.Collections.IList DefaultFormatters
        {
            get
            {
                return new System.Collections.ArrayList
                {
                    StandardFormatters.Number(), StandardFormatters.Percent(), StandardFormatters.Flow(),
                    StandardFormatters.Elevation(), StandardFormatters.Length(), StandardFormatters.Pressure(),
                    StandardFormatters.Volume(), StandardFormatters.Time_Short()
                };
            }
        }

        protected override IProjectFile NewSettingsProjectFile(ProjectFileProperties apfp)
        {
            // The extension and storage write context are filled into the given properties before
            // the settings file is made from them.
            apfp.Extension = SettingsFileExtension;
            apfp.StorageWriteContext = ProjectManager.ApplicationModel.StorageWriteContext;
            // This cast throws InvalidCastException unless the project manager's application model
            // implements the mapping application model interface.
            IMappingApplicationModel mapping = (IMappingApplicationModel)ProjectManager.ApplicationModel;
            return new Syrofen.Drawing.Domain.GraphicalDomainSettingsFile(apfp, DefaultFormatters, DefaultElementLabelGenerators, new ElementSymbologyManagerCollection(mapping, this), DefaultElementSymbologyRootElements,
                GraphElementManager, FlexTableStorageElement, ProjectReportOptions, GetDomainDataSet, new ContourDefinitionManager(() => DomainDataSet), DrawingStyleEnum.GIS, UserNotificationManager, mapping, this);
        }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            // The extension follows the database type chosen globally with
            // SetDataSourceConnectionType (SQLite in these tests) and is given with a leading dot.
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            return new WaterDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
        }
    }
}
