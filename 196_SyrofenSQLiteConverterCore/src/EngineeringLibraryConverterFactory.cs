/*
 * Factory that always returns a new engineering-library registry converter, whatever the settings.
 */
using Syrofen.Support.User;

namespace Syrofen.SQLiteConverter.Core
{
  public class EngineeringLibraryConverterFactory : IFileConverterFactory
  {
    public const int EngineeringLibraryProduct = -1;

    public IFileConverter NewFileConverter(FileConversionSettings settings)
    {
      return new EngineeringLibraryRegistryConverter();
    }
  }
}
