/*
 * Checks that AssemblyLibrary.GetSolverAssembly loads a solver from the codeBase href in the
 * host's binding configuration when that file lies in the given domain path, and that it still
 * loads an assembly the configuration does not list. The work runs in a new AppDomain because a
 * domain's configuration file is fixed when the domain is created. Inputs and results cross
 * between the domains through SetData and GetData.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Syrofen.Domain.Tests
{
    public class AssemblyLibraryTests
    {
        [Fact]
        public void SolverAssemblyIsTakenFromTheCodeBaseInTheDomainPath()
        {
            string root = Path.Combine(Path.GetTempPath(), "solvers" + Guid.NewGuid().ToString("N"));
            string solverDir = Path.Combine(root, "stormsolver");
            Directory.CreateDirectory(solverDir);
            string solverFile = Path.Combine(solverDir, "syrofen.sqlite.dll");
            // The real SQLite assembly is copied under a lower-case name into the solver folder. A
            // Location inside that folder therefore proves it was loaded through the codeBase
            // rather than from the test's base directory.
            File.Copy(typeof(Syrofen.SQLite.SQLiteConnection).Assembly.Location, solverFile);
            string config = Path.Combine(root, "host.config");
            File.WriteAllText(config,
                "<?xml version=\"1.0\"?>\n<configuration><runtime>" +
                "<assemblyBinding xmlns=\"urn:schemas-microsoft-com:asm.v1\"><dependentAssembly>" +
                "<assemblyIdentity name=\"Syrofen.SQLite\" culture=\"neutral\" />" +
                "<codeBase version=\"0.0.0.0\" href=\"" + new Uri(solverFile).AbsoluteUri + "\" />" +
                "</dependentAssembly></assemblyBinding></runtime></configuration>");

            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config };
            AppDomain domain = AppDomain.CreateDomain("solver host", null, setup);
            try
            {
                domain.SetData("domainPath", solverDir);
                // FindSolvers is static, so the callback carries no test instance into the other
                // domain.
                domain.DoCallBack(FindSolvers);
                Assert.Equal(solverFile, (string)domain.GetData("listed"), StringComparer.OrdinalIgnoreCase);
                Assert.Equal("Syrofen.Support", (string)domain.GetData("unlisted"));
            }
            finally
            {
                // Unloading first releases the loaded dll so the folder can be deleted.
                AppDomain.Unload(domain);
                Directory.Delete(root, true);
            }
        }

        private static void FindSolvers()
        {
            AppDomain current = AppDomain.CurrentDomain;
            string domainPath = (string)current.GetData("domainPath");
            current.SetData("listed", AssemblyLibrary.GetSolverAssembly("Syrofen.SQLite", domainPath).Location);
            current.SetData("unlisted", AssemblyLibrary.GetSolverAssembly("Syrofen.Support", domainPath).GetName().Name);
        }
    }
}
