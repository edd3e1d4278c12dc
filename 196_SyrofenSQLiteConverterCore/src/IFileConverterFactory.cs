namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// A product's source of converters: the converter program loads one per product.
  /// </summary>
  public interface IFileConverterFactory
  {
    IFileConverter NewFileConverter(FileConversionSettings settings);
  }
}
