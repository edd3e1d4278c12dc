namespace Syrofen.Support.Support
   {
   /// <summary>
   /// Extends IField to accommodate editing.
   /// </summary>
   public interface IEditField : IField
      {
      /// <summary>
      /// Sets the field value for one element id.
      /// </summary>
      void SetValue(int id,object value);
      object DefaultValue {get;}
      /// <summary>
      /// Applies an arithmetic operation or a plain Set with value across the field's values.
      /// </summary>
      void SetValues(SetValuesOperation operation,object value);
      }
   }
