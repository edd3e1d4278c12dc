namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    /// <summary>
    /// Written from its caller (the catalog conduit class editor control): the roughness type of a
    /// class, cast from the value of its CatalogConduitRoughnessType field, so the members stand in
    /// that field's order (139's CatalogConduitRoughnessTypeEnum: constant, the two roughness
    /// curves, then the two bank types that take a friction method).
    /// </summary>
    public enum RoughnessType
    {
        Constant,
        Flow,
        Normal,
        LogLaw,
        PowerLaw
    }
}
