#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;
using Syrofen.Support.Units;
using Syrofen.Support.User;

#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
   /// <summary>
   /// Single Load call that takes a source collection field list manager, a field name, a working
   /// unit index, and start, increment and end times. How the range is stepped, and what happens
   /// when the increment is zero or the end comes before the start, is left to the implementation.
   /// </summary>
   public interface IStormEventCollectionFieldListManager : ICollectionFieldListManager
   {
      void Load(ICollectionFieldListManager cflm,
                string fieldName, 
                UnitIndex workingUnitIndex,
                double startTime,
                double increment, 
                double endTime);
   }
}
