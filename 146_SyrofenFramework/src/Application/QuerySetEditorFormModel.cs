namespace Syrofen.Framework.Application
{
    #region Using Directives

    using System.Collections;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Support;

    #endregion

    /// <summary>
    /// <para>
    /// Syrofen.Framework.Application.QuerySetEditorFormModel models the
    /// Syrofen.Framework.Application.QuerySetEditorForm providing UI to
    /// see and edit the property values of the object.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syrofen.Framework.Application.QuerySetEditorFormModel inherits the
    /// Syrofen.Framework.Application.AddRemoveFormModel.
    /// </para>
    /// </remarks>
    public class QuerySetEditorFormModel : AddRemoveEditorFormModel
    {
        #region Class Members

        /// <summary>
        /// Never null after construction; a new empty set is created when none is supplied.
        /// </summary>
        private QuerySetElement m_elementQuerySet;

        private QuerySetListViewEditorModel m_listViewEditorModelSource;

        private QuerySetListViewEditorModel m_listViewEditorModelDestination;

        private QueryElementManager m_managerQuerySource;

        private QueryElementManager m_managerQueryDestination;

        /// <summary>
        /// Shown in the form title through Label.
        /// </summary>
        private string m_stringSelectionSetLabel = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuerySetEditorFormModel"/> class.
        /// </summary>
        /// <param name="aapplicationModel">An interface to some standard application services.</param>
        /// <param name="aelementQuerySet">The query set element.</param>
        /// <param name="astringSelectionSetLabel">The selection set label.</param>
        public QuerySetEditorFormModel(IApplicationModel aapplicationModel, QuerySetElement aelementQuerySet, string astringSelectionSetLabel)
            : base(false, null)
        {
            m_elementQuerySet = aelementQuerySet;
            // A null argument gives an empty query set, so later code can read QueryElements
            // without a null check.
            if (m_elementQuerySet == null)
            {
                m_elementQuerySet = new QuerySetElement();
            }

            m_stringSelectionSetLabel = astringSelectionSetLabel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Syrofen.Framework.Application.SyrofenFormModel Begin event handler.
        /// </summary>
        public override void Begin()
        {
            // Builds the lists before base.Begin, which may request them through
            // NewSourceAddRemoveList and NewDestinationAddRemoveList.
            CreateCombinedManager();
            base.Begin();
        }

        /// <summary>
        /// The Syrofen.Framework.Application.SyrofenFormModel Ok event handler.
        /// </summary>
        public override void Ok()
        {
            // Copies the destination list into the query set before base.Ok, so it sees the
            // committed contents.
            CommitCombinedManager();
            base.Ok();
        }

        /// <summary>
        /// The Syrofen.Framework.Application.SyrofenFormModel Cancel event handler.
        /// </summary>
        public override void Cancel()
        {
            // The query set is only changed in Ok, so cancelling leaves it as it was.
            base.Cancel();
        }

        /// <summary>
        /// The Syrofen.Framework.Application.SyrofenFormModel End event handler.
        /// </summary>
        public override void End()
        {
            // Clears and drops both combined managers; any use of Source or Destination after End
            // needs another Begin.
            DisposeCombinedManager();
            base.End();
        }

        /// <summary>
        /// Add a range of indices to the destination list.
        /// </summary>
        /// <param name="indices">The indices.</param>
        public override void AddRangeToDestination(int[] indices)
        {
            // Copies from the source first, because removing first would shift the indices before
            // the copy reads them.
            Destination.AddRange(Source, indices);
            Source.RemoveRange(indices);
        }

        /// <summary>
        /// Add a range of indices to the source list.
        /// </summary>
        /// <param name="indices">The indices.</param>
        public override void AddRangeToSource(int[] indices)
        {
            // The same ordering as AddRangeToDestination, in the other direction.
            Source.AddRange(Destination, indices);
            Destination.RemoveRange(indices);
        }

        /// <summary>
        /// Add an index to the destination list.
        /// </summary>
        /// <param name="index">The index.</param>
        public override void AddToDestination(int index)
        {
            // The item is copied before it is removed, so the index still points at it.
            Destination.Add(Source, index);
            Source.Remove(index);
        }

        /// <summary>
        /// Add an index to the source list.
        /// </summary>
        /// <param name="index">The index.</param>
        public override void AddToSource(int index)
        {
            // Copies from the destination before removing it there.
            Source.Add(Destination, index);
            Destination.Remove(index);
        }

        #endregion

        #region Properties

        /// <summary>
        /// <para>
        /// The string for the HelpId for the
        /// Syrofen.Framework.Application.QuerySetEditorForm.
        /// </para>
        /// </summary>
        /// <value>The help id.</value>
        public override string HelpId
        {
            get
            {
                return "40041";
            }
        }

        /// <summary>
        /// <para>
        /// The Syrofen.Framework.Manager.QuerySetElement that this object is editing.
        /// </para>
        /// </summary>
        /// <value>The query set element.</value>
        public QuerySetElement QuerySetElement
        {
            get
            {
                return m_elementQuerySet;
            }
        }

        /// <summary>
        /// <para>
        /// <see cref="Syrofen.Framework.EditorModel.QuerySetListViewEditorModel"/>
        /// for the source list.
        /// </para>
        /// </summary>
        /// <value>The source list view editor model.</value>
        public QuerySetListViewEditorModel SourceListViewEditorModel
        {
            get
            {
                return m_listViewEditorModelSource;
            }
        }

        /// <summary>
        /// <para>
        /// <see cref="Syrofen.Framework.EditorModel.QuerySetListViewEditorModel"/>
        /// for the destination list.
        /// </para>
        /// </summary>
        /// <value>The destination list view editor model.</value>
        public QuerySetListViewEditorModel DestinationListViewEditorModel
        {
            get
            {
                return m_listViewEditorModelDestination;
            }
        }

        /// <summary>
        /// <para>
        /// The string for the title of the Syrofen.Framework.Application.QuerySetEditorForm.
        /// </para>
        /// </summary>
        /// <value>The label.</value>
        public override string Label
        {
            get
            {
                // The resource text gets the selection set label as its only argument.
                return TextManager.Current[@"QuerySetEditorForm", new string[] { SelectionSetLabel }];
            }
        }

        /// <summary>
        /// Gets the selection set label.
        /// </summary>
        /// <value>The selection set label.</value>
        public string SelectionSetLabel
        {
            get
            {
                return m_stringSelectionSetLabel;
            }
        }

        /// <summary>
        /// An implementation of the Syrofen.Framework.Application.AddRemoveFormModel
        /// method.
        /// </summary>
        /// <returns>The IAddRemoveListViewEditorModel interface.</returns>
        protected override IAddRemoveListViewEditorModel NewSourceAddRemoveList()
        {
            // The lists may be requested before Begin runs, so they are built on demand here.
            if (m_listViewEditorModelSource == null)
            {
                CreateCombinedManager();
            }

            return m_listViewEditorModelSource;
        }

        /// <summary>
        /// An implementation of the Syrofen.Framework.Application.AddRemoveFormModel
        /// method.
        /// </summary>
        /// <returns>The IAddRemoveListViewEditorModel interface.</returns>
        protected override IAddRemoveListViewEditorModel NewDestinationAddRemoveList()
        {
            if (m_listViewEditorModelDestination == null)
            {
                CreateCombinedManager();
            }

            return m_listViewEditorModelDestination;
        }

        /// <summary>
        /// Creates the combined manager.
        /// </summary>
        private void CreateCombinedManager()
        {
            QueryElementManager aProjectQueryManager = null;

            // Project queries are included only when a project is open; shared and predefined
            // queries always are.
            if (this.DomainApplicationModel.ProjectManager.CurrentProject != null)
            {
                aProjectQueryManager = ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).ProjectQueryManager;
            }

            QueryElementManager aSharedQueryManager = this.DomainApplicationModel.SharedQueryManager;
            QueryElementManager aPredefinedQueryManager = this.DomainApplicationModel.PredefinedQueryManager;
            ArrayList aList = new ArrayList();

            if (aProjectQueryManager != null)
            {
                // Combined order is project, then shared, then predefined, and the source list
                // shows them in that order.
                aProjectQueryManager.Combine(ref aList);
            }

            aSharedQueryManager.Combine(ref aList);
            aPredefinedQueryManager.Combine(ref aList);

            QuerySource = new QueryElementManager(QueryElementManagerType.Combined, aList);
            // The destination starts empty and is filled from the existing set by the loop below.
            QueryDestination = new QueryElementManager(QueryElementManagerType.Combined, new ArrayList());

            m_listViewEditorModelSource = new QuerySetListViewEditorModel(QuerySource);
            m_listViewEditorModelDestination = new QuerySetListViewEditorModel(QueryDestination);

            if (QuerySetElement.QueryElements.Count > 0)
            {
                for (int aI = 0; aI < QuerySetElement.QueryElements.Count; aI++)
                {
                    // Moves each query already in the set across, keeping the set's order; queries
                    // that are not found are skipped.
                    int aIndex = SourceListViewEditorModel.FindQuery((IQueryElementNodeModel)QuerySetElement.QueryElements[aI]);
                    if (aIndex > -1)
                    {
                        // This removes the entry from the source, so later indices come from a
                        // fresh FindQuery instead of being reused.
                        AddToDestination(aIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Commits the combined manager.
        /// </summary>
        private void CommitCombinedManager()
        {
            // Rebuilds the set from scratch, so its final content and order match the destination
            // list exactly.
            QuerySetElement.QueryElements.Clear();
            for (int aI = 0; aI < DestinationListViewEditorModel.QueryElementManager.Count; aI++)
            {
                QuerySetElement.QueryElements.Add(DestinationListViewEditorModel.QueryElementManager.ElementAt(aI));
            }
        }

        /// <summary>
        /// Disposes the combined manager.
        /// </summary>
        private void DisposeCombinedManager()
        {
            // Clears before dropping the references; a second End without another Begin would fail
            // on null.
            QuerySource.Clear();
            QueryDestination.Clear();
            QuerySource = null;
            QueryDestination = null;
        }
        
        /// <summary>
        /// Gets or sets the query source.
        /// </summary>
        /// <value>The query source.</value>
        private QueryElementManager QuerySource
        {
            get
            {
                return m_managerQuerySource;
            }

            set
            {
                m_managerQuerySource = value;
            }
        }

        /// <summary>
        /// Gets or sets the query destination.
        /// </summary>
        /// <value>The query destination.</value>
        private QueryElementManager QueryDestination
        {
            get
            {
                return m_managerQueryDestination;
            }

            set
            {
                m_managerQueryDestination = value;
            }
        }

        #endregion
    }
}
