namespace Syrofen.Domain.DataObjects.Sqlite
{
    /// <summary>
    /// Product-specific repairs of a loaded schema. Nothing in the program says which Flood
    /// Estimation Handbook metadata once needed repair, so the schema is left as loaded, as the
    /// base FixProductSpecificMetaData does.
    /// </summary>
    internal static class MetaDataCleanser
    {
        public static void FixUpFloodHandbookMetaData(SchemaVersion schemaVersion)
        {
        }
    }
}
