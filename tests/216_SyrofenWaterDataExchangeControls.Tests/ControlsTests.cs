/*
 * Runs the controls text importer and exporter against a fresh water model whose only elements are
 * a pipe P-1 and a pump PMP-1. Each test writes rule lines to a file and imports them through
 * Import. It then counts the control support elements, or calls ExportedLines to write the data
 * set back and read the nonblank lines. The importer and exporter reach the notification list and
 * numeric presentation only through the faked project, so the constructor wires both before any
 * import. Each test instance owns its own temporary directory and model, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water.Tests;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Water.DataExchange.Controls.Tests
{
    /// <summary>
    /// The controls text file read into a new water model and written back, the way the water
    /// program's import and export actions drive 216: a ControlsImporter over a
    /// ControlsImporterDataSource, and an Exporter from a ControlsExporterDataSource into a
    /// ControlsExporterDataTarget, both for the open project, which collects the warnings.
    /// </summary>
    public class ControlsTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps each test's files apart, since xUnit builds a new instance
        /// for each test; Dispose deletes the directory with everything in it.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "216-controls-" + Guid.NewGuid().ToString("N"));
        private readonly WaterModel m_model = new WaterModel();
        private readonly IDomainDataSet m_dataSet;
        /// <summary>
        /// Stands in for the open project and answers only the two property getters set up in the
        /// constructor.
        /// </summary>
        private readonly Fake<IProject> m_project = new Fake<IProject>();
        private readonly UserNotificationManager m_notifications;

        public ControlsTests()
        {
            Directory.CreateDirectory(m_directory);
            // The data set that the importer fills, the exporter reads and Controls counts.
            m_dataSet = m_model.Source.IdahoDomainDataSet;
            // The rules below name P-1 and PMP-1, so both must exist before any import; a rule
            // naming another label, such as P-9, is reported instead.
            AddElement(DomainElementType.IdahoPipeElementManager, "P-1");
            AddElement(DomainElementType.StandardPumpElementManager, "PMP-1");
            // No project manager hears of the notifications here: the list only collects them.
            m_notifications = new UserNotificationManager(null, m_project.Object) { EventsEnabled = false };
            // Getters are faked by their accessor names, get_ followed by the property name.
            m_project.Returns("get_UserNotificationManager", m_notifications)
                .Returns("get_NumericPresentationManager", new NumericPresentationManager());
        }

        public void Dispose()
        {
            m_model.Dispose();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void TwoRulesAreImportedAndExportedBack()
        {
            string[] rules =
            {
                "[LOGICALCONTROLS]",
                "LOGICAL LC1",
                "IF PIPE P-1 STATUS = OPEN",
                "THEN PUMP PMP-1 STATUS IS CLOSED",
                "LOGICAL LC2",
                "IF PIPE P-1 STATUS = CLOSED",
                "THEN PUMP PMP-1 STATUS IS OPEN",
                "ELSE PUMP PMP-1 STATUS IS CLOSED",
                "PRIORITY 3",
            };
            Import(rules);
            // One control support element for each LOGICAL block in the file.
            Assert.Equal(2, Controls().Count);

            // The file written back holds the same rules; only the reference labels (LC, C and A
            // with the model's ids) differ.
            Assert.Equal(rules.Select(WithoutReferences), ExportedLines().Select(WithoutReferences));
        }

        [Fact]
        public void ARuleNamingAMissingElementIsReportedAndLeftOutOfTheExport()
        {
            Import("[LOGICALCONTROLS]",
                "LOGICAL LC1",
                "IF PIPE P-9 STATUS = OPEN",
                "THEN PUMP PMP-1 STATUS IS CLOSED");

            // Single fails if the missing label is reported more or fewer times than once. The
            // parameters are "3" and the label, and the IF line naming P-9 is the written file's
            // third line.
            IUserNotification missing = m_notifications.Elements().Cast<IUserNotification>().Single(n => n.MessageKey == "hwdec_ElementLabelNotFound");
            Assert.Equal("No element with the specified label was identified in the model.", m_notifications.GetMessageFor(missing));
            Assert.Equal(new object[] { "3", "P-9" }, missing.Parameters);
            // The rule is still imported, but the validator lists every imported control as bad,
            // in the same order, since arrays are compared element by element.
            Assert.Equal(Controls().ToArray(), new Validator(m_dataSet).GetBadControls().ToArray());
            // No rule line reaches the exported file; an empty or absent file gives an empty
            // array.
            Assert.Empty(ExportedLines());
        }

        [Fact]
        public void ABracedBlockAfterAnActionInACompositeIsImported()
        {
            // The block opened after THEN holds an action followed by a nested braced block, and
            // both braces close before the file ends.
            Import("[LOGICALCONTROLS]",
                "LOGICAL LC1",
                "IF PIPE P-1 STATUS = OPEN",
                "THEN",
                "{",
                "PUMP PMP-1 STATUS IS CLOSED",
                "{",
                "PIPE P-1 STATUS IS CLOSED",
                "}",
                "}");

            Assert.Single(Controls());
            Assert.Empty(new Validator(m_dataSet).GetBadControls());
        }

        [Fact]
        public void AnAfternoonClockTimeIsWrittenWithPMWhateverTheCulture()
        {
            Import("[LOGICALCONTROLS]",
                "LOGICAL LC1",
                "IF SYSTEM CLOCKTIME >= 2:30 PM",
                "THEN PUMP PMP-1 STATUS IS CLOSED");

            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Only the export runs under the Japanese culture; the import above read the time
            // under the thread's own culture. The finally restores the culture even when the
            // assertion fails, so later tests on this thread are not affected.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
            try
            {
                Assert.Contains(ExportedLines(), line => line.Contains("CLOCKTIME >= 2:30 PM"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private HmIDCollection Controls()
        {
            return m_dataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager).ElementIDs();
        }

        private void Import(params string[] lines)
        {
            // Each call overwrites the same file, so a test that imports twice reads only the
            // second set of lines.
            string file = Path.Combine(m_directory, "controls.txt");
            File.WriteAllLines(file, lines);
            ControlsImporterDataSource source = new ControlsImporterDataSource();
            ControlsImporter importer = new ControlsImporter(source, m_dataSet, m_project.Object);
            // Open comes after the importer is built and before Execute; Close runs in finally, so
            // a failing import still closes the source.
            source.Open(file);
            try
            {
                importer.Execute();
            }
            finally
            {
                source.Close();
            }
        }

        private string[] ExportedLines()
        {
            string file = Path.Combine(m_directory, "exported.txt");
            ControlsExporterDataTarget target = new ControlsExporterDataTarget();
            ControlsExporterDataSource source = new ControlsExporterDataSource(m_dataSet);
            target.Open(file);
            try
            {
                new Exporter(source, target, m_dataSet, m_project.Object).Execute();
            }
            finally
            {
                target.Close();
                source.Close();
            }
            // Blank lines are dropped so the comparisons ignore spacing; when the exporter writes
            // no file, the result is an empty array.
            return File.Exists(file) ? File.ReadAllLines(file).Where(line => line.Trim().Length > 0).ToArray() : new string[0];
        }

        private static string WithoutReferences(string line)
        {
            // Strips a space-led reference of one or two letters from A, C and L followed by
            // digits, so "LOGICAL LC1" becomes "LOGICAL". Labels such as P-1 and PMP-1, and
            // "PRIORITY 3", keep their text, because P and a bare digit do not match.
            return Regex.Replace(line, @"\s+[ACL]{1,2}\d+\b", string.Empty).Trim();
        }

        private void AddElement(DomainElementType type, string label)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
            // Add returns the new element's id, and the label is set on the element with that id.
            manager.Element(manager.Add()).Label = label;
        }
    }
}
