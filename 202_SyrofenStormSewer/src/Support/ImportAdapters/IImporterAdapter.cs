#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives

using Syrofen.Framework.Application;
using Syrofen.Support.User;

#endregion

namespace Syrofen.StormSewer.Support.ImportAdapters
{
   /// <summary>
   /// Import reads the named file into a project and reports the outcome as a bool.
   /// GetNotifications returns messages as an array, so a caller can inspect them whichever way
   /// Import went.
   /// </summary>
   public interface IImporterAdapter
   {
      bool Import(string fileName, IDomainProject project);

      IUserNotification[] GetNotifications();
   }
}
