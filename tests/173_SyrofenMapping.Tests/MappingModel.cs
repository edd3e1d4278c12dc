/*
 * Builds a throwaway SQLite model database for the mapping tests and deletes it again on Dispose,
 * so it belongs in a using block. The constructor creates and opens the file, then adds a
 * "Network" data set type inside a schema edit: three standard alternative types, plus the rows
 * that Schema() builds for the Physical alternative, the Junction and Pipe element types and their
 * fields. It then adds one data set and one scenario, makes that scenario active and gives it a
 * new alternative of every type. AddJunction writes each of a new junction's values through the
 * field of the alternative type that owns it.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Tests
{
    /// <summary>
    /// A model database with one network type: "Junction" nodes and "Pipe" links with the
    /// standard geometry, topology and active-topology alternatives, and a "Physical"
    /// alternative that gives pipes an integer "Zone" field and junctions a real "Elevation".
    /// </summary>
    internal sealed class MappingModel : IDisposable
    {
        /// <summary>
        /// The "N" format gives the Guid as 32 hex digits without hyphens, so every instance gets
        /// its own file in the temp folder and tests running side by side do not share a database.
        /// </summary>
        public readonly string FileName = Path.Combine(Path.GetTempPath(), "model173-" + Guid.NewGuid().ToString("N") + ".sqlite");
        public readonly GenericDataSource Source = new GenericDataSource();
        public readonly IDomainDataSet DataSet;
        public readonly int ScenarioID;
        /// <summary>
        /// Name of the numeric formatter row that Schema() adds and attaches to the Elevation field
        /// type.
        /// </summary>
        public const string ElevationFormatter = "elevation";

        public MappingModel()
        {
            Source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            Source.SetConnectionProperty(ConnectionProperty.FileName, FileName);
            // Create comes before Open: the file has to exist before the source can open it.
            Source.Create();
            Source.Open();

            // Every schema change, including the rows loaded from Schema(), sits between
            // BeginSchemaEdit and EndSchemaEdit.
            Source.BeginSchemaEdit();
            IDomainDataSetType type = Source.AddDomainDataSetType("Network");
            type.AddStandardAlternativeType("HmiDataSetGeometry");
            type.AddStandardAlternativeType("HMIDataSetTopology");
            type.AddStandardAlternativeType("HMIActiveTopology");
            DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType(type, Schema());
            Source.EndSchemaEdit();
            // The type is made active only after the schema edit has ended.
            Source.ActiveDataSetTypeID = type.Id;

            DataSet = Source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            ScenarioID = DataSet.ScenarioManager.Add();
            DataSet.ScenarioManager.ActiveScenarioID = ScenarioID;
            // The scenario gets one alternative for Physical and, in the loop below, one for each
            // standard type, so every field written by AddJunction has an alternative in the
            // active scenario.
            int alternativeID = DataSet.AlternativeManager("Physical").Add();
            ((IScenario)DataSet.ScenarioManager.Element(ScenarioID)).AlternativeID("Physical", alternativeID);
            foreach (string standard in new[] { "HmiDataSetGeometry", "HMIDataSetTopology", "HMIActiveTopology" })
                ((IScenario)DataSet.ScenarioManager.Element(ScenarioID)).AlternativeID(standard, DataSet.AlternativeManager(standard).Add());
        }

        /// <summary>
        /// A junction at (x, y) with the given elevation, active or not in the scenario's topology.
        /// </summary>
        public int AddJunction(double x, double y, double elevation, bool isActive)
        {
            // Each value goes into its own alternative type: the point into HmiDataSetGeometry,
            // the active flag into HMIActiveTopology and the elevation into Physical.
            int id = Junctions.Add();
            ((IEditField)Junctions.DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, new GeometryPoint(x, y));
            ((IEditField)Junctions.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(id, isActive);
            ((IEditField)Junctions.DomainElementField("Elevation", "Physical")).SetValue(id, elevation);
            return id;
        }

        /// <summary>
        /// Both managers are looked up by element type name on every access rather than kept.
        /// </summary>
        public IDomainElementManager Pipes { get { return DataSet.DomainElementManager("Pipe"); } }
        public IDomainElementManager Junctions { get { return DataSet.DomainElementManager("Junction"); } }

        public void Dispose()
        {
            // The source is closed before its database file is deleted.
            Source.Close();
            if (File.Exists(FileName))
                File.Delete(FileName);
        }

        private static SchemaVersion Schema()
        {
            SchemaVersion schema = new SchemaVersion(1, 0, 0, 0);
            MetaDataCache cache = schema.MetaDataCache;

            MetaDataCache.AlternativeTypeRow physical = cache.AlternativeType.NewAlternativeTypeRow();
            // The id comes from StringLibrary.GetHashCode of the name, the same way NewElementType
            // gives element types their ids.
            physical.AlternativeTypeID = StringLibrary.GetHashCode("Physical");
            physical.Name = "Physical";
            physical.Label = "Physical";
            cache.AlternativeType.AddAlternativeTypeRow(physical);

            MetaDataCache.DomainElementTypeRow junction = NewElementType(cache, "Junction", "Point");
            MetaDataCache.DomainElementTypeRow pipe = NewElementType(cache, "Pipe", "Polyline");

            MetaDataCache.FieldTypeRow zone = cache.FieldType.NewFieldTypeRow();
            zone.FieldDataType = (int)FieldDataType.Integer;
            // Defaults are stored as text even for numeric fields.
            zone.DefaultValue = "0";
            cache.FieldType.AddFieldTypeRow(zone);
            // The field type is bound to the Physical alternative type under the name "Zone"; the
            // next row makes only Pipe elements carry it.
            MetaDataCache.DomainElementFieldTypeRow zoneField = cache.DomainElementFieldType.AddDomainElementFieldTypeRow(zone, physical, "Zone");
            cache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(pipe, zoneField);

            // The returned row supplies the NumericFormatterID that the Elevation field type takes
            // below, so the formatter has to be added first.
            MetaDataCache.NumericFormatterRow elevationFormat = cache.NumericFormatter.AddNumericFormatterRow(ElevationFormatter, "Elevation", "", false);
            MetaDataCache.FieldTypeRow elevation = cache.FieldType.NewFieldTypeRow();
            elevation.FieldDataType = (int)FieldDataType.Real;
            elevation.DefaultValue = "0";
            // Elevation values are stored in feet.
            elevation.StorageUnit = (int)UnitConversionManager.UnitIndex.Feet;
            elevation.NumericFormatterID = elevationFormat.NumericFormatterID;
            cache.FieldType.AddFieldTypeRow(elevation);
            MetaDataCache.DomainElementFieldTypeRow elevationField = cache.DomainElementFieldType.AddDomainElementFieldTypeRow(elevation, physical, "Elevation");
            cache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(junction, elevationField);
            return schema;
        }

        /// <summary>
        /// Adds an element type row whose id is derived from its name and whose shape is the given
        /// string ("Point" or "Polyline" here). The row is returned so that fields can be linked to
        /// it.
        /// </summary>
        private static MetaDataCache.DomainElementTypeRow NewElementType(MetaDataCache cache, string name, string shape)
        {
            MetaDataCache.DomainElementTypeRow row = cache.DomainElementType.NewDomainElementTypeRow();
            row.DomainElementTypeID = StringLibrary.GetHashCode(name);
            row.Name = name;
            row.Label = name;
            row.DomainElementShapeType = shape;
            cache.DomainElementType.AddDomainElementTypeRow(row);
            return row;
        }
    }
}
