/*
 * Passes a StorageTranslator's permanent-storage events to a StorageTranslatorEventHandler.
 * UpdatingObject goes to UpdatingObjectIgnoreGuidIds and DeletingObject goes to
 * DeletingObjectIgnoreGuidIds. Each is hooked only when the storage implements the matching
 * interface.
 */
using System;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.StorageTranslation
{
    /// <summary>
    /// Controller that tells the EventHandler to ignore
    /// Ids for updates and deletes that contain the string
    /// '{00000000-0000-0000-0000-000000000000}'
    /// </summary>
    public class IgnoreInvalidIdsController : IEventConsumerController
    {
        /// <summary>
        /// One handler instance serves both events and every translator registered through this
        /// controller.
        /// </summary>
        StorageTranslatorEventHandler m_storageTranslatorEventHandler;

        public IgnoreInvalidIdsController()
        {
            m_storageTranslatorEventHandler = new StorageTranslatorEventHandler ();
        }

        #region IEventConsumerController Members

        public void RegisterForEvents(object eventProducer)
        {
            // A producer that is not a StorageTranslator, including null, leaves every event
            // untouched.
            StorageTranslator storageTranslator = eventProducer as StorageTranslator;
            if (null != storageTranslator)
            {
                IECUpdateableStorage updateableStorage = storageTranslator.PermanentStorage as IECUpdateableStorage;
                if (null != updateableStorage)
                {
                    updateableStorage.UpdatingObject +=
                        new ECUpdatingObjectEventHandler(m_storageTranslatorEventHandler.UpdatingObjectIgnoreGuidIds);
                }

                // This cast is tested apart from the update cast, so a storage that supports only
                // deleting still gets its delete subscription.
                IECDeleteableStorage deleteableStorage = storageTranslator.PermanentStorage as IECDeleteableStorage;
                if (null != deleteableStorage)
                {
                    deleteableStorage.DeletingObject +=
                        new ECDeletingObjectEventHandler(m_storageTranslatorEventHandler.DeletingObjectIgnoreGuidIds);
                }
            }
        }
        public void UnregisterForEvents(object eventProducer)
        {
        }
        #endregion
    }
}
