/*
 * Builds storm networks in a throwaway model file and checks that MelrevikNetworkValidator reports
 * a gravity network reaching more than one outfall. StormModel creates a SQLite model file in the
 * temp folder, defines a small schema in code through Schema and its row helpers, migrates a new
 * data set type to that schema, and opens one data set with one active scenario. AddNode and
 * AddConduit then write topology, active, physical or boundary values through Edit, so both need
 * the constructor to have run first. Dispose closes the source and deletes the file.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Melrevik.Domain.Tests
{
    public class MelrevikNetworkValidatorTests
    {
        [Fact]
        public void GravityNetworkDrainingToTwoOutfallsGivesOneError()
        {
            using (StormModel model = new StormModel())
            {
                // m1 -c1-> o1 and m2 -c2-> m1: one gravity network with one outfall.
                int m1 = model.AddNode(DomainElementType.ManholeElementManager);
                int m2 = model.AddNode(DomainElementType.ManholeElementManager);
                int o1 = model.AddNode(DomainElementType.OutfallElementManager);
                // Conduits run from their start node to their stop node, so both m2 and m1 drain
                // toward o1.
                model.AddConduit(m1, o1);
                model.AddConduit(m2, m1);

                MelrevikNetworkValidator validator = new MelrevikNetworkValidator(model.DataSet);
                // The test expects false with an empty list when the network has a single outfall,
                // and true with one notification once it has two.
                Assert.False(validator.ValidateNetwork());
                Assert.Empty(validator.UserNotificationList);

                // A second outfall below m2 joins the same network.
                int o2 = model.AddNode(DomainElementType.OutfallElementManager);
                model.AddConduit(m2, o2);

                validator = new MelrevikNetworkValidator(model.DataSet);
                Assert.True(validator.ValidateNetwork());
                IUserNotification notification = (IUserNotification)Assert.Single(validator.UserNotificationList);
                Assert.Equal(NotificationLevel.Error, notification.Level);
                Assert.Equal(MessageKeys.GravityWithMultipleOutfallsWetWells.ToString(), notification.MessageKey);
                // The test accepts any of the four elements as the one the error is attached to,
                // and expects the active scenario's id on it.
                Assert.Contains(notification.ElementId, new[] { m1, m2, o1, o2 });
                Assert.Equal(model.DataSet.ScenarioManager.ActiveScenarioID, notification.ScenarioId);
            }
        }
    }

    /// <summary>
    /// A small storm model in a model database file, its data set type brought to a made schema the
    /// way the program brings a model to its product schema (as 183's tests do): node, directed node
    /// and link base types, manholes, outfalls, ponds, pond outlet structures, taps and conduits,
    /// with the conduits' diversion flag and the outfalls' boundary condition type. 139's storm-sewer
    /// schema has no outfall type yet.
    /// </summary>
    internal sealed class StormModel : IDisposable
    {
        /// <summary>
        /// Each instance gets its own file in the temp folder, named with a GUID in N format (32
        /// hex digits, no hyphens), so models from different tests do not share a file.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model101-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource source = new GenericDataSource();
        public readonly IDomainDataSet DataSet;

        public StormModel()
        {
            // The connection type and file name are set before Create and Open, which then act on
            // the SQLite file at that path.
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();

            // The data set type, its standard alternative types and the migration to Schema all
            // happen between BeginSchemaEdit and EndSchemaEdit; the type becomes the active one
            // only after the edit ends.
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Storm");
            type.AddStandardAlternativeType("HmiDataSetGeometry");
            type.AddStandardAlternativeType("HMIDataSetTopology");
            type.AddStandardAlternativeType("HMIActiveTopology");
            DataSetTypeSchemaMigrationLibrary.Migrate(type, Schema(), new NullProgressIndicator());
            source.EndSchemaEdit();
            source.ActiveDataSetTypeID = type.Id;

            DataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            // One scenario is added and made active; the notifications the test checks are
            // expected to carry this id.
            int scenarioID = DataSet.ScenarioManager.Add();
            DataSet.ScenarioManager.ActiveScenarioID = scenarioID;
            // Each of these four alternative types gets a new alternative assigned to the
            // scenario; they are the alternative types whose fields AddNode and AddConduit write.
            foreach (string alternativeType in new string[] { "HMIDataSetTopology", "HMIActiveTopology", "Physical", "BoundaryCondition" })
                ((IScenario)DataSet.ScenarioManager.Element(scenarioID)).AlternativeID(alternativeType, DataSet.AlternativeManager(alternativeType).Add());
        }

        public void Dispose()
        {
            // The source is closed before the file it was opened on is deleted.
            source.Close();
            File.Delete(fileName);
        }

        /// <summary>
        /// Adds an element of the given type and marks it active. An outfall also gets boundary
        /// condition type 0, the FreeOutfallType member that Schema defines.
        /// </summary>
        public int AddNode(DomainElementType type)
        {
            int id = DataSet.DomainElementManager((int)type).Add();
            Edit(type, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, true);
            if (type == DomainElementType.OutfallElementManager)
                Edit(type, "BoundaryConditionType", "BoundaryCondition").SetValue(id, 0);
            return id;
        }

        /// <summary>
        /// The two node ids are stored as given, with no check here that they exist. The diversion
        /// flag is always written as false.
        /// </summary>
        public int AddConduit(int startNodeID, int stopNodeID)
        {
            int id = DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            Edit(DomainElementType.ConduitElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, true);
            Edit(DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology").SetValue(id, startNodeID);
            Edit(DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology").SetValue(id, stopNodeID);
            Edit(DomainElementType.ConduitElementManager, "Physical_IsDivertedLink", "Physical").SetValue(id, false);
            return id;
        }

        /// <summary>
        /// Looks up the named field of the element type within the named alternative type and casts
        /// it to IEditField, so callers can call SetValue on it.
        /// </summary>
        private IEditField Edit(DomainElementType type, string fieldName, string alternativeTypeName)
        {
            return (IEditField)DataSet.DomainElementManager((int)type).DomainElementField(fieldName, alternativeTypeName);
        }

        private static SchemaVersion Schema()
        {
            SchemaVersion schema = new SchemaVersion(1, 0, 0, 0);
            MetaDataCache cache = schema.MetaDataCache;

            MetaDataCache.AlternativeTypeRow physical = AddAlternativeType(cache, AlternativeType.PhysicalAlternative, "Physical");
            MetaDataCache.AlternativeTypeRow boundary = AddAlternativeType(cache, AlternativeType.BoundaryConditionAlternative, "BoundaryCondition");

            MetaDataCache.DomainElementTypeRow node = AddElementType(cache, DomainElementType.BaseNodeElementManager, "Node", DomainElementShapeType.Point, null);
            AddElementType(cache, DomainElementType.BaseDirectedNodeElementManager, "DirectedNode", DomainElementShapeType.DirectedNode, null);
            MetaDataCache.DomainElementTypeRow link = AddElementType(cache, DomainElementType.BaseLinkElementManager, "Link", DomainElementShapeType.Polyline, null);
            AddElementType(cache, DomainElementType.ManholeElementManager, "Manhole", DomainElementShapeType.Point, node);
            MetaDataCache.DomainElementTypeRow outfall = AddElementType(cache, DomainElementType.OutfallElementManager, "Outfall", DomainElementShapeType.Point, node);
            AddElementType(cache, DomainElementType.PondElementManager, "Pond", DomainElementShapeType.Point, null);
            AddElementType(cache, DomainElementType.PondOutletStructureElementManager, "PondOutletStructure", DomainElementShapeType.Point, node);
            AddElementType(cache, DomainElementType.TapNodeElementManager, "TapNode", DomainElementShapeType.ReferenceNode, null);
            MetaDataCache.DomainElementTypeRow conduit = AddElementType(cache, DomainElementType.ConduitElementManager, "Conduit", DomainElementShapeType.Polyline, link);

            AddField(cache, physical, "Physical_IsDivertedLink", FieldDataType.Boolean, conduit);
            MetaDataCache.FieldTypeRow boundaryType = AddField(cache, boundary, "BoundaryConditionType", FieldDataType.Enumerated, outfall);
            boundaryType.DefaultValue = "0";
            cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("FreeOutfallType", "FreeOutfallType", "", boundaryType, 0, false, "", "");
            cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("BoundaryElementType", "BoundaryElementType", "", boundaryType, (int)DomainElementBoundaryConditionTypes.BoundaryElement, false, "", "");
            return schema;
        }

        private static MetaDataCache.AlternativeTypeRow AddAlternativeType(MetaDataCache cache, AlternativeType id, string name)
        {
            MetaDataCache.AlternativeTypeRow row = cache.AlternativeType.NewAlternativeTypeRow();
            row.AlternativeTypeID = (int)id;
            row.Name = name;
            row.Label = name;
            cache.AlternativeType.AddAlternativeTypeRow(row);
            return row;
        }

        private static MetaDataCache.DomainElementTypeRow AddElementType(MetaDataCache cache, DomainElementType id, string name, DomainElementShapeType shape,
            MetaDataCache.DomainElementTypeRow parent)
        {
            MetaDataCache.DomainElementTypeRow row = cache.DomainElementType.NewDomainElementTypeRow();
            row.DomainElementTypeID = (int)id;
            row.Name = name;
            row.Label = name;
            row.Notes = "";
            // The shape is stored as the enum member's name, not its number.
            row.DomainElementShapeType = shape.ToString();
            row.IsStandardType = true;
            // Types with no parent get ParentID 0.
            row.ParentID = parent == null ? 0 : parent.DomainElementTypeID;
            cache.DomainElementType.AddDomainElementTypeRow(row);
            return row;
        }

        /// <summary>
        /// Adds a field type row with the data type, then an element field row tying that field
        /// type to the alternative type and name, then a row stating which element type supports
        /// the field. The field type row is returned so that callers such as Schema can set its
        /// default and attach enumerated members to it.
        /// </summary>
        private static MetaDataCache.FieldTypeRow AddField(MetaDataCache cache, MetaDataCache.AlternativeTypeRow alternativeType, string name, FieldDataType type,
            MetaDataCache.DomainElementTypeRow supportingType)
        {
            MetaDataCache.FieldTypeRow fieldType = cache.FieldType.NewFieldTypeRow();
            fieldType.FieldDataType = (int)type;
            cache.FieldType.AddFieldTypeRow(fieldType);
            MetaDataCache.DomainElementFieldTypeRow field = cache.DomainElementFieldType.AddDomainElementFieldTypeRow(fieldType, alternativeType, name);
            cache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(supportingType, field);
            return fieldType;
        }
    }
}
