/*
 * Base for importers: subclasses implement Import to load a file into a domain project and record
 * user notifications in the protected Notifications list, which GetNotifications hands back as an
 * array.
 */
namespace Syrofen.StormSewer.Support.ImportAdapters
{
    using System.Collections.Generic;

    using Syrofen.Framework.Application;
    using Syrofen.Support.User;

    public abstract class ImportAdapterBase : IImporterAdapter
    {
        #region Members

        IList<IUserNotification> _notifs;

        #endregion

        #region IImporterAdapter Members

        public abstract bool Import(string fileName, IDomainProject project);

        public virtual IUserNotification[] GetNotifications()
        {
            // The cast needs Notifications to hold a List<IUserNotification>.
            return ((List<IUserNotification>)_notifs).ToArray();
        }

        #endregion 
        
        protected IList<IUserNotification> Notifications
        {
            get { return _notifs; }
            set { _notifs = value; }
        }
    }
}
