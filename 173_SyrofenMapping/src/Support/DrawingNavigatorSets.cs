/*
 * Provides three element-ID sets for the drawing navigator: one wrapping a fixed collection with a
 * caller-supplied label, and two dynamic sets whose IDs are rebuilt on demand. Each set exposes
 * its IDs through ElementIds, which casts the base class's m_element to HmIDCollection. The
 * dynamic sets start empty and change only when UpdateElementIds is called. One copies the feature
 * manager's current selection and the other copies the elements inside the fence.
 */
using System;

using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Support
{
    /// <summary>
    /// Fixed set whose IDs come from the collection handed to the base constructor; nothing here
    /// refreshes them later.
    /// </summary>
    public class DrawingNavigatorElementIdsSet : DrawingNavigatorSetBase
    {
        public DrawingNavigatorElementIdsSet(HmIDCollection elementIds, string label)
            : base(elementIds)
        {
            Label = label;
        }

        /// <summary>
        /// Shares the value -1 with the current-selection set below, so ID alone does not tell
        /// these two apart.
        /// </summary>
        public override int ID
        {
            get { return -1; }
        }

        public override string Label
        {
            get
            {
                return m_label;
            }

            set
            {
                m_label = value;
            }
        }

        private string m_label;

        public override HmIDCollection ElementIds
        {
            get { return m_element as HmIDCollection; }
        }
    }

    /// <summary>
    /// Dynamic set that mirrors the feature manager's selection; its label comes from the text
    /// manager, so assignments to Label are discarded.
    /// </summary>
    public class DrawingNavigatorCurrentSelection : DrawingNavigatorSetBase, IDynamicElementIdSet
    {
        public DrawingNavigatorCurrentSelection()
            : base(null)
        {
            // Starts with an empty collection so ElementIds is non-null before the first update.
            m_element = new HmIDCollection(0);
        }

        public override int ID
        {
            get { return -1; }
        }

        public override string Label
        {
            get { return TextManager.Current["_currentselection_"]; }

            set { }
        }

        public override HmIDCollection ElementIds
        {
            get { return m_element as HmIDCollection; }
        }

        /// <summary>
        /// Replaces m_element with a new collection holding the ID of each returned identifier, in
        /// the order returned; for example, three selected identifiers give a three-item
        /// collection. A zero or negative count or a null array yields an empty collection, and the
        /// method returns true in every case.
        /// </summary>
        public bool UpdateElementIds(IDomainApplicationModel applicationModel, IDomainProject domainProject, IMessageHandler messageHandler, QueryResultsDelegate queryResultsDelegate)
        {
            IMappingApplicationModel mappingApplicationModel = applicationModel as IMappingApplicationModel;
            ElementIdentifier[] elementIdentifierArray = null;

            int numberOfItems = mappingApplicationModel.FeatureManager.GetSelectedElementIdentifiers(domainProject, out elementIdentifierArray);

            if (numberOfItems <= 0 || elementIdentifierArray == null)
            {
                m_element = new HmIDCollection(0);
                return true;
            }

            // Capacity comes from the array length, not from the returned count.
            HmIDCollection list = new HmIDCollection(elementIdentifierArray.Length);

            foreach (ElementIdentifier ident in elementIdentifierArray)
            {
                list.Add(ident.ID);
            }

            m_element = list;

            return true;
        }

        #region IDisposable Members

        public void Dispose()
        {
        }
        #endregion
    }

    /// <summary>
    /// Dynamic set for the elements inside the fence, identified by ID -2.
    /// </summary>
    public class DrawingNavigatorFenceSelection : DrawingNavigatorSetBase, IDynamicElementIdSet
    {
        public DrawingNavigatorFenceSelection()
            : base(null)
        {
            m_element = new HmIDCollection(0);
        }

        public override int ID
        {
            get { return -2; }
        }

        public override string Label
        {
            get { return TextManager.Current["_selectionfromfence_"]; }

            set { }
        }

        public override HmIDCollection ElementIds
        {
            get { return m_element as HmIDCollection; }
        }

        public bool UpdateElementIds(IDomainApplicationModel applicationModel, IDomainProject domainProject, IMessageHandler messageHandler, QueryResultsDelegate queryResultsDelegate)
        {
            IMappingApplicationModel mappingApplicationModel = applicationModel as IMappingApplicationModel;
            IFenceSupport fenceSupport = mappingApplicationModel.FeatureManager as IFenceSupport;

            ElementIdentifier[] elementIdentifierArray = null;

            // A feature manager that does not implement IFenceSupport yields an empty set rather
            // than an error.
            if(fenceSupport == null)
            {
                m_element = new HmIDCollection(0);
                return true;
            }

            int numberOfItems = fenceSupport.GetElementIdentifiersFromFence(domainProject, out elementIdentifierArray);

            if (numberOfItems <= 0 || elementIdentifierArray == null)
            {
                m_element = new HmIDCollection(0);
                return true;
            }

            HmIDCollection list = new HmIDCollection(elementIdentifierArray.Length);

            foreach (ElementIdentifier ident in elementIdentifierArray)
            {
                list.Add(ident.ID);
            }

            m_element = list;

            return true;
        }

        #region IDisposable Members

        public void Dispose()
        {
        }
        #endregion
    }
}
