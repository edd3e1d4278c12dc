/*
 * Drives the design-sync export end to end against a real synchronizer process. Its inputs are
 * interface stubs made by a RealProxy subclass that answers by member name, plus files written
 * into a per-test temporary folder that the stubs report as the application files directory. The
 * first test copies the synchronizer into that folder's PWXDCS subfolder and checks the repository
 * labels and the single message box. The second test leaves the synchronizer out and expects
 * starting it to fail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using System.Xml.Linq;
using Syrofen.Domain.DataExchange.DesignSync.Application;
using Syrofen.Framework.Application;
using Xunit;

namespace Syrofen.Domain.DataExchange.DesignSync.Tests
{
    public class DesignSyncDriverTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty folder, which
        /// Dispose removes with its contents.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "126_" + Guid.NewGuid());

        public DesignSyncDriverTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>Answers an interface's calls by member name (get_X for a property).</summary>
        class Answers : RealProxy
        {
            /// <summary>
            /// Keyed by method name only, so overloads share one answer and arguments are ignored.
            /// A name that isn't listed throws a KeyNotFoundException from Invoke.
            /// </summary>
            readonly Dictionary<string, object> m_answers;

            Answers(Type type, Dictionary<string, object> answers) : base(type) { m_answers = answers; }

            public static T Of<T>(Dictionary<string, object> answers)
            {
                // T must be an interface or a MarshalByRefObject type, as RealProxy requires. The
                // transparent proxy routes every call to Invoke.
                return (T)new Answers(typeof(T), answers).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                // Returns the looked-up value with no out arguments.
                return new ReturnMessage(m_answers[call.MethodName], null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void ExportStartsTheSynchronizerWhichWritesTheModelsConduitsToTheRepository()
        {
            // The program's PWXDCS folder beside its files, holding the synchronizer's build output.
            string synchronizer = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../120_SyrofenDesignSynchronizer/bin/Debug/net48"));
            Directory.CreateDirectory(Path.Combine(m_folder, "PWXDCS"));
            foreach (string file in Directory.GetFiles(synchronizer))
                File.Copy(file, Path.Combine(m_folder, "PWXDCS", Path.GetFileName(file)));

            // The published model, as the synchronizer reads it, and its geometry hashes.
            string model = Path.Combine(m_folder, "model.imodel"), repository = Path.Combine(m_folder, "consensus.dgn"), hashes = Path.Combine(m_folder, "hashes.bin");
            // Two Conduit instances, IDs 101 and 102, labelled CO-1 and CO-2; the hash file below
            // is keyed by the same IDs.
            new XDocument(new XElement("Repository", new XElement("Schema", new XAttribute("Name", "StormSewer.1.0")),
                new[] { "CO-1", "CO-2" }.Select((label, i) => new XElement("Instance", new XAttribute("Schema", "StormSewer.1.0"), new XAttribute("Class", "Conduit"),
                    new XAttribute("InstanceId", 101 + i),
                    new XElement("Property", new XAttribute("Name", "ElementID"), 101 + i),
                    new XElement("Property", new XAttribute("Name", "Label"), label))))).Save(model);
            using (var stream = File.Create(hashes))
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new Dictionary<int, string> { { 101, "h101" }, { 102, "h102" } });

            // Each stub answers only the members listed, so the test fails if the export reaches
            // any other member. DomainDataSetType is a method, so its key has no get_ prefix.
            var dataSetType = Answers.Of<IDomainDataSetType>(new Dictionary<string, object> { { "get_Name", "StormSewer" }, { "GetSchemaVersion", new Version(1, 0) } });
            var dataSet = Answers.Of<IDomainDataSet>(new Dictionary<string, object> { { "DomainDataSetType", dataSetType } });
            var project = Answers.Of<IDomainProject>(new Dictionary<string, object> { { "get_DomainDataSet", dataSet } });
            var description = Answers.Of<IApplicationDescription>(new Dictionary<string, object> { { "get_AppFilesDirectory", m_folder }, { "get_Label", "Storm" }, { "get_LabelShort", "Storm" } });
            var userInterface = Answers.Of<IUserInterface>(new Dictionary<string, object> { { "get_OwnerWindow", null } });
            var applicationModel = Answers.Of<IDomainApplicationModel>(new Dictionary<string, object> { { "get_Description", description }, { "get_UserInterface", userInterface } });

            // The result is shown in a message box; the user closes it.
            var shown = new List<string>();
            // Application.Idle fires while the message box's modal loop waits, so this records and
            // closes each open form. The list is copied first because closing a form changes
            // OpenForms.
            EventHandler idle = (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToArray())
                {
                    shown.Add(form.Text);
                    form.Close();
                }
            };
            System.Windows.Forms.Application.Idle += idle;
            try
            {
                Assert.True(new DesignSyncDriver().CreateOrUpdateConsensusRepository(applicationModel, project, model, repository, false, false, hashes));
            }
            finally
            {
                // Idle is a static event, so the handler is removed even when the export fails,
                // leaving later tests unaffected.
                System.Windows.Forms.Application.Idle -= idle;
            }

            // Exactly one form appears, titled with the description's Label answer.
            Assert.Equal(new[] { "Storm" }, shown);
            Assert.Equal(new[] { "CO-1", "CO-2" }, XDocument.Load(repository).Root.Elements("Instance")
                .Select(i => i.Elements("Property").Single(p => (string)p.Attribute("Name") == "Label").Value));
        }

        /// <summary>
        /// With no synchronizer in a PWXDCS folder beside the program's files the export stops at
        /// starting it: the error names the file that could not be started, and nothing is written.
        /// </summary>
        [Fact]
        public void ExportWithTheSynchronizerMissingFailsToStartIt()
        {
            string repository = Path.Combine(m_folder, "consensus.dgn");
            // Only the files directory is answered, and this test's folder has no PWXDCS
            // subfolder.
            var description = Answers.Of<IApplicationDescription>(new Dictionary<string, object> { { "get_AppFilesDirectory", m_folder } });
            var applicationModel = Answers.Of<IDomainApplicationModel>(new Dictionary<string, object> { { "get_Description", description } });

            var error = Assert.Throws<System.ComponentModel.Win32Exception>(() => new DesignSyncDriver().CreateOrUpdateConsensusRepository(
                applicationModel, null, Path.Combine(m_folder, "model.imodel"), repository, false, false, Path.Combine(m_folder, "hashes.bin")));

            Assert.Contains("Syrofen.DesignSynchronizer.exe", error.Message);
            Assert.False(File.Exists(repository));
        }
    }
}
