/*
 * Base for converter factories, with a probe that tests whether the settings' source file opens as
 * a Jet domain data source. The probe can relocate the source first, through ConverterLibrary,
 * when the current path is not writable.
 */
namespace Syrofen.SQLiteConverter.Core
{
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Support.Library;
  using Syrofen.Support.User;

  public abstract class FileConverterFactoryBase : IFileConverterFactory
  {
    public abstract IFileConverter NewFileConverter(FileConversionSettings settings);

    protected bool IsDomainJetDataSource(FileConversionSettings settings)
    {
      // The probe can change where the source lives, so the following lines read
      // settings.SourceFileName again after this call.
      if (! FileLibrary.IsAuthorizedForWrite(settings.SourceFileName))
      {
        ConverterLibrary.CopySourceFileToWritableLocation(settings);
      }

      // Opens as plain Jet 4.0, with geospatial, database conversion and engineering-library
      // connection all off, so only the file's own format is tested.
      var domainDataSource = new GenericDataSource();
      domainDataSource.SetConnectionProperty(ConnectionProperty.FileName, settings.SourceFileName);
      domainDataSource.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
      domainDataSource.SetConnectionProperty(ConnectionProperty.IsGeospatialEnabled, false);
      domainDataSource.SetConnectionProperty(ConnectionProperty.DBConversionEnabled, false);
      domainDataSource.SetConnectionProperty(ConnectionProperty.EngineeringLibraryConnection, false);

      return domainDataSource.IsDataSource();
    }
  }
}
