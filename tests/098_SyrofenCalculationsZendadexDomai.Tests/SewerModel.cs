/*
 * Builds a throwaway SQLite model database in the temp folder, loads a "Sewer" data set type from
 * the SewerSchema.txt resource, and creates one data set with an active scenario that holds a new
 * alternative of each of five alternative types. Tests then add elements through AddNode and
 * AddLink, which mark each one active in the topology alternative and, for links, store the start
 * and stop node IDs. Edit is the shared way to reach a field of an element type within a named
 * alternative type. Dispose closes the source and deletes the file.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Zendadex.Domain.Tests
{
    /// <summary>
    /// A made sewer model in a model database file, with the types of SewerSchema.txt: gravity
    /// manholes and outfalls, wet wells, pumps, pressure junctions, conduits and pressure pipes, in
    /// one scenario with its own alternatives.
    /// </summary>
    internal sealed class SewerModel : IDisposable
    {
        /// <summary>
        /// The GUID in the name gives every instance its own file, so repeated or parallel tests
        /// never open the same database.
        /// </summary>
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model098-" + Guid.NewGuid().ToString("N") + ".sqlite");
        private readonly GenericDataSource source = new GenericDataSource();
        public readonly IDomainDataSet DataSet;

        public SewerModel()
        {
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            // The schema edits sit between BeginSchemaEdit and EndSchemaEdit, after the file has
            // been created and opened; the data set type is made active only once it exists.
            source.BeginSchemaEdit();
            IDomainDataSetType type = source.AddDomainDataSetType("Sewer");
            DomainDataSetTypeSchema.AddTypes(type, typeof(SewerModel).Assembly, "SewerSchema.txt", null);
            source.EndSchemaEdit();
            source.ActiveDataSetTypeID = type.Id;

            DataSet = source.DomainDataSetManager.AddDomainDataSet(type.Id, "Model");
            int scenarioID = DataSet.ScenarioManager.Add();
            DataSet.ScenarioManager.ActiveScenarioID = scenarioID;
            IScenario scenario = (IScenario)DataSet.ScenarioManager.Element(scenarioID);
            // Each alternative type gets its own new alternative, assigned to the scenario, so
            // that field lookups by alternative type name in Edit resolve within this scenario.
            foreach (string alternativeType in new[] { "HmiDataSetGeometry", "HMIDataSetTopology", "HMIActiveTopology", "Physical", "BoundaryCondition" })
                scenario.AlternativeID(alternativeType, DataSet.AlternativeManager(alternativeType).Add());
        }

        public void Dispose()
        {
            source.Close();
            File.Delete(fileName);
        }

        /// <summary>
        /// Adds an element of the given type and sets its active flag in the active-topology
        /// alternative to true; the new id is returned.
        /// </summary>
        public int AddNode(DomainElementType type)
        {
            int id = DataSet.DomainElementManager((int)type).Add();
            Edit(type, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, true);
            return id;
        }

        public int AddLink(DomainElementType type, int startNodeID, int stopNodeID)
        {
            int id = DataSet.DomainElementManager((int)type).Add();
            Edit(type, "HMIActiveTopologyIsActive", "HMIActiveTopology").SetValue(id, true);
            // Link endpoints go into the data set topology alternative, not the active-topology
            // one; the node IDs are stored as given and not checked here.
            Edit(type, "HMITopologyStartNodeID", "HMIDataSetTopology").SetValue(id, startNodeID);
            Edit(type, "HMITopologyStopNodeID", "HMIDataSetTopology").SetValue(id, stopNodeID);
            return id;
        }

        public IEditField Edit(DomainElementType type, string fieldName, string alternativeTypeName)
        {
            // The explicit cast throws InvalidCastException if the field found is not an
            // IEditField.
            return (IEditField)DataSet.DomainElementManager((int)type).DomainElementField(fieldName, alternativeTypeName);
        }
    }
}
