namespace Syrofen.Domain.DomainDataSets
{
    /// <summary>
    /// Element type ids that field lookups take where no calculation type applies: NA asks for
    /// the field that all element types of the modeling element type share.
    /// </summary>
    public static class DomainDataSetCalculationType
    {
        public const int NA = 0;
    }
}
