namespace Syrofen.StormSewer.Application.StormEvents
{
    /// <summary>
    /// The names under which the storm event form and control models, and the report sections
    /// they make, are created.
    /// </summary>
    public enum ModelNames
    {
        ChicagoStormTimeIntervalFormModel,
        FloodEstimationHandbookUKUserControlModel,
        LibraryStatusSection,
    }
}
