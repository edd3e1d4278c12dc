/*
 * Checks that SCADA element results come from the "ScadaElementData" broker with values taken from
 * the readings table. A nested result connection reports three time steps an hour apart from the
 * model's start. It answers every scenario as active and holding results, and it creates the SCADA
 * element broker for that record type name. It also creates one SCADA reader over the model's data
 * set on first request and disposes of it with itself. The test asks the broker for the value,
 * display text and quality at single time-step indices, and for the whole series.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.SCADA.Domain.Application.Tests
{
    /// <summary>
    /// The signal values of SCADA elements as element results (095 through 096's reader). The
    /// water result connection (092, not yet built) is played by a result connection over three
    /// hourly time steps that hands out the "ScadaElementData" broker and the SCADA reader as
    /// 092's does.
    /// </summary>
    public class ScadaResultsTests
    {
        [Fact]
        public void SignalValuesAreShownAsScadaElementResults()
        {
            // Asserted for the whole test and reverted in finally, so a failing assertion does not
            // leave the permission in place for later tests.
            TestUnitPermission.Assert();
            try
            {
                using (ScadaWaterModel model = new ScadaWaterModel())
                using (ScadaResults results = new ScadaResults(model.DataSet))
                {
                    // The name must match the string NewResultRecordDataBroker checks; any other
                    // name goes to the base class.
                    IResultRecordDataBroker broker = results.ResultRecordDataBroker("ScadaElementData");
                    HmIDCollection elements = new HmIDCollection();
                    elements.Add(model.ScadaElement);

                    // T1 reads 10, 20, 30 ft at 10:00, 11:00 and 12:00.
                    IDictionary values = broker.GetValuesForElementIDs(elements, model.ScenarioID, "ScadaElementData_SignalValueHistorical", 2);
                    // Index 2 selects 7200 s from start, which is 12:00 and the T1 reading of 30.
                    Assert.Equal(30.0, values[model.ScadaElement]);
                    // Index 1 is 3600 s, which is 11:00 and the reading 20. The display field
                    // returns it as text.
                    Assert.Equal("20", broker.GetValuesForElementIDs(elements, model.ScenarioID, "ScadaElementData_SignalValueHistoricalDisplay", 1)[model.ScadaElement]);
                    // Index 0 is the start time. Quality comes back as the enum's integer, hence
                    // the cast.
                    Assert.Equal((int)SignalValueQuality.good, broker.GetValuesForElementIDs(elements, model.ScenarioID, "ScadaSignalQualityHistoricalType", 0)[model.ScadaElement]);
                    // One value per entry of TimeStepsInSeconds, in time order.
                    Assert.Equal(new[] { 10.0, 20.0, 30.0 }, (double[])broker.GetValuesOverTime(model.ScadaElement, model.ScenarioID, "ScadaElementData_SignalValueHistorical"));
                }
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
        }

        /// <summary>
        /// The base needs only the time steps and start time to turn time-step indices into times.
        /// The other overrides are no-ops that report results as present and active without any
        /// calculation run.
        /// </summary>
        private sealed class ScadaResults : ResultDataConnectionBase, IScadaDataConnection
        {
            /// <summary>
            /// Null until first requested, then reused.
            /// </summary>
            private ScadaDataReader m_reader;

            public ScadaResults(IDomainDataSet domainDataSet) : base(domainDataSet, null)
            {
            }

            public IScadaDataReader GetScadaDataReader()
            {
                // Created on the first call and returned on every later one, so the broker and
                // CloseConnection share one reader.
                return m_reader ?? (m_reader = new ScadaDataReader(DomainDataSet));
            }

            public void CloseConnection()
            {
                // Goes through GetScadaDataReader, so calling this first creates a reader just to
                // close it.
                GetScadaDataReader().CloseConnection();
            }

            public override double[] TimeStepsInSeconds(int scenarioID)
            {
                // Offsets in seconds from GetScenarioStartDateTime. Index 0 gives 10:00, 1 gives
                // 11:00 and 2 gives 12:00, matching the first three hourly readings.
                return new[] { 0.0, 3600.0, 7200.0 };
            }

            public override DateTime GetScenarioStartDateTime(int scenarioID)
            {
                return ScadaWaterModel.Start;
            }

            public override void Open(int scenarioID) { }
            public override void Deactivate(int scenarioID) { }
            public override bool HasResults(int scenarioID) { return true; }
            public override bool IsActive(int scenarioID) { return true; }
            public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName) { return new string[0]; }

            protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
            {
                // Only the SCADA element record type gets the SCADA broker, built over this
                // connection so it can reach the reader.
                return resultRecordTypeName == "ScadaElementData" ? new ScadaElementRecordDataBroker(this) : base.NewResultRecordDataBroker(resultRecordTypeName);
            }

            protected override void Dispose(bool disposing)
            {
                // The reader is disposed of only if it was ever created.
                if (m_reader != null)
                {
                    m_reader.Dispose();
                }
            }
        }
    }
}
