/*
 * Minimal domain MDB converter that uses a generic data source for every connection type and has
 * no result file extensions. Any read of its SQLite prototype file name throws
 * NotSupportedException.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.SQLiteConverter.Core
{
  public class GenericDomainMDBConverter : DomainMDBConverterBase
  {
    public GenericDomainMDBConverter(ISubSchemaUpdaterFactory subSchemaUpdaterFactory)
      : base(subSchemaUpdaterFactory)
    {}

    protected override IDataSource NewDataSource(ConnectionType connectionType)
    {
      return new GenericDataSource();
    }

    protected override string[] GetResultFileExtensions()
    {
      return new string[0];
    }

    protected override string SqlitePrototypeFileName
    {
      get
      {
        throw new NotSupportedException();
      }
    }
  }
}
