/*
 * A field that accepts edits but discards them, reporting only the name, label and default value
 * given to its constructor.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
   public class NullEditField : NullField, IEditField
   {
      public NullEditField(string name, string label, object defaultValue)
         : base(name, label)
      {
         DefaultValue = defaultValue;
      }

      public object DefaultValue { get; }
      public void SetValue(int id, object value)
      {
         
      }

      public void SetValues(SetValuesOperation operation, object value)
      {
         
      }
   }
}
