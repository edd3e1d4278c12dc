namespace Syrofen.Domain
{
    /// <summary>
    /// Ids of the domain element types, under the names the callers give them.
    /// </summary>
    public enum HmiDomainElementType
    {
        JunctionType = (int)DomainElementType.IdahoJunctionElementManager,
        PipeType = (int)DomainElementType.IdahoPipeElementManager,
        CustomerNodeType = (int)DomainElementType.CustomerNodeElementManager
    }
}
