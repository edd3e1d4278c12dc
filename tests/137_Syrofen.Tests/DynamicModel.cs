/*
 * Wraps one dynamic model file for tests, for either product and either SQLite or a Jet file.
 * Create makes a source from the factory, creates and opens the file, adds the product's expected
 * data set type in a schema edit, and returns the dynamic data set. Reopen closes that source and
 * opens the same file through a fresh one. Create must come first, since Reopen uses the Source it
 * set. Set and Get reach an element field through the element's manager by alternative and field
 * name. Dispose closes an open source and removes the folder with everything in it.
 */
using System;
using System.IO;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Tests
{
    /// <summary>
    /// A dynamic model (of either product) in a SQLite file in the temp folder, made and reopened
    /// through the product's data source as the program does (or in a Jet file, a legacy model's store,
    /// through the DAO connection); lengths in metres.
    /// </summary>
    internal sealed class DynamicModel : IDisposable
    {
        /// <summary>
        /// Called for each source, because Reopen needs a new instance after the old one is closed.
        /// </summary>
        private readonly Func<DynamicDataSource> newSource;
        private readonly ConnectionType connectionType;
        /// <summary>
        /// A folder unique to this instance, so Dispose can delete it whole.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "137_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));
        public readonly string FileName;

        public DynamicModel(Func<DynamicDataSource> newSource, ConnectionType connectionType = ConnectionType.Sqlite)
        {
            this.newSource = newSource;
            this.connectionType = connectionType;
            Directory.CreateDirectory(folder);
            // Sqlite gives model.sqlite; any other connection type, such as Jet4pt0, gives
            // model.mdb.
            FileName = Path.Combine(folder, connectionType == ConnectionType.Sqlite ? "model.sqlite" : "model.mdb");
        }

        /// <summary>
        /// Null until Create runs; Reopen replaces it.
        /// </summary>
        public DynamicDataSource Source { get; private set; }

        public static DynamicModel Garvivik()
        {
            return new DynamicModel(() => new GarvivikDataSource());
        }

        public static DynamicModel Ixsalio(ConnectionType connectionType = ConnectionType.Sqlite)
        {
            return new DynamicModel(() => new IxsalioDataSource(), connectionType);
        }

        public DynamicDomainDataSet Create()
        {
            Source = NewSource();
            Source.Create();
            Source.Open();
            Source.BeginSchemaEdit();
            // Uses the name the product's own source gives as its expected data set type.
            Source.AddDomainDataSetType(Source.ExpectedDomainDataSetTypeName);
            Source.EndSchemaEdit();
            return Source.DynamicDomainDataSet;
        }

        public DynamicDomainDataSet Reopen()
        {
            Source.Close();
            Source = NewSource();
            Source.Open();
            return Source.DynamicDomainDataSet;
        }

        private DynamicDataSource NewSource()
        {
            DynamicDataSource source = newSource();
            // Both properties are set before the caller runs Create or Open.
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, connectionType);
            source.SetConnectionProperty(ConnectionProperty.FileName, FileName);
            return source;
        }

        /// <summary>
        /// The element type enum is cast to int to select the manager. The field is cast to
        /// IEditField to write it.
        /// </summary>
        public static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        public static object Get(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id)
        {
            return dataSet.DomainElementManager((int)type).DomainElementField(field, alternative).GetValue(id);
        }

        public void Dispose()
        {
            if (Source != null && Source.IsOpen())
                Source.Close();
            Directory.Delete(folder, true);
        }
    }
}
