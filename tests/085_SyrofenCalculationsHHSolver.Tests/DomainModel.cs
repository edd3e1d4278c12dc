using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Tests
{
    /// <summary>
    /// The domain model a run is made from: a model database with one element type and a base
    /// scenario. The solver's report builder looks its elements up in it, so every element of a
    /// run is one of its elements.
    /// </summary>
    internal sealed class DomainModel : IDisposable
    {
        private readonly string m_fileName = Path.Combine(Path.GetTempPath(), "model085-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource m_source = new GenericDataSource();

        public DomainModel()
        {
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_fileName);
            m_source.Create();
            m_source.Open();

            m_source.BeginSchemaEdit();
            IDomainDataSetType dataSetType = m_source.AddDomainDataSetType("Storm");
            var schema = new SchemaVersion(1, 0, 0, 0);
            MetaDataCache.DomainElementTypeRow element = schema.MetaDataCache.DomainElementType.NewDomainElementTypeRow();
            element.DomainElementTypeID = StringLibrary.GetHashCode("Element");
            element.Name = "Element";
            element.Label = "Element";
            element.DomainElementShapeType = "Point";
            schema.MetaDataCache.DomainElementType.AddDomainElementTypeRow(element);
            DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType(dataSetType, schema);
            m_source.EndSchemaEdit();
            m_source.ActiveDataSetTypeID = dataSetType.Id;

            DataSet = m_source.DomainDataSetManager.AddDomainDataSet(dataSetType.Id, "Model");
            ScenarioID = DataSet.ScenarioManager.Add();
            DataSet.ScenarioManager.ActiveScenarioID = ScenarioID;
        }

        public IDomainDataSet DataSet { get; private set; }
        public int ScenarioID { get; private set; }

        /// <summary>A new element of the model; its id is the id of its solver element.</summary>
        public int NewElement()
        {
            return DataSet.DomainElementManager("Element").Add();
        }

        public void Dispose()
        {
            m_source.Close();
            if (File.Exists(m_fileName))
                File.Delete(m_fileName);
        }
    }
}
