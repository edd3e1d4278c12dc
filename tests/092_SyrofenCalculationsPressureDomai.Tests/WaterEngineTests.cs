/*
 * Checks, on a reservoir-pipe-junction model in a fresh SQLite file, the engine the data set
 * returns for the name EpaNetEngine. It must be a WaterNumericalEngine that validates the model
 * and refuses a run without a licence. The constructor builds the same model as the adapter tests
 * but with no junction demand, and it keeps only the junction's ID. Each test wraps the active
 * scenario in a ModelingElementCollection for Validate or Run. The second test also resolves the
 * refusal's message key through the text manager.
 */
using System;
using System.IO;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Pressure.Domain.Tests
{
    /// <summary>
    /// A water model (138's IdahoDataSource on SQLite) whose data set names 092's water engine for
    /// EpaNetEngine: a reservoir feeding a junction through a pipe.
    /// </summary>
    public class WaterEngineTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder per instance keeps tests apart, since xUnit builds the class
        /// anew for every test.
        /// </summary>
        private readonly string m_modelPath = Path.Combine(Path.GetTempPath(), "092-" + Guid.NewGuid().ToString("N"), "water.sqlite");
        private readonly IdahoDataSource m_source = new IdahoDataSource();
        private readonly IdahoDomainDataSet m_dataSet;
        /// <summary>
        /// Only the junction's ID is kept as a field; the reservoir and pipe IDs stay local to the
        /// constructor.
        /// </summary>
        private readonly int m_junction;

        public WaterEngineTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_modelPath));
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_modelPath);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(m_source.ExpectedDomainDataSetTypeName);
            m_source.EndSchemaEdit();
            m_dataSet = m_source.IdahoDomainDataSet;

            // The reservoir (elevation 100) and the junction (elevation 50) exist before the pipe
            // refers to them as its start and stop nodes.
            int reservoir = Add(DomainElementType.IdahoReservoirElementManager, 100.0);
            m_junction = Add(DomainElementType.IdahoJunctionElementManager, 50.0);
            IDomainElementManager pipes = m_dataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
            int pipe = pipes.Add();
            Edit(pipes, "HMIActiveTopologyIsActive", "HMIActiveTopology", pipe, true);
            Edit(pipes, "HMITopologyStartNodeID", "HMIDataSetTopology", pipe, reservoir);
            Edit(pipes, "HMITopologyStopNodeID", "HMIDataSetTopology", pipe, m_junction);
            // The pipe has diameter 0.3 and length 1000, with the user-defined length flag set
            // before the length itself.
            Edit(pipes, "Physical_PipeDiameter", "Physical", pipe, 0.3);
            Edit(pipes, "Physical_IsUserDefinedLength", "Physical", pipe, true);
            Edit(pipes, "Physical_UserDefinedLength", "Physical", pipe, 1000.0);
        }

        /// <summary>
        /// Adds an active node with the given elevation and returns the new element's ID.
        /// </summary>
        private int Add(DomainElementType type, double elevation)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            Edit(manager, "HMIActiveTopologyIsActive", "HMIActiveTopology", id, true);
            Edit(manager, "Physical_NodeElevation", "Physical", id, elevation);
            return id;
        }

        /// <summary>
        /// Casts the named field to IEditField, which throws if the field cannot be edited, and
        /// sets the value for the element ID.
        /// </summary>
        private static void Edit(IDomainElementManager manager, string field, string alternative, int id, object value)
        {
            ((IEditField)manager.DomainElementField(field, alternative)).SetValue(id, value);
        }

        // The data set's EpaNetEngine is the water engine: validating loads the model into the
        // pressure engine; a run needs a licence that allows analysis, which none here does, so it
        // is refused before any results are written, and the junction's pressure broker reads none.
        [Fact]
        public void TheWaterEngineLoadsTheModelAndARunNeedsALicence()
        {
            // Assert.IsType requires exactly WaterNumericalEngine, not a subclass, and returns the
            // engine already typed.
            WaterNumericalEngine engine = Assert.IsType<WaterNumericalEngine>(m_dataSet.NumericalEngine("EpaNetEngine"));
            int scenarioID = m_dataSet.ScenarioManager.ActiveScenarioID;
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(m_dataSet.ScenarioManager.Element(scenarioID));

            int loads = 0;
            // The handler counts load completions, so the next assertion shows that one Validate
            // call loads the model exactly once.
            engine.EngineLoadFinished += delegate { loads++; };
            engine.Validate(scenarios);
            Assert.Equal(1, loads);

            EngineFatalErrorException refused = Assert.Throws<EngineFatalErrorException>(() => engine.Run(scenarios));
            Assert.Equal(MessageKeys.PressureEngineNotValidLicenseInPlace.ToString(), refused.UserNotifications[0].MessageKey);
            // The refused run leaves no results stored for the scenario.
            Assert.False(engine.ResultDataConnection.HasResults(scenarioID));
            IResultRecordDataBroker pressures = engine.ResultDataConnection.ResultRecordDataBroker("IdahoPressureNodeResults");
            // The broker for pressure node results is still handed out, as a
            // WaterPressureNodeRecordDataBroker, even though no results exist.
            Assert.IsType<WaterPressureNodeRecordDataBroker>(pressures);
        }

        // The refused run's notice reads its text from 091's string table, not the bare key.
        [Fact]
        public void TheRefusedRunsNoticeCarriesItsText()
        {
            WaterNumericalEngine engine = Assert.IsType<WaterNumericalEngine>(m_dataSet.NumericalEngine("EpaNetEngine"));
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID));

            EngineFatalErrorException refused = Assert.Throws<EngineFatalErrorException>(() => engine.Run(scenarios));

            IUserNotification notice = refused.UserNotifications[0];
            // The text manager is indexed by the notice's key and parameters and yields the full
            // sentence.
            Assert.Equal("No valid licence for the pressure engine is in place: the calculation cannot run.", TextManager.Current[notice.MessageKey, notice.Parameters]);
        }

        public void Dispose()
        {
            m_source.Close();
            // Closing first releases the SQLite file before its folder is deleted.
            Directory.Delete(Path.GetDirectoryName(m_modelPath), true);
        }
    }
}
