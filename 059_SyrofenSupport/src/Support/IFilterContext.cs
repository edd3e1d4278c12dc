/*
 * Holds one filter condition: field, comparison operator, value and alternative id.
 */
namespace Syrofen.Support.Support
   {
   public interface IFilterContext
      {
      IField Field {get;set;}
      ComparisonOperator ComparisonOperator {get;set;}
      object Value {get;set;}
      int AlternativeID {get;set;}
      }
   }
