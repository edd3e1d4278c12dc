/*
 * Passes a StorageTranslator's permanent-storage DeletingObject event to
 * DeletingObjectIgnoreAllDeletes, a method on a StorageTranslatorEventHandler that this controller
 * creates for itself.
 */
using System;

using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.StorageTranslation
{
    /// <summary>
    /// Controller that tells the EventHandler to ignore all Deletes
    /// </summary>
    public class IgnoreAllDeletesController : IEventConsumerController
    {
        /// <summary>
        /// Created once per controller and shared by every translator passed to RegisterForEvents.
        /// </summary>
        StorageTranslatorEventHandler m_storageTranslatorEventHandler;

        public IgnoreAllDeletesController()
        {
            m_storageTranslatorEventHandler = new StorageTranslatorEventHandler ();
        }

        #region IEventConsumerController Members

        public void RegisterForEvents(object eventProducer)
        {
            // A null producer, or one of another type, makes this cast yield null and nothing is
            // subscribed. A storage that cannot delete is skipped the same way. Calling
            // RegisterForEvents twice adds the handler twice.
            StorageTranslator storageTranslator = eventProducer as StorageTranslator;
            if (null != storageTranslator)
            {
                IECDeleteableStorage deleteableStorage = storageTranslator.PermanentStorage as IECDeleteableStorage;
                if (null != deleteableStorage)
                {
                    deleteableStorage.DeletingObject +=
                        new ECDeletingObjectEventHandler(m_storageTranslatorEventHandler.DeletingObjectIgnoreAllDeletes);
                }
            }
        }

        public void UnregisterForEvents(object eventProducer)
        {
        }
        #endregion
    }
}
