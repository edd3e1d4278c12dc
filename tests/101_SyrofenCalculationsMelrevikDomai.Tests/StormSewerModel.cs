using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain.Tests
{
    /// <summary>
    /// A storm-sewer model (139's data set, as 090's tests make it) on SQLite in a folder of its own.
    /// </summary>
    internal sealed class StormSewerModel : IDisposable
    {
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "101-" + Guid.NewGuid().ToString("N"), "model101.sqlite");
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();
        private readonly Dictionary<int, GeometryPoint> m_points = new Dictionary<int, GeometryPoint>();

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

        /// <summary>Adds a node at a point of the plan (feet).</summary>
        public int AddNode(DomainElementType type, string label, double x, double y)
        {
            int id = AddElement(type, label);
            GeometryPoint point = new GeometryPoint(x, y);
            ((IEditField)DataSet.DomainElementManager((int)type).DomainElementField("HMIGeometry", "HmiDataSetGeometry")).SetValue(id, point);
            m_points[id] = point;
            return id;
        }

        /// <summary>Adds a conduit drawn straight between its two nodes.</summary>
        public int AddConduit(string label, int startNodeID, int stopNodeID)
        {
            int id = AddElement(DomainElementType.ConduitElementManager, label);
            ((IEditField)DataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("HMIGeometry", "HmiDataSetGeometry"))
                .SetValue(id, new GeometryPoint[] { m_points[startNodeID], m_points[stopNodeID] });
            Set(DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", id, startNodeID);
            Set(DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stopNodeID);
            return id;
        }

        public void Set(DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)DataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        /// <summary>Sets a calculation option of the scenario's storm-sewer engine (IxsalioProductEngine).</summary>
        public void SetCalculationOption(string field, object value)
        {
            IScenario scenario = (IScenario)DataSet.ScenarioManager.Element(ScenarioID);
            int optionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
            ICalculationOptions options = (ICalculationOptions)DataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").Element(optionsID);
            ((IEditField)options.CalculationOptionsField(field)).SetValue(optionsID, value);
        }

        /// <summary>
        /// The HEC-22 benching factors and the elevation tolerance of the GVF options, which the storm engine
        /// requires above zero, set as a user enters them (0.001 ft tolerance; the factors 1, i.e. unscaled losses).
        /// </summary>
        public void SetGvfOptions()
        {
            SetCalculationOption("GVFEngine_ElevationEqualWithin", 0.001);
            foreach (string bench in new[] { "Flat", "Depressed", "HalfBench", "FullBench", "ImprovedBench" })
            {
                SetCalculationOption("GVFEngine_" + bench + "Submerged", 1.0);
                SetCalculationOption("GVFEngine_" + bench + "Unsubmerged", 1.0);
            }
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(Path.GetDirectoryName(m_fileName), true);
        }
    }
}
