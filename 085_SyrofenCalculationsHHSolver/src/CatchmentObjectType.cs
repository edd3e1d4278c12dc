namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// Element type id of a rational catchment's results.
    /// </summary>
    public enum CatchmentObjectType
    {
        Rational = Syrofen.Domain.DomainElementType.CatchmentElementManager
    }
}
