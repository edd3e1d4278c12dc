/*
 * Adds lookups of a field type's data set type and shared enumerated fields.
 */
namespace Syrofen.Domain
{
   public interface IFieldTypeEx
   {
      IDomainDataSetType GetDomainDataSetType();
      FieldTypeCollection GetSharedEnumeratedMemberFieldTypes();
   }
}
