using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HandH.Tests
{
    /// <summary>
    /// A pond model (as 087's tests make it) on SQLite made through 133's data source, in feet, cubic feet and seconds: a
    /// catchment whose runoff is a made hydrograph drains to a pond; a pond route may lead from the
    /// pond's outlet structure to an outfall.
    /// </summary>
    internal sealed class PondModel : IDisposable
    {
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "090-" + Guid.NewGuid().ToString("N"), "model090-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly MontanaDataSource m_source = new MontanaDataSource();

        public PondModel()
        {
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            Directory.CreateDirectory(Path.GetDirectoryName(m_fileName));
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            DataSet = m_source.MontanaDomainDataSet;

            IScenario scenario = (IScenario)DataSet.ScenarioManager.Element(DataSet.ScenarioManager.ActiveScenarioID);
            ICalculationOptionsManager options = DataSet.ScenarioManager.CalculationOptionsManager("PondPackNumericalEngine");
            int optionsID = scenario.CalculationOptionsID("PondPackNumericalEngine");
            // Output every 0.1 h over 30 h, the solver's ICPM step 0.1 h.
            SetOption(options, "PondPackNumericalEngine_OutputIncrement", optionsID, 360.0);
            SetOption(options, "PondPackNumericalEngine_ICPMTimeStep", optionsID, 360.0);
            SetOption(options, "PondPackNumericalEngine_TotalSimulationTime", optionsID, 30 * 3600.0);

            // The scenario's storm: a 10-year IDF curve (a network without unit hydrographs is
            // computed for a design frequency); the catchments here give made hydrographs, so its
            // rain is not used.
            int group = AddSupport(SupportElementType.StormEventGroup, "Storms");
            Set(SupportElementType.StormEventGroup, "StormEventGroupType", group, (int)StormEventGroupTypeEnum.IdfCurveEquationType);
            IEditField stormsField = (IEditField)DataSet.FieldManager.SupportElementField("StormEventsCollection", (int)SupportElementType.StormEventGroup);
            ICollectionFieldListManager storms = (ICollectionFieldListManager)stormsField.GetValue(group);
            storms.Add();
            string guid = Guid.NewGuid().ToString();
            ((IEditField)storms.Field("StormEventsCollection_StormIdentifier")).SetValue(0, guid);
            ((IEditField)storms.Field("StormEventsCollection_Label")).SetValue(0, "10-year");
            ((IEditField)storms.Field("StormEventsCollection_ReturnEvent")).SetValue(0, 10.0);
            ((IEditField)storms.Field("IdfCurveEquationType_CoeffA")).SetValue(0, 100.0);
            ((IEditField)storms.Field("IdfCurveEquationType_CoeffB")).SetValue(0, 10.0);
            ((IEditField)storms.Field("IdfCurveEquationType_ExponN")).SetValue(0, 0.8);
            stormsField.SetValue(group, storms);
            int rainfallRunoff = scenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
            ((IEditField)DataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative)).SetValue(rainfallRunoff, guid);
        }

        public MontanaDomainDataSet DataSet { get; private set; }

        public int ScenarioID { get { return DataSet.ScenarioManager.ActiveScenarioID; } }

        private static void SetOption(ICalculationOptionsManager options, string name, int optionsID, object value)
        {
            ((IEditField)options.CalculationOptionsField(name)).SetValue(optionsID, value);
        }

        /// <summary>Adds the types of a schema table (an embedded resource of the given assembly) to the model's data set type.</summary>
        public void AddSchema(System.Reflection.Assembly assembly, string resourceName)
        {
            m_source.BeginSchemaEdit();
            DomainDataSetTypeSchema.AddTypes(DataSet.DomainDataSetType(), assembly, resourceName, null);
            m_source.EndSchemaEdit();
        }

        /// <summary>Gives an element type a field that an alternative already has for other element types.</summary>
        public void ShareField(string alternative, string field, string elementType)
        {
            m_source.BeginSchemaEdit();
            IDomainDataSetType type = DataSet.DomainDataSetType();
            type.DomainElementType(elementType).AddFieldType(type.AlternativeType(alternative).FieldType(field).Id);
            m_source.EndSchemaEdit();
        }

        /// <summary>Adds a real field (stored in the given unit, with a default) to a collection field of an alternative.</summary>
        public void AddCollectionField(string alternative, string collection, string field, Syrofen.Support.Units.UnitConversionManager.UnitIndex unit, double defaultValue)
        {
            m_source.BeginSchemaEdit();
            IFieldType fieldType = DataSet.DomainDataSetType().AlternativeType(alternative).FieldType(collection).AddCollectionFieldType(field, FieldDataType.Real);
            fieldType.StorageUnit(unit);
            fieldType.DefaultValue(defaultValue);
            m_source.EndSchemaEdit();
        }

        public int AddElement(DomainElementType type, string label)
        {
            IDomainElementManager manager = DataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            return id;
        }

        public int AddSupport(SupportElementType type, string label)
        {
            ISupportElementManager manager = DataSet.SupportElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            return id;
        }

        public void Set(DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)DataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        public void Set(SupportElementType type, string field, int id, object value)
        {
            ((IEditField)DataSet.FieldManager.SupportElementField(field, (int)type)).SetValue(id, value);
        }

        /// <summary>Sets a link's start and stop nodes.</summary>
        public void Connect(DomainElementType type, int link, int start, int stop)
        {
            Set(type, "HMIDataSetTopology", "HMITopologyStartNodeID", link, start);
            Set(type, "HMIDataSetTopology", "HMITopologyStopNodeID", link, stop);
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            // The model and the results files written beside it, in a folder of their own.
            Directory.Delete(Path.GetDirectoryName(m_fileName), true);
        }
    }
}
