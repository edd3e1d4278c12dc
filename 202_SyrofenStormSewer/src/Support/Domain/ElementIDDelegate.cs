#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewer.Support.Domain
{
   /// <summary>
   /// Parameterless callback returning an int id, so a holder reads the id when it calls the
   /// delegate rather than holding a value captured earlier.
   /// </summary>
   public delegate int ElementIDDelegate();
}
