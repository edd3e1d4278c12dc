/*
 * Declares a void delegate that takes a single string argument.
 */
namespace Syrofen.Support.Support
   {
   public delegate void TraceListenerDelegate(string astring);
   }
