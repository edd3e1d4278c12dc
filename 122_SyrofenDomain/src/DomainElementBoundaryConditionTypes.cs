namespace Syrofen.Domain
{
    /// <summary>
    /// Stored values of an outfall's or headwall's "BoundaryConditionType" field that the network
    /// builders test. A boundary element hands its links on to the element it names in
    /// "BoundaryElementType_ElementID".
    /// </summary>
    public enum DomainElementBoundaryConditionTypes
    {
        BoundaryElement = 4
    }
}
