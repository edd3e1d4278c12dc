/*
 * Declares two field type moves between an element type and its parent element type, both taking
 * the same four IDs: a common field type, the element type, the parent and an alternative type.
 */
namespace Syrofen.Domain.DataObjects
{
    public interface IDomainElementTypeDataBrokerUpdatable
    {
        void RefactorFieldTypeUp(int commonFieldTypeID, int elementTypeID, int parentElementTypeID, int alternativeTypeID);
        void RefactorFieldTypeDown(int commonFieldTypeID, int elementTypeID, int parentElementTypeID, int alternativeTypeID);
    }
}
