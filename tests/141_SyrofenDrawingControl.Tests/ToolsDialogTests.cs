/*
 * Tests the external-tools dialog on a real project. The constructor writes a SQLite prototype
 * database into a fresh temp folder, builds the drawing application model over that folder and
 * creates a project there. Dispose closes that project. The single test shows the form, lets it
 * process its messages, and checks that the command field sits to the right of the tool list.
 */
using System.IO;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Tests;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    /// <summary>
    /// The dialogs of the window's Tools menu, opened on a new project of the product.
    /// </summary>
    public class ToolsDialogTests : System.IDisposable
    {
        /// <summary>
        /// The new GUID in the name gives each test instance its own folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "p141tools-" + System.Guid.NewGuid().ToString("N"));
        private readonly DrawingApplicationModel m_model;

        public ToolsDialogTests()
        {
            Directory.CreateDirectory(m_folder);
            // The connection type is a global setting, so it is set before the model and project
            // are built.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            TestDatabaseFile.WritePrototype(Path.Combine(m_folder, TestDatabaseFile.PrototypeName));
            m_model = new DrawingApplicationModel(m_folder);
            m_model.ProjectManager.CreateProject(Path.Combine(m_folder, "tools.stsw"));
        }

        public void Dispose()
        {
            m_model.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
        }

        /// <summary>
        /// The outside-tools dialog shows the project's tool list on the left, the command fields
        /// beside it.
        /// </summary>
        [Fact]
        public void ExternalToolsFormOpensOnTheToolList()
        {
            using (ExternalToolsForm form = new ExternalToolsForm(new ExternalToolFormModel(m_model)))
            {
                form.Show();
                // DoEvents lets the shown form handle its pending messages, so the controls'
                // positions are settled before they are read.
                System.Windows.Forms.Application.DoEvents();
                // Passing false to Find searches only the form's direct children. Indexing with
                // [0] throws if no control by that name is found.
                System.Windows.Forms.Control list = form.Controls.Find("externalToolControl1", false)[0];
                System.Windows.Forms.Control command = form.Controls.Find("fdcCommand", false)[0];
                // The left edge of the command field must not be left of the list's right edge.
                Assert.True(command.Left >= list.Right, "fields beside the list");
                form.Close();
            }
        }
    }
}
