/*
 * Edits the curve of a new pattern element through PatternCurveTableEditorModel alone, with no
 * form, on a project created from a copy of ScadaWaterModel's database. Three rows of start time
 * and multiplier are added to the table and the table is committed. Its list manager is written
 * back through the pattern's "PatternCurve" edit field. After the table is disposed, the field is
 * read again and its multipliers are compared with those entered.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pattern editor's curve table (PatternCurveTableEditorModel, the grid the pattern editor
    /// shows for a hydraulic pattern) on a pattern of a water project (138's model, opened by the
    /// water application model as the SCADA test does): made multipliers entered row by row are
    /// committed and written back to the pattern in the model.
    /// </summary>
    public class PatternCurveEditingTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217p-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        /// <summary>
        /// Sets up the same way as the SCADA action test, minus the engine schema edit and without
        /// showing the window.
        /// </summary>
        public PatternCurveEditingTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Patterns.wtg"));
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
        public void MultipliersEnteredInTheCurveTableAreSavedToThePattern()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            // The support element manager is looked up by the SupportElementType value cast to
            // int.
            ISupportElementManager patterns = project.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);
            // Add returns the new pattern's id, which keys every later read and write of its
            // fields.
            int pattern = patterns.Add();
            IEditField curve = (IEditField)patterns.SupportElementField("PatternCurve");
            double[] multipliers = { 1.25, 0.8, 1.5 };

            // The table wraps the pattern's current curve list and is disposed at the end of the
            // block, after its list has been stored.
            using (PatternCurveTableEditorModel table = new PatternCurveTableEditorModel(
                (ICollectionFieldListManager)curve.GetValue(pattern), "PatternCurve", project.NumericPresentationManager))
            {
                for (int i = 0; i < multipliers.Length; i++)
                {
                    // AddNew returns the new row's index. Rows get start times 6, 12 and 18 for i
                    // = 0, 1, 2, each with its multiplier.
                    int row = table.AddNew();
                    ((IDomainFieldDefinition)table.FieldDefinitionNamed("PatternCurve_TimeFromStart")).SetValue(row, 6.0 * (i + 1));
                    ((IDomainFieldDefinition)table.FieldDefinitionNamed("PatternCurve_Multiplier")).SetValue(row, multipliers[i]);
                }
                // The table is committed before its CollectionFieldListManager is taken and set on
                // the pattern.
                table.Commit();
                curve.SetValue(pattern, table.CollectionFieldListManager);
            }

            // Read through the element's field, not the disposed table, so only what was stored on
            // the pattern counts.
            ICollectionFieldListManager stored = (ICollectionFieldListManager)curve.GetValue(pattern);
            Assert.Equal(3, stored.Count);
            IEditField multiplier = (IEditField)stored.Field("PatternCurve_Multiplier");
            for (int i = 0; i < multipliers.Length; i++)
                Assert.Equal(multipliers[i], Convert.ToDouble(multiplier.GetValue(i)), 6);
        }
    }
}
