namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    /// <summary>
    /// The roughness type of a class (used by the catalog conduit class editor control), cast from
    /// the value of its CatalogConduitRoughnessType field, so the members stand in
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
