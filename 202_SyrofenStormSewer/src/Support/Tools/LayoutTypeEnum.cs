#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Support.Tools
{
   /// <summary>
   /// Two layout modes with explicit values, FollowExistingPath at 0 and LayoutNewElements at 1, so
   /// FollowExistingPath is the default.
   /// </summary>
   public enum LayoutTypeEnum
   {
      FollowExistingPath = 0, 
      LayoutNewElements  = 1
   }
}
