/*
 * Checks that the SCADA signal search action lists only signals of historical data sources and
 * returns the chosen signal's id. Setup marks the SCADA model's existing source as historical,
 * adds a second, non-historical source with one signal labelled "RT", and then copies the
 * database, so the project is built with these records. During the test a handler on the message
 * loop's Idle event waits for the search form to appear, records the offered signal ids, selects
 * the pump signal and accepts; Execute then returns that id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Forms.SCADA;
using Syrofen.Water.Forms.Support.Actions.Components;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The SCADA element editors' signal search (the water action factory's SCADASignalSearchAction)
    /// on a water project with two SCADA sources: only the signals of the source that supports
    /// historical data are offered, and the picked one's id comes back. Under X (Xvfb).
    /// </summary>
    public class ScadaSignalSearchActionTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217s-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;
        /// <summary>
        /// Id of the signal on the non-historical source; it must not be among the offered ids.
        /// </summary>
        private readonly int m_realtimeSignal;

        public ScadaSignalSearchActionTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            ISupportElementManager sources = m_water.DataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            // The model's own data source, which holds the tank and pump signals, is made the
            // historical one.
            ScadaWaterModel.Set(sources, "ScadaDataSource_SupportsHistoricalData", true, m_water.DataSourceID);
            // A second source is added and explicitly marked as not supporting historical data.
            int realtimeSource = sources.Add();
            ScadaWaterModel.Set(sources, "ScadaDataSource_SupportsHistoricalData", false, realtimeSource);
            ISupportElementManager signals = m_water.DataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
            m_realtimeSignal = signals.Add();
            // Attaching the new signal to the second source is what should keep it out of the
            // search.
            ScadaWaterModel.Set(signals, "ScadaSignal_ScadaDatasourceID", realtimeSource, m_realtimeSignal);
            ScadaWaterModel.Set(signals, "ScadaSignal_SignalLabel", "RT", m_realtimeSignal);
            // All edits above precede closing the source and copying its file, so the project's
            // copy contains them.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Scada network.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void OffersTheHistoricalSourcesSignalsAndReturnsThePickedOne()
        {
            Mock<IQueryApplicationState> state = new Mock<IQueryApplicationState>();
            // Only the application model query is set up; the action gets the model through it.
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);

            // Stays null if the form never becomes visible; the final assertion's OrderBy would
            // then throw ArgumentNullException.
            List<int> offered = null;
            // Declared before it is assigned so the lambda can refer to itself and unsubscribe.
            EventHandler pick = null;
            pick = (sender, e) =>
            {
                ScadaSignalSearchForm shown = System.Windows.Forms.Application.OpenForms.OfType<ScadaSignalSearchForm>().FirstOrDefault();
                // Idle fires many times; until the search form is open and visible, the handler
                // does nothing.
                if (shown == null || !shown.Visible)
                    return;
                // Unsubscribed first, so later idle ticks never act on the form again.
                System.Windows.Forms.Application.Idle -= pick;
                // The list items are id-to-label pairs; only the ids are kept.
                offered = shown.SignalList.Items.Cast<KeyValuePair<int, string>>().Select(item => item.Key).ToList();
                // IndexOf gives -1 if the pump signal was not offered, which leaves nothing
                // selected.
                shown.SignalList.SelectedIndex = offered.IndexOf(m_water.PumpSignalID);
                shown.AcceptButton.PerformClick();
            };
            System.Windows.Forms.Application.Idle += pick;

            // The handler above runs on the message loop while Execute waits for the search form.
            int id = new SCADASignalSearchAction(state.Object, "ScadaDataSource_SupportsHistoricalData").Execute();

            // Both sides are sorted so the order the list shows signals in does not matter; the
            // exact set also rules out the "RT" signal.
            Assert.Equal(new[] { m_water.TankSignalID, m_water.PumpSignalID }.OrderBy(i => i), offered.OrderBy(i => i));
            Assert.Equal(m_water.PumpSignalID, id);
        }
    }
}
