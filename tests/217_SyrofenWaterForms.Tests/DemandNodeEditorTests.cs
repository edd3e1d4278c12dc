/*
 * Drives the demand node editor end to end on a temporary file project. The constructor builds a
 * water model with one active junction and copies its database into a temporary directory as the
 * prototype. It then creates a project there through DemandWaterApplicationModel, which
 * instantiates DemandWaterProject and hands out DemandWaterEditorModelFactory. That factory builds
 * a DemandNodeTableEditorModel for each node type it is asked for, including the customer table of
 * NoSurgeTankDemandNodeEditorFormModel. The test selects the junction, raises the toolbar's first
 * button, picks the pattern and saves, then reads the demand collection back from the project's
 * data set.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Domain;
using Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes;
using Syrofen.Water.Forms.Forms.Domain;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The demand node editor opened under Xvfb on a water model with a junction: the junction is
    /// selected, the toolbar's New adds a demand row to its grid and Save commits it to the
    /// junction's demand collection. The application model hands out the water factories as the
    /// product does; its editor model factory plays the product's part for the junction table
    /// (the water product's node tables are not in the tree).
    /// </summary>
    public class DemandNodeEditorTests : IDisposable
    {
        /// <summary>
        /// A fresh Guid per test instance gives every run its own directory for the prototype and
        /// project files; Dispose deletes it with its contents.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-demands-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The application model uses this as its user interface, and the editor form is shown with
        /// it as owner; Dispose closes it.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        /// <summary>
        /// Builds the database that becomes the project's prototype. It is closed after its file is
        /// read but disposed only in Dispose.
        /// </summary>
        private readonly ScadaWaterModel m_water;
        /// <summary>
        /// The test relies on the project, created from a copy of this model's file, keeping this
        /// junction id.
        /// </summary>
        private readonly int m_junction;
        private readonly DemandWaterApplicationModel m_model;
        /// <summary>
        /// The pattern is added to the project's data set, not to m_water, after the project
        /// exists.
        /// </summary>
        private readonly int m_pattern;

        public DemandNodeEditorTests()
        {
            // Granted before any file or model work and revoked as the last step of Dispose.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // This runs before the water model and the project are made, so the data sources
            // opened afterwards use SQLite connections.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            m_junction = m_water.DataSet.IdahoJunctionElementManager.Add();
            m_water.DataSet.IdahoJunctionElementManager.Element(m_junction).Label = "J-1";
            ((IEditField)m_water.DataSet.IdahoJunctionElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(m_junction, true);
            // The file name is read while the source is open; the source is then closed before the
            // file is copied.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            // The copy is named WaterDatabaseFile.PrototypeName inside the test directory, the
            // directory the application model is given next.
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            // Besides building the model, the constructor sets static session state
            // (SessionParentFormUIModel and
            // PreInitializedSyrofenFormModel.SessionApplicationModel), which any later-built model
            // replaces.
            m_model = new DemandWaterApplicationModel(m_directory, m_window);
            // From this point DataSet reads this project's data set, not m_water's.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Demands network.wtg"));
            // A hydraulic (demand) pattern the demand can follow.
            ISupportElementManager patterns = DataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            m_pattern = patterns.Add();
            // The pattern is labelled so it can be told apart in the editor's pattern choices.
            patterns.Element(m_pattern).Label = "Daily";
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            // A recursive delete removes the prototype, the project file and anything else written
            // under the directory.
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void ADemandAddedInTheEditorLandsInTheJunctionsDemandCollection()
        {
            // The derived form model turns surge tanks and customer nodes off and builds its
            // customer table from the application model's factory.
            DemandNodeEditorFormModel formModel = new NoSurgeTankDemandNodeEditorFormModel(m_model,
                () => null);
            using (DemandNodeEditorForm form = new DemandNodeEditorForm(formModel, DemandNodeEditorType.Demand))
            {
                // The form is shown with the main window as owner; DoEvents lets it finish loading
                // before the test drives it.
                form.Show(m_window);
                System.Windows.Forms.Application.DoEvents();

                // Selects the junction by element type and id. The assertion checks that the
                // junction editor model followed the selection.
                form.SetNewPosition((int)DomainElementType.IdahoJunctionElementManager, m_junction);
                Assert.Equal(m_junction, formModel.JunctionEditorModel.ElementId);

                // The toolbar's New button, as a click on it raises it.
                ToolBar toolBar = FindToolBar(form);
                // OnButtonClick is protected, so it is invoked by reflection with the first
                // button, raising the ButtonClick event as a real click would. The test treats
                // that button as New.
                typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(toolBar.Buttons[0]) });
                // The new row's demand pattern picked in the junction grid, as the user picks it.
                CollectionFieldDefinitionControl junctions = (CollectionFieldDefinitionControl)form.Controls.Find("collectionFieldDefinitionControlJunctions", true)[0];
                ((ElementEditorModelBase)junctions.CollectionTableModel).BindingFieldDefinitionNamed("DemandCollection_DemandPattern").Value = m_pattern;
                // Save commits the edit; the check below runs after the form is disposed, against
                // the project's data set.
                form.Save();
            }

            IField demands = DataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager).DomainElementField("DemandCollection", "Demand");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)demands.GetValue(m_junction);
            // Exactly one row is expected: the one New added to a junction that had no demands.
            Assert.Equal(1, rows.Count);
            Assert.Equal(m_pattern, rows.Field("DemandCollection_DemandPattern").GetValue(0));
        }

        /// <summary>
        /// Resolved through the current project on each read, so it follows whatever project the
        /// manager has open.
        /// </summary>
        private IDomainDataSet DataSet
        {
            get { return ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet; }
        }

        /// <summary>
        /// Searches depth first: a child's own controls are searched before its later siblings. It
        /// returns the first ToolBar found, or null if there is none.
        /// </summary>
        private static ToolBar FindToolBar(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                ToolBar toolBar = control as ToolBar ?? FindToolBar(control);
                if (toolBar != null)
                    return toolBar;
            }
            return null;
        }
    }

    /// <summary>
    /// The water product's table of one demand node type, as far as the demand node editor reads
    /// it: the element id and label and the demand collection (the product's own node tables are
    /// not in the tree).
    /// </summary>
    internal sealed class DemandNodeTableEditorModel : GraphicalDomainElementEditorModelBase, ITableEditorModel
    {
        private readonly IList m_columnDefinitions = new ArrayList();

        /// <summary>
        /// The model name joins "DemandNodes" and the element type id, so tables of different node
        /// types get different names.
        /// </summary>
        public DemandNodeTableEditorModel(int elementTypeId, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager,
            IDomainProject project, IApplicationModel applicationModel, IGraphicalParentFormUIModel parentFormUIModel)
            : base("DemandNodes" + elementTypeId, elementTypeId, manager, npm, channel, undoManager, project, applicationModel, parentFormUIModel)
        {
        }

        /// <summary>
        /// The columns are added in order: id, label, then, for every type but customer nodes, the
        /// demand collection. The label column takes the field's default value.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Add(FieldDefinitionFactory.NewIdFieldDefinition(this, Manager));
            IEditField label = (IEditField)Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, label, label.Name, label.DefaultValue));
            // The demand alternative's collection, for the scenario's active alternative (the
            // customer meters of the test water data set have none).
            if (ElementTypeID == (int)DomainElementType.CustomerNodeElementManager)
                return;
            // Manager is cast to IDomainElementManager here and in InitializeElementIds, so the
            // table expects a domain element manager.
            IField demands = ((IDomainElementManager)Manager).DomainElementField("DemandCollection", "Demand");
            // The base constructor asks for the fields before this model keeps its parent form
            // model, so the session's one is handed on.
            FieldDefinitions.Add(new DemandCollectionFieldDefinition(demands.Name, typeof(DemandCollectionTableEditorModel), this, NumericPresentationManager,
                demands, demands.Name, null, DemandWaterApplicationModel.SessionParentFormUIModel));
        }

        // A table of all elements of the type.
        protected override void InitializeElementIds()
        {
            // The ids are set first and InitializePosition runs after, so the position is set over
            // the new list.
            ElementIds = (HmIDCollection)((IDomainElementManager)Manager).DelayedElementIDs();
            InitializePosition();
        }

        public IList ColumnDefinitions { get { return m_columnDefinitions; } }
        /// <summary>
        /// The row label is the row's element id as text.
        /// </summary>
        public string GetRowLabelAt(int aindex) { return ElementIdAt(aindex).ToString(); }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsColumnWidthResizing { get { return true; } }
        public bool SupportsRowHeightResizing { get { return true; } }
        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsSorting { get { return true; } }
        /// <summary>
        /// Names the results field the base model reads for calculation messages.
        /// </summary>
        protected override string HasCalculationMessagesNowFieldName { get { return "IdahoDomainElementResults_HasCalculationMessagesNow"; } }
        /// <summary>
        /// Rows can be edited, including their demand collections, but this table neither adds nor
        /// removes elements.
        /// </summary>
        public override bool AllowNew { get { return false; } }
        public override bool AllowEdit { get { return true; } }
        public override bool AllowRemove { get { return false; } }
    }

    /// <summary>
    /// The demand node editor's form model as a product derives it for a water model that has no
    /// surge tanks and no customer demands (the test water data set has neither: its customer
    /// meters carry none of the demand fields the customer demand tables bind, so the customer
    /// table here is the plain node table over them).
    /// </summary>
    internal sealed class NoSurgeTankDemandNodeEditorFormModel : DemandNodeEditorFormModel
    {
        /// <summary>
        /// The base is given the editor's name, the collection field "DemandCollection", the title
        /// resource key and the Demand editor type.
        /// </summary>
        public NoSurgeTankDemandNodeEditorFormModel(IApplicationModel applicationModel, GetDemandNodeEditorModelDelegate editorModelDelegate)
            : base("DemandNodeEditor", applicationModel, editorModelDelegate, "DemandCollection", "DemandUnitDemandEditor.Title", DemandNodeEditorType.Demand)
        {
        }

        /// <summary>
        /// With both flags false, the form model builds no surge tank table
        /// (NewSurgeTankEditorModel returns null).
        /// </summary>
        public override bool SupportsSurgeTanks { get { return false; } }
        public override bool SupportsCustomerNode { get { return false; } }
        protected override ITableEditorModel NewSurgeTankEditorModel() { return null; }

        /// <summary>
        /// The customer table is still built, from the application model's factory, so it is a
        /// DemandNodeTableEditorModel over customer nodes with only the id and label columns.
        /// InitializeEditorModel prepares it before it is returned.
        /// </summary>
        protected override ITableEditorModel NewCustomerEditorModel()
        {
            ITableEditorModel customers = ((GraphicalApplicationModel)ApplicationModel).EditorModelFactory.GetTableEditorModel((int)DomainElementType.CustomerNodeElementManager);
            InitializeEditorModel(customers);
            return customers;
        }
    }

    /// <summary>
    /// WaterEditorModelFactory as the product derives it, handing out the node tables above.
    /// </summary>
    internal sealed class DemandWaterEditorModelFactory : WaterEditorModelFactory
    {
        /// <summary>
        /// Every table model this factory makes is given this parent form UI model.
        /// </summary>
        private readonly IGraphicalParentFormUIModel m_parentFormUIModel;

        public DemandWaterEditorModelFactory(IDomainApplicationModel applicationModel, IGraphicalParentFormUIModel parentFormUIModel)
            : base(applicationModel)
        {
            m_parentFormUIModel = parentFormUIModel;
        }

        /// <summary>
        /// The enum overload forwards to the int overload, so both give the same kind of table.
        /// </summary>
        public override ITableEditorModel GetTableEditorModel(DomainElementType atypeDomain)
        {
            return GetTableEditorModel((int)atypeDomain);
        }

        /// <summary>
        /// Reads the current project at each call and builds a new table model over it, taking the
        /// project's numeric presentation and undo managers and the application model's event
        /// channel.
        /// </summary>
        public override ITableEditorModel GetTableEditorModel(int aintElementTypeId)
        {
            IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = ((IDomainProject)project).DomainDataSet;
            return new DemandNodeTableEditorModel(aintElementTypeId, dataSet.DomainElementManager(aintElementTypeId), project.NumericPresentationManager,
                DomainApplicationModel.DomainElementEventChannel, project.UndoManager, (IDomainProject)project, DomainApplicationModel, m_parentFormUIModel);
        }

        // The demand alternative editor's tables of the demand node types (DemandAlternativeEditorTests).
        public override ITableEditorModel GetAlternativeTableEditorModel(int aintElementTypeID)
        {
            // Built the same way as the node tables, over the same project services, but as the
            // alternative variant of the table.
            IProject project = DomainApplicationModel.ProjectManager.CurrentProject;
            IDomainDataSet dataSet = ((IDomainProject)project).DomainDataSet;
            return new DemandNodeAlternativeTableEditorModel(aintElementTypeID, dataSet.DomainElementManager(aintElementTypeID), project.NumericPresentationManager,
                DomainApplicationModel.DomainElementEventChannel, project.UndoManager, (IDomainProject)project, DomainApplicationModel, m_parentFormUIModel);
        }

        /// <summary>
        /// These members throw NotSupportedException, so a call into any of them surfaces as an
        /// exception instead of returning a default.
        /// </summary>
        public override IPropertyGridEditorModel NewCalculationOptionsPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewComputeCenterCalculationOptionsPropertyGridEditorModel() { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewComputeCenterScenarioPropertyGridEditorModel(int id) { throw new NotSupportedException(); }
        public override IPropertyGridEditorModel NewScenarioPropertyEditorModel(int id) { throw new NotSupportedException(); }
        public override IReportEditorModel PropertyGridEditorModelFor(SupportElementType atypeSupport, int aintId) { throw new NotSupportedException(); }
        public override IReportEditorModelEx GetDomainReportEditorModelFor(int domainElementTypeId, int elementId, IProject project) { throw new NotSupportedException(); }
        public override IReportEditorModelEx GetSupportReportEditorModelFor(int supportElementTypeId, int elementId) { throw new NotSupportedException(); }
        /// <summary>
        /// The warning's text becomes the exception message, so a warning ends the calling code
        /// with that text.
        /// </summary>
        public override void ShowWarning(string astringMessage) { throw new NotSupportedException(astringMessage); }
    }

    /// <summary>
    /// A water project with the formatters the demand collections read: flows, the base flow's
    /// unitized double and the count of loading units.
    /// </summary>
    internal sealed class DemandWaterProject : MultiFileDomainProjectBase
    {
        /// <summary>
        /// Projects are file based and in US customary units.
        /// </summary>
        public DemandWaterProject(ProjectManagerBase manager)
            : base(ProjectMode.File, UnitSystem.UsCustomary, manager)
        {
        }

        /// <summary>
        /// The data set comes from the project's database file, the one made by
        /// NewDatabaseProjectFile.
        /// </summary>
        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        /// <summary>
        /// Matches the ".wtg" names the tests pass to CreateProject.
        /// </summary>
        protected override string SettingsFileExtension { get { return ".wtg"; } }

        /// <summary>
        /// Returns a new list on each read. The unitized double shows CFS with 3 decimals, and the
        /// count shows no unit with 0 decimals.
        /// </summary>
        protected override IList DefaultFormatters
        {
            get
            {
                return new ArrayList
                {
                    StandardFormatters.Number(), StandardFormatters.Flow(), StandardFormatters.Elevation(),
                    new NumericFormatter((int)StandardNumericFormatters.UnitizedDouble, "unitizeddouble", Unit.CFS, "n", 3, Unit.CFS, Unit.CFS),
                    new NumericFormatter((int)StandardNumericFormatters.Count, "count", Unit.None, "n", 0, Unit.None, Unit.None)
                };
            }
        }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            // The extension is set on the passed properties before the file is made: a dot
            // followed by the current database file extension.
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            // The database file is created with the application files directory of the model's
            // description.
            return new WaterDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
        }
    }

    /// <summary>
    /// 190's test water application model as a graphical application model handing out the water
    /// factories (the editor form model factory of WaterFactoriesTests).
    /// </summary>
    internal sealed class DemandWaterApplicationModel : GraphicalApplicationModel
    {
        /// <summary>
        /// Built from the test directory; its AppFilesDirectory also serves the project's database
        /// file and the global user options.
        /// </summary>
        private readonly WaterApplicationDescription m_description;
        /// <summary>
        /// A mock whose ApplicationModel returns this model; its object is also published as the
        /// static SessionParentFormUIModel.
        /// </summary>
        private readonly Mock<IGraphicalParentFormUIModel> m_parentFormUIModel = new Mock<IGraphicalParentFormUIModel>();

        public DemandWaterApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            m_description = new WaterApplicationDescription(directory);
            // The mock is set up before its object is published, so readers of the session model
            // see the ApplicationModel answer.
            m_parentFormUIModel.Setup(m => m.ApplicationModel).Returns(this);
            SessionParentFormUIModel = m_parentFormUIModel.Object;
            SetUserInterface(window);
            // Registers this model as the session application model for
            // PreInitializedSyrofenFormModel.
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
            // A mock feature manager stands in for the model's feature manager.
            FeatureManager = new Mock<IFeatureManager>().Object;
        }

        /// <summary>
        /// Static, and set by every constructor, so the last model built is what
        /// DemandNodeTableEditorModel and the control center tests read.
        /// </summary>
        public static IGraphicalParentFormUIModel SessionParentFormUIModel { get; private set; }
        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        /// <summary>
        /// Every project the manager creates is a DemandWaterProject.
        /// </summary>
        public override IProject InstantiateProject() { return new DemandWaterProject(ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }
        /// <summary>
        /// Table editor models come from DemandWaterEditorModelFactory, which is given the mocked
        /// parent form UI model.
        /// </summary>
        protected override IEditorModelFactory NewEditorModelFactory() { return new DemandWaterEditorModelFactory(this, m_parentFormUIModel.Object); }
        /// <summary>
        /// Editor form models come from FactoryWaterEditorFormModelFactory.
        /// </summary>
        protected override SyrofenEditorFormModelFactory NewEditorFormModelFactory() { return new FactoryWaterEditorFormModelFactory(this); }

        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            // The passed directory is ignored; the global user options settings file goes in the
            // description's app files directory.
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }

        /// <summary>
        /// These features are reported as unsupported, and NewGraphModel returns no graph model.
        /// </summary>
        public override bool SupportsEPS { get { return false; } }
        public override bool SupportsPolygonElementTypes { get { return false; } }
        public override bool SupportsStatistics { get { return false; } }
        public override bool SupportsScenarioComparison { get { return false; } }
        public override IGraphModel NewGraphModel(GraphElement graphElement) { return null; }
    }
}
