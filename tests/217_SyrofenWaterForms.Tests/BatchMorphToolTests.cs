using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application.Support.Tools;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Tools;
using Syrofen.Water.Forms.Forms.Tools;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The batch morph tool as the product shell opens it (BatchMorphToolForm over its
    /// BatchMorphToolFormModel, given the layout's feature and domain managers and the current
    /// project), under Xvfb on a water project: two junctions and a selection set holding one of
    /// them. With the selection set as the scope and hydrant as the target, OK morphs that
    /// junction into a hydrant at its place; the other junction stays, and the morph is one undo
    /// step. The domain manager plays the product's (pipes are its links, no polygons); the
    /// feature manager is the drawing's base with no map. A junction at the end of a pipe morphs
    /// too: the pipe ends at the hydrant.
    /// </summary>
    public class BatchMorphToolTests : IDisposable
    {
        private const int Junction = (int)DomainElementType.IdahoJunctionElementManager;
        private const int Hydrant = (int)DomainElementType.IdahoHydrantElementManager;
        private const int Pipe = (int)DomainElementType.IdahoPipeElementManager;

        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-morph-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly SimulatorWaterApplicationModel m_model;

        public BatchMorphToolTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new SimulatorWaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Morph.wtg"));
            // The product's label prefixes for the elements laid out and morphed here.
            Project.ElementLabelGeneratorManager.ResetDefaults(new[]
            {
                new ElementLabelGenerator(Junction, "Junction", "J-"), new ElementLabelGenerator(Hydrant, "Hydrant", "H-"),
                new ElementLabelGenerator(Pipe, "Pipe", "P-")
            });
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

        private ILabeledElementDomainProject Project
        {
            get { return (ILabeledElementDomainProject)m_model.ProjectManager.CurrentProject; }
        }

        private int[] Hydrants()
        {
            return Project.DomainDataSet.DomainElementManager(Hydrant).ElementIDs().Cast<int>().ToArray();
        }

        private GeometryPoint Location(int elementType, int id)
        {
            IGeometryPointField field = (IGeometryPointField)Project.DomainDataSet.DomainElementManager(elementType).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            return field.GetPoint(id);
        }

        [Fact]
        public void OKMorphsTheSelectionSetsJunctionIntoAHydrantInOneUndoStep()
        {
            WaterDomainManager domain = new WaterDomainManager(m_model);
            int kept = domain.CreateNode(Junction, new GeometryPoint(0, 0), Project);
            int picked = domain.CreateNode(Junction, new GeometryPoint(100, 0), Project);
            GeometryPoint pickedAt = Location(Junction, picked);
            // Placed in the active topology, as the drawing places an element.
            foreach (int junction in new[] { kept, picked })
                ((IEditField)Project.DomainDataSet.DomainElementManager(Junction).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(junction, true);

            // The selection set the user made of one junction.
            ISelectionSetManager sets = Project.DomainDataSet.SelectionSetManager;
            int set = sets.Add();
            sets.Element(set).Label = "Picked";
            ((IEditField)((ISelectionSet)sets.Element(set)).SelectionSetField("SelectionSetElementIDs")).SetValue(set, new HmIDCollection(new[] { picked }));

            FeatureManagerBase features = new Mock<FeatureManagerBase> { CallBase = true }.Object;
            BatchMorphToolFormModel formModel = new BatchMorphToolFormModel(m_model, features, domain, Project);
            using (BatchMorphToolForm form = new BatchMorphToolForm(formModel))
            {
                form.Show(m_window);
                System.Windows.Forms.Application.DoEvents();

                ComboBox setList = (ComboBox)form.Controls.Find("comboBoxSelectionSets", true)[0];
                Assert.Equal("Picked", ((DictionaryEntry)setList.SelectedItem).Value);
                // The target type picked in the options, as its field control sets it.
                formModel.BatchMorphToolEditorModel.BindingFieldDefinitionNamed("TargetElementType").Value = Hydrant;
                formModel.BatchMorphToolEditorModel.Commit();
                ((RadioButton)form.Controls.Find("radioButtonSelectionSet", true)[0]).Checked = true;
                // The scope OK takes: the set's junction (else OK only tells that nothing is to morph).
                Assert.Equal(new[] { picked }, formModel.GetScopeIds(SelectionGroup.SelectionSet, set).Cast<int>());
                ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            int hydrant = Assert.Single(Hydrants());
            Assert.Equal(pickedAt, Location(Hydrant, hydrant));
            Assert.False(Project.DomainDataSet.Exists(picked));
            Assert.Equal(Junction, Project.DomainDataSet.DomainElementTypeID(kept));

            Assert.True(Project.UndoManager.Undo());
            Assert.Empty(Hydrants());
            Assert.Equal(Junction, Project.DomainDataSet.DomainElementTypeID(picked));
        }

        [Fact]
        public void AJunctionAtTheEndOfAPipeMorphsIntoAHydrantThePipeThenEndsAt()
        {
            WaterDomainManager domain = new WaterDomainManager(m_model);
            int start = domain.CreateNode(Junction, new GeometryPoint(0, 0), Project);
            int stop = domain.CreateNode(Junction, new GeometryPoint(100, 0), Project);
            // The pipe between them, as the drawing lays it out.
            IDomainElementManager pipes = Project.DomainDataSet.DomainElementManager(Pipe);
            int pipe = pipes.Add();
            IEditField pipeStop = (IEditField)pipes.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            ((IEditField)pipes.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(pipe, start);
            pipeStop.SetValue(pipe, stop);
            ((IGeometryPolylineField)pipes.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetPoints(pipe, new[] { Location(Junction, start), Location(Junction, stop) });
            ((IEditField)Project.DomainDataSet.DomainElementManager(Junction).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(stop, true);

            int hydrant = domain.MorphNode(Hydrant, new ElementIdentifier(Junction, stop), Location(Junction, stop), null, Project, Project.UndoManager, true);

            Assert.Equal(hydrant, Assert.Single(Hydrants()));
            Assert.Equal(hydrant, pipeStop.GetValue(pipe));
            Assert.False(Project.DomainDataSet.Exists(stop));
        }

        /// <summary>
        /// The water product's domain manager as far as the morph asks: pipes are its links and
        /// it has no polygon elements.
        /// </summary>
        private sealed class WaterDomainManager : DomainManagerBase
        {
            public WaterDomainManager(IDomainApplicationModel application) : base(application)
            {
            }

            protected override bool IsLinkElementType(int elementTypeID)
            {
                return elementTypeID == Pipe;
            }

            protected override bool IsPolygonElementType(int elementTypeID)
            {
                return false;
            }
        }
    }
}
