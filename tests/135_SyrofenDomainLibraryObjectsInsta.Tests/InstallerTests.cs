/*
 * Runs the installer program in its own mono process and checks its effect through
 * EngineeringLibraryService, which reads the registry the child process wrote. The constructor
 * points XDG_DATA_HOME at a private temporary folder and selects Sqlite before any Open. Dispose
 * closes the service and then deletes that folder. The install test opens the service only after
 * each child run has exited and closes it again before the next run. Run quotes every argument and
 * returns the process exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.LibraryObjects.Install.Tests
{
    public class InstallerTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so each test gets its own folder and its own
        /// registry.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "inst135-" + Guid.NewGuid().ToString("N"));

        public InstallerTests()
        {
            Directory.CreateDirectory(folder);
            // The program and these tests keep their library registry under this folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "userdata"));
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
        }

        public void Dispose()
        {
            // The service is closed first, so it is no longer open on the registry when the folder
            // holding it is removed.
            EngineeringLibraryService.Close();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void InstallRegistersTheNamedLibraryAndUninstallTakesItOut()
        {
            // The installer file lies beside the assembly named on the command line; the library
            // file lies in the data folder.
            string appFolder = Directory.CreateDirectory(Path.Combine(folder, "app")).FullName;
            string dataFolder = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;
            // Product="Melrevik" in this file is what ties the registration to
            // HmiProductBeta.Melrevik in the assertions below.
            File.WriteAllText(Path.Combine(appFolder, "Syrofen.Domain.LibraryObjects.Install.Test.xml"),
                "<EngineeringLibraryInstall Product=\"Melrevik\"><EngineeringLibraryType Name=\"PumpCurveLibrary\">" +
                "<EngineeringLibrary Source=\"Pumps.xml\" /></EngineeringLibraryType></EngineeringLibraryInstall>");
            Guid guid = Guid.NewGuid();
            string source = Path.Combine(dataFolder, "Pumps.xml");
            // The Guid and type name written here are what Exists and EngineeringLibraryTypeNames
            // look up after the install.
            File.WriteAllText(source, "<NewDataSet><HMIMetaData Guid=\"" + guid + "\" SchemaVersion=\"5.0.0.1\" EngineeringLibraryType=\"PumpCurveLibrary\" /></NewDataSet>");

            // Three arguments are passed: the data folder, the verb, and a path whose folder holds
            // the installer file. The test never creates Product.exe itself.
            Assert.Equal(0, Run(dataFolder, "/install", Path.Combine(appFolder, "Product.exe")));
            // This Open runs only after the child process has exited, so the service reads the
            // finished registry.
            EngineeringLibraryService.Open();
            Assert.Equal(new[] { "PumpCurveLibrary" }, EngineeringLibraryService.EngineeringLibraryTypeNames(HmiProductBeta.Melrevik));
            Assert.True(EngineeringLibraryService.Exists(guid, HmiProductBeta.Melrevik));
            // Source comes back as the full path inside the data folder, not the bare "Pumps.xml"
            // in the installer file.
            Assert.Equal(source, EngineeringLibraryService.EngineeringLibrary(guid, HmiProductBeta.Melrevik).Source);
            EngineeringLibraryService.Close();

            // Uninstalling with two arguments takes the installer files beside the installer itself.
            File.Copy(Path.Combine(appFolder, "Syrofen.Domain.LibraryObjects.Install.Test.xml"), Path.Combine(InstallerFolder, "Syrofen.Domain.LibraryObjects.Install.Test.xml"), true);
            // The finally block removes the copied file from the build folder even if the run or
            // assertion fails, so later runs do not find it.
            try
            {
                Assert.Equal(0, Run(dataFolder, "/uninstall"));
            }
            finally
            {
                File.Delete(Path.Combine(InstallerFolder, "Syrofen.Domain.LibraryObjects.Install.Test.xml"));
            }
            EngineeringLibraryService.Open();
            Assert.False(EngineeringLibraryService.Exists(guid, HmiProductBeta.Melrevik));
            Assert.Empty(EngineeringLibraryService.EngineeringLibraryTypeNames(HmiProductBeta.Melrevik));
        }

        [Fact]
        public void WrongArgumentCountFails()
        {
            // Both the no-argument and the one-argument runs must end with a non-zero exit code.
            Assert.NotEqual(0, Run());
            Assert.NotEqual(0, Run("/install"));
        }

        // The program where it was built (the test runner loads a shadow copy of it).
        private static string InstallerPath
        {
            // CodeBase gives the build location rather than the shadow copy, and Uri.LocalPath
            // turns that file URI into a plain path.
            get { return new Uri(typeof(LibraryObjectsInstaller).Assembly.CodeBase).LocalPath; }
        }

        private static string InstallerFolder
        {
            get { return Path.GetDirectoryName(InstallerPath); }
        }

        private static int Run(params string[] args)
        {
            // Every argument is wrapped in double quotes so folders with spaces stay one argument.
            // For example, Run("C:\a b", "/install") gives mono "<installer>" "C:\a b" "/install".
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + InstallerPath + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")));
            startInfo.UseShellExecute = false;
            using (Process process = Process.Start(startInfo))
            {
                // WaitForExit has no timeout, so a hung installer holds the test until the runner
                // stops it.
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
