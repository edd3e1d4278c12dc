/*
 * Runs the integrator program in-process by invoking its assembly entry point with command-line
 * switches, then checks the effects. One test imports a .reg file into the current user's registry
 * with %INSTALLDIR% replaced by the working folder. The other checks that an unknown switch
 * reports a missing product name through Trace.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Syrofen.Integrator.Tests
{
    public class IntegratorTests
    {
        static void RunIntegrator(params string[] args)
        {
            // Main is static, so the target is null; the args array is wrapped in an object array
            // because Main takes one string[] parameter.
            typeof(Integrator).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void RegeditImportsTheRegFileWithTheInstallFolderFilledIn()
        {
            // regedit.exe (the stand-in) is started from the working folder, as the installer runs it.
            string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            // A GUID in the key name keeps runs apart, and the finally block below deletes the
            // whole key tree.
            string keyName = @"Software\SyrofenIntegratorTest" + Guid.NewGuid().ToString("N");
            string regFile = Path.Combine(folder, "integrate.reg");
            // In REGEDIT4 format, dword 0000002a is hexadecimal for 42, the value asserted below.
            File.WriteAllLines(regFile, new[] { "REGEDIT4", "", "[HKEY_CURRENT_USER\\" + keyName + "]",
                "\"InstallDir\"=\"%INSTALLDIR%/bin\"", "\"Level\"=dword:0000002a" });
            string previous = Directory.GetCurrentDirectory();
            try
            {
                // The relative file name resolves against the current directory, which is restored
                // in the finally block.
                Directory.SetCurrentDirectory(folder);
                RunIntegrator("/regedit", "integrate.reg");
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                File.Delete(regFile);
            }

            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName))
                {
                    Assert.NotNull(key);
                    // The expected value turns the folder's backslashes into forward slashes and
                    // appends /bin.
                    Assert.Equal(folder.Replace('\\', '/') + "/bin", key.GetValue("InstallDir"));
                    Assert.Equal(42, key.GetValue("Level"));
                }
            }
            finally
            {
                // Passing false means no exception is thrown when the key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(keyName, false);
            }
        }

        [Fact]
        public void AnUnknownSwitchGoesToTheProductIntegratorWhichWantsAProductName()
        {
            var output = new StringWriter();
            var listener = new TextWriterTraceListener(output);
            // The listener captures Trace output and is removed in the finally block, so later
            // tests do not write into it.
            Trace.Listeners.Add(listener);
            try
            {
                RunIntegrator("/unknown", "/debug");
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Contains("The product name argument is missing.", output.ToString());
        }
    }
}
