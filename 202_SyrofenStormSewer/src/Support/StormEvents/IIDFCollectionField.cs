#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;

#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
   /// <summary>
   /// Editable field with a read-only Guid and a settable double ReturnEvent, so a return event's
   /// number can change while its Guid cannot be set through this interface.
   /// </summary>
   public interface IIDFCollectionField : IEditField
   {
      Guid Guid
      {
         get;
      }

      double ReturnEvent
      {
         get;
         set;
      }
   }
}
