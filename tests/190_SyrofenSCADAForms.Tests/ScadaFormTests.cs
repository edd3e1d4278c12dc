/*
 * Drives the SCADA signals window and the OPC publishing results window against a water
 * application on a temporary project. Each test gets a fresh instance. The constructor builds the
 * model files, points the model's EpaNetEngine type at PlayedWaterEngine, and copies the closed
 * model file in as the application's prototype. It then creates a project from that prototype, so
 * the project's data set is a copy that keeps m_water's record IDs. The class is also the form
 * models' message handler; three tests require its collected warnings to stay empty. Dispose stops
 * the project, closes the window, deletes the files and reverts the permission.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.SCADA.Forms.Application.OPCPublishing;
using Syrofen.SCADA.Forms.Forms.OPCPublishing;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.SCADA.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.SCADA.Forms.Tests
{
    /// <summary>
    /// The SCADA signals window opened as the product's action opens it (a ScadaFormModel over the
    /// application model, with the action as its message handler), on a water project whose model
    /// holds a SCADA database source over ODBC (189's ScadaWaterModel) with the signals T1 and PMP.
    /// Under X (Xvfb); when SYROFEN_SCREENSHOTS names a folder, the window is captured there.
    /// </summary>
    public class ScadaFormTests : IDisposable, IMessageHandler
    {
        /// <summary>
        /// A unique folder per test instance. It serves as the application's files directory and
        /// holds the prototype and the project.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "190-scada-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Owner window for the forms and user interface of the application model.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        /// <summary>
        /// Kept for its record IDs; its own data set is closed once the prototype is copied.
        /// </summary>
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        /// <summary>
        /// Filled by ShowWarning.
        /// </summary>
        private readonly List<string> m_warnings = new List<string>();

        public ScadaFormTests()
        {
            // Asserted here and reverted in Dispose, so it spans the whole test.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Sets the connection type that WaterProject reads through
            // GetCurrentDatabaseFileExtension when naming the project's database file.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The water engine (092) is played: its engine type names the tests' PlayedWaterEngine.
            m_water.Source.BeginSchemaEdit();
            // The engine type is changed inside a schema edit, before the file is copied, so the
            // project's copy names the played engine.
            INumericalEngineType engine = m_water.DataSet.DomainDataSetType().NumericalEngineType("EpaNetEngine");
            engine.CalculationAssemblyName = typeof(PlayedWaterEngine).Assembly.GetName().Name;
            engine.CalculationClassName = typeof(PlayedWaterEngine).FullName;
            m_water.Source.EndSchemaEdit();
            // The file name is read while the source is still open, since it is needed after
            // Close.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            // Stored under the name WaterDatabaseFile gives as its prototype, in the directory the
            // application reports as its files directory.
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            // The model gets the window as its user interface, so the window must exist here.
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_window.Show();
            // The lead file extension wtg matches the application description's.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Scada network.wtg"));
        }

        /// <summary>
        /// The project is stopped before the window closes and before any file is deleted.
        /// ScadaWaterModel.Dispose closes its source again and removes its own temp files, then the
        /// test folder goes.
        /// </summary>
        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        /// <summary>
        /// Collects messages instead of showing them, so tests can assert none came.
        /// </summary>
        public void ShowWarning(string astringMessage)
        {
            m_warnings.Add(astringMessage);
        }

        /// <summary>
        /// The open project's data set, which is the copy of the prototype and not m_water.DataSet.
        /// </summary>
        private IDomainDataSet Model
        {
            get { return ((IDomainProject)m_model.ProjectManager.CurrentProject).DomainDataSet; }
        }

        [Fact]
        public void SignalsWindowShowsTheModelsDatabaseSourceWithItsSignals()
        {
            // This test class is passed as the message handler, so form warnings land in
            // m_warnings.
            ScadaFormModel formModel = new ScadaFormModel(m_model, this);
            ScadaForm form = new ScadaForm(formModel);
            form.Show(m_window);
            // Lets the shown form process its pending window messages before the capture and the
            // checks.
            System.Windows.Forms.Application.DoEvents();
            Capture("190-scada-signals");

            ITreeNodeModel[] sources = formModel.ScadaTreeViewControlModel.ScadaTreeModel.GetRootTreeNodeModels();
            Assert.Single(sources);
            // The one root node is the model's data source; node identifiers are boxed ints.
            Assert.Equal(m_water.DataSourceID, (int)((TreeNodeModelBaseEx)sources[0]).Identifier);
            List<int> signals = new List<int>();
            foreach (TreeNodeModelBaseEx signal in ((TreeNodeModelBaseEx)sources[0]).GetChildren())
                signals.Add((int)signal.Identifier);
            // Sorted so only the set of IDs is compared, not the tree's child order.
            signals.Sort();
            Assert.Equal(new[] { m_water.TankSignalID, m_water.PumpSignalID }, signals.ToArray());
            form.Close();
            Assert.Empty(m_warnings);
        }

        [Fact]
        public void SignalAddedFromTheDatabaseSourceIsStoredInTheModel()
        {
            ISupportElementManager signals = Model.SupportElementManager((int)SupportElementType.ScadaSignal);
            // Removes PMP from the project so it is the only readings-table signal not yet chosen.
            signals.Delete(m_water.PumpSignalID);

            ScadaFormModel formModel = new ScadaFormModel(m_model, this);
            // Begin is called on each form model before its sub-models are read or created below.
            formModel.Begin();
            IScadaDatasourceTreeNodeModel source = (IScadaDatasourceTreeNodeModel)formModel.ScadaTreeViewControlModel.ScadaTreeModel.GetRootTreeNodeModels()[0];
            ScadaDatasourceFormModelBase sourceModel = formModel.NewDatasourceFormModel(source, ScadaDatasourceType.Database, m_water.DataSourceID, false);
            sourceModel.Begin();
            AddRemoveSignalFormModelBase addRemove = sourceModel.NewAddRemoveSignalFormModel();
            addRemove.Begin();

            // The source lists the signal names read from the readings table; T1 is already chosen.
            List<string> available = new List<string>();
            // Source holds the signal names found in the readings table minus those already on the
            // data source, so only PMP remains.
            for (int i = 0; i < addRemove.Source.Count; i++)
                available.Add(addRemove.SourceSignalElementAt(i).SignalLabel);
            Assert.Equal(new[] { "PMP" }, available.ToArray());
            Assert.Equal(1, addRemove.Destination.Count);

            // Moves PMP, the only entry at index 0, to the chosen list; Ok writes the choice to
            // the model and End closes the sub-model.
            addRemove.AddToDestination(0);
            addRemove.Ok();
            addRemove.End();

            IField label = signals.SupportElementField("ScadaSignal_SignalLabel");
            IField sourceID = signals.SupportElementField("ScadaSignal_ScadaDatasourceID");
            List<string> stored = new List<string>();
            // Every stored signal must point at the one data source, and the labels together must
            // be PMP and T1.
            foreach (int id in signals.ElementIDs())
            {
                Assert.Equal(m_water.DataSourceID, (int)sourceID.GetValue(id));
                stored.Add((string)label.GetValue(id));
            }
            stored.Sort();
            Assert.Equal(new[] { "PMP", "T1" }, stored.ToArray());
            Assert.Empty(m_warnings);
        }

        [Fact]
        public void ResultsPublishingWindowOpensOnTheSimulatorsResults()
        {
            // As OpenOPCPublishingAction (217) opens it.
            OPCPublishingResultFormModel formModel = new OPCPublishingResultFormModel(m_model);
            // The form builds its editor from the form model shown above.
            OPCPublishingResultForm form = new OPCPublishingResultForm(formModel);
            form.Show(m_window);
            System.Windows.Forms.Application.DoEvents();
            Capture("190-opc-publishing");
            // The editor's column definitions as the window sets them up.
            Assert.Equal(3, formModel.OPCPublishingResultEditorModel.ColumnDefinitions.Count);
            ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();
            // OK hides the form.
            Assert.False(form.Visible);
            // The window's connection is the model's one simulator record, made when first asked for.
            Assert.Equal(1, Model.SupportElementManager((int)SupportElementType.SCADAConnectSimulator).Count);
            Assert.Empty(m_warnings);
        }

        [Fact]
        public void TagsAddedAreStoredAsResultsOnOk()
        {
            OPCPublishingResultFormModel formModel = new OPCPublishingResultFormModel(m_model);
            OPCPublishingResultForm form = new OPCPublishingResultForm(formModel);
            form.Show(m_window);
            System.Windows.Forms.Application.DoEvents();

            // Both tags are added through the form model, then OK stores them.
            formModel.AddTags(new Dictionary<string, string> { { "Plant.T1.Level", "Plant.T1.Level" }, { "Plant.P1.Flow", "Plant.P1.Flow" } });
            ((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();

            ISupportElementManager results = Model.SupportElementManager((int)SupportElementType.OPCPublishingResult);
            IField tag = results.SupportElementField("OPCPublishingResult_Tag");
            List<string> stored = new List<string>();
            foreach (int id in results.ElementIDs())
                stored.Add((string)tag.GetValue(id));
            stored.Sort();
            // Sorted, so the order in which the records were stored does not matter.
            Assert.Equal(new[] { "Plant.P1.Flow", "Plant.T1.Level" }, stored.ToArray());
        }

        [Fact]
        public void CancelledResultsPublishingWindowTakesBackTheTagsAdded()
        {
            OPCPublishingResultFormModel formModel = new OPCPublishingResultFormModel(m_model);
            OPCPublishingResultForm form = new OPCPublishingResultForm(formModel);
            form.Show(m_window);
            System.Windows.Forms.Application.DoEvents();

            // Keys and values differ here; the check below counts only records, not which text was
            // kept.
            formModel.AddTags(new Dictionary<string, string> { { "A", "Plant.A" }, { "B", "Plant.B" } });
            // The two tags are rows in the editor before Cancel.
            Assert.Equal(2, formModel.OPCPublishingResultEditorModel.Count);
            ((Button)form.Controls.Find("buttonCancel", true)[0]).PerformClick();

            // After Cancel no result record remains in the model.
            Assert.Equal(0, Model.SupportElementManager((int)SupportElementType.OPCPublishingResult).Count);
        }

        [Fact]
        public void TagsCanBeBatchAddedOnlyOnceTheSimulatorNamesAServer()
        {
            OPCPublishingResultFormModel formModel = new OPCPublishingResultFormModel(m_model);
            // Not valid on the fresh simulator record, before any server is named.
            Assert.False(formModel.IsOPCConnectionValid());

            ISupportElementManager simulators = Model.SupportElementManager((int)SupportElementType.SCADAConnectSimulator);
            // On the local machine (the simulator's default) a host must be named as well as a server.
            ((IEditField)simulators.SupportElementField("SCADAConnectSimulator_Server")).SetValue(simulators.ElementIDs()[0], "Plant.OPC.1");
            // A server alone is not enough; a computer name is also needed.
            Assert.False(formModel.IsOPCConnectionValid());
            ((IEditField)simulators.SupportElementField("SCADAConnectSimulator_ComputerName")).SetValue(simulators.ElementIDs()[0], "localhost");
            // Valid once both the server and the computer name are set.
            Assert.True(formModel.IsOPCConnectionValid());
            // Disposed explicitly, since no form owns this form model.
            formModel.Dispose();
        }

        /// <summary>
        /// Does nothing unless SYROFEN_SCREENSHOTS is set. Otherwise it runs the ImageMagick import
        /// tool to grab the X root window as a PNG named after the test step, and waits for it so
        /// the file is written before the test goes on.
        /// </summary>
        private static void Capture(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
                return;
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
                process.WaitForExit();
        }
    }
}
