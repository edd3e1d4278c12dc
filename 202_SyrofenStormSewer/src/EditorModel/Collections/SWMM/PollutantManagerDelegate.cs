#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Manager;
using Syrofen.Domain;

#endregion

namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
   /// <summary>
   /// Parameterless callback that supplies a support element manager, so the manager is obtained
   /// each time the delegate is called rather than when the delegate is created.
   /// </summary>
   public delegate ISupportElementManager PollutantManagerDelegate();
}
