#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Application
{
   /// <summary>
   /// Declares a parameterless callback that returns an untyped object, so each caller must cast
   /// the result to whatever type it expects.
   /// </summary>
   public delegate object GraphImageDelegate();
}
