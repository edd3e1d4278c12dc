namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Element type ids under which pond and reach results are kept in the results file.
    /// </summary>
    public enum ModelingElementTypeId
    {
        NodesPond = Syrofen.Domain.DomainElementType.PondElementManager,
        ReachesMuskingum = Syrofen.Domain.DomainElementType.ChannelElementManager
    }
}
