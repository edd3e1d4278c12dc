/*
 * Adapts element id lists for a drawing navigator. Three read-only IField implementations map each
 * id to the id itself, to the element's label, or to the label of its element type. IElementIdSet
 * wrappers present a selection set or a query as a set of ids. In each field, both GetValues
 * overloads build a hashtable keyed by id by filling one entry per id. Dynamic sets refresh
 * through UpdateElementIds: a query-backed selection set re-runs its query and writes the sorted
 * ids back to the selection set. A query set either runs at once and stores the ids, or passes a
 * results delegate and takes the ids later through PostExecuteQuery.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Support
{
    #region DrawingElementIDField & DrawingElementLabelField

    /// <summary>
    /// The ids are fixed at construction and used only by the parameterless GetValues. The Notes,
    /// Label and Category setters discard what they are given.
    /// </summary>
    public class DrawingNavigatorElementIDField : IField
    {
        IDomainDataSet m_domainDataSet;
        HmIDCollection m_elementIDs;

        public DrawingNavigatorElementIDField(IDomainDataSet domainDataSet, HmIDCollection elementIDs)
        {
            m_domainDataSet = domainDataSet;
            m_elementIDs = elementIDs;
        }


        #region IField Members

        /// <summary>
        /// Returns the element ID itself, as GetValues does for each of the IDs.
        /// </summary>
        public object GetValue(int id)
        {
            return id;
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            // Capacity is sized to the input count; a repeated id overwrites its own entry, so
            // duplicates collapse to one.
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable(ids.Count);

            for (int i = 0; i < ids.Count; ++i)
            {
                values[ids[i]] = ids[i];
            }

            return values;
        }

        /// <summary>
        /// Covers only the constructor's list, in list order.
        /// </summary>
        public IDictionary GetValues()
        {
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable(m_elementIDs.Count);

            for (int i = 0; i < m_elementIDs.Count; ++i)
            {
                values[m_elementIDs[i]] = m_elementIDs[i];
            }

            return values;
        }

        public int Id
        {
            // Each of these synthetic fields reports Id 0, as do the label and type fields below.
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public string Name
        {
            get { return "id"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        public string Label
        {
            get
            {
                // Localized text looked up by Name, here "id".
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        #endregion

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private HmIDCollection ElementIDs
        {
            get { return m_elementIDs; }
        }
    }

    /// <summary>
    /// Each id's value comes from the data set's modeling element "Label" field; that field is
    /// looked up on the first value request, not at construction.
    /// </summary>
    public class DrawingNavigatorElementLabelField : IField
    {
        IDomainDataSet m_domainDataSet;
        HmIDCollection m_elementIDs;
        private IField m_fieldLabel;

        public DrawingNavigatorElementLabelField(IDomainDataSet domainDataSet, HmIDCollection elementIDs)
        {
            m_domainDataSet = domainDataSet;
            m_elementIDs = elementIDs;
        }

        #region IField Members

        public object GetValue(int id)
        {
            return LabelField.GetValue(id);
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable(ids.Count);

            for (int i = 0; i < ids.Count; ++i)
            {
                // Goes through GetValue, so the label field is looked up once and then reused for
                // every id.
                values[ids[i]] = GetValue(ids[i]);
            }

            return values;
        }

        public IDictionary GetValues()
        {
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable(ElementIDs.Count);

            for (int i = 0; i < ElementIDs.Count; ++i)
            {
                values[ElementIDs[i]] = GetValue(ElementIDs[i]);
            }

            return values;
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public string Name
        {
            get { return "label"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        #endregion

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private HmIDCollection ElementIDs
        {
            get { return m_elementIDs; }
        }

        private IField LabelField
        {
            // Looked up once, with element type DomainElement and 0 as the third argument, then
            // cached for this instance.
            get
            {
                if (m_fieldLabel == null)
                {
                    m_fieldLabel = DomainDataSet.FieldManager.ModelingElementField(
                        "Label",
                        ModelingElementType.DomainElement, 0);
                }

                return m_fieldLabel;
            }
        }
    }

    /// <summary>
    /// Each value is the label of the element's type, resolved freshly on every call with no
    /// caching.
    /// </summary>
    public class DrawingNavigatorElementTypeLabelField : IField
    {
        IDomainDataSet m_domainDataSet;
        HmIDCollection m_elementIDs;

        public DrawingNavigatorElementTypeLabelField(IDomainDataSet domainDataSet, HmIDCollection elementIDs)
        {
            m_domainDataSet = domainDataSet;
            m_elementIDs = elementIDs;
        }

        #region IField Members

        public object GetValue(int id)
        {
            // Two steps: the data set gives the element's type id, then the data set type gives
            // the type object whose Label is returned.
            int elementTypeId = DomainDataSet.DomainElementTypeID(id);
            IDomainElementType elementType = DomainDataSet.DomainDataSetType().DomainElementType(elementTypeId);
            return elementType.Label;
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable(ids.Count);

            for (int i = 0; i < ids.Count; ++i)
            {
                values[ids[i]] = GetValue(ids[i]);
            }

            return values;
        }

        public IDictionary GetValues()
        {
            IHmIDToObjectDictionary values = new HmIDToObjectHashtable(ElementIDs.Count);

            for (int i = 0; i < ElementIDs.Count; ++i)
            {
                values[ElementIDs[i]] = GetValue(ElementIDs[i]);
            }

            return values;
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        public string Name
        {
            get { return "type"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[Name];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }

        #endregion

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private HmIDCollection ElementIDs
        {
            get { return m_elementIDs; }
        }
    }

    #endregion

    

    /// <summary>
    /// Holds the wrapped object untyped; each derived class exposes it through an Element property
    /// that casts it, and that property's setter replaces it.
    /// </summary>
    public abstract class DrawingNavigatorSetBase : IElementIdSet
    {
        protected object m_element;

	    public DrawingNavigatorSetBase(object element){ m_element = element; }
        
        #region IElementIdSet Members
        
        public abstract int ID { get; }
        public abstract string Label { get; set; }
        public abstract HmIDCollection ElementIds { get; }
        
        #endregion
    }

    /// <summary>
    /// Reads the ids fresh from the selection set on every ElementIds access; the Label setter is
    /// ignored.
    /// </summary>
    public class DrawingNavigatorSelectionSet : DrawingNavigatorSetBase
    {
        public DrawingNavigatorSelectionSet(ISelectionSet element)
            : base(element) { }
        
        #region IElementIdSet Members
        
        public ISelectionSet Element { get { return m_element as ISelectionSet; } set { m_element = value; } }
        public override string Label { get { return Element.Label; } set { } }
        public override int ID { get { return Element.Id; } }
        public override HmIDCollection ElementIds
        {
            get
            {
                // The ids come from the manager's "SelectionSetElementIDs" field, keyed by this
                // set's id; the as-cast gives null if the stored value is not an HmIDCollection.
                IField @field = ((ISelectionSetManager)Element.Manager).SelectionSetField("SelectionSetElementIDs");
                return @field.GetValue(Element.Id) as HmIDCollection;
            }
        }

        #endregion
    }

    /// <summary>
    /// Adds refreshing: the ids are recomputed by running the selection set's query and stored back
    /// in the selection set itself.
    /// </summary>
    public class DrawingNavigatorDynamicSelectionSet : DrawingNavigatorSelectionSet, IDynamicElementIdSet
    {
        public DrawingNavigatorDynamicSelectionSet(ISelectionSet element)
            : base(element) { }

        internal HmIDCollection ExecuteQuerySet(QuerySetElement aelement, IDomainProject project, IMessageHandler messageHandler)
        {
            return aelement.Execute(project, project.NumericPresentationManager, messageHandler);
        }

        #region IDynamicElementIdSet Members

        /// <summary>
        /// Always returns true and ignores queryResultsDelegate, so it always runs the query
        /// inline. It expects Element.Id to be a query-backed selection set.
        /// </summary>
        public bool UpdateElementIds(IDomainApplicationModel appmodel, IDomainProject project, IMessageHandler messageHandler, QueryResultsDelegate queryResultsDelegate)
        {
            QuerySetElement element = QuerySetElementFor(Element.Id, appmodel, project);
            HmIDCollection elementIDs = ExecuteQuerySet(element, project, messageHandler);
            // Sorted in place before being stored, so the stored ids are in ascending order.
            elementIDs.Sort();
            IEditField field = ((ISelectionSetManager)Element.Manager).SelectionSetField("SelectionSetElementIDs") as IEditField;
            field.SetValue(Element.Id, elementIDs);
            return true;
        }
	    /// <summary>
	    /// Nothing to release, because the ids live in the selection set and not in this object.
	    /// </summary>
	    public void Dispose() { }
	    #endregion

        /// <summary>
        /// Casts project to DomainProjectBase to reach its query set manager. For a query selection
        /// set it attaches the project, shared and predefined query managers, keyed by manager
        /// type, before returning the query; otherwise it returns null.
        /// </summary>
        private QuerySetElement QuerySetElementFor(int selectionSetId, IDomainApplicationModel appmodel, IDomainProject project)
        {
            QuerySetElementManager manager = (project as DomainProjectBase).QuerySetElementManager;

            if (manager.IsQuerySelectionSet(selectionSetId))
            {
                Syrofen.Framework.Manager.QuerySetElement element = manager.QuerySetFor(selectionSetId);
                // Capacity 3 matches the three manager entries added below.
                IHmIDToObjectDictionary queryManagers = new HmIDToObjectHashtable(3);
                ((IDictionary)queryManagers)[QueryElementManagerType.Project] = project.ProjectQueryManager;
                ((IDictionary)queryManagers)[QueryElementManagerType.Shared] = appmodel.SharedQueryManager;
                ((IDictionary)queryManagers)[QueryElementManagerType.Predefined] = appmodel.PredefinedQueryManager;
                element.QueryElementManagers = queryManagers;

                return element;
            }

            return null;
        }
    }

    /// <summary>
    /// Holds the query's result ids itself, starting from an empty collection. The Label setter is
    /// ignored, and the Label is localized text built around the query's own label.
    /// </summary>
    public class DrawingNavigatorQuerySet : DrawingNavigatorSetBase, IDynamicElementIdSet
    {
	    public DrawingNavigatorQuerySet(IQueryElement element) : base(element){}
        /// <summary>
        /// Set only while a delegate-based run is pending, and cleared again by PostExecuteQuery.
        /// </summary>
        IMessageHandler m_messageHandler;
        private HmIDCollection m_elementIds = new HmIDCollection(0);

        #region IElementIdSet Members

        public IQueryElement Element { get { return m_element as IQueryElement; } set { m_element = value; } }
        public override int ID { get { return Element.Id; } }
        public override string Label { get { return TextManager.Current["_querySearchResults_", Element.Label]; } set { } }
        public override HmIDCollection ElementIds
        {
            get
            {
                return m_elementIds;
            }
        }

        #endregion


        #region IDynamicElementIdSet Members

	    /// <summary>
	    /// Disposing swaps in a new empty collection, which also disposes the old one if it is
	    /// disposable.
	    /// </summary>
	    public void Dispose() { ResetElementIds(); }

		public bool UpdateElementIds(IDomainApplicationModel appmodel, IDomainProject project, IMessageHandler messageHandler, 
            QueryResultsDelegate queryResultsDelegate)
        {
            // Hands a DrawingQueryElement a reference to this set before the query runs.
            if (Element is DrawingQueryElement)
            {
                (Element as DrawingQueryElement).DrawingNavigatorQuerySet = this;                
            }
            
            // With a delegate, execution receives the delegate and this method returns false at
            // once. ElementIds stays unchanged until PostExecuteQuery supplies the results.
            if (queryResultsDelegate != null)
            {
                m_messageHandler = messageHandler;
                Element.Execute(project, project.NumericPresentationManager, messageHandler, queryResultsDelegate);
                return false;
            }

            HmIDCollection elementIDs;
            string errorMessage;
            // An error message is only shown as a warning; ids that come back are still stored.
            // For example, an error plus a non-null id list gives a warning and a return of true,
            // while null ids give false and keep the previous ids.
            elementIDs = Element.Execute(project, project.NumericPresentationManager, messageHandler, out errorMessage);
            if (!Syrofen.Support.Library.StringLibrary.IsBlank(errorMessage))
            {
                messageHandler.ShowWarning(TextManager.Current["errorExecutingQuery", errorMessage]);
            }
            if (elementIDs != null)
            {
                ElementIdsCore = elementIDs;
            }

            return elementIDs != null;
        }

        /// <summary>
        /// Completes a delegate-based run. It warns with the error text plus the "RunValidation"
        /// text, and replaces the ids when some are given. Reporting an error needs
        /// m_messageHandler from a prior delegate-based UpdateElementIds.
        /// </summary>
        internal void PostExecuteQuery(HmIDCollection ids, string errorMessage)
        {
            try
            {
                if (!Syrofen.Support.Library.StringLibrary.IsBlank(errorMessage))
                {
                    m_messageHandler.ShowWarning(TextManager.Current["errorExecutingQuery", errorMessage] + " " +
                        TextManager.Current["RunValidation"]);
                }
                if (ids != null)
                {
                    ElementIdsCore = ids;
                }
            }
            finally
            {
                // Runs even if showing the warning throws, so the handler reference never outlives
                // one run.
                m_messageHandler = null;
            }
        }

        private void ResetElementIds()
        {
            ElementIdsCore = new HmIDCollection(0);
        }

        /// <summary>
        /// Setter only. The previous collection is disposed if it is disposable before being
        /// replaced, so a collection obtained from ElementIds earlier should not be used after a
        /// refresh or Dispose.
        /// </summary>
        private HmIDCollection ElementIdsCore
        {
            set
            {
                if (m_elementIds is IDisposable)
                {
                    (m_elementIds as IDisposable).Dispose();
                }
                m_elementIds = value;
            }
        }

        #endregion
    }
}
