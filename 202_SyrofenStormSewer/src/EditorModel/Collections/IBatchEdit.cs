#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.EditorModel.Collections
{
   /// <summary>
   /// Brackets a series of additions: BeginBatchEdit and EndBatchEdit are declared as a pair, and
   /// BatchAddNew takes its item as an untyped object array, which the compiler does not check for
   /// shape.
   /// </summary>
   public interface IBatchEdit
   {
      void BeginBatchEdit();
      void EndBatchEdit();
      void BatchAddNew(object[] aitemArray);
   }
}
