/*
 * Turns element change calls for a project into a single ElementsChanged event whose
 * DomainElementsChangedEventArgs carry the element type id, a change type and the affected ids.
 * Added, removed and restored pass null attribute ids; reset and refresh pass new attribute
 * collections instead. Modified first appends dependent attribute ids to the caller's attribute
 * collection. Every path ends in the virtual OnElementsChanged, which
 * NoOpDomainElementEventChannel overrides to raise nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    public class DomainElementEventChannel : IDomainElementEventChannel
    {
        public event DomainElementsChangeHandler ElementsChanged;

        public virtual void NotifyElementsAdded(int elementTypeID, HmIDCollection aelementids, IDomainProject project)
        {
            OnElementsChanged(elementTypeID, ElementChangeType.ElementsAdded, aelementids, null, project);
        }

        public virtual void NotifyElementsModified(int elementTypeID, HmIDCollection aelementids, HmIDCollection aattributeids, IDomainProject project)
        {
            // Appends into the caller's own collection, so it must not be null and it holds the
            // extra ids after the call returns.
            aattributeids.AddRange(AddDependentAttributes(elementTypeID, aelementids, aattributeids, project));
            OnElementsChanged(elementTypeID, ElementChangeType.ElementsModified, aelementids, aattributeids, project);
        }

        /// <summary>
        /// 
        ///     This method determines whether additional attributes should be passed with the initial
        ///     modified event ( e.g. 'GISIds' is updated by a user and the 'GISIDsCount' must also 
        ///     be refreshed).
        /// </summary>
        protected virtual HmIDCollection AddDependentAttributes(int elementTypeID, HmIDCollection elementIDs, HmIDCollection attributeIds, IDomainProject project)
        {
            HmIDCollection dependentAttributeIds = new HmIDCollection();
            // Any missing input or a local data source connection yields an empty collection, so
            // nothing extra is appended.
            if (elementIDs == null)
            { return dependentAttributeIds; }
            if (attributeIds == null)
            { return dependentAttributeIds; }
            if (project == null)
            { return dependentAttributeIds; }
            if (DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Local)
            { return dependentAttributeIds; }

            // Get attribute ids for GISIds & GISIdsCount fields
            IField gisIdsField = project.DomainDataSet.FieldManager.ModelingElementField("GISIDs", ModelingElementType.DomainElement, 0);
            IField gisIdsCountField = project.DomainDataSet.FieldManager.ModelingElementField("HMIModelingElementGISIDsCount", ModelingElementType.DomainElement, 0);

            // Each field pulls in the other; if both are already present, both are added again and
            // the final collection holds each of them twice.
            if (attributeIds.Contains(gisIdsField.Id))
            {
                // 'GISIds' is one of the changed fields, add 'GISIdsCount'
                dependentAttributeIds.Add(gisIdsCountField.Id);
            }
            if (attributeIds.Contains(gisIdsCountField.Id))
            {
                // 'GISIdsCount' is one of the changed fields, add 'GISIds'
                dependentAttributeIds.Add(gisIdsField.Id);
            }

            return dependentAttributeIds;
        }

        public virtual void NotifyElementsRemoved(int elementTypeID, HmIDCollection aelementids, IDomainProject project)
        {
            OnElementsChanged(elementTypeID, ElementChangeType.ElementsRemoved, aelementids, null, project);
        }

        public virtual void NotifyElementsRestored(int elementTypeID, HmIDCollection aelementids, IDomainProject project)
        {
            OnElementsChanged(elementTypeID, ElementChangeType.ElementsRestored, aelementids, null, project);
        }

        /// <summary>
        /// Element ids are passed as new HmIDCollection(0), not null, and attribute ids as an empty
        /// collection.
        /// </summary>
        public virtual void NotifyElementsReset(int elementTypeID, IDomainProject project)
        {
            OnElementsChanged(elementTypeID, ElementChangeType.ElementsReset, new HmIDCollection(0), new HmIDCollection(), project);
        }
        
        public virtual void NotifyElementsRefresh(int aintElementTypeId, IDomainProject project)
        {
            // Both collections are new and empty, so a refresh names only the element type.
            OnElementsChanged(
                aintElementTypeId,
                ElementChangeType.Refresh,
                new HmIDCollection(),
                new HmIDCollection(),
                project
            );
        }

        protected virtual void OnElementsChanged(int elementTypeID, ElementChangeType achangetype, HmIDCollection aelementids, HmIDCollection aattributeids, IDomainProject project)
        {
            // Without subscribers the event args are never created.
            if ( ElementsChanged != null )
            {
                ElementsChanged(this, new DomainElementsChangedEventArgs(elementTypeID, achangetype, aelementids, aattributeids, project));
            }
        }
    }

    /// <summary>
    /// Represents the null pattern for DomainElementEventChannel.
    /// </summary>
    public class NoOpDomainElementEventChannel : DomainElementEventChannel
    {
        /// <summary>
        /// The public notify methods still run, including the dependent attribute lookup that
        /// appends to the caller's attribute ids; only the event is suppressed.
        /// </summary>
        protected override void OnElementsChanged(int elementTypeID, ElementChangeType achangetype, HmIDCollection aelementids, HmIDCollection aattributeids, IDomainProject project)
        {            
            // don't notify anything
        }
    }
}
