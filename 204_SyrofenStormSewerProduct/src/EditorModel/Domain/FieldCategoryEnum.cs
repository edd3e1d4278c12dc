namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
    /// <summary>
    /// The alternative types (by name) the storm sewer element editor reads its fields from, as
    /// DomainElementField/EditableDomainElementField/DomVal take them.
    /// </summary>
    public static class FieldCategoryEnum
    {
        public const string Physical = "Physical";
        public const string Hydrologic = "Hydrologic";
        public const string InfiltrationAndInflow = "InfiltrationAndInflow";
    }
}
