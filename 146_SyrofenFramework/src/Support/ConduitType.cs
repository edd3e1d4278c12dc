namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Values of a conduit's "ConduitType" field: 1 is a conduit taken from a conduit catalog (the
    /// LandXML exporter reads the same field with 1 for catalog).
    /// </summary>
    public enum ConduitType
    {
        COMPLETE_CatalogPipe = 1
    }
}
