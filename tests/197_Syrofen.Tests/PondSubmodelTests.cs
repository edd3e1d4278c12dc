/*
 * Copies a pond and one of two outfalls from a SQLite pond model into a second model file as a
 * submodel, then imports that file into a third model and checks that only the chosen labels
 * arrive. The export runs through PondDomainToSubmodelDataSource and an Importer. Both source and
 * submodel files are closed before PondSubmodelToDomainDataSource opens the submodel file for the
 * import. All three files sit in one temporary folder that is deleted at the end.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Montana;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Storm.DataExchange.Submodels.Tests
{
    /// <summary>
    /// Pond submodels over their own map: a pond and the outfall it drains to, from a pond model
    /// (133) into a new one, and from that into a third.
    /// </summary>
    public class PondSubmodelTests
    {
        /// <summary>
        /// Creates a new SQLite file at the given path and opens it, then adds the Montana data set
        /// type inside a schema edit, so MontanaDomainDataSet can be used at once; the caller
        /// closes the returned source.
        /// </summary>
        private static MontanaDataSource NewModel(string fileName)
        {
            MontanaDataSource source = new MontanaDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            // The data set type is added only between BeginSchemaEdit and EndSchemaEdit.
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(MontanaDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source;
        }

        [Fact]
        public void APondModelsElementsGoToASubmodelAndBack()
        {
            var project = new Fake<IProject>();
            UserNotificationManager notifications = new UserNotificationManager(null, project.Object) { EventsEnabled = false };
            project.Returns("get_UserNotificationManager", notifications).Returns("get_NumericPresentationManager", new NumericPresentationManager()).Returns("get_UndoManager", new UndoManager(10));
            // The "N" format gives 32 hex digits with no hyphens, so each run works in a folder of
            // its own and runs never share model files.
            string dir = Path.Combine(Path.GetTempPath(), "197-pond-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // a holds the source elements; b receives the submodel.
            MontanaDataSource a = NewModel(Path.Combine(dir, "a.sqlite")), b = NewModel(Path.Combine(dir, "b.sqlite"));
            IDomainDataSet ds = a.MontanaDomainDataSet;
            IDomainElementManager ponds = ds.DomainElementManager((int)DomainElementType.PondElementManager);
            IDomainElementManager outfalls = ds.DomainElementManager((int)DomainElementType.OutfallElementManager);
            int p1 = ponds.Add(); ponds.Element(p1).Label = "PO-1";
            int o1 = outfalls.Add(); outfalls.Element(o1).Label = "O-1";
            // A second outfall is left unchosen, so the label check on outfalls shows that
            // unchosen elements stay behind.
            outfalls.Add(); // not chosen
            // Keys are element manager type numbers and values are the element IDs chosen of that
            // type; only ponds and outfalls are keyed here.
            IDictionary chosen = new Hashtable();
            chosen[(int)DomainElementType.PondElementManager] = new HmIDCollection(new[] { p1 });
            chosen[(int)DomainElementType.OutfallElementManager] = new HmIDCollection(new[] { o1 });
            IDomainDataSet sub = b.MontanaDomainDataSet;
            var export = new PondDomainToSubmodelDataSource(ds, chosen);
            Importer ex = new Importer(export, sub, null, false);
            // CleanUpDataSet runs on the importer before Execute, and the export source is closed
            // only after the copy has run.
            ex.CleanUpDataSet(); ex.Execute(); export.Close();
            // b is closed before its file is reopened by the import source below.
            b.Close(); a.Close();

            MontanaDataSource c = NewModel(Path.Combine(dir, "c.sqlite"));
            IDomainDataSet t = c.MontanaDomainDataSet;
            // The connection type is SQLite, matching how NewModel created b.
            var import = new PondSubmodelToDomainDataSource(t) { DomainConnectionType = ConnectionType.Sqlite };
            import.Open(Path.Combine(dir, "b.sqlite"));
            new Importer(import, t, project.Object).Execute();
            import.Close();
            // The exact sequence holds only if the target has one pond, labelled PO-1.
            Assert.Equal(new[] { "PO-1" }, t.DomainElementManager((int)DomainElementType.PondElementManager).ElementIDs().ToArray().Select(id => ((ILabeled)t.DomainElementManager((int)DomainElementType.PondElementManager).Element(id)).Label));
            // Two outfalls, or any other label, would fail this, so only O-1 may arrive.
            Assert.Equal(new[] { "O-1" }, t.DomainElementManager((int)DomainElementType.OutfallElementManager).ElementIDs().ToArray().Select(id => ((ILabeled)t.DomainElementManager((int)DomainElementType.OutfallElementManager).Element(id)).Label));
            c.Close();
            // Deletes the folder with all three model files inside.
            Directory.Delete(dir, true);
        }
    }
}
