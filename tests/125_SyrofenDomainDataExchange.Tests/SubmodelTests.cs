/*
 * Round-trips pipes through a submodel. The first test exports two of three pipes into an empty
 * model, then imports that file into a third model that already holds a pipe with the same label.
 * The second test checks that a conduit can't be exported without its end nodes, and that the
 * copied conduit's ends are the copied nodes. Both tests drive an Importer with small data-source
 * subclasses that only name a map-driver resource and a GenericDataSource.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataExchange.Submodels;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Tests;
using Syrofen.Framework.Application;
using Syrofen.NetworkBuilder.Tests;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Domain.DataExchange.Tests
{
    /// <summary>
    /// Submodels as the program writes and reads them (141's export and import): a data source of
    /// the chosen elements feeds an Importer into a fresh model, and a data source reading the
    /// submodel file feeds an Importer into an open model.
    /// </summary>
    public class SubmodelTests
    {
        [Fact]
        public void ChosenPipesGoToASubmodelAndBackIntoAnotherModelMatchedByLabel()
        {
            // Three disposable test models: the source, the submodel that the export writes into,
            // and the target that its file is imported back into.
            using (TestModel source = new TestModel())
            using (TestModel submodel = new TestModel())
            using (TestModel target = new TestModel())
            {
                int scenarioID, alternativeID;
                IDomainDataSet sourceSet = source.NewDataSet(out scenarioID, out alternativeID);
                int p1 = AddPipe(sourceSet, "P1", 0.5, 2);
                AddPipe(sourceSet, "P2", 0.2, 1);
                int p3 = AddPipe(sourceSet, "P3", 0.8, 1);

                IDictionary chosen = new Hashtable();
                // The export takes a map from element-type Id to the chosen IDs of that type, and
                // P2 is left out.
                chosen[sourceSet.DomainDataSetType().DomainElementType("Pipe").Id] = new HmIDCollection(new int[] { p1, p3 });
                IDomainDataSet submodelSet = submodel.NewDataSet(out scenarioID, out alternativeID);
                PipeDomainToSubmodel export = new PipeDomainToSubmodel(sourceSet, chosen);
                Importer exporter = new Importer(export, submodelSet, null, false);
                export.CheckForValidTopology();
                exporter.CleanUpDataSet();
                exporter.Execute();

                // Pipes gives sorted label:diameter:material strings, so this shows P1 and P3
                // copied with their values and P2 left behind.
                Assert.Equal(new[] { "P1:0.5:2", "P3:0.8:1" }, Pipes(submodelSet));
                Assert.NotEqual(0, submodelSet.ScenarioManager.ActiveScenarioID);
                // The submodel's data source is closed before the import below opens its file by
                // name.
                submodel.Source.Close();

                IDomainDataSet targetSet = target.NewDataSet(out scenarioID, out alternativeID);
                // The target already holds a P1 with diameter 0.1 and material 1. After the import
                // it reads P1:0.5:2, no second P1 appears, and the check below shows it keeps its
                // ID, so the existing pipe is updated in place.
                int existing = AddPipe(targetSet, "P1", 0.1, 1);
                PipeSubmodelToDomain import = new PipeSubmodelToDomain(targetSet);
                import.Open(submodel.FileName);
                // The finally closes the submodel file even when Execute throws.
                try
                {
                    // Casting null to IProject selects the constructor overload whose third
                    // parameter is IProject.
                    new Importer(import, targetSet, (IProject)null).Execute();
                }
                finally
                {
                    import.Close();
                }

                Assert.Equal(new[] { "P1:0.5:2", "P3:0.8:1" }, Pipes(targetSet));
                Assert.Contains(existing, targetSet.DomainElementManager("Pipe").ElementIDs().ToArray());
            }
        }

        [Fact]
        public void ASubmodelLinkTakesItsNodesInTheSubmodelAndALinkWithoutThemIsRefused()
        {
            using (SewerModel source = new SewerModel())
            using (SewerModel submodel = new SewerModel())
            {
                int manhole = source.AddNode(DomainElementType.ManholeElementManager, true);
                int outfall = source.AddNode(DomainElementType.OutfallElementManager, true);
                int conduit = source.AddConduit(manhole, outfall);

                IDictionary linkOnly = new Hashtable();
                linkOnly[(int)DomainElementType.ConduitElementManager] = new HmIDCollection(new int[] { conduit });
                // A conduit chosen without its manhole and outfall is refused with an
                // ApplicationException when topology is checked.
                Assert.Throws<ApplicationException>(() => new SewerDomainToSubmodel(source.DataSet, linkOnly).CheckForValidTopology());

                IDictionary chosen = new Hashtable();
                chosen[(int)DomainElementType.ManholeElementManager] = new HmIDCollection(new int[] { manhole });
                chosen[(int)DomainElementType.OutfallElementManager] = new HmIDCollection(new int[] { outfall });
                chosen[(int)DomainElementType.ConduitElementManager] = new HmIDCollection(new int[] { conduit });
                SewerDomainToSubmodel export = new SewerDomainToSubmodel(source.DataSet, chosen);
                // With both end nodes chosen, the same check passes.
                export.CheckForValidTopology();
                Importer exporter = new Importer(export, submodel.DataSet, null, false);
                exporter.CleanUpDataSet();
                exporter.Execute();

                IDomainDataSet copy = submodel.DataSet;
                // The copy holds one conduit, one manhole and one outfall, so index 0 of each ID
                // list picks each of them.
                int copiedConduit = copy.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs()[0];
                // Start and stop nodes are read through the Conduit fields of HMIDataSetTopology,
                // in the topology alternative that the active scenario uses.
                int topologyID = ((IScenario)copy.ScenarioManager.Element(copy.ScenarioManager.ActiveScenarioID)).AlternativeID("HMIDataSetTopology");
                IField start = copy.FieldManager.AlternativeField("HMITopologyStartNodeID", "HMIDataSetTopology", "Conduit", topologyID);
                IField stop = copy.FieldManager.AlternativeField("HMITopologyStopNodeID", "HMIDataSetTopology", "Conduit", topologyID);
                Assert.Equal(copy.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0], start.GetValue(copiedConduit));
                Assert.Equal(copy.DomainElementManager((int)DomainElementType.OutfallElementManager).ElementIDs()[0], stop.GetValue(copiedConduit));
                // The start node also equals the ID the exporter assigned to the source manhole.
                Assert.Equal(exporter.GetAssignedIDForSourceID(manhole), start.GetValue(copiedConduit));
            }
        }

        /// <summary>
        /// Adds a pipe with a label, writes its Diameter and Material fields of the Physical group
        /// through IEditField, and returns its new ID.
        /// </summary>
        private static int AddPipe(IDomainDataSet dataSet, string label, double diameter, int material)
        {
            IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
            int id = pipes.Add();
            pipes.Element(id).Label = label;
            ((IEditField)pipes.DomainElementField("Diameter", "Physical")).SetValue(id, diameter);
            ((IEditField)pipes.DomainElementField("Material", "Physical")).SetValue(id, material);
            return id;
        }

        /// <summary>
        /// Sorting makes the result independent of element ID order, so models with different IDs
        /// compare equal.
        /// </summary>
        private static string[] Pipes(IDomainDataSet dataSet)
        {
            IDomainElementManager pipes = dataSet.DomainElementManager("Pipe");
            HmIDCollection ids = pipes.ElementIDs();
            string[] found = new string[ids.Count];
            for (int i = 0; i < ids.Count; i++)
                found[i] = ((ILabeled)pipes.Element(ids[i])).Label + ":" + pipes.DomainElementField("Diameter", "Physical").GetValue(ids[i]) + ":" +
                    pipes.DomainElementField("Material", "Physical").GetValue(ids[i]);
            Array.Sort(found);
            return found;
        }

        /// <summary>
        /// Both pipe data sources name the same map-driver resource, so export and import read one
        /// mapping. Each subclass supplies only that name and a GenericDataSource.
        /// </summary>
        private sealed class PipeDomainToSubmodel : DomainToSubmodelDataSource
        {
            public PipeDomainToSubmodel(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic) : base(domainDataSet, elementTypeToIDsDic) { }
            protected override string MapDriverResourceName { get { return "PipeSubmodel.MapDriver.xml"; } }
            protected override IDataSource NewDataSource() { return new GenericDataSource(); }
        }

        private sealed class PipeSubmodelToDomain : SubmodelToDomainDataSource
        {
            public PipeSubmodelToDomain(IDomainDataSet domainDataSet) : base(domainDataSet) { }
            protected override string MapDriverResourceName { get { return "PipeSubmodel.MapDriver.xml"; } }
            protected override IDataSource NewDataSource() { return new GenericDataSource(); }
        }

        /// <summary>
        /// Same as the pipe export, but naming the sewer map driver.
        /// </summary>
        private sealed class SewerDomainToSubmodel : DomainToSubmodelDataSource
        {
            public SewerDomainToSubmodel(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic) : base(domainDataSet, elementTypeToIDsDic) { }
            protected override string MapDriverResourceName { get { return "SewerSubmodel.MapDriver.xml"; } }
            protected override IDataSource NewDataSource() { return new GenericDataSource(); }
        }
    }
}
