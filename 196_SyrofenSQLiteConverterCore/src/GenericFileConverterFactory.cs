/*
 * Factory that returns a generic domain MDB converter, without a sub-schema updater factory, for
 * Jet domain sources and throws NotSupportedException for anything else.
 */
using System;

namespace Syrofen.SQLiteConverter.Core
{
  public class GenericFileConverterFactory : FileConverterFactoryBase
  {
    public override IFileConverter NewFileConverter(FileConversionSettings settings)
    {
      if (IsDomainJetDataSource(settings))
      {
        return new GenericDomainMDBConverter(null);
      }

      throw new NotSupportedException();
    }
  }
}
