namespace Syrofen.Domain
{
    /// <summary>
    /// Ids of the standard domain element types, as the callers name them: a junction-type node,
    /// a valve-type node and the water pipe.
    /// </summary>
    public enum StandardDomainElementType
    {
        YardValveJunction = (int)DomainElementType.BaseIdahoNodeElementManager,
        BasicValve = (int)DomainElementType.BaseValveElementManager,
        IdahoPipe = (int)DomainElementType.IdahoPipeElementManager
    }
}
