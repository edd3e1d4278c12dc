/*
 * Creates a temporary SQLite model database and fills it for network-builder tests. The
 * constructor creates and opens the source, adds a data set type inside a schema edit, migrates it
 * to a schema built in code, and makes it active. It then adds one data set with an active
 * scenario that gets a new alternative for each of four alternative types. AddNode and AddConduit
 * add elements and write their active flag, topology or type-specific fields through Edit, so the
 * values land in that scenario's alternatives. Dispose closes the source and deletes the file.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.NetworkBuilder.Tests
{
    /// <summary>
    /// A small sewer model in a model database file. Its data set type is brought to a made schema
    /// the way the program brings a model to its product schema, so the element types carry the
    /// ids of DomainElementType: node, directed node and link base types, manholes, outfalls,
    /// ponds, pond outlet structures, taps and conduits, with the conduits' diversion flag and the
    /// outfalls' boundary condition type.
    /// </summary>
    internal sealed class SewerModel : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps concurrent instances from sharing a database file in the
        /// temporary folder.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model183-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource source = new GenericDataSource();
        /// <summary>
        /// Tests reach the data set directly through this field, for example to hand it to a
        /// network builder.
        /// </summary>
        public readonly IDomainDataSet DataSet;

        public SewerModel()
        {
            // The connection type and file name are set before Create and Open, which use them.
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();

            // The data set type, its three standard alternative types and the migration are all
            // made inside one schema edit.
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Sewer");
            type.AddStandardAlternativeType("HmiDataSetGeometry");
            type.AddStandardAlternativeType("HMIDataSetTopology");
            type.AddStandardAlternativeType("HMIActiveTopology");
            DataSetTypeSchemaMigrationLibrary.Migrate(type, Schema(), new Syrofen.Support.User.NullProgressIndicator());
            source.EndSchemaEdit();
            // The new type becomes active only after the schema edit ends.
            source.ActiveDataSetTypeID = type.Id;

            DataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            // A new scenario is made active so that later field edits apply to it.
            int scenarioID = DataSet.ScenarioManager.Add();
            DataSet.ScenarioManager.ActiveScenarioID = scenarioID;
            // Each listed alternative type gets a fresh alternative assigned to the scenario.
            // Physical and BoundaryCondition are the alternative types that Schema defines.
            foreach (string alternativeType in new string[] { "HMIDataSetTopology", "HMIActiveTopology", "Physical", "BoundaryCondition" })
                ((IScenario)DataSet.ScenarioManager.Element(scenarioID)).AlternativeID(alternativeType, DataSet.AlternativeManager(alternativeType).Add());
        }

        public void Dispose()
        {
            source.Close();
            File.Delete(fileName);
        }

        public int AddNode(DomainElementType type, bool isActive)
        {
            // Each element manager assigns the new id, and that id is returned for use in
            // topology.
            int id = DataSet.DomainElementManager((int)type).Add();
            Edit(type, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, isActive);
            if (type == DomainElementType.OutfallElementManager)
                Edit(type, "BoundaryConditionType", "BoundaryCondition").SetValue(id, 0);
            return id;
        }

        public int AddConduit(int startNodeID, int stopNodeID)
        {
            int id = DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            // Conduits are always active. Their start and stop node ids are written into the
            // topology alternative.
            Edit(DomainElementType.ConduitElementManager, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, true);
            Edit(DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology").SetValue(id, startNodeID);
            Edit(DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology").SetValue(id, stopNodeID);
            // The diversion flag is written as false for each conduit.
            Edit(DomainElementType.ConduitElementManager, "Physical_IsDivertedLink", "Physical").SetValue(id, false);
            return id;
        }

        /// <summary>
        /// The field is found by its name and alternative type name, then cast to IEditField so
        /// values can be set.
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

            // Manholes, outfalls and pond outlet structures have Node as parent, and conduits have
            // Link. The remaining types get no parent.
            MetaDataCache.DomainElementTypeRow node = AddElementType(cache, DomainElementType.BaseNodeElementManager, "Node", DomainElementShapeType.Point, null);
            AddElementType(cache, DomainElementType.BaseDirectedNodeElementManager, "DirectedNode", DomainElementShapeType.DirectedNode, null);
            MetaDataCache.DomainElementTypeRow link = AddElementType(cache, DomainElementType.BaseLinkElementManager, "Link", DomainElementShapeType.Polyline, null);
            AddElementType(cache, DomainElementType.ManholeElementManager, "Manhole", DomainElementShapeType.Point, node);
            MetaDataCache.DomainElementTypeRow outfall = AddElementType(cache, DomainElementType.OutfallElementManager, "Outfall", DomainElementShapeType.Point, node);
            AddElementType(cache, DomainElementType.PondElementManager, "Pond", DomainElementShapeType.Point, null);
            AddElementType(cache, DomainElementType.PondOutletStructureElementManager, "PondOutletStructure", DomainElementShapeType.Point, node);
            AddElementType(cache, DomainElementType.TapNodeElementManager, "TapNode", DomainElementShapeType.ReferenceNode, null);
            MetaDataCache.DomainElementTypeRow conduit = AddElementType(cache, DomainElementType.ConduitElementManager, "Conduit", DomainElementShapeType.Polyline, link);

            // The diversion flag is a Boolean in the Physical alternative, and only conduits
            // support it.
            AddField(cache, physical, "Physical_IsDivertedLink", FieldDataType.Boolean, conduit);
            MetaDataCache.FieldTypeRow boundaryType = AddField(cache, boundary, "BoundaryConditionType", FieldDataType.Enumerated, outfall);
            // The default value "0" matches FreeOutfallType, the member with value 0 added on the
            // next line.
            boundaryType.DefaultValue = "0";
            cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("FreeOutfallType", "FreeOutfallType", "", boundaryType, 0, false, "", "");
            // The second enumeration member takes its value from
            // DomainElementBoundaryConditionTypes.BoundaryElement.
            cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("BoundaryElementType", "BoundaryElementType", "", boundaryType, (int)DomainElementBoundaryConditionTypes.BoundaryElement, false, "", "");
            return schema;
        }

        private static MetaDataCache.AlternativeTypeRow AddAlternativeType(MetaDataCache cache, AlternativeType id, string name)
        {
            MetaDataCache.AlternativeTypeRow row = cache.AlternativeType.NewAlternativeTypeRow();
            // The enum value becomes the row id, and the name is used as both name and label.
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
            row.DomainElementShapeType = shape.ToString();
            row.IsStandardType = true;
            // A null parent is stored as ParentID 0.
            row.ParentID = parent == null ? 0 : parent.DomainElementTypeID;
            cache.DomainElementType.AddDomainElementTypeRow(row);
            return row;
        }

        private static MetaDataCache.FieldTypeRow AddField(MetaDataCache cache, MetaDataCache.AlternativeTypeRow alternativeType, string name, FieldDataType type,
            MetaDataCache.DomainElementTypeRow supportingType)
        {
            // Three rows are added in order: the field type with its data type, the named element
            // field that ties it to the alternative type, and the supporting element type row for
            // that field.
            MetaDataCache.FieldTypeRow fieldType = cache.FieldType.NewFieldTypeRow();
            fieldType.FieldDataType = (int)type;
            cache.FieldType.AddFieldTypeRow(fieldType);
            MetaDataCache.DomainElementFieldTypeRow field = cache.DomainElementFieldType.AddDomainElementFieldTypeRow(fieldType, alternativeType, name);
            cache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(supportingType, field);
            // The field type row is returned so that callers can set properties on it, such as
            // DefaultValue.
            return fieldType;
        }
    }
}
