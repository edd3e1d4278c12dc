/*
 * Backs a docking panel that lists selection sets for the current project and links them to the
 * property grid, the drawing navigator and query sets. The selection-set list view model is built
 * on first access and is given GetField, which looks up field names through the current project's
 * domain data set. The property grid editor is built fresh from the list's current element each
 * time it is asked for. The query-set methods go through the current project's query set element
 * manager and give each query set a three-entry map of project, shared and predefined query
 * managers. Every member reads the project manager's current project at call time, so results
 * follow whichever project is open.
 */
namespace Syrofen.Mapping.Application
{
	using System.Windows.Forms;
	
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;	
	
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Support;
	
	using Syrofen.Mapping.Adapting;
	using Syrofen.Mapping.Support;
	
	/// <summary>
	/// ModelingObject SelectionSetUserControlModel.
	/// </summary>
	public class SelectionSetUserControlModel : SyrofenDockingUserControlModel
	{
		public SelectionSetUserControlModel(IDomainApplicationModel applicationmodel, IFeatureManager featuremanager)
			:base("SelectionSetUserControlModel",applicationmodel)
		{
			// The feature manager is only stored here, to be handed to the list view model when
			// that model is first built.
			m_featureManager = featuremanager;
		}
		
		#region Hammer Generated -- do not modify
		/// <summary>
		/// Backing field for SelectionSetListViewModel; it is null until the first access and again
		/// after Dispose.
		/// </summary>
		private SelectionSetListViewEditorModel selectionsetlistview;		
		
		/// <summary>
		/// Refreshes all bound controls.
		/// </summary>
		public void Refresh()
		{
			SelectionSetListViewModel.Refresh();
		}
		
		public void NotifyDrawingNavigator(int[] ids)
		{
			// Raises an elements-modified notification on the modeling element event channel. The
			// ids go in as the first collection, the second collection is empty, and the
			// notification is scoped to the current project.
			DomainApplicationModel.ModelingElementEventChannel.NotifyElementsModified(7, 
			                                                                                               new HmIDCollection(ids), 
			                                                                                               new HmIDCollection(), 
			                                                                                               (IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject);
		}

		/// <summary>
		/// Get the current editor. If the current element manager supports
		/// a sub-element manager, it should return that editor model.
		/// </summary>
		/// <returns>The current editor model.</returns>
		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			// An editor model is offered only when the list has rows and one of them is current
			// (Position above -1). An empty list, or Position -1, returns null. Each successful
			// call builds a new editor model.
			if (SelectionSetListViewModel.Count > 0)
			{
				if (SelectionSetListViewModel.Position > -1)
				{
					return this.NewPropertyGridEditorModel;
				}
			}
			
			return null;
		}		
		
		public override void Dispose()
		{
			// Tests the field rather than the property, so disposing does not create a list view
			// model only to dispose it. Clearing the field lets a later property access build a
			// fresh one.
			if(selectionsetlistview != null)
			{
				this.SelectionSetListViewModel.Dispose();
				selectionsetlistview = null;
			}
			
			base.Dispose ();
		}
		
		/// <summary>
		/// Create a  query element for the specified selection set
		/// </summary>
		/// <param name="aintSelectionSetId"></param>
		/// <returns>a selection set or null if the specified id does not represented a selectionset</returns>
		public QuerySetElement QuerySetElementFor(int aintSelectionSetId)
		{
			QuerySetElementManager qsem = ((DomainProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).QuerySetElementManager;
			
			if (qsem.IsQuerySelectionSet(aintSelectionSetId))
			{
				QuerySetElement element = qsem.QuerySetFor(aintSelectionSetId);
				// An existing query set may have no manager map yet. The map is attached once here
				// and reused on later calls for the same element.
				if (element.QueryElementManagers == null)
				{
					// Capacity 3 matches the three entries added below; NewQuerySet builds the
					// same map for new elements.
					IHmIDToObjectDictionary querymanagerdictionary = new HmIDToObjectHashtable(3);
					querymanagerdictionary[QueryElementManagerType.Project] = ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).ProjectQueryManager;
					querymanagerdictionary[QueryElementManagerType.Shared] = this.DomainApplicationModel.SharedQueryManager;
					querymanagerdictionary[QueryElementManagerType.Predefined] = this.DomainApplicationModel.PredefinedQueryManager;
					
					element.QueryElementManagers = querymanagerdictionary;
				}
				
				return element;
			}
			
			return null;
		}
		
