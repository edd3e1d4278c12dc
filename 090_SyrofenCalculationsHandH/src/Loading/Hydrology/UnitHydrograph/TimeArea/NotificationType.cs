namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.TimeArea
{
    /// <summary>
    /// The element kind the time-area catchment loader gives its pre-calculation messages: the catchment's, as the
    /// other catchment loaders give theirs.
    /// </summary>
    internal static class NotificationType
    {
        public const int Pre = (int)Syrofen.Domain.DomainElementType.CatchmentElementManager;
    }
}
