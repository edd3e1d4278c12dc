/*
 * Builds a small sewer model and a point shapefile holding one flow monitor, then runs the
 * flow-monitoring distribution engine over them. The engine is given the project data, the
 * manholes as the demand-node layer and the monitor file as the flow-meter layer, in that order,
 * before Run. The test then checks that the monitor's flow is shared out evenly between its node
 * and the nodes upstream of it. The model and layers are disposed before the temporary folder is
 * deleted.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.DWNetworkParserBuilder.Tests;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.LoadBuilder.Calculations.Data.Domain;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.LoadBuilder.Calculations.SewerCAD.Tests
{
    public class FlowMonitoringDistributionTests
    {
        [Fact]
        public void AMonitorsFlowIsSpreadOverItsNodeAndTheNodesUpstreamOfIt()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lb062_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (SewerModel model = new SewerModel())
            using (StandardDataSet layers = new StandardDataSet())
            {
                // Three manholes on a line draining to an outfall; the monitor sits by the third.
                int[] manholes = { model.AddNode(DomainElementType.ManholeElementManager, 0), model.AddNode(DomainElementType.ManholeElementManager, 100), model.AddNode(DomainElementType.ManholeElementManager, 200) };
                int outfall = model.AddNode(DomainElementType.OutfallElementManager, 300);
                model.AddConduit(manholes[0], manholes[1]);
                model.AddConduit(manholes[1], manholes[2]);
                model.AddConduit(manholes[2], outfall);
                // The model's data set is made active and the display length unit is set before
                // any layer or engine uses them.
                LoadBuilderLibrary.SetActiveDomainDataSet(model.DataSet);
                LoadBuilderLibrary.SetDisplayLengthUnit(LengthUnit.Meters);

                string monitors = Path.Combine(folder, "monitors.shp");
                ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
                // The file has one float field, FLOW, and point geometry; each record goes between
                // AddRecordBegin and AddRecordEnd.
                writer.CreateDataFile(monitors, new DBFFieldInfo[] { new DBFFieldInfo("FLOW", DBFFieldType.Float) }, true, ShapeType.Point);
                writer.AddRecordBegin();
                writer.WriteFieldData(9.0, "FLOW");
                // The point (205, 5) lies next to the third manhole's position, 200.
                writer.WritePointGeometry(new GeometryPoint(205, 5));
                writer.AddRecordEnd();
                writer.Close();

                // Results are collected in liters per second, the same unit given for the
                // monitor's FLOW field.
                LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond);
                using (SWRFlowMonitoringDistributionEngine engine = new SWRFlowMonitoringDistributionEngine())
                {
                    // The manholes as a layer, as the layer dialog opens a type's elements.
                    DomainShpDataLayer manholeLayer = new DomainShpDataLayer();
                    manholeLayer.Open(model.DataSet, "Manhole", 0);
                    engine.InitializeProject(model.DataSet);
                    // "ElementID" is the field of the manhole layer that identifies each demand
                    // node.
                    engine.InitializeDemandNodeLayer(manholeLayer, "ElementID");
                    engine.InitializeFlowMeterLayer(layers.DataLayer(monitors), "FLOW", UnitConversionManager.UnitIndex.LitersPerSecond);
                    engine.Run(result);
                    // The run must succeed before the results are checked.
                    Assert.True(engine.IsRunSuccessful);
                }
                // Demands are summed per node, since a node may receive more than one entry. The
                // monitor's 9 is split over its node and the two upstream manholes: 9 / 3 = 3
                // each.
                Assert.Equal(new[] { 3.0, 3, 3 }, manholes.Select(m => result.NodeDemandResults.Where(p => p.NodeID == m).Sum(p => p.Demand)).ToArray());
            }
            Directory.Delete(folder, true);
        }
    }
}
