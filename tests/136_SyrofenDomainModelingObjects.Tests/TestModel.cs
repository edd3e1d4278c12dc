/*
 * Builds a model database for tests in its own temp SQLite file. The constructor creates and opens
 * the file, loads the "Storm" data set type from the version 1 schema inside a schema edit, and
 * makes that type active, so a test can call NewDataSet right away. Schema builds the type
 * metadata in memory from three kinds of row: alternative fields made through AddAlternativeField,
 * support element fields, and engine and result record rows. Both helpers add a row to the cache
 * before returning it, so later rows can refer to it. Dispose closes the source and deletes the
 * file.
 */
using System;
using System.IO;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Tests
{
    /// <summary>
    /// A model database file with one data set type loaded from a small schema: a "Physical"
    /// alternative type (pipe diameter in metres, pipe material choice), a "Pipe" element type,
    /// a "Pattern" support element type, and a "NullEngine" engine with a "PipeResults" record.
    /// </summary>
    internal sealed class TestModel : IDisposable
    {
        public const string TypeName = "Storm";

        /// <summary>
        /// A new GUID per instance, so models made side by side never share a file.
        /// </summary>
        public readonly string FileName = Path.Combine(Path.GetTempPath(), "model136-" + Guid.NewGuid().ToString("N") + ".sqlite");
        public readonly GenericDataSource Source = new GenericDataSource();
        /// <summary>
        /// Set once by the constructor; tests read its Id to add data sets.
        /// </summary>
        public IDomainDataSetType DataSetType;

        public TestModel()
        {
            Source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            Source.SetConnectionProperty(ConnectionProperty.FileName, FileName);
            Source.Create();
            Source.Open();

            Source.BeginSchemaEdit();
            DataSetType = Source.AddDomainDataSetType(TypeName);
            // Version 1 of the schema leaves out the Roughness field.
            DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType(DataSetType, Schema(1));
            Source.EndSchemaEdit();
            Source.ActiveDataSetTypeID = DataSetType.Id;
        }

        /// <summary>
        /// A new data set with a base scenario, made active, using a base "Physical" alternative.
        /// </summary>
        public IDomainDataSet NewDataSet(out int baseScenarioID, out int baseAlternativeID)
        {
            // The data set starts with no scenario. The first scenario added becomes the active
            // base scenario.
            IDomainDataSet dataSet = Source.DomainDataSetManager.AddDomainDataSet(DataSetType.Id, "Model");
            baseScenarioID = dataSet.ScenarioManager.Add();
            dataSet.ScenarioManager.ActiveScenarioID = baseScenarioID;
            // The new Physical alternative is then set as the base scenario's Physical
            // alternative. Both IDs go back to the caller through the out parameters.
            baseAlternativeID = dataSet.AlternativeManager("Physical").Add();
            ((IScenario)dataSet.ScenarioManager.Element(baseScenarioID)).AlternativeID("Physical", baseAlternativeID);
            return dataSet;
        }

        public void Dispose()
        {
            Source.Close();
            // Close comes first so the file is no longer open when it is deleted.
            if (File.Exists(FileName))
                File.Delete(FileName);
        }

        /// <summary>
        /// The schema of the given version; version 2 adds a "Roughness" field to the alternative
        /// type and the pipe type.
        /// </summary>
        public static SchemaVersion Schema(int major)
        {
            // Only the major number varies; the other three parts are always 0.
            SchemaVersion schema = new SchemaVersion(major, 0, 0, 0);
            MetaDataCache cache = schema.MetaDataCache;

            MetaDataCache.AlternativeTypeRow physical = cache.AlternativeType.NewAlternativeTypeRow();
            // Type IDs come from StringLibrary.GetHashCode of the type's name rather than from a
            // counter.
            physical.AlternativeTypeID = StringLibrary.GetHashCode("Physical");
            physical.Name = "Physical";
            physical.Label = "Physical";
            cache.AlternativeType.AddAlternativeTypeRow(physical);

            MetaDataCache.DomainElementTypeRow pipe = cache.DomainElementType.NewDomainElementTypeRow();
            pipe.DomainElementTypeID = StringLibrary.GetHashCode("Pipe");
            pipe.Name = "Pipe";
            pipe.Label = "Pipe";
            pipe.DomainElementShapeType = "Polyline";
            cache.DomainElementType.AddDomainElementTypeRow(pipe);

            // Diameter is a Real field of the Physical alternative, supported on Pipe, stored in
            // metres with a default of 0.3. The default is written as a string.
            MetaDataCache.DomainElementFieldTypeRow diameter = AddAlternativeField(cache, physical, "Diameter", FieldDataType.Real, pipe);
            diameter.FieldTypeRow.StorageUnit = (int)UnitConversionManager.UnitIndex.Meters;
            diameter.FieldTypeRow.DefaultValue = "0.3";

            // The default "1" matches the Steel member's value. Steel is 1 and Concrete is 2, so a
            // new pipe starts as Steel.
            MetaDataCache.DomainElementFieldTypeRow material = AddAlternativeField(cache, physical, "Material", FieldDataType.Enumerated, pipe);
            material.FieldTypeRow.DefaultValue = "1";
            cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("Steel", "Steel", "", material.FieldTypeRow, 1, false, "", "");
            cache.EnumeratedTypeMember.AddEnumeratedTypeMemberRow("Concrete", "Concrete", "", material.FieldTypeRow, 2, false, "", "");

            // Only for major 2 and up: Schema(2) adds Roughness with default 120, and Schema(1)
            // does not.
            if (major >= 2)
                AddAlternativeField(cache, physical, "Roughness", FieldDataType.Real, pipe).FieldTypeRow.DefaultValue = "120";

            MetaDataCache.SupportElementTypeRow pattern = cache.SupportElementType.NewSupportElementTypeRow();
            pattern.SupportElementTypeID = StringLibrary.GetHashCode("Pattern");
            pattern.Name = "Pattern";
            pattern.Label = "Pattern";
            cache.SupportElementType.AddSupportElementTypeRow(pattern);
            // Multiplier belongs to the Pattern support element rather than to an alternative. Its
            // field type row is therefore added directly instead of through AddAlternativeField.
            MetaDataCache.FieldTypeRow multiplier = NewFieldType(cache, FieldDataType.Real);
            multiplier.DefaultValue = "1";
            cache.SupportElementFieldType.AddSupportElementFieldTypeRow(multiplier, pattern, "Multiplier");

            cache.NumericalEngineType.AddNumericalEngineTypeRow(1, "NullEngine", "NullEngine", "", false, "", "", "");
            cache.ResultRecordType.AddResultRecordTypeRow("PipeResults", "PipeResults", "", false);

            return schema;
        }

        /// <summary>
        /// Creates the field's type row, adds the field under the given alternative type, and
        /// records which element type carries it. The field row is returned so the caller can set
        /// its units and default through FieldTypeRow.
        /// </summary>
        private static MetaDataCache.DomainElementFieldTypeRow AddAlternativeField(MetaDataCache cache, MetaDataCache.AlternativeTypeRow alternativeType, string name, FieldDataType type,
            MetaDataCache.DomainElementTypeRow supportingType)
        {
            MetaDataCache.DomainElementFieldTypeRow field = cache.DomainElementFieldType.AddDomainElementFieldTypeRow(NewFieldType(cache, type), alternativeType, name);
            cache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(supportingType, field);
            return field;
        }

        private static MetaDataCache.FieldTypeRow NewFieldType(MetaDataCache cache, FieldDataType type)
        {
            // The data type is stored as its integer value. The row is added to the cache before
            // it is returned so that field rows can reference it.
            MetaDataCache.FieldTypeRow row = cache.FieldType.NewFieldTypeRow();
            row.FieldDataType = (int)type;
            cache.FieldType.AddFieldTypeRow(row);
            return row;
        }
    }
}
