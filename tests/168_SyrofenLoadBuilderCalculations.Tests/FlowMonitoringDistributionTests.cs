/*
 * Builds small sewer lines in a model, writes flow monitors as points in a shapefile, and runs the
 * sewer flow-monitoring engine over the manhole layer. The tests check how monitored flow is
 * spread over upstream nodes. The engine is initialized with the project, then the demand node
 * layer, then the meter layer. Run then fills a demand result in liters per second, whose entries
 * are summed per node.
 */
using System;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.DWNetworkParserBuilder.Tests;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.LoadBuilder.Calculations.Data.Domain;
using Syrofen.LoadBuilder.Calculations.SewerCAD;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.LoadBuilder.Calculations.Tests
{
    /// <summary>
    /// 169's flow-monitoring distribution (FlowMonitoringDistributionEngineBase), run through the
    /// sewer engine that the program creates for it (062's).
    /// </summary>
    public class FlowMonitoringDistributionTests
    {
        [Fact]
        public void AMonitorDownstreamOfAnotherSpreadsOnlyTheFlowNotMeasuredUpstream()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lb169_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (SewerModel model = new SewerModel())
            using (StandardDataSet layers = new StandardDataSet())
            {
                // Four manholes on a line draining to an outfall; monitors by the second (4 L/s)
                // and by the fourth (10 L/s).
                int[] manholes = Enumerable.Range(0, 4).Select(i => model.AddNode(DomainElementType.ManholeElementManager, 100 * i)).ToArray();
                int outfall = model.AddNode(DomainElementType.OutfallElementManager, 400);
                for (int i = 0; i < 3; i++)
                    model.AddConduit(manholes[i], manholes[i + 1]);
                model.AddConduit(manholes[3], outfall);
                // The library's active data set and display length unit are set before the layers
                // and the engine read them.
                LoadBuilderLibrary.SetActiveDomainDataSet(model.DataSet);
                LoadBuilderLibrary.SetDisplayLengthUnit(LengthUnit.Meters);

                string monitors = Path.Combine(folder, "monitors.shp");
                ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
                // The shapefile has one float FLOW field and point geometry.
                writer.CreateDataFile(monitors, new DBFFieldInfo[] { new DBFFieldInfo("FLOW", DBFFieldType.Float) }, true, ShapeType.Point);
                // Each pair is x and flow; with y at 5, the monitors sit just off the line near
                // the manholes at 100 and 300.
                foreach (double[] monitor in new[] { new[] { 105.0, 4 }, new[] { 305.0, 10 } })
                {
                    writer.AddRecordBegin();
                    writer.WriteFieldData(monitor[1], "FLOW");
                    writer.WritePointGeometry(new GeometryPoint(monitor[0], 5));
                    writer.AddRecordEnd();
                }
                writer.Close();

                LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond);
                using (SWRFlowMonitoringDistributionEngine engine = new SWRFlowMonitoringDistributionEngine())
                {
                    DomainShpDataLayer manholeLayer = new DomainShpDataLayer();
                    // The manhole layer is opened over the model's own Manhole elements, and the
                    // engine keys it by ElementID.
                    manholeLayer.Open(model.DataSet, "Manhole", 0);
                    engine.InitializeProject(model.DataSet);
                    engine.InitializeDemandNodeLayer(manholeLayer, "ElementID");
                    engine.InitializeFlowMeterLayer(layers.DataLayer(monitors), "FLOW", UnitConversionManager.UnitIndex.LitersPerSecond);
                    engine.Run(result);
                    // The run must succeed before the results are read.
                    Assert.True(engine.IsRunSuccessful);
                }
                // The upstream monitor's 4 go to its node and the one above it; the walk from the
                // downstream monitor stops at the upstream monitor's node and shares 10 - 4 over
                // its own node and the one between.
                Assert.Equal(new[] { 2.0, 2, 3, 3 }, manholes.Select(m => result.NodeDemandResults.Where(p => p.NodeID == m).Sum(p => p.Demand)).ToArray());
            }
            // The folder is deleted after the using block has disposed the layer set that read the
            // shapefile.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ANodeOutsideTheDemandLayerPassesTheWalkOnButTakesNoFlow()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lb169_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (SewerModel model = new SewerModel())
            using (StandardDataSet layers = new StandardDataSet())
            {
                // A manhole, a wet well, a manhole and an outfall on a line; only manholes take
                // load, and the monitor (6 L/s) sits by the lower manhole.
                int top = model.AddNode(DomainElementType.ManholeElementManager, 0);
                // The wet well is not in the Manhole layer, so it is no demand node.
                int wetWell = model.AddNode(DomainElementType.WetWellElementManager, 100);
                int bottom = model.AddNode(DomainElementType.ManholeElementManager, 200);
                int outfall = model.AddNode(DomainElementType.OutfallElementManager, 300);
                model.AddConduit(top, wetWell);
                model.AddConduit(wetWell, bottom);
                model.AddConduit(bottom, outfall);
                LoadBuilderLibrary.SetActiveDomainDataSet(model.DataSet);
                LoadBuilderLibrary.SetDisplayLengthUnit(LengthUnit.Meters);

                string monitors = Path.Combine(folder, "monitors.shp");
                ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
                writer.CreateDataFile(monitors, new DBFFieldInfo[] { new DBFFieldInfo("FLOW", DBFFieldType.Float) }, true, ShapeType.Point);
                writer.AddRecordBegin();
                writer.WriteFieldData(6.0, "FLOW");
                // The monitor lies at x 205, next to the lower manhole at 200.
                writer.WritePointGeometry(new GeometryPoint(205, 5));
                writer.AddRecordEnd();
                writer.Close();

                LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond);
                using (SWRFlowMonitoringDistributionEngine engine = new SWRFlowMonitoringDistributionEngine())
                {
                    DomainShpDataLayer manholeLayer = new DomainShpDataLayer();
                    manholeLayer.Open(model.DataSet, "Manhole", 0);
                    engine.InitializeProject(model.DataSet);
                    engine.InitializeDemandNodeLayer(manholeLayer, "ElementID");
                    engine.InitializeFlowMeterLayer(layers.DataLayer(monitors), "FLOW", UnitConversionManager.UnitIndex.LitersPerSecond);
                    engine.Run(result);
                    Assert.True(engine.IsRunSuccessful);
                }
                // The 6 L/s splits evenly over the two manholes, 3 each, and the wet well gets 0
                // even though the walk passes through it.
                Assert.Equal(new[] { 3.0, 0, 3 }, new[] { top, wetWell, bottom }.Select(n => result.NodeDemandResults.Where(p => p.NodeID == n).Sum(p => p.Demand)).ToArray());
            }
            Directory.Delete(folder, true);
        }
    }
}
