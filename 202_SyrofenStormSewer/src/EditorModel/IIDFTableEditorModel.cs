#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewer.EditorModel
{
   /// <summary>
   /// Table editor model in which return events are added and removed as columns and durations as
   /// rows. Both add methods return an int, while each remove method takes a column or row index.
   /// </summary>
   public interface IIDFTableEditorModel : ITableEditorModel
   {  
      int AddReturnEvent(string returnEvent, Guid guid);

      int AddDuration(double duration);

      void RemoveReturnEvent(int columnIndex);

      void RemoveDuration(int rowIndex);
   }
}
