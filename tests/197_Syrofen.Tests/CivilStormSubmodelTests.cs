/*
 * Builds model a with a manhole, an outfall and a conduit whose topology fields join them. It
 * exports those three IDs into model b through the domain-to-submodel data source, then closes a
 * and b. It then imports b.sqlite into model c through the submodel-to-domain data source. Element
 * IDs need not match from one model to the next, so the check follows the conduit's stop node in c
 * and compares its label.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Xunit;
using Syrofen.Mapping.Tests;
using Syrofen.Framework.Manager;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.Storm.DataExchange.Submodels.Tests
{
    /// <summary>
    /// CivilStorm submodels over their own map: a manhole, an outfall and the conduit between them
    /// from a dynamic storm model (137) into a new one, and from that into a third.
    /// </summary>
    public class CivilStormSubmodelTests
    {
        [Fact]
        public void ADynamicModelsElementsGoToASubmodelAndBack()
        {
            // The fake project answers only these three getters. The second Importer is given
            // project.Object, and notification events are turned off.
            var project = new Fake<IProject>();
            UserNotificationManager notifications = new UserNotificationManager(null, project.Object) { EventsEnabled = false };
            project.Returns("get_UserNotificationManager", notifications).Returns("get_NumericPresentationManager", new NumericPresentationManager()).Returns("get_UndoManager", new UndoManager(10));
            string dir = Path.Combine(Path.GetTempPath(), "197-tmp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            DynamicModel a = new DynamicModel(dir, "a.sqlite"), b = new DynamicModel(dir, "b.sqlite"), c = new DynamicModel(dir, "c.sqlite");
            IDomainDataSet ds = a.Create();
            IDomainElementManager mh = ds.DomainElementManager((int)DomainElementType.ManholeElementManager);
            IDomainElementManager of = ds.DomainElementManager((int)DomainElementType.OutfallElementManager);
            IDomainElementManager co = ds.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int m1 = mh.Add(); mh.Element(m1).Label = "MH-1";
            int o1 = of.Add(); of.Element(o1).Label = "O-1";
            int c1 = co.Add(); co.Element(c1).Label = "CO-1";
            ((IEditField)co.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(c1, m1);
            ((IEditField)co.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(c1, o1);
            // Maps each element-manager type ID to the IDs to export. Both ends of the conduit are
            // chosen along with it.
            IDictionary chosen = new Hashtable();
            chosen[(int)DomainElementType.ManholeElementManager] = new HmIDCollection(new[] { m1 });
            chosen[(int)DomainElementType.OutfallElementManager] = new HmIDCollection(new[] { o1 });
            chosen[(int)DomainElementType.ConduitElementManager] = new HmIDCollection(new[] { c1 });
            IDomainDataSet sub = b.Create();
            var export = new CivilStormDomainToSubmodelDataSource(ds, chosen);
            Importer ex = new Importer(export, sub, null, false);
            // CleanUpDataSet runs before Execute. Model b is disposed here, before its file is
            // opened again as the import source below.
            ex.CleanUpDataSet(); ex.Execute(); export.Close(); b.Dispose(); a.Dispose();
            IDomainDataSet t = c.Create();
            var import = new CivilStormSubmodelToDomainDataSource(t) { DomainConnectionType = ConnectionType.Sqlite };
            import.Open(Path.Combine(dir, "b.sqlite"));
            new Importer(import, t, project.Object).Execute();
            import.Close();
            IDomainElementManager tc = t.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // Single throws unless exactly one conduit reached model c. Its stop-node value is an
            // ID in c's own outfall manager.
            int id = tc.ElementIDs().ToArray().Single();
            object stop = tc.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(id);
            Assert.Equal("O-1", ((ILabeled)t.DomainElementManager((int)DomainElementType.OutfallElementManager).Element((int)stop)).Label);
            c.Dispose();
            Directory.Delete(dir, true);
        }
    }
}
