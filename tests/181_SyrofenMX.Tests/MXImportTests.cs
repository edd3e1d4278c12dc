/*
 * Tests the MX import, the MX installation check and the MX rules and arc helpers against real
 * temporary files, a SQLite database and the registry. For each import test, the constructor
 * builds a temporary directory holding the storm-sewer prototype database, shows the main window
 * and creates a project file. Both importers are then run on an empty scheme file, and each must
 * throw a COMException naming the file while the data set keeps no elements. Dispose undoes the
 * setup in reverse order. The installation test restores any registry value and key it touched.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Syrofen.DesignStandards.Forms.Tests;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.MX.Import;
using Syrofen.MX.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.MX.Tests
{
    /// <summary>
    /// The MX Drainage import on a storm-sewer project (139's model under the graphical project
    /// that 119's tests play for the product, 204), under X (Xvfb). The MX Drainage program is
    /// outside: its COM stand-in opens no scheme and says so.
    /// </summary>
    public class MXImportTests : IDisposable
    {
        /// <summary>
        /// The GUID gives every instance its own directory, and xUnit builds a new instance for
        /// each test, so tests never share a project folder.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "181-mx-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Storm sewer" };
        private readonly StormSewerApplicationModel m_model;

        public MXImportTests()
        {
            Directory.CreateDirectory(m_directory);
            // This is a static setting called on the type, so it applies process-wide and is set
            // before the prototype database is written and the model is built.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The prototype database goes into the same directory that the model is constructed
            // with on the next line.
            StormSewerDatabaseFile.WritePrototype(Path.Combine(m_directory, StormSewerDatabaseFile.PrototypeName));
            m_model = new StormSewerApplicationModel(m_directory, m_window);
            // The discarded read of LicensedFeatureSet is done only for whatever its getter does,
            // inside the permission assert.
            TestUnitPermission.Assert();
            try
            {
                _ = m_model.LicensedFeatureSet;
            }
            finally
            {
                // Because this sits in finally, the assert is reverted even if the getter throws.
                TestUnitPermission.RevertAssert();
            }
            m_window.Show();
            // The window is shown before the project is created, and the project file sits inside
            // the temporary directory so Dispose removes it.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Drains.stsw"));
        }

        /// <summary>
        /// Teardown runs in this order: extra forms, the project manager, the main window, then the
        /// directory.
        /// </summary>
        public void Dispose()
        {
            // Closes any window that an import left open.
            foreach (System.Windows.Forms.Form open in new System.Collections.ArrayList(System.Windows.Forms.Application.OpenForms))
            {
                // OpenForms is copied into an ArrayList first, because closing a form removes it
                // from OpenForms and would break a live enumeration. The main window is skipped
                // here and closed last.
                if (open != m_window)
                    open.Close();
            }
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            // The main window closes only after the project manager has been told the application
            // stopped.
            m_window.Close();
            try
            {
                // The delete is recursive. Only an IOException, such as a file still held open, is
                // swallowed; any other exception still fails the test.
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// This reads the manager's current project on every call, which is the one created in the
        /// constructor.
        /// </summary>
        private IProject Project
        {
            get { return m_model.ProjectManager.CurrentProject; }
        }

        [Fact]
        public void ImportReportsThatTheStandInOpensNoScheme()
        {
            // The random name with a .drn extension points to a file that exists but is empty, so
            // it holds no scheme.
            string scheme = Path.Combine(m_directory, Path.GetRandomFileName() + ".drn");
            File.WriteAllText(scheme, string.Empty);
            // The data set is captured before the import so the assertions can inspect it
            // afterwards.
            IDomainDataSet dataSet = ((IDomainProject)Project).DomainDataSet;

            MXImporter importer = new MXImporter(Project);
            // The one directory is passed for all three path arguments. Assert.Throws demands
            // exactly COMException, not a derived type.
            COMException error = Assert.Throws<COMException>(() => importer.Import(scheme, m_directory, m_directory, m_directory, m_window));

            // The refusal names the scheme; the import leaves the model as it was, its field
            // manager out of the standard-field state and no element read.
            Assert.Contains("not opened", error.Message);
            Assert.Contains(Path.GetFileName(scheme), error.Message);
            // After the failed import the field manager must not be in standard-field mode.
            Assert.False(((StormSewerFieldManager)dataSet.FieldManager).UseStandardField);
            // Neither manholes nor conduits may have been added by the failed import.
            Assert.Empty(dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs());
            Assert.Empty(dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs());
        }

        [Fact]
        public void SUEImportReportsTheRefusalAndLeavesNoNetwork()
        {
            string scheme = Path.Combine(m_directory, Path.GetRandomFileName() + ".drn");
            File.WriteAllText(scheme, string.Empty);
            IDomainDataSet dataSet = ((IDomainProject)Project).DomainDataSet;

            // This is the same setup with the SUE importer. Only the file name in the message and
            // the absence of conduits are checked.
            SUEMXImporter importer = new SUEMXImporter(Project);
            COMException error = Assert.Throws<COMException>(() => importer.Import(scheme, m_directory, m_directory, m_directory, m_window));

            Assert.Contains(Path.GetFileName(scheme), error.Message);
            Assert.Empty(dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs());
        }
    }

    /// <summary>
    /// The MX Drainage installation check through the registry (Mono's registry here).
    /// </summary>
    public class MXInstallationTests
    {
        [Fact]
        public void InstallationIsFoundOnlyThroughAnExistingProgramFile()
        {
            // The key path comes from the library itself and is used under LocalMachine, so the
            // test probes the same location the check reads.
            string keyPath = MXDraiangeLibrary.GetMXDrainageRegistryPath();
            string program = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe");
            // Recording whether the key already existed lets cleanup delete only a key this test
            // created.
            bool keyExisted;
            using (RegistryKey existing = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                keyExisted = existing != null;
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
            {
                // Any earlier PathName value is saved so the finally block can put it back.
                object before = key.GetValue("PathName");
                try
                {
                    // The path names a file that does not exist yet, so the check must report
                    // false.
                    key.SetValue("PathName", program);
                    Assert.False(MXDraiangeLibrary.IsMXDrainageInstalled());

                    File.WriteAllText(program, string.Empty);
                    // Once an empty file exists at that path, the check reports true, so only the
                    // file's existence matters and not its content.
                    Assert.True(MXDraiangeLibrary.IsMXDrainageInstalled());

                    // An integer in place of a string path must also be rejected.
                    key.SetValue("PathName", 1);
                    Assert.False(MXDraiangeLibrary.IsMXDrainageInstalled());
                }
                finally
                {
                    // If there was no earlier value, the value is deleted, and false means no
                    // error if it is already gone.
                    if (before == null)
                        key.DeleteValue("PathName", false);
                    else
                        key.SetValue("PathName", before);
                    File.Delete(program);
                }
            }
            if (!keyExisted)
            {
                // With false, a missing key does not throw. Pre-existing keys are left in place.
                Registry.LocalMachine.DeleteSubKeyTree(keyPath, false);
            }
        }
    }

    /// <summary>
    /// The design rules file and the arc geometry of the MX import.
    /// </summary>
    public class MXRulesAndGeometryTests
    {
        [Fact]
        public void RulesFileGivesTheValueOfEachKey()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            // Each line has the form key=value. The boolean keys use both "TRUE" and "true", and
            // the asserts show both read as true.
            File.WriteAllLines(path, new[] { "P001GRATINGPARAMETER=0.5", "P002MAXPONDINGDEPTH=0.2", "P003USEHEC22DESIGN=TRUE", "P004RESULTSASAREA=true" });
            try
            {
                Syrofen.MX.Data.MXRules rules = new Syrofen.MX.Data.MXRules();
                rules.ReadRules(path);

                Assert.Equal(0.5, rules.GratingParameter);
                Assert.Equal(0.2, rules.MaxPondingDepth);
                Assert.True(rules.UseHec22Design);
                Assert.True(rules.ResultsAsArea);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ArcCenterIsFoundForEndsAtTheSameHeight()
        {
            // Ends (0,0) and (2,0) with radius √2 allow centres (1,1) and (1,−1), since each is √2
            // from both ends. With true, the test expects (1,1).
            GeometryPoint center = MXGeometry.CalculateArcCenter(new GeometryPoint(0, 0), new GeometryPoint(2, 0), Math.Sqrt(2), true);

            // Nine decimal places of tolerance, because √2 makes the computed centre inexact.
            Assert.Equal(1, center.X, 9);
            Assert.Equal(1, center.Y, 9);
        }
    }
}
