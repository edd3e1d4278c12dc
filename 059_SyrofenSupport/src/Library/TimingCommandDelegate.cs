/*
 * Declares a delegate that takes no arguments and returns nothing.
 */
namespace Syrofen.Support.Library
   {
      public delegate void TimingCommandDelegate();
   };
