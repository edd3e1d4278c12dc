/*
 * Implements the user notification manager contract with members that mostly do nothing or return
 * empty results. Adding, removing and refreshing are ignored, and lookups return false, null or an
 * empty string. Storage is the one working path. Write saves only whether the base element list
 * holds anything. Read, when that flag is set, puts one placeholder warning into the base list, so
 * after a save and load the list is non-empty exactly when it was non-empty before. Both storage
 * methods need XML streams, and identity values such as name, id and version are constants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Framework.Manager
{
    public class NullUserNotificationManager : ObjectListManagerBase, IUserNotificationManager
    {
        public NullUserNotificationManager()
            : base()
        {

        }

        #region IUserNotificationManager Members

        public void AddIntermediateMessage(IUserNotification amessage)
        {
        }

        public void AddIntermediateMessages(IList alistMessages)
        {
        }

        public bool PostMessages()
        {
            return false;
        }

        public void AddException(Exception exception, string source)
        {
        }

        public int[] AddRange(IList alistUserNotifications)
        {
            // Returns null rather than an index array, so callers that loop over the result have
            // to check for null first.
            return null;
        }

        public int[] AddRange(IList alistUserNotifications, IProgressIndicator progressIndicator)
        {
            return null;
        }

        public bool Contains(IUserNotification ausernotification)
        {
            return false;
        }

        public void RemoveRange(int[] aintIndices)
        {
        }

        public void RemoveRange(string astringSourceKey, int aintScenarioId)
        {
        }

        public void RemoveRange(int aintScenarioId)
        {
        }

        public void Refresh()
        {
        }

        public string GetMessageFor(int aintIndex)
        {
            return string.Empty;
        }

        public string GetMessageFor(IUserNotification ausernotification)
        {
            return string.Empty;
        }

        public int Insert(int aintPosition)
        {
            // Inserts nothing and hands back the requested position unchanged.
            return aintPosition;
        }

        /// <summary>
        /// Custom user notifications are not supported by this overloaded method.
        /// </summary>
        public override object Insert(int position, object[] args)
        {
            return null;
        }

        #endregion

        #region IModelFieldListManager Members

        public IField Field(string name)
        {
            return null;
        }

        #endregion

        public void Clear()
        {
        }

        public override Syrofen.Support.Support.FieldCollection SupportedFields()
        {
            return null;
        }

        #region IDisposable Members
        public void Dispose()
        {
        }
        #endregion


        #region IStorageElement Members

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;
            // Saves one flag, not the notifications: a list of five notifications and a list of
            // one both save as true. The cast throws InvalidCastException for a stream that is not
            // an XML stream.
            stream.WriteAttribute("HasMessages", Count > 0);
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;
            // A missing attribute reads as false, and then no element is added.
            bool hasMessages = stream.ReadBooleanAttribute("HasMessages", false);
            if (hasMessages)
            {
                // Whatever number of notifications was saved, this one warning with the
                // model-converted message key is the only thing that comes back.
                IUserNotification notification = new CalculationUserNotification(-1, NotificationLevel.Warning,
                    MessageKeys.ModelConverted.ToString(), "ProjectFileSource", -2, string.Empty, -1,
                    new object[]{}, new Unit[]{}, new string[]{}, -1);
                // The element goes straight into the base element list because AddRange in this
                // class discards its input. Each Read that finds the flag adds one more element.
                Elements().Add(notification);
            }
        }


        public void PostRead()
        {
        }

        #endregion

        #region IElementManager members

        public override Type ElementType
        {
            // The element type is reported for callers even though NewElement here yields null.
            get { return typeof(Syrofen.Support.User.ICalculationUserNotification); }
        }

        #endregion

        #region INamable Members

        public string Name
        {
            get { return "UserNotificationManager"; }
        }

        #endregion

        #region IStorageAtom Members

        public int Id
        {
            get { return (int)Syrofen.Framework.Application.SettingsFileId.UserNotificationManager; }
        }

        public int Version
        {
            get { return 1; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        #endregion


        protected override void SetDefaultValues(int aiPosition)
        {
        }

        protected override object NewElement(object[] aarrayArgs)
        {
            return null;
        }
    }
}
