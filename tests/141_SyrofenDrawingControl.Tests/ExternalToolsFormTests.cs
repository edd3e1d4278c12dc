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
    public class ExternalToolsFormTests
    {
        /// <summary>
        /// The window's Tools command opens the outside-tools dialog on the open project's tool
        /// list: the list on the left, the command fields beside it.
        /// </summary>
        [Fact]
        public void ExternalToolsFormOpensOnTheToolList()
        {
            string folder = Path.Combine(Path.GetTempPath(), "p141tools-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            TestDatabaseFile.WritePrototype(Path.Combine(folder, TestDatabaseFile.PrototypeName));
            TestApplicationModel model = new TestApplicationModel(folder);
            model.ProjectManager.CreateProject(Path.Combine(folder, "tools.stsw"));
            using (ExternalToolsForm form = new ExternalToolsForm(new ExternalToolFormModel(model)))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Control list = form.Controls.Find("externalToolControl1", false)[0];
                System.Windows.Forms.Control command = form.Controls.Find("fdcCommand", false)[0];
                Assert.True(command.Left >= list.Right, "fields beside the list");
                form.Close();
            }
            model.ProjectManager.CloseCurrentProject(ProjectProperties.Default);
        }
    }
}
