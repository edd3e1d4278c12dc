using System;
using System.IO;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water.Tests
{
    /// <summary>
    /// A new water model file on SQLite, made as the program makes one: the water data source
    /// creates the store and adds the "IdahoDataSet" data set type, which gets the water types.
    /// </summary>
    internal sealed class WaterModel : IDisposable
    {
        public readonly string FileName = Path.Combine(Path.GetTempPath(), "water138-" + Guid.NewGuid().ToString("N") + ".sqlite");
        public IdahoDataSource Source;

        public WaterModel()
        {
            Source = NewSource(FileName);
            Source.Create();
            Source.Open();
            Source.BeginSchemaEdit();
            Source.AddDomainDataSetType(Source.ExpectedDomainDataSetTypeName);
            Source.EndSchemaEdit();
        }

        public static IdahoDataSource NewSource(string fileName)
        {
            IdahoDataSource source = new IdahoDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            return source;
        }

        public void Dispose()
        {
            Source.Close();
            if (File.Exists(FileName))
                File.Delete(FileName);
        }
    }
}
