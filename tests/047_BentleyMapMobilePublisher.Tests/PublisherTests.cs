/*
 * Tests run the publishing plug-in's launcher, settings builder and key-in handlers inside the
 * test process, and record everything written to Trace. The constructor and Dispose frame each
 * test: a fresh temporary directory and the trace listener are set up first, then removed
 * afterwards, and debug is reset to "0". KeyIn dispatches a key-in the way the class summary
 * describes: it loads and runs the add-in by reflection, picks the longest matching entry of its
 * embedded key-in tree and invokes the named static method with the leftover text. MakeJob gives
 * every test the same job id, output path and relative settings file name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Bentley.MicroStation;
using Bentley.Map.Mobile.Publisher;
using Bentley.Map.Mobile.Shared;
using Xunit;

namespace Bentley.Map.Mobile.Publisher.Tests
{
    /// <summary>
    /// The publishing plug-in without its CAD host: the launcher runs the converter console (042) and
    /// relays what it prints as PUBLISHER MESSAGE key-ins (the host stand-in writes key-ins to the
    /// trace), and the key-ins, sent as the host does: it loads the add-in by its AddIn attribute,
    /// matches the key-in against the add-in's key-in table and calls the handler with the rest.
    /// </summary>
    public class PublisherTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own random folder,
        /// which Dispose deletes with everything in it.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "047-" + Path.GetRandomFileName());
        /// <summary>
        /// Tests search these captured lines for relayed PUBLISHER MESSAGE lines and for the
        /// launcher's start report.
        /// </summary>
        private readonly TraceCapture m_trace = new TraceCapture();

        public PublisherTests()
        {
            Directory.CreateDirectory(m_directory);
            // The listener is added before any test code runs, so nothing the launcher writes is
            // missed.
            Trace.Listeners.Add(m_trace);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(m_trace);
            // SetDebug is static, so this undoes a PUBLISHER SET DEBUG 1 from one test before the
            // next test runs.
            KeyInHandler.SetDebug("0");
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Write and WriteLine each store the message as its own entry; the lock lets writes come
        /// from other threads while Lines takes a snapshot.
        /// </summary>
        private sealed class TraceCapture : TraceListener
        {
            private readonly List<string> m_lines = new List<string>();
            public override void Write(string message) { lock (m_lines) m_lines.Add(message); }
            public override void WriteLine(string message) { lock (m_lines) m_lines.Add(message); }
            public string[] Lines { get { lock (m_lines) return m_lines.ToArray(); } }
        }

        /// <summary>
        /// Run must return 0 before the handler is looked up; an unmatched key-in makes First
        /// throw.
        /// </summary>
        private static void KeyIn(string keyin)
        {
            Assembly assembly = typeof(IModelToDgnDbPublisherLauncher).Assembly;
            // Single throws unless exactly one type in the assembly carries AddInAttribute.
            Type addInType = assembly.GetTypes().Single(t => t.GetCustomAttributes(typeof(AddInAttribute), false).Any());
            var attribute = (AddInAttribute)addInType.GetCustomAttributes(typeof(AddInAttribute), false).Single();
            var addIn = (AddIn)Activator.CreateInstance(addInType, new object[] { new IntPtr(1) });
            Assert.Equal(0, (int)typeof(AddIn).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addIn, new object[] { new string[0] }));

            XDocument tree;
            using (Stream stream = assembly.GetManifestResourceStream(attribute.KeyinTree))
                tree = XDocument.Load(stream);
            // Matching ignores case, and the longest matching Keyin wins. If the tree held both
            // "PUBLISHER" and "PUBLISHER SET DEBUG", then "PUBLISHER SET DEBUG 1" would go to the
            // second.
            XElement handler = tree.Descendants().Where(e => e.Name.LocalName == "KeyinHandler")
                .Where(e => keyin.StartsWith((string)e.Attribute("Keyin"), StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(e => ((string)e.Attribute("Keyin")).Length).First();
            // Function holds a type name and a method name joined by a dot; splitting at the last
            // dot keeps namespace dots in the type name.
            string function = (string)handler.Attribute("Function");
            int dot = function.LastIndexOf('.');
            MethodInfo method = assembly.GetType(function.Substring(0, dot)).GetMethod(function.Substring(dot + 1), BindingFlags.Public | BindingFlags.Static);
            // For an entry "PUBLISHER SET DEBUG", the key-in "PUBLISHER SET DEBUG 1" leaves "1"
            // after trimming.
            string rest = keyin.Substring(((string)handler.Attribute("Keyin")).Length).Trim();
            try
            {
                method.Invoke(null, new object[] { rest });
            }
            catch (TargetInvocationException ex)
            {
                // Unwrapping lets Assert.Throws see the handler's own exception, such as
                // UnauthorizedAccessException in the licence test.
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// ConfigFile is relative on purpose; the debug test expects it resolved in the output
        /// file's folder.
        /// </summary>
        private PublishingInfo MakeJob(string packageFile)
        {
            return new PublishingInfo
            {
                JobId = "7",
                IntermediateFile = packageFile,
                OutputFile = Path.Combine(m_directory, "map.imodel"),
                ConfigFile = "map_PubSettings.xml",
            };
        }

        [Fact]
        public void LauncherRunsTheConsoleAndRelaysItsErrorOutput()
        {
            // This package file is never created.
            string missingPackage = Path.Combine(m_directory, "map.7.i.dgn");
            var launcher = new IModelToDgnDbPublisherLauncher(MakeJob(missingPackage), "", false);

            launcher.LaunchPublisher(true);

            // The console refuses a package that does not exist, says so on its error output and ends with an error code.
            Assert.NotEqual(0, launcher.ExitCode);
            string[] relayed = m_trace.Lines.Where(l => l.Contains("PUBLISHER MESSAGE ERROR")).ToArray();
            Assert.Contains(relayed, l => l.Contains(missingPackage));
            Assert.False(File.Exists(Path.Combine(m_directory, "map.imodel")));
        }

        [Fact]
        public void SetDebugKeyInMakesTheLauncherReportTheConsoleItStarts()
        {
            KeyIn("PUBLISHER SET DEBUG 1");
            var launcher = new IModelToDgnDbPublisherLauncher(MakeJob(Path.Combine(m_directory, "none.i.dgn")), "", true);

            launcher.LaunchPublisher(true);

            string started = m_trace.Lines.Single(l => l.Contains("Console Application started"));
            Assert.Contains("Bentley.Map.Mobile.DgnDbPublisher.Console.exe", started);
            Assert.Contains("--debug=True", started);
            // The relative settings path is taken beside the output file.
            Assert.Contains("--config-file=\"" + Path.Combine(m_directory, "map_PubSettings.xml") + "\"", started);
        }

        [Fact]
        public void SettingsCarryTheWorkspaceDefinedMapPropertiesAndNoCoordinateSystemWithoutAModel()
        {
            // The random eight-character part keeps the variable from clashing with real workspace
            // variables or other runs.
            string variable = "MAPMOBILEPUBLISHER_PROP_T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant() + "_LAYER";
            Environment.SetEnvironmentVariable(variable, "roads");
            try
            {
                GeospatialSchema schema = SettingsPublisher.BuildGeospatialSchema();

                List<Property> properties = schema.PropertyGroups.Single(g => g.Name == "map_mobile").Properties;
                // The property name is the first letter after the prefix, then the next eight
                // letters in lower case, then "Layer". For example,
                // MAPMOBILEPUBLISHER_PROP_TAB12CD34_LAYER gives "Tab12cd34Layer".
                string expectedName = variable.Substring("MAPMOBILEPUBLISHER_PROP_".Length, 1) + variable.Substring("MAPMOBILEPUBLISHER_PROP_".Length + 1, 8).ToLowerInvariant() + "Layer";
                Assert.Equal("roads", properties.Single(p => p.Name == expectedName).Value);
                // The host stand-in's model has no coordinate system: the name and the scale are left out, with a warning.
                Assert.DoesNotContain(properties, p => p.Name == "CoordinateSystemName" || p.Name == "CoordinateSystemUorScale");
                Assert.DoesNotContain(properties, p => p.Name == "ModelDisplayMode");
                Assert.Equal("False", properties.Single(p => p.Name == "DisplayPatterns").Value);
            }
            finally
            {
                // Environment variables are process-wide, so this one is removed even when an
                // assertion fails.
                Environment.SetEnvironmentVariable(variable, null);
            }
        }

        [Fact]
        public void WriteAccessCheckLeavesAUsersTempFileAlone()
        {
            string userFile = Path.Combine(m_directory, "temp.txt");
            File.WriteAllText(userFile, "notes");
            MethodInfo hasWriteAccess = typeof(KeyInHandler).GetMethod("HasWriteAccess", BindingFlags.NonPublic | BindingFlags.Static);

            // The check has to leave alone a file that may already sit in the folder under its
            // probe name.
            Assert.True((bool)hasWriteAccess.Invoke(null, new object[] { m_directory }));
            Assert.Equal("notes", File.ReadAllText(userFile));
        }

        [Fact]
        public void PublishingPackagesTheSourceTheJobNamesRatherThanTheOpenDesign()
        {
            string source = Path.Combine(m_directory, "source.dgn");
            File.WriteAllText(source, "design");
            PublishingInfo job = MakeJob(Path.Combine(m_directory, "source.7.i.dgn"));
            // Input and intermediate files differ, so the copied package shows which file was
            // packaged.
            job.InputFile = source;
            // In iCS mode the launcher waits for the console, which then leaves the package in place.
            KeyIn("PUBLISHER SET MODE ICS");
            try
            {
                // Past the key-in's licence check, as after a licensed PUBLISHER PUBLISH.
                typeof(KeyInHandler).GetMethod("Publish", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(JobInfo) }, null)
                    .Invoke(null, new object[] { new JobInfo(job, new GeospatialSchema()) });
            }
            finally
            {
                // Clearing the mode means later tests run without iCS mode.
                Bentley.Map.Mobile.Publisher.Util.ConfigVar.SetConfigVar("MAPMOBILEPUBLISHER_MODE", null);
            }

            Assert.Equal("design", File.ReadAllText(job.IntermediateFile));
        }

        [Fact]
        public void PublishKeyInIsRefusedWithoutALicence()
        {
            string settings = Path.Combine(m_directory, "settings.xml");
            File.WriteAllText(settings, "<JobInfo><PublishingInfo><OutputFile>" + Path.Combine(m_directory, "out") + "</OutputFile></PublishingInfo></JobInfo>");

            // Refusal comes before any console is started, so nothing is relayed to the trace.
            Assert.Throws<UnauthorizedAccessException>(() => KeyIn("PUBLISHER PUBLISH " + settings));
            Assert.DoesNotContain(m_trace.Lines, l => l.Contains("PUBLISHER MESSAGE"));
        }
    }
}
