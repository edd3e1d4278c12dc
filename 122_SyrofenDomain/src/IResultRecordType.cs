/*
 * Element type for a result record: adds, deletes and looks up its field types by name or id, and
 * reports its domain data set type.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IResultRecordType : IElementType
   {
      IFieldType AddFieldType(string name, FieldDataType type);
      void DeleteFieldType(int resultFieldTypeId);

      // Retrieve fields from this result record
      IFieldType FieldType(string name);
      IFieldType FieldType(int fieldTypeId);
      bool FieldTypeExists(string name);
      FieldTypeCollection FieldTypes();

      IDomainDataSetType DomainDataSetType { get; }
   }
}
