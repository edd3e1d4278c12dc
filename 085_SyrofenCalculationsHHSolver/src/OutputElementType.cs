namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Element type id of a catchment's runoff depth results.
    /// </summary>
    public enum OutputElementType
    {
        RunoffDepth = Syrofen.Domain.DomainElementType.CatchmentElementManager
    }
}
