/*
 * Three SewerGEMS checks on small storm and sewer models built through an Ixsalio SQLite data
 * source: the conduit infiltration validation, the pump connectivity check before a run, and the
 * conduit capacity result. Each test adds nodes and conduits by writing domain fields through Set,
 * hands the data set or input wrappers to the checker, and asserts on the notifications or
 * capacities it gets back. The first test creates, opens and edits its own data source and deletes
 * its folder afterwards. The other two go through WithModel, which passes a folder prefix and a
 * schema callback to ModelInputFileTests.WithModel.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Garvivik.Validation;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Dynamic.Tests
{
    /// <summary>
    /// The SewerGEMS conduit infiltration validation, read through the SewerGEMS input data from a
    /// storm and sewer product model (made through its data source as the program makes one): a
    /// manhole draining by a conduit to an outfall, the conduit's infiltration counted by units.
    /// In such models too: a pump's check of its conduits before a run, and a conduit's capacity.
    /// </summary>
    public class SewerGEMSModelValidationTests
    {
        [Fact]
        public void ACountBasedInfiltrationWithANegativeUnitCountIsReportedForTheConduit()
        {
            // A GUID-named folder gives each run its own SQLite file, so repeated runs never find
            // an earlier model; the finally block deletes the folder with its contents.
            string folder = Path.Combine(Path.GetTempPath(), "076-swg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IxsalioDataSource source = new IxsalioDataSource();
            try
            {
                source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
                source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model.sqlite"));
                source.Create();
                source.Open();
                // Schema changes are made between BeginSchemaEdit and EndSchemaEdit, and the data
                // set is taken only after the edit ends; the infiltration schema resource from
                // this test assembly adds the fields set on the conduit below.
                source.BeginSchemaEdit();
                source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
                DomainDataSetTypeSchema.AddTypes(source.DomainDataSetType(source.ActiveDataSetTypeID), GetType().Assembly, "SewerGEMSInfiltrationSchema.txt", null);
                source.EndSchemaEdit();
                DynamicDomainDataSet dataSet = source.DynamicDomainDataSet;

                int manhole = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 101.0);
                int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 100, 100.0);
                DomainElementType conduitType = DomainElementType.ConduitElementManager;
                int conduit = dataSet.DomainElementManager((int)conduitType).Add();
                Set(dataSet, conduitType, "HmiDataSetGeometry", "HMIGeometry", conduit, new[] { new GeometryPoint(0, 0), new GeometryPoint(100, 0) });
                Set(dataSet, conduitType, "HMIActiveTopology", "HMIActiveTopologyIsActive", conduit, true);
                Set(dataSet, conduitType, "HMIDataSetTopology", "HMITopologyStartNodeID", conduit, manhole);
                Set(dataSet, conduitType, "HMIDataSetTopology", "HMITopologyStopNodeID", conduit, outfall);
                // The count-based load type is what makes the unit count matter; the rate of 0.1
                // is positive, so the single expected notification comes from the count of -2.
                Set(dataSet, conduitType, "InfiltrationAndInflow", "InfiltrationLoadType", conduit, (int)InfiltrationLoadTypeEnum.InfCountBasedType);
                Set(dataSet, conduitType, "InfiltrationAndInflow", "InfiltrationRatePerLoadingUnit", conduit, 0.1);
                Set(dataSet, conduitType, "InfiltrationAndInflow", "InfCountBasedType_InfiltrationUnitNumber", conduit, -2.0);

                IxsalioDomainNetworkElementInput networkInput = new IxsalioDomainNetworkElementInput(dataSet);
                // The validation reads the conduit through this SWGInputData for the active
                // scenario, not straight from the data set.
                SWGInputData inputData = new SWGInputData(dataSet.ScenarioManager.ActiveScenarioID, networkInput,
                    new SupportElementElementInput(dataSet), new ArrayList(), null);
                IList notifications = new ArrayList();
                // Validate adds its findings to the list it is given and returns nothing, so the
                // list is inspected afterwards.
                new ConduitInfiltrationValidation(inputData).Validate(dataSet.ScenarioManager.ActiveScenarioID, conduit, notifications, new Hashtable(), false);

                // Assert.Single fails both when nothing is reported and when more than one problem
                // is; the notification carries the offending count as its one parameter, so the
                // -2.0 set above comes back as { -2.0 }.
                IUserNotification notification = (IUserNotification)Assert.Single(notifications);
                Assert.Equal(MessageKeys.SWGInfiltrationUnitCountLessThanZero.ToString(), notification.MessageKey);
                Assert.Equal(NotificationLevel.FatalError, notification.Level);
                Assert.Equal(conduit, notification.ElementId);
                Assert.Equal(new object[] { -2.0 }, notification.Parameters);
            }
            finally
            {
                // The source is closed only if it is open, since Create or Open may have thrown
                // before it opened.
                if (source.IsOpen())
                    source.Close();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void APumpBetweenCircularConduitsPassesTheConduitCrossSectionCheck()
        {
            WithModel(dataSet =>
            {
                int manhole = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 100.0);
                int pump = AddNode(dataSet, DomainElementType.StandardPumpElementManager, 50, 100.0);
                int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 100, 101.0);
                // The pump sits between two conduits: one from the manhole into it, one from it to
                // the outfall, which lies 1 above the other two nodes.
                AddConduit(dataSet, manhole, pump, 0, 50);
                int discharge = AddConduit(dataSet, pump, outfall, 50, 100);
                // The pump's downstream link is set to the discharge conduit; the field exists on
                // directed nodes only because WithModel's schema callback adds it to their element
                // type.
                Set(dataSet, DomainElementType.BaseDirectedNodeElementManager, "HMIDataSetTopology", "HMITopologyDownstreamLinkID", pump, discharge);

                IxsalioDomainNetworkElementInput networkInput = new IxsalioDomainNetworkElementInput(dataSet);
                SupportElementElementInput supportInput = new SupportElementElementInput(dataSet);
                SWGInputData inputData = new SWGInputData(dataSet.ScenarioManager.ActiveScenarioID, networkInput, supportInput, new ArrayList(), null);
                IList notifications = new ArrayList();
                // Both conduits keep their default shape, which the test's name calls circular; an
                // empty list means the connectivity check raised nothing about them.
                new PumpValidation(networkInput, supportInput, inputData, null, new Hashtable(), null)
                    .ValidatePumpConnectivityInCalculation(pump, notifications, true, false);

                Assert.Empty(notifications);
            });
        }

        [Fact]
        public void ATriangularConduitCarriesWhatTheTrapezoidalChannelOfItsShapeCarries()
        {
            WithModel(dataSet =>
            {
                int manhole = AddNode(dataSet, DomainElementType.ManholeElementManager, 0, 101.0);
                int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, 100, 100.0);
                // Both conduits join the same manhole and outfall over the same 100 units, so only
                // their cross sections differ.
                int triangle = AddConduit(dataSet, manhole, outfall, 0, 100);
                int trapezoid = AddConduit(dataSet, manhole, outfall, 0, 100);
                DomainElementType conduit = DomainElementType.ConduitElementManager;
                // Rise 2 and span 4: the trapezoid of no base width with sides sloping 1 to 1.
                Set(dataSet, conduit, "Physical", "ConduitShape", triangle, (int)ConduitShapeEnum.TriangularChannelType);
                Set(dataSet, conduit, "Physical", "ConduitSpan", triangle, 4.0);
                Set(dataSet, conduit, "Physical", "ConduitShape", trapezoid, (int)ConduitShapeEnum.TrapezoidalConduitType);
                Set(dataSet, conduit, "Physical", "TrapezoidalChannelType_LeftSideSlope", trapezoid, 1.0);
                Set(dataSet, conduit, "Physical", "TrapezoidalChannelType_RightSideSlope", trapezoid, 1.0);
                foreach (int id in new[] { triangle, trapezoid })
                {
                    Set(dataSet, conduit, "Physical", "ConduitRise", id, 2.0);
                    // Turning on the local constraint and part-full design makes each conduit's
                    // design capacity be taken at 50 percent full.
                    Set(dataSet, conduit, "Design", "Design_SpecifyLocalConduitConstraint", id, true);
                    Set(dataSet, conduit, "Design", "Design_LocalPerformPartFullDesign", id, true);
                    Set(dataSet, conduit, "Design", "Design_LocalDesignPercentFull", id, 50.0);
                }

                CalculatedConduitCapacityResult capacity = new CalculatedConduitCapacityResult(dataSet);
                // Both capacities are computed at this one slope of 0.01, so slope cannot account
                // for any difference.
                capacity.LinkSlope = 0.01;
                int scenario = dataSet.ScenarioManager.ActiveScenarioID;
                // Compared to 9 decimal places: the triangle of rise 2 and span 4 has area 4 × 2 /
                // 2 = 4, and the trapezoid with no base width and 1 to 1 sides at depth 2 has area
                // 2 × 2 = 4 and top width 4, so the two sections are the same shape.
                Assert.Equal(capacity.FullCapacity(trapezoid, scenario), capacity.FullCapacity(triangle, scenario), 9);
                Assert.Equal(capacity.DesignCapacity(trapezoid, scenario), capacity.DesignCapacity(triangle, scenario), 9);
            });
        }

        // A storm and sewer product model made through its data source, its directed nodes (pumps)
        // given their downstream link as 145's sewer model gives it.
        private static void WithModel(Action<DynamicDomainDataSet> test)
        {
            // The final lambda receives the data source and adds the HMIDataSetTopology downstream
            // link field type to the directed node element type, which the pump test then writes.
            ModelInputFileTests.WithModel(new IxsalioDataSource(), "076-swg", (folder, dataSet) => test(dataSet), source =>
            {
                IDomainDataSetType type = source.DomainDataSetType(source.ActiveDataSetTypeID);
                type.DomainElementType((int)DomainElementType.BaseDirectedNodeElementManager).AddFieldType(
                    type.AlternativeType("HMIDataSetTopology").FieldType("HMITopologyDownstreamLinkID").Id);
            });
        }

        /// <summary>
        /// Only geometry, activity and end nodes are set here; shape, size and inverts stay at
        /// their schema defaults unless a test sets them afterwards.
        /// </summary>
        private static int AddConduit(IDomainDataSet dataSet, int start, int stop, double x1, double x2)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new[] { new GeometryPoint(x1, 0), new GeometryPoint(x2, 0) });
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            return id;
        }

        /// <summary>
        /// Each node is placed on the x axis at y 0 and given an invert, but no ground elevation.
        /// </summary>
        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, double x, double invert)
        {
            int id = dataSet.DomainElementManager((int)type).Add();
            Set(dataSet, type, "HmiDataSetGeometry", "HMIGeometry", id, new GeometryPoint(x, 0));
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            return id;
        }

        /// <summary>
        /// The field is looked up by name within the named alternative of the element type, then
        /// written for the one element id.
        /// </summary>
        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }
    }
}
