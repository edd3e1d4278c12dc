using System;
using Syrofen.Support.User;

namespace Syrofen.Frameworks
{
   /// <summary>
   /// The time the wrapped process has been running, counted from the wrapper's creation.
   /// </summary>
   public partial class EyeCandyProgressIndicatorWrapper
   {
      private readonly DateTime m_createdTime = DateTime.Now;

      TimeSpan IProgressIndicator.ElapsedTime
      {
         get
         {
            return DateTime.Now - m_createdTime;
         }
      }
   }
}
