/*
 * Adds a SetValues overload that also takes a collection of filter contexts.
 */
namespace Syrofen.Support.Support
   {
   public interface ISelectableField : IEditField
      {
      void SetValues(SetValuesOperation operation,object value,FilterContextCollection filterContextCollection);
      }
   }
