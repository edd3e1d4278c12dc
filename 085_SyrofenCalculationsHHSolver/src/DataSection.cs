namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Modeling element type and element type id of the hydrograph header that a minimum drain
    /// time run makes for a pond.
    /// </summary>
    public enum DataSection
    {
        Ponds = Syrofen.Domain.ModelingElementType.DomainElement
    }

    public enum Section13
    {
        HydrographResults = Syrofen.Domain.DomainElementType.PondElementManager
    }
}
