/*
 * Field whose enumerated members each carry a name, editable label, integer value, own fields and
 * a link back to the parent field.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IEnumeratedField : IField
   {
      IEnumeratedMember[] GetEnumeratedMembers();
   }

   public interface IEnumeratedMember
   {
      string Name { get; }
      string Label { get; set; }
      IField Field(string name);
      FieldCollection SupportedFields();
      IField ParentField { get; }
      int EnumerationValue { get; }
   }
}
