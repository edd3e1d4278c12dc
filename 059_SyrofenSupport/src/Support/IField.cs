using System.Collections;

namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Interface that provides read only access to a particular field.
   /// </summary>
   public interface IField
      {
      int Id {get;}
      
      string Name {get;}
      
      string Label
         {
         get;
         set;
         }
      
      string Notes
         {
         get;
         set;
         }
      
      string Category
         {
         get;
         set;
         }

      FieldDataType FieldDataType {get;}
      /// <summary>
      /// Value of this field for the element with the given id.
      /// </summary>
      object GetValue(int id);
      IDictionary GetValues();
      /// <summary>
      /// Values limited to the given ids; the parameterless overload returns all of them.
      /// </summary>
      IDictionary GetValues(HmIDCollection ids);
      }
   }
