/*
 * Drives a multi-pick selection form by keeping a multiple-select object, which holds the picked
 * elements, in step with the feature manager of the current domain project. Elements can come from
 * running a stored query set, reading a stored selection set, running a single query that reports
 * back through a callback, or picking one id. All of these routes end in the id-based
 * SelectElements. That method filters ids to the allowed element types, groups them by type, and
 * adds or removes them in the multiple-select object according to its mode. It then pushes that
 * object's whole current selection to the feature manager. Clearing and inverting act on the
 * stores directly, and the Supports flags are plain toggles for the form to read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Application
{
    public class MultiPickAssistWithQueriesFormModel : PreInitializedSyrofenFormModel
    {
        #region Private_Fields

        private IMultipleSelectEx m_multipleSelectEx;
        private IFeatureManager m_featureManager;
        private HmIDCollection m_ValidElementTypeIds;
        /// <summary>
        /// Holds the addToSelection value of the most recent query run through the callback route,
        /// because HandleQueryResults receives only ids and an error message.
        /// </summary>
        private bool m_addToSelection;
        /// <summary>
        /// By default queries, selection sets and drawing queries are enabled and parameterized
        /// queries are not; callers change this through the Supports properties.
        /// </summary>
        private bool m_boolSupportsQueries = true;
        private bool m_boolSupportsParameterizedQueries = false;
        private bool m_boolSupportsSelectionSets = true;
        private bool m_boolSupportsDrawingQueries = true;
        /// <summary>
        /// Set only by the four-argument constructor; when null or empty, Label falls back to the
        /// localized default title.
        /// </summary>
        private string m_stringLabel;

        #endregion Private_Fields

        #region Public_Constructors

        public MultiPickAssistWithQueriesFormModel(IFeatureManager featureManager, IMultipleSelectEx multiplePick,
                                                   HmIDCollection validElementTypeIds)
            : base("MultiPickAssistWithQueriesFormModel")
        {
            m_ValidElementTypeIds = validElementTypeIds;
            m_multipleSelectEx = multiplePick;
            m_featureManager = featureManager;

            // Runs after all three fields are assigned because selecting reads FeatureManager and
            // MultipleSelectEx. Passing false makes the existing selection replace the feature
            // manager's selection rather than extend it.
            SelectElements(MultipleSelectEx.CurrentSelection(), false);
        }

        public MultiPickAssistWithQueriesFormModel(IFeatureManager featureManager, IMultipleSelectEx multiplePick,
                                                   HmIDCollection validElementTypeIds, string label)
            : this(featureManager, multiplePick, validElementTypeIds)
        {
            // The three-argument constructor runs first, so the initial selection push happens
            // before the label is stored.
            m_stringLabel = label;
        }

        #endregion Public_Constructors

        #region Public_Methods

        /// <summary>
        /// Invert the user's current selection through feature manager
        /// </summary>
        public void InvertSelection()
        {
            // Only the feature manager is asked to invert; the multiple-select object's own list
            // is not touched here.
            FeatureManager.InvertSelection(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Instantiate a query builder form
        /// </summary>
        public QueryBuilderFormModel NewQueryBuilderFormModel(DomainQueryElement domainQuery)
        {
            // The query builder receives the current project and the id of the scenario that is
            // active at the time of this call.
            return new QueryBuilderFormModel(domainQuery, (IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject,
                                             ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID);
        }

        /// <summary>
        /// Clear selection via multipleSelectEx and via Feature Manager
        /// </summary>
        public void ClearSelection()
        {
            // Both stores are emptied: the multiple-select object directly, and the feature
            // manager by replacing its selection with an empty collection.
            MultipleSelectEx.ClearSelection();
            FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                                          new SelectionSetItemCollection(), true);
        }

        /// <summary>
        /// Execute query corresponding to the specified id and add results as specified
        /// </summary>
        /// <param name="id">Query Id</param>
        public void ExecuteAndPublishQueryResults(int id, IMessageHandler msgHandler, bool addToSelection)
        {

            // The id names either a query set or a stored selection set, and the query set element
            // manager tells the two apart.
            QuerySetElementManager elementManager = (DomainApplicationModel.ProjectManager.CurrentProject as DomainProjectBase).QuerySetElementManager;
            HmIDCollection resultsIdCollection = null;

            if (elementManager.IsQuerySelectionSet(id))
            {
                // A query set can refer to queries held by the project, shared and predefined
                // managers, so all three are handed over keyed by manager type; the capacity of 3
                // matches those entries.
                IHmIDToObjectDictionary queryManagerHashtable = new HmIDToObjectHashtable(3);
                queryManagerHashtable[QueryElementManagerType.Project] = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).ProjectQueryManager;
                queryManagerHashtable[QueryElementManagerType.Shared] = DomainApplicationModel.SharedQueryManager;
                queryManagerHashtable[QueryElementManagerType.Predefined] = DomainApplicationModel.PredefinedQueryManager;
                resultsIdCollection = elementManager.QuerySetFor(id).Execute(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, queryManagerHashtable, msgHandler);
            }
            else
            {
                // A selection set keeps its element ids in the SelectionSetElementIDs field, and
                // the value read for this id is cast to an id collection.
                IField selectionIdField = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).SelectionSetManager.SelectionSetField("SelectionSetElementIDs");
                resultsIdCollection = (HmIDCollection)selectionIdField.GetValue(id);
            }

            // When either branch yields null, nothing is selected and both stores keep their
            // current state.
            if (resultsIdCollection != null)
            {
                SelectElements(resultsIdCollection, addToSelection);
            }
        }

        /// <summary>
        /// Update view with new element selections
        /// </summary>
        /// <param name="addToSelection">
        /// If true, add to current selection, otherwise, replace currently selected elements
        /// </param>
        public void ExecuteAndPublishQueryResults(IQueryElement query, IMessageHandler msgHandler, bool addToSelection)
        {
            // Stored in a field because the query reports its results through HandleQueryResults,
            // which has no parameter for this flag.
            m_addToSelection = addToSelection;
            // Selection happens inside HandleQueryResults when the query calls it back, not
            // directly in this method.
            query.Execute(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                msgHandler, new QueryResultsDelegate(HandleQueryResults));
        }

        /// <summary>
        /// Selects the specified element, replacing the current selection
        /// </summary>
        /// <param name="id">Element Id</param>
        public void ExecuteAndPublishQueryResults(int id)
        {
            // The single id still passes through the type filter. An id whose type is not in
            // ValidElementTypeIds adds nothing, but the feature manager still receives the
            // multiple-select object's current selection as a replacement.
            HmIDCollection results = new HmIDCollection(new int[] { id });
            SelectElements(results, false);
        }

        /// <summary>
        /// Instantiate a drawing query parameter's for, which can accept parameter inputs for a parameterized query
        /// </summary>
        /// <returns>QueryParametersFormModel</returns>
        public QueryParametersFormModel NewQueryParametersFormModel(DrawingQueryElement drawingQueryElement)
        {
            // The parameters form is built from the drawing query's own fields and the current
            // project's numeric presentation manager.
            return new QueryParametersFormModel(DomainApplicationModel, drawingQueryElement.Fields,
                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
        }

        /// <summary>
        /// Cancel UI interaction for the current form model's feature manager
        /// </summary>
        public void CancelUserInteraction()
        {
            // On AutoCAD the feature manager's interaction is left running; every other platform
            // type cancels it.
            if (m_featureManager.PlatformType != PlatformType.AutoCAD)
            {
                m_featureManager.CancelUserInteraction();
            }
        }
        #endregion Public_Methods

        #region Public_Properties

        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }

        public ISelectionSetManager SelectionSetManager
        {
            get
            {
                return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).SelectionSetManager;
            }
        }

        public QueryElementManager[] QueryElementManagers
        {
            get
            {
                // Lists the same three managers that are handed to query set execution, in the
                // order project, shared, predefined at indexes 0 to 2.
                QueryElementManager[] cprqmr = new QueryElementManager[3];
                cprqmr[0] = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).ProjectQueryManager;
                cprqmr[1] = DomainApplicationModel.SharedQueryManager;
                cprqmr[2] = DomainApplicationModel.PredefinedQueryManager;
                return cprqmr;
            }
        }

        public IMultipleSelectEx MultipleSelectEx
        {
            get
            {
                return m_multipleSelectEx;
            }
        }

        public HmIDCollection ValidElementTypeIds
        {
            get
            {
                return m_ValidElementTypeIds;
            }
        }

        public bool SupportsSelectionStyle
        {
            get
            {
                // Both conditions must hold: the multiple-select object supports selection styles
                // and the platform is stand-alone.
                return m_multipleSelectEx.SupportsSelectionStyle
                    && m_featureManager.PlatformType == PlatformType.StandAlone;
            }
        }
        public bool SupportsQueries
        {
            get
            {
                return m_boolSupportsQueries;
            }
            set
            {
                m_boolSupportsQueries = value;
            }
        }
        public bool SupportsParameterizedQueries
        {
            get
            {
                return m_boolSupportsParameterizedQueries;
            }
            set
            {
                m_boolSupportsParameterizedQueries = value;
            }
        }
        public bool SupportsSelectionSets
        {
            get
            {
                return m_boolSupportsSelectionSets;
            }
            set
            {
                m_boolSupportsSelectionSets = value;
            }
        }

        public bool SupportsDrawingQueries
        {
            get
            {
                return m_boolSupportsDrawingQueries;
            }
            set
            {
                m_boolSupportsDrawingQueries = value;
            }
        }

        public override string Label
        {
            get
            {
                // Null and empty labels are treated alike and both yield the localized
                // selectFromDrawingTitle text.
                if (m_stringLabel == null || m_stringLabel == string.Empty)
                {
                    return TextManager.Current["selectFromDrawingTitle"];
                }
                else
                {
                    return m_stringLabel;
                }
            }
        }

        #endregion Public_Properties

        #region Protected_Properties

        /// <summary>
        /// User Selected feature manager.
        /// Subclasses should use the data in thie feature manager to alter
        /// the current user's selection.
        /// </summary>
        protected IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }

        #endregion Protected_Properties

        #region Private_Methods

        /// <summary>
        /// Overload for items that are already grouped by type: it skips type filtering and the
        /// multiple-select object, and hands the items straight to the feature manager. The flag is
        /// inverted because the feature manager takes a replace flag rather than an add flag.
        /// </summary>
        private void SelectElements(SelectionSetItemCollection selectedItems, bool addToSelection)
        {
            //Passes new selection to the model.

            bool replaceSelection = !addToSelection;
            FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                selectedItems, replaceSelection);
        }

        private void SelectElements(HmIDCollection results, bool addToSelection)
        {
            // The current project must be an IDomainProject; otherwise the as-cast yields null and
            // the member access throws.
            IDomainDataSet domainDataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
            // Null results do nothing at all, not even the feature manager update at the end.
            if (results != null)
            {
                // Groups ids by element type. For example, results 5, 7 and 9, where 5 and 9 are
                // of type 2 and 7 is of type 4, give entries 2 → {5, 9} and 4 → {7}. An id whose
                // type is not in ValidElementTypeIds is dropped.
                IDictionary<int, SelectionSetItem> elementIdHash = new Dictionary<int, SelectionSetItem>();
                for (int i = 0; i < results.Count; i++)
                {
                    int dataElementId = results[i];
                    int domainElementTypeId = domainDataSet.DomainElementTypeID(dataElementId);

                    if (ValidElementTypeIds.Contains(domainElementTypeId))
                    {
                        // An entry is created for the first id of each type, so later ids of that
                        // type append to the same item.
                        if (!elementIdHash.ContainsKey(domainElementTypeId))
                        {
                            elementIdHash.Add(domainElementTypeId, new SelectionSetItem(domainElementTypeId, new HmIDCollection()));
                        }
                        elementIdHash[domainElementTypeId].Ids.Add(dataElementId);
                    }
                }

                //add or remove items
                if (MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Add)
                {
                    // Add mode adds each type group to the multiple-select object and Remove mode
                    // removes each group; any other mode leaves that object unchanged.
                    foreach (KeyValuePair<int, SelectionSetItem> idItem in elementIdHash)
                    {
                        MultipleSelectEx.AddElements(idItem.Value.ElementTypeId, idItem.Value.Ids);
                    }
                }
                else if (MultipleSelectEx.SelectionMode == MultiPickSelectionMode.Remove)
                {
                    foreach (KeyValuePair<int, SelectionSetItem> idItem in elementIdHash)
                    {
                        MultipleSelectEx.RemoveElements(idItem.Value.ElementTypeId, idItem.Value.Ids);
                    }
                }

                //Passes new selection to the model.

                bool replaceSelection = !addToSelection;
                // The feature manager receives the multiple-select object's whole current
                // selection, not only the query results. It is a replacement when addToSelection
                // is false; otherwise the replace flag is false.
                FeatureManager.SelectElements(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject,
                    MultipleSelectEx.CurrentSelection(), replaceSelection);
            }

        }

        /// <summary>
        /// Query delegate method to show select elements and add to currenlt selection
        /// </summary>
        private void HandleQueryResults(HmIDCollection ids, string errorMessage)
        {
            // A null or empty error message counts as success; any other message discards the ids
            // and leaves both stores unchanged.
            if (errorMessage == null || (errorMessage != null && errorMessage.Length == 0))
            {
                SelectElements(ids, m_addToSelection);
            }
        }

        #endregion Private_Methods
    }
}
