/*
 * Attaches trace methods of a StorageTranslatorEventHandler to the insert, update and delete
 * events of a StorageTranslator's permanent storage. Each operation gets a before handler and an
 * after handler. Each storage interface is tested on its own, so a storage that implements only
 * some of them gets only those subscriptions. Anything other than a StorageTranslator is ignored.
 */
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Storage;

namespace Bentley.EngineeringContent.StorageTranslation
{
    /// <summary>
    /// Controller that registers for all Basic Events and Traces them to the
    /// provided logger
    /// </summary>
    public class TranslatorTraceController : IEventConsumerController
    {
        /// <summary>
        /// A single handler, made in the constructor, receives all six subscriptions and the events
        /// of every translator registered through this controller.
        /// </summary>
        StorageTranslatorEventHandler m_storageTranslatorEventHandler;

        public TranslatorTraceController()
        {
            m_storageTranslatorEventHandler = new StorageTranslatorEventHandler();

        }

        #region IEventConsumerController Members

        public void RegisterForEvents(object eventProducer)
        {
            // Null, or a producer of another type, yields null here, so nothing is subscribed.
            StorageTranslator storageTranslator = eventProducer as StorageTranslator;
            if (null != storageTranslator)
            {
                IECInsertableStorage insertableStorage = storageTranslator.PermanentStorage as IECInsertableStorage;
                if (null != insertableStorage)
                {
                    // The before and after handlers are added as a pair on the same handler
                    // object. Calling RegisterForEvents again on the same translator adds each
                    // handler a second time, because += combines delegates.
                    insertableStorage.InsertingObject +=
                        new ECInsertingObjectEventHandler(m_storageTranslatorEventHandler.InsertingObjectTrace);
                    insertableStorage.InsertedObject +=
                        new ECInsertedObjectEventHandler(m_storageTranslatorEventHandler.InsertedObjectTrace);
                }

                // This is the same cast-then-subscribe pattern used for inserts; if the cast
                // fails, only the update pair is skipped.
                IECUpdateableStorage updateableStorage = storageTranslator.PermanentStorage as IECUpdateableStorage;
                if (null != updateableStorage)
                {
                    updateableStorage.UpdatingObject +=
                        new ECUpdatingObjectEventHandler(m_storageTranslatorEventHandler.UpdatingObjectTrace);
                    updateableStorage.UpdatedObject +=
                        new ECUpdatedObjectEventHandler(m_storageTranslatorEventHandler.UpdatedObjectTrace);
                }

                IECDeleteableStorage deleteableStorage = storageTranslator.PermanentStorage as IECDeleteableStorage;
                if (null != deleteableStorage)
                {
                    deleteableStorage.DeletingObject +=
                        new ECDeletingObjectEventHandler(m_storageTranslatorEventHandler.DeletingObjectTrace);
                    deleteableStorage.DeletedObject +=
                        new ECDeletedObjectEventHandler(m_storageTranslatorEventHandler.DeletedObjectTrace);
                }
            }
        }
        public void UnregisterForEvents(object eventProducer)
        {
        }
        #endregion
    }
}
