#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
   /// <summary>
   /// RENDATIA is 0 and EGL is 1 by declaration order.
   /// </summary>
   public enum GradeLineType
   {
      RENDATIA,
      EGL
   }
}
