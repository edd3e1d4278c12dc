using System;
using System.Collections.Specialized;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain;

namespace Syrofen.Framework.Adapting
{
    using Framework.Application;
    using Framework.Support;
    using System.Collections.Generic;
    using System.Globalization;

    /// |name <c>UndoableDomainElementRemoveAction</c>
    /// |summary <c>
    /// |	This UndoableAction handles the removal of Domain Elements. It is initialized with a collection of ids,
    /// |	a manager, and the element type.
    /// |	<para>
    /// |	 This class assumes that some one will subscribe to events in the Action Manager and notify the proper part of the 
    /// |  application that the elements have been removed.
    /// |	 </summary>
    public class UndoableDomainElementRemoveAction : UndoableDomainElementActionBase
    {
        private int m_elementTypeID;
        protected IModelingElementManager m_manager;
        protected HmIDCollection m_elementids;
        protected bool m_shouldRemoveGISIDs;

        /// |summary <c>Construct an instance of UndoableDomainElementRemoveAction</c>
        /// |args <c>
        /// |<param name="elementTypeID">The element type id of the elements being removed</param>
        /// |<param name="amanager">The element manager that contains the elements</param>
        /// |<param name="achannel">The event channel that will be notified when the notifying the rest of the
        /// |					   application about the removed elements
        /// |<param name="project">The project that the elements being removed are a part of</param>
        /// |<param name="elementids">The collection of elements that are removed</param>
        public UndoableDomainElementRemoveAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, HmIDCollection aelementids) : this(elementTypeID, amanager, channel, project, aelementids, false)
        { }

        #region GisIdCachingVar
        /// <summary>
        /// Map of hydraulic element Id to bag of GisId.
        /// </summary>
        private IDictionary<int, StringCollection> m_cachedGisIDs = new Dictionary<int, StringCollection>();
        #endregion

        /// <summary>
        /// The GIS ID flag decides whether links are cached and deleted on remove and then restored
        /// on undo.
        /// </summary>
        public UndoableDomainElementRemoveAction(int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel channel, IDomainProject project, HmIDCollection aelementids , bool shouldRemoveGISIDs) : base(channel, project)
		{
			m_elementTypeID = elementTypeID;
            m_manager = amanager;
            m_elementids = aelementids;
            m_shouldRemoveGISIDs = shouldRemoveGISIDs;
		}

        public override string Label
        {
            get
            {
                // A single element is named by type, id and label; it must still exist in the
                // manager when this is read.
                if (m_elementids.Count == 1)
                {
                    int id = m_elementids[0];
                    string typename = string.Empty;

                    if (m_manager as IDomainElementManager != null)
                        typename = ((IDomainElementManager)m_manager).DomainElementType().Label + " ";

                    return TextManager.Current["removeElement", typename + id.ToString(CultureInfo.InvariantCulture) + ':' + m_manager.Element(id).Label];
                }
                else
                {
                    return TextManager.Current["removeElements", 
                                                     m_elementids.Count.ToString(CultureInfo.InvariantCulture)];
                }
            }
        }

        protected override void DoActionStart()
        {
            base.DoActionStart();
        }

        protected override void DoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Removing " + m_elementids.Count.ToString() + " elements)");

            // eek, this assumes an IDomainElementManager
            IDomainDataSetGISIDLinks dataset = (IDomainDataSetGISIDLinks)m_manager.DomainDataSet;

            // remove each element.
            for (int i = 0; i < m_elementids.Count; i++)
            {
                int elementId = m_elementids[i];

                // if GisID should be removed, remove from the GisID link.
                if (m_shouldRemoveGISIDs)
                {
                    #region GisIdCaching
                    // Cache the links before deleting them so undo can add them back; redo
                    // refreshes the cache.
                    m_cachedGisIDs[elementId] = dataset.GetGISIDsForElementID(elementId);
                    #endregion

                    #region MultipleGisIdRefactoring
                    dataset.DeleteAllGISIDs(elementId);
                    #endregion
                }


                // GIS links are removed before the element itself, while the element id is still
                // valid.
                m_manager.Delete(elementId);
            }
        }

        protected override void DoActionComplete()
        {
            base.DoActionComplete();
        }

        protected override void RedoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Redoing remove " + m_elementids.Count.ToString() + " elements)");
            DoActionBasic();
        }

        protected override void UndoActionBasic()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "Undoing remove " + m_elementids.Count.ToString() + " elements)");

            // eek, this assumes an IDomainElementManager
            IDomainDataSetGISIDLinks dataset = (IDomainDataSetGISIDLinks)m_manager.DomainDataSet;

            bool restoreHandled = false;

            // A batch manager restores all ids in one call, and the loop below then only restores
            // the GIS links.
            if (m_manager is IModelingElementManagerBatch)
            {
                ((IModelingElementManagerBatch)m_manager).Restore(m_elementids);
                restoreHandled = true;
            }

            // restore the element into each element manager!
            for (int i = 0; i < m_elementids.Count; i++)
            {
                int revealId = m_elementids[i] ;

                if(!restoreHandled)
                {
                    m_manager.Restore(revealId);
                }

                // if we removed the GIS ID link, restore it now.
                if (m_shouldRemoveGISIDs)
                {
                    #region GisIdCaching
                    StringCollection cachedGisIds;
                    // Links are added back only for elements that had some when they were removed.
                    if (m_cachedGisIDs.TryGetValue(revealId, out cachedGisIds) && cachedGisIds.Count > 0)
                    {
                        dataset.AddGISIDsToElementID(revealId, cachedGisIds);
                    }
                    #endregion
                }
            }
        }


        protected override void DoSucceeded()
        {
            // One success handler serves do, redo and undo, so the current state picks the removed
            // or restored notice.
            switch(m_undoActionState)
            {
                    // we notify the portion of the application that deals with 
                    // element removal
                case UndoableActionState.DoingAction:
                case UndoableActionState.RedoingAction:
                    
                    DomainElementEventChannel.NotifyElementsRemoved(m_elementTypeID, m_elementids, Project);
                    
                    break;
                
                    // we notify the portion of the application that deals with 
                    // element restoration
                    case UndoableActionState.UndoingAction:
                    
                    DomainElementEventChannel.NotifyElementsRestored(m_elementTypeID, m_elementids, Project);
                    
                    break;
            }
            
            base.DoSucceeded();
        }
    }
}
