/*
 * Builds a sewer model in a new SQLite file through the Ixsalio data source, then runs one
 * flow-monitoring method through LoadBuilderSewerManager as a load-builder page would, with a
 * progress form and this class as message handler. The schema is added inside a schema edit before
 * any element is created. The data tools type, active data set and length unit are set on the load
 * builder library before the input context is built. Elements are written field by field through
 * Set, and the monitor is a one-point shapefile. ShowWarning throws, so any warning from the run
 * fails the test with its message.
 */
using System;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Sewer.Support;
using Syrofen.LoadBuilder.StormSewer.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.LoadBuilder.StormSewer.Tests
{
    /// <summary>
    /// The SewerGEMS-family products' flow monitoring distribution (172's
    /// SWRGFlowMonitoringDistribution with 170's engine, which parses the network through 076's
    /// SewerGEMS input data and network builder), on a storm and sewer product model made through
    /// its data source as the program makes one: three manholes on a line to an outfall, a monitor
    /// by the third.
    /// </summary>
    public class SWRGFlowMonitoringTests : IMessageHandler
    {
        public void ShowWarning(string message) { throw new InvalidOperationException(message); }

        [Fact]
        public void TheSewerProductsFlowMonitoringSpreadsTheMonitoredFlowOverTheManholes()
        {
            // One temporary folder holds both the SQLite file and the monitor shapefile; the
            // finally block closes the source before deleting it.
            string folder = Path.Combine(Path.GetTempPath(), "lb172swrg_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            try
            {
                // Connection type and file name must be set before Create makes the file and Open
                // connects to it.
                source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
                // The element types are read from SewerGEMSSchema.txt in this test assembly into
                // the active data set type.
                DomainDataSetTypeSchema.AddTypes(source.DomainDataSetType(source.ActiveDataSetTypeID), GetType().Assembly, "SewerGEMSSchema.txt", null);
                source.EndSchemaEdit();
                DynamicDomainDataSet dataSet = source.DynamicDomainDataSet;

                // Manholes sit at x = 0, 100 and 200 with inverts 101, 100 and 99, and the outfall
                // at x = 300 has invert 98. Each ground elevation is 3 above its invert.
                int[] manholes = Enumerable.Range(0, 3).Select(i => AddNode(dataSet, DomainElementType.ManholeElementManager, 100 * i, 101.0 - i)).ToArray();
                int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 300, 98.0);
                // Each conduit's inverts equal those of the nodes it joins, so the line falls 1 m
                // per 100 m toward the outfall.
                for (int i = 0; i < 2; i++)
                    AddConduit(dataSet, manholes[i], manholes[i + 1], 100 * i, 100 * (i + 1), 101.0 - i, 100.0 - i);
                AddConduit(dataSet, manholes[2], outfall, 200, 300, 99.0, 98.0);

                string monitors = Path.Combine(folder, "monitors.shp");
                ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
                writer.CreateDataFile(monitors, new DBFFieldInfo[] { new DBFFieldInfo("FLOW", DBFFieldType.Float) }, true, ShapeType.Point);
                writer.AddRecordBegin();
                writer.WriteFieldData(9.0, "FLOW");
                // The single 9 L/s monitor sits 5 m from the third manhole. The expected 3 L/s per
                // manhole is 9 divided over the three manholes.
                writer.WritePointGeometry(new GeometryPoint(205, 5));
                writer.AddRecordEnd();
                writer.Close();

                LoadBuilderLibrary.SetDataToolsType(typeof(StandardDataTools));
                LoadBuilderLibrary.SetActiveDomainDataSet(dataSet);
                LoadBuilderLibrary.SetDisplayLengthUnit(LengthUnit.Meters);
                using (StandardDataSet layers = new StandardDataSet())
                {
                    // DefaultValue.Mock makes the mocked application model return further mocks
                    // rather than null from members the context reads.
                    InputDataContext context = new InputDataContext(dataSet, layers, false, new Mock<IProjectApplicationModel> { DefaultValue = DefaultValue.Mock }.Object, null);
                    // Manholes are the elements that receive demand, and conduits are the links.
                    context.SetDemandDomainElementTypeIDs(new HmIDCollection(new[] { (int)DomainElementType.ManholeElementManager }),
                        new HmIDCollection(new[] { (int)DomainElementType.ConduitElementManager }));

                    // Product 2 (like 4, 9, 15 and 16) runs its flow monitoring through 170's engine.
                    LoadBuilderSewerManager manager = new LoadBuilderSewerManager(16, 2);
                    manager.ActiveLoadBuilderMethodForNewRuns = LoadBuilderMethods.FlowMonitoringDistribution;
                    // Add creates a method of the active method type. IsType checks that product 2
                    // gave the SWRG class and returns it typed.
                    SWRGFlowMonitoringDistribution method = Assert.IsType<SWRGFlowMonitoringDistribution>(manager.Elements()[manager.Add()]);
                    // The name takes the layer dialog's form: type label, backslash, then the
                    // all-elements text.
                    method.NodesLayer = "Manhole\\" + TextManager.Current["hlcdd.info.AllElements"];
                    method.NodeIDField = "ElementID";
                    method.FlowMeterLayer = monitors;
                    method.UsageField = "FLOW";
                    method.UsageFieldFlowUnit = UnitConversionManager.UnitIndex.LitersPerSecond;
                    // The progress window the load builder's pages run their methods with (167).
                    LoadBuildDemandResult result;
                    using (ProgressIndicatorForm progress = new ProgressIndicatorForm(true))
                        result = (LoadBuildDemandResult)manager.Run(method, context, this, progress);

                    // Totals every demand entry per manhole, in manhole order.
                    Assert.Equal(new[] { 3.0, 3, 3 }, manholes.Select(m => result.NodeDemandResults.Where(p => p.NodeID == m).Sum(p => p.Demand)).ToArray());
                }
            }
            finally
            {
                // The source is closed only when open, since Create or Open may have failed before
                // it was.
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Returns the new element's ID after setting its point at (x,0), its active flag, its
        /// invert and a ground elevation 3 above the invert.
        /// </summary>
        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, double x, double invert)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 3.0);
            return id;
        }

        private static void AddConduit(IDomainDataSet dataSet, int start, int stop, double startX, double stopX, double upInvert, double downInvert)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(startX, 0), new GeometryPoint(stopX, 0) });
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, 1.5);
            Set(dataSet, type, "Physical", "Physical_UpstreamInvert", id, upInvert);
            Set(dataSet, type, "Physical", "Physical_DownstreamInvert", id, downInvert);
        }

        /// <summary>
        /// Set takes the alternative before the field name, while DomainElementField takes the
        /// field name first. Every write goes through the field's IEditField.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