		public void RemoveQuerySetFor(int aintSelectionSetId)
		{
			QuerySetElementManager qsem = ((DomainProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).QuerySetElementManager;
			qsem.DeleteQuerySetFor(aintSelectionSetId);
		}
		
		public QuerySetElement NewQuerySet(int aintSelectionSetId)
		{
			QuerySetElementManager querySetElementManager = ((DomainProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).QuerySetElementManager;
			
			// Add is called with null, and the selection set id is set only after Add returns.
			QuerySetElement element  = (QuerySetElement)querySetElementManager.Add(null);
			element.SelectionSetId = aintSelectionSetId;
			
			IHmIDToObjectDictionary querymanagerdictionary = new HmIDToObjectHashtable(3);
			querymanagerdictionary[QueryElementManagerType.Project] = ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).ProjectQueryManager;
			querymanagerdictionary[QueryElementManagerType.Shared] = this.DomainApplicationModel.SharedQueryManager;
			querymanagerdictionary[QueryElementManagerType.Predefined] = this.DomainApplicationModel.PredefinedQueryManager;
			
			element.QueryElementManagers = querymanagerdictionary;
			
			return element;
		}
		
		public QuerySetEditorFormModel NewQuerySetEditorFormModel(QuerySetElement aelement)
		{
			// The label given to the editor form is the current value of the list view's Label
			// binding field, cast to string.
			IBindingFieldDefinition field = this.SelectionSetListViewModel.BindingFieldDefinitionNamed("Label");
			return new QuerySetEditorFormModel(this.DomainApplicationModel, aelement, (string)field.Value);
		}
		
		#endregion Hammer Generated
		
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
			
		}
		
		public override void HandleProjectClosed(ProjectEventArgs e)
		{
			
		}
		
		public override void HandleProjectOpened(ProjectEventArgs e)
		{
		}
		
		#region Properties
		
		/// <summary>
		/// Gets The SelectionSetListViewModel
		/// </summary>
		public SelectionSetListViewEditorModel SelectionSetListViewModel
		{
			get
			{
				// Created once and cached. GetField is passed as the field lookup, and the event
				// channel, project manager, application model and feature manager are handed over
				// for the model's own use.
				if (selectionsetlistview == null)
				{
					selectionsetlistview = new SelectionSetListViewEditorModel
						(
							GetField, 
							null,
							null,
							DomainApplicationModel.ModelingElementEventChannel, 
							null,
							this.DomainApplicationModel.ProjectManager,
							this.DomainApplicationModel,
							FeatureManager
							);
				}
			
				return selectionsetlistview;
			}
		}		
		
		public object OwnerWindow
		{
			get{
				return this.ApplicationModel.UserInterface.OwnerWindow;
			}
		}		
		
		private IPropertyGridEditorModel NewPropertyGridEditorModel
		{
			get
			{
				// A new editor model is built on each access. It is bound to the list view's
				// current ElementId and to the current project's selection set, numeric
				// presentation and undo managers.
				return new SelectionSetPropertyEditorModel
					(
						this.SelectionSetListViewModel.ElementId,
						GetField,
						((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).SelectionSetManager,
						this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						DomainApplicationModel.SupportElementEventChannel,
						this.DomainApplicationModel.ProjectManager.CurrentProject.UndoManager,
						this.DomainApplicationModel.ProjectManager,
						DomainApplicationModel
					);
			}
		}
		
		private IField GetField(string aname)
		{
			// When there is no current domain data set, the lookup returns null instead of
			// failing.
			if (this.CurrentDomainDataSet == null)
			{
				return null;
			}
			
			IField t = this.CurrentDomainDataSet.SelectionSetManager.ModelingElementField(aname);

			return t;
		}
		
		private IDomainDataSet CurrentDomainDataSet 
		{ 
			get { return ((IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; } 
		}
		
		private IFeatureManager FeatureManager { get{return m_featureManager;} }
		
		#endregion
		
		#region Fields
		
		private IFeatureManager m_featureManager;
		
		#endregion		
	}
}
