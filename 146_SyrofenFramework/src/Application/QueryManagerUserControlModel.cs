namespace Syrofen.Framework.Application
{
    #region Using Directives

    using System;
    using System.Collections;

    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using DomainElementTypeLibrary = Syrofen.Domain.DomainElementTypeLibrary;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;
    using Syrofen.Support.User;

    #endregion

    /// <summary>
    /// <para>
    /// The object that models the Syrofen.Framework.Application.QueryManagerUserControlModel
    /// supporting the user interface behavior of the Syrofen.Framework.Application.QueryManagerUserControl.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Syrofen.Framework.Application.QueryManagerUserControlModel works closely
    /// with an object implementing the Syrofen.Framework.Application.SyrofenDockingUserControl
    /// interface. These SyrofenDockingUserControlModel objects provide the User Interface
    /// behavior for items acting as guests in the SyrofenDockingForm mediator, such as the
    /// <see cref="QueryManagerUserControl"/>.
    /// </para>
    /// </remarks>
    public class QueryManagerUserControlModel : SyrofenDockingUserControlModel
    {
        #region Class Members

        /// <summary>
        /// Created lazily by QueryTreeEditorModel and released and set to null in Dispose.
        /// </summary>
        private QueryTreeEditorModel m_treeEditorModelQuery;

        /// <summary>
        /// Unordered type IDs; NewQueryDomainElementTypeSelectorEditorFormModel sorts them for the
        /// current project before use.
        /// </summary>
        private HmIDCollection m_elementTypeIDs;

        /// <summary>
        /// Set from outside through SetActiveSelectionEditorModel; stays null until then.
        /// </summary>
        private IPropertyGridEditorModel m_editorModelQuery;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryManagerUserControlModel"/> class.
        /// </summary>
        /// <param name="aapplicationModelDomain">An interface to some standard application services.</param>
        /// <param name="elementTypeIDs">The set of element types that may be available.</param>
        public QueryManagerUserControlModel(IDomainApplicationModel aapplicationModelDomain, Syrofen.Support.Support.HmIDCollection elementTypeIDs)
            : base("QueryManagerUserControlModel", aapplicationModelDomain)
        {
            m_elementTypeIDs = elementTypeIDs;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Overrides the Syrofen.Framework.User.SyrofenModel Ok event handler.
        /// </summary>
        public override void Ok()
        {
            base.Ok();
        }

        /// <summary>
        /// The System.IDisposable interface method.
        /// </summary>
        public override void Dispose()
        {
            if (m_treeEditorModelQuery != null)
            {
                m_treeEditorModelQuery.Dispose();
            }

            // Clearing the field lets a later read of QueryTreeEditorModel build a fresh tree
            // instead of returning a disposed one.
            m_treeEditorModelQuery = null;
            base.Dispose();
        }

        /// <summary>
        /// Sets the active selected editor model.
        /// </summary>
        /// <param name="aeditorModelQuery">The query editor model.</param>
        public void SetActiveSelectionEditorModel(IPropertyGridEditorModel aeditorModelQuery)
        {
            m_editorModelQuery = aeditorModelQuery;
        }

        /// <summary>
        /// Gets the active selection editor model.
        /// </summary>
        /// <returns>The active selection editor model.</returns>
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            return m_editorModelQuery;
        }

        /// <summary>
        /// Handles the project opened event.
        /// </summary>
        /// <param name="e">The <see cref="ProjectEventArgs"/> instance containing the event data.</param>
        public override void HandleProjectOpened(ProjectEventArgs e)
        {
        }

        /// <summary>
        /// Handles the project changed event.
        /// </summary>
        /// <param name="e">The <see cref="ProjectEventArgs"/> instance containing the event data.</param>
        public override void HandleProjectChanged(ProjectEventArgs e)
        {
        }

        /// <summary>
        /// Handles the project closed event.
        /// </summary>
        /// <param name="e">The <see cref="ProjectEventArgs"/> instance containing the event data.</param>
        public override void HandleProjectClosed(ProjectEventArgs e)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the <see cref="Syrofen.Framework.Support.DomainElementAvailabilityEventChannel" />.
        /// </summary>
        /// <value>The <see cref="Syrofen.Framework.Support.DomainElementAvailabilityEventChannel" />.</value>
        public DomainElementAvailabilityEventChannel DomainElementAvailabilityEventChannel
        {
            get
            {
                return DomainApplicationModel.DomainElementAvailabilityEventChannel;
            }
        }

        /// <summary>
        /// A factory method that supplies a new
        /// <see cref="Syrofen.Framework.Application.QueryDomainElementTypeSelectorEditorFormModel"/>
        /// instance that is constructed with the current element types available in the project
        /// and in the correct order.
        /// </summary>
        /// <param name="aelementQuery">Query Element.</param>
        /// <returns>New <see cref="Syrofen.Framework.Application.QueryDomainElementTypeSelectorEditorFormModel"/>.</returns>
        public QueryDomainElementTypeSelectorEditorFormModel NewQueryDomainElementTypeSelectorEditorFormModel(DomainQueryElement aelementQuery)
        {
            // Assumes a project is open and is an IDomainProject; otherwise the cast or the member
            // access throws.
            IDomainProject aapplicationModel = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
            // Orders the allowed types by the project's data set type, so the selector lists them
            // in that data set's order.
            HmIDCollection aelementTypeIDs = DomainElementTypeLibrary.GetOrderedDomainElementTypeIDs(aapplicationModel.DomainDataSet.DomainDataSetType(), DomainElementTypeIDs);
            return new QueryDomainElementTypeSelectorEditorFormModel(ApplicationModel, aelementQuery, aelementTypeIDs);
        }

        /// <summary>
        /// A factory method that supplies a new
        /// <see cref="Syrofen.Framework.Application.QueryBuilderFormModel"/>
        /// instance that is constructed and allows domain queries to be built.
        /// </summary>
        /// <param name="aelementQuery">Query Element.</param>
        /// <param name="domainProject">Selected domain project instance.</param>
        /// <param name="scenarioId">Scenario Element Id.</param>
        /// <returns>New <see cref="Syrofen.Framework.Application.QueryBuilderFormModel"/>.</returns>
        public QueryBuilderFormModel NewQueryBuilderFormModel(DomainQueryElement aelementQuery, IDomainProject domainProject, int scenarioId)
        {
            return new QueryBuilderFormModel(aelementQuery, domainProject, scenarioId);
        }

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="aelement">The query element.</param>
        /// <param name="ahandler">The message handler.</param>
        /// <returns><see cref="HmIDCollection" /> containing elements matching the the query.</returns>
        public HmIDCollection ExecuteQuery(IQueryElement aelement, IMessageHandler ahandler)
        {
            QuerySetElement aelementQuerySet = new QuerySetElement();
            // Holds three entries, one per manager type, and the query set resolves managers by
            // these keys.
            IHmIDToObjectDictionary talriQueryElementManagers = new HmIDToObjectHashtable(3);

            ((IDictionary)talriQueryElementManagers)[QueryElementManagerType.Project] = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).ProjectQueryManager;
            ((IDictionary)talriQueryElementManagers)[QueryElementManagerType.Shared] = DomainApplicationModel.SharedQueryManager;
            ((IDictionary)talriQueryElementManagers)[QueryElementManagerType.Predefined] = DomainApplicationModel.PredefinedQueryManager;

            // The query set gets all three managers, so a query can refer to project, shared or
            // predefined queries.
            aelementQuerySet.QueryElementManagers = talriQueryElementManagers;
            // Wraps the single query in a set so it runs through QuerySetElement.Execute and
            // returns an ID collection.
            aelementQuerySet.QueryElements.Add(aelement);
            // Needs an open IDomainProject; the current project's numeric presentation manager is
            // passed along for evaluation.
            return aelementQuerySet.Execute((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ahandler);
        }

        /// <summary>
        /// Executes the selected query.
        /// </summary>
        /// <param name="aelement">The element.</param>
        /// <param name="ahandler">The message handler.</param>
        /// <param name="queryResultsDelegate">Delegate for query results.</param>
        public void ExecuteQuery(IQueryElement aelement, IMessageHandler ahandler, Syrofen.Framework.Support.QueryResultsDelegate queryResultsDelegate)
        {
            // Unlike the other overload, this runs the query directly and reports results through
            // the delegate instead of returning them.
            aelement.Execute((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ahandler, queryResultsDelegate);
        }

        /// <summary>
        /// Gets the model type ID corresponding to the given HM ID.
        /// </summary>
        /// <param name="aintId">The Syrofen Model id.</param>
        /// <returns>The model type ID.</returns>
        public int DomainElementTypeId(int aintId)
        {
            // Needs an open IDomainProject; the lookup itself is done by the data set.
            return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementTypeID(aintId);
        }

        /// <summary>
        /// Notifies the selection changed.
        /// </summary>
        /// <param name="aselectionSetItems">The selection set items.</param>
        public void NotifySelectionChanged(SelectionSetItemCollection aselectionSetItems)
        {
            DomainApplicationModel.DomainSelectionEventChannel.NotifySelectionChanged(aselectionSetItems);
        }

        /// <summary>
        /// The global Projectless Query Element Manager.
        /// </summary>
        /// <value>Projectless Query Element Manager.</value>
        public QueryElementManager SharedQueryManager
        {
            get
            {
                return DomainApplicationModel.SharedQueryManager;
            }
        }

        /// <summary>
        /// The system wide Predefined Query Element Manager.
        /// </summary>
        /// <value>Predefined Query Element Manager.</value>
        public QueryElementManager PredefinedQueryManager
        {
            get
            {
                return DomainApplicationModel.PredefinedQueryManager;
            }
        }

        /// <summary>
        /// <para>
        /// The Syrofen.Framework.EditorModel.QueryTreeEditorModel for the Syrofen.Framework.Application.QueryManagerUserControl.
        /// </para>
        /// </summary>
        /// <value>Query Manager User Control Tree Editor Model.</value>
        public QueryTreeEditorModel QueryTreeEditorModel
        {
            get
            {
                if (m_treeEditorModelQuery == null)
                {
                    // The first argument is passed as null; project queries are reached through
                    // the project manager instead.
                    m_treeEditorModelQuery = new QueryTreeEditorModel(null, DomainApplicationModel.ProjectManager, SharedQueryManager, PredefinedQueryManager);
                    // The availability context follows the project manager, so the tree tracks
                    // whichever project is current.
                    m_treeEditorModelQuery.DomainElementAvailabilityContext = new DomainElementAvailabilityContext((IDomainProjectManager)DomainApplicationModel.ProjectManager);
                }

                return m_treeEditorModelQuery;
            }
        }

        /// <summary>
        /// A reference to a domain project to show the names of violations available to the query builder.
        /// </summary>
        /// <value>Current domain project.</value>
        public IDomainProject DomainProject
        {
            get
            {
                // Uses 'as', so this returns null when no project is open or the project is not a
                // domain project.
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        /// <summary>
        /// Used to determine the Owner Window when creating the Query Editor Form.
        /// </summary>
        public object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow; 
            }
        }

        /// <summary>
        /// Element Types to represent selection within the domain model.
        /// </summary>
        /// <value>The domain element type IDs.</value>
        private HmIDCollection DomainElementTypeIDs
        {
            get
            {
                return m_elementTypeIDs;
            }
        }

        #endregion
    }
}
