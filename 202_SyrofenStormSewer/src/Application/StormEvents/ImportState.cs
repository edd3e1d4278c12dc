#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Application.StormEvents
{
   /// <summary>
   /// Reports the outcome of an import as one of three values. Success is 0 by declaration order,
   /// so a default-initialized field of this type reads as Success.
   /// </summary>
   public enum ImportState
   {
      Success,
      Failed,
      Cancelled
   }
}
