using System.Collections.Generic;

namespace Syrofen.Domain
{
   /// <summary>
   /// Settings that control how a field type is shown in the user interface.
   /// </summary>
   public interface IFieldTypeUI
   {
      /// <summary>
      /// When true, the field appears blank while it is read only.
      /// </summary>
      bool GetBlankIfReadOnly();
      /// <summary>
      /// Sets whether the field appears blank while it is read only.
      /// </summary>
      void SetBlankIfReadOnly(bool val);

      /// <summary>
      /// When true, fields that depend on this one are refreshed after its value changes.
      /// </summary>
      bool GetRefreshDependentsOnChange();
      /// <summary>
      /// Sets whether a change to this field refreshes the fields that depend on it.
      /// </summary>
      void SetRefreshDependentsOnChange(bool val);

      /// <summary>
      /// Element types that this field type is shown for.
      /// </summary>
      IList<IElementType> GetAssociatedElementTypes();
      /// <summary>
      /// Replaces the list of element types that this field type is shown for.
      /// </summary>
      void SetAssociatedElementTypes(IList<IElementType> elementTypes);

      /// <summary>
      /// Engine type names used to filter whether this field type is shown.
      /// </summary>
      IList<string> GetFilteringByNumericalEngineType();
      /// <summary>
      /// Replaces the engine type names used to filter whether this field type is shown.
      /// </summary>
      void SetFilteringByNumericalEngineType(IList<string> numericalEngineTypes);

      /// <summary>
      /// When true, the field type is not shown in prototypes.
      /// </summary>
      bool GetHideInPrototypes();
      /// <summary>
      /// Sets whether the field type is hidden in prototypes.
      /// </summary>
      void SetHideInPrototypes(bool val);

      /// <summary>
      /// True for an inferred or calculated field whose value is a member of a shared enumeration, which
      /// GetSharedEnumeratedMembers gives.
      /// </summary>
      bool IsSharedEnumeratedMemberField { get; }
      IEnumeratedTypeMember[] GetSharedEnumeratedMembers();
   }
}
