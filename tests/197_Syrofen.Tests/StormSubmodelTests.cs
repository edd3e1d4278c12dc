/*
 * Builds a three-manhole, two-conduit storm-sewer chain, exports a conduit and its two end
 * manholes to a submodel file, then imports that file into a model that already has a manhole with
 * the same label. The fixture gives each test instance its own temporary folder and a fake
 * project, and Dispose removes the folder. The export model and the submodel are closed before the
 * target opens the submodel file. The checks cover which elements arrive and whether the conduit's
 * start node points at the target's existing manhole. They also check that the conduit's diameter
 * survives both copies.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Storm.DataExchange.Submodels.Tests
{
    /// <summary>
    /// Storm submodels through 125's Importer, as the product's submodel export and import run
    /// them: chosen elements of a storm-sewer model (139) into a new model file, and that file
    /// (opened by the generic data source) into another model.
    /// </summary>
    public class StormSubmodelTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a new GUID-named folder,
        /// which Dispose deletes.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "197-submodels-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Its getters are set up in the constructor and it is handed to the import Importer as the
        /// project.
        /// </summary>
        private readonly Fake<IProject> m_project = new Fake<IProject>();

        /// <summary>
        /// Creates the folder, then makes the fake project return a notification manager with
        /// events off, a numeric presentation manager and an undo manager.
        /// </summary>
        public StormSubmodelTests()
        {
            Directory.CreateDirectory(m_directory);
            UserNotificationManager notifications = new UserNotificationManager(null, m_project.Object) { EventsEnabled = false };
            m_project.Returns("get_UserNotificationManager", notifications)
                .Returns("get_NumericPresentationManager", new NumericPresentationManager())
                .Returns("get_UndoManager", new UndoManager(10));
        }

        /// <summary>
        /// Recursive delete removes every model file the test created.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(m_directory, true);
        }

        /// <summary>
        /// Only the file name is set here, under the test's folder, before Create and Open; the
        /// storm-sewer data set type is added inside a schema edit.
        /// </summary>
        private StormSewerDataSource NewModel(string name)
        {
            StormSewerDataSource source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, name));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source;
        }

        /// <summary>
        /// Labels matter, since the import matches a submodel element to a target element by its
        /// label.
        /// </summary>
        private static int Add(IDomainElementManager manager, string label)
        {
            int id = manager.Add();
            manager.Element(id).Label = label;
            return id;
        }

        /// <summary>
        /// Writes the conduit's start and stop node IDs into its topology fields; Connect(conduits,
        /// co1, mh1, mh2) makes CO-1 run from MH-1 to MH-2.
        /// </summary>
        private static void Connect(IDomainElementManager conduits, int conduit, int start, int stop)
        {
            ((IEditField)conduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(conduit, start);
            ((IEditField)conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(conduit, stop);
        }

        [Fact]
        public void ChosenElementsGoToASubmodelAndBackIntoAModelMatchedByLabel()
        {
            StormSewerDataSource model = NewModel("model.sqlite");
            IDomainDataSet dataSet = model.StormSewerDomainDataSet;
            IDomainElementManager manholes = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int mh1 = Add(manholes, "MH-1"), mh2 = Add(manholes, "MH-2"), mh3 = Add(manholes, "MH-3");
            int co1 = Add(conduits, "CO-1"), co2 = Add(conduits, "CO-2");
            // The chain is MH-1 to MH-2 by CO-1, then MH-2 to MH-3 by CO-2.
            Connect(conduits, co1, mh1, mh2);
            Connect(conduits, co2, mh2, mh3);
            ((IEditField)conduits.DomainElementField("ConduitDiameter", "Physical")).SetValue(co2, 0.45);
            IDictionary chosen = new Hashtable();
            // CO-2 is chosen with both its end nodes; CO-1 and MH-1 stay behind.
            chosen[(int)DomainElementType.ManholeElementManager] = new HmIDCollection(new[] { mh2, mh3 });
            chosen[(int)DomainElementType.ConduitElementManager] = new HmIDCollection(new[] { co2 });

            // The chosen elements into a new storm-sewer model file, as the submodel export does.
            StormSewerDataSource submodel = NewModel("submodel.sqlite");
            StormDomainToSubmodelDataSource export = new StormDomainToSubmodelDataSource(dataSet, chosen);
            // The topology check runs on the export source before any Importer is made over it.
            export.CheckForValidTopology();
            Importer exporter = new Importer(export, submodel.StormSewerDomainDataSet, null, false);
            exporter.CleanUpDataSet();
            exporter.Execute();
            // The export source, the submodel and the model are all closed before the submodel
            // file is opened again for the import.
            export.Close();
            submodel.Close();
            model.Close();

            // That file into another model, whose own MH-2 takes the submodel's MH-2.
            StormSewerDataSource target = NewModel("target.sqlite");
            // The finally closes the target even when an assert fails.
            try
            {
                IDomainDataSet targetSet = target.StormSewerDomainDataSet;
                IDomainElementManager targetManholes = targetSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
                // The target's own MH-2 exists before the import, and its ID is what the imported
                // conduit's start node must hold.
                int existing = Add(targetManholes, "MH-2");
                StormSubmodelToDomainDataSource import = new StormSubmodelToDomainDataSource(targetSet) { DomainConnectionType = ConnectionType.Sqlite };
                import.Open(Path.Combine(m_directory, "submodel.sqlite"));
                // The import source is closed even if Execute throws.
                try
                {
                    new Importer(import, targetSet, m_project.Object).Execute();
                }
                finally
                {
                    import.Close();
                }

                IDomainElementManager targetConduits = targetSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                // Single throws unless exactly one conduit arrived, so CO-1 must not have been
                // copied.
                int conduit = targetConduits.ElementIDs().ToArray().Single();
                Assert.Equal("CO-2", ((ILabeled)targetConduits.Element(conduit)).Label);
                // Ordering the labels makes the check independent of ID order; only two manholes
                // means the submodel's MH-2 was matched to the existing one and not added again.
                Assert.Equal(new[] { "MH-2", "MH-3" }, targetManholes.ElementIDs().ToArray().Select(id => ((ILabeled)targetManholes.Element(id)).Label).OrderBy(l => l));
                // The start node equals the existing manhole's ID, which shows the link was mapped
                // onto the target's element.
                Assert.Equal(existing, targetConduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(conduit));
                // The diameter is read as a double through IUnitizedField and compared to six
                // decimal places.
                Assert.Equal(0.45, ((IUnitizedField)targetConduits.DomainElementField("ConduitDiameter", "Physical")).GetDoubleValue(conduit), 6);
            }
            finally
            {
                target.Close();
            }
        }
    }
}
