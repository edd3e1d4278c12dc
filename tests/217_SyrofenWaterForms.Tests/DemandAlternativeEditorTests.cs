using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Castle.DynamicProxy;
using Moq;
using Moq.Protected;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes;
using Syrofen.Water.Forms.Forms.Alternatives;
using Syrofen.Water.Forms.Support.Actions;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The demand alternative editor opened under Xvfb from WaterActionFactory on the water model
    /// of DemandNodeEditorTests (a junction with one demand): the junction tab lists the junction
    /// and its demand collection shows that demand; a demand added in the collection is stored
    /// in the junction's demand collection of the alternative when the window is left. The
    /// editor model factory plays the product's part for the junctions' alternative table.
    /// </summary>
    public class DemandAlternativeEditorTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-demandalt-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly int m_junction;
        private readonly DemandWaterApplicationModel m_model;
        private readonly int m_daily;
        private readonly int m_weekly;

        public DemandAlternativeEditorTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The water product's own types are made as standard types (else the element editors take
            // every field for a user data extension).
            StandardElementTypePermission.Assert();
            try
            {
                m_water = new ScadaWaterModel();
            }
            finally
            {
                StandardElementTypePermission.RevertAssert();
            }
            m_junction = m_water.DataSet.IdahoJunctionElementManager.Add();
            m_water.DataSet.IdahoJunctionElementManager.Element(m_junction).Label = "J-1";
            ((IEditField)m_water.DataSet.IdahoJunctionElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(m_junction, true);
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new DemandWaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Demand alternative.wtg"));
            ISupportElementManager patterns = DataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            m_daily = patterns.Add();
            patterns.Element(m_daily).Label = "Daily";
            m_weekly = patterns.Add();
            patterns.Element(m_weekly).Label = "Weekly";
            // The junction's demand of the model: one row following the daily pattern.
            IEditField demands = DemandsField();
            ICollectionFieldListManager rows = (ICollectionFieldListManager)demands.GetValue(m_junction);
            int row = rows.Add();
            ((IEditField)rows.Field("DemandCollection_DemandPattern")).SetValue(row, m_daily);
            demands.SetValue(m_junction, rows);
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        private IDomainDataSet DataSet
        {
            get { return ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet; }
        }

        private IEditField DemandsField()
        {
            return (IEditField)DataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager).DomainElementField("DemandCollection", "Demand");
        }

        private ICollectionFieldListManager Demands()
        {
            return (ICollectionFieldListManager)DemandsField().GetValue(m_junction);
        }

        [Fact]
        public void TheEditorShowsTheJunctionsDemandAndStoresOneAddedInIt()
        {
            IAlternativeManager alternatives = DataSet.AlternativeManager((int)AlternativeType.DemandAlternative);
            int alternative = alternatives.ElementIDs()[0];

            Assert.True(new WaterActionFactory(NewApplicationState()).GetOpenDemandAlternativeAction(
                new AlternativeEditedEventArgs(AlternativeType.DemandAlternative, alternative)).Execute());
            System.Windows.Forms.Application.DoEvents();
            DemandAlternativeEditorForm form = System.Windows.Forms.Application.OpenForms.OfType<DemandAlternativeEditorForm>().Single();

            // The junction tab lists the junction; its demand grid shows the junction's demand.
            FlexGridControl junctions = (FlexGridControl)form.Controls.Find("flexGridControlJunction", true)[0];
            Assert.Equal(1, junctions.TableModel.Count);
            Assert.Equal(m_junction, ((IDomainElementEditorModel)junctions.TableModel).ElementIdAt(0));
            CollectionFieldDefinitionControl demands = (CollectionFieldDefinitionControl)form.Controls.Find("collectionFieldDefinitionControlJunctionDemands", true)[0];
            ITableEditorModel demandRows = demands.CollectionTableModel;
            Assert.Equal(1, demandRows.Count);
            Assert.Equal(m_daily, ((ElementEditorModelBase)demandRows).BindingFieldDefinitionNamed("DemandCollection_DemandPattern").Value);

            // A second demand, following the weekly pattern, added in the grid (the row is left for
            // the first one, as a click there leaves it); leaving the window stores it.
            demandRows.AddNew();
            ((ElementEditorModelBase)demandRows).BindingFieldDefinitionNamed("DemandCollection_DemandPattern").Value = m_weekly;
            demandRows.Position = 0;
            typeof(Form).GetMethod("OnDeactivate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
            form.Close();

            ICollectionFieldListManager rows = Demands();
            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { m_daily, m_weekly }, Enumerable.Range(0, 2).Select(i => (int)rows.Field("DemandCollection_DemandPattern").GetValue(i)).ToArray());
        }

        /// <summary>
        /// The product shell's application state as the action asks it: the application, the
        /// project, the drawing's feature manager and layout (its domain manager) and the parent
        /// window's UI model, of which the action takes only the zoom handler (made without the
        /// shell, which is not in the tree).
        /// </summary>
        private IQueryGraphicalApplicationState NewApplicationState()
        {
            Mock<LayoutControllerBase> layout = new Mock<LayoutControllerBase>(m_model, DemandWaterApplicationModel.SessionParentFormUIModel);
            layout.Protected().Setup<ArrayList>("NewDrawingTools").Returns(new ArrayList());
            layout.Object.DomainManager = new WaterDomainManager(m_model);
            FeatureManagerBase features = new Mock<FeatureManagerBase> { CallBase = true }.Object;
            Type shellType = new ProxyGenerator().ProxyBuilder.CreateClassProxyType(typeof(GraphicalParentFormUIModelBase), new Type[0], ProxyGenerationOptions.Default);
            GraphicalParentFormUIModelBase shell = (GraphicalParentFormUIModelBase)FormatterServices.GetUninitializedObject(shellType);

            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns((IDomainProject)m_model.ProjectManager.CurrentProject);
            state.Setup(s => s.QueryUIAdapter<GraphicalParentFormUIModelBase>()).Returns(shell);
            state.Setup(s => s.QueryFeatureManager<FeatureManagerBase>()).Returns(features);
            state.Setup(s => s.QueryLayoutController<LayoutControllerBase>()).Returns(layout.Object);
            return state.Object;
        }

        private sealed class WaterDomainManager : DomainManagerBase
        {
            public WaterDomainManager(IDomainApplicationModel application) : base(application)
            {
            }

            protected override bool IsLinkElementType(int elementTypeID)
            {
                return elementTypeID == (int)DomainElementType.IdahoPipeElementManager;
            }

            protected override bool IsPolygonElementType(int elementTypeID)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The water product's alternative table of one demand node type, as far as the demand
    /// alternative editor reads it: the element id and label and the demand and unit demand
    /// collections of the alternative it is set to (the product's own tables are not in the tree).
    /// </summary>
    internal sealed class DemandNodeAlternativeTableEditorModel : GraphicalDomainElementEditorModelBase, ITableEditorModel, IAlternativeTableEditorModel
    {
        private readonly IList m_columnDefinitions = new ArrayList();
        private readonly Hashtable m_alternativeIds = new Hashtable();

        public DemandNodeAlternativeTableEditorModel(int elementTypeId, IModelingElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager,
            IDomainProject project, IApplicationModel applicationModel, IGraphicalParentFormUIModel parentFormUIModel)
            : base("DemandNodeAlternative" + elementTypeId, elementTypeId, manager, npm, channel, undoManager, project, applicationModel, parentFormUIModel)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Add(FieldDefinitionFactory.NewIdFieldDefinition(this, Manager));
            IEditField label = (IEditField)Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, label, label.Name, label.DefaultValue));
            // The customer meters' demands are their own fields, not collections.
            if (ElementTypeID == (int)DomainElementType.CustomerNodeElementManager)
                return;
            IField demands = DomainElementField("DemandCollection", "Demand");
            // An element without rows shows an empty collection.
            FieldDefinitions.Add(new DemandCollectionFieldDefinition(demands.Name, typeof(DemandCollectionTableEditorModel), this, NumericPresentationManager,
                demands, demands.Name, EmptyCollection(demands), DemandWaterApplicationModel.SessionParentFormUIModel));
            IField unitDemands = DomainElementField("UnitDemandLoadCollection", "Demand");
            FieldDefinitions.Add(new UnitDemandCollectionFieldDefinition(unitDemands.Name, typeof(UnitDemandCollectionEditorModel), this, NumericPresentationManager,
                unitDemands, unitDemands.Name, EmptyCollection(unitDemands), DemandWaterApplicationModel.SessionParentFormUIModel));
        }

        private static DefaultValueDelegate EmptyCollection(IField collection)
        {
            return () => ((ICollectionField)collection).GetEmptyCollectionFieldListManager();
        }

        protected override void InitializeElementIds()
        {
            ElementIds = (HmIDCollection)((IDomainElementManager)Manager).DelayedElementIDs();
            InitializePosition();
        }

        public int GetActiveAlternativeID(string alternativeTypeName)
        {
            return m_alternativeIds.Contains(alternativeTypeName) ? (int)m_alternativeIds[alternativeTypeName] : 0;
        }

        // The collections follow the alternative the editor shows.
        public void SetActiveAlternativeID(string alternativeTypeName, int alternativeID)
        {
            m_alternativeIds[alternativeTypeName] = alternativeID;
            if (ElementTypeID == (int)DomainElementType.CustomerNodeElementManager)
                return;
            foreach (string name in new[] { "DemandCollection", "UnitDemandLoadCollection" })
            {
                IAlternativeField field = DomainElementField(name, alternativeTypeName) as IAlternativeField;
                if (field != null)
                    field.ActiveAlternativeID = alternativeID;
            }
        }

        public IList ColumnDefinitions { get { return m_columnDefinitions; } }
        public string GetRowLabelAt(int aindex) { return ElementIdAt(aindex).ToString(); }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsColumnWidthResizing { get { return true; } }
        public bool SupportsRowHeightResizing { get { return true; } }
        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsSorting { get { return true; } }
        protected override string HasCalculationMessagesNowFieldName { get { return "IdahoDomainElementResults_HasCalculationMessagesNow"; } }
        public override bool AllowNew { get { return false; } }
        public override bool AllowEdit { get { return true; } }
        public override bool AllowRemove { get { return false; } }
    }
}
