/*
 * Declares a cleanup of the enumerated-member database schema for one field type.
 */
namespace Syrofen.Domain.DataObjects
{
    public interface IFieldTypeDataBrokerEx
    {
        void CleanUpEnumeratedMembersDbSchema(int fieldTypeID);
    }
}
