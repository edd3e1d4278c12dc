/*
 * Starts the product in the order its Main uses, creates a first project, and builds the pond
 * summary table over element manager 7 of that project. It then sends the project-opened event so
 * the table fills its field map. Next it sends the closing event, closes the first project,
 * creates a second one and sends opened again. The map's Label entry must then be a different
 * object. The second project is closed in a finally block, so a failed assertion still releases
 * it.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The pressure calculation summary's pond table (ConvexPondSummaryTableEditorModel, as
    // ConvexDetailedCalculationSummaryEditorFormModel makes it) on storm projects started in Main's order: its field map,
    // which sorting and filtering read by column name, holds the fields its columns show, and after one project is closed
    // and another opened it holds the new project's fields.
    [Collection("Application descriptions")]
    public class PondSummaryFieldMapTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per test instance; Dispose ignores IOException, so a file still held
        /// open does not fail the run.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-ponds-" + Guid.NewGuid().ToString("N"));

        public PondSummaryFieldMapTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheFieldMapHoldsTheColumnsFieldsOfTheOpenProject()
        {
            IApplicationModel applicationModel;
            IApplicationDescription description;
            StormProductStartTests.StartInMainsOrder(out applicationModel, out description);
            IProjectManager manager = ((IProjectApplicationModel)applicationModel).ProjectManager;
            manager.CreateProject(Path.Combine(m_folder, "first." + description.LeadFileExtension));
            IDomainProject first = (IDomainProject)manager.CurrentProject;
            ConvexPondSummaryTableEditorModel ponds = new ConvexPondSummaryTableEditorModel(first.DomainDataSet.DomainElementManager(7),
                first.NumericPresentationManager, ((IDomainApplicationModel)applicationModel).DomainElementEventChannel, first);
            ponds.HandleProjectOpened(new ProjectEventArgs(first));
            IDictionary map = ponds.FieldIDToFieldMap;
            Assert.True(map.Contains("StandardStatistics_TimeToMaximumRENDATIA"));
            Assert.True(map.Contains("StandardStatistics_MaximumRENDATIA"));
            // The first project's Label field object is kept so it can be compared by reference
            // after the switch.
            object firstLabel = map["Label"];

            // The closing event is sent while the first project is still current, before the
            // manager closes it.
            ponds.HandleProjectClosing(new ProjectEventArgs(first));
            manager.CloseCurrentProject(ProjectProperties.Default);
            manager.CreateProject(Path.Combine(m_folder, "second." + description.LeadFileExtension));
            try
            {
                ponds.HandleProjectOpened(new ProjectEventArgs(manager.CurrentProject));
                // NotSame compares identity, not equality: a field left over from the first
                // project fails this check, while a fresh one from the second project passes.
                Assert.NotSame(firstLabel, ponds.FieldIDToFieldMap["Label"]);
            }
            finally
            {
                manager.CloseCurrentProject(ProjectProperties.Default);
            }
        }
    }
}
