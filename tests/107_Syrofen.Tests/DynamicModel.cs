/*
 * Creates a dynamic model's SQLite file through IxsalioDataSource in a temp folder unique to the
 * instance. It also gives tests static helpers that add labelled active elements and set a field
 * by alternative and field name. Create must run before Source is used. Dispose closes an open
 * source before deleting the folder.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;

namespace Syrofen.SwmmInputBuilder.Tests
{
    /// <summary>
    /// (As in 137's tests.) A dynamic model of the storm and sewer product in a SQLite file in the
    /// temp folder, made through the product's data source as the program does; lengths in feet.
    /// </summary>
    internal sealed class DynamicModel : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "107_Syrofen.Tests-" + Guid.NewGuid().ToString("N"));

        public DynamicModel()
        {
            Directory.CreateDirectory(Folder);
        }

        public DynamicDataSource Source { get; private set; }

        public DynamicDomainDataSet Create()
        {
            Source = new IxsalioDataSource();
            // Connection type and file name are set before Create. The data set type is added
            // inside a schema edit, and only then is DynamicDomainDataSet read.
            Source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            Source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(Folder, "model.sqlite"));
            Source.Create();
            Source.Open();
            Source.BeginSchemaEdit();
            Source.AddDomainDataSetType(Source.ExpectedDomainDataSetTypeName);
            Source.EndSchemaEdit();
            return Source.DynamicDomainDataSet;
        }

        public static int Add(IDomainDataSet dataSet, DomainElementType type, string label)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            manager.Element(id).Label = label;
            // Each element added here is marked active in the active-topology alternative.
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            return id;
        }

        /// <summary>
        /// Looks up the field in the given alternative of the type's manager and writes the value
        /// for one element ID.
        /// </summary>
        public static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        public void Dispose()
        {
            if (Source != null && Source.IsOpen())
                Source.Close();
            // The folder exists even if Create never ran, because the constructor made it.
            Directory.Delete(Folder, true);
        }
    }
}
