/*
 * Creates a temporary SQLite model database and gives it a data set type migrated to the schema
 * built in Schema. It then adds one data set with an active scenario that holds an alternative of
 * each type the edits use. The helpers add nodes and conduits, set pump links and set the active
 * flag, each writing through Edit to a named field of an alternative type. Dispose closes the
 * source and deletes the file.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.DWNetworkParserBuilder.Tests
{
    /// <summary>
    /// A small sewer model in a model database file, brought to a made schema the way the program
    /// brings a model to its product schema: base node, directed node and link types, manholes,
    /// outfalls, wet wells, pumps and conduits (with their diversion flag), with the standard
    /// geometry, topology and active-topology alternatives.
    /// </summary>
    internal sealed class SewerModel : IDisposable
    {
        /// <summary>
        /// One file per instance, named with a new GUID in the temp folder.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model145-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource source = new GenericDataSource();
        public readonly IDomainDataSet DataSet;

        public SewerModel()
        {
            // Connection type and file name are set before the database is created and opened.
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();

            // All schema changes sit between BeginSchemaEdit and EndSchemaEdit.
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Sewer");
            // The entry at index 1, the topology type, is also where the downstream link field
            // comes from below.
            string[] standard = { "HmiDataSetGeometry", "HMIDataSetTopology", "HMIActiveTopology" };
            foreach (string alternativeType in standard)
                type.AddStandardAlternativeType(alternativeType);
            DataSetTypeSchemaMigrationLibrary.Migrate(type, Schema(), new Syrofen.Support.User.NullProgressIndicator());
            // A derived type takes no topology fields of its own: directed nodes get their
            // downstream link here.
            type.DomainElementType((int)DomainElementType.BaseDirectedNodeElementManager).AddFieldType(
                type.AlternativeType(standard[1]).FieldType("HMITopologyDownstreamLinkID").Id);
            source.EndSchemaEdit();
            // Makes the new type the active one before a data set of that type is added.
            source.ActiveDataSetTypeID = type.Id;

            DataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            // A new scenario is made active. For the three standard types and Physical, a new
            // alternative is added and assigned to it, covering every alternative type that Edit
            // is called with.
            int scenarioID = DataSet.ScenarioManager.Add();
            DataSet.ScenarioManager.ActiveScenarioID = scenarioID;
            IScenario scenario = (IScenario)DataSet.ScenarioManager.Element(scenarioID);
            foreach (string alternativeType in new[] { standard[0], standard[1], standard[2], "Physical" })
                scenario.AlternativeID(alternativeType, DataSet.AlternativeManager(alternativeType).Add());
        }

        public void Dispose()
        {
            source.Close();
            // The source is closed first, so the database file is no longer held open when it is
            // deleted.
            File.Delete(fileName);
        }

        /// <summary>
        /// Adds a node of the given type at (x, 0), marks it active and returns its id.
        /// </summary>
        public int AddNode(DomainElementType type, double x)
        {
            int id = DataSet.DomainElementManager((int)type).Add();
            Edit(type, "HMIGeometry", "HmiDataSetGeometry").SetValue(id, new GeometryPoint(x, 0));
            SetActive(type, id, true);
            return id;
        }

        /// <summary>
        /// Adds an active conduit from the start node to the stop node with the diversion flag
        /// false, and returns its id.
        /// </summary>
        public int AddConduit(int startNodeID, int stopNodeID)
        {
            int id = DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            SetActive(DomainElementType.ConduitElementManager, id, true);
            Edit(DomainElementType.ConduitElementManager, "HMITopologyStartNodeID", "HMIDataSetTopology").SetValue(id, startNodeID);
            Edit(DomainElementType.ConduitElementManager, "HMITopologyStopNodeID", "HMIDataSetTopology").SetValue(id, stopNodeID);
            Edit(DomainElementType.ConduitElementManager, "Physical_IsDivertedLink", "Physical").SetValue(id, false);
            return id;
        }

        public void SetDownstreamLink(int pumpID, int linkID)
        {
            // Written through the directed node type, where the constructor added the downstream
            // link field.
            Edit(DomainElementType.BaseDirectedNodeElementManager, "HMITopologyDownstreamLinkID", "HMIDataSetTopology").SetValue(pumpID, linkID);
        }

        public void SetActive(DomainElementType type, int id, bool isActive)
        {
            // Writes the flag that the tests clear to take elements out of the parsed network.
            Edit(type, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, isActive);
        }

        private IEditField Edit(DomainElementType type, string fieldName, string alternativeTypeName)
        {
            // The lookup takes both the field name and its alternative type, and the cast lets
            // callers set values.
            return (IEditField)DataSet.DomainElementManager((int)type).DomainElementField(fieldName, alternativeTypeName);
        }

        /// <summary>
        /// Element types as (type, name, shape, parent) rows; the physical alternative holds the
        /// conduits' diversion flag.
        /// </summary>
        private static SchemaVersion Schema()
        {
            SchemaVersion schema = new SchemaVersion(1, 0, 0, 0);
            MetaDataCache cache = schema.MetaDataCache;
            // Each row holds type id, name, shape and parent type; the two root types have 0 as
            // parent.
            object[,] types =
            {
                { DomainElementType.BaseNodeElementManager, "BaseNode", DomainElementShapeType.Point, 0 },
                { DomainElementType.BaseDirectedNodeElementManager, "DirectedNode", DomainElementShapeType.DirectedNode, DomainElementType.BaseNodeElementManager },
                { DomainElementType.BaseLinkElementManager, "Link", DomainElementShapeType.Polyline, 0 },
                { DomainElementType.ManholeElementManager, "Manhole", DomainElementShapeType.Point, DomainElementType.BaseNodeElementManager },
                { DomainElementType.OutfallElementManager, "Outfall", DomainElementShapeType.Point, DomainElementType.BaseNodeElementManager },
                { DomainElementType.WetWellElementManager, "WetWell", DomainElementShapeType.Point, DomainElementType.BaseNodeElementManager },
                { DomainElementType.PumpElementManager, "Pump", DomainElementShapeType.DirectedNode, DomainElementType.BaseDirectedNodeElementManager },
                { DomainElementType.ConduitElementManager, "Conduit", DomainElementShapeType.Polyline, DomainElementType.BaseLinkElementManager },
            };
            for (int i = 0; i < types.GetLength(0); i++)
            {
                MetaDataCache.DomainElementTypeRow row = cache.DomainElementType.NewDomainElementTypeRow();
                row.DomainElementTypeID = (int)types[i, 0];
                // Name and label both come from the second column.
                row.Name = row.Label = (string)types[i, 1];
                row.Notes = "";
                // The shape is stored as the enum's name.
                row.DomainElementShapeType = types[i, 2].ToString();
                row.IsStandardType = true;
                // Convert.ToInt32 accepts either the plain 0 or a DomainElementType in the parent
                // column.
                row.ParentID = Convert.ToInt32(types[i, 3]);
                cache.DomainElementType.AddDomainElementTypeRow(row);
            }

            // Physical alternative type with one boolean field, Physical_IsDivertedLink, supported
            // only on the conduit type.
            MetaDataCache.AlternativeTypeRow physical = cache.AlternativeType.NewAlternativeTypeRow();
            physical.AlternativeTypeID = (int)AlternativeType.PhysicalAlternative;
            physical.Name = physical.Label = "Physical";
            cache.AlternativeType.AddAlternativeTypeRow(physical);
            MetaDataCache.FieldTypeRow fieldType = cache.FieldType.NewFieldTypeRow();
            fieldType.FieldDataType = (int)FieldDataType.Boolean;
            cache.FieldType.AddFieldTypeRow(fieldType);
            MetaDataCache.DomainElementFieldTypeRow field = cache.DomainElementFieldType.AddDomainElementFieldTypeRow(fieldType, physical, "Physical_IsDivertedLink");
            // Links the field to the conduit type row, found by its id.
            cache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(cache.DomainElementType.FindByDomainElementTypeID((int)DomainElementType.ConduitElementManager), field);
            return schema;
        }
    }
}
