/*
 * Drives the design synchronizer's program end to end, the way its host would. Each test writes an
 * XML model and a binary-serialized map of element IDs to geometry hashes into its own temp
 * folder. RunProgram then serves a named pipe, starts the program's entry point on an STA thread,
 * writes the inputs over the pipe and reads back an integer result code. Runs that need the user
 * click through the differencing and commit-message dialogs from the WinForms Idle event.
 * Afterwards the tests check the repository XML: its instances, their InstanceId GUIDs and its
 * change history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Bentley.DesignSync;
using Syrofen.DesignSynchronizer.Application;
using Syrofen.DesignSynchronizer.Forms;
using Xunit;

namespace Syrofen.DesignSynchronizer.Tests
{
    public class DesignSynchronizerTests : IDisposable
    {
        /// <summary>
        /// The random file name gives each test instance its own folder, because xUnit makes a new
        /// instance for every test; the constructor creates the folder and Dispose deletes it with
        /// everything in it.
        /// </summary>
        readonly string m_folder = Path.Combine(Path.GetTempPath(), "DesignSync" + Path.GetRandomFileName());
        readonly string m_model;
        readonly string m_repository;
        readonly string m_hashFile;

        public DesignSynchronizerTests()
        {
            Directory.CreateDirectory(m_folder);
            m_model = Path.Combine(m_folder, "model.imodel");
            m_repository = Path.Combine(m_folder, "consensus.dgn");
            m_hashFile = Path.Combine(m_folder, "hashes.bin");
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>The host's model: instances of the StormSewer schema (id, label) and the geometry hashes.</summary>
        void WriteModel(IDictionary<int, string> hashes, params object[][] conduits)
        {
            // Each conduit is an object pair {element id, label}, and the id is written both as
            // the InstanceId attribute and as the ElementID property; a second call overwrites the
            // file, which stands for the host's edited model.
            new XDocument(new XElement("Repository", new XElement("Schema", new XAttribute("Name", "StormSewer")),
                conduits.Select(c => new XElement("Instance", new XAttribute("Schema", "StormSewer"), new XAttribute("Class", "Conduit"),
                    new XAttribute("InstanceId", c[0]),
                    new XElement("Property", new XAttribute("Name", "ElementID"), c[0]),
                    new XElement("Property", new XAttribute("Name", "Label"), c[1]))))).Save(m_model);
            // The hashes go into a separate file, and copying them into a new Dictionary gives
            // BinaryFormatter a concrete Dictionary<int, string> whatever IDictionary the caller
            // passed.
            using (var stream = File.Create(m_hashFile))
                new BinaryFormatter().Serialize(stream, new Dictionary<int, string>(hashes));
        }

        /// <summary>
        /// Plays the host: serves the pipe, starts the program, sends its inputs and reads its result
        /// code. onIdle runs on the program's thread while its dialogs wait for the user.
        /// </summary>
        int RunProgram(bool isUpdate, Action onIdle = null)
        {
            // The server is created before the program thread starts, so the program can connect
            // to the fixed pipe name; the using disposes the pipe only after the thread has been
            // joined.
            using (var server = new NamedPipeServerStream("DesignSynchronizerNamedPipe", PipeDirection.InOut))
            {
                Exception failure = null;
                var program = new Thread(() =>
                {
                    // Idle fires whenever the program's message loop runs dry, as it does while a
                    // modal dialog waits, so onIdle may run many times; callers therefore check
                    // whether each form is open before they act.
                    EventHandler idle = (sender, e) => onIdle?.Invoke();
                    System.Windows.Forms.Application.Idle += idle;
                    // MethodInfo.Invoke wraps the program's own exception in a
                    // TargetInvocationException, so the inner exception is kept and rethrown on
                    // the test thread after Join.
                    try { typeof(DesignSyncDriver).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }); }
                    catch (Exception e) { failure = e.InnerException ?? e; }
                    finally { System.Windows.Forms.Application.Idle -= idle; }
                });
                // WinForms dialogs need a single-threaded apartment.
                program.SetApartmentState(ApartmentState.STA);
                program.Start();
                server.WaitForConnection();
                // The order and types of these writes make up the input record the program reads:
                // model path, repository path, schema name, a false flag, the update flag, the
                // hash file path and an integer zero; BinaryWriter length-prefixes each string.
                var writer = new BinaryWriter(server);
                writer.Write(m_model);
                writer.Write(m_repository);
                writer.Write("StormSewer");
                writer.Write(false);
                writer.Write(isUpdate);
                writer.Write(m_hashFile);
                writer.Write(0);
                writer.Flush();
                int result = -1;   // when the program ends without writing a code
                // If the program closes the pipe without answering, ReadInt32 reaches end of
                // stream and the -1 stays.
                try { result = new BinaryReader(server).ReadInt32(); }
                catch (EndOfStreamException) { }
                // Joining first means failure is read only after the program thread has finished
                // writing it.
                program.Join();
                if (failure != null)
                    throw failure;
                return result;
            }
        }

        /// <summary>
        /// Find searches nested controls, and Single fails the test when the name matches no button
        /// or several.
        /// </summary>
        static void Click(Form form, string buttonName)
        {
            ((Button)form.Controls.Find(buttonName, true).Single()).PerformClick();
        }

        static T OpenForm<T>() where T : Form
        {
            // Only a visible form counts, so a form that is closed or hidden is not acted on again
            // on a later Idle.
            return System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        XElement[] RepositoryInstances()
        {
            return XDocument.Load(m_repository).Root.Elements("Instance").ToArray();
        }

        static string Property(XElement instance, string name)
        {
            // Gives null when the instance has no property of that name.
            return instance.Elements("Property").Where(p => (string)p.Attribute("Name") == name).Select(p => p.Value).SingleOrDefault();
        }

        [Fact]
        public void CreatesTheRepositoryFromTheModelThenTheDifferencingWindowUpdatesIt()
        {
            WriteModel(new Dictionary<int, string> { { 101, "h101" }, { 102, "h102" }, { 103, "h103" } },
                new object[] { 101, "CO-1" }, new object[] { 102, "CO-2" }, new object[] { 103, "CO-3" });
            // A run with isUpdate false creates the repository from the model; 0 is the success
            // code.
            Assert.Equal(0, RunProgram(false));

            XElement[] created = RepositoryInstances();
            Assert.Equal(new[] { "101", "102", "103" }, created.Select(i => Property(i, "ElementID")));
            Assert.Equal(new[] { "h101", "h102", "h103" }, created.Select(i => Property(i, "GeometryHash")));
            // Guid.Parse throws for any InstanceId that is not a GUID, so repository ids are not
            // the host's element ids.
            Assert.All(created, i => Guid.Parse((string)i.Attribute("InstanceId")));
            string id101 = (string)created[0].Attribute("InstanceId");

            // The host renames CO-1, moves CO-2 (a new geometry hash), deletes CO-3 and adds CO-4.
            WriteModel(new Dictionary<int, string> { { 101, "h101" }, { 102, "h102b" }, { 104, "h104" } },
                new object[] { 101, "CO-1a" }, new object[] { 102, "CO-2" }, new object[] { 104, "CO-4" });
            var rows = new List<string>();
            int result = RunProgram(true, () =>
            {
                DifferencingForm differencing = OpenForm<DifferencingForm>();
                if (differencing != null)
                {
                    var grid = (DataGridView)differencing.Controls.Find("objectGrid", true).Single();
                    rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["change"].Value + " " + r.Cells["properties"].Value));
                    Click(differencing, "acceptButton");
                }
                CommitMessage commit = OpenForm<CommitMessage>();
                if (commit != null)
                {
                    commit.Controls.Find("messageTextBox", true).Single().Text = "Renamed CO-1";
                    Click(commit, "okButton");
                }
            });

            Assert.Equal(0, result);
            // In the grid, CO-1's new label and CO-2's new hash show as Modified rows. The added
            // 104 and deleted 103 have an empty properties cell, hence the trailing space.
            Assert.Equal(new[] { "Modified Label: CO-1 -> CO-1a", "Modified GeometryHash: h102 -> h102b", "Added ", "Deleted " }, rows);
            XElement[] updated = RepositoryInstances();
            Assert.Equal(new[] { "101 CO-1a h101", "102 CO-2 h102b", "104 CO-4 h104" },
                updated.Select(i => Property(i, "ElementID") + " " + Property(i, "Label") + " " + Property(i, "GeometryHash")));
            // CO-1 keeps the GUID it got on creation, so the update changes existing instances
            // rather than replacing them.
            Assert.Equal(id101, (string)updated[0].Attribute("InstanceId"));
            // The creating run leaves two history entries, and the update appends the message
            // typed into the commit dialog.
            Assert.Equal(new[] { "Initialize Design History", "Populate repository with initial dataset", "Renamed CO-1" },
                XDocument.Load(m_repository).Root.Element("History").Elements("Change").Select(c => (string)c.Attribute("Message")));
        }

        [Fact]
        public void RejectingTheDifferencesLeavesTheRepositoryAndAnswersCancelled()
        {
            WriteModel(new Dictionary<int, string> { { 101, "h101" } }, new object[] { 101, "CO-1" });
            Assert.Equal(0, RunProgram(false));
            string before = File.ReadAllText(m_repository);

            WriteModel(new Dictionary<int, string> { { 101, "h101" } }, new object[] { 101, "CO-1a" });
            int result = RunProgram(true, () =>
            {
                DifferencingForm differencing = OpenForm<DifferencingForm>();
                if (differencing != null)
                    Click(differencing, "rejectButton");
            });

            // Rejecting gives code 1, and the repository file must be byte for byte what it was
            // before.
            Assert.Equal(1, result);
            Assert.Equal(before, File.ReadAllText(m_repository));
        }

        [Fact]
        public void AnswersTheErrorCodeOfTheStepThatFails()
        {
            WriteModel(new Dictionary<int, string>());
            // The order matters. With no repository yet, the update fails first (1001). A create
            // from the empty model then fails on the schema check (1005). Finally, deleting the
            // model makes the open fail (1000).
            Assert.Equal(1001, RunProgram(true));   // an update needs an existing repository
            Assert.Equal(1005, RunProgram(false));  // a model with no instance of the primary schema
            File.Delete(m_model);
            Assert.Equal(1000, RunProgram(false));  // no model to open
        }
    }
}
