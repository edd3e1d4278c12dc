using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// The length result fields' form of IFieldManager.AlternativeField: the alternative and domain
    /// element types given by their standard ids, the alternative set later through
    /// ActiveAlternativeID.
    /// </summary>
    public static class FieldManagerLibrary
    {
        public static IAlternativeField AlternativeField(this IFieldManager fieldManager, string name, StandardAlternativeType alternativeType, StandardDomainElementType domainElementType)
        {
            return (IAlternativeField)fieldManager.AlternativeField(name, (int)alternativeType, (int)domainElementType);
        }
    }
}
