using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Tests
{
    /// <summary>
    /// A storm-sewer model (139's data set, as 090's tests make it) on SQLite in a folder of its own.
    /// </summary>
    internal sealed class StormSewerModel : IDisposable
    {
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "100-" + Guid.NewGuid().ToString("N"), "model100.sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public StormSewerModel()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_fileName));
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            DataSet = m_source.StormSewerDomainDataSet;
        }

        public IDomainDataSet DataSet { get; private set; }

        public int ScenarioID { get { return DataSet.ScenarioManager.ActiveScenarioID; } }

        public int AddElement(DomainElementType type, string label)
        {
            IDomainElementManager manager = DataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            return id;
        }

        public int AddConduit(string label, int startNodeID, int stopNodeID)
        {
            int id = AddElement(DomainElementType.ConduitElementManager, label);
            Set(DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", id, startNodeID);
            Set(DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stopNodeID);
            return id;
        }

        public void Set(DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)DataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(Path.GetDirectoryName(m_fileName), true);
        }
    }
}
