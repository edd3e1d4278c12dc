/*
 * Adds flex table lookups to the field manager: supported fields per domain element type, one
 * field by name, and an existence check.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Extended field manager.
   /// </summary>
   public interface IFieldManagerEx : IFieldManager
   {
      FieldCollection SupportedFlexTableFields(int domainElementTyepID, bool isPipeTwoScenarioFlexTable);
      IField FlexTableField(string name);
      bool FlexTableFieldExists(int elementTypeId, string name);
   }
}
