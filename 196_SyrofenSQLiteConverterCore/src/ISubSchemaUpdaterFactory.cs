namespace Syrofen.SQLiteConverter.Core
{
  /// <summary>
  /// Gives the updater of a product's sub-schema, or null; the out value tells whether a missing
  /// updater is to be reported to the user.
  /// </summary>
  public interface ISubSchemaUpdaterFactory
  {
    ISchemaUpdater NewSubSchemaUpdater(string subDomainDataSetTypeName, out bool reportIfUnhandledSubSchema);
  }
}
