/*
 * Checks that saving a package writes exactly the project, database and drawing files into a zip.
 * Four files are written to a temp folder: project, database, drawing and a backup. Mocks stand in
 * for the application state so the save action finds the application model and the current
 * project's path. The zip is then read back with Ionic.Zip to compare entry names and the database
 * contents. The finally block deletes the folder whether or not the assertions pass.
 */
using System.IO;
using System.Linq;
using Ionic.Zip;
using Moq;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.File;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class PackageFileTests
    {
        /// <summary>
        /// Saving a saved project as a package file writes a zip holding the project file, its
        /// database and its drawing, read back here; the options left off (log, results, backups,
        /// background files) add nothing.
        /// </summary>
        [Fact]
        public void PackageFileHoldsTheProjectItsDatabaseAndDrawing()
        {
            string folder = Path.Combine(Path.GetTempPath(), "p141pkg-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string project = Path.Combine(folder, "Model.stsw");
                // The database name is the project path plus a dot and the current database
                // extension, so Model.stsw gains a second suffix.
                string database = project + "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
                File.WriteAllText(project, "project");
                File.WriteAllText(database, "database");
                File.WriteAllText(project + ".dwh", "drawing");
                // A backup file is present so that leaving the backup option off is tested: its
                // name must not appear in the zip.
                File.WriteAllText(project + ".01.bak", "backup");

                // DefaultValue.Mock makes members that are not set up return mocks instead of
                // null. This lets the action reach properties the test does not configure.
                Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
                Mock<IGraphicalProject> current = new Mock<IGraphicalProject> { DefaultValue = DefaultValue.Mock };
                current.Setup(p => p.FullPath).Returns(project);
                Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
                state.Setup(s => s.QueryApplicationModel<IDomainApplicationModel>()).Returns(application.Object);
                state.Setup(s => s.QueryCurrentProject<IGraphicalProject>()).Returns(current.Object);

                string zip = Path.Combine(folder, "Model.stswpkg.zip");
                // All four package options are false. The action returns whether the save
                // succeeded.
                bool saved = new SavePackageFileActionImpl(state.Object, zip, new[] { false, false, false, false }).Execute();

                Assert.True(saved);
                using (ZipFile package = ZipFile.Read(zip))
                {
                    // Both lists are sorted before comparing, so entry order does not matter.
                    // Exact equality still fails on any extra entry, such as the backup.
                    Assert.Equal(new[] { "Model.stsw", "Model.stsw.dwh", Path.GetFileName(database) }.OrderBy(n => n),
                        package.Entries.Select(e => e.FileName).OrderBy(n => n));
                    // The database entry is extracted into memory and decoded as UTF-8. This
                    // checks that the file's contents were stored, not just its name.
                    using (MemoryStream content = new MemoryStream())
                    {
                        package[Path.GetFileName(database)].Extract(content);
                        Assert.Equal("database", System.Text.Encoding.UTF8.GetString(content.ToArray()));
                    }
                }
            }
            finally
            {
                // The recursive delete also removes the zip written inside the folder.
                Directory.Delete(folder, true);
            }
        }
    }
}
