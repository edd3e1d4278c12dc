using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Bentley.Map.Mobile.Publisher;
using Bentley.Map.Mobile.Shared;
using Xunit;

namespace Bentley.Map.Mobile.Publisher.Tests
{
    /// <summary>
    /// The publishing plug-in without its CAD host: the launcher runs the converter console (042) and
    /// relays what it prints as PUBLISHER MESSAGE key-ins (the host stand-in writes key-ins to the
    /// trace), and the key-ins.
    /// </summary>
    public class PublisherTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "047-" + Path.GetRandomFileName());
        private readonly TraceCapture m_trace = new TraceCapture();

        public PublisherTests()
        {
            Directory.CreateDirectory(m_directory);
            Trace.Listeners.Add(m_trace);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(m_trace);
            KeyInHandler.SetDebug("0");
            Directory.Delete(m_directory, true);
        }

        private sealed class TraceCapture : TraceListener
        {
            private readonly List<string> m_lines = new List<string>();
            public override void Write(string message) { lock (m_lines) m_lines.Add(message); }
            public override void WriteLine(string message) { lock (m_lines) m_lines.Add(message); }
            public string[] Lines { get { lock (m_lines) return m_lines.ToArray(); } }
        }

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
            KeyInHandler.SetDebug("1");
            var launcher = new IModelToDgnDbPublisherLauncher(MakeJob(Path.Combine(m_directory, "none.i.dgn")), "", true);

            launcher.LaunchPublisher(true);

            string started = m_trace.Lines.Single(l => l.Contains("Console Application started"));
            Assert.Contains("Bentley.Map.Mobile.DgnDbPublisher.Console.exe", started);
            Assert.Contains("--debug=True", started);
            // The relative settings path is taken beside the output file.
            Assert.Contains("--config-file=\"" + Path.Combine(m_directory, "map_PubSettings.xml") + "\"", started);
        }

        [Fact]
        public void PublishKeyInIsRefusedWithoutALicence()
        {
            string settings = Path.Combine(m_directory, "settings.xml");
            File.WriteAllText(settings, "<JobInfo><PublishingInfo><OutputFile>" + Path.Combine(m_directory, "out") + "</OutputFile></PublishingInfo></JobInfo>");

            Assert.Throws<UnauthorizedAccessException>(() => KeyInHandler.Publish(settings));
            Assert.DoesNotContain(m_trace.Lines, l => l.Contains("PUBLISHER MESSAGE"));
        }
    }
}
