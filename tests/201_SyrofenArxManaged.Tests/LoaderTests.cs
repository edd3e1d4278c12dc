using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;
using Xunit;

namespace Syrofen.Arx.Managed.Tests
{
    /// <summary>
    /// The host's PRELOAD command (HLoader.preLoad), as the host runs it: the user types the
    /// product at the prompt, the product's ComClient assemblies lie beside the loader.
    /// </summary>
    public class LoaderTests : IDisposable
    {
        /// <summary>
        /// The console reader and writer as found at construction. PreLoad replaces both
        /// process-wide, so Dispose puts them back.
        /// </summary>
        private readonly TextReader m_in = Console.In;
        private readonly TextWriter m_out = Console.Out;
        /// <summary>
        /// The caller's LocalAppData, put back in Dispose. It is null when the variable was unset,
        /// and setting null then removes the variable again.
        /// </summary>
        private readonly string m_localAppData = Environment.GetEnvironmentVariable("LocalAppData");
        /// <summary>
        /// A random name under the temp folder, so repeated or parallel runs each get their own app
        /// data folder.
        /// </summary>
        private readonly string m_appData = Path.Combine(Path.GetTempPath(), "201-appdata-" + Path.GetRandomFileName());

        public LoaderTests()
        {
            Directory.CreateDirectory(m_appData);
            // Changes the variable for the whole process. Any path built from LocalAppData during
            // the test then falls inside the folder Dispose deletes.
            Environment.SetEnvironmentVariable("LocalAppData", m_appData);
            // Runs before every test; assemblies already written by an earlier test are left as
            // they are.
            MakeProductAssemblies("StormCAD");
        }

        public void Dispose()
        {
            Console.SetIn(m_in);
            Console.SetOut(m_out);
            Environment.SetEnvironmentVariable("LocalAppData", m_localAppData);
            // Recursive delete; it throws if a file inside is still held open.
            Directory.Delete(m_appData, true);
        }

        /// <summary>The product's ComClient assemblies (outside the tree), made empty beside the loader.</summary>
        private static void MakeProductAssemblies(string product)
        {
            foreach (string part in new[] { "Controls", "Manager", "Interfaces" })
            {
                string name = "Syrofen." + product + ".ComClient." + part;
                // A part whose DLL already lies in the loader's directory is skipped, so an
                // existing assembly there is never overwritten.
                if (File.Exists(Path.Combine(Library.AssemblyDirectory, name + ".dll")))
                    continue;
                // An assembly with no types, saved rather than run, into the loader's directory.
                // Only its name and file matter: the test looks the loaded assembly up by name.
                AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, Library.AssemblyDirectory);
                // The module's file name equals the one passed to Save, so the module and manifest
                // are written as one DLL.
                builder.DefineDynamicModule(name, name + ".dll");
                builder.Save(name + ".dll");
            }
        }

        /// <summary>
        /// Types the given answer at the command's prompt and returns everything the command
        /// printed. The trailing newline completes the line that a ReadLine waits for.
        /// </summary>
        private static string PreLoad(string typed)
        {
            StringWriter commandLine = new StringWriter();
            Console.SetIn(new StringReader(typed + Environment.NewLine));
            Console.SetOut(commandLine);
            // Runs the command as the host does: a new instance of the class whose public method
            // carries a CommandMethod with this global name, matched ignoring case.
            CadHost.RunCommand("PreLoad");
            return commandLine.ToString();
        }

        [Fact]
        public void PreLoadOnCivil3dSwitchesToTheProductProfileLoadsTheAssembliesAndQueuesTheProductCommands()
        {
            using (CadHost host = new CadHost("78101-000", "<<C3D_Imperial>>"))
            {
                string commandLine = PreLoad("StormCAD");
                // Drained right after the command, so the assertions see only what this PreLoad
                // queued; the host's constructor already emptied the queue.
                List<string> queued = CadHost.TakeQueuedExpressions();

                Assert.Contains("Installation Directory: ", commandLine);
                Assert.Contains(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == "Syrofen.StormCAD.ComClient.Manager");
                // The new profile is a copy of the active one, with the loader's folder trusted.
                using (RegistryKey profile = host.OpenProfile("StormCAD V8i - Imperial"))
                {
                    Assert.NotNull(profile);
                    // The copy's trusted paths are the active profile's C:\Trusted, followed by a
                    // semicolon and the loader directory.
                    Assert.Equal("C:\\Trusted;" + Library.AssemblyDirectory, profile.OpenSubKey("Variables").GetValue("TRUSTEDPATHS"));
                    Assert.Equal("C:\\Support", profile.OpenSubKey("General").GetValue("ACAD"));
                }
                // Four expressions, in this order: switch the active profile, append the loader
                // folder to the support path, the product's start command, then the menu and
                // ribbon commands.
                Assert.Equal(4, queued.Count);
                Assert.Contains("(vla-put-ActiveProfile", queued[0]);
                Assert.EndsWith("\"StormCAD V8i - Imperial\") ", queued[0]);
                // Backslashes are doubled because the path sits inside a LISP string literal.
                Assert.Equal("(SETENV \"ACAD\" (STRCAT (GETENV \"ACAD\") \";\" \"" + Library.AssemblyDirectory.Replace("\\", "\\\\") + "\"))", queued[1]);
                Assert.Equal("STMCRUN", queued[2]);
                Assert.Equal("(command \"_STMCMenuLoad\" \"_InitializeCONNECTClientRibbonSignIn\" \"_STMCInitializeTrackChangesButton\")", queued[3]);
                Assert.Equal("StormCAD", ACADLibrary.ProductName);
            }
        }

        [Fact]
        public void PreLoadOnAutoCADKeepsTheActiveProfileAndTrustsTheLoaderFolderOnce()
        {
            using (CadHost host = new CadHost("78101-001", "<<Unnamed Profile>>"))
            {
                // On this host the result is read back from the live system variable rather than
                // from a profile copy, so the variable starts at C:\Trusted.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.SetSystemVariable("TRUSTEDPATHS", "C:\\Trusted");
                PreLoad("StormCAD");
                // A second PreLoad checks repetition. The loader folder must appear in
                // TRUSTEDPATHS only once, while the start command is queued again for each run.
                PreLoad("StormCAD");
                List<string> queued = CadHost.TakeQueuedExpressions();

                Assert.Equal("C:\\Trusted;" + Library.AssemblyDirectory, Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable("TRUSTEDPATHS"));
                Assert.DoesNotContain(queued, e => e.Contains("ActiveProfile"));
                Assert.Equal(new[] { "STMCRUN", "STMCRUN" }, queued.Where(e => e == "STMCRUN"));
            }
        }
    }
}
