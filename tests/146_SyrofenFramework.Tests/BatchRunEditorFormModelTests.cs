/*
 * Builds a test application model over a prototype SQLite database in a temporary folder, creates
 * a project, and checks that exporting a batch selection to a path inside a missing folder throws.
 * The constructor prepares the folder, the connection type and the prototype before the model is
 * made. Dispose stops the project manager before deleting the folder.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Framework.Application;
using Xunit;

namespace Syrofen.Framework.Tests
{
    public class BatchRunEditorFormModelTests : IDisposable
    {
        /// <summary>
        /// Unique folder per test instance, deleted with its contents in Dispose.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "146-batch-" + Guid.NewGuid().ToString("N"));
        private readonly TestApplicationModel m_model;
        private readonly ProjectManagerBase m_manager;

        private sealed class BatchRunFormModel : BatchRunEditorFormModel
        {
            /// <summary>
            /// Passes BatchRunType.All and -1 as the base constructor's other arguments.
            /// </summary>
            public BatchRunFormModel(IApplicationModel model)
                : base(model, BatchRunType.All, -1)
            {
            }

            /// <summary>
            /// Does nothing, so executing a batch runs nothing.
            /// </summary>
            public override void ExecuteBatchRun(ModelingElementCollection amodelingElements)
            {
            }
        }

        public BatchRunEditorFormModelTests()
        {
            Directory.CreateDirectory(m_directory);
            // The connection type is set first, then the prototype database is written into the
            // folder the model is created over.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            TestDatabaseFile.WritePrototype(Path.Combine(m_directory, TestDatabaseFile.PrototypeName));
            m_model = new TestApplicationModel(m_directory);
            m_manager = (ProjectManagerBase)m_model.ProjectManager;
        }

        public void Dispose()
        {
            // Runs first, so the manager is stopped before its folder is deleted.
            m_manager.HandleApplicationStopped(ProjectProperties.Default);
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Exporting the batch selection into a folder that does not exist reports the failure.
        /// </summary>
        [Fact]
        public void ExportToAMissingFolderFails()
        {
            m_manager.CreateProject(Path.Combine(m_directory, "Model.stsw"));
            BatchRunFormModel formModel = new BatchRunFormModel(m_model);

            // The "missing" folder is never created, so the export path cannot be written.
            Assert.ThrowsAny<Exception>(() => formModel.Export(Path.Combine(m_directory, "missing", "Batch.sbr")));
        }
    }
}
