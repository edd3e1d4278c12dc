using System.Windows;
using System.Windows.Threading;

namespace Syrofen.Framework.Library
{
   /// <summary> Useful functions related to Dispatching and Threading. </summary>
   public static class ThreadingLibrary
   {
      #region ' Static '

      public static Dispatcher Dispatcher { get; set; }

      /// <summary>
      /// A null dispatcher means no marshalling is possible, so the caller runs the work on its own
      /// thread.
      /// </summary>
      public static bool ShouldInvoke(Dispatcher dispatcher)
      {
         if (dispatcher == null) return false;
         return !dispatcher.CheckAccess();
      }

      #endregion
   }
}
