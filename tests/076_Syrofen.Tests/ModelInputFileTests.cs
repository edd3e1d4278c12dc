/*
 * Builds small storm-sewer models in a fresh SQLite file through a dynamic data source and checks
 * what the solver's input side reads from them. WithModel creates, opens and schema-initialises
 * the source in a temporary folder, hands the folder and data set to a test, then closes the
 * source and deletes the folder even if the test fails. AddNode and AddConduit write each
 * element's geometry, active flag, topology and elevations through Set. Each test then reads the
 * model through a file creator's network parser, a gradually varied flow loader, or a control
 * structure's input data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.Dynamic.GVFDesign;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.DWNetworkParserBuilder;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The solver input's first step on a small dynamic storm model (two manholes, a conduit, and a
    /// conduit on to an outfall, made through 137's data source as the program makes a model): the
    /// file creator checks the model and builds the network that the input file's sections are
    /// written from. Also what made models give the gradually varied flow loader and a control
    /// structure's function data.
    /// </summary>
    public class ModelInputFileTests
    {
        [Fact]
        public void NetworkOfAModelHoldsItsNodesAndConduits()
        {
            WithModel(new GarvivikDataSource(), "076-input", (folder, dataSet) =>
            {
                // Nodes sit on the x axis 100 apart, with inverts falling one unit per node, so
                // each conduit slopes down towards the outfall at 1 in 100.
                int up = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 101.0);
                int down = AddNode(dataSet, DomainElementType.ManholeElementManager, 100, 100.0);
                int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 200, 99.0);
                // The conduit's end coordinates and inverts repeat those of the nodes it joins;
                // its start and stop node IDs give its direction, upstream to downstream.
                int conduit = AddConduit(dataSet, up, down, 0, 100, 101.0, 100.0);
                int outlet = AddConduit(dataSet, down, outfall, 100, 200, 100.0, 99.0);

                string inputFileName = Path.Combine(folder, "model.dat");
                DomainNetworkElementInput networkInput = new DomainNetworkElementInput(dataSet);
                SupportElementElementInput supportInput = new SupportElementElementInput(dataSet);
                string engineName = DynamicDomainHelper.GetCalcOptionEngineName(dataSet);
                IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(dataSet.ScenarioManager.ActiveScenarioID);
                ICalculationOptions options = (ICalculationOptions)dataSet.ScenarioManager.CalculationOptionsManager(engineName)
                    .Element(scenario.CalculationOptionsID(engineName));

                List<int> nodes = new List<int>();
                List<int> links = new List<int>();
                using (FileCreator creator = new FileCreator(inputFileName, false, null, new ArrayList(), new Hashtable(), null, null))
                {
                    creator.CreateStatusForm(inputFileName);
                    IHFLDNetworkParser parser;
                    Assert.Equal(ParsingResultTypeEnum.CorrectParsing,
                        creator.GetNetworkParser(networkInput, supportInput, null, options, out parser));
                    Assert.Empty(creator.UserNotificationList);
                    // Node and edge IDs are gathered branch by branch in the parser's own order,
                    // so the expected arrays below also fix that order: upstream first.
                    for (int b = 0; b < parser.NumberOfBranches; b++)
                    {
                        IHBranch branch = parser.GetBranch(b);
                        for (int n = 0; n < branch.NumberOfNodes; n++)
                            nodes.Add(branch.GetNodeID(n));
                        for (int e = 0; e < branch.NumberOfEdges; e++)
                            links.Add(branch.GetEdgeID(e));
                    }
                    creator.CloseStatus();
                }
                // Each node appears once, so the node shared by the two conduits is not repeated
                // where they meet.
                Assert.Equal(new[] { up, down, outfall }, nodes.ToArray());
                Assert.Equal(new[] { conduit, outlet }, links.ToArray());
            });
        }

        /// <summary>
        /// The gradually varied flow loader gives each active conduit of the model its size.
        /// </summary>
        [Fact]
        public void TheGvfLoaderSizesEachConduit()
        {
            WithModel(new GarvivikDataSource(), "076-gvf", (folder, dataSet) =>
            {
                int up = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 101.0);
                int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 100, 100.0);
                AddConduit(dataSet, up, outfall, 0, 100, 101.0, 100.0);

                // The network is given calculation options and the SewerCAD flag before the loader
                // fills it; the loader is built only for what it writes into the network.
                GVFNetwork network = new GVFNetwork();
                network.CalcOption = new GVFCalOptions();
                network.IsSewerCAD = true;
                new GVFLoader(new DomainNetworkElementInput(dataSet), new SupportElementElementInput(dataSet), null, network);
                // 1.5 is the ConduitDiameter that AddConduit sets on every conduit, read back here
                // as the section's rise.
                Assert.Equal(1.5, ((GVFConduit)network.PipeList[0]).ConduitSection.Rise);
            });
        }

        /// <summary>
        /// A conduit control function given in US units (one cfs per foot of depth) reaches the
        /// solver in cubic metres per second per metre, converted from its US flow unit.
        /// </summary>
        [Fact]
        public void AUsControlFunctionIsConvertedFromItsUsFlowUnit()
        {
            WithModel(new IxsalioDataSource(), "076-control", (folder, dataSet) =>
            {
                // A control structure with a function of coefficient 1 and exponent 1, whose US
                // flow unit is cfs and whose SI flow unit is cubic metres per second.
                ISupportElementManager structures = dataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager);
                int id = structures.Add();
                ((IEditField)structures.SupportElementField("CsConduitControlFunctionType_CsConduitControlCoefficient")).SetValue(id, 1.0);
                ((IEditField)structures.SupportElementField("CsConduitControlFunctionType_CsConduitControlExponent")).SetValue(id, 1.0);
                ((IEditField)structures.SupportElementField("ControlFunctionUSFlowUnit")).SetValue(id, (int)UnitConversionManager.UnitIndex.CFS);
                ((IEditField)structures.SupportElementField("ControlFunctionSIFlowUnit")).SetValue(id, (int)UnitConversionManager.UnitIndex.CubicMetersPerSecond);

                InputData inputData = new InputData(dataSet.ScenarioManager.ActiveScenarioID, new DomainNetworkElementInput(dataSet),
                    new SupportElementElementInput(dataSet), new ArrayList(), null);
                double coefficient, exponent, crest;
                bool flapGate;
                inputData.LinkControlStructureData.GetConduitControlFunctionData(id, out coefficient, out exponent, out crest, out flapGate,
                    UnitConversionManager.UnitSystemIndex.UsCustomary);
                // One cfs per foot is 0.3048³ m³/s over 0.3048 m, which leaves 0.3048² =
                // 0.09290304 m³/s per metre.
                Assert.Equal(0.3048 * 0.3048, coefficient, 6);
            });
        }

        // A model made through the given data source, as the program makes one, in a folder of its own;
        // editSchema, where given, adds to the schema before it is closed.
        internal static void WithModel(DynamicDataSource source, string name, Action<string, DynamicDomainDataSet> test,
            Action<DynamicDataSource> editSchema = null)
        {
            // A GUID in the folder name keeps tests and runs from sharing a model file; the SQLite
            // file is created inside this folder.
            string folder = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
                // The order is needed: the file is created and opened before the schema edit, and
                // the domain data set type is added inside that edit, so the data set exists when
                // the test runs.
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
                editSchema?.Invoke(source);
                source.EndSchemaEdit();
                test(folder, source.DynamicDomainDataSet);
            }
            finally
            {
                // Close is called only when the source is open, since a failure in Create or Open
                // also reaches this cleanup; the folder and model file are then deleted
                // recursively.
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, double x, double invert)
        {
            // The node gets a point at (x, 0), an active flag, an invert, and a ground elevation 3
            // above the invert; for example, invert 101 gives ground 104.
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 3.0);
            return id;
        }

        private static int AddConduit(IDomainDataSet dataSet, int start, int stop, double startX, double stopX, double upInvert, double downInvert)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            // The geometry is a two-point line from startX to stopX on the x axis; it is not taken
            // from the nodes, so callers pass the nodes' own x values.
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, 1.5);
            Set(dataSet, type, "Physical", "Physical_UpstreamInvert", id, upInvert);
            Set(dataSet, type, "Physical", "Physical_DownstreamInvert", id, downInvert);
            return id;
        }

        /// <summary>
        /// The field is found by name within the given alternative, cast to IEditField, and set for
        /// the one element ID.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
