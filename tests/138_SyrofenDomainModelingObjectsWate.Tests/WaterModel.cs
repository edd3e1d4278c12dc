using System;
using System.IO;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water.Tests
{
    /// <summary>
    /// A water model file on SQLite, made the way the product's prototype holds it: the
    /// "IdahoDataSet" data set type with the standard water element, support and alternative types
    /// under their fixed ids, each with the few fields the jobs use, and the EpaNet engine.
    /// </summary>
    internal sealed class WaterModel : IDisposable
    {
        public readonly string FileName = Path.Combine(Path.GetTempPath(), "water138-" + Guid.NewGuid().ToString("N") + ".sqlite");
        public IdahoDataSource Source;

        /// <summary>
        /// Makes the prototype (its types and an empty data set, with schema checks off while the
        /// types are made) and opens it as the program opens a model.
        /// </summary>
        public WaterModel()
        {
            IdahoDataSource prototype = NewSource(FileName);
            prototype.SetConnectionProperty(ConnectionProperty.EnableSchemaUpdate, false);
            prototype.Create();
            prototype.Open();
            prototype.BeginSchemaEdit();
            IDomainDataSetType type = prototype.AddDomainDataSetType("IdahoDataSet");
            BuildSchema(type);
            prototype.EndSchemaEdit();
            prototype.DomainDataSetManager.AddDomainDataSet(type.Id, "Water Model");
            prototype.Close();

            Source = NewSource(FileName);
            Source.Open();
        }

        public static IdahoDataSource NewSource(string fileName)
        {
            IdahoDataSource source = new IdahoDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            return source;
        }

        /// <summary>
        /// The water data set with a base scenario, a base alternative of each type and EpaNet calculation
        /// options, as a new model has them.
        /// </summary>
        public IdahoDomainDataSet NewDataSet()
        {
            IdahoDomainDataSet dataSet = Source.IdahoDomainDataSet;
            int scenarioID = dataSet.ScenarioManager.Add();
            dataSet.ScenarioManager.ActiveScenarioID = scenarioID;
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioID);
            foreach (IAlternativeType alternativeType in dataSet.DomainDataSetType().AlternativeTypes())
                scenario.AlternativeID(alternativeType.Id, dataSet.AlternativeManager(alternativeType.Id).Add());
            scenario.CalculationOptionsID("EpaNetEngine", dataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").Add());
            return dataSet;
        }

        public void Dispose()
        {
            Source.Close();
            if (File.Exists(FileName))
                File.Delete(FileName);
        }

        private static void BuildSchema(IDomainDataSetType type)
        {
            type.AddStandardAlternativeType("HmiDataSetGeometry");
            type.AddStandardAlternativeType("HMIDataSetTopology");
            type.AddStandardAlternativeType("HMIActiveTopology");
            IAlternativeType physical = type.AddAlternativeType("Physical");
            ((IElementTypeUpdatable)physical).SetId((int)AlternativeType.PhysicalAlternative);

            ISupportElementType pumpDefinition = type.AddSupportElementType("IdahoPumpDefinition");
            ((IElementTypeUpdatable)pumpDefinition).SetId((int)SupportElementType.IdahoPumpDefinitionElementManager);
            IFieldType definitionType = pumpDefinition.AddFieldType("PumpDefinitionType", FieldDataType.Enumerated);
            definitionType.SetEnumeratedTypeMembers(Enum.GetNames(typeof(PumpDefinitionTypeEnum)), (int[])Enum.GetValues(typeof(PumpDefinitionTypeEnum)));
            foreach (string head in new[] { "ShutoffHead", "DesignHead", "MaxOperatingHead" })
                pumpDefinition.AddFieldType(head, FieldDataType.Real).StorageUnit(UnitConversionManager.UnitIndex.Meters);
            foreach (string flow in new[] { "DesignDischarge", "MaxOperatingDischarge", "IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow" })
                pumpDefinition.AddFieldType(flow, FieldDataType.Real).StorageUnit(UnitConversionManager.UnitIndex.CubicMetersPerSecond);
            IFieldType efficiencyType = pumpDefinition.AddFieldType("PumpEfficiencyType", FieldDataType.Enumerated);
            efficiencyType.SetEnumeratedTypeMembers(Enum.GetNames(typeof(PumpEfficiencyTypeEnum)), (int[])Enum.GetValues(typeof(PumpEfficiencyTypeEnum)));
            pumpDefinition.AddFieldType("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow", FieldDataType.Boolean);
            IFieldType pumpCurve = pumpDefinition.AddFieldType("PumpCurve", FieldDataType.Collection);
            pumpCurve.AddCollectionFieldType("PumpCurve_Head", FieldDataType.Real).StorageUnit(UnitConversionManager.UnitIndex.Meters);
            pumpCurve.AddCollectionFieldType("PumpCurve_Discharge", FieldDataType.Real).StorageUnit(UnitConversionManager.UnitIndex.CubicMetersPerSecond);

            IDomainElementType node = AddElementType(type, "BaseIdahoNode", DomainElementType.BaseIdahoNodeElementManager, DomainElementShapeType.Point, 0);
            AddElementType(type, "IdahoJunction", DomainElementType.IdahoJunctionElementManager, DomainElementShapeType.Point, node.Id);
            AddElementType(type, "IdahoTank", DomainElementType.IdahoTankElementManager, DomainElementShapeType.Point, node.Id);
            AddElementType(type, "IdahoReservoir", DomainElementType.IdahoReservoirElementManager, DomainElementShapeType.Point, node.Id);
            IDomainElementType pipe = AddElementType(type, "IdahoPipe", DomainElementType.IdahoPipeElementManager, DomainElementShapeType.Polyline, 0);
            IDomainElementType basePump = AddElementType(type, "BasePump", DomainElementType.BasePump, DomainElementShapeType.DirectedNode, 0);
            AddElementType(type, "StandardPump", DomainElementType.StandardPumpElementManager, DomainElementShapeType.DirectedNode, basePump.Id);

            IFieldType elevation = physical.AddFieldType("Physical_NodeElevation", FieldDataType.Real);
            elevation.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            node.AddFieldType(elevation.Id);
            basePump.AddFieldType(elevation.Id);
            IFieldType diameter = physical.AddFieldType("Physical_PipeDiameter", FieldDataType.Real);
            diameter.StorageUnit(UnitConversionManager.UnitIndex.Meters);
            pipe.AddFieldType(diameter.Id);
            IFieldType definitionID = physical.AddFieldType("Physical_PumpDefinitionID", FieldDataType.Referenced);
            definitionID.SetReferenceElementType(pumpDefinition);
            basePump.AddFieldType(definitionID.Id);

            ISupportElementType flushingEvent = type.AddSupportElementType("FlushingEvent");
            ((IElementTypeUpdatable)flushingEvent).SetId((int)SupportElementType.FlushingEventElementManager);
            IFieldType flushingEvents = flushingEvent.AddFieldType("FlushingEventsCollection", FieldDataType.Collection);
            flushingEvents.AddCollectionFieldType("FlushingEventsCollection_ElementID", FieldDataType.Referenced).SetReferenceElementType(node);
            flushingEvents.AddCollectionFieldType("FlushingStatus", FieldDataType.Integer);
            flushingEvents.AddCollectionFieldType("FlushingElementType", FieldDataType.Integer);

            INumericalEngineType engine = type.AddNumericalEngineType("EpaNetEngine");
            engine.AddCalculationOptionsFieldType("EpaNetEngine_UseMultiPointPumpInterpolation", FieldDataType.Boolean);
            IFieldType compatibility = engine.AddCalculationOptionsFieldType("EngineCompatibility", FieldDataType.Enumerated);
            compatibility.SetEnumeratedTypeMembers(new[] { "V8iSS2", "V8iSS1", "EPANET2_12", "EPANET2_10" }, new[] { 0, 1, 2, 3 });
            IFieldType scenarioResult = type.ResultRecordType("HmiScenarioResultRecord").AddFieldType("EpaNetEngine_Balanced", FieldDataType.Boolean);
            engine.AddResultFieldType(scenarioResult.Id);
            type.SetMainNumericalEngineTypeName("EpaNetEngine");
        }

        private static IDomainElementType AddElementType(IDomainDataSetType type, string name, DomainElementType id, DomainElementShapeType shape, int parentID)
        {
            IDomainElementType elementType = type.AddDomainElementType(name, shape, parentID);
            ((IElementTypeUpdatable)elementType).SetId((int)id);
            return type.DomainElementType((int)id);
        }
    }
}
