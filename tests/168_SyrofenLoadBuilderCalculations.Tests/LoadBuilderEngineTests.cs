/*
 * Each test builds the four-junction model, opens element sets and test shapefiles as layers,
 * initializes one load-builder engine on them, runs it into a fresh demand result and checks
 * IsRunSuccessful before reading that result. Per-junction totals come from NodeDemands, so every
 * expected array is in junction order, x = 0, 100, 200, 300. Building the model sets the load
 * builder's active data set and display length unit, which the engines read, and disposing it
 * deletes the shapefile folder. The CIS test changes the thread's culture and restores it in a
 * finally block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LanviVia;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations.Data.Shapefile;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.LoadBuilder.Calculations.Tests
{
    public class LoadBuilderEngineTests
    {
        /// <summary>
        /// Sums every node demand entry per junction, so a junction fed by several meters gets
        /// their total and a junction with no entry gets 0.
        /// </summary>
        private static double[] NodeDemands(LoadBuilderModel lb, LoadBuildDemandResult result)
        {
            return lb.Junctions.Select(j => result.NodeDemandResults.Where(p => p.NodeID == j).Sum(p => p.Demand)).ToArray();
        }

        /// <summary>
        /// Results are in L/s, the demand nodes are all junctions keyed by ElementID, and meters
        /// are keyed by METERID. An empty usageField runs without demands. With usePreviousRun
        /// true, a run reads the nodes that an earlier run saved into the meter file. Success is
        /// checked before the engine is disposed.
        /// </summary>
        private static LoadBuildDemandResult RunNearestNode(LoadBuilderModel lb, string meters, string usageField, bool usePreviousRun)
        {
            LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond);
            using (NearestNodeEngine engine = new NearestNodeEngine())
            {
                engine.InitializeDemandNodeLayer(lb.Layers.DataLayer(lb.AllElements(DomainElementType.IdahoJunctionElementManager)), "ElementID");
                engine.InitializeBillingMeterLayer(lb.Layers.DataLayer(meters), "METERID", null, usageField, UnitConversionManager.UnitIndex.LitersPerSecond, usePreviousRun);
                engine.Run(result);
                Assert.True(engine.IsRunSuccessful);
            }
            return result;
        }

        [Fact]
        public void MetersGoToTheirNearestNodesAndTheNextRunReadsTheNodesSavedWithThem()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                // Meters 1 to 4 sit at (10,5), (90,-5), (160,5) and (290,0) with demands 2, 3, 4
                // and 1. Their nearest junctions are x = 0, 100, 200 and 300. Meter 3 is 40.3 m
                // from x = 200 but 60.2 m from x = 100. So each junction takes exactly one meter's
                // demand.
                string meters = lb.Meters(10, 5, 2, 90, -5, 3, 160, 5, 4, 290, 0, 1);
                LoadBuildDemandResult result = RunNearestNode(lb, meters, "DEMAND", false);
                Assert.Equal(new[] { 2.0, 3, 4, 1 }, NodeDemands(lb, result));
                Assert.Equal(lb.Junctions[2], result.MeterIDToNodeIDMap.Single(m => Convert.ToInt32(m.Key) == 3).Value);

                // The run saved each meter's node with it; a run that uses the previous run reads
                // those instead of searching.
                using (HShpDataLayer layer = new HShpDataLayer())
                {
                    layer.Open(meters);
                    Assert.True(layer.FieldExists("HMINNode"));
                    // Three moves reach the third record, meter 3, whose saved node must be the x
                    // = 200 junction found above.
                    Assert.True(layer.MoveNext() && layer.MoveNext() && layer.MoveNext());
                    Assert.Equal(lb.Junctions[2], layer.GetInt32Value("HMINNode"));
                }
                Assert.Equal(new[] { 2.0, 3, 4, 1 }, NodeDemands(lb, RunNearestNode(lb, meters, "DEMAND", true)));
            }
        }

        [Fact]
        public void WithNoDemandFieldEachMeterGivesItsNodeNoDemandUnderTheDefaultType()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                // Meters at (10,5) and (290,0) have nearest junctions x = 0 and x = 300. With no
                // usage field, each still makes a node result there, but with zero demand, and the
                // only demand type is Default.
                LoadBuildDemandResult result = RunNearestNode(lb, lb.Meters(10, 5, 2, 290, 0, 1), string.Empty, false);
                Assert.Equal("Default", result.DemandTypes.Single().DemandTypeName);
                Assert.Equal(new[] { lb.Junctions[0], lb.Junctions[3] }, result.NodeResults.Select(n => n.NodeID).OrderBy(id => id));
                Assert.Equal(new[] { 0.0, 0, 0, 0 }, NodeDemands(lb, result));
            }
        }

        [Fact]
        public void MetersGoToTheEndsOfTheirNearestPipesByDistance()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                string meters = lb.Meters(10, 5, 2, 90, -5, 3, 160, 5, 4, 290, 0, 1);
                LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond);
                using (NearestPipeEngine engine = new NearestPipeEngine())
                {
                    engine.InitializeProject(lb.DataSet);
                    engine.InitializePipeLayer(lb.Layers.DataLayer(lb.AllElements(DomainElementType.IdahoPipeElementManager)), "ElementID",
                        DemandAssignmentStrategy.DistanceWeighted, new HmIDCollection(new[] { (int)DomainElementType.IdahoPipeElementManager }));
                    engine.InitializeBillingMeterLayer(lb.Layers.DataLayer(meters), "METERID", null, "DEMAND", false);
                    engine.InitializeNodeLayer(lb.Layers.DataLayer(lb.AllElements(DomainElementType.IdahoJunctionElementManager)), "ElementID",
                        new HmIDCollection(new[] { (int)DomainElementType.IdahoJunctionElementManager }));
                    engine.Run(result);
                    Assert.True(engine.IsRunSuccessful);
                }
                // Each meter's demand is shared by its pipe's ends, the nearer end taking more:
                // 2 at 10 m along the first pipe gives 1.8 and 0.2.
                double[] demands = NodeDemands(lb, result);
                // Summing both shares of each meter gives 1.8 + 0.3 = 2.1 at x = 0, 0.2 + 2.7 +
                // 1.6 = 4.5 at x = 100, 2.4 + 0.1 = 2.5 at x = 200 and 0.9 at x = 300. Rounding to
                // six places keeps floating-point error in these fractions from failing the exact
                // comparison.
                Assert.Equal(new[] { 2.1, 4.5, 2.5, 0.9 }, demands.Select(d => Math.Round(d, 6)));
            }
        }

        [Fact]
        public void AFlowIsSharedEquallyByTheNodesInItsBoundary()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond);
                using (EqualFlowDistributionEngine engine = new EqualFlowDistributionEngine())
                {
                    engine.InitializeNodeLayer(lb.Layers.DataLayer(lb.AllElements(DomainElementType.IdahoJunctionElementManager)), "ElementID");
                    // The boundary spans x = -10 to 250 and y = -10 to 10 with a FLOW of 90 L/s.
                    // It holds the junctions at 0, 100 and 200 but not 300, so 90 / 3 gives 30
                    // each.
                    engine.InitializeFlowBoundary(lb.Layers.DataLayer(lb.Square("boundary", "FLOW", DBFFieldType.Float, 90.0, -10, -10, 250, 10)), "FLOW", UnitConversionManager.UnitIndex.LitersPerSecond);
                    engine.Run(result);
                    Assert.True(engine.IsRunSuccessful);
                }
                Assert.Equal(new[] { 30.0, 30, 30, 0 }, NodeDemands(lb, result));
            }
        }

        [Fact]
        public void ALandUsesDemandGoesToTheServiceAreasByTheAreaTheyShare()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerDay);
                using (ProjectionByLandUseEngine engine = new ProjectionByLandUseEngine())
                {
                    // The land-use square covers x = 50 to 150 and the service-area square x = 0
                    // to 100, both 100 m high. The service area is tagged with the first
                    // junction's ID, which is where its demand lands.
                    engine.InitializeLandUseLayer(lb.Layers.DataLayer(lb.Square("landuse", "LANDUSE", DBFFieldType.Text, "Homes", 50, 0, 150, 100)), "LANDUSE");
                    engine.InitializeServiceAreaLayer(lb.Layers.DataLayer(lb.Square("serviceareas", "NODEID", DBFFieldType.Numeric, lb.Junctions[0], 0, 0, 100, 100)), "NODEID");
                    Assert.Equal(new[] { "Homes" }, engine.LandUseTypes());
                    engine.SetDemandDensityPerArea(UnitConversionManager.UnitIndex.LitersPerSquareMeterPerDay, UnitConversionManager.UnitIndex.LitersPerDay, new[] { 2.0 });
                    engine.InitializeUnitSystem(true);
                    engine.Run(result);
                    Assert.True(engine.IsRunSuccessful);
                }
                // Half the land use (5000 m2) lies in the service area, at 2 L/m2/day.
                Assert.Equal(10000.0, NodeDemands(lb, result)[0], 6);
            }
        }

        [Fact]
        public void ACustomerMeterGoesOnItsNearestPipeOrOntoAValidEndWithinTenOfIt()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                // Customer nodes are placed in metres the way the model places junctions: the
                // working unit is set on the geometry field before points are written.
                IGeometryPointField points = (IGeometryPointField)lb.DataSet.CustomerNodeElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                points.WorkingUnitIndex = UnitConversionManager.UnitIndex.Meters;
                // (30,20) is 20 m off the first pipe and projects to (30,0) on it.
                int onPipe = lb.DataSet.CustomerNodeElementManager.Add();
                ((IEditField)points).SetValue(onPipe, new GeometryPoint(30, 20));
                // (195,3) is 3 m off the second pipe, and its projection (195,0) lies 5 m from
                // that pipe's end at the x = 200 junction. The third pipe is about 5.8 m away.
                int nearEnd = lb.DataSet.CustomerNodeElementManager.Add();
                ((IEditField)points).SetValue(nearEnd, new GeometryPoint(195, 3));

                CustomerMeterNearestLinkResults result = new CustomerMeterNearestLinkResults();
                using (CustomerMeterNearestLinkEngine engine = new CustomerMeterNearestLinkEngine(lb.DataSet, DemandAssignmentStrategy.UseDistance, true))
                {
                    engine.InitializeLinkLayer(lb.Layers.DataLayer(lb.AllElements(DomainElementType.IdahoPipeElementManager)), "ElementID", new HmIDCollection(new[] { (int)DomainElementType.IdahoPipeElementManager }));
                    engine.InitializeLinksNodeLayer(lb.Layers.DataLayer(lb.AllElements(DomainElementType.IdahoJunctionElementManager)), "ElementID", new HmIDCollection(new[] { (int)DomainElementType.IdahoJunctionElementManager }));
                    engine.InitializeNodeLayer(lb.Layers.DataLayer(lb.AllElements(DomainElementType.CustomerNodeElementManager)), "ElementID", new HmIDCollection(new[] { (int)DomainElementType.CustomerNodeElementManager }));
                    engine.Run(result);
                    Assert.True(engine.IsRunSuccessful);
                }
                Assert.Equal(lb.Pipes[0], result.NodeIDToNearestLinkIDMap[onPipe]);
                var first = result.PropertyConnectionProcessedResults.Single(r => r.PropertyConnectionID == onPipe);
                Assert.True(first.IsLinkElement);
                Assert.Equal(new GeometryPoint(30, 0), first.OffsetOnPolyline);
                // The expected 0.3 is the 30 m from the start junction divided by the pipe's 100 m
                // length.
                Assert.Equal(0.3, first.LinkOffsetToStartNodeDist, 6);
                var second = result.PropertyConnectionProcessedResults.Single(r => r.PropertyConnectionID == nearEnd);
                // The second customer, whose projection is 5 m from the pipe end, is reported
                // against the x = 200 junction instead of the link.
                Assert.False(second.IsLinkElement);
                Assert.Equal(lb.Junctions[2], second.NearestElementID);
            }
        }

        [Fact]
        public void ACustomerFileWithTheOtherDecimalSeparatorIsRefusedRatherThanReadAsThousands()
        {
            // The culture is saved before anything changes so that the finally block restores it
            // even when an assertion fails.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            using (LoadBuilderModel lb = new LoadBuilderModel())
            {
                int customer = lb.DataSet.CustomerNodeElementManager.Add();
                IEditField associated = (IEditField)lb.DataSet.CustomerNodeElementManager.DomainElementField("Demand_AssociatedElement", "Demand");
                // The customer's demand is routed through its associated-element field to the
                // second junction, x = 100.
                associated.SetValue(customer, lb.Junctions[1]);
                string file = System.IO.Path.Combine(lb.Folder, "customers.csv");
                System.IO.File.WriteAllText(file, "CUSTOMER_KEY;CONSUMPTION\n" + customer + ";1.5\n");
                CISDataImportEngine engine = new CISDataImportEngine();
                engine.InitializeMethod(file, UnitConversionManager.UnitIndex.LitersPerSecond);
                engine.InitializeProject(lb.DataSet, lb.DataSet.DomainDataSetType().DomainElementType((int)DomainElementType.CustomerNodeElementManager), associated);
                try
                {
                    // Under the invariant culture the dot is the decimal separator, so 1.5 is read
                    // as 1.5 L/s and lands on x = 100.
                    System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                    LoadBuildDemandResult result = new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond);
                    engine.Run(result);
                    Assert.Equal(new[] { 0.0, 1.5, 0, 0 }, NodeDemands(lb, result));
                    // A machine whose decimal separator is the comma and whose group separator is the dot.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                    // Under de-DE the dot is a group separator, so 1.5 would read as 15; the
                    // engine must throw instead. The same engine is rerun with a fresh result.
                    Assert.Throws<ApplicationException>(() => engine.Run(new LoadBuildDemandResult(UnitConversionManager.UnitIndex.LitersPerSecond)));
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            }
        }

        [Fact]
        public void TheLayerDialogsChoiceOpensThoseElements()
        {
            using (LoadBuilderModel lb = new LoadBuilderModel())
            using (DomainLayerSelectionDialog dialog = new DomainLayerSelectionDialog())
            {
                // Each list entry is the name AllElements builds for that element type, so the
                // pipe entry can be found by that text.
                dialog.InitializeData(new IDomainElementManager[] { lb.DataSet.IdahoJunctionElementManager, lb.DataSet.IdahoPipeElementManager });
                ListBox list = dialog.Controls.OfType<ListBox>().Single();
                list.SelectedIndex = list.Items.IndexOf(lb.AllElements(DomainElementType.IdahoPipeElementManager));
                // The selected text is the layer name the data set opens: here the three pipes, as
                // polylines.
                using (IDataLayer layer = lb.Layers.DataLayer(dialog.SelectedText))
                {
                    Assert.Equal(DomainElementShapeType.Polyline, layer.ShapeType);
                    Assert.Equal(3, layer.FeatureCount);
                }
            }
        }
    }
}
