#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Support.Support;
using Syrofen.Framework.Support;

#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
   /// <summary>
   /// Two levels for the IDF storm event tree, Root at 0 and Storm at 1; an unset value of this
   /// type means Root.
   /// </summary>
   public enum IDFStormEventTreeNodeLevelType
   {
      Root,
      Storm
   }
}
