#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using System;

#endregion

namespace Syrofen.StormSewer.Components.StormEvents
{
   /// <summary>
   /// Callback that takes a return event as text and returns a Guid, so the handler can hand back
   /// an identifier for that event.
   /// </summary>
   public delegate Guid ReturnEventAddedDelegate(string returnEvent);
}
