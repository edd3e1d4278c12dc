/*
 * Builds a two-node water model in a fresh SQLite file, hands it to the pressure engine adapter,
 * and checks both the solved hydraulics and the licence gate on a run. The constructor creates the
 * schema, adds a reservoir at elevation 100 and a junction at 50, and joins them with a pipe of
 * diameter 0.3 and length 1000. It also gives the junction a base demand of 0.01 tied to a new
 * pattern. Each test builds the adapter's input from the data set's active scenario before opening
 * the engine, and Dispose closes the data source before deleting the folder.
 */
using System;
using System.IO;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Pressure.NumericalEngine.Tests
{
    /// <summary>
    /// A water model (138's IdahoDataSource on SQLite): a reservoir feeding a junction through a
    /// pipe, loaded into the pressure engine through the adapter, as the water engine loads it.
    /// </summary>
    public class WaterModelLoadTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per instance keeps the SQLite files of different tests apart, since
        /// xUnit builds a new instance for every test.
        /// </summary>
        private readonly string m_modelPath = Path.Combine(Path.GetTempPath(), "091-" + Guid.NewGuid().ToString("N"), "water.sqlite");
        private readonly IdahoDataSource m_source = new IdahoDataSource();
        private readonly IdahoDomainDataSet m_dataSet;
        /// <summary>
        /// These are the element IDs returned by the managers' Add calls; the tests look up engine
        /// indexes by these IDs turned into strings.
        /// </summary>
        private readonly int m_reservoir, m_junction, m_pipe;

        public WaterModelLoadTests()
        {
            // The folder must exist before Create writes the SQLite file into it.
            Directory.CreateDirectory(Path.GetDirectoryName(m_modelPath));
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_modelPath);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(m_source.ExpectedDomainDataSetTypeName);
            m_source.EndSchemaEdit();
            m_dataSet = m_source.IdahoDomainDataSet;

            // Both nodes are added before the pipe, so their IDs exist when the pipe's start and
            // stop node fields are set.
            m_reservoir = Add(DomainElementType.IdahoReservoirElementManager, 100.0);
            m_junction = Add(DomainElementType.IdahoJunctionElementManager, 50.0);
            IDomainElementManager pipes = m_dataSet.DomainElementManager((int)DomainElementType.IdahoPipeElementManager);
            m_pipe = pipes.Add();
            Edit(pipes, "HMIActiveTopologyIsActive", "HMIActiveTopology", m_pipe, true);
            Edit(pipes, "HMITopologyStartNodeID", "HMIDataSetTopology", m_pipe, m_reservoir);
            Edit(pipes, "HMITopologyStopNodeID", "HMIDataSetTopology", m_pipe, m_junction);
            Edit(pipes, "Physical_PipeDiameter", "Physical", m_pipe, 0.3);
            // The user-defined length flag is set before the length value; the headloss check
            // relies on the 1000 given here.
            Edit(pipes, "Physical_IsUserDefinedLength", "Physical", m_pipe, true);
            Edit(pipes, "Physical_UserDefinedLength", "Physical", m_pipe, 1000.0);

            IDomainElementManager junctions = m_dataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);
            // The demand field holds a collection: the list is read from the junction, gets one
            // row, and is stored back on the junction with SetValue once the row is filled.
            IEditField demands = (IEditField)junctions.DomainElementField("DemandCollection", "Demand");
            ICollectionFieldListManager list = (ICollectionFieldListManager)demands.GetValue(m_junction);
            int row = list.Add();
            ((IEditField)list.Field("DemandCollection_BaseFlow")).SetValue(row, 0.01);
            // The row's pattern is a newly added pattern element, and no curve rows are set on it
            // here.
            int pattern = m_dataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).Add();
            ((IEditField)list.Field("DemandCollection_DemandPattern")).SetValue(row, pattern);
            demands.SetValue(m_junction, list);
        }

        /// <summary>
        /// Adds an active node through the given manager at the given elevation and returns its new
        /// ID.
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
        /// Looks the field up by both names and casts it to IEditField, which throws
        /// InvalidCastException if the field is not editable. It then writes the value for the
        /// element ID.
        /// </summary>
        private static void Edit(IDomainElementManager manager, string field, string alternative, int id, object value)
        {
            ((IEditField)manager.DomainElementField(field, alternative)).SetValue(id, value);
        }

        // Validating, the adapter loads every element of the model (nodes labelled with their
        // element IDs, the pipe between them with its diameter, length and roughness, the junction's
        // demand); the engine solves each hydraulic step: the pipe carries the demand (in cubic metres
        // a day) and loses head by Hazen-Williams (C 130 by default).
        [Fact]
        public void TheModelLoadsAndIsSolvedForItsHeadsAndFlows()
        {
            EngineAdapter engine = new EngineAdapter();
            GenericNumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            // An empty array is passed as the second argument.
            input.SetActiveScenario(m_dataSet.ScenarioManager.ActiveScenarioID, new int[0]);
            // The last argument, true, opens the engine for validation; the refusal test passes
            // false instead.
            engine.Open(m_dataSet, null, input, null, null, true);

            Assert.Equal(2, engine.NodeCount);
            int junction = engine.GetNodeIndex(m_junction.ToString());
            int reservoir = engine.GetNodeIndex(m_reservoir.ToString());
            int pipe = engine.GetLinkIndex(m_pipe.ToString());
            // Both locals start at 0 because C# requires ref arguments to be definitely assigned.
            int start = 0, stop = 0;
            engine.GetEndNodeIndexes(pipe, ref start, ref stop);
            Assert.Equal(new[] { reservoir, junction }, new[] { start, stop });

            engine.OpenHydraulicEngine();
            engine.InitializeHydraulicEngine(false);
            // The first step is solved at time 0, and that is the value the call returns.
            Assert.Equal(0, engine.RunSingleHydraulicTimeStep());

            // This is the Hazen-Williams headloss for L 1000, C 130, D 0.3 and Q 0.01. 10.667 *
            // 1000 / (about 8212 * about 0.00284) is about 458, and times 0.01^1.852 (about
            // 0.000198) that gives roughly 0.091.
            double headloss = 10.667 * 1000.0 / (Math.Pow(130.0, 1.852) * Math.Pow(0.3, 4.871)) * Math.Pow(0.01, 1.852);
            // The demand of 0.01 comes out as 864 per day (0.01 * 86400); the last argument is the
            // number of decimal places compared.
            Assert.Equal(864.0, engine.Flow(pipe), 3);
            Assert.Equal(100.0, engine.TotalHead(reservoir), 6);
            // The junction's head is the reservoir's 100 less the pipe's headloss, about 99.909,
            // and its pressure is that head less the junction's elevation of 50.
            Assert.Equal(100.0 - headloss, engine.TotalHead(junction), 4);
            Assert.Equal(50.0 - headloss, engine.Pressure(junction), 4);
            // The run is an extended period (the calculation options' defaults: 24 hours in hourly steps).
            Assert.Equal(3600, engine.GetNextHydraulicTimeStep());
            // After the next step of 3600 is reported, running that step returns its time, 3600.
            Assert.Equal(3600, engine.RunSingleHydraulicTimeStep());
            engine.CloseHydraulicEngine();
        }

        // A run (not a validation) needs a licence that allows analysis; no licence is had here.
        [Fact]
        public void WithoutALicenceTheLoadIsRefused()
        {
            EngineAdapter engine = new EngineAdapter();
            GenericNumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            input.SetActiveScenario(m_dataSet.ScenarioManager.ActiveScenarioID, new int[0]);
            // Passing false asks for a run rather than a validation. The run is refused with an
            // EngineFatalErrorException whose first notification carries the licence message key.
            EngineFatalErrorException error = Assert.Throws<EngineFatalErrorException>(() => engine.Open(m_dataSet, null, input, null, null, false));
            Assert.Equal(MessageKeys.PressureEngineNotValidLicenseInPlace.ToString(), error.UserNotifications[0].MessageKey);
        }

        public void Dispose()
        {
            m_source.Close();
            // The data source is closed first so its SQLite file is released before the recursive
            // delete removes the folder.
            Directory.Delete(Path.GetDirectoryName(m_modelPath), true);
        }
    }
}
