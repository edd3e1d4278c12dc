#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer.Support.StormEvents
{
   /// <summary>
   /// Holds eleven distinct negative integer ids for IDF root nodes, from DEPTH at -1 down to
   /// FLOODESTIMATIONUK at -11. They are const, so their values are compiled into each caller.
   /// Their order differs from IDFStormEventTreeNodeType: for example, HYDRO35 is -4 here while
   /// Hydro35 is 0 there.
   /// </summary>
   public struct IDFRootNodeIDs
   {
      public const int DEPTH                 = -1;
      public const int INTENSITY             = -2;
      public const int IDFTABLE              = -3;
      public const int HYDRO35               = -4;
      public const int IDFTABLEEQUATION      = -5;
      public const int IDFCURVEEQUATION      = -6;
      public const int IDFLOGPOLYNOMIAL      = -7;
      public const int RAINFILE              = -8;
      public const int UKSTANDARD            = -9;
      public const int AUSTRALIANRAINFALL    = -10;
      public const int FLOODESTIMATIONUK     = -11;
   }
}
