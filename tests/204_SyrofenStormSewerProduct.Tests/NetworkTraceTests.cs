/*
 * Builds a small network in a temporary SQLite model: two manholes each drain through one conduit
 * into a third, which drains to an outfall. StormUpstreamSearch then starts at that third manhole.
 * The expected result is the start node plus both upstream manholes, and the two conduits entering
 * it, but neither the outfall nor the outlet conduit. RunOnModel owns the data source's lifetime:
 * it creates and fills the model, hands the data set and element ids to the test body, then closes
 * the source and deletes the folder even when an assertion throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    /// <summary>
    /// The product's network traces over the dynamic-wave network parser (StormDWNetworkHelper): the
    /// upstream trace of a storm model, made through its data source as the program makes one: two
    /// manholes draining into a third, which drains to an outfall.
    /// </summary>
    public class NetworkTraceTests
    {
        private sealed class Model
        {
            /// <summary>
            /// These are the ids returned by each manager's Add; the search results are compared
            /// against them.
            /// </summary>
            public int Upper, Side, Lower, Outfall, UpperConduit, SideConduit, OutletConduit;
        }

        [Fact]
        public void UpstreamTraceFromTheLowerManholeFindsBothUpstreamManholesAndTheirConduits()
        {
            RunOnModel(new Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDataSource(), (dataSet, model) =>
            {
                StormUpstreamSearch search = new StormUpstreamSearch(dataSet, AppModel());
                search.StartNode = model.Lower;
                search.Run();

                // The order of the search results is not part of the check, so both sides are
                // sorted before comparing.
                Assert.Equal(new[] { model.Upper, model.Side, model.Lower }.OrderBy(i => i), search.UpstreamNodes.ToArray().OrderBy(i => i));
                Assert.Equal(new[] { model.UpperConduit, model.SideConduit }.OrderBy(i => i), search.UpstreamPipes.ToArray().OrderBy(i => i));
            });
        }

        private static IDomainApplicationModel AppModel()
        {
            Mock<IDomainApplicationModel> appModel = new Mock<IDomainApplicationModel>();
            // Only NumericFormatterMap is set up, returning an empty table; the mock's other
            // members return Moq's default values.
            appModel.Setup(m => m.NumericFormatterMap).Returns(new Hashtable());
            return appModel.Object;
        }

        private static void RunOnModel(DynamicDataSource source, Action<IDomainDataSet, Model> run)
        {
            string folder = Path.Combine(Path.GetTempPath(), "204-net-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The connection type and file name are both set before Create, which makes the
                // store at that path.
                source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                // The type name is taken from the source itself, so RunOnModel works for whichever
                // DynamicDataSource it is given.
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
                source.EndSchemaEdit();
                IDomainDataSet dataSet = source.DynamicDomainDataSet;

                Model model = new Model();
                // The inverts fall toward the outfall: upper at (0,0) and 102.0, side at (100,100)
                // and 102.0, lower at (100,0) and 101.0, outfall at (200,0) and 100.0.
                model.Upper = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 0, 102.0);
                model.Side = AddNode(dataSet, DomainElementType.ManholeElementManager, 100, 100, 102.0);
                model.Lower = AddNode(dataSet, DomainElementType.ManholeElementManager, 100, 0, 101.0);
                model.Outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 200, 0, 100.0);
                // Each conduit's line runs from its start node's point to its stop node's point.
                // Its upstream and downstream inverts match those two nodes, for example 102.0 to
                // 101.0 from upper to lower.
                model.UpperConduit = AddConduit(dataSet, model.Upper, model.Lower, 0, 0, 100, 0, 102.0, 101.0);
                model.SideConduit = AddConduit(dataSet, model.Side, model.Lower, 100, 100, 100, 0, 102.0, 101.0);
                model.OutletConduit = AddConduit(dataSet, model.Lower, model.Outfall, 100, 0, 200, 0, 101.0, 100.0);
                run(dataSet, model);
            }
            finally
            {
                // The IsOpen check covers a Create or Open that threw before the source was
                // opened.
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, double x, double y, double invert)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, y));
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            // Ground is set 3.0 above invert, so the upper manhole at 102.0 gets 105.0.
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, invert + 3.0);
            return id;
        }

        private static int AddConduit(IDomainDataSet dataSet, int start, int stop, double x1, double y1, double x2, double y2, double upInvert, double downInvert)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(x1, y1), new GeometryPoint(x2, y2) });
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            // The start and stop node ids link the conduit to its nodes and give its direction,
            // from start to stop.
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, 1.5);
            Set(dataSet, type, "Physical", "Physical_UpstreamInvert", id, upInvert);
            Set(dataSet, type, "Physical", "Physical_DownstreamInvert", id, downInvert);
            return id;
        }

        /// <summary>
        /// Finds the field by name within the named alternative and writes the value through
        /// IEditField; the cast throws InvalidCastException if the field is not editable.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
