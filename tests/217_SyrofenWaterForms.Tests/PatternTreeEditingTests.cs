/*
 * Builds PatternEditorModel and PatternTreeViewEditorModel directly over the project's pattern
 * manager, as WaterEditorModelFactory does for the editor. The tree gets a mocked IMessageHandler
 * and the supported categories as Hashtable keys. The first test adds a hydraulic pattern through
 * the tree and selects it. It then fills the curve table that the editor exposes as the
 * "PatternCurve" field's value, commits the table and then the editor, and checks the stored curve
 * after both models are disposed. The second test checks the order of the roots for the three
 * operational categories, and that a pump pattern lands only under the pump root with its category
 * stored.
 */
using System;
using System.Collections;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pattern editor's models on a water project (138's model, opened by the water
    /// application model as the SCADA test does), built as WaterEditorModelFactory builds them for
    /// the pattern editor: a pattern added through the tree under its category root takes the
    /// multipliers entered in its curve table when the editor commits, as the form does on leaving
    /// the grid.
    /// </summary>
    public class PatternTreeEditingTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217pt-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public PatternTreeEditingTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "PatternTree.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void APatternAddedInTheTreeKeepsTheMultipliersEnteredForIt()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            ISupportElementManager patterns = project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            // Only the keys matter as supported categories; the values are null.
            IDictionary supported = new Hashtable { { PatternCategoryEnum.Hydraulic, null } };
            double[] multipliers = { 0.6, 1.4, 1.1 };
            int id;

            // The editor is built first because the tree takes it. The using blocks dispose the
            // tree first, then the editor.
            using (PatternEditorModel editor = new PatternEditorModel(patterns, project.NumericPresentationManager,
                m_model.SupportElementEventChannel, project.UndoManager, project))
            using (PatternTreeViewEditorModel tree = new PatternTreeViewEditorModel(patterns, editor,
                new Mock<IMessageHandler>().Object, m_model, supported))
            {
                ITreeNodeModel[] roots = tree.GetRootTreeNodeModels();
                Assert.Single(roots);
                // A new project has no patterns, so the single hydraulic root starts empty.
                Assert.False(tree.GetHasChildren(roots[0]));

                tree.AddPattern(PatternCategoryEnum.Hydraulic);

                ITreeNodeModel[] added = tree.GetChildTreeNodeModels(roots[0]);
                Assert.Single(added);
                id = ((PatternTreeNodeModelBase)added[0]).ElementID;
                // The category is stored as a number and converted back to the enum for the
                // comparison.
                Assert.Equal(PatternCategoryEnum.Hydraulic, (PatternCategoryEnum)Convert.ToInt32(patterns.SupportElementField("PatternCategory").GetValue(id)));

                // Moves the editor to the new pattern, so the curve table fetched next is that
                // pattern's.
                tree.SetPositionById(id);
                // The "PatternCurve" definition's value is the table editor model for the editor's
                // current element.
                PatternCurveTableEditorModel curve = (PatternCurveTableEditorModel)((CollectionDomainFieldDefinition)editor.FieldDefinitionNamed("PatternCurve")).Value;
                for (int i = 0; i < multipliers.Length; i++)
                {
                    int row = curve.AddNew();
                    ((IDomainFieldDefinition)curve.FieldDefinitionNamed("PatternCurve_TimeFromStart")).SetValue(row, 3.0 * (i + 1));
                    ((IDomainFieldDefinition)curve.FieldDefinitionNamed("PatternCurve_Multiplier")).SetValue(row, multipliers[i]);
                }
                // The curve table is committed before the editor, the order the form uses when
                // leaving the grid.
                curve.Commit();
                editor.Commit();
            }

            // Read from the data set after both models have been disposed.
            ICollectionFieldListManager stored = (ICollectionFieldListManager)patterns.SupportElementField("PatternCurve").GetValue(id);
            Assert.Equal(multipliers.Length, stored.Count);
            IField multiplier = stored.Field("PatternCurve_Multiplier");
            for (int i = 0; i < multipliers.Length; i++)
                Assert.Equal(multipliers[i], Convert.ToDouble(multiplier.GetValue(i)), 6);
        }

        [Fact]
        public void AnOperationalPumpPatternAddedInTheTreeStandsUnderTheTransientPumpRoot()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            ISupportElementManager patterns = project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            // Only operational categories are supported; hydraulic is left out.
            IDictionary supported = new Hashtable { { PatternCategoryEnum.OperationalValve, null }, { PatternCategoryEnum.OperationalPump, null }, { PatternCategoryEnum.OperationalTurbine, null } };

            using (PatternEditorModel editor = new PatternEditorModel(patterns, project.NumericPresentationManager,
                m_model.SupportElementEventChannel, project.UndoManager, project))
            using (PatternTreeViewEditorModel tree = new PatternTreeViewEditorModel(patterns, editor,
                new Mock<IMessageHandler>().Object, m_model, supported))
            {
                // With operational categories supported, the tree reports transient pattern
                // support.
                Assert.True(tree.SupportsTransientPatterns);
                ITreeNodeModel[] roots = tree.GetRootTreeNodeModels();
                // Roots are compared by each node's Type as an int and are expected in valve,
                // pump, turbine order.
                Assert.Equal(new[] { (int)PatternCategoryEnum.OperationalValve, (int)PatternCategoryEnum.OperationalPump, (int)PatternCategoryEnum.OperationalTurbine },
                    Array.ConvertAll(roots, r => r.Type));

                tree.AddPattern(PatternCategoryEnum.OperationalPump);

                // The valve and turbine roots, at indexes 0 and 2, must stay empty after a pump
                // pattern is added.
                Assert.False(tree.GetHasChildren(roots[0]));
                Assert.False(tree.GetHasChildren(roots[2]));
                ITreeNodeModel added = Assert.Single(tree.GetChildTreeNodeModels(roots[1]));
                // A pattern node's Type carries its category's int value.
                Assert.Equal((int)PatternCategoryEnum.OperationalPump, added.Type);
                Assert.Equal(PatternCategoryEnum.OperationalPump,
                    (PatternCategoryEnum)Convert.ToInt32(patterns.SupportElementField("PatternCategory").GetValue(((PatternTreeNodeModelBase)added).ElementID)));
            }
        }
    }
}
