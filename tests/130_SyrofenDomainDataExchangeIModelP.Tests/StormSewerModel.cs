/*
 * Creates an empty storm-sewer SQLite model in a fresh temporary folder and exposes its data
 * source and domain data set; Dispose closes the source and deletes the folder.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.DataExchange.IModelPlugIn.Tests
{
    /// <summary>A small storm-sewer model (139) in a folder of its own, removed afterwards.</summary>
    public sealed class StormSewerModel : IDisposable
    {
        /// <summary>
        /// The random file name gives each fixture its own folder, so two models never share a
        /// database file.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "plugin130-" + Path.GetRandomFileName());
        public readonly StormSewerDataSource Source;
        public readonly IDomainDataSet DataSet;

        public StormSewerModel()
        {
            Directory.CreateDirectory(Folder);
            Source = new StormSewerDataSource();
            Source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(Folder, "model.sqlite"));
            // The file is created and opened first, then the data set type is added inside a
            // schema edit; DataSet is read only after that edit ends.
            Source.Create();
            Source.Open();
            Source.BeginSchemaEdit();
            Source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            Source.EndSchemaEdit();
            DataSet = Source.StormSewerDomainDataSet;
        }

        public IDomainElementManager Manager(DomainElementType type)
        {
            // The enum value, cast to int, serves as the manager's ID in the data set.
            return DataSet.DomainElementManager((int)type);
        }

        public void Dispose()
        {
            if (Source.IsOpen())
                Source.Close();
            // An IOException is swallowed, so a file still locked leaves the folder behind instead
            // of failing the test during disposal.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }
}
