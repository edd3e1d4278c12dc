/*
 * Collects element added, modified, removed and restored notifications per element type id and
 * forwards them later, in one pass, to a wrapped DomainElementEventChannel. The first notify call
 * of a batch fixes both the kind of change and the project, and any later call with another kind
 * or another project throws InvalidOperationException. SendBatchNotifications forwards each
 * element type's accumulated ids for that kind (modified ids and attribute ids deduplicated first)
 * and then empties the buffers, so the next call starts a new batch. CompositeEventNotification is
 * the per-type bucket that holds the buffered ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Overrides the notify methods so they buffer instead of raising events; nothing reaches
    /// listeners until SendBatchNotifications is called.
    /// </summary>
    public class CompositeDomainElementEventChannel : DomainElementEventChannel
    {
        #region Fields (8) 

        /// <summary>
        /// None between batches; once set, every notify call until the next send must use the same
        /// kind.
        /// </summary>
        private BatchNotificationType m_batchNotificationType;
        /// <summary>
        /// Channel that receives the combined notifications; it is given to the constructor and
        /// never changes.
        /// </summary>
        private DomainElementEventChannel m_domainElementEventChannel;
        /// <summary>
        /// Each map is keyed by the boxed element type id and holds one CompositeEventNotification
        /// per type; only the map that matches the batch kind is filled.
        /// </summary>
        private Hashtable m_elementsAddedMap;
        private Hashtable m_elementsModifiedMap;
        private Hashtable m_elementsRemovedMap;
        private Hashtable m_elementsRestoredMap;
        /// <summary>
        /// Project taken from the first call of a batch and compared by reference with the project
        /// of each later call.
        /// </summary>
        private IDomainProject m_project;
        private ItemChangeType m_itemChangeType;

        #endregion Fields 

        #region Constructors (1)

        public CompositeDomainElementEventChannel(ItemChangeType itemChangeType, DomainElementEventChannel domainElementEventChannel)
        {
            m_domainElementEventChannel = domainElementEventChannel;
            m_itemChangeType = itemChangeType;
            // The maps must exist before any notify call, because the notify methods index into
            // them without a null check.
            InitializeNotifications();
        }

        #endregion Constructors 

        #region Properties (2)

        private DomainElementEventChannel DomainElementEventChannel
        {
            get { return m_domainElementEventChannel; }
        }

        private IDomainProject Project
        {
            get { return m_project; }
        }

        #endregion Properties 

        #region Methods (11) 

        // Public Methods (5) 

        public void SendBatchNotifications()
        {
            // None matches no case, so sending with nothing buffered forwards nothing and only
            // resets.
            switch (m_batchNotificationType)
            {
                case BatchNotificationType.BatchAdded:
                    NotifyElementsAdded();
                    break;
                case BatchNotificationType.BatchModified:
                    NotifyElementsModified();
                    break;
                case BatchNotificationType.BatchRemoved:
                    NotifyElementsRemoved();
                    break;
                case BatchNotificationType.BatchRestored:
                    NotifyElementsRestored();
                    break;
            }
            // Runs only after forwarding returns; if the wrapped channel throws, this reset is
            // skipped and the buffered batch and its kind are kept.
            InitializeNotifications();
        }

        public override void NotifyElementsAdded(int elementTypeID, HmIDCollection elementids, IDomainProject project)
        {
            // Checked before anything is buffered, so a call that throws leaves the batch as it
            // was.
            SetBatchNotificationType(BatchNotificationType.BatchAdded, project);
            
            // Creates the bucket for an element type the first time that type appears in the
            // batch.
            if (!m_elementsAddedMap.ContainsKey(elementTypeID))
            {
                m_elementsAddedMap[elementTypeID] = new CompositeEventNotification();
            }
            CompositeEventNotification compositeEventNotification = (CompositeEventNotification)m_elementsAddedMap[elementTypeID];
            // Ids are appended as given; repeats across calls are kept and reach the wrapped
            // channel unchanged.
            compositeEventNotification.ElementIds.AddRange(elementids);
        }

        public override void NotifyElementsModified(int elementTypeID, HmIDCollection elementids, HmIDCollection attributeids, IDomainProject project)
        {
            SetBatchNotificationType(BatchNotificationType.BatchModified, project);

            if (!m_elementsModifiedMap.ContainsKey(elementTypeID))
            {
                m_elementsModifiedMap[elementTypeID] = new CompositeEventNotification();
            }
            CompositeEventNotification compositeEventNotification = (CompositeEventNotification)m_elementsModifiedMap[elementTypeID];
            compositeEventNotification.ElementIds.AddRange(elementids);
            // Attribute ids from every call for this type are pooled, so the forwarded event
            // reports the union of attributes for the union of elements.
            compositeEventNotification.AttributeIds.AddRange(attributeids);
        }
        
        public override void NotifyElementsRemoved(int elementTypeID, HmIDCollection elementids, IDomainProject project)
        {
            SetBatchNotificationType(BatchNotificationType.BatchRemoved, project);            
            
            if (!m_elementsRemovedMap.ContainsKey(elementTypeID))
            {
                m_elementsRemovedMap[elementTypeID] = new CompositeEventNotification();
            }
            CompositeEventNotification compositeEventNotification = (CompositeEventNotification)m_elementsRemovedMap[elementTypeID];
            compositeEventNotification.ElementIds.AddRange(elementids);
        }
        
        public override void NotifyElementsRestored(int elementTypeID, HmIDCollection elementids, IDomainProject project)
        {
            SetBatchNotificationType(BatchNotificationType.BatchRestored, project);
            
            if (!m_elementsRestoredMap.ContainsKey(elementTypeID))
            {
                m_elementsRestoredMap[elementTypeID] = new CompositeEventNotification();
            }
            CompositeEventNotification compositeEventNotification = (CompositeEventNotification)m_elementsRestoredMap[elementTypeID];
            compositeEventNotification.ElementIds.AddRange(elementids);
        }
        // Private Methods (6) 

        private void NotifyElementsAdded()
        {
            IDictionaryEnumerator idictionaryenumerator = m_elementsAddedMap.GetEnumerator();
            while (idictionaryenumerator.MoveNext())
            {
                int intElementTypeID = (int)idictionaryenumerator.Key;
                CompositeEventNotification compositeEventNotification = (CompositeEventNotification)idictionaryenumerator.Value;
                // Forwards the buffered collection itself, with any duplicate ids still in it.
                DomainElementEventChannel.NotifyElementsAdded(intElementTypeID, compositeEventNotification.ElementIds, Project);
            }
        }
        
        private void NotifyElementsModified()
        {
            IDictionaryEnumerator idictionaryenumerator = m_elementsModifiedMap.GetEnumerator();
            while (idictionaryenumerator.MoveNext())
            {
                int intElementTypeID = (int)idictionaryenumerator.Key;
                CompositeEventNotification compositeEventNotification = (CompositeEventNotification)idictionaryenumerator.Value;
                
                // Using the ids as Hashtable keys removes duplicates; for element ids [5, 3, 5]
                // the keys hold 5 and 3, and their order follows the hashtable, not the order they
                // were added.
                Hashtable hashtable = new Hashtable(compositeEventNotification.ElementIds.Count);
                for (int ientities = 0; ientities < compositeEventNotification.ElementIds.Count; ientities++)
                {
                    hashtable[compositeEventNotification.ElementIds[ientities]] = null;
                }
                System.Collections.ICollection icollection = hashtable.Keys;
                int[] arr = new int[icollection.Count];
                icollection.CopyTo(arr, 0);
                HmIDCollection hmidcollectionEntities = new HmIDCollection(arr);
                
                // Same deduplication for attribute ids, reusing the variable for a new table sized
                // to the attribute count.
                hashtable = new Hashtable(compositeEventNotification.AttributeIds.Count);
                for (int iattributes = 0; iattributes < compositeEventNotification.AttributeIds.Count; iattributes++)
                {
                    hashtable[compositeEventNotification.AttributeIds[iattributes]] = null;
                }
                icollection = hashtable.Keys;
                arr = new int[icollection.Count];
                icollection.CopyTo(arr, 0);
                HmIDCollection hmidcollectionAttributes = new HmIDCollection(arr);
                
                // New collections are passed, so when the wrapped channel appends dependent
                // attribute ids it adds them to these and not to the buffered bucket.
                DomainElementEventChannel.NotifyElementsModified(intElementTypeID, hmidcollectionEntities, hmidcollectionAttributes, Project);
            }
        }
        
        private void NotifyElementsRemoved()
        {
            IDictionaryEnumerator idictionaryenumerator = m_elementsRemovedMap.GetEnumerator();
            while (idictionaryenumerator.MoveNext())
            {
                int intElementTypeID = (int)idictionaryenumerator.Key;
                CompositeEventNotification compositeEventNotification = (CompositeEventNotification)idictionaryenumerator.Value;
                DomainElementEventChannel.NotifyElementsRemoved(intElementTypeID, compositeEventNotification.ElementIds, Project);
            }
        }
        
        private void NotifyElementsRestored()
        {
            IDictionaryEnumerator idictionaryenumerator = m_elementsRestoredMap.GetEnumerator();
            while (idictionaryenumerator.MoveNext())
            {
                int intElementTypeID = (int)idictionaryenumerator.Key;
                CompositeEventNotification compositeEventNotification = (CompositeEventNotification)idictionaryenumerator.Value;
                DomainElementEventChannel.NotifyElementsRestored(intElementTypeID, compositeEventNotification.ElementIds, Project);
            }
        }
        
        private void InitializeNotifications()
        {
            // The project field is left as it is; the next first call of a batch overwrites it.
            m_batchNotificationType = BatchNotificationType.None;
            // Fresh maps replace the old ones, so buckets already forwarded are no longer
            // reachable from this channel.
            m_elementsAddedMap = new Hashtable();
            m_elementsModifiedMap = new Hashtable();
            m_elementsRemovedMap = new Hashtable();
            m_elementsRestoredMap = new Hashtable();
        }
        
        /// <summary>
        /// For example, NotifyElementsAdded followed by NotifyElementsModified in the same batch
        /// sets BatchAdded on the first call and throws on the second.
        /// </summary>
        private void SetBatchNotificationType(BatchNotificationType batchNotificationType, IDomainProject project)
        {
            // Set initial value
            if (m_batchNotificationType == BatchNotificationType.None)
            {
                m_project = project;
                m_batchNotificationType = batchNotificationType;
            }

            // Throw exception
            if (m_batchNotificationType != batchNotificationType)
            {
                throw new InvalidOperationException("Only one BatchNotificationType (e.g. add *or* modify) can be performed during a BeginBatch/EndBatch.");
            }            
            // Reference comparison: two different project objects fail here even if they represent
            // the same data.
            if (m_project != project)
            {
                throw new InvalidOperationException("Batch operations should be performed on the same project.");
            }
        }

        #endregion Methods 

        #region Enumerations (1) 

        /// <summary>
        /// None marks that no batch is open; each other value selects which map
        /// SendBatchNotifications forwards.
        /// </summary>
        private enum BatchNotificationType
        {
            None,
            BatchAdded,
            BatchModified,
            BatchRemoved,
            BatchRestored
        }

        #endregion Enumerations 
    }

    /// <summary>
    /// Per-element-type bucket of ids buffered during a batch; both lists start empty and are only
    /// appended to through the properties.
    /// </summary>
    internal class CompositeEventNotification
    {
        #region Fields (2) 

        private HmIDCollection m_elementids = new HmIDCollection();
        private HmIDCollection m_attributeids = new HmIDCollection();

        #endregion Fields 

        #region Constructors (1) 

        internal CompositeEventNotification()
        { }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Filled only for modified batches; the other kinds leave it empty.
        /// </summary>
        public HmIDCollection AttributeIds
        {
            get { return m_attributeids; }
        }

        public HmIDCollection ElementIds
        {
            get { return m_elementids; }
        }

        #endregion Properties 
    }
}
