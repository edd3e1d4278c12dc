namespace Syrofen.Calculations.HandH.Domain
{
    /// <summary>
    /// The storm-sewer element type ids that the catchment loaders give their solver headers and notifications:
    /// a catchment and a low impact development (a LID, its element type too), given by the EPA SWMM and
    /// time-area catchment loaders; the ids are the data set's own element types.
    /// </summary>
    public static class ElementTypes
    {
        public const int Catchment = (int)Syrofen.Domain.DomainElementType.CatchmentElementManager;
        public const int LowImpactDevelopment = (int)Syrofen.Domain.DomainElementType.LIDElementManager;
        public const int LIDElementType = LowImpactDevelopment;
    }
}
