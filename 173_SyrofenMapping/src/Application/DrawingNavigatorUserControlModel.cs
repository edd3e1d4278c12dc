/*
 * Specializes the navigation model for the drawing navigator. It assembles the sets offered to the
 * user (search results, current selection, fence selection when supported, and saved selection
 * sets sorted by label), runs dynamic query sets, and raises DrawingNavigatorSetsItemsChanged when
 * selection-set elements or search results change. The constructor subscribes to the
 * modeling-element and search-results channels and Dispose unsubscribes.
 * m_drawingNavigatorQuerySet holds the query set whose results are pending, from
 * UpdateDynamicSearchResultsSet until HandleQueryResults or PostExecuteQuery clears it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Application
{
	#region DrawingNavigatorUserControlModel

	public class DrawingNavigatorUserControlModel : DrawingNavigationUserControlModelBase
	{
		#region Fields (5)

		private ModelingElementEventChannel m_modelingElementEventChannel;
		private ISearchResultsEventChannel m_searchResultsEventChannel;
		/// <summary>
		/// Null when the set being updated is not a DrawingNavigatorQuerySet, and again once its
		/// results have been handled.
		/// </summary>
		private DrawingNavigatorQuerySet m_drawingNavigatorQuerySet;

		/// <summary>
		/// Both selection wrappers are created lazily by their properties. The current selection is
		/// replaced on each project change.
		/// </summary>
		private DrawingNavigatorCurrentSelection m_drawingNavigatorCurrentSelection;
		private DrawingNavigatorFenceSelection m_drawingNavigatorFenceSelection;

		#endregion Fields

		#region Constructors (1)

		public DrawingNavigatorUserControlModel(IDomainApplicationModel applicationmodel, IFeatureManager afeatureManager)
			: base("DrawingNavigatorUserControlModel", applicationmodel, afeatureManager)
		{
			// The channels must be stored before InitializeEvents, which subscribes only to the
			// non-null ones.
			this.ModelingElementEventChannel = applicationmodel.ModelingElementEventChannel;
			this.SearchResultsEventChannel = applicationmodel.SearchResultsEventChannel;
			InitializeEvents();
		}

		#endregion Constructors

		#region Public Methods (14)

		public override void Dispose()
		{
			// Unsubscribing before base disposal stops the channels from calling back into this
			// object.
			DisposeEvents();
			base.Dispose();
		}

		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			// A fresh current-selection wrapper is created before the base class refreshes the MRU
			// list.
			ResetDrawingNavigatorCurrentSelection();
			base.HandleProjectChanged(e);
		}

		#endregion Public Methods

		#region Internal Methods (13)

		internal QueryParametersFormModel NewQueryParametersFormModel(DrawingQueryElement drawingQueryElement)
		{
			return new QueryParametersFormModel(
				DomainApplicationModel, drawingQueryElement.Fields,
				this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
		}

		/// <summary>
		/// Passes HandleQueryResults as the results callback. When aset is not a
		/// DrawingNavigatorQuerySet, ItemsRemoved is raised right after the update with aset's IDs
		/// and with highlight refresh requested.
		/// </summary>
		internal void UpdateDynamicSearchResultsSet(IDynamicElementIdSet aset, IMessageHandler messageHandler)
		{
			m_drawingNavigatorQuerySet = aset as DrawingNavigatorQuerySet;

			bool isInitialSetChanged = m_drawingNavigatorQuerySet == null;

			aset.UpdateElementIds(
				DomainApplicationModel, CurrentProject, messageHandler, HandleQueryResults);
			
			if (isInitialSetChanged)
			{
				OnDrawingNavigatorSetItemsChanged(
					new DrawingNavigatorSetsItemsChangedEventArgs(ItemChangeType.ItemsRemoved, aset.ElementIds, true));

			}
		}

		internal void ReplaceSearchResults(IElementIdSet idset)
		{
			// The results are replaced first, then listeners are notified with the same set.
			SearchResultsSetManager.ReplaceSearchResults(idset);
			DomainApplicationModel.SearchResultsEventChannel.NotifySearchResultsChanged(idset, false);

		}

		/// <summary>
		/// Order of the returned list: search-result sets as the manager lists them, the current
		/// selection, the fence selection (only if the feature manager implements IFenceSupport),
		/// then selection sets sorted by label. Returns an empty list when there is no project or
		/// dataset.
		/// </summary>
		internal ArrayList GetAvailableDrawingNavigatorSets()
		{
			if (null == this.CurrentProject || (null == this.CurrentProject.DomainDataSet))
			{
				return new ArrayList(0);
			}

			IList sortedQuerySets = SearchResultsSetManager.SearchResultsSets;
			ModelingElementCollection selectionSetElements = this.SelectionSetManager.Elements();

			ArrayList tempSetCollection = new ArrayList(
				sortedQuerySets.Count + 
				selectionSetElements.Count +
				1); // + 1 for CurrentSelection

			foreach (object queryItem in sortedQuerySets)
			{
				tempSetCollection.Add(queryItem);
			}

			tempSetCollection.Add(this.DrawingNavigatorCurrentSelection);

			if (FeatureManager is IFenceSupport)
			{
				tempSetCollection.Add(this.DrawingNavigatorFenceSelection);
			}

			// sort the selection sets
			string[] selectionSetNameList = new string[selectionSetElements.Count];
			object[] objectsToSort = new object[selectionSetElements.Count];

			for (int i = 0; i < selectionSetElements.Count; i++)
			{
				ISelectionSet selectionSet = selectionSetElements[i] as ISelectionSet;
				DrawingNavigatorSelectionSet drawingNavigatorSelectionSet;

				// if it is a dynamic selection set
				if (QuerySetElementManager.IsQuerySelectionSet(selectionSet.Id))
				{
					drawingNavigatorSelectionSet = new DrawingNavigatorDynamicSelectionSet(selectionSet);
				}
				// if it is just a normal selection set
				else
				{
					drawingNavigatorSelectionSet = new DrawingNavigatorSelectionSet(selectionSet);
				}

				selectionSetNameList[i] = drawingNavigatorSelectionSet.Label;
				objectsToSort[i] = drawingNavigatorSelectionSet;
			}

			// Sorts the labels and moves the wrappers in step, using the default string comparison
			// of the current culture.
			Array.Sort(selectionSetNameList, objectsToSort);

			// add it to the dropdown
			tempSetCollection.AddRange(objectsToSort);

			return tempSetCollection;
		}

		/// <summary>
		/// These accessors go through CurrentProject and its dataset, so they rely on a project
		/// being present.
		/// </summary>
		internal ISearchResultsSetManager SearchResultsSetManager
		{
			get
			{
				return CurrentProject.SearchResultsSetManager;
			}
		}
		
		internal IModelingElementManager SelectionSetManager
		{
			get
			{
				return CurrentProject.DomainDataSet.SelectionSetManager;
			}
		}

		internal QueryElementManager ProjectQueryManager
		{
			get
			{
				return this.CurrentProject.ProjectQueryManager;
			}
		}

		internal QuerySetElementManager QuerySetElementManager
		{
			get
			{
				return ((DomainProjectBase) this.CurrentProject).QuerySetElementManager;
			}
		}

		internal QueryElementManager SharedQueryManager
		{
			get
			{
				return DomainApplicationModel.SharedQueryManager;
			}
		}

		internal QueryElementManager PredefinedQueryManager
		{
			get
			{
				return DomainApplicationModel.PredefinedQueryManager;
			}
		}

		/// <summary>
		/// Returns an empty table model with no IDs, whatever element is passed in. Subclasses can
		/// override it.
		/// </summary>
		public virtual ITableEditorModel GetDrawingNavigatorTableEditorModel(DrawingQueryElement drawingQueryElement)
		{
			return new DrawingNavigatorTableEditorModel(DomainApplicationModel, new HmIDCollection(0), "DrawingNavigatorTable");
		}

		internal IApplicationModel DrawingNavigatorApplicationModel
		{
			get
			{
				return DomainApplicationModel;
			}
		}

		/// <summary>
		/// Hands the results to the pending query set. The finally block clears the pending set
		/// even if that call throws.
		/// </summary>
		internal void PostExecuteQuery(HmIDCollection ids, string errorMessage)
		{
			try
			{
				m_drawingNavigatorQuerySet.PostExecuteQuery(ids, errorMessage);
			}
			finally
			{
				m_drawingNavigatorQuerySet = null;
			}
		}

		internal object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		#endregion Internal Methods

		#region Private Methods (9)

		/// <summary>
		/// Looks the name up among the selection-set manager's fields; returns null when there is
		/// no dataset.
		/// </summary>
		private IField GetSelectionSetField(string aname)
		{
			if (this.CurrentDomainDataSet == null)
			{
				return null;
			}

			IField field = this.CurrentDomainDataSet.SelectionSetManager.ModelingElementField(aname);

			return field;
		}

		private void ResetDrawingNavigatorCurrentSelection()
		{
			m_drawingNavigatorCurrentSelection = new DrawingNavigatorCurrentSelection();
		}

		private void ResetDrawingNavigatorFenceSelection()
		{
			m_drawingNavigatorFenceSelection = new DrawingNavigatorFenceSelection();
		}

		/// <summary>
		/// Uses the same lookup as GetSelectionSetField: a selection-set manager field by name, or
		/// null when there is no dataset.
		/// </summary>
		private IField GetDomainField(string aname)
		{
			if (this.CurrentDomainDataSet == null)
			{
				return null;
			}
			
			IField field = this.CurrentDomainDataSet.SelectionSetManager.ModelingElementField(aname);

			return field;
		}

		#endregion Private Methods

		#region Events Handlers (4)
		private void InitializeEvents()
		{
			if (ModelingElementEventChannel != null)
			{
				ModelingElementEventChannel.ElementsChanged += HandleModelingElementsChanged;
			}

			if (this.SearchResultsEventChannel != null)
			{
				this.SearchResultsEventChannel.SearchResultsChanged += HandleSearchResultsChanged;
			}
		}

		private void DisposeEvents()
		{
			if (ModelingElementEventChannel != null)
			{
				ModelingElementEventChannel.ElementsChanged -= HandleModelingElementsChanged;
			}

			if (this.SearchResultsEventChannel != null)
			{
				this.SearchResultsEventChannel.SearchResultsChanged -= HandleSearchResultsChanged;
			}
		}

		/// <summary>
		/// Reacts only to selection-set elements. Removed maps to ItemsRemoved, added or renamed to
		/// ItemsAdded, modified to ItemsModified, and reset or restored to ItemsReset with an empty
		/// ID list. None of these requests a highlight refresh.
		/// </summary>
		private void HandleModelingElementsChanged(object sender, DomainElementsChangedEventArgs e)
		{
			if (e.ElementTypeID != (int)ModelingElementType.SelectionSet)
			{
				return;
			}
            
			switch (e.ElementChangeType)
			{
				case ElementChangeType.ElementsRemoved:
					OnDrawingNavigatorSetItemsChanged(new DrawingNavigatorSetsItemsChangedEventArgs(ItemChangeType.ItemsRemoved, e.ElementIds, false));
					break;
				case ElementChangeType.ElementsAdded:
				case ElementChangeType.ChangeRename:
					OnDrawingNavigatorSetItemsChanged(new DrawingNavigatorSetsItemsChangedEventArgs(ItemChangeType.ItemsAdded, e.ElementIds, false));
					break;
				case ElementChangeType.ElementsModified:
					OnDrawingNavigatorSetItemsChanged(new DrawingNavigatorSetsItemsChangedEventArgs(ItemChangeType.ItemsModified, e.ElementIds, false));
					break;
				case ElementChangeType.ElementsReset:
				case ElementChangeType.ElementsRestored:
					OnDrawingNavigatorSetItemsChanged(new DrawingNavigatorSetsItemsChangedEventArgs(ItemChangeType.ItemsReset, new int[0], false));
					break;
				default:
					break;
			}
		}

		private void HandleSearchResultsChanged(object sender, SearchResultsChangedEventArgs e)
		{
			// Any change to search results is reported as a full reset with no IDs.
			OnDrawingNavigatorSetItemsChanged(new DrawingNavigatorSetsItemsChangedEventArgs(ItemChangeType.ItemsReset, new int[0], false));
		}
		#endregion  Event Handlers

		#region Events Listeners (1)
		public event DrawingNavigatorSetsItemsChangedEventHandler DrawingNavigatorSetsItemsChanged;
		#endregion

		#region Event Handlers (2)
		private void OnDrawingNavigatorSetItemsChanged(DrawingNavigatorSetsItemsChangedEventArgs e)
		{
			if(DrawingNavigatorSetsItemsChanged != null)
			{
				DrawingNavigatorSetsItemsChanged(this, e);
			}
		}

		/// <summary>
		/// A highlight refresh is requested only when ids is not null. With a pending query set,
		/// the set's own IDs are reported after it takes the results; otherwise the raw ids are.
		/// The pending set is cleared in either case.
		/// </summary>
		private void HandleQueryResults(HmIDCollection ids, string errorMessage)
		{
			bool shouldRefreshHighlight = (ids != null);
			try
			{
				if (m_drawingNavigatorQuerySet != null)
				{
					m_drawingNavigatorQuerySet.PostExecuteQuery(ids, errorMessage);
					OnDrawingNavigatorSetItemsChanged(
						new DrawingNavigatorSetsItemsChangedEventArgs(
							ItemChangeType.ItemsRemoved, m_drawingNavigatorQuerySet.ElementIds, shouldRefreshHighlight));
				}
				else
				{
					OnDrawingNavigatorSetItemsChanged(
						new DrawingNavigatorSetsItemsChangedEventArgs(
							ItemChangeType.ItemsRemoved, ids, shouldRefreshHighlight));
				}
			}
			finally 
			{
				m_drawingNavigatorQuerySet = null;
			}
		}
		#endregion Event Handlers

		#region Private Properties (9)
		private ModelingElementEventChannel ModelingElementEventChannel
		{
			get
			{
				return m_modelingElementEventChannel;
			}
			set
			{
				m_modelingElementEventChannel = value;
			}
		}

		private ISearchResultsEventChannel SearchResultsEventChannel
		{
			get
			{
				return m_searchResultsEventChannel;
			}
			set
			{
				m_searchResultsEventChannel = value;
			}
		}

		private DrawingNavigatorCurrentSelection DrawingNavigatorCurrentSelection
		{
			get
			{
				if (m_drawingNavigatorCurrentSelection == null)
				{
					this.ResetDrawingNavigatorCurrentSelection();
				}
				return m_drawingNavigatorCurrentSelection;
			}
		}

		private DrawingNavigatorFenceSelection DrawingNavigatorFenceSelection
		{
			get
			{
				if (m_drawingNavigatorFenceSelection == null)
				{
					this.ResetDrawingNavigatorFenceSelection();
				}
				return m_drawingNavigatorFenceSelection;
			}
		}

		#endregion
	}

	#endregion DrawingNavigatorUserControlModel

	/// <summary>
	/// Adds to the item-change arguments a flag telling listeners whether to redraw the highlight.
	/// </summary>
	public class DrawingNavigatorSetsItemsChangedEventArgs : ItemsChangedEventArgs
	{
		private bool m_shouldRefreshHighlight;

		public DrawingNavigatorSetsItemsChangedEventArgs(ItemChangeType itemChangeType, IList indices, bool shouldRefreshHighlight)
			:base(itemChangeType,indices)
		{
			m_shouldRefreshHighlight = shouldRefreshHighlight;
		}

		public bool ShouldRefreshHighlight
		{
			get
			{
				return m_shouldRefreshHighlight;
			}
		}
	}
}
