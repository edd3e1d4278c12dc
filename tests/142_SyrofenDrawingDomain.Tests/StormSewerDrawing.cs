/*
 * Builds a real storm-sewer dataset in a temporary SQLite file and wraps it in mocked project,
 * project manager and application objects, so the domain and feature managers can run without the
 * full program. The constructor creates and opens the data source and adds the storm-sewer dataset
 * type inside a schema edit. It then sets the label prefixes and wires the mocks to each other and
 * to the real dataset, undo manager and drawing. Last, it builds the domain manager and the
 * feature manager's layers. Location, Points and Topology read geometry and topology straight from
 * the dataset. Draw turns the existing elements into features, and Dispose closes the source and
 * deletes the file.
 */
using System;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Domain.Tests
{
    /// <summary>
    /// A storm-sewer model (made by its data source on SQLite) with the graphical project the
    /// stand-alone program opens over it, as far as the layout asks: its drawing, undo manager and
    /// element labels, and the application's project manager and event channels. The program's
    /// storm-sewer product (part 204) gives the domain and feature managers; these play them with
    /// its manhole, conduit and catchment types.
    /// </summary>
    internal sealed class StormSewerDrawing : IDisposable
    {
        /// <summary>
        /// These element type IDs key both the dataset's element managers and the feature layers.
        /// </summary>
        public const int Manhole = (int)DomainElementType.ManholeElementManager;
        public const int Conduit = (int)DomainElementType.ConduitElementManager;

        /// <summary>
        /// The GUID in the name gives each instance its own database file.
        /// </summary>
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "model142-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();
        public readonly IDomainDataSet DataSet;
        public readonly Drawing Drawing = new Drawing();
        public readonly GraphicalUndoManager UndoManager = new GraphicalUndoManager(50);
        /// <summary>
        /// Moq mocks are loose by default, so members not set up below return default values.
        /// </summary>
        public readonly Mock<ILabeledElementDomainProject> Project = new Mock<ILabeledElementDomainProject>();
        public readonly Mock<IDomainApplicationModel> Application = new Mock<IDomainApplicationModel>();
        public readonly DomainManager Domain;
        public readonly FeatureManager Features = new FeatureManager();

        public StormSewerDrawing()
        {
            // The file name is set before Create, which makes the database at that path.
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            // The dataset type is added inside a schema edit. DataSet is read only after
            // EndSchemaEdit.
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            DataSet = m_source.StormSewerDomainDataSet;

            ElementLabelGeneratorManager labels = new ElementLabelGeneratorManager();
            // ResetDefaults gives each of the two element types a label generator with its own
            // prefix.
            labels.ResetDefaults(new[] { new ElementLabelGenerator(Manhole, "Manhole", "MH-"), new ElementLabelGenerator(Conduit, "Conduit", "CO-") });

            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            // Passing lambdas to Returns defers reading Project.Object and Application.Object
            // until the call is actually made.
            projects.Setup(p => p.CurrentProject).Returns(() => Project.Object);
            projects.Setup(p => p.ApplicationModel).Returns(() => Application.Object);
            Application.Setup(a => a.ProjectManager).Returns(projects.Object);
            // Each channel is created once here, so every call on the application returns the same
            // channel instance.
            Application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            Application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());

            Project.Setup(p => p.DomainDataSet).Returns(DataSet);
            Project.Setup(p => p.ScenarioManager).Returns(DataSet.ScenarioManager);
            Project.Setup(p => p.UndoManager).Returns(UndoManager);
            Project.Setup(p => p.ElementLabelGeneratorManager).Returns(labels);
            Project.Setup(p => p.ProjectManager).Returns(projects.Object);
            // As<IGraphicalProject> adds that interface to the same mock, so a cast to
            // IGraphicalProject finds the drawing. Moq requires As to be called before the mock's
            // Object is first read, so this comes before the managers are given Project.Object.
            Project.As<IGraphicalProject>().Setup(p => p.Drawing).Returns(Drawing);

            // The domain manager is built only after the application mock answers its setups.
            Domain = new DomainManager(Application.Object);
            Features.Project = Project.Object;
            // Layer definitions must exist before Draw creates any features.
            Features.InitializeLayers();
        }

        public GeometryPoint Location(int manhole)
        {
            // Point geometry is read through the HMIGeometry field of the manhole element manager.
            IGeometryPointField field = (IGeometryPointField)DataSet.DomainElementManager(Manhole).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            // Setting the working unit to feet fixes the unit the point is returned in.
            field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            return field.GetPoint(manhole);
        }

        public GeometryPoint[] Points(int conduit)
        {
            IGeometryPolylineField field = (IGeometryPolylineField)DataSet.DomainElementManager(Conduit).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
            return field.GetPoints(conduit);
        }

        /// <summary>
        /// Draws the model's manholes and conduits through the feature manager, as the product's
        /// layout controller does for the elements it is told were added.
        /// </summary>
        public void Draw()
        {
            int scenario = DataSet.ScenarioManager.ActiveScenarioID;
            // Node features take each manhole's current location from Location.
            foreach (int id in DataSet.DomainElementManager(Manhole).ElementIDs())
                Features.CreateNodeFeature(Project.Object, scenario, Manhole, id, Location(id), true);
            foreach (int id in DataSet.DomainElementManager(Conduit).ElementIDs())
                Features.CreateLinkFeature(Project.Object, scenario, Conduit, id, Points(id), true, (int)Topology(id, "HMITopologyStartNodeID"), (int)Topology(id, "HMITopologyStopNodeID"));
        }

        public object Topology(int conduit, string field)
        {
            // The value comes back boxed, so callers cast it, for example to int for node IDs.
            return DataSet.DomainElementManager(Conduit).DomainElementField(field, "HMIDataSetTopology").GetValue(conduit);
        }

        public void Dispose()
        {
            // The source is closed before the file is deleted.
            if (m_source.IsOpen())
                m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }

        internal sealed class DomainManager : DomainManagerBase
        {
            public DomainManager(IDomainApplicationModel application) : base(application)
            {
            }

            /// <summary>
            /// Only conduits are link types here.
            /// </summary>
            protected override bool IsLinkElementType(int elementTypeID)
            {
                return elementTypeID == Conduit;
            }

            protected override bool IsPolygonElementType(int elementTypeID)
            {
                // Only catchments are polygon types here.
                return elementTypeID == (int)DomainElementType.CatchmentElementManager;
            }
        }

        /// <summary>
        /// The stand-alone feature manager with a manhole layer and a conduit layer.
        /// </summary>
        internal sealed class FeatureManager : StandAloneFeatureManagerBase
        {
            /// <summary>
            /// This public method exposes the protected layer setup so the constructor can run it.
            /// </summary>
            public void InitializeLayers()
            {
                InitializeLayerDefinitions();
            }

            protected override void InitializeLayerDefinitions()
            {
                // Conduits get a polyline layer and manholes a point layer drawn as circles. Both
                // are created with the same false flag.
                CreateLayerDefinition(LayerDefinitionType.Link, Conduit, ShapeType.Polyline, DrawingSymbol.Polyline, "Conduits", false);
                CreateLayerDefinition(LayerDefinitionType.Node, Manhole, ShapeType.Point, DrawingSymbol.Circle, "Manholes", false);
            }

            /// <summary>
            /// Emptying the layer definitions does nothing here.
            /// </summary>
            protected override void EmptyAllLayerDefinitions()
            {
            }

            /// <summary>
            /// This override does nothing, so no drawing options are set.
            /// </summary>
            protected override void SetDrawingOptionsScaled(IDomainProject project, int elementTypeID, int id)
            {
            }
        }
    }
}
